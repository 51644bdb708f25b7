namespace Poly2Tri.Triangulation.Delaunay
{
    /// <summary>
    /// A triangle of the triangulation, as Triangulatable names it.
    /// </summary>
    public class DelaunayTriangle
    {
    }
}
