using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Gfx.Interface.Base;

/// <summary>
/// A text at X/Y in a box of Width by Height, with the font of its style; Rotate turns it to read upwards.
/// </summary>
public abstract class Text : IText
{
    protected Text(string content, double x, double y, double width, double height, TextStyle style, bool rotate, IClipPath clipPath)
    {
        Content = content;
        X = x;
        Y = y;
        Height = height;
        Rotate = rotate;
        ClipPath = clipPath;
        FontFamily = style.FontName;
        FontSize = style.FontSize;
        FontWeight = style.FontWeight;
        FontColor = style.FontColor;
        TextAlignment = style.TextAlignment;
        BoxOrigin = style.BoxOrigin;
    }

    public string Content { get; set; }

    public double X { get; set; }

    public double Y { get; set; }

    public double Height { get; set; }

    public bool Rotate { get; set; }

    public IClipPath ClipPath { get; set; }

    public string FontFamily { get; set; }

    public double FontSize { get; set; }

    public FontWeight FontWeight { get; set; }

    public DialColorWrapper FontColor { get; set; }

    public TextAlignment TextAlignment { get; set; }

    public BoxOrigin BoxOrigin { get; set; }

    public abstract void Draw(IGfxDevice gfx);
}
