using System;

namespace Dial.PhotometrySuite.Gfx.Interface;

// The charts spell several members in more than one way; an alias holds the value of the
// name it stands for, so a comparison with one name sees the other.

public enum RenderingUnit
{
    Px,
    Pt,
    Mm,
    Millimeter = Mm
}

public enum GradientOrientation
{
    Horizontal
}

public enum FontWeight
{
    Normal,
    Regular = Normal,
    kNormal = Normal,
    Bold
}

/// <summary>
/// The one upright face the charts use, under each of the names they give it.
/// </summary>
public enum FontType
{
    Regular,
    Normal = Regular,
    NotEmbedded = Regular,
    Sans = Regular,
    Stroke = Regular,
    Text = Regular,
    kUnicode = Regular
}

/// <summary>
/// Horizontal alignment of a text at its X.
/// </summary>
public enum TextAlignment
{
    Left,
    LeftUpper = Left,
    Center,
    Centered = Center,
    Middle = Center,
    kCenter = Center,
    kBottomHCenter = Center,
    Right
}

/// <summary>
/// Which edges of the text box the position names; no horizontal flag means centred.
/// </summary>
[Flags]
public enum BoxOrigin
{
    Center = 0,
    Left = 1,
    Right = 2,
    Top = 4,
    Bottom = 8,
    HeightOfColumn = 16,
    CenterTop = Top,
    CenterBottom = Bottom,
    MiddleBottom = Bottom,
    LeftTop = Left | Top,
    UpperLeft = LeftTop,
    NorthWest = LeftTop,
    kTopLeft = LeftTop,
    RightTop = Right | Top,
    NorthEast = RightTop,
    BottomLeft = Left | Bottom,
    LeftBottom = BottomLeft,
    SouthWest = BottomLeft,
    kBottomLeft = BottomLeft,
    BottomRight = Right | Bottom
}

public enum VerticalTextAlignment
{
    Center
}

/// <summary>
/// The edges of a table cell that get a frame line.
/// </summary>
[Flags]
public enum DrawCellFrame
{
    No = 0,
    Top = 1,
    Right = 2,
    Bottom = 4,
    Left = 8
}

/// <summary>
/// Decimal places of a number in a table cell.
/// </summary>
public enum Digits
{
    None = 0,
    One = 1
}
