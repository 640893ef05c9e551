/*
 * Draws a cone diagram of a luminaire's light distribution. For each configured C-plane it draws
 * the cone bounded by that plane's beam angle, then labels stepped heights with cone diameters and
 * illuminances. ConfigurePlanes pairs each entry of the settings' plane list with a beam angle
 * from the photometric calculations, and every drawing method reads the two lists by the same
 * index. Create sets up the canvas, rebuilds that pairing, sizes the drawing area from the legend
 * height and draws the five layers in the order the settings give. ValidateAndThrow and
 * IsAvailable run the same three checks; the first throws and the second sends error messages. For
 * an Indirect distribution the picture is flipped: the apex sits at the bottom and the steps count
 * upward.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Core.MathFunctions;
using static Dial.PhotometrySuite.Core.Module;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.ErrorHandling.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts
{
    /// <summary>
    /// Members that read Settings see the object passed to the base constructor, not the converted
    /// copy in _settings. Here they only read values the copy leaves unchanged, such as the font
    /// size and ShowLegend.
    /// </summary>
    internal class ConeChart : PhotometryChart, IConeChart
    {
        #region Constructors

        /// <summary>
        /// Converts Height to feet for imperial units and builds the six text styles used by the
        /// drawing methods. Each right or centre style starts from a left style and overrides only
        /// its origin and alignment. The legend styles also take the standard font colour.
        /// </summary>
        public ConeChart(IPhotometryData data, IConeChartSettings settings)
            : base(data, settings)
        {
            // A copy, so the conversion below leaves the caller's settings as they are.
            _settings = Module.ChartSettings.CreateForConeChart(settings);
            if (_settings.UnitSystem == SystemOfUnits.Imperial)
            {
                var heightInFeet = MathToolBox.MeterToFeet(_settings.Height);
                // Rounds the converted height up to the next multiple of StepCount so every step
                // is a whole number of feet. For example, 10 ft with 4 steps gives 10 + 4 - 2 =
                // 12, while 12 ft gives 16 because a full step is still added.
                _settings.Height = heightInFeet + _settings.StepCount - (heightInFeet % _settings.StepCount);
            }

            // Base style: normal font size, transparent background, anchored at its left top
            // corner.
            _leftStyle = new TextStyle
            {
                FontSize = _settings.FontSizeNormalInPt,
                FontName = _settings.FontName,
                Background = StdTransparent,
                FontColor = _settings.FontColor,
                FontWeight = FontWeight.Regular,
                TextAlignment = TextAlignment.Left,
                BoxOrigin = BoxOrigin.LeftTop
            };

            _rightStyle = _leftStyle;
            _rightStyle.BoxOrigin = BoxOrigin.RightTop;
            _rightStyle.TextAlignment = TextAlignment.Right;

            _centerStyle = _leftStyle;
            _centerStyle.BoxOrigin = BoxOrigin.CenterTop;
            _centerStyle.TextAlignment = TextAlignment.Centered;

            _legendLeftStyle = _leftStyle;
            _legendLeftStyle.FontColor = StdFontColor;
            _legendLeftStyle.Background = StdTransparent;

            _legendRightStyle = _legendLeftStyle;
            _legendRightStyle.BoxOrigin = BoxOrigin.RightTop;
            _legendRightStyle.TextAlignment = TextAlignment.Right;

            _legendCenterStyle = _legendLeftStyle;
            _legendCenterStyle.BoxOrigin = BoxOrigin.CenterTop;
            _legendCenterStyle.TextAlignment = TextAlignment.Centered;

            // This is fixed for the chart's lifetime. It decides which side the apex is on, which
            // way the steps are numbered and whether gamma angles are measured from 0° or from
            // 180°.
            _isIndirect = Data.Calculations.IntegratedFluxes.LdcType == LdcType.Indirect;
        }

        #endregion constructors

        #region IChart interface

        /// <summary>
        /// Throws a ConeChartRenderingException that wraps the first failing check. The checks are,
        /// in order: zero or NaN total flux, missing symmetry or planes that cannot be used, and a
        /// beam angle of 180° or more in C0 or C90.
        /// </summary>
        public override void ValidateAndThrow()
        {
            // double.Equals treats NaN as equal to NaN, so a NaN sum is caught here, which ==
            // would miss.
            if (Data.Calculations.IntegratedFluxes.Sum.Equals(0) || Data.Calculations.IntegratedFluxes.Sum.Equals(double.NaN))
            {
                var e = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
                throw new ConeChartRenderingException(
                            string.Empty,
                            ExceptionAndMessageStrings.ConeChartRenderIssueString,
                            e);
            }

            // ConfigurePlanes has side effects. It rebuilds _beamAngles and removes unusable
            // planes, and planes repeating a beam angle, from the settings. It runs again in
            // IsAvailable and Create, so the plane list can shrink on the first call.
            if (Data.Symmetry == LdtSymmetry.None || !ConfigurePlanes())
            {
                var e = new SymmetryIsMissingException(nameof(Data.Symmetry), ExceptionAndMessageStrings.SymmetryIsMissingString);
                throw new ConeChartRenderingException(
                            string.Empty,
                            ExceptionAndMessageStrings.ConeChartRenderIssueString,
                            e);
            }

            // Only C0 and C90 are looked at for this check, whatever planes the settings list.
            if (AreBeamAngles180OrGreater(Data.Calculations))
            {
                var e = new AtLeastOneBeamAngle180OrAboveException(nameof(AreBeamAngles180OrGreater), ExceptionAndMessageStrings.AtLeastOneBeamAngle180OrAbove);
                throw new ConeChartRenderingException(
                            string.Empty,
                            ExceptionAndMessageStrings.ConeChartRenderIssueString,
                            e);
            }
        }

        /// <summary>
        /// Order matters here. ConfigurePlanes must run before GetLegendHeight, which counts the
        /// remaining planes. GetCoordinateSystem must set the drawing area, legend column width and
        /// step height before any layer is drawn. _textHeightInPx is set before the layers because
        /// the diameter and illuminance labels place themselves with it. The return value of
        /// ConfigurePlanes is ignored here, so a false result does not stop drawing.
        /// </summary>
        public override object Create(GfxFormat gfxFormat)
        {
            base.Create(gfxFormat);

            InitializeCanvas();

            ConfigurePlanes();

            GetCoordinateSystem(GetLegendHeight());

            _textHeightInPx = Canvas.PtToPx(Settings.FontSizeNormalInPt);

            RenderLayerOrder();

            return Canvas.Transform();
        }

        /// <summary>
        /// Runs the same checks as ValidateAndThrow, but evaluates all of them and sends one error
        /// message per failure instead of stopping at the first.
        /// </summary>
        public override bool IsAvailable()
        {
            var isFluxZero = Data.Calculations.IntegratedFluxes.Sum.Equals(0)
                             || Data.Calculations.IntegratedFluxes.Sum.Equals(double.NaN);
            // The || short-circuits, so ConfigurePlanes, with its side effects, runs only when the
            // data has a symmetry.
            var isSymmetryMissing = Data.Symmetry == LdtSymmetry.None || !ConfigurePlanes();
            var areBeamAngles180OrGreater = AreBeamAngles180OrGreater(Data.Calculations);

            if (isFluxZero)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            }

            if (isSymmetryMissing)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.SymmetryIsMissingString));
            }

            if (areBeamAngles180OrGreater)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.AtLeastOneBeamAngle180OrAbove));
            }

            return !isFluxZero && !isSymmetryMissing && !areBeamAngles180OrGreater;
        }

        #endregion

        #region PhotometryChart overrides

        /// <summary>
        /// Fills the strip below the drawing area with white, then draws the column headings, the
        /// plane legend, the illuminance labels and the header band. The illuminance values are
        /// drawn from here, so with ShowLegend off they do not appear at all.
        /// </summary>
        protected override void DrawLegend()
        {
            if (!Settings.ShowLegend)
            {
                return;
            }

            var frameAndFill = Gfx.StrokeAndFillStyle(0, SKColors.Transparent, SKColors.White);
            Canvas.Childrens.Add(Gfx.Rectangle(0, AoI.Extension.Height, AoI.Extension.Width, CanvasHeight - AoI.Extension.Height, frameAndFill));

            var position = new Point2D(FrameDistance, AoI.Extension.Height + FrameDistance);

            var descriptionPosition = GetPositionForColumnDescription(position);
            DrawColumnDescription(descriptionPosition);

            if (_settings.ShowPlaneLegend)
            {
                if (_settings.ColumnDescriptionAlignment == ConeColumnDescriptionAlignment.ColumnDescriptionBeforeCone)
                {
                    // Headings placed before the cone are not in this strip. The plane legend
                    // therefore moves up by one text row and one gap; with the offset
                    // DrawPlaneLegend adds, the net shift is a single FrameDistance.
                    position.Y -= Canvas.PtToPx(_settings.FontSizeNormalInPt) + FrameDistance;
                }

                DrawPlaneLegend(position);
            }

            DrawIlluminances();

            if (_settings.UseArticleNumberInHeader || !string.IsNullOrEmpty(_settings.UserDefinedHeader))
            {
                DrawHeaderContent(new Point2D(FrameDistance, FrameDistance));
            }
        }

        /// <summary>
        /// Returns the pixel height of the legend strip, 0 when it is hidden. Example with
        /// FrameDistance 10, text height 20 and HalfLineSpacing 5: the base is 35. With two planes
        /// this becomes 35 + 2×10 + 2×20 = 95, plus the closing 10 gives 105. With headings before
        /// the cone it is 20 less, so 85.
        /// </summary>
        protected override int GetLegendHeight()
        {
            if (!_settings.ShowLegend)
            {
                return 0;
            }

            var textHeight = Canvas.PtToPx(_settings.FontSizeNormalInPt);
            var legendHeight = FrameDistance + textHeight + HalfLineSpacing;

            if (!_settings.ShowPlaneLegend)
            {
                return legendHeight + FrameDistance;
            }

            // Each plane adds one gap and one text row.
            legendHeight += _settings.PlaneConfiguration.Count * FrameDistance;
            legendHeight += _settings.PlaneConfiguration.Count * textHeight;

            if (_settings.ColumnDescriptionAlignment == ConeColumnDescriptionAlignment.ColumnDescriptionBeforeCone)
            {
                // Headings drawn before the cone need no row in the strip.
                legendHeight -= textHeight;
            }

            return legendHeight + FrameDistance;
        }

        /// <summary>
        /// Draws StepCount − 1 horizontal lines at the inner step boundaries, spanning the full
        /// width including the legend column. It adds one vertical line at the left edge of the
        /// legend column; with a legend width of 0 that line lies on the right edge of the area.
        /// </summary>
        protected override void DrawCoordinateSystem()
        {
            var coordSysStyle = Gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);

            var areaWidth = AoI.Extension.Width;
            var areaHeight = AoI.Extension.Height;

            for (int i = 1; i < _settings.StepCount; i++)
            {
                var y = i * _coneStepInPx;
                Canvas.Childrens.Add(Gfx.Line(0, y, areaWidth, y, coordSysStyle));
            }

            Canvas.Childrens.Add(Gfx.Line(areaWidth - _legendWidth, 0, areaWidth - _legendWidth, areaHeight, coordSysStyle));
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The drawing area is the canvas minus the legend strip at the bottom.
            AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);

            if (_settings.IlluminanceAlignment != ConeIlluminanceAlignment.Centered && _settings.ShowLegend)
            {
                // The legend column takes 28% of the area width, for example 140 px of 500.
                // Otherwise _legendWidth keeps its previous value, which is 0 unless an earlier
                // call on this instance set it.
                _legendWidth = (int)((((AoI.Extension.Width / 100d) * 28)));
            }

            // Integer division: 401 px over 4 steps gives 100 px per step, leaving 1 px below the
            // last step.
            _coneStepInPx = AoI.Extension.Height / _settings.StepCount;
        }

        #endregion

        #region Cone Draw Methods

        /// <summary>
        /// Draws the five layers in the order the settings list them. Only the count is checked, so
        /// a repeated entry draws its layer twice and leaves another layer out.
        /// </summary>
        private void RenderLayerOrder()
        {
            if (_settings.Layerorder == null || _settings.Layerorder.Count != 5)
            {
                throw new ArgumentException(@"Layerorder must contain 5 layer!");
            }

            foreach (var layer in _settings.Layerorder)
            {
                switch (layer)
                {
                    case LayerType.Grid:
                        DrawCoordinateSystem();
                        break;
                    case LayerType.CylinderAxis:
                        DrawOffsetsAndDiameter();
                        break;
                    case LayerType.Curve:
                        DrawCurves();
                        break;
                    case LayerType.Legend:
                        DrawLegend();
                        break;
                    case LayerType.Frame:
                        DrawFrame();
                        break;
                }
            }
        }

        /// <summary>
        /// Draws one filled cone per remaining plane. All cones share one apex, centred over the
        /// cone area (the area minus the legend column). areaTangent is the angle from the axis to
        /// the area's bottom corners; a wider half angle means the edges reach the side walls
        /// first. Example: a 600 px wide, 400 px high area gives atan(300/400) ≈ 36.9°. A 60° beam
        /// (30° half angle) then uses 4 points and a 90° beam (45°) uses 6.
        /// </summary>
        private void DrawCurves()
        {
            var apexYPositionInPx = GetApexY();
            var apexToBottomXDiffInPx = (int)((AoI.Extension.Width - _legendWidth) / 2.0);
            var areaTangent = Math.Atan((Convert.ToDouble(apexToBottomXDiffInPx) / AoI.Extension.Height));
            // Cones open downward for direct light and upward for indirect light.
            var bottomYInPx = _isIndirect ? 0 : AoI.Extension.Height;
            var apexPos = new Point2D(apexToBottomXDiffInPx, apexYPositionInPx);

            for (var i = 0; i < _beamAngles.Count; i++)
            {
                // Plane settings are read by the beam-angle index. This relies on ConfigurePlanes
                // having removed the same entries from both lists.
                var currentPlaneConfig = _settings.PlaneConfiguration[i];
                var strokeAndFill = Gfx.StrokeAndFillStyle(currentPlaneConfig.Width, currentPlaneConfig.PathColor, currentPlaneConfig.FillColor);

                if (currentPlaneConfig.LineType == LineType.Dashed)
                {
                    strokeAndFill.DashArray = Gfx.DashArray(currentPlaneConfig.DashStyle.Solid, currentPlaneConfig.DashStyle.Gap);
                }

                // Each beam angle is turned into a half angle, because the cone edges lie at ±
                // that angle from the axis; for indirect light it is the gamma angle from 180°.
                var angle = GetGAngleForHalfBeam(_beamAngles[i]).ToRadian();
                // For indirect light the angle is a gamma near 180°, so π − angle gives back the
                // half angle from the axis before it is compared.
                if ((_isIndirect ? Math.PI - angle : angle) >= areaTangent)
                {
                    DrawConeWith6Points(strokeAndFill, apexPos, bottomYInPx, angle);
                }
                else
                {
                    DrawConeWith4Points(strokeAndFill, apexPos, bottomYInPx, angle);
                }
            }
        }

        /// <summary>
        /// Returns the apex y: the top frame width for direct light, or the area bottom for
        /// indirect light. With headings placed before the cone, the apex sits half a step inward
        /// instead to leave room for them. For example, a 100 px step puts a direct apex at 50 px
        /// and an indirect one 50 px above the bottom.
        /// </summary>
        private int GetApexY()
        {
            var apexY = _isIndirect ? AoI.Extension.Height : (int)_settings.FrameWidth;
            var halfCStepInPx = (int)(_coneStepInPx * 0.5);

            if (_settings.ColumnDescriptionAlignment != ConeColumnDescriptionAlignment.ColumnDescriptionBeforeCone)
            {
                return apexY;
            }

            if (_isIndirect)
            {
                apexY -= halfCStepInPx;
            }
            else
            {
                apexY = halfCStepInPx;
            }

            return apexY;
        }

        /// <summary>
        /// For direct light this is simply half the beam angle, so a 60° beam gives 30°.
        /// </summary>
        private double GetGAngleForHalfBeam(double beamAngle)
        {
            var gAngle = beamAngle / 2;

            if (!_isIndirect)
            {
                return gAngle;
            }

            // For indirect light, gamma is measured from 180°, so every beam maps to 180° minus the
            // half angle: a 120° beam gives 120°, a 60° beam 150°.
            return Std.G180Degree - gAngle;
        }

        /// <summary>
        /// Draws a triangle from the apex to two points on the bottom line. Its half-width is the
        /// area height × tan(angle), so 400 px at 30° gives 230 px. Abs makes an indirect gamma
        /// above 90°, whose tangent is negative, give the same width. The two slanted edges are
        /// also added as separate lines.
        /// </summary>
        private void DrawConeWith4Points(IStrokeAndFillStyle strokeAndFill, Point2D apex, int coneBottomY, double beamAngleInRad)
        {
            var xDist = (int)Math.Abs(AoI.Extension.Height * Math.Tan(beamAngleInRad));
            var points = new[] { apex, new Point2D(apex.X - xDist, coneBottomY), new Point2D(apex.X + xDist, coneBottomY), apex };
            Canvas.Childrens.Add(Gfx.Polygon(points, strokeAndFill));
            Canvas.Childrens.Add(Gfx.Line(apex, new Point2D(apex.X - xDist, coneBottomY), strokeAndFill));
            Canvas.Childrens.Add(Gfx.Line(apex, new Point2D(apex.X + xDist, coneBottomY), strokeAndFill));
        }

        /// <summary>
        /// Draws the cone as a hexagon when its edges reach the side walls before the bottom line.
        /// The points run apex, left wall hit, both bottom corners, right wall hit, then back to
        /// the apex. wallHitY is the vertical distance at which an edge, having moved apex.X
        /// sideways, meets a wall; for example, apex.X 300 at 45° gives 300 px.
        /// </summary>
        private void DrawConeWith6Points(IStrokeAndFillStyle strokeAndFill, Point2D apex, int coneBottomY, double beamAngleInRad)
        {
            var wallHitY = Math.Abs((apex.X) / Math.Tan(beamAngleInRad));
            if (_isIndirect)
            {
                // For indirect light that distance is counted up from the bottom edge.
                wallHitY = AoI.Extension.Height - wallHitY;
            }

            var points = new[]
                             {
                                 apex,
                                 new Point2D(0, (int)wallHitY),
                                 new Point2D(0, coneBottomY),
                                 new Point2D(AoI.Extension.Width - _legendWidth, coneBottomY),
                                 new Point2D(AoI.Extension.Width - _legendWidth, (int)wallHitY),
                                 apex
                             };

            Canvas.Childrens.Add(Gfx.Polygon(points, strokeAndFill));
            Canvas.Childrens.Add(Gfx.Line(apex, new Point2D(0, (int)wallHitY), strokeAndFill));
            Canvas.Childrens.Add(Gfx.Line(apex, new Point2D(AoI.Extension.Width - _legendWidth, (int)wallHitY), strokeAndFill));
        }

        #region Cone Descriptions

        /// <summary>
        /// Draws illuminance values for each height step: one per plane at the cone edge, plus the
        /// value on the axis. Intensities are read once, by linear interpolation, into an array.
        /// Its last slot holds the axis intensity (C0 at gamma 0° or 180°), and its other slots
        /// pair with _beamAngles by index.
        /// </summary>
        private void DrawIlluminances()
        {
            var planeConfiguration = _settings.PlaneConfiguration;
            var intensities = new double[_beamAngles.Count + 1];
            var axisGammaAngle = _isIndirect ? 180.0 : 0;
            intensities[_beamAngles.Count] = Data.Calculations.GetIntensity(InterpolationType.Linear, 0, axisGammaAngle, false);
            for (var i = 0; i < _beamAngles.Count; i++)
            {
                intensities[i] = Data.Calculations.GetIntensity(InterpolationType.Linear, planeConfiguration[i].Angle, GetGAngleForHalfBeam(_beamAngles[i]), false);
            }

            // For relative photometry, every intensity is multiplied by the total flux of Leos[0]
            // divided by Std.ReferenceFlux.
            if (!Data.IsAbsolutePhotometry)
            {
                for (var i = 0; i < intensities.Length; i++)
                {
                    intensities[i] *= Data.ReadModel.Leos[0].Photometry.TotalFlux / Std.ReferenceFlux;
                }
            }

            // Height per step in the chart's unit (metres, or feet after the imperial conversion).
            // The results are therefore lux for metres and footcandles for feet.
            var stepLengthInHeight = _settings.Height / _settings.StepCount;

            for (var i = 1; i <= _settings.StepCount; i++)
            {
                // Pixel y used to place this step's labels: the step's lower boundary for direct
                // light. For indirect light the steps count up from the bottom, so step 1 of 4
                // gives 4 × the step height, and the label methods then move up one step.
                var yPosition = (_isIndirect ? _settings.StepCount - (i - 1) : i) * _coneStepInPx;
                if (_settings.IlluminanceAlignment != ConeIlluminanceAlignment.Centered)
                {
                    // Then we draw Illuminance values for each Beam angle on the right side.
                    for (var j = 0; j < _beamAngles.Count; j++)
                    {
                        // Calculate illuminance
                        var halfBeamAngle = GetGAngleForHalfBeam(_beamAngles[j]);
                        // For indirect light halfBeamAngle is a gamma, so 180° minus it turns it
                        // back into the angle from the axis.
                        var angleFromAxis = _isIndirect ? 180.0 - halfBeamAngle : halfBeamAngle;
                        // Inverse-square and cosine law: the edge point lies at the slant distance
                        // h / cos θ, and the cosine accounts for the light falling obliquely on
                        // the horizontal plane. Example: I = 500, h = 2, θ = 30° gives 500 /
                        // 2.309² × 0.866 ≈ 81.
                        var illuminance = (intensities[j] / Math.Pow(i * stepLengthInHeight / Math.Cos(angleFromAxis.ToRadian()), 2))
                                          * Math.Cos(angleFromAxis.ToRadian());

                        DrawIlluminanceValueLeftOrRight(yPosition, planeConfiguration[j].Angle, halfBeamAngle, illuminance);
                        // Rows for further planes stack upward by one text line plus half a line
                        // spacing, and the axis value then goes above them.
                        yPosition -= Canvas.PtToPx(Settings.FontSizeNormalInPt) + HalfLineSpacing;
                    }
                }

                // Then we draw the value for C0C180-Intensity.
                var illuminanceC0C180 = intensities[_beamAngles.Count] / Math.Pow(i * stepLengthInHeight, 2);
                // The axis value needs no cosine because θ is 0 there, so E = I / h². The centred
                // layout draws only this value.
                if (_settings.IlluminanceAlignment == ConeIlluminanceAlignment.Centered)
                {
                    DrawIlluminanceValueCentered(yPosition, illuminanceC0C180);
                }
                else
                {
                    DrawIlluminanceValueLeftOrRight(yPosition, axisGammaAngle, 0.0, illuminanceC0C180, false);
                }
            }
        }

        /// <summary>
        /// Draws the axis illuminance as a whole number, centred horizontally on the area; only the
        /// y of position is used. For direct light the text top is one text line above the step
        /// boundary. For indirect light it is one text line below the step's upper boundary.
        /// </summary>
        private void DrawIlluminanceValueCentered(int yPosition, double illuminance)
        {
            var style = _centerStyle;
            if (_settings.ShowIlluminanceValuesInBold)
            {
                style.FontWeight = FontWeight.Bold;
            }

            var textHeightInPx = Canvas.PtToPx(Settings.FontSizeNormalInPt);
            var position = _isIndirect
                               ? new Point2D(AoI.Extension.Width + FrameDistance, yPosition - _coneStepInPx + textHeightInPx)
                               : new Point2D(AoI.Extension.Width + FrameDistance, yPosition - textHeightInPx);
            // Invariant culture keeps the digits independent of the machine's locale.
            var text = string.Format(CultureInfo.InvariantCulture, "{0:F0}", illuminance);
            var illuminanceSize = _settings.ShowIlluminanceValuesInBold
                                    ? MeasureText(
                                        text,
                                        _settings.FontName,
                                        _settings.FontSizeNormalInPt,
                                        FontType.Stroke,
                                        FontWeight.Bold)
                                    : MeasureText(
                                        text,
                                        _settings.FontName,
                                        _settings.FontSizeNormalInPt);
            Canvas.Childrens.Add(Gfx.Text(text, AoI.Extension.Width / 2, position.Y, illuminanceSize.Width, style));
        }

        /// <summary>
        /// Draws one row in the legend column: a left label, the gamma angle in the column centre
        /// for planes, and the illuminance right-aligned at the area's right edge minus
        /// FrameDistance. For indirect light the row starts beam-count + 1 text lines below the
        /// step's upper boundary. The caller's upward stacking then moves each later row up from
        /// there.
        /// </summary>
        private void DrawIlluminanceValueLeftOrRight(int yPosition, double planeAngle, double beamAngle, double illuminance, bool showC = true)
        {
            var legendPosition = _beamAngles.Count + 1;
            var position = _isIndirect
                               ? new Point2D(AoI.Extension.Width - _legendWidth + FrameDistance, yPosition - _coneStepInPx + (legendPosition * _textHeightInPx))
                               : new Point2D(AoI.Extension.Width - _legendWidth + FrameDistance, yPosition - _textHeightInPx);

            if (showC)
            {
                // Plane 90 gives the label E(C90).
                var lbl = $"E(C{planeAngle:F0})";

                var lblSize = MeasureText(lbl, _settings.FontName, _settings.FontSizeNormalInPt);
                Canvas.Childrens.Add(Gfx.Text(lbl, position.X, position.Y, lblSize.Width, _leftStyle));
                // Here beamAngle is the gamma from GetGAngleForHalfBeam: 30.0° for a direct 60°
                // beam, or 150.0° for an indirect one.
                var beamAngleText = string.Format(CultureInfo.InvariantCulture, "{0:F1}°", beamAngle);
                var beamAngleSize = MeasureText(beamAngleText, _settings.FontName, _settings.FontSizeNormalInPt);
                Canvas.Childrens.Add(Gfx.Text(beamAngleText, AoI.Extension.Width - (_legendWidth / 2), position.Y, beamAngleSize.Width, _centerStyle));
            }
            else
            {
                // On the axis row planeAngle carries the axis gamma, so the label reads E(0°) or
                // E(180°).
                var lbl = $"E({planeAngle:F0}°)";

                var lblSize = MeasureText(lbl, _settings.FontName, _settings.FontSizeNormalInPt);
                Canvas.Childrens.Add(Gfx.Text(lbl, position.X, position.Y, lblSize.Width, _leftStyle));
            }

            var style = _rightStyle;
            if (_settings.ShowIlluminanceValuesInBold)
            {
                style.FontWeight = FontWeight.Bold;
            }

            var text = string.Format(CultureInfo.InvariantCulture, "{0:F0}", illuminance);
            var illuminanceSize = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
            Canvas.Childrens.Add(Gfx.Text(text, AoI.Extension.Width - FrameDistance, position.Y, illuminanceSize.Width, style));
        }

        /// <summary>
        /// Draws, for each step, the height label at the left edge. When diameters are shown and
        /// illuminances are not centred, it also draws one diameter per plane on the cone axis.
        /// stepCoordLength equals _coneStepInPx, since both divide the area height by StepCount.
        /// </summary>
        private void DrawOffsetsAndDiameter()
        {
            var legendPosition = _beamAngles.Count + 1;
            var style = _centerStyle;

            if (_settings.ShowDiameterValuesInBold)
            {
                style.FontWeight = FontWeight.Bold;
            }

            var stepCoordLength = AoI.Extension.Height / _settings.StepCount;
            var stepLengthInHeight = _settings.Height / _settings.StepCount;
            var xCenter = (AoI.Extension.Width - _legendWidth) / 2;

            for (var i = 1; i <= _settings.StepCount; i++)
            {
                // This is the real-world height of the step boundary; the 3rd of 4 steps over 12
                // ft gives 9.
                var yPos = i * stepLengthInHeight;
                var y = (_isIndirect ? _settings.StepCount - (i - 1) : i) * stepCoordLength - _textHeightInPx;

                if (_settings.ShowHeightValues)
                {
                    var text = string.Format(CultureInfo.InvariantCulture, "{0:F1}", yPos);
                    var textSize = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
                    Canvas.Childrens.Add(
                        _isIndirect
                            ? Gfx.Text(text, FrameDistance, y - stepCoordLength + (2 * _textHeightInPx), textSize.Width, _leftStyle)
                            : Gfx.Text(text, FrameDistance, y, textSize.Width, _leftStyle));
                }

                if (_settings.IlluminanceAlignment != ConeIlluminanceAlignment.Centered && _settings.ShowDiameterValues)
                {
                    for (var j = 0; j < _beamAngles.Count; j++)
                    {
                        var halfBeamAngle = GetGAngleForHalfBeam(_beamAngles[j]);
                        // Diameter = 2 h tan(half angle), so h = 3 with a 60° beam gives 3.46. For
                        // indirect light the gamma is above 90° and its tangent is negative; Abs
                        // restores the positive width.
                        var diameter = 2 * i * stepLengthInHeight * Math.Tan(halfBeamAngle.ToRadian());
                        var text = string.Format(CultureInfo.InvariantCulture, "{0:F2}", Math.Abs(diameter));
                        var diameterSize = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
                        // For direct light the rows stack upward from just above the step
                        // boundary. For indirect light they start below the step's upper boundary
                        // and move up one text line per plane.
                        var drawable = _isIndirect
                                           ? Gfx.Text(text, xCenter, y - stepCoordLength + ((legendPosition - j + 1) * _textHeightInPx), diameterSize.Width, style)
                                           : Gfx.Text(text, xCenter, y - (j * _textHeightInPx) - HalfLineSpacing, diameterSize.Width, style);
                        Canvas.Childrens.Add(drawable);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the column headings. The height heading goes at the left. Then comes either the
        /// illuminance heading centred, or the diameter heading over the cone area's centre plus
        /// the illuminance heading right-aligned. Null texts are drawn as empty strings, and each
        /// text gets a third of the width inside the frame distances.
        /// </summary>
        private void DrawColumnDescription(Point2D p)
        {
            var segmentWidth = (AoI.Extension.Width - (2 * FrameDistance)) / 3;

            if (!_isIndirect && _settings.IlluminanceAlignment == ConeIlluminanceAlignment.Centered)
            {
                p.Y += 2 * HalfLineSpacing;
            }
            else
            {
                p.Y += HalfLineSpacing;
            }

            Canvas.Childrens.Add(Gfx.Text(_settings.TextForHeightDistance ?? string.Empty, p.X, p.Y, segmentWidth, _legendLeftStyle));

            p.X += segmentWidth;
            if (_settings.IlluminanceAlignment == ConeIlluminanceAlignment.Centered)
            {
                Canvas.Childrens.Add(Gfx.Text(_settings.TextForIlluminance ?? string.Empty, AoI.Extension.Width / 2, p.Y, segmentWidth, _legendCenterStyle));
            }
            else
            {
                Canvas.Childrens.Add(Gfx.Text(_settings.TextForConeDiameter ?? string.Empty, ((AoI.Extension.Width - _legendWidth) / 2), p.Y, segmentWidth, _legendCenterStyle));
                Canvas.Childrens.Add(Gfx.Text(_settings.TextForIlluminance ?? string.Empty, AoI.Extension.Width - FrameDistance, p.Y, segmentWidth, _legendRightStyle));
            }
        }

        /// <summary>
        /// Lists each remaining plane as a short line sample (5% of the area width) in its colour
        /// and dash pattern. Next to it goes its C-plane pair and beam angle, for example C0/C180
        /// 24.5°, or C0/C180 (label: 24.5°) when TextForBeamAngle is set.
        /// </summary>
        private void DrawPlaneLegend(Point2D p)
        {
            p.X = FrameDistance;
            p.Y += (2 * FrameDistance) + Canvas.PtToPx(_settings.FontSizeNormalInPt);
            var symbolSize = (int)(AoI.Extension.Width * 0.05);

            for (var i = 0; i < _beamAngles.Count; i++)
            {
                IStrokeStyle strokeStyle = _settings.PlaneConfiguration[i].LineType == LineType.Dashed
                    ? Gfx.StrokeStyle(1, _settings.PlaneConfiguration[i].PathColor, Gfx.DashArray(_settings.PlaneConfiguration[i].DashStyle.Solid, _settings.PlaneConfiguration[i].DashStyle.Gap))
                    : Gfx.StrokeStyle(1, _settings.PlaneConfiguration[i].PathColor);
                Canvas.Childrens.Add(Gfx.Line(p.X, p.Y, p.X + symbolSize, p.Y, strokeStyle));

                p.X += FrameDistance + symbolSize;
                if (string.IsNullOrEmpty(_settings.TextForBeamAngle))
                {
                    Canvas.Childrens.Add(Gfx.Text(string.Format(CultureInfo.InvariantCulture, "C{0:F0}/C{1:F0} {2:F1}°", _settings.PlaneConfiguration[i].Angle, _settings.PlaneConfiguration[i].Angle + 180, _beamAngles[i]), p.X, p.Y, AoI.Extension.Width, _legendLeftStyle));
                }
                else
                {
                    Canvas.Childrens.Add(Gfx.Text(string.Format(CultureInfo.InvariantCulture, "C{0:F0}/C{1:F0} ({2}: {3:F1}°)", _settings.PlaneConfiguration[i].Angle, _settings.PlaneConfiguration[i].Angle + 180, _settings.TextForBeamAngle, _beamAngles[i]), p.X, p.Y, AoI.Extension.Width, _legendLeftStyle));
                }

                p.X = FrameDistance;
                p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);
            }
        }

        /// <summary>
        /// Draws header rows at the top of the area on a white background with alpha 192 of 255,
        /// about 75% opaque. The user header takes the first row. The article number takes the
        /// first row when there is no user header, and a second row when both are set.
        /// </summary>
        private void DrawHeaderContent(Point2D p)
        {
            var legendStyle = _legendLeftStyle;
            legendStyle.FontSize = _settings.FontSizeProductDescriptionInPt;
            // Adds HeightOfColumn to the existing origin flags rather than replacing them.
            legendStyle.BoxOrigin |= BoxOrigin.HeightOfColumn;
            var rectWidth = AoI.Extension.Width - (2.0 * _settings.FrameWidth);
            var rectHeight = Canvas.PtToPx(_settings.FontSizeProductDescriptionInPt) + (2 * HalfLineSpacing);
            var frameAndFillStyle = Gfx.StrokeAndFillStyle(_settings.FrameWidth, SKColors.Transparent, new SKColor(SKColors.White.Red, SKColors.White.Green, SKColors.White.Blue, 192));
            var background = Gfx.Rectangle(_settings.FrameWidth, _settings.FrameWidth, rectWidth, rectHeight, frameAndFillStyle);
            var hasUserDefinedHeader = !string.IsNullOrEmpty(_settings.UserDefinedHeader);
            if (hasUserDefinedHeader)
            {
                Canvas.Childrens.Add(background);
                Canvas.Childrens.Add(Gfx.Text(_settings.UserDefinedHeader, FrameDistance, 0, rectWidth, legendStyle));
            }

            if (!hasUserDefinedHeader && _settings.UseArticleNumberInHeader)
            {
                Canvas.Childrens.Add(background);
                Canvas.Childrens.Add(Gfx.Text(Data.ArticleNumber, FrameDistance, 0, rectWidth, legendStyle));
            }

            if (hasUserDefinedHeader && _settings.UseArticleNumberInHeader)
            {
                // The second row starts one pixel higher so the two backgrounds join without a
                // gap.
                var background2 = Gfx.Rectangle(_settings.FrameWidth, _settings.FrameWidth + rectHeight - 1, rectWidth, rectHeight, frameAndFillStyle);
                Canvas.Childrens.Add(background2);
                Canvas.Childrens.Add(Gfx.Text(Data.ArticleNumber, FrameDistance, rectHeight - 1, rectWidth, legendStyle));
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds _beamAngles from the calculations for every configured plane. Each plane whose
        /// beam angle cannot be found is removed from the settings, so the two lists stay
        /// index-aligned. Returns false when any beam angle equals Std.C180Degree; by then the
        /// plane removals have already been made.
        /// </summary>
        private bool ConfigurePlanes()
        {
            _beamAngles.Clear();
            var invalidPlaneIndex = new List<int>();

            for (var i = 0; i < _settings.PlaneConfiguration.Count; i++)
            {
                double beamAngle;
                var planeAngle = _settings.PlaneConfiguration[i].Angle;
                if (Data.Calculations.TryGetBeamAngleForCPlane(planeAngle, out beamAngle))
                {
                    _beamAngles.Add(beamAngle);
                }
                else
                {
                    invalidPlaneIndex.Add(i);
                    MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, $"C{planeAngle} and C{planeAngle + 180} not symmetrical!"));
                }
            }

            // Removing from the highest index down keeps the lower indexes valid: invalid planes 1
            // and 3 are removed as 3 first, then 1.
            foreach (var invalid in invalidPlaneIndex.OrderByDescending(index => index))
            {
                _settings.PlaneConfiguration.RemoveAt(invalid);
            }

            if (AreSomeBeamAngles90(_beamAngles))
            {
                MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, "Beam angles are 90°!"));
                return false;
            }

            if (_beamAngles.Count > 1)
            {
                // Duplicate beam angles are dropped, but only when more than one plane remains. A
                // dropped angle's plane goes with it, so the rest still pair by index.
                for (var i = _beamAngles.Count - 1; i > 0; i--)
                {
                    // IndexOf finds the first occurrence, so any later copy's plane is removed.
                    // Distinct then keeps first occurrences in order: angles 20, 30, 20 drop plane
                    // 2 and leave 20, 30. Angles are compared by exact double equality.
                    if (_beamAngles.IndexOf(_beamAngles[i]) < i)
                    {
                        _settings.PlaneConfiguration.RemoveAt(i);
                    }
                }

                _beamAngles = _beamAngles.Distinct().ToList();
            }

            return true;
        }

        /// <summary>
        /// Chooses where the column headings go. They go in the legend strip when they follow the
        /// cone. Otherwise they sit at the top of the area for direct light, or just above the
        /// area's bottom edge for indirect light, next to the apex in both cases.
        /// </summary>
        private Point2D GetPositionForColumnDescription(Point2D position)
        {
            var textHeightInPx = Canvas.PtToPx(Settings.FontSizeNormalInPt);

            if (_settings.ColumnDescriptionAlignment == ConeColumnDescriptionAlignment.ColumnDescriptionAfterCone)
            {
                return position;
            }

            if (!_isIndirect)
            {
                return new Point2D(FrameDistance, FrameDistance);
            }

            return new Point2D(FrameDistance, AoI.Extension.Height - textHeightInPx - HalfLineSpacing);
        }

        /// <summary>
        /// Returns true when any entry exactly equals Std.C180Degree; every entry is checked.
        /// </summary>
        private bool AreSomeBeamAngles90(IList<double> beamAngles)
        {
            var areb90 = false;
            for (int i = 0; i < beamAngles.Count; i++)
            {
                areb90 |= beamAngles[i].Equals(Std.C180Degree);
            }

            return areb90;
        }

        /// <summary>
        /// Looks up the beam angles in the C0 and C90 planes and stops at the first that is 180° or
        /// more. The lookup's success flag is not used; the out value is compared as returned.
        /// </summary>
        private bool AreBeamAngles180OrGreater(ILightDistributionCalculator calculator)
        {
            var exceedBeamAngle = false;
            var cPlaneAngles = new List<double>();
            cPlaneAngles.Add(0);
            cPlaneAngles.Add(90);
            foreach (var cPlaneAngle in cPlaneAngles)
            {
                double beamAngle;
                calculator.TryGetBeamAngleForCPlane(cPlaneAngle, out beamAngle);
                if (beamAngle >= 180)
                {
                    exceedBeamAngle = true;
                    break;
                }
            }

            return exceedBeamAngle;
        }
        #endregion

        #region Fields

        /// <summary>
        /// A copy of the settings given to the base class, kept with its cone-specific type.
        /// Height and PlaneConfiguration are changed in this copy.
        /// </summary>
        private readonly IConeChartSettings _settings;
        /// <summary>
        /// Beam angle per remaining plane, index-aligned with _settings.PlaneConfiguration.
        /// ConfigurePlanes reassigns it, so it cannot be readonly.
        /// </summary>
        private List<double> _beamAngles = new List<double>();
        /// <summary>
        /// Pixel width of the legend column at the right of the area. It stays 0 when illuminances
        /// are centred or the legend is hidden, unless an earlier call set it.
        /// </summary>
        private int _legendWidth;
        /// <summary>
        /// Normal font height in pixels, set in Create before any layer is drawn.
        /// </summary>
        private int _textHeightInPx;
        /// <summary>
        /// Pixel height of one step, set by GetCoordinateSystem.
        /// </summary>
        private int _coneStepInPx;
        /// <summary>
        /// True when the integrated fluxes report an Indirect distribution; fixed at construction.
        /// </summary>
        private readonly bool _isIndirect;
        private readonly TextStyle _leftStyle;
        private readonly TextStyle _rightStyle;
        private readonly TextStyle _centerStyle;
        private readonly TextStyle _legendLeftStyle;
        private readonly TextStyle _legendRightStyle;
        private readonly TextStyle _legendCenterStyle;

        #endregion fields
    }
}
