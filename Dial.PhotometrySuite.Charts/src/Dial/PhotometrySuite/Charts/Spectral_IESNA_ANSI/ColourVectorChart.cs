/*
 * Draws a colour vector chart from the Tm30SpectralCalculations of the photometry data, with a
 * legend strip below the plotting area. Create fixes the order of work. The legend height is
 * worked out first so that GetCoordinateSystem can size the area of interest (AoI). A LinePlot is
 * then built in one of three styles and wrapped in a LinePlotChart, and the legend and axis
 * drawing both read from it. The style picks the content: closed test and reference gamut
 * outlines, either normalized and scaled or absolute, or loose marker points. Canvas.Transform
 * turns the collected canvas children into the returned object.
 */
#region using

using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dial.PhotometrySuite.Charts.Basics;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Charts.Spectral_CIE;
using SkiaSharp;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Impl;
using Dial.PhotometrySuite.Gfx.Interface;

#endregion

namespace Dial.PhotometrySuite.Charts.Spectral_IESNA_ANSI
{
    internal class ColourVectorChart : PhotometryChart, IColourVectorChart
    {
        /// <summary>
        /// Set in Create and used afterwards by DrawLegend, DrawCoordinateSystem and
        /// DrawPlaneLegend, so those must not run before Create has built it.
        /// </summary>
        private LinePlotChart _linePlotChart;
        private readonly TextStyle _legendTextStyle;

        private readonly IColourVectorChartSettings _settings;


        public ColourVectorChart(
            IPhotometryData data,
            IColourVectorChartSettings settings)
            : base(data, settings)
        {
            _settings = settings;

            // Shared by both rows of the plane legend, with left alignment anchored at the
            // bottom-left of the text box.
            _legendTextStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeNormalInPt,
                Background = StdTransparent,
                FontColor = StdFontColor,
                FontWeight = FontWeight.Normal,
                BoxOrigin = BoxOrigin.LeftBottom,
                TextAlignment = TextAlignment.Left
            };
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

            // Must come after GetCoordinateSystem, because the AoI it depends on is set there, and
            // before DrawLegend, which reads _linePlotChart.Aoi.
            _linePlotChart = new LinePlotChart(this, CreatePlot(), _settings);

            DrawLegend();
            DrawCoordinateSystem();

            // Curves and points are appended after the background bitmap and axes, so they come
            // later in the canvas child list.
            _linePlotChart.RenderCurves();
            _linePlotChart.RenderPoints();

            DrawFrame();

            return Canvas.Transform();
        }

        protected override void DrawLegend()
        {
            // Fills the strip below the AoI, from its bottom edge down to the canvas bottom, with
            // the background brush before any legend content is added.
            Canvas.Childrens.Add(Gfx.Rectangle(0,
                                               AoI.Extension.Height,
                                               AoI.Extension.Width,
                                               CanvasHeight - AoI.Extension.Height,
                                               BackgroundBrush));

            // Gap between the legend rows and the bottom of the canvas, for example 3 * 12 px - 5
            // = 31 px with a 12 px font and a FrameDistance of 5.
            var distanceToAoi = (3 * Canvas.PtToPx(_settings.FontSizeNormalInPt)) - FrameDistance;

            var p = new Point2D(_linePlotChart.Aoi.LeftCorner.X,
                                CanvasHeight - distanceToAoi);

            DrawPlaneLegend(p);

            // The curve legend gets the same offset, so it lines up with the test and reference
            // rows drawn just before it.
            if (_settings.ShowLegend) _linePlotChart.RenderLegend(distanceToAoi);
        }

        protected override int GetLegendHeight()
        {
            // Convert.ToInt32 rounds here. Example with HalfLineSpacing 4, a 12 px font and
            // FrameDistance 5: 4 + 12 + 20 = 36.
            int legendHeight = Convert.ToInt32(HalfLineSpacing +
                                           Canvas.PtToPx(_settings.FontSizeNormalInPt) +
                                           FrameDistance * 4.0);

            if (!_settings.ShowLegend)
                return legendHeight;

            // Makes room for the curve legend. In the example this is 36 + 24 + 5 = 65, and one
            // more FrameDistance makes it 70.
            legendHeight += 2 * Canvas.PtToPx(_settings.FontSizeNormalInPt) + FrameDistance;

            return legendHeight + FrameDistance;
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The width of the standard measuring text at the normal font becomes the left margin,
            // which leaves room for axis labels.
            SKSize textSize = MeasureText(StdMeasureText,
                         _settings.FontName,
                         _settings.FontSizeNormalInPt);

            var absOrigin = new Point2D(Convert.ToInt32(textSize.Width), 0);

            // The AoI starts at y = 0 and takes the full height except the legend strip, and the
            // full width except the left margin.
            var size = new Size2D(CanvasWidth - absOrigin.X,
                                  CanvasHeight - legendHeight);

            AoI = new AoI(size, absOrigin, _settings.FrameWidth, _settings.DrawFrame);
        }

        protected override void DrawCoordinateSystem()
        {
            // An image as large as the AoI is placed at its corner under the axes. CreateBitmap
            // makes it fully transparent.
            var bitmap = Gfx.Image(AoI.LeftCorner.X,
                              AoI.LeftCorner.Y,
                              AoI.Extension.Width,
                              AoI.Extension.Height,
                              CreateBitmap(AoI.Extension.Width, AoI.Extension.Height));

            Canvas.Childrens.Add(bitmap);

            _linePlotChart.RenderCoordinateSystem();
        }

        private LinePlot CreatePlot()
        {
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

            // Any style other than AbsoluteGamut or TestCoordinates falls through to the
            // normalized gamut.
            switch (_settings.ColourVectorStyle)
            {
                case ColourVectorStyle.AbsoluteGamut:
                    RenderAsAbsoluteGamut(ref linePlot);
                    break;
                case ColourVectorStyle.TestCoordinates:
                    DisplayAsCoords(ref linePlot);
                    break;
                default:
                    RenderAsNormalizedGamut(ref linePlot);
                    break;
            }

            return linePlot;
        }

        private void DrawPlaneLegend(Point2D p)
        {
            // Each legend sample line is 5% of the AoI width, for example 30 px when the AoI is
            // 600 px wide.
            var lineLength = (int)(AoI.Extension.Width * 0.05);
            var scale = Canvas.PtToPx(_settings.FontSizeNormalInPt) * 8;

            var styleTest = Gfx.StrokeStyle(1, _settings.TestColour);
            var styleRef = Gfx.StrokeStyle(1, _settings.ReferenceColour);

            Canvas.Childrens.Add(
                Gfx.Line(p.X,
                         p.Y,
                         p.X + lineLength,
                         p.Y,
                         styleTest));
            // The label starts one FrameDistance to the right of the sample line.
            p.X = p.X + lineLength + FrameDistance;

            Canvas.Childrens.Add(Gfx.Text(_settings.TextForTestSpectrum,
                                          p.X,
                                          p.Y,
                                          scale,
                                          _legendTextStyle));

            p.X = _linePlotChart.Aoi.LeftCorner.X;
            // The reference row sits one font height plus HalfLineSpacing below the test row,
            // starting again at the AoI's left edge.
            p.Y = p.Y + HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);

            Canvas.Childrens.Add(
                Gfx.Line(p.X,
                         p.Y,
                         p.X + lineLength,
                         p.Y,
                         styleRef));
            p.X = p.X + lineLength + FrameDistance;

            Canvas.Childrens.Add(Gfx.Text(_settings.TextForReferenceSpectrum,
                p.X,
                p.Y,
                scale,
                _legendTextStyle));
        }

        private void RenderAsNormalizedGamut(ref LinePlot plot)
        {
            // Normalized gamut values are multiplied by 25 before plotting. For example (0.8,
            // -0.4) becomes (20, -10) in axis units.
            var scale = 25.0;
            var testSamples = new ObservableCollection<LinePlotSample>();
            foreach (var item in Data.Tm30SpectralCalculations.NormalizedGamutOfTest)
            {
                testSamples
                    .Add(new LinePlotSample(item.X * scale, item.Y * scale,
                        _settings.TestColour));
            }

            var refSamples = new ObservableCollection<LinePlotSample>();
            foreach (var item in Data.Tm30SpectralCalculations.NormalizedGamutOfReference)
            {
                refSamples
                    .Add(new LinePlotSample(item.X * scale, item.Y * scale,
                        _settings.ReferenceColour));
            }

            RenderGamut(ref plot, testSamples, refSamples);

            // The connecting lines take the reference colour but the test stroke width, with no
            // fill.
            var strokeAndFillStyle = Gfx.StrokeAndFillStyle(_settings.StrokeWidthTest,
                _settings.ReferenceColour,
                SKColors.Transparent);

            // Each test index i is paired with the reference sample at the same index, so both
            // gamut lists are expected in matching order. Each pair becomes a two-point curve
            // named E0, E1 and so on, drawn from the reference point to the test point.
            for (int i = 0; i < testSamples.Count; i++)
            {
                var connectionLine = new ObservableCollection<LinePlotSample>();
                connectionLine.Add(new LinePlotSample(refSamples[i].X,
                    refSamples[i].Y,
                    _settings.ReferenceColour));
                connectionLine.Add(new LinePlotSample(testSamples[i].X,
                    testSamples[i].Y,
                    _settings.ReferenceColour));

                plot
                    .AddNewCurve(new Curve(connectionLine,
                        plot.MajorAxis,
                        $"E{i}",
                        strokeAndFillStyle));
            }
        }

        /// <summary>
        /// Absolute gamut points use the A and B values exactly as given, without the scaling the
        /// normalized view applies.
        /// </summary>
        private void RenderAsAbsoluteGamut(ref LinePlot plot)
        {
            var testSamples = new ObservableCollection<LinePlotSample>();
            foreach (var item in Data.Tm30SpectralCalculations.AbsoluteGamutOfTest)
            {
                testSamples
                    .Add(new LinePlotSample(item.A, item.B,
                        _settings.TestColour));
            }

            var refSamples = new ObservableCollection<LinePlotSample>();
            foreach (var item in Data.Tm30SpectralCalculations.AbsoluteGamutOfReference)
            {
                refSamples
                    .Add(new LinePlotSample(item.A, item.B,
                        _settings.ReferenceColour));
            }

            RenderGamut(ref plot, testSamples, refSamples);
        }


        private void RenderGamut(ref LinePlot plot,
            ObservableCollection<LinePlotSample> testSamples,
            ObservableCollection<LinePlotSample> refSamples)
        {
            // The test outline is added before the reference outline, and both have transparent
            // fill.
            var strokeAndFillStyleTest = Gfx.StrokeAndFillStyle(_settings.StrokeWidthTest,
                _settings.TestColour,
                SKColors.Transparent);

            var gamutTest = new Curve(testSamples, plot.MajorAxis, "Test",
                strokeAndFillStyleTest, true);
            // Repeats the first sample at the end so the outline closes into a loop. If the curve
            // has no samples, First() throws.
            gamutTest.Samples.Add(gamutTest.Samples.First());
            plot.AddNewCurve(gamutTest);

            var strokeAndFillStyleReference = Gfx.StrokeAndFillStyle(_settings.StrokeWidthReference,
                _settings.ReferenceColour,
                SKColors.Transparent);

            var gamutRef = new Curve(refSamples, plot.MajorAxis, "Reference",
                strokeAndFillStyleReference, true);
            gamutRef.Samples.Add(gamutRef.Samples.First());
            plot.AddNewCurve(gamutRef);
        }

        private void DisplayAsCoords(ref LinePlot plot)
        {
            // Test points and reference points are drawn as markers only, with no connecting
            // lines, each in its configured colour.
            foreach (CieCamUcs item in Data.Tm30SpectralCalculations.TestCoords)
            {
                plot.Points.Add(new LinePlotSample(item.A,
                    item.B, _settings.TestColour,
                    SampleVisualisation.OnlyMarker));
            }

            foreach (CieCamUcs item in Data.Tm30SpectralCalculations.RefCoords)
            {
                plot.Points.Add(new LinePlotSample(item.A,
                    item.B, _settings.ReferenceColour,
                    SampleVisualisation.OnlyMarker));
            }
        }

        private byte[] CreateBitmap(int width, int height)
        {
            var pixelBuffer = new SKColor[width * height];

            // After these loops every row from height - 1 down to 0 has all its entries set to
            // Transparent, so the encoded image is fully transparent.
            for (int y = 1; y <= height; y++)
            {
                for (int x = 1; x <= height; x++)
                    for (int i = 0; i < width; i++)
                    {
                        pixelBuffer[(height - x) * width + i] = SKColors.Transparent;
                    }
            }

            return BitmapFactory.GetBitmapFromPixelAsByteArray(width, height, pixelBuffer);
        }
    }
}
