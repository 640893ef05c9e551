/*
 * Holds the defaults for a binning line plot: the base constructor gets both axes' ranges and
 * ticks, and the body turns on midpoints, highlighting and fill, and sets the legend texts and
 * stroke colours for the 4-step and 7-step outlines.
 */
namespace Dial.PhotometrySuite.Charts.DataImpl;

using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

public sealed class AnsiBinningChartSettings : LinePlotSettings, IAnsiBinningChartSettings
{
    /// <summary>
    /// Reading the arguments as the chromaticity settings do, the horizontal axis runs 0.26 to 0.54
    /// in 14 steps of 0.02, and the vertical axis runs 0.28 to 0.46 in 9 steps of 0.02.
    /// </summary>
    public AnsiBinningChartSettings() : base(Defaults.HorizontalAxisForViewSettings, 0.26, 0.54, 14, 2, 2,
        Defaults.VerticalAxisForViewSettings, 0.28, 0.46, 9, 2, 2)
    {
        this.ShowMidPoints = true;
        this.HighlightCoords = true;
        this.FillColourSpaces = true;
        this.Step4LegendText = Defaults.FourStepSdcm;
        this.Step7LegendText = Defaults.SevenStepSdcm;
        this.Step4StrokeColour = DialColors.Blue;
        this.Step7StrokeColour = DialColors.Black;
    }

    public DialColorWrapper Step7StrokeColour { get; set; }
    public DialColorWrapper Step4StrokeColour { get; set; }
    public string Step7LegendText { get; set; }
    public string Step4LegendText { get; set; }
    public bool HighlightCoords { get; set; }
    public bool ShowMidPoints { get; set; }
    public bool FillColourSpaces { get; set; }
}
