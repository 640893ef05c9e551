/*
 * Compares doubles within an absolute tolerance of 1e-9, so 0.1 + 0.2 counts as equal to 0.3.
 */
using System;

namespace UnifiedLuminaireDataTools.Extensions
{
    public static class MathFunctions
    {
        private const double Tolerance = 1e-9;

        public static bool ApproxEquals(double a, double b) => Math.Abs(a - b) < Tolerance;

        public static bool ApproxZero(this double value) => ApproxEquals(value, 0);
    }
}
