/*
 * Tests of the colour calculations: the black body locus, CIE 1960 and 1976 UCS coordinates,
 * packed sRGB colours, and TM-30 results for a spectrum attached to an equipment. The CIE 15
 * calculations come from one photometry data object shared by the tests. The TM-30 test builds its
 * own data holding a single equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;
using Xunit;
using CoreModule = Dial.PhotometrySuite.Core.Module;

namespace Dial.Tests.Core
{
    public class SpectralTests
    {
        private static readonly ICie15SpectralCalculations Cie15 = CoreModule.CreatePhotometryData(LorReturnMode.Automatic).Cie15SpectralCalculations;

        [Fact]
        public void BlackBodyLocus_PassesThroughIlluminantA()
        {
            // CIE illuminant A, a black body at 2856 K: x = 0.4476, y = 0.4074.
            var nearest = CieStandards.BlackBody.Min(p => Math.Sqrt(Math.Pow(p.X - 0.4476, 2) + Math.Pow(p.Y - 0.4074, 2)));

            Assert.True(nearest < 3e-4, $"{nearest}");
        }

        [Fact]
        public void UcsCoordinates_OfD65()
        {
            var uv = Cie15.GetCie1960UcsCoordinates(new CieXYZ(0.31271, 0.32902, 1));
            // u′ equals u and v′ is 1.5 v, so 0.3122 becomes 0.4683.
            var uvPrime = Cie15.GetCie1976UcsLuvCoordinates(uv);

            Assert.Equal((0.1978, 0.3122), (Math.Round(uv.U, 4), Math.Round(uv.V, 4)));
            Assert.Equal((0.1978, 0.4683), (Math.Round(uvPrime.U, 4), Math.Round(uvPrime.V, 4)));
        }

        [Fact]
        public void RgbColour_OfTheSrgbWhiteIsWhite_OfSpectralRedIsRed()
        {
            // Both colours come back as packed 32-bit values. White has every byte FF, while red
            // keeps FF only in the top two bytes.
            Assert.Equal(0xFFFFFFFFu, Cie15.GetRgbColorFromCie(new CieXYZ(0.3127, 0.3290, 1)));
            // 700 nm lies outside sRGB: green and blue are cut to 0.
            Assert.Equal(0xFFFF0000u, Cie15.GetRgbColorFromCie(0.7347, 0.2653));
        }

        [Fact]
        public void Tm30_OfASourceEqualToItsReference_ShowsNoColourShift()
        {
            // A black body at 3000 K is its own reference.
            var wavelengths = Enumerable.Range(360, 471).Select(nm => (double)nm).ToArray();
            // This is the shape of Planck's law with c2 = 1.4388e-2 m·K, with the constant first
            // factor left out.
            var power = wavelengths.Select(nm => 1 / (Math.Pow(nm * 1e-9, 5) * (Math.Exp(1.4388e-2 / (nm * 1e-9 * 3000)) - 1))).ToArray();
            var data = CoreModule.CreatePhotometryData(LorReturnMode.Automatic);
            // Cast to the mutable interface so that Spectrum can be set before the equipment is
            // added to the model.
            var equipment = (IEquipmentMutable)CoreModule.CreateEquipment(1, "LED", 1000, "3000", "90", 10);
            equipment.Spectrum = CoreModule.CreateSpectrum(wavelengths, power);
            data.ChangeModel.Equipments.Add(equipment);

            var tm30 = data.Tm30SpectralCalculations;

            // TM-30 uses 99 colour samples and 16 hue bins. When the test source equals its
            // reference, each pair of coordinates agrees.
            Assert.Equal(99, tm30.TestCoords.Count);
            AssertClose(tm30.RefCoords.Select(c => (c.A, c.B)), tm30.TestCoords.Select(c => (c.A, c.B)));
            Assert.Equal(16, tm30.AbsoluteGamutOfTest.Count);
            AssertClose(tm30.AbsoluteGamutOfReference.Select(c => (c.A, c.B)), tm30.AbsoluteGamutOfTest.Select(c => (c.A, c.B)));
            AssertClose(tm30.NormalizedGamutOfReference.Select(c => (c.X, c.Y)), tm30.NormalizedGamutOfTest.Select(c => (c.X, c.Y)));
            // The reference lies on the unit circle, bin j between the hues 22.5° j and 22.5° (j + 1).
            for (var j = 0; j < 16; j++)
            {
                var reference = tm30.NormalizedGamutOfReference[j];
                var hue = (Math.Atan2(reference.Y, reference.X) * 180 / Math.PI + 360) % 360;
                Assert.Equal(1, Math.Sqrt(reference.X * reference.X + reference.Y * reference.Y), 9);
                Assert.InRange(hue, 22.5 * j, 22.5 * (j + 1));
            }
        }

        /// <summary>
        /// Walks both sequences together and compares each pair to six decimal places.
        /// </summary>
        private static void AssertClose(IEnumerable<(double, double)> expected, IEnumerable<(double, double)> actual)
        {
            foreach (var (e, a) in expected.Zip(actual))
            {
                Assert.Equal(e.Item1, a.Item1, 6);
                Assert.Equal(e.Item2, a.Item2, 6);
            }
        }
    }
}
