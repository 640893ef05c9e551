using System;
using System.Linq;
using Dial.PhotometrySuite.Core.Public;
using Xunit;
using CoreModule = Dial.PhotometrySuite.Core.Module;

namespace Dial.Tests.Analytics
{
    public class UgrTableTests
    {
        /// <summary>
        /// A 200 mm × 200 mm flat luminaire of 1000 lm lamp flux with the given relative
        /// intensities (cd/klm) for G 0..180.
        /// </summary>
        private static IPhotometryData Luminaire(double[] cAngles, double[] gAngles, double[] intensities, LdtSymmetry symmetry)
        {
            var leo = CoreModule.CreateLightEmittingObject(CoreModule.CreateLightDistribution(null, cAngles, gAngles, intensities, symmetry, 1000));
            leo.Length = 200;
            leo.Width = 200;
            return CoreModule.CreatePhotometryData(leo, LorReturnMode.Automatic);
        }

        private static readonly double[,] FloorOnly = { { 0, 0, 0.5 } };

        [Fact]
        public void Ugr_TwoByTwoRoom_MatchesTheFormulaByHand()
        {
            // 100 cd in every downward direction; spacing 1H: luminaires at (0.5|1.5) × (0.5|1.5).
            var data = Luminaire(new[] { 0.0 }, new[] { 0.0, 90, 180 }, new[] { 100.0, 100, 0 }, LdtSymmetry.Rotational);

            var table = Dial.PhotometrySuite.Analytics.Module.CreateUgrTableCalculator().GetUgrTable(data, FloorOnly, 1.0, 0);

            // Floor 2 × 2 at 1 below: each luminaire sends 100 cd × the solid angle of the floor.
            var solidAngle = new[] { (0.5, 0.5), (0.5, 1.5), (1.5, 0.5), (1.5, 1.5) }.Sum(q => Math.Atan(q.Item1 * q.Item2 / Math.Sqrt(1 + q.Item1 * q.Item1 + q.Item2 * q.Item2)));
            var floorIlluminance = 4 * 100 * solidAngle / 4;
            // Only the floor reflects: Lb = F(wall → floor) · 0.5 · E / π, with the form factor of
            // two opposed 2 × 2 squares 1 apart.
            const double ceilingToFloor = 0.415253;
            var background = 4 * (1 - ceilingToFloor) / 8 * 0.5 * floorIlluminance / Math.PI;
            // The near row (H/R = 2) lies outside the field; the far row is seen at T = ±0.5,
            // R = 1.5: Guth's index from sigma and tau.
            double sigma = Math.Acos(1.5 / Math.Sqrt(3.5)) * 180 / Math.PI, tau = Math.Atan(0.5) * 180 / Math.PI;
            var p = Math.Exp((35.2 - 0.31889 * tau - 1.22 * Math.Exp(-2 * tau / 9)) * 1e-3 * sigma + (21 + 0.26667 * tau - 0.002963 * tau * tau) * 1e-5 * sigma * sigma);
            var projectedArea = 0.04 / Math.Sqrt(3.5);
            var glare = 2 * 100.0 * 100 / (projectedArea * 3.5 * p * p);
            var expected = 8 * Math.Log10(0.25 * glare / background);

            Assert.Equal(new Dial.PhotometrySuite.Analytics.Public.UgrRoomSize(2, 2), table.RoomSizes[0]);
            Assert.Equal(expected, table.Crosswise.Values[0, 0], 0.02);
            Assert.Equal(expected, table.Endwise.Values[0, 0], 0.02);
        }

        [Fact]
        public void Ugr_CrosswiseSeesTheLuminairesAcrossItsLength()
        {
            // Light only in the C0-C180 plane along the luminaire's length.
            var data = Luminaire(new[] { 0.0, 90, 180, 270 }, new[] { 0.0, 90, 180 }, new[] { 100.0, 100, 0, 0, 0, 0, 100, 100, 0, 0, 0, 0 }, LdtSymmetry.C0ToC180);

            var table = Dial.PhotometrySuite.Analytics.Module.CreateUgrTableCalculator().GetUgrTable(data, new double[,] { { 0.7, 0.5, 0.2 } }, 0.25, 0);

            // Seen crosswise, the luminaires ahead show their dark C90-C270 side.
            Assert.All(Enumerable.Range(0, 19), i => Assert.True(table.Crosswise.Values[i, 0] < table.Endwise.Values[i, 0] - 3));
        }

        [Fact]
        public void StandardTable_IsTheMatchingBritishZonalCurve_ShiftedByFluxOverArea()
        {
            // I = 100 cd/klm · cos(gamma), the shape of BZ5.
            var gAngles = Enumerable.Range(0, 37).Select(i => i * 5.0).ToArray();
            var data = Luminaire(new[] { 0.0 }, gAngles, gAngles.Select(g => g < 90 ? 100 * Math.Cos(g * Math.PI / 180) : 0).ToArray(), LdtSymmetry.Rotational);
            var flux = data.Calculations.IntegratedFluxes.Sum;

            var table = Dial.PhotometrySuite.Analytics.Module.CreateUgrTableCalculator().GetUgrTable(data, new double[,] { { 0.7, 0.5, 0.2 }, { 0.3, 0.3, 0.2 } }, 0.25, 2 * flux);

            // The standard tables are for 1000 lm on 1 m²; values refer to twice the flux.
            Assert.Equal("BZ5", table.Crosswise.StandardTable);
            Assert.Equal(8 * Math.Log10(2 * flux / 1000 / 0.04), table.Crosswise.CorrectionSummand, 0.05);
            Assert.Equal(2 * flux, table.ReferenceFlux);
        }
    }
}
