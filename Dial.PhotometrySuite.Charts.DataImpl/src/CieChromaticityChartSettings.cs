namespace Dial.PhotometrySuite.Charts.DataImpl;

using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

public sealed class CieChromaticityChartSettings : LinePlotSettings, ICieChromaticityChartSettings
{
    /// <summary>
    /// Both axes step by 0.1 per major tick: 0.8 over 8 and 0.9 over 9, labelled with one digit
    /// and split into five substeps.
    /// </summary>
    public CieChromaticityChartSettings() : base(Defaults.HorizontalAxisForViewSettings, 0, 0.8, 8, 1, 5,
        Defaults.VerticalAxisForViewSettings, 0.0, 0.9, 9, 1, 5)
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
