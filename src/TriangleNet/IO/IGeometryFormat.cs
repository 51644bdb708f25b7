/*
 * Interface for reading input geometry from a file given by name.
 */
using TriangleNet.Geometry;

namespace TriangleNet.IO
{
    public interface IGeometryFormat
    {
        InputGeometry Read(string filename);
    }
}
