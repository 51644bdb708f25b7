namespace TriangleNet.Data
{
    /// <summary>
    /// A mesh vertex, as ISegment names it.
    /// </summary>
    public class Vertex
    {
    }
}
