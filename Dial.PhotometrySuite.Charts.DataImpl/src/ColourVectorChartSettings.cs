/*
 * Holds the defaults for the colour vector plot: both axes span -40 to 40 in 8 steps of 10, with
 * no decimals and one substep, and the test and reference curves get their colours, widths and
 * labels.
 */
namespace Dial.PhotometrySuite.Charts.DataImpl;

using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

public sealed class ColourVectorChartSettings : LinePlotSettings, IColourVectorChartSettings
{
    public ColourVectorChartSettings() : base(Defaults.HorizontalAxisForColourVectorChart, -40, 40, 8, 0, 1,
        Defaults.VerticalAxisForColourVectorChart, -40, 40, 8, 0, 1)
    {
        this.TestColour = DialColors.Red;
        this.ReferenceColour = DialColors.Black;
        // FrameWidth comes from the base; a width of 1 gives 1.2 here, and the reference width
        // takes that number once, so later changes to one leave the other alone.
        this.StrokeWidthTest = this.FrameWidth * 1.2;
        this.StrokeWidthReference = this.StrokeWidthTest;
        this.ColourVectorStyle = ColourVectorStyle.FiveSteps;
        this.TextForTestSpectrum = Defaults.TestSpectrum;
        this.TextForReferenceSpectrum = Defaults.ReferenceSpectrum;
    }

    public DialColorWrapper TestColour { get; set; }
    public double StrokeWidthTest { get; set; }
    public DialColorWrapper ReferenceColour { get;  set; }
    public double StrokeWidthReference { get; set; }
    public ColourVectorStyle ColourVectorStyle { get; set; }
    public string TextForTestSpectrum { get; set; }
    public string TextForReferenceSpectrum { get; set; }
}
