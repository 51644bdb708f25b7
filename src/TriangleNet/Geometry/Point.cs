namespace TriangleNet.Geometry
{
    /// <summary>
    /// A point of the Voronoi diagram, as IVoronoi names it.
    /// </summary>
    public class Point
    {
    }
}
