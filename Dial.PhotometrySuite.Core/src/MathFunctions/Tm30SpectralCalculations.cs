/*
 * Computes TM-30 gamut data for one spectrum entirely in the constructor, so every property is
 * fixed once it is built. The spectrum is resampled to the shared 5 nm grid, and its CCT picks a
 * reference illuminant. Both sources then go through the nested Ciecam02 model to give CAM02-UCS
 * coordinates of the reflectance samples. These samples are binned by their reference hue and
 * averaged per bin, and the averages are divided by the reference bin's chroma.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// ANSI/IES TM-30-18 on 380 to 780 nm by 5 nm: the CCT (2° observer, nearest point of the
    /// Planckian locus in CIE 1960 uv) picks the reference (black body below 4000 K, CIE daylight
    /// above 5000 K, a mix of both of equal Y between); the 99 samples go to CAM02-UCS under
    /// either source (10° observer, LA 100 cd/m², Yb 20, average surround, complete adaptation)
    /// and are averaged in 16 bins of 22.5° of their reference hue.
    /// </summary>
    internal class Tm30SpectralCalculations : ITm30SpectralCalculations
    {
        /// <summary>
        /// Sixteen hue bins of 360/16 = 22.5° each; a hue of 100° gives 100/22.5 = 4.4, so bin 4.
        /// </summary>
        private const int BinCount = 16;

        /// <summary>
        /// 81 wavelengths (400/5 + 1), shared by every instance; each per-wavelength array here is
        /// indexed in step with it.
        /// </summary>
        private static readonly int[] Nanometres = Colorimetry.Wavelengths(5);

        public Tm30SpectralCalculations(ISpectrumImmutable spectrum)
        {
            // The spectrum's absolute scale does not matter, since Cam02Ucs rescales each
            // illuminant to Y = 100.
            var test = Nanometres.Select(nm => Interpolate(spectrum, nm)).ToArray();
            TestCoords = Cam02Ucs(test);
            RefCoords = Cam02Ucs(ReferenceIlluminant(Cct(test)));

            // Test samples are binned by their hue under the reference, so sample i lands in the
            // same bin in both averages; Math.Min keeps a hue that rounds to 360 in bin 15.
            var bins = RefCoords.Select(c => Math.Min(BinCount - 1, (int)(Hue(c) / (360.0 / BinCount)))).ToArray();
            // Each bin must hold at least one sample, because Average throws on an empty list.
            AbsoluteGamutOfTest = BinAverages(TestCoords, bins);
            AbsoluteGamutOfReference = BinAverages(RefCoords, bins);

            var chroma = AbsoluteGamutOfReference.Select(c => Math.Sqrt(c.A * c.A + c.B * c.B)).ToArray();
            // Dividing by the reference bin's chroma puts each reference average on the unit
            // circle: reference (3, 4) with chroma 5 gives (0.6, 0.8), and test (6, 0) gives (1.2,
            // 0).
            NormalizedGamutOfTest = AbsoluteGamutOfTest.Select((c, j) => new Vector2D(c.A / chroma[j], c.B / chroma[j])).ToList();
            NormalizedGamutOfReference = AbsoluteGamutOfReference.Select((c, j) => new Vector2D(c.A / chroma[j], c.B / chroma[j])).ToList();
        }

        public IReadOnlyList<CieCamUcs> TestCoords { get; }
        public IReadOnlyList<CieCamUcs> RefCoords { get; }
        public IReadOnlyList<CieCamUcs> AbsoluteGamutOfTest { get; }
        public IReadOnlyList<CieCamUcs> AbsoluteGamutOfReference { get; }
        public IReadOnlyList<Vector2D> NormalizedGamutOfTest { get; }
        public IReadOnlyList<Vector2D> NormalizedGamutOfReference { get; }

        /// <summary>Linear between the given wavelengths, 0 outside them.</summary>
        private static double Interpolate(ISpectrumImmutable spectrum, double nm)
        {
            var w = spectrum.Wavelengths;
            // Needs ascending wavelengths, since the first one at or above nm decides; with 380,
            // 390 and values 2, 4, nm 385 gives 2 + 2 × 5/10 = 3, and outside the given range the
            // result is 0.
            for (var i = 0; i < w.Length; i++)
            {
                if (w[i] == nm)
                {
                    return spectrum.EmissionValues[i];
                }
                if (w[i] > nm)
                {
                    return i == 0 ? 0 : spectrum.EmissionValues[i - 1] + (spectrum.EmissionValues[i] - spectrum.EmissionValues[i - 1]) * (nm - w[i - 1]) / (w[i] - w[i - 1]);
                }
            }
            return 0;
        }

        /// <summary>Coarse search by 1 mired, then a ternary search between the neighbours.</summary>
        private static double Cct(double[] power)
        {
            var uv = Colorimetry.Uv1960(Nanometres, (i, _) => power[i]);
            double Distance(double mired)
            {
                // Mired is 1e6 / K; each call sums the black body over all 81 wavelengths again.
                var planck = Colorimetry.Uv1960(Nanometres, (_, nm) => Colorimetry.Planck(nm, 1e6 / mired));
                return Math.Sqrt(Math.Pow(planck.U - uv.U, 2) + Math.Pow(planck.V - uv.V, 2));
            }
            // Candidates 1 to 1000 mired cover 1,000,000 K down to 1000 K, so a colour outside
            // that span settles at an end.
            var nearest = Enumerable.Range(1, 1000).MinBy(m => Distance(m));
            // The bracket spans one mired either side of the best candidate; the floor of 0.5
            // keeps the temperature finite when the best is 1 mired.
            double low = Math.Max(nearest - 1, 0.5), high = nearest + 1;
            // Each step keeps two thirds of the bracket, which assumes a single minimum inside it;
            // after 60 steps the 2 mired span is about 5e-11 mired wide.
            for (var i = 0; i < 60; i++)
            {
                var third = (high - low) / 3;
                if (Distance(low + third) < Distance(high - third))
                {
                    high -= third;
                }
                else
                {
                    low += third;
                }
            }
            return 1e6 / ((low + high) / 2);
        }

        private static double[] ReferenceIlluminant(double cct)
        {
            var planck = Nanometres.Select(nm => Colorimetry.Planck(nm, cct)).ToArray();
            if (cct < 4000)
            {
                return planck;
            }
            var daylight = Daylight(cct);
            if (cct > 5000)
            {
                return daylight;
            }
            // Between 4000 and 5000 K the black body share falls linearly: 4500 K gives 0.5. Each
            // part is divided by its own 10° Y, so both enter with equal luminance.
            var share = (5000 - cct) / 1000;
            var yPlanck = Colorimetry.Tristimulus(Nanometres, (i, _) => planck[i], Colorimetry.Cmf1964)[1];
            var yDaylight = Colorimetry.Tristimulus(Nanometres, (i, _) => daylight[i], Colorimetry.Cmf1964)[1];
            return planck.Select((p, i) => share * p / yPlanck + (1 - share) * daylight[i] / yDaylight).ToArray();
        }

        /// <summary>CIE 15 daylight of the given CCT from S0, S1, S2.</summary>
        private static double[] Daylight(double cct)
        {
            // Daylight chromaticity x as a polynomial in 1/T, with the CIE 15 coefficients
            // switching at 7000 K; y follows from x.
            var xD = cct <= 7000
                ? -4.6070e9 / Math.Pow(cct, 3) + 2.9678e6 / (cct * cct) + 0.09911e3 / cct + 0.244063
                : -2.0064e9 / Math.Pow(cct, 3) + 1.9018e6 / (cct * cct) + 0.24748e3 / cct + 0.237040;
            var yD = -3.000 * xD * xD + 2.870 * xD - 0.275;
            // M1 and M2 weight S1 and S2 against S0 so the sum has that chromaticity.
            var m = 0.0241 + 0.2562 * xD - 0.7341 * yD;
            var m1 = (-1.3515 - 1.7703 * xD + 5.9114 * yD) / m;
            var m2 = (0.0300 - 31.4424 * xD + 30.0717 * yD) / m;
            return Nanometres.Select(nm =>
            {
                var s = Colorimetry.DaylightComponents[nm];
                return s[0] + m1 * s[1] + m2 * s[2];
            }).ToArray();
        }

        private static IReadOnlyList<CieCamUcs> Cam02Ucs(double[] illuminant)
        {
            var white = Colorimetry.Tristimulus(Nanometres, (i, _) => illuminant[i], Colorimetry.Cmf1964);
            // k brings the white to Y = 100, and the same k scales every sample, so a sample
            // reflecting 1 everywhere would also give Y = 100.
            var k = 100 / white[1];
            var model = new Ciecam02(white.Select(c => c * k).ToArray());
            return Enumerable.Range(0, Colorimetry.Ces99[380].Length).Select(sample =>
                model.Ucs(Colorimetry.Tristimulus(Nanometres, (i, nm) => k * illuminant[i] * Colorimetry.Ces99[nm][sample], Colorimetry.Cmf1964))).ToList();
        }

        private static double Hue(CieCamUcs c)
        {
            var degree = Math.Atan2(c.B, c.A).ToDegree();
            return degree < 0 ? degree + 360 : degree;
        }

        private static IReadOnlyList<CieCamUcs> BinAverages(IReadOnlyList<CieCamUcs> coords, int[] bins) =>
            Enumerable.Range(0, BinCount).Select(j =>
            {
                var inBin = coords.Where((_, i) => bins[i] == j).ToList();
                return new CieCamUcs(inBin.Average(c => c.A), inBin.Average(c => c.B));
            }).ToList();

        /// <summary>CIECAM02 forward model to CAM02-UCS a', b' under the viewing conditions of TM-30.</summary>
        private class Ciecam02
        {
            private const double AdaptingLuminance = 100;
            private const double BackgroundY = 20;
            private const double SurroundC = 0.69;
            private const double SurroundNc = 1.0;

            private static readonly double[,] Cat02 =
            {
                { 0.7328, 0.4296, -0.1624 },
                { -0.7036, 1.6975, 0.0061 },
                { 0.0030, 0.0136, 0.9834 }
            };

            private static readonly double[,] Cat02Inverse =
            {
                { 1.096124, -0.278869, 0.182745 },
                { 0.454369, 0.473533, 0.072098 },
                { -0.009628, -0.005698, 1.015326 }
            };

            private static readonly double[,] HuntPointerEstevez =
            {
                { 0.38971, 0.68898, -0.07868 },
                { -0.22981, 1.18340, 0.04641 },
                { 0.0, 0.0, 1.0 }
            };

            private readonly double _fl;
            private readonly double _n;
            private readonly double _nbb;
            private readonly double _z;
            private readonly double[] _gain;
            private readonly double _aw;

            public Ciecam02(double[] white)
            {
                var k = 1 / (5 * AdaptingLuminance + 1);
                var k4 = Math.Pow(k, 4);
                _fl = 0.2 * k4 * 5 * AdaptingLuminance + 0.1 * Math.Pow(1 - k4, 2) * Math.Cbrt(5 * AdaptingLuminance);
                // Cam02Ucs always passes a white of Y = 100, so n = 0.2, Nbb = 0.725 × 5^0.2 ≈
                // 1.0003 and z = 1.48 + √0.2 ≈ 1.927.
                _n = BackgroundY / white[1];
                _nbb = 0.725 * Math.Pow(1 / _n, 0.2);
                _z = 1.48 + Math.Sqrt(_n);
                // Complete adaptation (D = 1) to the white.
                _gain = Multiply(Cat02, white).Select(c => white[1] / c).ToArray();
                // Aw, the achromatic response of the white, is the reference for lightness: the
                // white itself gets J = 100.
                _aw = Achromatic(Compressed(white));
            }

            public CieCamUcs Ucs(double[] xyz)
            {
                var r = Compressed(xyz);
                var a = r[0] - 12 * r[1] / 11 + r[2] / 11;
                var b = (r[0] + r[1] - 2 * r[2]) / 9;
                var h = Math.Atan2(b, a);
                var et = 0.25 * (Math.Cos(h + 2) + 3.8);
                var j = 100 * Math.Pow(Achromatic(r) / _aw, SurroundC * _z);
                var t = 50000.0 / 13 * SurroundNc * _nbb * et * Math.Sqrt(a * a + b * b) / (r[0] + r[1] + 21.0 / 20 * r[2]);
                var m = Math.Pow(t, 0.9) * Math.Sqrt(j / 100) * Math.Pow(1.64 - Math.Pow(0.29, _n), 0.73) * Math.Pow(_fl, 0.25);
                // Logarithmic compression of M into M'; M = 0 gives 0, and a' and b' keep the hue
                // angle h.
                var mPrime = Math.Log(1 + 0.0228 * m) / 0.0228;
                return new CieCamUcs(mPrime * Math.Cos(h), mPrime * Math.Sin(h));
            }

            private double[] Compressed(double[] xyz)
            {
                // Von Kries adaptation in CAT02 space with the full gain, then back to XYZ and
                // into Hunt-Pointer-Estevez cone space.
                var adapted = Multiply(Cat02, xyz).Select((c, i) => c * _gain[i]).ToArray();
                return Multiply(HuntPointerEstevez, Multiply(Cat02Inverse, adapted)).Select(c =>
                {
                    var p = Math.Pow(_fl * Math.Abs(c) / 100, 0.42);
                    return Math.Sign(c) * 400 * p / (27.13 + p) + 0.1;
                }).ToArray();
            }

            private double Achromatic(double[] r) => (2 * r[0] + r[1] + r[2] / 20 - 0.305) * _nbb;

            private static double[] Multiply(double[,] m, double[] v) =>
                Enumerable.Range(0, 3).Select(i => m[i, 0] * v[0] + m[i, 1] * v[1] + m[i, 2] * v[2]).ToArray();
        }
    }
}
