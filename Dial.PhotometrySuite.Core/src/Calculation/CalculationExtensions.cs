using System;

namespace Dial.PhotometrySuite.Core.Calculation
{
    public static class CalculationExtensions
    {
        /// <summary>The value rounded to the nearest whole number (halves to even).</summary>
        public static int ToInt(this double value) => Convert.ToInt32(value);
    }
}
