/*
 * Holds one chart axis: its limits, step count, texts and the evenly spaced tick values in
 * ScaleParts. Setting MinLimit, MaxLimit or StepCount to a new value recalculates Range and, in
 * automatic mode, rebuilds the ticks. The constructors therefore run that recalculation several
 * times, and the last setter that changes a value decides the final result.
 */
namespace Dial.PhotometrySuite.Charts.Basics
{
    using System.Collections.Generic;

    public class Axis
    {
        private int _stepCount;
        private double _minLimit;
        private double _maxLimit;

        /// <summary>
        /// Holds StepCount + 1 tick values from MinLimit to MaxLimit; for 0 to 10 with 5 steps it
        /// is 0, 2, 4, 6, 8, 10.
        /// </summary>
        public List<double> ScaleParts { get; } = new List<double>();

        public Axis(double minLimit, double maxLimit, string description, int digits, ScaleMode mode = ScaleMode.Automatic)
        {
            Substeps = 1;
            Digits = digits;
            ScaleMode = mode;
            // StepCount is set before the limits, so the tick rebuild that follows each limit
            // change already divides by the final count.
            StepCount = 5;
            MinLimit = minLimit;
            MaxLimit = maxLimit;
            Description = description;
        }

        public Axis(double minLimit, double maxLimit, int stepCount, string description, int digits, ScaleMode mode = ScaleMode.Automatic)
        {
            Substeps = 1;
            Digits = digits;
            ScaleMode = mode;
            StepCount = stepCount;
            MinLimit = minLimit;
            MaxLimit = maxLimit;
            Description = description;
        }

        public Axis(double minLimit, double maxLimit, int stepCount, int substeps, string description, int digits = 2, ScaleMode mode = ScaleMode.Automatic)
        {
            Digits = digits;
            ScaleMode = mode;
            StepCount = stepCount;
            Substeps = substeps;
            MinLimit = minLimit;
            MaxLimit = maxLimit;
            Description = description;
        }

        public double MinLimit
        {
            get => _minLimit;
            private set
            {
                if (_minLimit.Equals(value)) return;
                _minLimit = value;
                RecalculateScale();
            }
        }

        public double MaxLimit
        {
            get => _maxLimit;
            private set
            {
                if (_maxLimit.Equals(value)) return;
                _maxLimit = value;
                RecalculateScale();
            }
        }

        public int StepCount
        {
            get => _stepCount;
            private set
            {
                if (_stepCount == value) return;
                _stepCount = value;
                RecalculateScale();
            }
        }

        public int Substeps { get; }
        public double Digits { get; }
        public ScaleMode ScaleMode { get; }
        public string Description { get; }
        public double Range { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} > {1}), {2}", MinLimit, MaxLimit, Description);
        }

        protected void RecalculateScale()
        {
            Range = System.Math.Abs(MaxLimit - MinLimit);

            // In user-defined mode only Range is refreshed, and the ticks are left as they are.
            if (ScaleMode == ScaleMode.UserDefined) return;

            // With max below min the previous ticks stay. During construction this happens when
            // MinLimit is set above the still-zero MaxLimit, and the later MaxLimit setter then
            // rebuilds them.
            if (_maxLimit < _minLimit) return;

            var step = (MaxLimit - MinLimit) / StepCount;
            ScaleParts.Clear();

            for (var i = 0; i < StepCount + 1; i++)
            {
                ScaleParts.Add(MinLimit + i * step);
            }
        }
    }
}
