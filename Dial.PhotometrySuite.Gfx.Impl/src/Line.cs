/*
 * Strokes a straight segment from X1, Y1 to X2, Y2 on the raster canvas. The path is built anew on
 * each draw and painted by Painter with the stroke style and clip path.
 */
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

public class Line : Interface.Base.Line
{
    public Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath clipPath = null) : base(start, target, strokeStyle, clipPath)
    {
    }

    public Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath clipPath = null) : base(x1, y1, x2, y2, strokeStyle, clipPath)
    {
    }

    public override void Draw(IGfxDevice gfx)
    {
        using var path = new SKPath();
        path.MoveTo((float)X1, (float)Y1);
        path.LineTo((float)X2, (float)Y2);
        // A stroke width of 0 leaves the line unpainted.
        Painter.Draw(gfx, path, StrokeStyle, ClipPath);
    }
}
