namespace Dial.PhotometrySuite.Gfx.Interface;

/// <summary>
/// A part that the device turns into its own form: markup for SVG, a path or paint for a raster.
/// </summary>
public interface INonDrawable
{
    object Transform();
}
