/*
 * Holds the axis ranges, step counts, digits and sample styling for line plots on top of Settings.
 * The shorter constructor sets the abscissa and the major axis. The longer one runs it and then
 * adds the minor axis; without it, the minor axis keeps null text and zero values.
 * RfRgChartSettings and SpectrumChartSettings pass their fixed axis values through the shorter
 * constructor.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataImpl;

public class LinePlotSettings : Settings, ILinePlotSettings
{
    /*****************************************************************************
    * Constructors
    ****************************************************************************/

    protected LinePlotSettings(string textForAbscissa,
        double minLimitAbscissa, double maxLimitAbscissa, int stepCountAbscissa, int digitsAbscissa, int subStepCountAbscissa,
        string textForMajorAxis,
        double minLimitMajorAxis, double maxLimitMajorAxis, int stepCountMajorAxis, int digitsMajorAxis,
        int subStepCountMajorAxis)
    {
        // Sample styling starts from values the base constructor already set: the frame colour and
        // the coordinate-system width of 0.8. SamplePenWidth takes that number once, so later
        // autoscaling of CoordSysWidth does not change it.
        SampleColor = FrameColor;
        SamplePenWidth = CoordSysWidth;

        // Parameters arrive with digits before subStepCount. For example, RfRgChartSettings passes
        // 50, 100, 5, 0, 1 for the abscissa, giving limits 50 to 100, 5 steps, 0 digits and 1
        // sub-step.
        TextForAbscissa = textForAbscissa;
        MinLimitAbscissa = minLimitAbscissa;
        MaxLimitAbscissa = maxLimitAbscissa;
        StepCountAbscissa = stepCountAbscissa;
        SubStepCountAbscissa = subStepCountAbscissa;
        DigitsAbscissa = digitsAbscissa;

        TextForMajorAxis = textForMajorAxis;
        MinLimitMajorAxis = minLimitMajorAxis;
        MaxLimitMajorAxis = maxLimitMajorAxis;
        StepCountMajorAxis = stepCountMajorAxis;
        SubStepCountMajorAxis = subStepCountMajorAxis;
        DigitsMajorAxis = digitsMajorAxis;

        // Straight is the default; derived types may replace it after this constructor returns, as
        // RfRgChartSettings does.
        SampleVisualisation = SampleVisualisation.Straight;
    }

    protected LinePlotSettings(string textForAbscissa,
        double minLimitAbscissa, double maxLimitAbscissa, int stepCountAbscissa, int digitsAbscissa, int subStepCountAbscissa,
        string textForMajorAxis,
        double minLimitMajorAxis, double maxLimitMajorAxis, int stepCountMajorAxis, int digitsMajorAxis,
        int subStepCountMajorAxis,
        string textForMinorAxis,
        double minLimitMinorAxis, double maxLimitMinorAxis, int stepCountMinorAxis, int subStepCountMinorAxis, int digitsMinorAxis)
        : this(textForAbscissa,
            minLimitAbscissa, maxLimitAbscissa, stepCountAbscissa, digitsAbscissa, subStepCountAbscissa,
            textForMajorAxis,
            minLimitMajorAxis, maxLimitMajorAxis, stepCountMajorAxis, digitsMajorAxis, subStepCountMajorAxis)
    {
        // Unlike the other two axes, the minor-axis parameters take subStepCount before digits, so
        // callers must pass them in that order.
        TextForMinorAxis = textForMinorAxis;
        MinLimitMinorAxis = minLimitMinorAxis;
        MaxLimitMinorAxis = maxLimitMinorAxis;
        StepCountMinorAxis = stepCountMinorAxis;
        SubStepCountMinorAxis = subStepCountMinorAxis;
        DigitsMinorAxis = digitsMinorAxis;
    }

    /*****************************************************************************
    * Properties
    ****************************************************************************/
    public DialColorWrapper SampleColor { get; set; }

    public double SamplePenWidth { get; set; }

    public double MinLimitAbscissa { get; set; }

    public double MaxLimitAbscissa { get; set; }

    public int StepCountAbscissa { get; set; }

    public int SubStepCountAbscissa { get; set; }

    public int DigitsAbscissa { get; set; }

    public string TextForAbscissa { get; set; }

    public double MinLimitMajorAxis { get; set; }

    public double MaxLimitMajorAxis { get; set; }

    public int StepCountMajorAxis { get; set; }

    public int SubStepCountMajorAxis { get; set; }

    public int DigitsMajorAxis { get; set; }

    public string TextForMajorAxis { get; set; }

    public double MinLimitMinorAxis { get; set; }

    public double MaxLimitMinorAxis { get; set; }

    public int StepCountMinorAxis { get; set; }

    public int SubStepCountMinorAxis { get; set; }

    public int DigitsMinorAxis { get; set; }

    public string TextForMinorAxis { get; set; }

    public SampleVisualisation SampleVisualisation { get; set; }
}
