using SkiaSharp;

namespace Dial.PhotometrySuite.Core.DataInterface;

/// <summary>
/// A colour that settings can change in place (e.g. only its alpha); converts to and from SKColor.
/// </summary>
public class DialColorWrapper
{
    public DialColorWrapper(byte red, byte green, byte blue, byte alpha = 255)
    {
        Red = red;
        Green = green;
        Blue = blue;
        Alpha = alpha;
    }

    public DialColorWrapper(DialColorWrapper color) : this(color.Red, color.Green, color.Blue, color.Alpha)
    {
    }

    public byte Red { get; set; }

    public byte Green { get; set; }

    public byte Blue { get; set; }

    public byte Alpha { get; set; }

    public static implicit operator SKColor(DialColorWrapper color) => new SKColor(color.Red, color.Green, color.Blue, color.Alpha);

    public static implicit operator DialColorWrapper(SKColor color) => new DialColorWrapper(color.Red, color.Green, color.Blue, color.Alpha);
}
