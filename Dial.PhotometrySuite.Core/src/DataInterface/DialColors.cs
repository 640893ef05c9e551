using SkiaSharp;

namespace Dial.PhotometrySuite.Core.DataInterface;

/// <summary>
/// Named colours; each getter gives a new instance, so changing one (e.g. its Alpha) leaves the others as they are.
/// </summary>
public static class DialColors
{
    public static DialColorWrapper Black => SKColors.Black;
    public static DialColorWrapper Blue => SKColors.Blue;
    public static DialColorWrapper Cyan => SKColors.Cyan;
    public static DialColorWrapper DarkGray => SKColors.DarkGray;
    public static DialColorWrapper Green => SKColors.Green;
    public static DialColorWrapper LightGray => SKColors.LightGray;
    public static DialColorWrapper Lime => SKColors.Lime;
    public static DialColorWrapper Red => SKColors.Red;
    public static DialColorWrapper RoyalBlue => SKColors.RoyalBlue;
    public static DialColorWrapper Transparent => SKColors.Transparent;
    public static DialColorWrapper White => SKColors.White;
    public static DialColorWrapper Yellow => SKColors.Yellow;
}
