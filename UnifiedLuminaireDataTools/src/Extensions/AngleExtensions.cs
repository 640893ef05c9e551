/*
 * Extension methods that convert a double between radians and degrees; for example, π/2 gives 90.
 */
using System;

namespace UnifiedLuminaireDataTools.Extensions
{
    public static class AngleExtensions
    {
        public static double ToDegree(this double radian) => radian * 180.0 / Math.PI;

        public static double ToRadian(this double degree) => degree * Math.PI / 180.0;
    }
}
