namespace TriangleNet
{
    /// <summary>
    /// The mesh that ITriangulator and IMeshFormat name. No code of the game builds one.
    /// </summary>
    public class Mesh
    {
    }
}
