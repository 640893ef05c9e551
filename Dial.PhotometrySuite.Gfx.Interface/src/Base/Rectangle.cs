/*
 * Holds a rectangle's position, size, fill style and optional clip path. Subclasses draw it and
 * give its bare geometry through Transform, so it can also shape a clip path.
 */
namespace Dial.PhotometrySuite.Gfx.Interface.Base;

/// <summary>
/// X and Y name the top-left corner.
/// </summary>
public abstract class Rectangle : IRectangle
{
    /// <summary>
    /// Takes the corner from the point's whole-unit coordinates and defers to the main constructor;
    /// later moves of the point do not reach the rectangle.
    /// </summary>
    protected Rectangle(Point2D p, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) : this(p.X, p.Y, width, height, strokeAndFillStyle, clipPath)
    {
    }

    protected Rectangle(double x, double y, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
        StrokeAndFillStyle = strokeAndFillStyle;
        ClipPath = clipPath;
    }

    public double X { get; set; }

    public double Y { get; set; }

    /// <summary>
    /// The raster subclass passes Width and Height to SKRect.Create as they stand.
    /// </summary>
    public double Width { get; set; }

    public double Height { get; set; }

    public IStrokeAndFillStyle StrokeAndFillStyle { get; set; }

    public IClipPath ClipPath { get; set; }

    public abstract void Draw(IGfxDevice gfx);

    public abstract object Transform();
}
