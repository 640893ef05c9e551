using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Gfx.Impl;

/// <summary>
/// Device is the SKCanvas that every raster shape casts to and paints on.
/// </summary>
internal class GfxDevice : IGfxDevice
{
    public GfxDevice(SKCanvas canvas)
    {
        Device = canvas;
    }

    public object Device { get; }
}
