/*
 * Interpolates intensity or luminance from a light distribution's flat value grid at a C/G
 * direction in degrees; the radian wrappers convert first. Each query first rejects directions
 * outside the usable range. It then finds the bracketing C plane and G angle indexes and packs
 * them with the angles into a CalculationData. Bilinear or three-point quadratic interpolation
 * follows, and the result is divided by Constants.ReferenceFlux and clamped at 0. Values are read
 * as one run of GAngles.Length entries per C plane, so an entry sits at cIndex × GAngles.Length +
 * gIndex. C indexes wrap from the last plane back to plane 0, while G indexes clamp at the ends.
 */
using System;
using System.Runtime.CompilerServices;
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Extensions;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Photometry calculator legacy.
    /// Provides legacy calculation methods used within the Data Tools projects.
    /// </summary>
    public sealed class PhotometryCalculatorLegacy : IPhotometryCalculatorLegacy
    {
        /// <summary>
        /// Tolerance used by SearchIdxLegacy: a grid angle up to 0.0001° above the query still
        /// counts as not above it, so a query just below a grid angle takes that angle's index.
        /// </summary>
        private const double Threshold = 0.0001;

        private static IPhotometryCalculatorLegacy _defaultInstance;

        /// <summary>
        /// Returns the default instance of the <seealso cref="PhotometryCalculatorLegacy"/>.
        /// </summary>
        public static IPhotometryCalculatorLegacy DefaultInstance => _defaultInstance ?? (_defaultInstance = new PhotometryCalculatorLegacy());

        /// <inheritdoc />
        public double GetIntensityRadianLegacy(ILightDistribution lightDistribution, double cInRadian, double gInRadian, InterpolationType interpolationType)
        {
            var cInDegree = cInRadian.ToDegree();
            var gInDegree = gInRadian.ToDegree();

            return GetIntensityDegreeLegacy(lightDistribution, cInDegree, gInDegree, interpolationType);
        }

        /// <inheritdoc />
        public double GetIntensityDegreeLegacy(ILightDistribution lightDistribution, double cInDegree, double gInDegree, InterpolationType interpolationType)
        {
            // && binds tighter than ||, so the cutoff test is a single term: G strictly between
            // CutoffBelow and CutoffAbove returns 0. So do negative G or C, C above 360.0001, and
            // G past the last G angle. GAngles must not be empty for the last check.
            if (gInDegree > lightDistribution.CutoffBelow
                && gInDegree < lightDistribution.CutoffAbove
                || gInDegree < 0
                || cInDegree < 0
                || cInDegree > 360.0001
                || gInDegree > lightDistribution.GAngles[lightDistribution.GAngles.Length - 1])
            {
                return 0;
            }

            CalculationData data = CreateCalculationIndexes(lightDistribution, lightDistribution.IntensityValues, cInDegree, gInDegree);

            // Any InterpolationType other than Linear takes the quadratic path. The result is
            // divided by Constants.ReferenceFlux, and negative results are clamped to 0.
            return Math.Max((interpolationType == InterpolationType.Linear ? GetLinearInterpolatedLegacy(data) : GetQuadraticInterpolatedLegacy(data)) / Constants.ReferenceFlux, 0);
        }

        /// <inheritdoc />
        public double GetLuminanceRadianLegacy(ILightDistribution lightDistribution, double cInRadian, double gInRadian, InterpolationType interpolationType)
        {
            var cInDegree = cInRadian.ToDegree();
            var gInDegree = gInRadian.ToDegree();

            return GetLuminanceDegreeLegacy(lightDistribution, cInDegree, gInDegree, interpolationType);
        }

        /// <inheritdoc />
        public double GetLuminanceDegreeLegacy(ILightDistribution lightDistribution, double cInDegree, double gInDegree, InterpolationType interpolationType)
        {
            if (gInDegree > lightDistribution.CutoffBelow
                && gInDegree < lightDistribution.CutoffAbove
                || gInDegree < 0
                || cInDegree < 0
                || cInDegree > 360.0001
                || gInDegree > lightDistribution.GAngles[lightDistribution.GAngles.Length - 1])
            {
                return 0;
            }

            // Same as the intensity path but reads LuminanceValues over the same angle grid.
            CalculationData data = CreateCalculationIndexes(lightDistribution, lightDistribution.LuminanceValues, cInDegree, gInDegree);

            return Math.Max((interpolationType == InterpolationType.Linear ? GetLinearInterpolatedLegacy(data) : GetQuadraticInterpolatedLegacy(data)) / Constants.ReferenceFlux, 0);
        }

        private static CalculationData CreateCalculationIndexes(ILightDistribution ld, double[] values, double cInDegree, double gInDegree)
        {
            GetIdxPairForCLegacy(ld, cInDegree, out var cBelow, out var cAbove);
            GetIdxPairForGLegacy(ld, gInDegree, out var gBelow, out var gAbove);

            return new CalculationData(ld, values, cInDegree, gInDegree, cBelow, cAbove, gBelow, gAbove);
        }

        /// <summary>
        /// Example: 24 planes 15° apart and C 100° give low index 6 and the pair (6, 7). C 350° or
        /// 360° gives index 23 or 24, both at or past the last plane, so the pair becomes (23, 0)
        /// and interpolation wraps to plane 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void GetIdxPairForCLegacy(ILightDistribution ld, double cInDegree, out int idxBelow, out int idxAbove)
        {
            idxBelow = idxAbove = GetLowIdxForCLegacy(ld, cInDegree);

            if (idxBelow >= ld.CAngles.Length -1)
            {
                idxBelow = ld.CAngles.Length - 1;
                idxAbove = 0;
            }
            else
            {
                idxAbove++;
            }
        }

        /// <summary>
        /// Unlike C, G never wraps: an index at or past the last angle is clamped to the last two.
        /// For example, 37 angles 5° apart and G 180° give index 36 and the pair (35, 36). At least
        /// two G angles are needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void GetIdxPairForGLegacy(ILightDistribution ld, double gInDegree, out int idxBelow, out int idxAbove)
        {
            idxAbove = idxBelow = GetLowIdxForGLegacy(ld, gInDegree);

            if (idxBelow >= ld.GAngles.Length -1)
            {
                idxBelow = ld.GAngles.Length - 2;
                idxAbove = ld.GAngles.Length - 1;
            }
            else
            {
                ++idxAbove;
            }
        }

        /// <summary>
        /// A step above 0.01 is taken as a uniform grid, and the index is Floor(C / CIncrement);
        /// this matches CAngles only when plane i lies at i × CIncrement. Otherwise the upper bound
        /// is narrowed to the C90, C180 or C270 index, the first whose angle exceeds C. A downward
        /// search then runs from that bound.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetLowIdxForCLegacy(ILightDistribution ld, double cInDegree)
        {
            if (ld.CIncrement > 0.01)
            {
                return (int)Math.Floor(cInDegree / ld.CIncrement);
            }

            int high = ld.CAngles.Length - 1;

            if (cInDegree < ld.CAngles[ld.C90Index])
            {
                high = ld.C90Index;
            }
            else if (cInDegree < ld.CAngles[ld.C180Index])
            {
                high = ld.C180Index;
            }
            else if (cInDegree < ld.CAngles[ld.C270Index])
            {
                high = ld.C270Index;
            }

            return SearchIdxLegacy(ld.CAngles, cInDegree, 0, high);
        }

        /// <summary>
        /// Same uniform-grid shortcut for G; a non-uniform grid is searched over the whole array.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetLowIdxForGLegacy(ILightDistribution ld, double gInDegree)
        {
            if (ld.GIncrement > 0.01)
            {
                return (int)Math.Floor(gInDegree / ld.GIncrement);
            }

            return SearchIdxLegacy(ld.GAngles, gInDegree, 0, ld.GAngles.Length - 1);
        }

        /// <summary>
        /// Walks down from idxAbove and returns the first index whose angle is at most value +
        /// Threshold, or idxBelow if none is; reversed bounds are swapped first. Example: angles
        /// {0, 10, 20} and value 9.99995 return 1, since 10 ≤ 10.00005.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int SearchIdxLegacy(double[] values, double value, int idxBelow, int idxAbove)
        {
            if (idxAbove < idxBelow)
            {
                var tmp = idxBelow;
                idxBelow = idxAbove;
                idxAbove = tmp;
            }

            while (idxAbove > idxBelow && values[idxAbove] > value + Threshold)
            {
                idxAbove--;
            }

            return idxAbove;
        }

        /// <summary>
        /// Both query angles are rounded half up to 0.01° and written back into calculationData, so
        /// a quadratic call that falls back here uses the same rounded angles. fc is the fraction
        /// from the lower to the upper C plane, and fg is the fraction from the lower to the upper
        /// G angle. With YSymmetry, fc is 0 and only the lower plane is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static double GetLinearInterpolatedLegacy(CalculationData calculationData)
        {
            calculationData.CAngle = Math.Floor(100 * calculationData.CAngle + 0.5) / 100;
            calculationData.GAngle = Math.Floor(100 * calculationData.GAngle + 0.5) / 100;

            double fc;

            if (calculationData.Ld.Symmetry != LdtSymmetry.YSymmetry)
            {
                var aBelow = calculationData.CAngleBelow;
                var aAbove = calculationData.CAngleAbove;

                // When the pair wraps, 360 is added to the upper angle. Example: planes 345° and
                // 0° with C 350° give (350 − 345) / (0 + 360 − 345) = 1/3.
                fc = aBelow < aAbove ? (calculationData.CAngle - aBelow) / (aAbove - aBelow) : (calculationData.CAngle - aBelow) / (aAbove + 360 - aBelow);
            }
            else
            {
                fc = 0;
            }

            var fg = (calculationData.GAngleBelow - calculationData.GAngle) / (calculationData.GAngleBelow - calculationData.GAngleAbove);

            var iBelow = calculationData.CBelow * calculationData.Ld.GAngles.Length;
            var iAbove = calculationData.CAbove * calculationData.Ld.GAngles.Length;

            var i1 = calculationData.Values[iBelow + calculationData.GBelow];
            var i2 = calculationData.Values[iBelow + calculationData.GAbove];

            // i3 and i4 blend the two planes at the lower and upper G angle, and the return blends
            // them by fg. Example: i1 100 against 120 and i2 80 against 60 with fc 0.5 give i3 110
            // and i4 70; fg 0.25 then yields 100.
            var i3 = i1 - fc * (i1 - calculationData.Values[iAbove + calculationData.GBelow]);
            var i4 = i2 - fc * (i2 - calculationData.Values[iAbove + calculationData.GAbove]);

            return i3 - fg * (i3 - i4);
        }

        /// <summary>
        /// Performs three-point Lagrange interpolation, first across C planes at three G angles and
        /// then across those G angles. A pair starting at the first or the second-to-last index in
        /// either direction falls back to bilinear. The wrapped C pair (last, 0) does not fall back
        /// and is handled by modulo indexing when the stencil is chosen.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static double GetQuadraticInterpolatedLegacy(CalculationData calculationData)
        {
            calculationData.CAngle = Math.Floor(100 * calculationData.CAngle + 0.5) / 100;
            calculationData.GAngle = Math.Floor(100 * calculationData.GAngle + 0.5) / 100;

            if (calculationData.GBelow == 0
                || calculationData.GBelow == (calculationData.Ld.GAngles.Length - 2)
                || calculationData.CBelow == 0
                || calculationData.CBelow == (calculationData.Ld.CAngles.Length - 2))
            {
                return GetLinearInterpolatedLegacy(calculationData);
            }

            var (cIndex1, cIndex2, cIndex3) = CalculateFieldIndexesForPlanes(calculationData);
            var (gIndex1, gIndex2, gIndex3) = CalculateFieldIndexesForAngles(calculationData);
            // A stencil that wraps past the last plane takes plane 0 as 360°.
            var cAngle3 = calculationData.CAngles[cIndex3] + (cIndex3 < cIndex2 ? 360 : 0);

            double c1, c2;

            // On a uniform step h with stencil x1, x2, x3, c1 is the middle plane's weight, (x −
            // x1)(x3 − x)/h², and c2 is the third plane's weight, (x − x1)(x − x2)/(2h²). The else
            // branch gives the same Lagrange weights for unequal spacing, and c3 takes the
            // remainder because the weights sum to 1.
            if (calculationData.Ld.CIncrement > 0)
            {
                c1 = (calculationData.CAngle - calculationData.CAngles[cIndex1]) * (cAngle3 - calculationData.CAngle) / calculationData.CIncrementSquared;
                c2 = (calculationData.CAngle - calculationData.CAngles[cIndex1]) * (calculationData.CAngle - calculationData.CAngles[cIndex2]) / (2 * calculationData.CIncrementSquared);
            }
            else
            {
                c1 = (calculationData.CAngle - calculationData.CAngles[cIndex1]) *
                     (calculationData.CAngle - cAngle3) /
                    ((calculationData.CAngles[cIndex2] - cAngle3) * (calculationData.CAngles[cIndex2] - calculationData.CAngles[cIndex1]));
                c2 = (calculationData.CAngle - calculationData.CAngles[cIndex1]) *
                     (calculationData.CAngle - calculationData.CAngles[cIndex2]) /
                    ((cAngle3 - calculationData.CAngles[cIndex2]) * (cAngle3 - calculationData.CAngles[cIndex1]));
            }

            var c3 = 1 - c1 - c2;

            double v1, v2, i1, i2, i3;

            int firstP1Index = cIndex1 * calculationData.GAngles.Length;
            int firstP2Index = cIndex2 * calculationData.GAngles.Length;
            int firstP3Index = cIndex3 * calculationData.GAngles.Length;

            i1 = c3 * calculationData.Values[firstP1Index + gIndex1] + c1 * calculationData.Values[firstP2Index + gIndex1] + c2 * calculationData.Values[firstP3Index + gIndex1];
            i2 = c3 * calculationData.Values[firstP1Index + gIndex2] + c1 * calculationData.Values[firstP2Index + gIndex2] + c2 * calculationData.Values[firstP3Index + gIndex2];
            i3 = c3 * calculationData.Values[firstP1Index + gIndex3] + c1 * calculationData.Values[firstP2Index + gIndex3] + c2 * calculationData.Values[firstP3Index + gIndex3];

            var d1 = calculationData.GAngle - calculationData.GAngles[gIndex1];
            var d2 = calculationData.GAngle - calculationData.GAngles[gIndex2];

            // Example with a 5° step, stencil 10°, 15°, 20° and G 12°: d1 is 2 and d2 is −3, so v1
            // = 2 × 8 / 25 = 0.64, v2 = −6 / 50 = −0.12 and v3 = 0.48. Values 100, 90 and 70 then
            // give 48 + 57.6 − 8.4 = 97.2.
            if (calculationData.Ld.GIncrement > 0)
            {
                v1 = d1 * (calculationData.GAngles[gIndex3] - calculationData.GAngle) / calculationData.GIncrementSquared;
                v2 = d2 * d1 / (2 * calculationData.GIncrementSquared);
            }
            else
            {
                var d3 = calculationData.GAngles[gIndex3] - calculationData.GAngles[gIndex2];
                v1 = d1 * (calculationData.GAngles[gIndex3] - calculationData.GAngle) / (d3 * (calculationData.GAngles[gIndex2] - calculationData.GAngles[gIndex1]));
                v2 = d2 * d1 / (d3 * (calculationData.GAngles[gIndex3] - calculationData.GAngles[gIndex1]));
            }

            var v3 = 1 - v1 - v2;

            return Math.Max(v3 * i1 + v1 * i2 + v2 * i3, 0);
        }

        /// <summary>
        /// When C is nearer the lower plane, the stencil is (CBelow − 1, CBelow, CAbove), with −1
        /// wrapping to the last plane. Otherwise it is (CBelow, CAbove, CAbove + 1) reduced modulo
        /// the plane count, and ties take this second form. Example: 24 planes, pair (22, 23) and C
        /// nearer 23 give (22, 23, 0); the caller then treats plane 0 as 360°.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static (int cIndex1, int cIndex2, int cIndex3) CalculateFieldIndexesForPlanes(CalculationData calculationData)
        {
            int cIndex2, cIndex3;
            if (Math.Abs(calculationData.CAngle - calculationData.CAngleBelow) < Math.Abs(calculationData.CAngle - calculationData.CAngleAbove))
            {
                int cIndex1 = calculationData.CBelow - 1;

                if (cIndex1 < 0)
                {
                    cIndex1 = calculationData.CAngles.Length - 1;
                }

                return (cIndex1, calculationData.CBelow, calculationData.CAbove);
            }

            cIndex2 = calculationData.CAbove;
            cIndex3 = calculationData.CAbove + 1;

            if (cIndex2 > calculationData.CAngles.Length - 1)
            {
                cIndex2 %= calculationData.CAngles.Length;
            }

            if (cIndex3 > calculationData.CAngles.Length - 1)
            {
                cIndex3 %= calculationData.CAngles.Length;
            }

            return (calculationData.CBelow, cIndex2, cIndex3);
        }

        /// <summary>
        /// Chooses the G stencil the same way, but out-of-range stencils are shifted inside rather
        /// than wrapped. The stencil becomes (0, 1, 2) at the start and the last three angles at
        /// the end, so at least three G angles are needed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static (int gIndex1, int gIndex2, int gIndex3) CalculateFieldIndexesForAngles(CalculationData calculationData)
        {
            if (Math.Abs(calculationData.GAngle - calculationData.GAngleBelow) < Math.Abs(calculationData.GAngle - calculationData.GAngleAbove))
            {
                int gIndex1 = calculationData.GBelow - 1;

                if (gIndex1 < 0)
                {
                    return (0, 1, 2);
                }

                return (gIndex1, calculationData.GBelow, calculationData.GAbove);
            }

            int gIndex3 = calculationData.GAbove + 1;

            if (gIndex3 >= calculationData.GAngles.Length)
            {
                return (calculationData.GAngles.Length - 3, calculationData.GAngles.Length - 2, calculationData.GAngles.Length - 1);
            }

            return (calculationData.GBelow, calculationData.GAbove, gIndex3);
        }

        /// <summary>
        /// Per-query snapshot of the distribution's arrays, the query angles and the bracketing
        /// indexes. CAngle and GAngle are settable because the interpolators round them in place.
        /// The bracket angles and squared steps are fixed in the constructor from indexes found on
        /// the unrounded angles.
        /// </summary>
        private class CalculationData
        {
            public ILightDistribution Ld { get; }

            public double[] Values { get; }

            public double[] CAngles { get; }

            public double[] GAngles { get; }

            public double CAngle { get; set; }

            public double GAngle { get; set; }

            public int CBelow { get; }

            public int CAbove { get; }

            public int GBelow { get; }

            public int GAbove { get; }

            public double CAngleBelow { get; }

            public double CAngleAbove { get; }

            public double GAngleBelow { get; }

            public double GAngleAbove { get; }

            public double CIncrementSquared { get; }

            public double GIncrementSquared { get; }

            public CalculationData(ILightDistribution ld, double[] values, double cAngle, double gAngle, int cBelow, int cAbove, int gBelow, int gAbove)
            {
                Ld = ld;
                Values = values;
                CAngle = cAngle;
                CBelow = cBelow;
                CAbove = cAbove;
                GAngle = gAngle;
                GBelow = gBelow;
                GAbove = gAbove;

                CIncrementSquared = ld.CIncrement * ld.CIncrement;
                GIncrementSquared = ld.GIncrement * ld.GIncrement;

                CAngles = ld.CAngles;
                GAngles = ld.GAngles;

                CAngleBelow = CAngles[CBelow];
                CAngleAbove = CAngles[CAbove];
                GAngleBelow = GAngles[GBelow];
                GAngleAbove = GAngles[GAbove];
            }
        }
    }
}
