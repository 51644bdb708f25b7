/*
 * Enum of three orientation outcomes: clockwise, counterclockwise or collinear, numbered zero to
 * two in that order.
 */
namespace FarseerPhysics.Common.Decomposition.CDT
{
    public enum Orientation
    {
        CW,
        CCW,
        Collinear
    }
}
