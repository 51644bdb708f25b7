using TriangleNet.Data;

namespace TriangleNet.Geometry
{
    /// <summary>
    /// Interface for an (input) segment.
    /// </summary>
    public interface ISegment
    {
        /// <summary>
        /// Segment ends are exposed as ints, and vertices and triangles are fetched by index.
        /// </summary>
        int P0 { get; }

        int P1 { get; }

        int Boundary { get; }

        Vertex GetVertex(int index);

        ITriangle GetTriangle(int index);
    }
}
