/*
 * Holds a circle's centre, radius, style and optional clip path for the device subclasses, which
 * supply Draw and Transform.
 */
namespace Dial.PhotometrySuite.Gfx.Interface.Base;

/// <summary>
/// A circle; Transform gives its bare geometry, so it can also shape a clip path.
/// </summary>
public abstract class Circle : IDrawable, INonDrawable
{
    /// <summary>
    /// Takes the centre from the point's whole-unit coordinates and passes it on to the main
    /// constructor; later moves of the point do not reach the circle.
    /// </summary>
    protected Circle(Point2D p, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null) : this(p.X, p.Y, radius, strokeAndFill, clipPath)
    {
    }

    protected Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null)
    {
        X = x;
        Y = y;
        Radius = radius;
        StrokeAndFillStyle = strokeAndFill;
        ClipPath = clipPath;
    }

    public double X { get; set; }

    public double Y { get; set; }

    public double Radius { get; set; }

    public IStrokeAndFillStyle StrokeAndFillStyle { get; set; }

    /// <summary>
    /// A null ClipPath leaves the circle unclipped.
    /// </summary>
    public IClipPath ClipPath { get; set; }

    public abstract void Draw(IGfxDevice gfx);

    public abstract object Transform();
}
