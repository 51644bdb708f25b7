/*
 * Interface for importing a mesh from a named file and writing a mesh to one.
 */
namespace TriangleNet.IO
{
    public interface IMeshFormat
    {
        Mesh Import(string filename);

        void Write(Mesh mesh, string filename);
    }
}
