/*
 * Enum choosing node numbering: none, linear, or Cuthill–McKee ordering.
 */
namespace TriangleNet {

    public enum NodeNumbering {
        None,
        Linear,
        CuthillMcKee
    }

}
