/*
 * Wraps a caller-built array of SKColor values in a width × height SkiaSharp bitmap and returns
 * that bitmap encoded as PNG bytes.
 */
using Dial.PhotometrySuite.Gfx.Impl;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.Spectral_CIE
{
    internal static class BitmapFactory
    {
        public static byte[] GetBitmapFromPixelAsByteArray(int width, int height, SKColor[] pixel)
        {
            using (var bitmap = new SKBitmap(new SKImageInfo(width, height))) {
                // The array is assigned as the bitmap's pixels, so it should hold width * height
                // colours in row order.
                bitmap.Pixels = pixel;
                using (var image = SKImage.FromBitmap(bitmap)) {
                    using (var d = image.Encode(SKEncodedImageFormat.Png, 100)) {
                        return d.ToArray();
                    }
                }
            }
        }
    }
}
