using System.Linq;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

/// <summary>
/// Paints a shape's path as SVG does: the fill first (the gradient when set, else the fill colour), then the
/// stroke (none at width 0), both inside the clip path when there is one.
/// </summary>
internal static class Painter
{
    public static void Draw(IGfxDevice gfx, SKPath path, IStrokeStyle style, IClipPath clipPath)
    {
        var canvas = (SKCanvas)gfx.Device;
        canvas.Save();
        Clip(canvas, clipPath);

        if (style is IStrokeAndFillStyle fill)
        {
            using var paint = new SKPaint { IsAntialias = true };
            if (fill.Gradient == null)
            {
                paint.Color = fill.FillColor;
            }
            else
            {
                // Steps give the offset in percent from the left to the right edge of the shape.
                var bounds = path.Bounds;
                paint.Shader = SKShader.CreateLinearGradient(new SKPoint(bounds.Left, bounds.Top), new SKPoint(bounds.Right, bounds.Top),
                    fill.Gradient.Steps.Select(s => (SKColor)s.Item1).ToArray(), fill.Gradient.Steps.Select(s => s.Item2 / 100f).ToArray(), SKShaderTileMode.Clamp);
            }
            canvas.DrawPath(path, paint);
        }

        if (style.Width > 0)
        {
            using var paint = new SKPaint { IsAntialias = true, IsStroke = true, StrokeWidth = (float)style.Width, Color = style.StrokeColor };
            if (style.DashArray != null)
            {
                paint.PathEffect = SKPathEffect.CreateDash(new[] { (float)style.DashArray.Solid, (float)style.DashArray.Gap }, 0);
            }
            canvas.DrawPath(path, paint);
        }

        canvas.Restore();
    }

    /// <summary>
    /// The clip path's shape is a raster shape, whose Transform gives its SKPath.
    /// </summary>
    public static void Clip(SKCanvas canvas, IClipPath clipPath)
    {
        if (clipPath != null)
        {
            using var path = (SKPath)clipPath.Shape.Transform();
            canvas.ClipPath(path, antialias: true);
        }
    }
}
