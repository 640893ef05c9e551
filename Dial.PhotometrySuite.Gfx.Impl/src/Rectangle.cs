/*
 * Draws an axis-aligned rectangle on the raster canvas. Transform builds its SKPath from the
 * corner and size, Draw paints that path through Painter, and a clip path can use the same
 * geometry.
 */
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

public class Rectangle : Interface.Base.Rectangle
{
    public Rectangle(double x, double y, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) : base(x, y, width, height, strokeAndFillStyle, clipPath)
    {
    }

    public override void Draw(IGfxDevice gfx)
    {
        using var path = (SKPath)Transform();
        Painter.Draw(gfx, path, StrokeAndFillStyle, ClipPath);
    }

    /// <summary>
    /// The geometry as an SKPath.
    /// </summary>
    public override object Transform()
    {
        var path = new SKPath();
        // SKRect.Create takes a width and height, not right and bottom edges.
        path.AddRect(SKRect.Create((float)X, (float)Y, (float)Width, (float)Height));
        return path;
    }
}
