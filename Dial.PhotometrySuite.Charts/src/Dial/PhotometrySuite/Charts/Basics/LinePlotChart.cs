/*
 * Draws a LinePlot's grid, curves, sample markers and axis labels by mapping data values into the
 * chart's area of interest and appending elements built by the graphics factory to the canvas's
 * child list. Data x maps linearly from Abscissa.MinLimit across Aoi.Extension.Width, and data y
 * maps from MajorAxis.MinLimit across Aoi.Extension.Height, with y counted downward from the top
 * so larger values sit higher. The render methods only append and never clear, so the order in
 * which a caller invokes them decides which elements are drawn over which.
 */
using System;
using System.Globalization;
using System.Linq;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.Basics
{
    public enum ScaleMode
    {
        Automatic, UserDefined
    }

    /// <summary>
    /// Read-only point carrying a colour and a marker kind; the marker kind is NoOption when the
    /// constructor is not given one.
    /// </summary>
    internal struct LinePlotSample
    {
        public double X { get; }
        public double Y { get; }
        public SKColor Colour { get; }
        public SampleVisualisation SampleVisualisation { get; }

        public LinePlotSample(double x, double y, SKColor color, SampleVisualisation visualisation = SampleVisualisation.NoOption)
        {
            X = x;
            Y = y;
            Colour = color;
            SampleVisualisation = visualisation;
        }

        /// <summary>
        /// Formats the coordinates with two decimals in the current culture, e.g. "(1.50, 2.00)",
        /// followed by the colour and the marker kind.
        /// </summary>
        public override string ToString()
        {
            return $"({X:F2}, {Y:F2}) > {Colour} {SampleVisualisation}";
        }
    }

    /// <summary>
    /// Captures the chart's area of interest, graphics factory and canvas once at construction, so
    /// if the chart later assigns a new AoI this instance keeps the one it was given.
    /// </summary>
    internal class LinePlotChart
    {
        readonly Chart _chart;
        private readonly GfxFactory _gfx;

        private readonly TextStyle _leftLegendStyle;
        private readonly TextStyle _rightLegendStyle;
        private readonly TextStyle _centerLegendStyle;
        private readonly TextStyle _centerLegendHugeStyle;

        /// <summary>
        /// Every render method appends its elements to this viewport's Childrens list.
        /// </summary>
        private readonly IViewport _canvas;
        readonly ILinePlotSettings _settings;

        public LinePlotChart(Chart chart, LinePlot plot, ILinePlotSettings settings)
        {
            Plot = plot;
            Aoi = chart.AoI;
            _gfx = chart.Gfx;
            _chart = chart;
            _canvas = chart.Canvas;

            _settings = settings;
            _leftLegendStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeNormalInPt,
                Background = SKColors.Transparent,
                FontColor = SKColors.Black,
                FontWeight = FontWeight.Normal,
                TextAlignment = TextAlignment.Left,
                BoxOrigin = BoxOrigin.RightTop
            };

            _rightLegendStyle = _leftLegendStyle;
            _rightLegendStyle.BoxOrigin = BoxOrigin.LeftTop;
            _rightLegendStyle.TextAlignment = TextAlignment.Right;

            _centerLegendStyle = _leftLegendStyle;
            _centerLegendStyle.BoxOrigin = BoxOrigin.CenterBottom;
            _centerLegendStyle.TextAlignment = TextAlignment.Center;

            _centerLegendHugeStyle = _centerLegendStyle;
            _centerLegendHugeStyle.FontSize = _settings.FontSizeHugeInPt;
        }

        public AoI Aoi { get; }

        public LinePlot Plot { get; }
        /// <summary>
        /// Adds one element per curve: polygons use the curve's fill colour, while open curves are
        /// drawn as polylines with a transparent fill so no area beside the line is painted.
        /// </summary>
        public void RenderCurves()
        {
            foreach (var curve in Plot.Curves)
            {
                var width = curve.Style.Width;
                var standardPen = _gfx.StrokeAndFillStyle(width, curve.Style.StrokeColor, curve.Style.FillColor);
                var transparentPolylinePen = _gfx.StrokeAndFillStyle(width, curve.Style.StrokeColor, SKColors.Transparent);

                if (curve.IsPolygon)
                {
                    _canvas.Childrens.Add(_gfx.Polygon(GetPointsForCurve(curve), standardPen));
                }
                else
                {
                    _canvas.Childrens.Add(_gfx.Polyline(GetPointsForCurve(curve), transparentPolylinePen));
                }
            }
        }

        /// <summary>
        /// Draws the numeric tick labels for both axes, then both axis titles in the huge centred
        /// style; reservedHeight lifts the abscissa title that many pixels above the bottom of the
        /// view box.
        /// </summary>
        public void RenderLegend(int reservedHeight)
        {
            var horAxisCentre = Aoi.Centre.X;
            // The normal font height in pixels serves both as the x position of the vertical title
            // and as the gap below the horizontal title, e.g. view box 600, font 16 px, reserved
            // 40 gives sampleLocation 544.
            var vertAxisCentre = _canvas.PtToPx(_settings.FontSizeNormalInPt);
            var sampleLocation = _canvas.ViewBoxHeight - vertAxisCentre - reservedHeight;

            RenderMajorAxisLegend(Plot.MajorAxis);
            RenderAbscissaLegend(Plot.Abscissa);
            _canvas.Childrens.Add(_gfx.Text(_settings.TextForAbscissa, horAxisCentre, sampleLocation,
                Aoi.Extension.Width, _centerLegendHugeStyle, false));
            _canvas.Childrens.Add(_gfx.Text(_settings.TextForMajorAxis, vertAxisCentre, Aoi.Centre.Y, Aoi.Extension.Height,
                _centerLegendHugeStyle, true));
        }

        /// <summary>
        /// Maps each sample with the same formula as GetPointsForCurve, then draws its marker using
        /// the sample's colour for both stroke and fill.
        /// </summary>
        public void RenderPoints()
        {
            var xFactor = Aoi.Extension.Width / Plot.Abscissa.Range;
            var yFactor = Aoi.Extension.Height / Plot.MajorAxis.Range;

            foreach (var sample in Plot.Points)
            {
                var standardPen = _gfx.StrokeAndFillStyle(_settings.SamplePenWidth, sample.Colour, sample.Colour);

                // Example: width 400, abscissa MinLimit 0 and Range 10 give xFactor 40, so sample
                // X 2.5 lands at Origin.X + 100; Convert.ToInt32 rounds halves to the even
                // integer.
                var x = Aoi.Origin.X + Convert.ToInt32((sample.X - Plot.Abscissa.MinLimit) * xFactor);
                // y is counted down from the top of the area and Origin.Y is not added: height
                // 300, MinLimit 0, Range 100 and Y 25 give 300 - 75 = 225.
                var y = Aoi.Extension.Height - Convert.ToInt32((sample.Y - Plot.MajorAxis.MinLimit) * yFactor);

                if (sample.SampleVisualisation == SampleVisualisation.Hidden) continue;

                if (sample.SampleVisualisation == SampleVisualisation.Circle)
                {
                    // Circle of radius 3 centred on the sample.
                    _canvas.Childrens.Add(_gfx.Circle(x, y, 3, standardPen));
                }
                else if (sample.SampleVisualisation == SampleVisualisation.Cross)
                {
                    // Each arm of the cross reaches 5 px before the centre and 4 px after it.
                    _canvas.Childrens.Add(_gfx.Line(x - 5, y, x + 4, y, standardPen));
                    _canvas.Childrens.Add(_gfx.Line(x, y - 5, x, y + 4, standardPen));
                }
                else
                {
                    // Any other marker kind, NoOption included, draws guide lines: a horizontal
                    // one from 8 px left of the sample to 8 px left of Aoi.LeftCorner.X, and a
                    // vertical one from 8 px below the sample to 8 px below Aoi.RightCorner.Y.
                    _canvas.Childrens.Add(_gfx.Line(x - 8, y, Aoi.LeftCorner.X - 8, y, standardPen));
                    _canvas.Childrens.Add(_gfx.Line(x, y + 8, x, Aoi.RightCorner.Y + 8, standardPen));
                }
            }
        }

        /// <summary>
        /// Draws grid lines at every substep of both axes with a single thin pen.
        /// </summary>
        public void RenderCoordinateSystem()
        {
            var thinGreyPen = _gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);

            var nSteps = Plot.MajorAxis.StepCount * Plot.MajorAxis.Substeps;
            // Example: StepCount 5 and Substeps 2 give 10 intervals; with height 300 the lines
            // fall every 30 px at y = 30 through 300, because the loop starts at 1 and y = 0 gets
            // no line.
            var stepWidth = Aoi.Extension.Height / (nSteps * 1.0);
            for (var i = 1; i <= nSteps; i++)
            {
                var y = Convert.ToInt32(i * stepWidth);
                _canvas.Childrens.Add(
                    _gfx.Line(Aoi.LeftCorner.X, y, Aoi.RightCorner.X, y, thinGreyPen));
            }

            nSteps = Plot.Abscissa.StepCount * Plot.Abscissa.Substeps;
            stepWidth = Aoi.Extension.Width / (nSteps * 1.0);
            // Vertical lines start at i = 0, so both the left and the right edge get a line; each
            // is shifted by Aoi.LeftCorner.X and spans LeftCorner.Y to RightCorner.Y.
            for (var i = 0; i <= nSteps; i++)
            {
                var x = Convert.ToInt32(i * stepWidth) + Aoi.LeftCorner.X;
                _canvas.Childrens.Add(
                    _gfx.Line(x, Aoi.LeftCorner.Y, x, Aoi.RightCorner.Y, thinGreyPen));
            }
        }

        /// <summary>
        /// Converts a curve's samples to canvas points in sample order; this mapping has to stay
        /// identical to the one in RenderPoints for markers to sit on their curves.
        /// </summary>
        public Point2D[] GetPointsForCurve(Curve curve)
        {
            var xFactor = Aoi.Extension.Width / Plot.Abscissa.Range;
            var yFactor = Aoi.Extension.Height / Plot.MajorAxis.Range;

            // The chained projections compute x and then y from the same sample before each
            // Point2D is built.
            var points = curve.Samples.Select(s => new { s, x = Aoi.Origin.X + Convert.ToInt32((s.X - Plot.Abscissa.MinLimit) * xFactor) }).Select(
                a => new { a, y = Aoi.Extension.Height - Convert.ToInt32((a.s.Y - Plot.MajorAxis.MinLimit) * yFactor) })
                .Select(a => new Point2D(a.a.x, a.y));
            return points.ToArray();
        }

        /// <summary>
        /// Places one label per major step, from MinLimit + one step up to MinLimit + Range; the
        /// minimum itself gets no label here.
        /// </summary>
        void RenderMajorAxisLegend(Axis majorAxis)
        {
            // Example: height 300, StepCount 4, MinLimit 0 and Range 100 give labels 25, 50, 75
            // and 100 at y = 225, 150, 75, and for the last one half the font height.
            var yStepFactor = Aoi.Extension.Height / (double)majorAxis.StepCount;
            var majorAxisStepWidth = majorAxis.Range / majorAxis.StepCount;

            for (var i = 1; i <= majorAxis.StepCount; i++)
            {
                var y = Aoi.Extension.Height - yStepFactor * i;

                // The topmost label is moved to half the font's pixel height instead of y = 0.
                if (i == majorAxis.StepCount)
                {
                    y = _canvas.PtToPx(_settings.FontSizeNormalInPt) / 2d;
                }

                // The format string is built from Digits, e.g. Digits 2 gives {0:F2}, and the
                // invariant culture keeps the decimal separator a point.
                var sampleLabel = string.Format(CultureInfo.InvariantCulture, $"{{0:F{majorAxis.Digits}}}",
                    majorAxis.MinLimit + majorAxisStepWidth * i);
                var textSize = _chart.MeasureText(sampleLabel, _settings.FontName, _settings.FontSizeNormalInPt);
                // x is placed one measured text width left of Aoi.Origin.X.
                var x = Aoi.Origin.X - textSize.Width;
                _canvas.Childrens.Add(_gfx.Text(sampleLabel, x, y, textSize.Width, _leftLegendStyle));
            }
        }

        /// <summary>
        /// Places StepCount + 1 labels, from MinLimit to MinLimit + Range, 1.5 frame distances
        /// below the area's bottom edge.
        /// </summary>
        void RenderAbscissaLegend(Axis abscissa)
        {
            // Spacing reads Plot.Abscissa while the values read the parameter; RenderLegend passes
            // Plot.Abscissa, so the two agree.
            var xStepFactor = (double)Aoi.Extension.Width / Plot.Abscissa.StepCount;
            var abscissaWidth = abscissa.Range / abscissa.StepCount;

            for (var i = 0; i < abscissa.StepCount + 1; i++)
            {
                var sampleLabel = string.Format(CultureInfo.InvariantCulture, $"{{0:F{abscissa.Digits}}}", abscissa.MinLimit + abscissaWidth * i);
                var y = Aoi.Extension.Height + (1.5) * (this._chart.FrameDistance);
                var x = i * xStepFactor + Aoi.Origin.X;

                // The first label uses the left style and the last is anchored at
                // Aoi.RightCorner.X with the right style; inner labels use the centred style at
                // their tick.
                if (i == 0)
                {
                    _canvas.Childrens.Add(_gfx.Text(sampleLabel, x, y, x, _leftLegendStyle));
                }
                else if (i == abscissa.StepCount)
                {
                    _canvas.Childrens.Add(_gfx.Text(sampleLabel, Aoi.RightCorner.X, y, x, _rightLegendStyle));
                }
                else
                {
                    _canvas.Childrens.Add(_gfx.Text(sampleLabel, x, y, x, _centerLegendStyle));
                }
            }
        }

    }
}
