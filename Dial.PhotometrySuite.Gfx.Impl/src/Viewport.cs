using System.Collections.Generic;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

/// <summary>
/// The raster drawing: Transform gives an SKBitmap of RenderWidth by RenderHeight pixels that the view box fills.
/// </summary>
public class Viewport : IViewport
{
    public Viewport(double viewBoxX, double viewBoxY, double viewBoxWidth, double viewBoxHeight, double renderWidth, double renderHeight)
    {
        ViewBoxX = viewBoxX;
        ViewBoxY = viewBoxY;
        ViewBoxWidth = viewBoxWidth;
        ViewBoxHeight = viewBoxHeight;
        RenderWidth = renderWidth;
        RenderHeight = renderHeight;
        Childrens = new List<IDrawable>();
        Definitions = new List<INonDrawable>();
    }

    public double ViewBoxX { get; set; }

    public double ViewBoxY { get; set; }

    public double ViewBoxWidth { get; set; }

    public double ViewBoxHeight { get; set; }

    public double RenderWidth { get; set; }

    public double RenderHeight { get; set; }

    public ICollection<IDrawable> Childrens { get; set; }

    /// <summary>
    /// Clip paths and gradients are used straight from the shapes that name them; nothing is written for these.
    /// </summary>
    public ICollection<INonDrawable> Definitions { get; set; }

    /// <summary>
    /// On a white background, like the SVG device, children paint in order.
    /// </summary>
    public virtual object Transform()
    {
        var bitmap = new SKBitmap((int)RenderWidth, (int)RenderHeight);
        using var canvas = new SKCanvas(bitmap);
        canvas.Clear(SKColors.White);
        canvas.Scale((float)(RenderWidth / ViewBoxWidth), (float)(RenderHeight / ViewBoxHeight));
        canvas.Translate((float)-ViewBoxX, (float)-ViewBoxY);
        var device = new GfxDevice(canvas);
        foreach (var child in Childrens)
        {
            child.Draw(device);
        }
        return bitmap;
    }

    /// <summary>
    /// Truncates, as the SVG device does.
    /// </summary>
    public int PtToPx(double fontSizeInPt) => (int)fontSizeInPt;
}
