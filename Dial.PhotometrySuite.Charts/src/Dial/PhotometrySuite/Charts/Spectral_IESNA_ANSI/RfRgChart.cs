/*
 * Draws a chart of one Rf/Rg value pair, given to the constructor, as a red marker over two filled
 * grey regions. Create keeps the same order as the other charts. The legend height sizes the AoI,
 * the LinePlot is built and wrapped in a LinePlotChart, then legend, axes, curves, points and
 * frame are drawn, and Canvas.Transform produces the output. Unlike the colour vector chart it
 * draws no background bitmap, and the legend height is fixed rather than depending on a ShowLegend
 * setting.
 */
#region using

using System;
using System.Collections.ObjectModel;
using Dial.PhotometrySuite.Charts.Basics;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using SkiaSharp;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Impl;
using Dial.PhotometrySuite.Gfx.Interface;

#endregion

namespace Dial.PhotometrySuite.Charts.Spectral_IESNA_ANSI
{
    internal class RfRgChart : PhotometryChart, IRfRgChart
    {
        LinePlotChart _linePlotChart;

        /// <summary>
        /// The pair is only read in CreatePlot, where it becomes the single marker point.
        /// </summary>
        private readonly double _rf;
        private readonly double _rg;

        private readonly IRfRgChartSettings _settings;


        public RfRgChart(
            IPhotometryData data,
            IRfRgChartSettings settings,
            double rf, double rg)
            : base(data, settings)
        {
            _rf = rf;
            _rg = rg;

            _settings = settings;
        }


        public override bool IsAvailable()
        {
            return true;
        }


        public override void ValidateAndThrow()
        {
        }


        public override object Create(GfxFormat gfxFormat)
        {
            base.Create(gfxFormat);

            InitializeCanvas();

            GetCoordinateSystem(GetLegendHeight());

            _linePlotChart = new LinePlotChart(this, CreatePlot(), _settings);

            DrawLegend();
            DrawCoordinateSystem();

            _linePlotChart.RenderCurves();
            _linePlotChart.RenderPoints();

            DrawFrame();

            return Canvas.Transform();
        }


        protected override void DrawLegend()
        {
            // The curve legend is drawn with no extra offset, directly into the strip reserved by
            // GetLegendHeight.
            _linePlotChart.RenderLegend(0);
        }


        protected override int GetLegendHeight()
        {
            // The cast truncates. Example with HalfLineSpacing 4, a 12 px font and FrameDistance
            // 5: 4 + 12 + 16.6 = 32.6, which becomes 32.
            return (int)(HalfLineSpacing +
                   Canvas.PtToPx(_settings.FontSizeNormalInPt) +
                   FrameDistance * 3.32);
        }


        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The left margin is the width of the standard measuring text, as in
            // ColourVectorChart, and the AoI fills the rest of the canvas above the legend strip.
            SKSize textSize = MeasureText(StdMeasureText, _settings.FontName, _settings.FontSizeNormalInPt);

            var absOrigin = new Point2D(Convert.ToInt32(textSize.Width), 0);

            var size = new Size2D(CanvasWidth - absOrigin.X,
                                  CanvasHeight - legendHeight);

            AoI = new AoI(size, absOrigin, _settings.FrameWidth, _settings.DrawFrame);
        }


        protected override void DrawCoordinateSystem()
        {
            // Only the axes are drawn here. The grey regions come from the curves that Create
            // renders next.
            _linePlotChart.RenderCoordinateSystem();
        }


        private LinePlot CreatePlot()
        {
            var backgroundColour = new SKColor(242,242,242);
            var testUnitColour = new SKColor(191, 191, 191);

            // Lighter outer polygon with vertices (100,60), (50,60), (100,100), (50,140) and
            // (100,140).
            var backgroundUnit = new ObservableCollection<LinePlotSample>
                {
                    new LinePlotSample(100, 60, backgroundColour),
                    new LinePlotSample(50, 60, backgroundColour),
                    new LinePlotSample(100, 100, backgroundColour),
                    new LinePlotSample(50, 140, backgroundColour),
                    new LinePlotSample(100, 140, backgroundColour)
            };

            // Darker inner polygon with the same vertices except that 50 becomes 60, so it lies
            // within the lighter one.
            var activeColourUnit = new ObservableCollection<LinePlotSample>();
            activeColourUnit.Add(new LinePlotSample(100, 60, testUnitColour));
            activeColourUnit.Add(new LinePlotSample(60, 60, testUnitColour));
            activeColourUnit.Add(new LinePlotSample(100, 100, testUnitColour));
            activeColourUnit.Add(new LinePlotSample(60, 140, testUnitColour));
            activeColourUnit.Add(new LinePlotSample(100, 140, testUnitColour));

            var axisAbscissa = new Axis(_settings.MinLimitAbscissa,
                                       _settings.MaxLimitAbscissa,
                                       _settings.StepCountAbscissa,
                                       _settings.TextForAbscissa,
                                       _settings.DigitsAbscissa,
                                       ScaleMode.Automatic);

            var linePlot = new LinePlot(new Axis(_settings.MinLimitMajorAxis,
                                                 _settings.MaxLimitMajorAxis,
                                                 _settings.StepCountMajorAxis,
                                                 _settings.TextForMajorAxis,
                                                 _settings.DigitsMajorAxis,
                                                 ScaleMode.Automatic),
                                        axisAbscissa);

            // Zero stroke width and a transparent stroke leave only the fill visible.
            var strokeAndFillStyle = Gfx.StrokeAndFillStyle(0, SKColors.Transparent,
                backgroundColour);

            // Added before the darker curve, so it comes first in the plot's curve list. Both
            // curves share the name "1".
            var backgroundUnitCurve = new Curve(backgroundUnit, linePlot.MajorAxis, "1",
                strokeAndFillStyle, true);
            linePlot.AddNewCurve(backgroundUnitCurve);

            strokeAndFillStyle = Gfx.StrokeAndFillStyle(0, SKColors.Transparent,
                testUnitColour);

            var activeColourCurve = new Curve(activeColourUnit, linePlot.MajorAxis, "1",
                strokeAndFillStyle, true);
            linePlot.AddNewCurve(activeColourCurve);

            // The marker takes rf as its first coordinate and rg as its second, the same order as
            // the polygon vertices.
            linePlot.Points
                    .Add(new LinePlotSample(_rf, _rg, SKColors.Red,
                                            SampleVisualisation.OnlyMarker));

            return linePlot;
        }
    }
}
