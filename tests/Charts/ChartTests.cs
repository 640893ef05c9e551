/*
 * Renders each chart kind to SVG (and to PNG or CSV where a test needs it) and reads the output
 * back with regular expressions, checking geometry and numbers against values worked out by hand.
 * The helpers parse the test files from the Data folders beside the assembly, graft a synthetic
 * spectrum onto the first equipment, and extract lines, polygons, circles and texts by stroke
 * colour. InGrid and Marker turn pixel coordinates into shares of the plot grid, so the checks
 * don't depend on the canvas size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.DataTable.Factory;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Import.Public;
using SkiaSharp;
using Xunit;
using ChartModule = Dial.PhotometrySuite.Charts.Module;
using CoreModule = Dial.PhotometrySuite.Core.Module;

namespace Dial.Tests.Charts
{
    /// <summary>
    /// One chart of each kind through Module on a test luminaire: a rotationally symmetric spot of
    /// 1000 lm, 1000 cd/klm at nadir falling to half at G 30° (downlight.ldt), with a two-peak lamp
    /// spectrum where a chart needs one.
    /// </summary>
    public class ChartTests
    {
        /// <summary>
        /// The stroke of the plot grid, which InGrid uses to find the grid's edges. The patterns
        /// depend on the exact "rgb(r, g, b)" spelling in the SVG.
        /// </summary>
        private const string Grey = "rgb(169, 169, 169)";

        /// <summary>
        /// Parses a file from Data/&lt;folder&gt; beside the test assembly, asking for new data and
        /// default validation.
        /// </summary>
        internal static IPhotometryData Parse(string name, string folder = "Charts") =>
            Dial.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.ReturnNewData).Parse(Path.Combine(AppContext.BaseDirectory, "Data", folder, name), default(Validate), false);

        /// <summary>
        /// Replaces the spectrum of the first equipment through the change model with the power
        /// function sampled at the given wavelengths. The downlight's photometry stays unchanged.
        /// </summary>
        private static IPhotometryData WithSpectrum(double[] wavelengths, Func<double, double> power)
        {
            var data = Parse("downlight.ldt");
            ((IEquipmentMutable)data.ChangeModel.Equipments[0]).Spectrum = CoreModule.CreateSpectrum(wavelengths, wavelengths.Select(power).ToArray());
            return data;
        }

        /// <summary>
        /// Gives 81 samples from 380 to 780 nm in 5 nm steps, with a narrow peak at 450 nm and a
        /// wider one at 580 nm weighted 1.4. The maximum is therefore at 580 nm: about 1.4 there,
        /// against about 1.002 at 450 nm.
        /// </summary>
        private static IPhotometryData LedSpectrum() =>
            WithSpectrum(Enumerable.Range(0, 81).Select(i => 380.0 + 5 * i).ToArray(), nm => Math.Exp(-Math.Pow((nm - 450) / 12, 2)) + 1.4 * Math.Exp(-Math.Pow((nm - 580) / 50, 2)));

        private static string Svg(IChart chart) => (string)chart.Create(GfxFormat.Svg);

        /// <summary>
        /// Parses every capture group after the whole match with the invariant culture, giving one
        /// array per match.
        /// </summary>
        private static IEnumerable<double[]> Numbers(string svg, string pattern) =>
            Regex.Matches(svg, pattern).Select(m => m.Groups.Values.Skip(1).Select(g => double.Parse(g.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray());

        /// <summary>
        /// Returns each line of the given stroke as [x1, y1, x2, y2].
        /// </summary>
        private static List<double[]> Lines(string svg, string stroke) =>
            Numbers(svg, $"<line x1='([-\\d.]+)' y1='([-\\d.]+)' x2='([-\\d.]+)' y2='([-\\d.]+)' stroke='{Regex.Escape(stroke)}'").ToList();

        /// <summary>
        /// Point pairs are parsed as integers, so this relies on polygons having integral
        /// coordinates. With the default empty stroke, the pattern matches every polygon.
        /// </summary>
        private static List<(int X, int Y)[]> Polygons(string svg, string stroke = "") =>
            Regex.Matches(svg, $"<polygon points='([^']*)' stroke='{Regex.Escape(stroke)}")
                .Select(m => m.Groups[1].Value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(',')).Select(p => (int.Parse(p[0]), int.Parse(p[1]))).ToArray()).ToList();

        /// <summary>
        /// Texts are HTML-decoded so that entities compare as their plain characters.
        /// </summary>
        private static List<string> Texts(string svg) => Regex.Matches(svg, "<text [^>]*>([^<]*)</text>").Select(m => System.Net.WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();

        /// <summary>The given x, y as a share (0..1) of the plot's grid, which spans the axes' ranges.</summary>
        private static (double X, double Y) InGrid(string svg, double x, double y)
        {
            // Left and right come from the grid lines' extreme x1, and bottom from their largest
            // y1. The top of the grid is taken as y = 0, so a point half way up gives a Y share of
            // 0.5.
            var grid = Lines(svg, Grey);
            double left = grid.Min(l => l[0]), right = grid.Max(l => l[0]), bottom = grid.Max(l => l[1]);
            return ((x - left) / (right - left), (bottom - y) / bottom);
        }

        /// <summary>The marker lines that LinePlotChart draws from a sample towards both axes (the
        /// horizontal one reaching furthest left).</summary>
        private static (double X, double Y) Marker(string svg, string stroke)
        {
            var lines = Lines(svg, stroke);
            // Single requires exactly one vertical line in the colour and throws otherwise.
            return (lines.Single(l => l[0] == l[2])[0], lines.Where(l => l[1] == l[3]).OrderBy(l => l[2]).First()[1]);
        }

        [Fact]
        public void PolarLdc_CurveReachesTheRingOfTheFilesMaximum()
        {
            var settings = ChartModule.ChartSettings.CreateForPolarLdc();
            var chart = ChartModule.Charts.CreatePolarLdcChart(Parse("downlight.ldt"), settings);
            var svg = Svg(chart);

            // Rings of 200 cd/klm; 1000 (the fifth) is the scale's top and the curve's peak at G 0.
            var rings = Numbers(svg, "<circle cx='([\\d.]+)' cy='([\\d.]+)' r='([\\d.]+)'").ToList();
            // Every ring shares one centre, so the first ring's centre is used.
            var (cx, cy) = (rings[0][0], rings[0][1]);
            // This is the red curve's furthest point from the centre. The ±1.5 px tolerance allows
            // for integer polygon coordinates.
            var reach = Polygons(svg, "rgb(255, 0, 0)").Single().Max(p => Math.Sqrt(Math.Pow(p.X - cx, 2) + Math.Pow(p.Y - cy, 2)));
            Assert.InRange(reach, rings[4][2] - 1.5, rings[4][2] + 1.5);
            Assert.Contains("800", Texts(svg));

            // The PNG output is an SKBitmap of the settings' size, and the using statement
            // disposes it.
            using var png = (SKBitmap)chart.Create(GfxFormat.Png);
            Assert.Equal((settings.Dimensions.Width, settings.Dimensions.Height), (png.Width, png.Height));
        }

        [Fact]
        public void CartesianLdc_PeakAtTheTopOfTheScale()
        {
            var svg = Svg(ChartModule.Charts.CreateCartesianLdcChart(Parse("downlight.ldt"), ChartModule.ChartSettings.CreateForCartesianLdc()));

            var curve = Polygons(svg, "rgb(255, 0, 0)").Single();
            // The peak sits at y = 0, the top of the scale. The numeric labels step by 200 up to
            // 1000.
            Assert.Equal(0, curve.Min(p => p.Y));
            Assert.Equal(new[] { "200", "400", "600", "800", "1000" }, Texts(svg).Where(t => Regex.IsMatch(t, "^\\d+$")));
        }

        [Fact]
        public void Cone_IlluminanceIsIntensityOverHeightSquared()
        {
            var texts = Texts(Svg(ChartModule.Charts.CreateConeChart(Parse("downlight.ldt"), ChartModule.ChartSettings.CreateForConeChart())));

            // 1000 cd at nadir over 0.5 m to 3 m; at the beam's edge (G 30°) 500 cd · cos³30° / h².
            Assert.Equal(new[] { "4000", "1000", "444", "250", "160", "111" }, texts.Where((t, i) => i > 0 && texts[i - 1] == "E(0°)"));
            // 500 · 0.866³ / 1² = 324.8, which is labelled 325 at 1 m.
            Assert.Contains("325", texts);
            Assert.Contains("C0/C180 (Beam angle: 60.0°)", texts);
        }

        [Fact]
        public void Cone_Imperial_InFeetAndFootcandles_LeavesTheSettings()
        {
            var settings = ChartModule.ChartSettings.CreateForConeChart();
            settings.UnitSystem = SystemOfUnits.Imperial;
            var chart = ChartModule.Charts.CreateConeChart(Parse("downlight.ldt"), settings);
            // The chart is rendered once before the render that is checked, so the labels must
            // still be right on a second render.
            Svg(chart);
            var texts = Texts(Svg(chart));

            // 3 m are 9.8 ft, rounded up to 12 ft in six steps.
            Assert.Contains("12.0", texts);
            // In footcandles: 1000 cd / (2 ft)² = 250 fc at 2 ft.
            Assert.Contains("250", texts);
            // The imperial conversion is not written back into the settings, which still hold 3 m.
            Assert.Equal(3, settings.Height);
        }

        [Fact]
        public void Luminance_IsIntensityOverTheLuminousAreaSeen()
        {
            var chart = ChartModule.Charts.CreateLuminanceChart(Parse("downlight.ldt"), ChartModule.ChartSettings.CreateForLuminanceChart());
            // Rows are split on newlines and cells on commas. Row 0 is the header, whose first
            // cell is empty.
            var rows = ((string)chart.Create(DataTableFormat.Csv)).Trim().Split('\n').Select(r => r.Trim().Split(',')).ToArray();

            // G 65°: 14.375 cd (quadratic through G 60, 70, 80) over a 150 mm disc seen at 65°.
            Assert.Equal(new[] { "", "C0", "C1" }, rows[0].Take(3));
            Assert.Equal("G65", rows[1][0]);
            // π / 4 · 0.15² · cos 65° ≈ 0.007468 m², so the expected value is about 14.375 /
            // 0.007468 ≈ 1925 cd/m², checked to six places.
            Assert.Equal(14.375 / (Math.PI / 4 * 0.15 * 0.15 * Math.Cos(65 * Math.PI / 180)), double.Parse(rows[1][1], System.Globalization.CultureInfo.InvariantCulture), 6);
            Assert.Equal(3, Polygons(Svg(chart)).Count(p => p.Length == 361));
        }

        [Fact]
        public void Isolux_ContourLiesWhereTheIlluminanceIsItsLevel()
        {
            var data = Parse("downlight.ldt");
            var settings = ChartModule.ChartSettings.CreateIsoluxChartSettings();
            (settings.XLength, settings.YLength, settings.XCount, settings.YCount, settings.LightCenterHeight) = (2, 2, 41, 41, 1.5);
            // At G 30° (500 cd/klm of the 1000 lm lamp): r = 1.5 m · tan 30°; E = I cos³G / h².
            var level = 500 * Math.Pow(Math.Cos(Math.PI / 6), 3) / 2.25;
            settings.IlluminanceThresholdValues.Add(level);
            settings.PlaneConfiguration.Add(new PathSettings(level, 1, DialColors.Red, DialColors.Transparent));
            settings.ShouldBeRotated = true;
            // Cloned before rendering, because ShouldBeRotated makes the chart turn the
            // distribution.
            var intensities = (double[])data.Intensities.Clone();

            var svg = Svg(ChartModule.Charts.CreateIsoluxChart(data, settings));

            var axes = Lines(svg, "rgb(128, 128, 128)");
            // The axis lengths stand for the 2 m ranges, so pixel offsets from the axes scale to
            // metres by 2 / length.
            var (horizontal, vertical) = (axes.Single(l => l[1] == l[3]), axes.Single(l => l[0] == l[2]));
            var contour = Lines(svg, "rgb(255, 0, 0)").Where(l => l[1] < vertical[3]).ToList();
            Assert.NotEmpty(contour);
            foreach (var l in contour)
            {
                var r = Math.Sqrt(Math.Pow((l[0] - vertical[0]) * 2 / (horizontal[2] - horizontal[0]), 2) + Math.Pow((l[1] - horizontal[1]) * 2 / (vertical[3] - vertical[1]), 2));
                // Precision 1 rounds both values to one decimal, so r must round to 0.9, that is,
                // lie between about 0.85 and 0.95.
                Assert.Equal(1.5 * Math.Tan(Math.PI / 6), r, 1);
            }

            // The chart turned a copy.
            Assert.Equal(intensities, data.Intensities);
        }

        [Fact]
        public void HemisphericalTransmission_ShowsEachPatchInPercent_LeavesTheValues()
        {
            // 145 values from 0 to 1 in steps of 1/144, one per patch. Patch 72 reads 50% and
            // patch 144 reads 100%.
            var values = Enumerable.Range(0, 145).Select(i => i / 144.0).ToArray();
            var settings = ChartModule.ChartSettings.CreateForHemisphericalTransmissionChart(values);
            // Rendered twice. The values passed in must come out unchanged, with values[144] still
            // 1.
            Svg(ChartModule.Charts.CreateHemisphericalTransmissionChart(settings));
            var texts = Texts(Svg(ChartModule.Charts.CreateHemisphericalTransmissionChart(settings)));

            Assert.Equal(1.0, values[144]);
            Assert.Contains("100", texts);
            Assert.Contains("50", texts);
            // True asks for an interpolated image clipped to the tregenza path.
            var interpolated = Svg(ChartModule.Charts.CreateHemisphericalTransmissionChart(ChartModule.ChartSettings.CreateForHemisphericalTransmissionChart(values, true)));
            Assert.Matches("<image [^>]*clip-path='url\\(#tregenza\\)'", interpolated);
            // Exactly 145 values are required; 144 throw.
            Assert.Throws<ArgumentOutOfRangeException>(() => ChartModule.ChartSettings.CreateForHemisphericalTransmissionChart(new double[144]));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)] // the curve alone, under the caller's axis titles
        public void Spectrum_CurveStrokedAndFilledWithTheSpectrumWhenAsked(bool fill)
        {
            // Without fill, custom axis titles are passed along with false.
            var settings = fill ? ChartModule.ChartSettings.CreateForSpectrumChart() : ChartModule.ChartSettings.CreateForSpectrumChart("λ", "E", false);
            var svg = Svg(ChartModule.Charts.CreateSpectrumChart(LedSpectrum(), settings));

            SKColor frame = settings.FrameColor;
            // The curve is stroked in the frame colour, and the first such polygon is taken.
            var curve = Polygons(svg, $"rgb({frame.Red}, {frame.Green}, {frame.Blue})").First();
            // The peak (580 nm) reaches the top of the relative scale.
            var peak = curve.OrderBy(p => p.Y).First();
            // The peak has y 0, and its x share is (580 − 380) / 400 = 0.5 along the 380–780 nm
            // axis, within 0.005.
            Assert.Equal((0, (580 - 380) / 400.0), (peak.Y, InGrid(svg, peak.X, peak.Y).X), new ToleranceComparer(0.005));
            Assert.Equal(fill, svg.Contains("url(#Spectrum)"));
            Assert.Contains(settings.TextForAbscissa, Texts(svg));
        }

        [Theory]
        [InlineData("xyz", 0.3127, 0.3290, 0.8, 0.9)]
        [InlineData("1960", 0.1978, 0.3122, 0.7, 0.4)]
        [InlineData("1976", 0.1978, 0.4683, 0.7, 0.6)]
        public void Chromaticity_MarksTheGivenPoint(string diagram, double x, double y, double xRange, double yRange)
        {
            var settings = ChartModule.ChartSettings.CreateForCieChromaticityChart();
            var data = LedSpectrum();
            var svg = Svg(diagram switch
            {
                "xyz" => ChartModule.Charts.CreateCieXyzChart(data, new List<CieXYZ> { new(x, y, 1) }, settings),
                "1960" => ChartModule.Charts.CreateCieUcs1960Chart(data, new List<CieUvUcs> { new(x, y) }, settings),
                _ => ChartModule.Charts.CreateCieUcsLuv1976Chart(data, new List<CieUvUcs> { new(x, y) }, settings)
            });

            var (mx, my) = Marker(svg, "rgb(0, 0, 0)");
            // The axes start at 0, so the expected shares are the coordinate over the range. For
            // example, 0.1978 / 0.7 ≈ 0.283.
            Assert.Equal((x / xRange, y / yRange), InGrid(svg, mx, my), new ToleranceComparer(0.005));
            Assert.Matches("<image [^>]*clip-path='url\\(#mask\\)'", svg);
        }

        [Fact]
        public void RfRg_MarksTheGivenIndices()
        {
            var settings = ChartModule.ChartSettings.CreateForRfRgChart();
            var svg = Svg(ChartModule.Charts.CreateRfRgChart(LedSpectrum(), settings, 85, 102));

            // Rf 85 and Rg 102 are expected at their shares between the settings' axis limits.
            var (x, y) = InGrid(svg, Marker(svg, "rgb(255, 0, 0)").X, Marker(svg, "rgb(255, 0, 0)").Y);
            Assert.Equal(((85 - settings.MinLimitAbscissa) / (settings.MaxLimitAbscissa - settings.MinLimitAbscissa), (102 - settings.MinLimitMajorAxis) / (settings.MaxLimitMajorAxis - settings.MinLimitMajorAxis)), (x, y), new ToleranceComparer(0.005));
        }

        [Fact]
        public void ColourVector_OfASourceEqualToItsReference_DrawsOneGamut()
        {
            // A black body at 3000 K is its own reference: the test gamut covers the reference's.
            var wavelengths = Enumerable.Range(0, 81).Select(i => 380.0 + 5 * i).ToArray();
            // Planck's law at 3000 K with c2 = 1.4388e-2 m·K, converting nm to m. The constant
            // factors are dropped, since only relative power matters.
            var data = WithSpectrum(wavelengths, nm => 1 / (Math.Pow(nm * 1e-9, 5) * (Math.Exp(1.4388e-2 / (nm * 1e-9 * 3000)) - 1)));
            var settings = ChartModule.ChartSettings.CreateForColourShiftChart();
            var svg = Svg(ChartModule.Charts.CreateColourVectorChart(data, settings));

            SKColor test = settings.TestColour, reference = settings.ReferenceColour;
            var testGamut = Polygons(svg, $"rgb({test.Red}, {test.Green}, {test.Blue})").Single();
            Assert.Equal(17, testGamut.Length);
            // The same 17-point list must be among the reference-coloured polygons.
            Assert.Contains(testGamut, Polygons(svg, $"rgb({reference.Red}, {reference.Green}, {reference.Blue})").Where(p => p.Length == 17).ToList());
            Assert.Contains(settings.TextForTestSpectrum, Texts(svg));
        }

        [Fact]
        public void AnsiBinning_QuadranglesEllipsesAndTheGivenPoint()
        {
            var settings = ChartModule.ChartSettings.CreateForAnsiBinningChart();
            var svg = Svg(ChartModule.Charts.CreateAnsiBinningChart(LedSpectrum(), new List<CieXYZ> { new(0.4338, 0.4030, 1) }, settings));

            var (x, y) = InGrid(svg, Marker(svg, "rgb(0, 0, 0)").X, Marker(svg, "rgb(0, 0, 0)").Y);
            // The axes run from 0.26 to 0.54 and from 0.28 to 0.46, so the shares are 0.1738 /
            // 0.28 ≈ 0.621 and 0.123 / 0.18 ≈ 0.683.
            Assert.Equal(((0.4338 - 0.26) / 0.28, (0.4030 - 0.28) / 0.18), (x, y), new ToleranceComparer(0.005));
            SKColor step4 = settings.Step4StrokeColour;
            // Eight nominal CCTs, each with a 4-step ellipse (a circle in u'v') and a filled quadrangle.
            Assert.Equal(8, Polygons(svg, $"rgb({step4.Red}, {step4.Green}, {step4.Blue})").Count);
            // This counts polygons of exactly four points that are fully opaque.
            Assert.Equal(8, Regex.Matches(svg, "<polygon points='(\\S+ ){4}' [^>]*fill-opacity='1'").Count);
            Assert.Contains(settings.Step7LegendText, Texts(svg));
        }

        [Fact]
        public void UgrTable_ShowsTheSettingsTextsAndTheTableOfTheMethod()
        {
            var data = Parse("downlight.ldt");
            var settings = ChartModule.ChartSettings.CreateForUgrTableChart();
            var chart = ChartModule.Charts.CreateUgrTableChart(data, settings);

            Assert.True(chart.IsAvailable());
            var texts = Texts(Svg(chart));

            // The expected table is computed separately with the chart's reflections.
            var table = Dial.PhotometrySuite.Analytics.Module.CreateUgrTableCalculator().GetUgrTable(data, settings.Reflections, 0.25, 0);
            // Formats with one decimal in the invariant culture, to match the printed cells.
            string F(double v) => v.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
            Assert.Subset(texts.ToHashSet(), new[]
            {
                settings.TextForHeader, settings.TextForCeiling, settings.TextForWalls, settings.TextForFloor, settings.TextForRoomSizeColumn, settings.TextForVariationOfPosition,
                settings.TextForStandardTable, settings.TextForCorrectionSummand, table.Crosswise.StandardTable, F(table.Endwise.CorrectionSummand)
            }.Concat(settings.TextForFooter.Split('\n')).ToHashSet());
            // The column titles in two lines each, beside "Room size" and "X", "Y".
            var head = texts.SkipWhile(t => t != settings.TextForRoomSizeColumn).Skip(1).Take(6).ToList();
            // Each title is split over two lines: texts 0 and 4 rebuild the crosswise title, and
            // texts 1 and 5 the endwise one.
            Assert.Equal((settings.TextForCrosswiseColumn, settings.TextForEndwiseColumn), (head[0] + " " + head[4], head[1] + " " + head[5]));
            // Reflections as percentages (ceiling 70 70 50 50 30), then the 4H x 8H row: crosswise,
            // then endwise values.
            Assert.Equal(new[] { "70", "70", "50", "50", "30", "70", "70", "50", "50", "30" }, texts.SkipWhile(t => t != settings.TextForCeiling).Skip(1).Take(10));
            // This is the index of "8H" right after "4H". The next ten texts are row 10 of each
            // table, five crosswise values and then five endwise values.
            var at = Enumerable.Range(1, texts.Count - 1).First(i => texts[i - 1] == "4H" && texts[i] == "8H");
            Assert.Equal(Enumerable.Range(0, 10).Select(i => F((i < 5 ? table.Crosswise : table.Endwise).Values[10, i % 5])), texts.Skip(at + 1).Take(10));
        }

        /// <summary>
        /// A single fake that serves as the room, the utilization result and the field arrangement:
        /// an 8 × 6 × 3 m room with 3 × 2 luminaires of 1.2 × 0.3 m at 2.9 m. Position i gets x = 1
        /// + 3 · (i % 3), which is 1, 4 or 7, and y = 1 + 4 · (i / 3), which is 1 or 5.
        /// </summary>
        private sealed class Room : IRoom, IUtilizationGridResult, IFieldArrangement
        {
            public double Length => 8;
            public double Width => 6;
            public double Height => 3;
            public double WorkplaneHeight => 0.8;
            public IFieldArrangement Arrangement => this;
            public double LuminaireLength => 1.2;
            public double LuminaireWidth => 0.3;
            public double LuminaireHeight => 0.1;
            public double ArrangementLength => 6;
            public double ArrangementWidth => 4;
            public int LuminaireCountInLength => 3;
            public int LuminaireCountInWidth => 2;
            public double LuminaireRotationInDegree => 0;
            public IReadOnlyList<LuminairePosition> LuminairePositions { get; } =
                Enumerable.Range(0, 6).Select(i => new LuminairePosition(i + 1, new Point3D(1 + 3 * (i % 3), 1 + 4 * (i / 3), 2.9))).ToList();
        }

        [Fact]
        public void View_TopViewPlacesTheLuminairesToScale()
        {
            var room = new Room();
            var settings = ChartModule.ChartSettings.CreateForViewChart();
            // With the frame off, the widest rectangle in the pen colour is the room.
            settings.DrawFrame = false;
            var svg = Svg(ChartModule.Charts.CreateViewChart(room, room, Parse("downlight.ldt"), settings));

            SKColor pen = settings.LuminairePenColor;
            var rects = Numbers(svg, "<rect x='([-\\d.]+)' y='([-\\d.]+)' width='([\\d.]+)' height='([\\d.]+)' stroke='" + Regex.Escape($"rgb({pen.Red}, {pen.Green}, {pen.Blue})")).ToList();
            var roomRect = rects.OrderByDescending(r => r[2]).First();
            // Only rectangles narrower than half the room count as luminaires.
            var luminaires = rects.Where(r => r[2] < roomRect[2] / 2).ToList();
            // Pixels per metre, taken from the room's drawn length.
            var scale = roomRect[2] / room.Length;

            Assert.Equal(6, luminaires.Count);
            Assert.Equal(room.Width * scale, roomRect[3], 0);
            Assert.All(luminaires, r => Assert.Equal((1.2 * scale, 0.3 * scale), (r[2], r[3]), new ToleranceComparer(1)));
            // The first two luminaires are drawn 3 m apart in x.
            Assert.Equal(3 * scale, luminaires[1][0] - luminaires[0][0], 0);
        }

        /// <summary>
        /// Treats two pairs as equal when both items differ by no more than the tolerance.
        /// </summary>
        private sealed class ToleranceComparer : IEqualityComparer<(double, double)>
        {
            private readonly double _tolerance;

            public ToleranceComparer(double tolerance) => _tolerance = tolerance;

            public bool Equals((double, double) a, (double, double) b) => Math.Abs(a.Item1 - b.Item1) <= _tolerance && Math.Abs(a.Item2 - b.Item2) <= _tolerance;

            /// <summary>
            /// The hash is a constant 0, so hashing never separates pairs that compare equal within
            /// the tolerance.
            /// </summary>
            public int GetHashCode((double, double) value) => 0;
        }
    }
}
