/*
 * One dash pattern: a solid length, then a gap, repeated.
 */
namespace Dial.PhotometrySuite.Gfx.Interface;

public interface IDashArray : INonDrawable
{
    double Solid { get; set; }

    double Gap { get; set; }
}
