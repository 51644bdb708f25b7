/*
 * Enum choosing a triangulation algorithm, with values fixed at zero, one and two.
 */
namespace TriangleNet
{
    public enum TriangulationAlgorithm
    {
        Dwyer = 0,
        Incremental = 1,
        SweepLine = 2
    }
}
