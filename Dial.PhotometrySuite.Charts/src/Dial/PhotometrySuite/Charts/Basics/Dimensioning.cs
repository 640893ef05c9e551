/*
 * Draws a dimension line between two points onto a chart canvas: a line set off from the points,
 * an arrowhead at each end, a boxed value label at the midpoint and, optionally, extension lines
 * back to the points. Create builds the object from a chart and DimensioningSettings and draws at
 * once. Draw picks the vertical or horizontal routine, and each routine adds its shapes to the
 * canvas child list in a fixed order, so the label box lies over the line.
 */
namespace Dial.PhotometrySuite.Charts.Basics
{
    using System;
    using System.Globalization;
    using Gfx.Interface;

    internal class Dimensioning
    {
        private readonly Gfx.Factory.GfxFactory _gfx;
        private readonly IViewport _canvas;
        private readonly IStrokeStyle _pen;
        private readonly IStrokeAndFillStyle _arrowPen;
        private readonly IStrokeAndFillStyle _boundaryPen;
        private readonly IStrokeAndFillStyle _textBoundaryPen;
        private readonly DimensioningSettings _settings;
        private readonly string _unitDescriptionText;

        /// <summary>
        /// Arrowhead length along the line and half-width across it, in pixels.
        /// </summary>
        private readonly int _arrX = 5;
        private readonly int _arrY = 2;

        /// <summary>
        /// The settings' DimensionsPen and BoundaryPen are read here, so both must be set before
        /// Create.
        /// </summary>
        private Dimensioning(Chart chart, DimensioningSettings settings)
        {
            _pen = settings.DimensionsPen;
            _gfx = chart.Gfx;
            _canvas = chart.Canvas;
            _settings = settings;
            _unitDescriptionText = UnitConverter.UnitTypeToDescriptionText(settings.CommonUnits);
            _arrowPen = chart.Gfx.StrokeAndFillStyle(_pen.Width, _pen.StrokeColor, _pen.StrokeColor);
            _boundaryPen = chart.Gfx.StrokeAndFillStyle(settings.BoundaryPen.Width, _pen.StrokeColor, _pen.StrokeColor);
            // Fills white and strokes transparent unless DrawBorder is set, so the box masks the
            // dimension line under the label.
            _textBoundaryPen = chart.Gfx.StrokeAndFillStyle(_pen.Width, settings.DrawBorder ? _settings.DimensionsPen.StrokeColor : SkiaSharp.SKColors.Transparent, SkiaSharp.SKColors.White);
        }

        public static void Create(Chart chart, DimensioningSettings settings)
        {
            var dimensioning = new Dimensioning(chart, settings);
            dimensioning.Draw();
        }

        public void Draw()
        {
            var style = _settings.TextStyle;

            // Equal X means a vertical dimension and equal Y a horizontal one. If both are equal
            // the vertical branch wins, and if neither is, nothing is drawn.
            if (_settings.P1.X - _settings.P2.X == 0)
            {
                DrawVerticalOne(ref style);
                return;
            }

            if (_settings.P1.Y - _settings.P2.Y == 0)
            {
                DrawHorizontalOne(ref style);
            }
        }

        public override string ToString()
        {
            return $"P1{_settings.P1} > P2{_settings.P2}, {_settings.LabelContent:f2} {_unitDescriptionText}";
        }

        private void DrawVerticalOne(ref TextStyle style)
        {
            // Truncated, so a 1.5 px pen moves the arrows in by 1 px.
            int penStrokeWidth = (int)_pen.Width;
            var offsetToReferenceLineInPx = _settings.OffsetToReferenceLineInPx;
            // The whole line moves toward smaller X by Rank × PixelScalePerRank, which is 10 px
            // with the defaults.
            var x1 = _settings.P1.X - offsetToReferenceLineInPx;
            var y1 = _settings.P1.Y;
            var x2 = _settings.P2.X - offsetToReferenceLineInPx;
            var y2 = _settings.P2.Y;

            // Each tip sits one pen width inside its endpoint, with its base five pixels further
            // in. With y1 = 100 and width 1, the tip is at 101, the base at 106 and the corners at
            // x1 ± 2. The arrows point outward when P2 has the larger Y.
            var yf1 = y1 + _arrX + penStrokeWidth;
            var yf2 = y2 - _arrX - penStrokeWidth;

            var arrowPoints1 = new[]
            {
                new Point2D(x1, y1 + penStrokeWidth),
                new Point2D(x1 + _arrY, yf1),
                new Point2D(x1 - _arrY, yf1)
            };

            var arrowPoints2 = new[]
            {
                new Point2D(x2, y2 - penStrokeWidth),
                new Point2D(x2 + _arrY, yf2),
                new Point2D(x2 - _arrY, yf2)
            };

            _canvas.Childrens.Add(_gfx.Line(x1, y1, x2, y2, _settings.DimensionsPen));
            _canvas.Childrens.Add(_gfx.Polygon(arrowPoints1, _arrowPen));
            _canvas.Childrens.Add(_gfx.Polygon(arrowPoints2, _arrowPen));

            // Half the signed span, so the label centres on the midpoint whichever point comes
            // first.
            var halfHeightDimension = (y2 - y1) / 2;
            var labelContent = string.Format(CultureInfo.InvariantCulture, "{0} {1}", GetPrecisionFormat(_settings.LabelContent), _unitDescriptionText);

            // A box 14 px wide and LabelWidth tall, centred on the midpoint of the line.
            _canvas.Childrens.Add(_gfx.Rectangle(x1 - 7, y1 + halfHeightDimension - _settings.LabelWidth / 2, 14, _settings.LabelWidth, _textBoundaryPen));
            _canvas.Childrens.Add(_gfx.Text(labelContent, x1, y1 + halfHeightDimension, Math.Abs(y2 - y1), style, true));

            if (_settings.DrawBoundaries == false) return;

            // Extension lines run from the shifted line back to x2 + offset, which is the original
            // P1.X, equal to P2.X.
            _canvas.Childrens.Add(_gfx.Line(x1, y1, x2 + offsetToReferenceLineInPx, y1, _boundaryPen));
            _canvas.Childrens.Add(_gfx.Line(x1, y2, x2 + offsetToReferenceLineInPx, y2, _boundaryPen));
        }

        private void DrawHorizontalOne(ref TextStyle style)
        {
            int penStrokeWidth = (int)_pen.Width;
            var offsetToReferenceLineInPx = _settings.OffsetToReferenceLineInPx;
            var x1 = _settings.P1.X;
            var y1 = _settings.P1.Y + offsetToReferenceLineInPx;
            var x2 = _settings.P2.X;
            var y2 = _settings.P2.Y + offsetToReferenceLineInPx;

            var xf2 = x2 - _arrX - penStrokeWidth;
            var xf1 = x1 + _arrX + penStrokeWidth;

            var arrowPoints1 = new[] { new Point2D(x2 - penStrokeWidth, y2), new Point2D(xf2, y2 - _arrY), new Point2D(xf2, y2 + _arrY) };
            // The base corners use y2, which equals y1 only because Draw sends through here only
            // when P1.Y equals P2.Y.
            var arrowPoints2 = new[] { new Point2D(x1 + penStrokeWidth, y1), new Point2D(xf1, y2 - _arrY), new Point2D(xf1, y2 + _arrY) };

            _canvas.Childrens.Add(_gfx.Line(x1, y1, x2, y2, _settings.DimensionsPen));
            _canvas.Childrens.Add(_gfx.Polygon(arrowPoints2, _arrowPen));
            _canvas.Childrens.Add(_gfx.Polygon(arrowPoints1, _arrowPen));

            var halfWidthDimension = (x2 - x1) / 2;
            var labelContent = string.Format(CultureInfo.InvariantCulture, "{0} {1}", GetPrecisionFormat(_settings.LabelContent), _unitDescriptionText);

            // A box LabelWidth wide and 14 px tall, centred on the midpoint.
            _canvas.Childrens.Add(_gfx.Rectangle(x1 + halfWidthDimension - _settings.LabelWidth / 2, y1 - 7, _settings.LabelWidth, 14, _textBoundaryPen));
            _canvas.Childrens.Add(_gfx.Text(labelContent, x1 + halfWidthDimension, y1, Math.Abs(x2 - x1), style, false));

            if (_settings.DrawBoundaries == false) return;

            // Extension lines run from the shifted line back by the offset to the measured Y.
            _canvas.Childrens.Add(_gfx.Line(x1, y1, x1, y1 - offsetToReferenceLineInPx, _boundaryPen));
            _canvas.Childrens.Add(_gfx.Line(x2, y1, x2, y1 - offsetToReferenceLineInPx, _boundaryPen));
        }

        /// <summary>
        /// Above 100 the value is rounded to a whole number (123.456 gives 123). For feet, values
        /// above 1 keep one decimal (12.34 gives 12.3) and other values keep two (0.5 gives 0.50).
        /// Everything else uses default invariant formatting (2.5 stays 2.5). Negative values never
        /// take the first branch.
        /// </summary>
        private string GetPrecisionFormat(double value)
        {
            if (value > 100)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:f0}", value);
            }

            if (_settings.CommonUnits == Core.Public.CommonUnits.Feet)
            {
                return value > 1 ? string.Format(CultureInfo.InvariantCulture, "{0:f1}", value) : string.Format(CultureInfo.InvariantCulture, "{0:f2}", value);
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}", value);
        }

        private static class UnitConverter
        {
            /// <summary>
            /// Unlisted units give an empty text, so the label then ends in the separating space.
            /// </summary>
            public static string UnitTypeToDescriptionText(Core.Public.CommonUnits commonUnits)
            {
                switch (commonUnits)
                {
                    case Core.Public.CommonUnits.Meter:
                        return "m";

                    case Core.Public.CommonUnits.Feet:
                        return "ft";

                    case Core.Public.CommonUnits.Lux:
                        return "lx";

                    case Core.Public.CommonUnits.FootCandle:
                        return "fc";

                    default:
                        return string.Empty;
                }
            }
        }
    }
}
