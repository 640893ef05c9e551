/*
 * Draws an encoded picture on the raster canvas, scaled into its X/Y/Width/Height box and cut off
 * by the clip path when one is set.
 */
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

public class Image : Interface.Base.Image
{
    public Image(int x, int y, int width, int height, byte[] stream, IClipPath clipPath = null) : base(x, y, width, height, stream, clipPath)
    {
    }

    /// <summary>
    /// Decodes the bytes and scales the picture into its box.
    /// </summary>
    public override void Draw(IGfxDevice gfx)
    {
        var canvas = (SKCanvas)gfx.Device;
        using var image = SKImage.FromEncodedData(Stream);
        // Save and Restore keep the clip from reaching shapes drawn after the picture.
        canvas.Save();
        Painter.Clip(canvas, ClipPath);
        canvas.DrawImage(image, SKRect.Create(X, Y, Width, Height));
        canvas.Restore();
    }
}
