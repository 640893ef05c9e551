namespace Dial.PhotometrySuite.Gfx.Interface;

/// <summary>
/// A point in whole user units; a class, so callers move it in place.
/// </summary>
public class Point2D
{
    public Point2D()
    {
    }

    public Point2D(int x, int y)
    {
        X = x;
        Y = y;
    }

    public int X { get; set; }

    public int Y { get; set; }
}
