namespace Poly2Tri.Triangulation
{
    /// <summary>
    /// The context a shape is prepared in, as Triangulatable names it.
    /// </summary>
    public abstract class TriangulationContext
    {
    }
}
