namespace TriangleNet.Smoothing
{

    /// <summary>
    /// Interface for mesh smoothing algorithms.
    /// </summary>
    public interface ISmoother
    {
        /// <summary>
        /// Takes no arguments, so an implementer must already hold whatever it smooths.
        /// </summary>
        void Smooth();
    }
}
