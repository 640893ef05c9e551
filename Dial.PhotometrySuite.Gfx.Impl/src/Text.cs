using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

public class Text : Interface.Base.Text
{
    public Text(string content, double x, double y, double width, double height, TextStyle style, bool rotate, IClipPath clipPath)
        : base(content, x, y, width, height, style, rotate, clipPath)
    {
    }

    /// <summary>
    /// Places the text as the SVG device does: the baseline a third of Height below Y, or the top of the text at Y
    /// when BoxOrigin holds Top; rotated text turns by 270° about X and Y plus that third.
    /// </summary>
    public override void Draw(IGfxDevice gfx)
    {
        var canvas = (SKCanvas)gfx.Device;
        var style = FontWeight == FontWeight.Normal ? SKFontStyle.Normal : SKFontStyle.Bold;
        // Points at 96 dpi, as SVG sizes a font given in pt.
        using var font = new SKFont(SKTypeface.FromFamilyName(FontFamily, style), (float)(FontSize * 96.0 / 72.0));
        using var paint = new SKPaint { IsAntialias = true, Color = FontColor };
        var align = TextAlignment switch
        {
            TextAlignment.Left => SKTextAlign.Left,
            TextAlignment.Right => SKTextAlign.Right,
            _ => SKTextAlign.Center
        };
        double offset = Height / 3.0;

        canvas.Save();
        Painter.Clip(canvas, ClipPath);
        if (!Rotate)
        {
            double y = BoxOrigin.HasFlag(BoxOrigin.Top) ? Y - font.Metrics.Ascent : Y + offset;
            canvas.DrawText(Content, (float)X, (float)y, align, font, paint);
        }
        else
        {
            canvas.RotateDegrees(270, (float)X, (float)(Y + offset));
            canvas.DrawText(Content, (float)(X + offset), (float)(Y + 2 * offset), align, font, paint);
        }
        canvas.Restore();
    }
}
