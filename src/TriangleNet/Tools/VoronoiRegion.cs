namespace TriangleNet.Tools
{
    /// <summary>
    /// One region of the Voronoi diagram, as IVoronoi names it.
    /// </summary>
    public class VoronoiRegion
    {
    }
}
