/*
 * Draws a filled and stroked circle on the raster canvas. Transform builds the circle's SKPath at
 * X, Y with Radius, and Draw hands that path to Painter with the style and clip path.
 */
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

public class Circle : Interface.Base.Circle
{
    public Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null) : base(x, y, radius, strokeAndFill, clipPath)
    {
    }

    public override void Draw(IGfxDevice gfx)
    {
        // Draw owns the path that Transform returns and disposes it once Painter has used it.
        using var path = (SKPath)Transform();
        Painter.Draw(gfx, path, StrokeAndFillStyle, ClipPath);
    }

    /// <summary>
    /// The geometry as an SKPath.
    /// </summary>
    public override object Transform()
    {
        var path = new SKPath();
        path.AddCircle((float)X, (float)Y, (float)Radius);
        return path;
    }
}
