/*
 * Holds the layout and text styles of a light distribution data table, built on DataTableSettings.
 * The parameterless constructor sets table defaults and derives each row and header style from one
 * built earlier. The copy constructor runs the base copy first. It then copies, by reflection,
 * every public property whose name also exists on this type.
 */
using System.Reflection;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Charts.DataImpl;

public sealed class LightDistributionDataTableSettings : DataTableSettings, ILightDistributionDataTableSettings
{
    /*****************************************************************************
     * Constructors
     ****************************************************************************/

    public LightDistributionDataTableSettings()
    {
        OtherFlux = 0;
        LightDistributionRepresentation = LightDistributionRepresentation.Candela;

        // Tables here start without the outer frame.
        DrawFrame = false;

        // Create default TextStyles
        EvenRows = new TextStyle
        {
            Background = new DialColorWrapper(DialColors.LightGray),
            FontColor = new DialColorWrapper(DialColors.Black),
            FontSize = FontSizeHugeInPt,
            FontWeight = FontWeight.Normal,
            FontName = Defaults.FontName,
            TextAlignment = TextAlignment.Center,
            VerticalTextAlignment = VerticalTextAlignment.Center,
            DrawCellFrame = DrawCellFrame.Top | DrawCellFrame.Right | DrawCellFrame.Bottom | DrawCellFrame.Left,
            FrameColor = DialColors.Black,
            FrameThickness = 1,
            Digits = Digits.One
        };

        // UnevenRows starts from EvenRows with only the background changed. The order of these
        // blocks matters because each later style is built from one made before it.
        UnevenRows = new TextStyle(EvenRows)
        {
            Background = new DialColorWrapper(DialColors.Transparent)
        };

        HeaderSubHeaderAndFooter = new TextStyle(UnevenRows)
        {
            FontWeight = FontWeight.Bold,
            TextAlignment = TextAlignment.Right,
            DrawCellFrame = DrawCellFrame.No,
        };

        ColumnHeader = new TextStyle(UnevenRows)
        {
            Prefix = "C",
            Suffix = "°",
            FontWeight = FontWeight.Bold,
            Digits = Digits.None
        };

        // RowHeader keeps ColumnHeader's bold weight, zero digits and degree suffix, but uses the
        // G prefix and left alignment.
        RowHeader = new TextStyle(ColumnHeader)
        {
            Prefix = "G",
            Suffix = "°",
            TextAlignment = TextAlignment.Left,
        };

        TextForHeader = Defaults.TextForHeader;
        TextForFooter = Defaults.TextForFooter;
        TextForSubHeader = string.Empty;
        OriginCellContent = string.Empty;
        // Turning autoscaling on recalculates from the 550 by 550 size set in Settings(), which
        // gives scale factor 1. The 0 by 0 size set next is stored, but its zero side stops
        // another recalculation, so the default font sizes and widths stay.
        DoAutoscaleFontSizeAndLineThickness = true;

        Dimensions = new CanvasSize(0, 0);
    }

    public LightDistributionDataTableSettings(ILightDistributionDataTableSettings settings) : base(settings)
    {
        //  Get all properties from the given settings
        var properties = settings.GetType().GetProperties();

        // Each public property of the source's runtime type passes its value, as read, to the
        // same-named public property on this type. Names this type lacks are skipped. While
        // autoscaling is on, the font-size setters ignore what they receive.
        foreach (var propertyInfo in properties)
        {
            var value = propertyInfo.GetValue(settings);
            var thisProperty = GetType().GetProperty(propertyInfo.Name);
            thisProperty?.SetValue(this, value);
        }
    }

    /*****************************************************************************
     * Properties
     ****************************************************************************/
    public double OtherFlux { get; set; }

    public string TextForHeader { get; set; }

    public string TextForSubHeader { get; set; }

    public string TextForFooter { get; set; }

    public string OriginCellContent { get; set; }

    public LightDistributionRepresentation LightDistributionRepresentation { get; set; }

    public int CCount { get; set; }

    public int GCount { get; set; }

    public double CIncrement { get; set; }

    public double GIncrement { get; set; }

    public TextStyle ColumnHeader { get; set; }

    public TextStyle RowHeader { get; set; }

    public TextStyle EvenRows { get; set; }

    public TextStyle UnevenRows { get; set; }

    public TextStyle HeaderSubHeaderAndFooter { get; set; }
}
