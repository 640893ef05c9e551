namespace Dial.PhotometrySuite.Gfx.Factory;

/// <summary>
/// What a chart's Create gives: SVG text (Svg, SVG), an SKBitmap (Png, PNG, BMP, JPG, Dynamic) or a plain
/// text picture (AsciiArt). The spellings stay separate values, since callers list both in one switch.
/// </summary>
public enum GfxFormat
{
    Svg,
    SVG,
    Png,
    PNG,
    BMP,
    JPG,
    Dynamic,
    AsciiArt
}
