/*
 * Holds a segment's two end points, its stroke style and an optional clip path; the device
 * subclasses draw it.
 */
namespace Dial.PhotometrySuite.Gfx.Interface.Base;

public abstract class Line : IDrawable
{
    /// <summary>
    /// Unpacks the start and target points into X1/Y1 and X2/Y2 as values, so later moves of the
    /// points do not change the line.
    /// </summary>
    protected Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath clipPath = null) : this(start.X, start.Y, target.X, target.Y, strokeStyle, clipPath)
    {
    }

    protected Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath clipPath = null)
    {
        X1 = x1;
        Y1 = y1;
        X2 = x2;
        Y2 = y2;
        StrokeStyle = strokeStyle;
        ClipPath = clipPath;
    }

    public double X1 { get; set; }

    public double Y1 { get; set; }

    public double X2 { get; set; }

    public double Y2 { get; set; }

    public IStrokeStyle StrokeStyle { get; set; }

    public IClipPath ClipPath { get; set; }

    public abstract void Draw(IGfxDevice gfx);
}
