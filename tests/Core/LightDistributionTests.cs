using System;
using System.IO;
using System.Linq;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Import.Public;
using Xunit;
using CoreModule = Dial.PhotometrySuite.Core.Module;

namespace Dial.Tests.Core
{
    public class LightDistributionTests
    {
        private static IPhotometryData Parse(string name) =>
            Dial.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.ReturnNewData).Parse(Path.Combine(AppContext.BaseDirectory, "Data", "Core", name), default(Validate), false);

        /// <summary>A rotationally symmetric cosine (Lambert) distribution of 100 cd/klm, from nadir or from zenith.</summary>
        private static IPhotometryData Lambert(bool upwards)
        {
            var g = Enumerable.Range(0, 19).Select(i => i * 10.0).ToArray();
            var values = g.Select(a => Math.Max(0, 100 * Math.Cos((upwards ? 180 - a : a) * Math.PI / 180))).ToArray();
            var ld = CoreModule.CreateLightDistribution(null, new[] { 0.0 }, g, values, LdtSymmetry.Rotational, 1000);
            return CoreModule.CreatePhotometryData(CoreModule.CreateLightEmittingObject(ld), LorReturnMode.Automatic);
        }

        [Theory]
        [InlineData(false, LdcType.None, 120, true)] // half at cos 60°
        [InlineData(true, LdcType.None, 120, true)] // an uplight's beam counts from zenith
        [InlineData(true, LdcType.Direct, 360, true)] // from nadir it reaches G 180 on both sides
        public void BeamAngle_OfACosineDistribution(bool upwards, LdcType counting, double expected, bool symmetric)
        {
            Assert.Equal(symmetric, Lambert(upwards).Calculations.TryGetBeamAngleForCPlane(0, out var beamAngle, counting));
            Assert.Equal(expected, beamAngle, 9);
        }

        [Theory]
        [InlineData(0, 180, false)] // C0 reaches half (75) at G 45, C180 at G 135
        [InlineData(90, 270, true)] // C90 and C270 alike: half (50) at G 135
        public void BeamAngle_OfAPlanePair_IsSymmetricOnlyWhenBothHalvesAgree(double c, double expected, bool symmetric)
        {
            Assert.Equal(symmetric, Parse("c0c180.ldt").Calculations.TryGetBeamAngleForCPlane(c, out var beamAngle));
            Assert.Equal(expected, beamAngle, 9);
        }

        [Fact]
        public void Intensity_Quadratic_RunsThroughThreeAngles()
        {
            var calculations = Parse("c0c180.ldt").Calculations;

            // C180 holds 100, 150, 0 at G 0, 90, 180.
            Assert.Equal(150, calculations.GetIntensity(InterpolationType.Quadratic, 180, 45), 9);
        }

        [Fact]
        public void Luminance_IsIntensityOverTheAreaSeen()
        {
            var data = Parse("c0c180.ldt");

            // 150 cd/klm of 2000 lm over the side at C180, 250 x 7 mm.
            Assert.Equal(300 / (0.25 * 0.007), data.Calculations.GetLuminance(data.ReadModel.Leos[0], InterpolationType.Linear, 180, 90, 2000), 6);
        }
    }
}
