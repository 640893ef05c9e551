/*
 * Draws hemispherical transmission values as a polar chart on a 600-pixel canvas. It shows them
 * either as a shaded disc or as one numbered, coloured dot per sky patch. Create first sizes the
 * chart area from the legend height, then draws the legend. Next it draws the disc, the dots or
 * the polar grid lines over them, and finally the frame. The disc is made by rasterising the sky
 * model's triangle mesh into a bitmap, with corner colours blended across each triangle, and
 * clipping it to the chart circle. Both modes read percentages by index from the sky model built
 * in the constructor. Both turn each percentage into a colour by finding the colour-table range
 * that holds its rounded value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Charts.Spectral_CIE;
using Dial.PhotometrySuite.Core.DataInterface;
using static Dial.PhotometrySuite.Core.Module;
using Dial.PhotometrySuite.Core.MathFunctions;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.Tregenza
{
    internal class HemisphericalTransmissionChart : Chart, IHemisphericalTransmissionChart
    {
        #region Constants

        /// <summary>
        /// Pixel length given to a mesh direction when it is placed on the bitmap. With a centre x
        /// of 300, the clip circle has radius 235, so points lying 240 px out fall just outside it.
        /// </summary>
        private const int ScaleFactor = 240;

        #endregion

        private readonly List<Point2D[]> _triangles = new List<Point2D[]>();

        private readonly TextStyle _textStyle;
        private readonly TextStyle _legendHugeTextStyle;
        private readonly TextStyle _legendSmallTextStyle;

        private readonly TregenzaSkyModel _skymodel;
        private readonly IHemisphericalTransmissionChartSettings _settings;

        /// <summary>
        /// Builds the sky model and three text styles: a bold centred style for chart labels, a
        /// left-aligned normal style for the legend unit text, and the same left style at the small
        /// font size for the colour-table numbers.
        /// </summary>
        public HemisphericalTransmissionChart(IHemisphericalTransmissionChartSettings settings)
            : base(Dial.PhotometrySuite.ErrorHandling.Module.CreateMessageHandler(), settings)
        {
            _settings = settings;

            // The canvas is always 600 px, whatever dimensions the caller set beforehand.
            _settings.Dimensions = new CanvasSize(600);
            // The sky model holds the values in percent, which matches the " %" appended to the
            // unit text in DrawLegend; the caller's array stays as it is.
            _skymodel = TregenzaSkyModel.Create(settings.TransmissionValues?.Select(v => v * 100.0).ToArray());

            _textStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeHugeInPt,
                Background = StdBackground,
                FontColor = StdFontColor,
                FontWeight = FontWeight.Bold,
                TextAlignment = TextAlignment.Center,
                BoxOrigin = BoxOrigin.Center
            };

            _legendHugeTextStyle = _textStyle;
            _legendHugeTextStyle.FontSize = _settings.FontSizeHugeInPt;
            _legendHugeTextStyle.FontWeight = FontWeight.Normal;
            _legendHugeTextStyle.BoxOrigin = BoxOrigin.Left;
            _legendHugeTextStyle.TextAlignment = TextAlignment.Left;

            _legendSmallTextStyle = _legendHugeTextStyle;
            _legendSmallTextStyle.FontSize = _settings.FontSizeSmallInPt;
        }

        public override bool IsAvailable()
        {
            return true;
        }

        #region IChart implementation

        /// <summary>
        /// Nothing is checked here, so bad settings show up only while Create draws.
        /// </summary>
        public override void ValidateAndThrow() { }

        /// <summary>
        /// The order matters. AoI must be set by GetCoordinateSystem before DrawLegend and the
        /// drawing modes use its size and centre. The grid and the frame are added last so they lie
        /// on top of the dots or the bitmap.
        /// </summary>
        public override object Create(GfxFormat gfxFormat)
        {
            base.Create(gfxFormat);

            InitializeCanvas();

            GetCoordinateSystem(GetLegendHeight());
            DrawLegend();

            if (_settings.DrawInterpolated)
            {
                // draw triangles
                var clipPath = Gfx.ClipPath("tregenza", Gfx.Circle(AoI.Centre, AoI.Centre.X - 65, null));
                var background = CreateBackground(AoI.Extension.Width, AoI.Extension.Height);
                Canvas.Childrens.Add(Gfx.Image(0, 0, AoI.Extension.Width, AoI.Extension.Height, background, clipPath));
                Canvas.Definitions.Add(clipPath);
            }
            else
            {
                // draw circles and transmission values
                DrawCircleTransmissionDegrees(15.0);
            }

            DrawCoordinateSystem();

            DrawFrame();

            return Canvas.Transform();
        }

        #endregion

        #region private methods (chart specific)

        protected override void DrawLegend()
        {
            // The legend starts below the chart area, which shows that y grows downward on this
            // canvas.
            Point2D p = new Point2D(FrameDistance, AoI.Extension.Height + FrameDistance);

            // unit and value
            if (_settings.ShowValueUnit)
            {
                p.Y += HalfLineSpacing;

                // The unit text gets half of the width left between the two frame margins.
                var width = (AoI.Extension.Width - 2 * FrameDistance) / 2;
                Canvas.Childrens.Add(Gfx.Text(_settings.TransmissionText + " %", p.X, p.Y, width, _legendHugeTextStyle));
            }

            // ColorTable
            if (_settings.ShowColourTable)
            {
                p.X = FrameDistance;
                p.Y += Canvas.PtToPx(_settings.FontSizeHugeInPt);

                // The whole table spans Centre.X, about half the canvas. With a centre x of 300
                // and 10 entries, each rectangle is 30 px wide.
                var localWidth = Convert.ToInt32(AoI.Centre.X / _settings.ColorTable.Count);

                for (var i = 0; i < _settings.ColorTable.Count; i++)
                {
                    // colour rectangle
                    var b = GetCircleBrushAndPen(_settings.ColorTable[i].Item2);
                    b.StrokeColor = b.FillColor;
                    Canvas.Childrens.Add(Gfx.Rectangle(p.X + i * localWidth, p.Y, localWidth, 12, b, null));

                    // The label row is moved down for the text and moved back at the end of the
                    // loop, so every rectangle lies on the same row.
                    p.Y += 2 * FrameDistance + Canvas.PtToPx(_settings.FontSizeSmallInPt);

                    // numbers below the rectangle
                    if (i == 0)
                    {
                        Canvas.Childrens.Add(Gfx.Text(string.Format(CultureInfo.InvariantCulture, "{0}", _settings.ColorTable[i].Item2), p.X + i * localWidth, p.Y,
                        localWidth, _legendSmallTextStyle));
                    }
                    else if (i == _settings.ColorTable.Count - 1)
                    {
                        // Only the last entry also prints its upper bound, placed one cell further
                        // right, so the scale shows every boundary once.
                        Canvas.Childrens.Add(Gfx.Text(string.Format(CultureInfo.InvariantCulture, "{0}", _settings.ColorTable[i].Item2), p.X + i * localWidth, p.Y,
                        localWidth, _legendSmallTextStyle));
                        Canvas.Childrens.Add(Gfx.Text(string.Format(CultureInfo.InvariantCulture, "{0}", _settings.ColorTable[i].Item3), p.X + i * localWidth + localWidth, p.Y,
                      localWidth, _legendSmallTextStyle));
                    }
                    else
                    {
                        Canvas.Childrens.Add(Gfx.Text(string.Format(CultureInfo.InvariantCulture, "{0}", _settings.ColorTable[i].Item2), p.X + i * localWidth, p.Y,
                        localWidth, _legendSmallTextStyle));
                    }

                    p.Y -= 2 * FrameDistance + Canvas.PtToPx(_settings.FontSizeSmallInPt);
                }
            }
        }

        protected override int GetLegendHeight()
        {
            // With the legend hidden, the chart area keeps the full canvas height.
            if (_settings.ShowLegend == false) return 0;

            var height = 0;

            if (_settings.ShowValueUnit) height += 2 * FrameDistance + Canvas.PtToPx(_settings.FontSizeHugeInPt);
            // Room for the colour table covers the 12 px rectangles plus a little margin, the
            // frame gaps and one line of normal-size text.
            if (_settings.ShowColourTable) height += 15 + 2 * FrameDistance + Canvas.PtToPx(_settings.FontSizeNormalInPt);

            return height;
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // define chart area
            var size = new Size2D(CanvasWidth, CanvasHeight - legendHeight);
            var origin = new Point2D(0, 0);

            // The area spans the whole width and the height left above the legend, starting at the
            // top-left corner.
            AoI = new AoI(size, origin, _settings.FrameWidth, _settings.DrawFrame);
        }

        protected override void DrawCoordinateSystem()
        {
            const int labelWidth = 25;

            var centerX = AoI.Centre.X;
            var centerY = AoI.Centre.Y;
            // Outer circle radius, which the clip path in Create also uses.
            var radius = centerX - 65;

            var solidTextStyle = _textStyle;
            solidTextStyle.FontWeight = FontWeight.Normal;
            solidTextStyle.FontSize = _settings.FontSizeNormalInPt;

            var onBlackStyle = Gfx.StrokeAndFillStyle(Settings.CoordSysWidth, SKColors.Black, StdTransparent);

            Canvas.Childrens.Add(Gfx.Circle(centerX, centerY, radius, onBlackStyle));

            // Draws 24 azimuth ticks 15° apart. GetProjectedVector gives a unit vector, and the
            // negated angle makes degrees run counter-clockwise on screen from the right, because
            // y grows downward. Ticks at even steps reach 1.05 × radius and odd ones 1.02 ×
            // radius. Only the even ones, every 30°, are labelled, at 1.05 × 1.05 = 1.1025 ×
            // radius. With radius 235 that is about 259 px.
            for (var i = 0; i < 24; i++)
            {
                var angle = i * 15.0;
                var direction = GetProjectedVector(-angle.ToRadian(), 45.0.ToRadian());

                direction.Scale(radius);

                var lineStart = new Point2D(Convert.ToInt32(centerX + direction.X), Convert.ToInt32(centerY + direction.Y));
                direction.Scale(i % 2 == 0 ? 1.05 : 1.02);
                var lineEnd = new Point2D(Convert.ToInt32(centerX + direction.X), Convert.ToInt32(centerY + direction.Y));
                Canvas.Childrens.Add(Gfx.Line(lineStart, lineEnd, onBlackStyle));

                if (i % 2 != 0) continue;

                direction.Scale(1.05);
                var angleP = new Point2D(Convert.ToInt32(centerX + direction.X), Convert.ToInt32(centerY + direction.Y));
                Canvas.Childrens.Add(Gfx.Text($"{i * 15:F0}°", angleP.X, angleP.Y, labelWidth, solidTextStyle));
            }

            // One ring per theta value. Ring i has radius step × i, so i = 0 is a point and the
            // outermost ring is the outer circle drawn above.
            var step = radius / _settings.ThetaValues.Length;
            for (var i = 0; i < _settings.ThetaValues.Length; i++)
            {
                Canvas.Childrens.Add(Gfx.Circle(centerX, centerY, step * i, onBlackStyle));
            }

            Canvas.Childrens.Add(Gfx.Line(centerX, centerY, centerX + radius, centerY, onBlackStyle));
            Canvas.Childrens.Add(Gfx.Line(centerX, centerY, centerX, centerY + 5, onBlackStyle));
            Canvas.Childrens.Add(Gfx.Text("0°", centerX, centerY + 8, labelWidth, _textStyle));

            // The 30°, 60° and 90° labels sit at 3, 6 and 9 steps. With nine theta values, 90°
            // lands on the outer circle.
            Canvas.Childrens.Add(Gfx.Text("30°", centerX + 3 * step, centerY + 8, labelWidth, _textStyle));
            Canvas.Childrens.Add(Gfx.Text("60°", centerX + 6 * step, centerY + 8, labelWidth, _textStyle));
            Canvas.Childrens.Add(Gfx.Text("90°", centerX + 9 * step, centerY + 8, labelWidth, _textStyle));
        }
        #endregion

        /// <summary>
        /// Places patch dots ring by ring. Ring i sits at i × radius × 2.2 px from the centre,
        /// which is 33 px per ring for radius 15. The ring's ThetaAngles value only sets the
        /// direction before normalising, so ring 0 collapses onto the centre. Patches are spread
        /// evenly in phi, and count walks TransmissionValues in the same ring-then-phi order. The
        /// array therefore needs at least the sum of PhiPerCircle over the eight rings.
        /// </summary>
        private void DrawCircleTransmissionDegrees(double radius)
        {
            var count = 0;
            for (var i = 0; i < 8; i++)
            {
                var stepPhi = 360.0 / _skymodel.PhiPerCircle[i];
                for (var j = 0; j < _skymodel.PhiPerCircle[i]; j++)
                {
                    var phi = j * stepPhi;
                    var direction = GetProjectedVector(-phi.ToRadian(), _skymodel.ThetaAngles[i].ToRadian());
                    direction.Scale(i * radius * 2.2);

                    var brush = GetCircleBrushAndPen(_skymodel.TransmissionValues[count]);

                    var pos = new Point2D(
                        Convert.ToInt32(AoI.Centre.X + direction.X),
                        Convert.ToInt32(AoI.Centre.Y + direction.Y));
                    Canvas.Childrens.Add(Gfx.Circle(pos, radius, brush));

                    Canvas.Childrens.Add(Gfx.Text(string.Format(CultureInfo.InvariantCulture, "{0:F0}", _skymodel.TransmissionValues[count]), pos.X, pos.Y, radius, _textStyle));

                    count++;
                }
            }
        }

        /// <summary>
        /// Math.Round rounds half to even, so 12.5 becomes 12. Ranges are half-open, lower ≤ value
        /// &lt; upper. If ranges overlap, the last matching entry wins. A value in no range gets a
        /// transparent fill with the frame-coloured outline.
        /// </summary>
        private IStrokeAndFillStyle GetCircleBrushAndPen(double value)
        {
            var roundedValue = Math.Round(value);
            var color = SKColors.Transparent;

            // colour range search
            foreach (var item in _settings.ColorTable.Where(t => roundedValue >= t.Item2 && roundedValue < t.Item3))
            {
                color = (SKColor)item.Item1;
            }

            return Gfx.StrokeAndFillStyle(Settings.CoordSysWidth, (SKColor)Settings.FrameColor, color);
        }

        /// <summary>
        /// Starts from an all-white bitmap, so pixels outside every triangle stay white until the
        /// clip path hides them. Corner positions use the same global index as the corner values,
        /// both taken from tri.Indexes.
        /// </summary>
        private byte[] CreateBackground(int width, int height)
        {
            var pixel = new SKColor[width * height];
            var defaultcolor = SKColors.White;
            for (var i = 0; i < pixel.Length; i++)
            {
                pixel[i] = defaultcolor;
            }

            // draw transmission values to bitmap
            foreach (var tri in _skymodel.Mesh)
            {
                // colours of the triangle corners
                var colours = new SKColor[3];
                colours[0] = GetColor(_skymodel.TransmissionValues[tri.Indexes[0]]);
                colours[1] = GetColor(_skymodel.TransmissionValues[tri.Indexes[1]]);
                colours[2] = GetColor(_skymodel.TransmissionValues[tri.Indexes[2]]);

                // calculate triangles
                var corners = new Point2D[3];
                double x = tri.Directions[tri.Indexes[0]].X * ScaleFactor;
                double y = tri.Directions[tri.Indexes[0]].Y * ScaleFactor;
                corners[0] = new Point2D(Convert.ToInt32(x) + AoI.Centre.X, Convert.ToInt32(y) + AoI.Centre.Y);

                x = tri.Directions[tri.Indexes[1]].X * ScaleFactor;
                y = tri.Directions[tri.Indexes[1]].Y * ScaleFactor;
                corners[1] = new Point2D(Convert.ToInt32(x) + AoI.Centre.X, Convert.ToInt32(y) + AoI.Centre.Y);

                x = tri.Directions[tri.Indexes[2]].X * ScaleFactor;
                y = tri.Directions[tri.Indexes[2]].Y * ScaleFactor;
                corners[2] = new Point2D(Convert.ToInt32(x) + AoI.Centre.X, Convert.ToInt32(y) + AoI.Centre.Y);

                // rasterize triangle
                RasterizeTriangle(ref corners[0], ref colours[0], ref corners[1], ref colours[1], ref corners[2], ref colours[2], pixel, width, height);

                _triangles.Add(corners);
            }

            return BitmapFactory.GetBitmapFromPixelAsByteArray(width, height, pixel);
        }
        
        /// <summary>
        /// Interpolates corner colours with barycentric weights over the clamped bounding box of
        /// the triangle. Pixels are written only where all three edge values are non-negative. The
        /// triangle's winding must therefore make the edge values positive inside it; with the
        /// opposite winding, nothing is written. The corners must not be collinear, because wx is
        /// then zero and the integer division throws DivideByZeroException.
        /// </summary>
        private void RasterizeTriangle(ref Point2D pointA, ref SKColor colorA, ref Point2D pointB, ref SKColor colorB, ref Point2D pointC, ref SKColor colorC, SKColor[] pixels, int width, int height)
        {
            // convert colors to bytes
            byte redA = colorA.Red;
            byte greenA = colorA.Green;
            byte blueA = colorA.Blue;
            byte redB = colorB.Red;
            byte greenB = colorB.Green;
            byte blueB = colorB.Blue;
            byte redC = colorC.Red;
            byte greenC = colorC.Green;
            byte blueC = colorC.Blue;

            // get bounding rectangle parameters
            var minX = Math.Min(Math.Min(pointA.X, pointB.X), pointC.X);
            var minY = Math.Min(Math.Min(pointA.Y, pointB.Y), pointC.Y);
            var maxX = Math.Max(Math.Max(pointA.X, pointB.X), pointC.X);
            var maxY = Math.Max(Math.Max(pointA.Y, pointB.Y), pointC.Y);

            // clamp values
            minX = Math.Max(minX, 0);
            minY = Math.Max(minY, 0);
            maxX = Math.Min(maxX, width - 1);
            maxY = Math.Min(maxY, height - 1);

            var point = new Point2D(minX, minY);
            // The loops use a strict less-than, so pixels on the last column maxX and the last row
            // maxY of the box are not visited.
            for (var y = point.Y; y < maxY; y++)
            {
                // The local x tracks point.X and is used for the buffer index. point.X is reset to
                // minX after each row.
                var x = point.X;

                for (; point.X < maxX; point.X++)
                {
                    // Each weight belongs to the vertex opposite its edge: w0 is measured against
                    // edge BC and weights A. At vertex A, w0 equals wx and w1 and w2 are 0, so the
                    // pixel gets exactly colour A.
                    var w0 = GetTriangleOrientation(ref pointB, ref pointC, ref point);
                    var w1 = GetTriangleOrientation(ref pointC, ref pointA, ref point);
                    var w2 = GetTriangleOrientation(ref pointA, ref pointB, ref point);

                    // wx is twice the signed triangle area, the same for every pixel, so dividing
                    // by it makes the weights sum to one.
                    var wx = w0 + w1 + w2;

                    // Each term is integer-divided before it is summed, so a channel can come out
                    // up to 2 below the exact blend. Pixels outside the triangle can give
                    // out-of-range values; the clamp keeps the byte cast within 0–255.
                    var r = MathToolBox.Clamp((float)(redA * w0 / wx + redB * w1 / wx + redC * w2 / wx), 0f, 255f);
                    var g = MathToolBox.Clamp((float)(greenA * w0 / wx + greenB * w1 / wx + greenC * w2 / wx), 0f, 255f);
                    var b = MathToolBox.Clamp((float)(blueA * w0 / wx + blueB * w1 / wx + blueC * w2 / wx), 0f, 255f);

                    // Packs the colour as opaque ARGB with the alpha byte set to 0xFF.
                    var pixelColour = new SKColor(0xFF000000 + ((uint)(byte)r << 16) + ((uint)(byte)g << 8) + (byte)b);
                    if (w0 >= 0 && w1 >= 0 && w2 >= 0)
                    {
                        pixels[x + y * width] = pixelColour;
                    }
                    x++;
                }
                point.X = minX;
                point.Y++;
            }
        }

        /// <summary>
        /// Uses the same rounding and half-open range search as GetCircleBrushAndPen, but falls
        /// back to white so unmatched corners blend into the background.
        /// </summary>
        private SKColor GetColor(double value)
        {
            var roundedValue = Math.Round(value);
            var color = SKColors.White;

            // colour range search
            foreach (var item in _settings.ColorTable.Where(t => roundedValue >= t.Item2 && roundedValue < t.Item3))
            {
                color = (SKColor)item.Item1;
            }

            return color;
        }

        /// <summary>
        /// For theta between 0° and 180°, sin(theta) is positive and the normalisation removes it,
        /// leaving (cos phi, sin phi, 0). Phi -90° gives (0, -1, 0), which points up on screen.
        /// </summary>
        private Vector3D GetProjectedVector(double phiInRad, double thetaInRad)
        {
            var s = Math.Sin(thetaInRad);
            return Vector3D.Normalize(new Vector3D(s * Math.Cos(phiInRad), s * Math.Sin(phiInRad), 0));
        }

        /// <summary>
        /// Cross product of v0→v1 and v0→v2, which is twice the signed area. Its sign tells which
        /// side of the line v0→v1 the point v2 lies on, and it is zero when the three points are
        /// collinear. With v0 (0,0), v1 (10,0) and v2 (0,10), the result is 100.
        /// </summary>
        private int GetTriangleOrientation(ref Point2D v0, ref Point2D v1, ref Point2D v2)
        {
            return (v1.X - v0.X) * (v2.Y - v0.Y) - (v1.Y - v0.Y) * (v2.X - v0.X);
        }
    }
}
