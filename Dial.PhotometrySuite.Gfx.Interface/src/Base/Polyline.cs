/*
 * Holds the points, stroke style and optional clip path of an open line for the device subclasses
 * to draw.
 */
namespace Dial.PhotometrySuite.Gfx.Interface.Base;

/// <summary>
/// An open line through the points.
/// </summary>
public abstract class Polyline : IDrawable
{
    protected Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath clipPath = null)
    {
        Points = points;
        StrokeStyle = strokeStyle;
        ClipPath = clipPath;
    }

    /// <summary>
    /// The array is stored, not copied, so changes to its points show in the next draw.
    /// </summary>
    public Point2D[] Points { get; set; }

    public IStrokeStyle StrokeStyle { get; set; }

    public IClipPath ClipPath { get; set; }

    public abstract void Draw(IGfxDevice gfx);
}
