/*
 * Builds an ANSI binning chart on the CIE 1931 xy plane. Create first sizes the area of interest
 * from the legend height. It then builds a LinePlot of quadrangles, 7- and 4-step ellipses,
 * optional centre points and optional highlighted coordinates, and wraps that plot in a
 * LinePlotChart. Legend, axes, curves, points and frame are then drawn before the canvas is
 * transformed. Each ellipse is a circle in u'v' that is converted back to xy point by point.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dial.PhotometrySuite.Charts.Basics;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.Spectral_IESNA_ANSI
{
    /// <summary>
    /// The ANSI C78.377 chromaticity quadrangles of the nominal CCTs on the CIE 1931 xy plane, the
    /// 4- and 7-step SDCM ellipses around their centres and the given coordinates, drawn as the
    /// CieXyzChart draws, in the window of the settings' axes.
    /// </summary>
    internal class AnsiBinningChart : PhotometryChart, IAnsiBinningChart
    {
        /// <summary>
        /// Centre x, y and the four corners x, y of the quadrangles 2700 K to 6500 K.
        /// </summary>
        private static readonly double[][] Quadrangles =
        {
            new[] { 0.4578, 0.4101, 0.4813, 0.4319, 0.4562, 0.4260, 0.4373, 0.3893, 0.4593, 0.3944 },
            new[] { 0.4338, 0.4030, 0.4562, 0.4260, 0.4299, 0.4165, 0.4147, 0.3814, 0.4373, 0.3893 },
            new[] { 0.4073, 0.3917, 0.4299, 0.4165, 0.3996, 0.4015, 0.3889, 0.3690, 0.4147, 0.3814 },
            new[] { 0.3818, 0.3797, 0.4006, 0.4044, 0.3736, 0.3874, 0.3670, 0.3578, 0.3898, 0.3716 },
            new[] { 0.3611, 0.3658, 0.3736, 0.3874, 0.3548, 0.3736, 0.3512, 0.3465, 0.3670, 0.3578 },
            new[] { 0.3447, 0.3553, 0.3551, 0.3760, 0.3376, 0.3616, 0.3366, 0.3369, 0.3515, 0.3487 },
            new[] { 0.3287, 0.3417, 0.3376, 0.3616, 0.3207, 0.3462, 0.3222, 0.3243, 0.3366, 0.3369 },
            new[] { 0.3123, 0.3282, 0.3205, 0.3481, 0.3028, 0.3304, 0.3068, 0.3113, 0.3221, 0.3261 }
        };

        /// <summary>
        /// One step of the SDCM as a circle of this radius in CIE 1976 u'v' (CIE TN 001).
        /// </summary>
        private const double StepRadius = 0.0011;

        private readonly IList<CieXYZ> _coordinates;
        private readonly IAnsiBinningChartSettings _settings;
        private readonly TextStyle _legendTextStyle;
        /// <summary>
        /// Set only in Create. DrawLegend and DrawCoordinateSystem call into it, so they fail if
        /// they run before Create has built it.
        /// </summary>
        private LinePlotChart _linePlotChart;

        public AnsiBinningChart(IPhotometryData data, IList<CieXYZ> coordinates, IAnsiBinningChartSettings settings)
            : base(data, settings)
        {
            // The list reference is stored as given; CreatePlot reads it only when HighlightCoords
            // is set.
            _coordinates = coordinates;
            _settings = settings;
            // Legend texts use the normal font size and are placed from their left bottom corner
            // at the point given in DrawLegend.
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

        public override bool IsAvailable() => true;

        /// <summary>
        /// Nothing is checked: an empty coordinate list simply draws no highlighted markers.
        /// </summary>
        public override void ValidateAndThrow() { }

        public override object Create(GfxFormat gfxFormat)
        {
            base.Create(gfxFormat);

            // GetCoordinateSystem must set AoI before DrawLegend, which reads AoI for the sample
            // line position and length.
            InitializeCanvas();
            GetCoordinateSystem(GetLegendHeight());

            // Must come before DrawLegend and DrawCoordinateSystem, which both use _linePlotChart.
            _linePlotChart = new LinePlotChart(this, CreatePlot(), _settings);

            DrawLegend();
            DrawCoordinateSystem();
            // Curves follow the coordinate system and points follow the curves; the frame is added
            // last, and then the canvas is transformed into the returned object.
            _linePlotChart.RenderCurves();
            _linePlotChart.RenderPoints();

            DrawFrame();
            return Canvas.Transform();
        }

        /// <summary>
        /// The axis titles and, below them, a sample line with its text for each ellipse size.
        /// </summary>
        protected override void DrawLegend()
        {
            var lineHeight = Canvas.PtToPx(_settings.FontSizeNormalInPt);
            // Example: a 16 px line height and a FrameDistance of 5 give 43, so the first legend
            // row sits at CanvasHeight − 43. RenderLegend receives the same offset.
            var distanceToAoi = 3 * lineHeight - FrameDistance;
            var p = new Point2D(AoI.LeftCorner.X, CanvasHeight - distanceToAoi);
            // Truncated to whole pixels; an area 500 px wide gives a 25 px sample line.
            var lineLength = (int)(AoI.Extension.Width * 0.05);

            // Step 4 comes first and step 7 second; each row is a sample line, then its text one
            // FrameDistance to the right, in a box eight line heights wide.
            foreach (var (colour, text) in new[] { (_settings.Step4StrokeColour, _settings.Step4LegendText), (_settings.Step7StrokeColour, _settings.Step7LegendText) })
            {
                Canvas.Childrens.Add(Gfx.Line(p.X, p.Y, p.X + lineLength, p.Y, Gfx.StrokeStyle(1, colour)));
                Canvas.Childrens.Add(Gfx.Text(text, p.X + lineLength + FrameDistance, p.Y, lineHeight * 8, _legendTextStyle));
                // Each following row is one line height plus HalfLineSpacing further along y.
                p.Y += HalfLineSpacing + lineHeight;
            }

            _linePlotChart.RenderLegend(distanceToAoi);
        }

        /// <summary>
        /// Room for the abscissa title and the two legend lines.
        /// </summary>
        protected override int GetLegendHeight()
        {
            // Example: a 15 px line, a HalfLineSpacing of 4 and a FrameDistance of 5 reserve 4 +
            // 45 + 25 = 74 px for the legend band.
            return HalfLineSpacing + 3 * Canvas.PtToPx(_settings.FontSizeNormalInPt) + 5 * FrameDistance;
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The width of the standard measure text in the normal font becomes the area's left
            // offset.
            var textSize = MeasureText(StdMeasureText, _settings.FontName, _settings.FontSizeNormalInPt, FontType.Sans, FontWeight.Normal);
            var origin = new Point2D(Convert.ToInt32(textSize.Width), 0);
            // The area spans the width right of that offset and the height above the legend band;
            // e.g. an 800 × 600 canvas, a 60 px offset and a 74 px band give 740 × 526.
            AoI = new AoI(new Size2D(CanvasWidth - origin.X, CanvasHeight - legendHeight), origin, _settings.FrameWidth, _settings.DrawFrame);
        }

        protected override void DrawCoordinateSystem()
        {
            _linePlotChart.RenderCoordinateSystem();
        }

        private LinePlot CreatePlot()
        {
            var abscissa = new Axis(_settings.MinLimitAbscissa, _settings.MaxLimitAbscissa, _settings.StepCountAbscissa, _settings.SubStepCountAbscissa, _settings.TextForAbscissa, _settings.DigitsAbscissa);
            var ordinate = new Axis(_settings.MinLimitMajorAxis, _settings.MaxLimitMajorAxis, _settings.StepCountMajorAxis, _settings.SubStepCountMajorAxis, _settings.TextForMajorAxis, _settings.DigitsMajorAxis);
            var plot = new LinePlot(ordinate, abscissa);
            var cie = Data.Cie15SpectralCalculations;

            foreach (var q in Quadrangles)
            {
                // The quadrangle in the colour of its centre, or only its outline.
                var fill = _settings.FillColourSpaces ? (SKColor)cie.GetRgbColorFromCie(q[0], q[1]) : SKColors.Transparent;
                // Corners are the pairs q[2],q[3] through q[8],q[9] for i = 1 to 4; q[0],q[1] is
                // the centre and never a corner.
                var corners = new ObservableCollection<LinePlotSample>(Enumerable.Range(1, 4).Select(i => new LinePlotSample(q[2 * i], q[2 * i + 1], fill)));
                // The outline uses the coordinate-system width and the frame colour; the fill is
                // the centre's colour or transparent.
                plot.AddNewCurve(new Curve(corners, plot.MajorAxis, "Quadrangle", Gfx.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.FrameColor, fill), true));

                // Both ellipses are centred on the quadrangle's centre, the 7-step one added
                // before the 4-step one.
                plot.AddNewCurve(Ellipse(q[0], q[1], 7, _settings.Step7StrokeColour, plot.MajorAxis));
                plot.AddNewCurve(Ellipse(q[0], q[1], 4, _settings.Step4StrokeColour, plot.MajorAxis));

                if (_settings.ShowMidPoints)
                {
                    plot.Points.Add(new LinePlotSample(q[0], q[1], _settings.FrameColor, SampleVisualisation.Circle));
                }
            }

            if (_settings.HighlightCoords)
            {
                foreach (var coordinate in _coordinates)
                {
                    // Each entry's X and Y are placed directly on the xy axes, with no conversion.
                    plot.Points.Add(new LinePlotSample(coordinate.X, coordinate.Y, SKColors.Black, SampleVisualisation.SolidBigMarker));
                }
            }

            return plot;
        }

        /// <summary>
        /// The ellipse of the given steps around x, y: a circle in u'v' mapped back to xy.
        /// </summary>
        private Curve Ellipse(double x, double y, int steps, SKColor colour, Axis axis)
        {
            var cie = Data.Cie15SpectralCalculations;
            // The centre goes in as CieXYZ(x, y, 1) and passes through the 1960 and then the 1976
            // calculation to get u'v'.
            var centre = cie.GetCie1976UcsLuvCoordinates(cie.GetCie1960UcsCoordinates(new CieXYZ(x, y, 1)));
            // 7 steps give a radius of 0.0077 and 4 steps 0.0044.
            var r = steps * StepRadius;
            var samples = new ObservableCollection<LinePlotSample>();
            // Ten-degree steps from 0 to 360 inclusive give 37 samples; the last repeats the
            // first, which closes the outline.
            for (var a = 0.0; a <= 360; a += 10)
            {
                // Converts u'v' back to xy with x = 9u'/e and y = 4v'/e, where e = 6u' − 16v' +
                // 12; e.g. u' 0.25 and v' 0.5 give e 5.5, so x ≈ 0.409 and y ≈ 0.364.
                double ua = centre.U + r * Math.Cos(a.ToRadian()), va = centre.V + r * Math.Sin(a.ToRadian()), e = 6 * ua - 16 * va + 12;
                samples.Add(new LinePlotSample(9 * ua / e, 4 * va / e, colour));
            }

            // The ellipse is stroked in its colour at the coordinate-system width, with a
            // transparent fill, and named "7-step" or "4-step".
            return new Curve(samples, axis, $"{steps}-step", Gfx.StrokeAndFillStyle(_settings.CoordSysWidth, colour, SKColors.Transparent), true);
        }
    }
}
