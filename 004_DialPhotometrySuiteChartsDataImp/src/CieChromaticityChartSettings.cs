namespace Dial.PhotometrySuite.Charts.DataImpl;

using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

public sealed class CieChromaticityChartSettings : LinePlotSettings, ICieChromaticityChartSettings
{
    /// <summary>
    /// Both axes step by 0.1 per major tick: 0.8 over 8 and 0.9 over 9. Five significant digits
    /// keep small chromaticity differences readable on the tick labels.
    /// </summary>
    public CieChromaticityChartSettings() : base(
        horizontalAtPlaneAxis: Defaults.HorizontalAxisForViewSettings,
        horizontalAtPlaneMin: 0, horizontalAtPlaneMax: 0.8,
        horizontalAtPlaneMajorTicks: 8, horizontalAtPlaneMinorTicksPerMajorTick: 1, horizontalAtPlaneSignificantDigits: 5,
        verticalAxis: Defaults.VerticalAxisForViewSettings,
        verticalMin: 0, verticalMax: 0.9,
        verticalMajorTicks: 9, verticalMinorTicksPerMajorTick: 1, verticalSignificantDigits: 5)
    {
        this.FillCurve = true;
        this.DrawBlackBody = true;
        this.DrawHighlights = true;
        this.BlackBodyPenWidth = 2;
        this.BlackBodyPenColor = DialColors.Black;
    }

    public bool FillCurve { get; set; }
    public bool DrawBlackBody { get; set; }
    public bool DrawHighlights { get; set; }
    public double BlackBodyPenWidth { get; set; }
    public DialColorWrapper BlackBodyPenColor { get; set; }
}
