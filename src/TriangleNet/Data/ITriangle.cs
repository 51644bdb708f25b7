namespace TriangleNet.Data
{
    /// <summary>
    /// A mesh triangle, as ISegment names it.
    /// </summary>
    public interface ITriangle
    {
    }
}
