namespace TriangleNet.Geometry
{
    /// <summary>
    /// The geometry that IGeometryFormat reads.
    /// </summary>
    public class InputGeometry
    {
    }
}
