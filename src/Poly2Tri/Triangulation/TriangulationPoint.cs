namespace Poly2Tri.Triangulation
{
    /// <summary>
    /// A point of a triangulatable shape, as Triangulatable names it.
    /// </summary>
    public class TriangulationPoint
    {
    }
}
