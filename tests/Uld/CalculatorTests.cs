using System;
using LuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using Xunit;

namespace Dial.Tests.Uld
{
    public class CalculatorTests
    {
        private static IUldLightEmittingObject Leo(string name) =>
            ((IUldProduct)UldCreator.DefaultInstance.CreateFromFile(UldData.File(name))).DataItems[0].LightEmittingObjs[0];

        [Fact]
        public void Intensity_IsInterpolatedInCandelaPerLumen()
        {
            var calculator = CalculatorFactory.DefaultInstance.CreatePhotometryCalculator(Leo("panel.ldt").PhotometricObject);

            // C45 halfway between C0 and C90, G15 halfway between G0 and G30:
            // ((280 + 245) / 2 + (280 + 210) / 2) / 2 = 253.75 cd/klm.
            Assert.Equal(0.25375, calculator.GetIntensityDegree(45, 15, InterpolationType.Linear), 9);
            Assert.Equal(0.25375, calculator.GetIntensityDegreeLegacy(45, 15, InterpolationType.Linear), 9);
            Assert.Equal(0.25375, calculator.GetIntensityRadian(Math.PI / 4, Math.PI / 12, InterpolationType.Linear), 9);
            // The other type is quadratic; past the last plane through C180, C270 and C0 taken as
            // C360, at G30: -0.125 x 245 + 0.75 x 210 + 0.375 x 245 = 218.75 cd/klm.
            Assert.Equal(0.21875, calculator.GetIntensityDegreeLegacy(315, 30, InterpolationType.CubicSpline), 9);
        }

        [Fact]
        public void Luminance_IsIntensityOverTheProjectedLuminousArea()
        {
            var panel = Leo("panel.ldt");
            var leoCalculator = CalculatorFactory.DefaultInstance.CreateLeoCalculator(panel);
            var photometryCalculator = CalculatorFactory.DefaultInstance.CreatePhotometryCalculator(panel.PhotometricObject);

            // 0.25 m x 0.5 m seen from below: 0.28 cd/lm x 3000 lm / 0.125 m² = 6720 cd/m²;
            // at G30: 0.245 x 3000 / (0.125 x cos 30°) = 6789.64 cd/m².
            Assert.Equal(6720, leoCalculator.CalculateLuminanceDegree(0, 0, 3000), 6);
            Assert.Equal(6720, leoCalculator.CalculateLuminanceDegreeLegacy(0, 0, 3000), 6);
            Assert.Equal(6789.64, leoCalculator.CalculateLuminanceRadian(0, Math.PI / 6, 3000), 2);
            Assert.Equal(6789.64, leoCalculator.CalculateLuminanceRadianLegacy(0, Math.PI / 6, 3000), 2);
            // Per lm of flux: 280 cd/klm / 0.125 m² / 1000.
            Assert.Equal(2.24, photometryCalculator.GetLuminanceDegree(0, 0, InterpolationType.Linear), 9);
            Assert.Equal(2.24, photometryCalculator.GetLuminanceDegreeLegacy(0, 0, InterpolationType.Linear), 9);
            Assert.Throws<ArgumentOutOfRangeException>(() => leoCalculator.CalculateLuminanceDegreeLegacy(0, 0, 0));
        }

        [Fact]
        public void CircularArea_IsADiscOfTheLengthAsDiameter()
        {
            var downlight = Leo("downlight.ldt");
            var calculator = CalculatorFactory.DefaultInstance.CreateLeoCalculator(downlight);

            // 0.3 cd/lm x 1200 lm / (π x 0.15² / 4 m²) = 20371.8 cd/m².
            Assert.Equal(20371.8, calculator.CalculateLuminanceDegree(90, 0, 1200), 1);
            Assert.Equal(20371.8, calculator.CalculateLuminanceDegreeLegacy(90, 0, 1200), 1);
        }
    }
}
