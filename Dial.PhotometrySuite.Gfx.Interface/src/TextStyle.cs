using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Gfx.Interface;

/// <summary>
/// A value type: charts copy a style and change the copy.
/// </summary>
public struct TextStyle
{
    public TextStyle(TextStyle style)
    {
        this = style;
    }

    public double FontSize { get; set; }

    public string FontName { get; set; }

    public FontType FontType { get; set; }

    public FontWeight FontWeight { get; set; }

    public DialColorWrapper FontColor { get; set; }

    public DialColorWrapper Background { get; set; }

    public TextAlignment TextAlignment { get; set; }

    public BoxOrigin BoxOrigin { get; set; }

    // Table cells: alignment in the cell, its frame edges, and how a number is written in it.

    public VerticalTextAlignment VerticalTextAlignment { get; set; }

    public DrawCellFrame DrawCellFrame { get; set; }

    public DialColorWrapper FrameColor { get; set; }

    public double FrameThickness { get; set; }

    public Digits Digits { get; set; }

    public string Prefix { get; set; }

    public string Suffix { get; set; }
}
