/*
 * A width and height in whole units, copied by value on each assignment.
 */
namespace Dial.PhotometrySuite.Gfx.Interface;

public struct Size2D
{
    public Size2D(int width, int height)
    {
        Width = width;
        Height = height;
    }

    public int Width { get; set; }

    public int Height { get; set; }
}
