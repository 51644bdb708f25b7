namespace Poly2Tri.Triangulation
{

    /// <summary>
    /// Formats
    /// </summary>
    public enum TriangulationMode
    {
        /// <summary>
        /// A point set
        /// </summary>
        Unconstrained,

        /// <summary>
        /// A point set with edges
        /// </summary>
        Constrained,

        /// <summary>
        /// A point set inside a polygon
        /// </summary>
        Polygon
    }

}
