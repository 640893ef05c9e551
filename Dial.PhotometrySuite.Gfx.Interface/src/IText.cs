/*
 * A drawable text whose anchor position callers can read and move.
 */
namespace Dial.PhotometrySuite.Gfx.Interface;

public interface IText : IDrawable
{
    double X { get; set; }

    double Y { get; set; }
}
