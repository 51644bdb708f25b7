/*
 * Three internal enums of result codes, for direction search, vertex insertion and point location,
 * each starting at zero with explicit values.
 */
namespace TriangleNet {
    internal enum FindDirectionResult {
        Within = 0,
        Leftcollinear = 1,
        Rightcollinear = 2,
    }

    internal enum InsertVertexResult {
        Successful = 0,
        Encroaching = 1,
        Violating = 2,
        Duplicate = 3
    }

    internal enum LocateResult {
        InTriangle = 0,
        OnEdge = 1,
        OnVertex = 2,
        Outside = 3
    }

}
