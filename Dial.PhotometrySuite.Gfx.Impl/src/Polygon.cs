/*
 * Draws a closed polygon on the raster canvas. Transform turns the points into a closed SKPath,
 * which Draw paints through Painter and which a clip path can also use as its shape.
 */
using System.Linq;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

public class Polygon : Interface.Base.Polygon
{
    public Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) : base(points, strokeAndFillStyle, clipPath)
    {
    }

    public override void Draw(IGfxDevice gfx)
    {
        using var path = (SKPath)Transform();
        Painter.Draw(gfx, path, StrokeAndFillStyle, ClipPath);
    }

    /// <summary>
    /// The closed geometry as an SKPath.
    /// </summary>
    public override object Transform()
    {
        var path = new SKPath();
        // Closing joins the last point back to the first, so the start point need not be repeated.
        path.AddPoly(Points.Select(p => new SKPoint(p.X, p.Y)).ToArray(), close: true);
        return path;
    }
}
