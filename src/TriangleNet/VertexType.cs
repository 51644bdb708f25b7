/*
 * Enum sorting vertices into five kinds, with explicit codes zero through four.
 */
namespace TriangleNet {

    public enum VertexType {
        InputVertex = 0,
        SegmentVertex = 1,
        FreeVertex = 2,
        DeadVertex = 3,
        UndeadVertex = 4
    }

}
