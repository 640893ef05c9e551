/*
 * Holds the axis ranges, tick counts, digit counts and labels for up to three axes of a line plot,
 * plus how and in what colour samples are drawn. The parameterless Settings constructor runs
 * before either constructor here, so the frame colour and coordinate-system width already exist
 * and serve as the sample defaults. The longer constructor chains to the shorter one and then
 * fills the minor axis; with the shorter one the minor-axis values stay at 0 and null. Derived
 * chart settings pass their fixed ranges through these constructors and then override the sample
 * look.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    public class LinePlotSettings : Settings, ILinePlotSettings
    {
        protected LinePlotSettings(string textForAbscissa, double minLimitAbscissa, double maxLimitAbscissa, int stepCountAbscissa, int digitsAbscissa, int subStepCountAbscissa, string textForMajorAxis, double minLimitMajorAxis, double maxLimitMajorAxis, int stepCountMajorAxis, int digitsMajorAxis, int subStepCountMajorAxis)
        {
            // The value is taken once at construction, so reassigning FrameColor or CoordSysWidth
            // later does not change the sample colour or pen width.
            SampleColor = FrameColor;
            SamplePenWidth = CoordSysWidth;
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

            // Curve is the default; derived classes such as RfRgChartSettings replace it after
            // this constructor returns.
            SampleVisualisation = SampleVisualisation.Curve;
        }

        /// <summary>
        /// The minor-axis parameters take subStepCount before digits, the reverse of the abscissa
        /// and major-axis order, so positional callers must match each group separately.
        /// </summary>
        protected LinePlotSettings(string textForAbscissa, double minLimitAbscissa, double maxLimitAbscissa, int stepCountAbscissa, int digitsAbscissa, int subStepCountAbscissa, string textForMajorAxis, double minLimitMajorAxis, double maxLimitMajorAxis, int stepCountMajorAxis, int digitsMajorAxis, int subStepCountMajorAxis, string textForMinorAxis, double minLimitMinorAxis, double maxLimitMinorAxis, int stepCountMinorAxis, int subStepCountMinorAxis, int digitsMinorAxis) : this(textForAbscissa, minLimitAbscissa, maxLimitAbscissa, stepCountAbscissa, digitsAbscissa, subStepCountAbscissa, textForMajorAxis, minLimitMajorAxis, maxLimitMajorAxis, stepCountMajorAxis, digitsMajorAxis, subStepCountMajorAxis)
        {
            TextForMinorAxis = textForMinorAxis;
            MinLimitMinorAxis = minLimitMinorAxis;
            MaxLimitMinorAxis = maxLimitMinorAxis;
            StepCountMinorAxis = stepCountMinorAxis;
            SubStepCountMinorAxis = subStepCountMinorAxis;
            DigitsMinorAxis = digitsMinorAxis;
        }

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
}
