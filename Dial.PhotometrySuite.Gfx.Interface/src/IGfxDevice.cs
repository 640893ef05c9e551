namespace Dial.PhotometrySuite.Gfx.Interface;

/// <summary>
/// Device is the surface that shapes draw onto (a StringBuilder for SVG, an SKCanvas for a raster).
/// </summary>
public interface IGfxDevice
{
    object Device { get; }
}
