/*
 * Strokes an open line through the points on the raster canvas, painted by Painter with the stroke
 * style and clip path.
 */
using System.Linq;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

public class Polyline : Interface.Base.Polyline
{
    public Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath clipPath = null) : base(points, strokeStyle, clipPath)
    {
    }

    public override void Draw(IGfxDevice gfx)
    {
        using var path = new SKPath();
        // With close false, the last point is not joined back to the first.
        path.AddPoly(Points.Select(p => new SKPoint(p.X, p.Y)).ToArray(), close: false);
        Painter.Draw(gfx, path, StrokeStyle, ClipPath);
    }
}
