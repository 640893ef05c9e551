/*
 * Tests the rules that decide whether a chart can be drawn. Each chart kind gets a light
 * distribution built in code and is checked through IsAvailable, the messages on the data,
 * ValidateAndThrow (whose inner exception names the broken rule) and its SVG text. The file also
 * traces marching squares on a known grid and the cone chart's beam angle for each plane.
 */
using System;
using System.Linq;
using Dial.PhotometrySuite.Charts;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.ErrorHandling.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Xunit;
using ChartModule = Dial.PhotometrySuite.Charts.Module;
using CoreModule = Dial.PhotometrySuite.Core.Module;

namespace Dial.Tests.Charts
{
    public class ChartRuleTests
    {
        /// <summary>
        /// Spreads `planes` C planes evenly over 360° (for example, 4 planes give C 0, 90, 180 and
        /// 270). Every plane repeats the same three intensities at G 0, 90 and 180, so the array
        /// holds planes × 3 values in plane order.
        /// </summary>
        private static IPhotometryData Rotational(double flux, double[] intensities, LdtSymmetry symmetry = LdtSymmetry.Rotational, int planes = 1)
        {
            var ld = CoreModule.CreateLightDistribution(null, Enumerable.Range(0, planes).Select(i => i * 360.0 / planes).ToArray(), new[] { 0.0, 90, 180 },
                Enumerable.Repeat(intensities, planes).SelectMany(v => v).ToArray(), symmetry, flux);
            return CoreModule.CreatePhotometryData(CoreModule.CreateLightEmittingObject(ld), LorReturnMode.Automatic);
        }

        [Fact]
        public void MarchingSquares_FindsAKnownLevelLine()
        {
            // Values X² on a 2 m x 2 m grid of 3 x 3 points, interpolated linearly between the
            // points: level 0.5 is the line X = 0.5, level 2.5 the line X = 1.5.
            var grid = CoreModule.CreateCalculationGrid(2, 2, 3, 3);
            for (var i = 0; i < grid.Values.Length; i++)
            {
                // Points and Values are parallel arrays, and each value is the square of its
                // point's X.
                grid.Values[i] = grid.Points[i].X * grid.Points[i].X;
            }

            var marchingSquares = ChartModule.InterfacesForTests.CreateMarchingSquares(grid);
            // The corner values are 0, 1 and 4 at X 0, 1 and 2. Level 2.5 lies (2.5 − 1) / (4 − 1)
            // = half way between X 1 and 2, which gives X = 1.5.
            var segments = marchingSquares.CalculateLineElements(0.5);
            // A second level on the same grid keeps nothing of the first.
            var higher = marchingSquares.CalculateLineElements(2.5);

            // Each segment spans one row of cells (Y 0–1 and Y 1–2), so one straight line comes
            // back as two segments in row order.
            Assert.Equal(new[] { (0.5, 0.0, 0.5, 1.0), (0.5, 1.0, 0.5, 2.0) }, segments.Select(s => (s[0].X, s[0].Y, s[1].X, s[1].Y)));
            Assert.Equal(new[] { (1.5, 0.0, 1.5, 1.0), (1.5, 1.0, 1.5, 2.0) }, higher.Select(s => (s[0].X, s[0].Y, s[1].X, s[1].Y)));
        }

        /// <summary>
        /// The chart kinds checked for refusing data without flux. Each string is a key for Chart.
        /// </summary>
        public static TheoryData<string> FluxCharts => new() { "polar", "cartesian", "cone", "luminance", "isolux", "ugr" };

        /// <summary>
        /// Builds the chart of the given kind with that kind's default settings. Any name not
        /// listed, "isolux" included, gives the isolux chart.
        /// </summary>
        private static IChart Chart(string kind, IPhotometryData data) => kind switch
        {
            "polar" => ChartModule.Charts.CreatePolarLdcChart(data, ChartModule.ChartSettings.CreateForPolarLdc()),
            "cartesian" => ChartModule.Charts.CreateCartesianLdcChart(data, ChartModule.ChartSettings.CreateForCartesianLdc()),
            "cone" => ChartModule.Charts.CreateConeChart(data, ChartModule.ChartSettings.CreateForConeChart()),
            "luminance" => ChartModule.Charts.CreateLuminanceChart(data, ChartModule.ChartSettings.CreateForLuminanceChart()),
            "ugr" => ChartModule.Charts.CreateUgrTableChart(data, ChartModule.ChartSettings.CreateForUgrTableChart()),
            _ => ChartModule.Charts.CreateIsoluxChart(data, ChartModule.ChartSettings.CreateIsoluxChartSettings())
        };

        [Theory]
        [MemberData(nameof(FluxCharts))]
        public void WithoutFlux_NotAvailable_ValidationThrows(string kind)
        {
            // The intensities are not zero, so the flux of 0 is the only reason to refuse.
            var data = Rotational(0, new[] { 100.0, 100, 0 });
            var chart = Chart(kind, data);

            Assert.False(chart.IsAvailable());
            Assert.Contains(data.MsgHandler.Messages, m => m.Message == Dial.PhotometrySuite.Charts.DataImpl.Defaults.LuminaireFluxIsZero);
            // ThrowsAny accepts any exception derived from PhotometrySuiteException as the outer
            // one, and the inner exception carries the rule.
            var exception = Assert.ThrowsAny<PhotometrySuiteException>(chart.ValidateAndThrow);
            Assert.IsType<LuminaireFluxIsZeroException>(exception.InnerException);
        }

        [Fact]
        public void PolarWithoutFlux_DrawsAnEmptyChartWhenAsked()
        {
            var settings = ChartModule.ChartSettings.CreateForPolarLdc();
            // With this switch the polar chart counts as available and is drawn even though the
            // flux is zero.
            settings.DoCreateEmptyChartWhenLuminaireFluxIsZero = true;
            var chart = ChartModule.Charts.CreatePolarLdcChart(Rotational(0, new[] { 0.0, 0, 0 }), settings);

            Assert.True(chart.IsAvailable());
            // The default scale of 100 cd/klm in rings of 20.
            Assert.Contains(">80</text>", (string)chart.Create(GfxFormat.Svg));
        }

        [Theory]
        [InlineData(LdtSymmetry.None, 4, typeof(SymmetryIsMissingException))]
        [InlineData(LdtSymmetry.Rotational, 1, typeof(AtLeastOneBeamAngle180OrAboveException))] // half at G 135° on both sides
        public void Cone_NeedsSymmetricPlanesAndABeamBelow180(LdtSymmetry symmetry, int planes, Type inner)
        {
            // Intensities of 100, 100 and 0 at G 0, 90 and 180 halve at G 135°, so the rotational
            // case has a beam of 2 × 135 = 270°. The None case fails on its missing symmetry
            // instead.
            var chart = Chart("cone", Rotational(1000, new[] { 100.0, 100, 0 }, symmetry, planes));

            Assert.False(chart.IsAvailable());
            var exception = Assert.Throws<ConeChartRenderingException>(chart.ValidateAndThrow);
            Assert.IsType(inner, exception.InnerException);
        }

        [Fact]
        public void Cone_EachPlaneKeepsItsBeam_AnUplightReadsItsBeamFromAbove()
        {
            // C0, C90 and their opposites halve at G 45° (a 90° beam), the planes between at G 61.875°.
            var ld = CoreModule.CreateLightDistribution(null, Enumerable.Range(0, 8).Select(i => i * 45.0).ToArray(), new[] { 0.0, 45, 90, 180 },
                Enumerable.Range(0, 8).SelectMany(i => new[] { 100.0, i % 2 == 0 ? 50 : 80, 0, 0 }).ToArray(), LdtSymmetry.MirrorCPlane0_90, 1000);
            var settings = ChartModule.ChartSettings.CreateForConeChart();
            // Plane C45 is added to the default configuration. Its odd planes fall from 80 at G 45
            // to 0 at G 90 and reach 50 at 45 + 45 · 30 / 80 = 61.875°, which gives a beam of
            // 123.75° and the label 123.8°.
            settings.PlaneConfiguration.Add(new PathSettings(45, 1, DialColors.Green, DialColors.Transparent));
            var svg = (string)ChartModule.Charts.CreateConeChart(CoreModule.CreatePhotometryData(CoreModule.CreateLightEmittingObject(ld), LorReturnMode.Automatic), settings).Create(GfxFormat.Svg);

            Assert.Contains(">C45/C225 (Beam angle: 123.8°)</text>", svg);
            Assert.DoesNotContain(">C90/C270", svg);

            // Half of 100 cd/klm at G 135° from a 1000 lm lamp: 50 cd · cos³45° / (0.5 m)².
            Assert.Contains(">71</text>", (string)Chart("cone", Rotational(1000, new[] { 0.0, 0, 100 })).Create(GfxFormat.Svg));
        }

        [Fact]
        public void UgrTable_OfAnUplight_IsNotAvailable()
        {
            // All intensity is at G 180, which makes an uplight, so the UGR table is refused.
            var chart = Chart("ugr", Rotational(1000, new[] { 0.0, 0, 100 }));

            Assert.False(chart.IsAvailable());
            var exception = Assert.Throws<UgrTableChartRenderingException>(chart.ValidateAndThrow);
            Assert.IsType<IsIndirectOnlyException>(exception.InnerException);
        }

        [Fact]
        public void Luminance_OfAnUplight_ShowsItsHint()
        {
            var data = Rotational(1000, new[] { 0.0, 0, 100 });
            var settings = ChartModule.ChartSettings.CreateForLuminanceChart();
            var chart = ChartModule.Charts.CreateLuminanceChart(data, settings);

            Assert.False(chart.IsAvailable());
            // The luminance chart reports the uplight only as information. It passes validation
            // and draws the hint text from its settings instead of a plot.
            Assert.Contains(data.MsgHandler.Messages, m => m.Type == MessageType.Information);
            chart.ValidateAndThrow();
            Assert.Contains($">{settings.HintTextForIndirectOnly}</text>", (string)chart.Create(GfxFormat.Svg));
        }
    }
}
