using System;
using System.Linq;
using Dial.PhotometrySuite.Core.Public;
using Xunit;
using CoreModule = Dial.PhotometrySuite.Core.Module;

namespace Dial.Tests.Analytics
{
    public class LiTGTests
    {
        [Fact]
        public void DirectRatiosOfALambertianLuminaire_AreTheViewFactorsCeilingToWorkplane()
        {
            // I = 1000/π·cos G cd/klm below the horizon: 1000 lm per klm downwards.
            var gAngles = Enumerable.Range(0, 91).Select(g => (double)g).ToArray();
            var intensities = gAngles.Select(g => 1000 / Math.PI * Math.Cos(g * Math.PI / 180)).ToArray();
            var leo = CoreModule.CreateLightEmittingObject(CoreModule.CreateLightDistribution(null, new[] { 0.0 }, gAngles, intensities, LdtSymmetry.Rotational, 1000));
            var data = CoreModule.CreatePhotometryData(leo, LorReturnMode.ReturnNewData);

            var fluxes = Dial.PhotometrySuite.Analytics.Module.CreateLiTGCalculator().GetDirectLuminousFluxes(data).ValuesForWorkplane;

            // Evenly spread Lambertian luminaires light the workplane as the ceiling would: the view
            // factor between parallel opposed squares of side a = 2kh, with X = a/h,
            // F = 2/(πX²)·(ln((1+X²)/√(1+2X²)) + 2X√(1+X²)·atan(X/√(1+X²)) - 2X·atan X);
            // k = 1: X = 2, F = 0.4153; k = 5: X = 10, F = 0.8270.
            var below = data.Calculations.IntegratedFluxes.NormalizedBelow;
            Assert.Equal(10, fluxes.Length);
            Assert.Equal(0.4153, fluxes[2] / below, 3);
            Assert.Equal(0.8270, fluxes[9] / below, 3);
            Assert.True(fluxes.Zip(fluxes.Skip(1)).All(p => p.First < p.Second));
        }
    }
}
