using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Dial.PhotometrySuite.Charts;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.Tests.Analytics;
using Xunit;
using ChartModule = Dial.PhotometrySuite.Charts.Module;

namespace Dial.Tests.Charts
{
    public class UgrTableChartTests
    {
        [Fact]
        public void UgrTable_ShowsTheSettingsTextsAndTheTableOfTheMethod()
        {
            var data = ChartTests.Parse("downlight.ldt");
            var settings = ChartModule.ChartSettings.CreateForUgrTableChart();
            var chart = ChartModule.Charts.CreateUgrTableChart(data, settings);

            Assert.True(chart.IsAvailable());
            var texts = Regex.Matches((string)chart.Create(GfxFormat.Svg), "<text [^>]*>([^<]*)</text>").Select(m => System.Net.WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();

            var table = Dial.PhotometrySuite.Analytics.Module.CreateUgrTableCalculator().GetUgrTable(data, settings.Reflections, 0.25, 0);
            string F(double v) => v.ToString("F1", CultureInfo.InvariantCulture);
            Assert.Subset(texts.ToHashSet(), new[]
            {
                settings.TextForHeader, settings.TextForCeiling, settings.TextForWalls, settings.TextForFloor, settings.TextForRoomSizeColumn, settings.TextForVariationOfPosition,
                settings.TextForStandardTable, settings.TextForCorrectionSummand, table.Crosswise.StandardTable, F(table.Endwise.CorrectionSummand)
            }.Concat(settings.TextForFooter.Split('\n')).ToHashSet());
            // The column titles in two lines each, beside "Room size" and "X", "Y".
            var head = texts.SkipWhile(t => t != settings.TextForRoomSizeColumn).Skip(1).Take(6).ToList();
            Assert.Equal((settings.TextForCrosswiseColumn, settings.TextForEndwiseColumn), (head[0] + " " + head[4], head[1] + " " + head[5]));
            // Reflections as percentages (ceiling 70 70 50 50 30), then the 4H x 8H row: crosswise,
            // then endwise values.
            Assert.Equal(new[] { "70", "70", "50", "50", "30", "70", "70", "50", "50", "30" }, texts.SkipWhile(t => t != settings.TextForCeiling).Skip(1).Take(10));
            var at = Enumerable.Range(1, texts.Count - 1).First(i => texts[i - 1] == "4H" && texts[i] == "8H");
            Assert.Equal(Enumerable.Range(0, 10).Select(i => F((i < 5 ? table.Crosswise : table.Endwise).Values[10, i % 5])), texts.Skip(at + 1).Take(10));
        }

        [Fact]
        public void UgrTable_OfAnUplight_IsNotAvailable()
        {
            var data = UgrTableTests.Luminaire(new[] { 0.0 }, new[] { 0.0, 90, 180 }, new[] { 0.0, 0, 100 }, LdtSymmetry.Rotational);
            var chart = ChartModule.Charts.CreateUgrTableChart(data, ChartModule.ChartSettings.CreateForUgrTableChart());

            Assert.False(chart.IsAvailable());
            var exception = Assert.Throws<UgrTableChartRenderingException>(chart.ValidateAndThrow);
            Assert.IsType<IsIndirectOnlyException>(exception.InnerException);
        }
    }
}
