/*
 * Alignment enums where each k-prefixed member is an alias of the first value.
 */
namespace Dial.PhotometrySuite.Charts.DataInterface
{
    public enum HorizontalAlignment
    {
        Left, Center,
        kLeft = Left
    }
    public enum VerticalAlignment
    {
        Top, Center,
        kTop = Top
    }
}
