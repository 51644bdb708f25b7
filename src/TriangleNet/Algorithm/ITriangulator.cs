namespace TriangleNet.Algorithm
{
    /// <summary>
    /// Interface for triangulation algorithms.
    /// </summary>
    public interface ITriangulator
    {
        /// <summary>
        /// Callers get an int back, but the interface fixes no meaning for it.
        /// </summary>
        int Triangulate(Mesh mesh);
    }
}
