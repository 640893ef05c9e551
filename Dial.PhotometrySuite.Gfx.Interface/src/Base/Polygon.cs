namespace Dial.PhotometrySuite.Gfx.Interface.Base;

/// <summary>
/// A closed shape through the points; Transform gives its bare geometry, so it can also shape a clip path.
/// </summary>
public abstract class Polygon : IDrawable, INonDrawable
{
    protected Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null)
    {
        Points = points;
        StrokeAndFillStyle = strokeAndFillStyle;
        ClipPath = clipPath;
    }

    public Point2D[] Points { get; set; }

    public IStrokeAndFillStyle StrokeAndFillStyle { get; set; }

    public IClipPath ClipPath { get; set; }

    public abstract void Draw(IGfxDevice gfx);

    public abstract object Transform();
}
