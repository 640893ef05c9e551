using System.Collections.Generic;
using Dial.PhotometrySuite.Charts.DataInterface.GlareRatingChart;

namespace Dial.PhotometrySuite.Charts.DataImpl.GlareRatingChart
{
    /// <summary>
    /// OutputClass containing the calculation result for the glare rating 
    /// </summary>
    public class GlareRatingCalcResult : IGlareRatingCalcResult
    {              
        /// <summary>
        /// OutputClass containing the calculation result for the glare rating 
        /// </summary>
        public GlareRatingCalcResult(IEnumerable<double> glareRatingValues,
            IEnumerable<double> directions,
            int maxValueIndex)
        {
            // The sequences are stored as passed, with no copy and no check. MaxValueIndex is not
            // validated against the length of GlareRatingValues.
            GlareRatingValues = glareRatingValues;
            Directions = directions;
            MaxValueIndex = maxValueIndex;
        }

        /// <summary>
        /// All calculated value points
        /// </summary>
        public IEnumerable<double> GlareRatingValues { get; }

        /// <summary>
        /// Vertical axis values
        /// </summary>
        public IEnumerable<double> Directions { get; }

        /// <summary>
        /// Position of the maximum value inside the glare rating values
        /// </summary>
        public int MaxValueIndex { get; }
    }
}
