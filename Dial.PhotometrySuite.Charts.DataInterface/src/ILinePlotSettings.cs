/*
 * Settings for charts drawn as a line plot over an abscissa and a major axis. Each axis has a
 * lower and upper limit, a step and substep count, a digit count and a title. The spectrum, Rf-Rg,
 * chromaticity, colour vector and ANSI binning settings extend that set with their own colours,
 * texts and fill flags.
 */
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataInterface
{
    /// <summary>
    /// A plot over an abscissa and a major axis.
    /// </summary>
    public interface ILinePlotSettings : ISettings
    {
        double SamplePenWidth { get; set; }
        /// <summary>
        /// AnsiBinningChart passes the six abscissa values to its abscissa Axis in the order
        /// minimum, maximum, steps, substeps, title and digits, and the major-axis set to its
        /// ordinate Axis. For that chart, the limits are therefore CIE 1931 x and y chromaticity
        /// values.
        /// </summary>
        double MinLimitAbscissa { get; set; }
        double MaxLimitAbscissa { get; set; }
        int StepCountAbscissa { get; set; }
        int SubStepCountAbscissa { get; set; }
        int DigitsAbscissa { get; set; }
        string TextForAbscissa { get; set; }
        double MinLimitMajorAxis { get; set; }
        double MaxLimitMajorAxis { get; set; }
        int StepCountMajorAxis { get; set; }
        int SubStepCountMajorAxis { get; set; }
        int DigitsMajorAxis { get; set; }
        string TextForMajorAxis { get; set; }
    }

    public interface ISpectrumChartSettings : ILinePlotSettings
    {
        bool FillCurve { get; set; }
    }

    public interface IRfRgChartSettings : ILinePlotSettings
    {
    }

    public interface ICieChromaticityChartSettings : ILinePlotSettings
    {
        bool FillCurve { get; set; }
        bool DrawBlackBody { get; set; }
        bool DrawHighlights { get; set; }
        DialColorWrapper BlackBodyPenColor { get; set; }
    }

    public interface IColourVectorChartSettings : ILinePlotSettings
    {
        DialColorWrapper TestColour { get; set; }
        double StrokeWidthTest { get; set; }
        DialColorWrapper ReferenceColour { get; set; }
        double StrokeWidthReference { get; set; }
        /// <summary>
        /// The default is FiveSteps, the first ColourVectorStyle member.
        /// </summary>
        ColourVectorStyle ColourVectorStyle { get; set; }
        string TextForTestSpectrum { get; set; }
        string TextForReferenceSpectrum { get; set; }
    }

    /// <summary>
    /// The 4- and 7-step SDCM regions of ANSI C78.377 on the CIE 1931 xy plane.
    /// </summary>
    public interface IAnsiBinningChartSettings : ILinePlotSettings
    {
        DialColorWrapper Step7StrokeColour { get; set; }
        DialColorWrapper Step4StrokeColour { get; set; }
        string Step7LegendText { get; set; }
        string Step4LegendText { get; set; }
        bool HighlightCoords { get; set; }
        bool ShowMidPoints { get; set; }
        bool FillColourSpaces { get; set; }
    }
}
