#region Using statements

using System;
using System.Collections.Generic;
using SkiaSharp;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.ErrorHandling.Public;

#endregion

namespace Dial.PhotometrySuite.Charts.Isolux
{
    /// <summary>
    /// The isolux charts shows a top view of a LEO and displays where the light is.
    /// </summary>
    internal class IsoluxChart : PhotometryChart, IIsoluxChart
    {
        #region Private fields
        /// <summary>
        /// The x factor of the isolux chart
        /// </summary>
        private double _xFactor;

        /// <summary>
        /// The y factor of the isolux chart
        /// </summary>
        private double _yFactor;

        /// <summary>
        /// The corresponding letter for the C-something
        /// </summary>
        private readonly string _planeLabeling;

        /// <summary>
        /// The calculation grid
        /// </summary>
        private ICalculationGrid _grid;

        /// <summary>
        /// The calculation class
        /// </summary>
        private readonly ILightDistributionCalculator _lightDistribution;

        /// <summary>
        /// This factor is used to fit the measured data into the grid distances.
        /// </summary>
        private readonly double _intensityFactor;

        /// <summary>
        /// The style for the legend
        /// </summary>
        private readonly TextStyle _legendStyle;

        /// <summary>
        /// The style for the legend but text is right aligned.
        /// </summary>
        private readonly TextStyle _legendStyleRight;

        /// <summary>
        /// Rewritten CoordSys Reference Frame
        /// </summary>
        private CoordSys3D _leoCoordSys = CoordSys3D.Default;

        /// <summary>
        /// The settings for the isolux chart
        /// </summary>
        private readonly IIsoluxChartSettings _settings;
        #endregion

        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="data">Original data</param>
        /// <param name="settings">IsoluxChart settings</param>
        public IsoluxChart(IPhotometryData data, IIsoluxChartSettings settings) : base(data, settings)
        {
            // Defaults must be filled in first, because the grid, styles and plane label below
            // read these settings.
            InitializeDefaultSettings(settings);
            _settings = settings;

            _legendStyle = new TextStyle {FontSize = _settings.FontSizeNormalInPt, FontName = _settings.FontName, Background = StdTransparent, FontColor = _settings.FontColor, FontWeight = FontWeight.Normal, TextAlignment = TextAlignment.Left, BoxOrigin = BoxOrigin.LeftTop};
            _legendStyleRight = new TextStyle { FontSize = _settings.FontSizeNormalInPt, FontName = _settings.FontName, Background = StdTransparent, FontColor = _settings.FontColor, FontWeight = FontWeight.Normal, TextAlignment = TextAlignment.Right, BoxOrigin = BoxOrigin.RightTop };
            // The grid is built from the final lengths and counts, so changing them later does not
            // resize it.
            _grid = Core.Module.CreateCalculationGrid(_settings.XLength, _settings.YLength, _settings.XCount, _settings.YCount);
            // IES files name their planes with H, and all others with C.
            _planeLabeling = settings.IsPhotometryFileIes ? "H" : "C";

            _lightDistribution = Data.Calculations;
            if (settings.ShouldBeRotated)
            {
                // A copy is turned, so the caller's data stays as it is; all later intensities
                // and fluxes see the rotated distribution.
                var rotated = Core.Module.CreatePhotometryData(Core.Module.CreateLightEmittingObject(Core.Module.CreateLightDistribution(Data.ReadModel.Leos[0])), LorReturnMode.Automatic);
                rotated.ChangeLightDistribution.RotateZAxisBy(-90);
                _lightDistribution = rotated.Calculations;
            }
            // Intensities are read per reference flux, so this ratio scales them to the lamps'
            // total flux. Lamps of twice the reference flux double every grid value.
            _intensityFactor = Data.ReadModel.Leos[0].Photometry.TotalFlux / Std.ReferenceFlux;
        }

        /// <summary>
        /// Test to see if the luminaire flux is greater then zero
        /// </summary>
        /// <returns>boolean</returns>
        public override bool IsAvailable()
        {
            double sum = Data.Calculations.IntegratedFluxes.Sum;
            // double.Equals treats NaN as equal to NaN, unlike ==, so a NaN flux is caught here
            // too.
            bool isZero = sum.Equals(0) || sum.Equals(double.NaN);
            bool isIndirect = Data.Calculations.IntegratedFluxes.LdcType == LdcType.Indirect;

            if (isZero)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            }
            if (isIndirect)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString));
            }

            // Both conditions are reported before returning, so an indirect-only product with zero
            // flux raises an error and a warning.
            return !isZero && !isIndirect;
        }

        /// <summary>
        /// Validate that the luminaire flux is not zero.
        /// </summary>
        public override void ValidateAndThrow()
        {
            double sum = Data.Calculations.IntegratedFluxes.Sum;
            // Uses the same zero-or-NaN rule as IsAvailable so both checks agree on what counts as
            // no flux.
            if (!sum.Equals(0) && !sum.Equals(double.NaN))
            {
                return;
            }

            LuminaireFluxIsZeroException ex = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
            throw new IsoluxChartRenderingException(string.Empty, ExceptionAndMessageStrings.IsoluxChartRenderIssueString, ex);
        }

        /// <summary>
        /// Create the illuminance chart
        /// </summary>
        /// <param name="gfxFormat">The format to produce</param>
        /// <returns>object</returns>
        public override object Create(GfxFormat gfxFormat)
        {
            base.Create(gfxFormat);
            InitializeCanvas();
            // This sets AoI, the pixel-per-metre factors and the light's coordinate frame. The
            // body shape, grid values and curves below all depend on it.
            GetCoordinateSystem(GetLegendHeight());
            RenderBodyShape();
            DrawCoordinateSystem();

            // Create default values
            if(_settings.IlluminanceThresholdValues.Count == 0)
            {
                CreateDefaultThresholdValues();
            }

            // Grid values must exist before the contour lines are traced from them.
            CreateIlluminanceGrid();

            for (var i = 0; i < _settings.IlluminanceThresholdValues.Count; i++)
            {
                List<Vector3D[]> lineElements = GetLineElements(_settings.IlluminanceThresholdValues[i]);
                RenderCurves(lineElements, _settings.PlaneConfiguration[i]);
            }

            DrawLegend();
            DrawFrame();
            return Canvas.Transform();
        }
        #region Protected methods

        /// <summary>
        /// Draw the legend
        /// </summary>
        protected override void DrawLegend()
        {
            Point2D legendPosition = new Point2D(_settings.LeftScaleWidth, CanvasHeight - GetLegendHeight() / 4);
            DrawPlaneLegend(legendPosition);
            DrawAxisLegend();
        }

        /// <summary>
        /// Room below and right of the plot for the scale and direction labels and, in its last
        /// quarter, the plane legend.
        /// </summary>
        /// <returns>The height in px</returns>
        protected override int GetLegendHeight()
        {
            return 4 * (Canvas.PtToPx(_settings.FontSizeNormalInPt) + HalfLineSpacing) + FrameDistance;
        }

        /// <summary>
        /// Non drawing area. Calculate the aoi.
        /// </summary>
        /// <param name="legendHeight">The height of the legend</param>
        protected override void GetCoordinateSystem(int legendHeight)
        {
            var rec = new Size2D(CanvasWidth - legendHeight - _settings.LeftScaleWidth, CanvasHeight - legendHeight - _settings.TopScaleHeight);
            AoI = new AoI(rec, new Point2D(_settings.LeftScaleWidth, _settings.TopScaleHeight), _settings.FrameWidth, _settings.DrawFrame);
            // These factors convert metres to pixels. An 800 px wide area over an 8 m plane gives
            // 100 px per metre.
            _xFactor = AoI.Extension.Width/_settings.XLength;
            _yFactor = AoI.Extension.Height / _settings.YLength;
            SetupLeoCoordSys();
        }

        #endregion

        #region Abstract methods

        /// <inheritdoc />
        protected override void DrawCoordinateSystem()
        {
            // null obj
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Create the grid and calculated values for intensity.
        /// </summary>
        private void CreateIlluminanceGrid()
        {   
            for (var i = 0; i < _grid.Points.Length; i++)
            {
                // The vector points from the grid point up to the light, so its Z component is
                // positive when the light is above the plane.
                var directionVector = _leoCoordSys.Origin - _grid.Points[i];
                var distance = directionVector.GetLength();

                var normalizedDir = Vector3D.Normalize(directionVector);
                // For a unit vector the Z component equals the cosine of the angle to the plane's
                // normal, which is the incidence factor on a horizontal surface.
                var cosine = (normalizedDir * Vector3D.ZAxis) / normalizedDir.GetLength();

                var distIlluminanceValue = CalculateIntensityValue(normalizedDir, _lightDistribution) * _intensityFactor * cosine / (distance * distance);
                _grid.Values[i] = distIlluminanceValue;
            }
        }
        
        /// <summary>
        /// Calculate the line elements to render the lines
        /// </summary>
        /// <param name="illuminanceThresholdValue">The illuminance values, for which lines should be rendered.</param>
        /// <returns>List&lt;Vector3D[]&gt; elements</returns>
        private List<Vector3D[]> GetLineElements(double illuminanceThresholdValue)
        {
            var ms = new MarchingSquares(_grid);
            return ms.CalculateLineElements(illuminanceThresholdValue);
        }

        /// <summary>
        /// Render the curve elements.
        /// </summary>
        /// <param name="lineElements">The line elements.</param>
        /// <param name="settings">The chart settings</param>
        private void RenderCurves(List<Vector3D[]> lineElements, PathSettings settings)
        {
            IStrokeAndFillStyle pen = Gfx.StrokeAndFillStyle(settings.Width, settings.PathColor, settings.FillColor);
            pen.DashArray = Gfx.DashArray(settings.DashStyle.Solid, settings.DashStyle.Gap);
            foreach (var element in lineElements)
            {
                // Grid coordinates are in metres. They are scaled to pixels and shifted past the
                // left and top scale margins.
                Canvas.Childrens.Add(Gfx.Line(Convert.ToInt32(element[0].X * _xFactor + _settings.LeftScaleWidth), Convert.ToInt32(element[0].Y * _yFactor) + _settings.TopScaleHeight, Convert.ToInt32(element[1].X * _xFactor + _settings.LeftScaleWidth), Convert.ToInt32(element[1].Y * _yFactor) + _settings.TopScaleHeight, pen));
            }
        }

        /// <summary>
        /// The body shape of the LEO
        /// </summary>
        private void RenderBodyShape()
        {
            // get position for light source
            var circlePosition = new Point2D();
            var position = _settings.LumPosition;
            switch (position)
            {
                case LumPosition.Center:
                    {
                        circlePosition.X = AoI.Centre.X;
                        circlePosition.Y = AoI.Centre.Y;
                        break;
                    }
                case LumPosition.Bottom:
                    {
                        circlePosition.X = AoI.Centre.X;
                        // Bottom position means the lower edge of the drawing area: height plus
                        // top offset.
                        circlePosition.Y = AoI.Extension.Height + AoI.Origin.Y;
                        break;
                    }
                case LumPosition.Top:
                    {
                        circlePosition.X = AoI.Centre.X;
                        circlePosition.Y = AoI.Origin.Y;
                        break;
                    }
                case LumPosition.Left:
                    {
                        circlePosition.X = AoI.Origin.X;
                        circlePosition.Y = AoI.Centre.Y;
                        break;
                    }
                case LumPosition.Right:
                    {
                        circlePosition.X = AoI.Extension.Width + AoI.Origin.X;
                        circlePosition.Y = AoI.Centre.Y;
                        break;
                    }
            }

            // draw light source
            var pen = Gfx.StrokeAndFillStyle(1, SKColors.Black, SKColors.Black);
            // The outline is drawn five times its scaled size so small bodies stay visible.
            int scaleFactor = 5;
            if (_settings.BodyShape == BodyShape.Circle)
            {
                var xLen = Convert.ToInt32(_settings.XLengthBody * _xFactor * scaleFactor);
                Canvas.Childrens.Add(Gfx.Circle(circlePosition, xLen, pen));
            }
            else
            {
                var xLen = Convert.ToInt32(_settings.XLengthBody * _xFactor * scaleFactor);
                var yLen = Convert.ToInt32(_settings.YLengthBody * _yFactor * scaleFactor);
                // The rectangle is centred on the light position.
                Canvas.Childrens.Add(Gfx.Rectangle(circlePosition.X - xLen /2, circlePosition.Y - yLen / 2, xLen, yLen, pen));
            }
        }

        /// <summary>
        /// Clamp a Z value to between 1 an -1. 
        /// </summary>
        /// <param name="v">Value to clamp</param>
        private static void ClampZ(ref Vector3D v)
        {
            if (v.Z > 1)
            {
                v.Z = 1;
            }

            if (v.Z < 1)
            {
                v.Z = -1;
            }
        }

        /// <summary>
        /// Choose light source position
        /// </summary>
        private void SetupLeoCoordSys()
        {
            var p = Vector3D.Zero;
            var v = new Vector3D(-90, 1, 0);
            var up = new Vector3D(0, 0, -1);
            switch (_settings.LumPosition)
            {
                case LumPosition.Center:
                    p.X = _settings.XLength / 2;
                    p.Y = _settings.YLength / 2;
                    p.Z = _settings.LightCenterHeight;
                    break;
                case LumPosition.Bottom:
                    p.X = _settings.XLength / 2;
                    // The light is set one pixel (converted to metres) inside the bottom edge. The
                    // other edge positions use two pixels. With 100 px/m this is 0.01 m.
                    p.Y = _settings.YLength - 1 / _yFactor;
                    p.Z = _settings.LightCenterHeight;
                    break;
                case LumPosition.Top:
                    p.X = _settings.XLength / 2;
                    p.Y = 2 / _yFactor;
                    p.Z = _settings.LightCenterHeight;
                    break;
                case LumPosition.Left:
                    // Two pixels in metres from the left edge. With 50 px/m this is 0.04 m.
                    p.X = 2 / _xFactor;
                    p.Y = _settings.YLength / 2;
                    p.Z = _settings.LightCenterHeight;
                    break;
                case LumPosition.Right:
                    p.X = _settings.XLength - 2 / _xFactor;
                    p.Y = _settings.YLength / 2;
                    p.Z = _settings.LightCenterHeight;
                    break;
            }

            // The frame is built from the light position, a fixed direction and a downward
            // up-vector. Grid directions are transformed into this frame before intensities are
            // looked up.
            _leoCoordSys = new CoordSys3D(p, v, v % up, up);
        }

        /// <summary>
        /// Calculate the intensity and consider the rotation of the LEO.
        /// </summary>
        /// <param name="normalizedDirection">Vector 3D - normalized to calculation the coresponding cartesian coord.</param>
        /// <param name="calc">The calculation class of the LEO</param>
        /// <param name="considerRotation">Should the rotation be considered. Only needed to calculate light center height.</param>
        /// <returns>double value</returns>
        private double CalculateIntensityValue(Vector3D normalizedDirection, ILightDistributionCalculator calc, bool considerRotation = true)
        {
            var dirInMyCoordSys = normalizedDirection;
            if (considerRotation)
            {
                dirInMyCoordSys = _leoCoordSys.TransformIntoMyCoordSys(normalizedDirection);
            }
            double phi;
            // Atan2 returns values in (-π, π]. Negative Y is lifted into [0, 2π), so C angles run
            // from 0 to 360°. For example, atan2(-1, 0) = -π/2 becomes 3π/2, which is 270°.
            if (dirInMyCoordSys.Y < 0)
            {
                phi = Math.Atan2(dirInMyCoordSys.Y, dirInMyCoordSys.X);
                while (phi < 0)
                {
                    phi += 2 * Math.PI;
                }
            }
            else
            {
                phi = Math.Atan2(dirInMyCoordSys.Y, dirInMyCoordSys.X);
            }

            // Acos returns NaN outside [-1, 1], so Z is limited before use. Rounding can push a
            // normalised component slightly past ±1.
            if (dirInMyCoordSys.Z < -1 || dirInMyCoordSys.Z > 1)
            {
                ClampZ(ref dirInMyCoordSys);
            }

            // Negating Z makes a straight-down direction (Z = -1) give θ = 0°, so gamma is
            // measured from nadir.
            var theta = Math.Acos(-dirInMyCoordSys.Z);
            // Angles are passed in degrees, and values between measured angles are linearly
            // interpolated.
            return calc.GetIntensity(InterpolationType.Linear, phi.ToDegree(), theta.ToDegree());
        }

        /// <summary>
        /// Draws the colour legend of the graphic.
        /// </summary>
        /// <param name="p">Point where the legend should be rendered.</param>
        private void DrawPlaneLegend(Point2D p)
        {
            // The X of the passed point is replaced, so the legend always starts at the frame
            // distance.
            p.X = FrameDistance;
            var dx = (int)(AoI.Extension.Width * 0.05);
            var scaleLabelDistance = Canvas.PtToPx(_settings.FontSizeNormalInPt)*8;
            var configArray = _settings.PlaneConfiguration.ToArray();
            SKSize measure;
            for (var i = 0; i < configArray.Length; i++)
            {
                IStrokeStyle pen;
                if (configArray[i].LineType == LineType.Planes)
                {
                    var dashArray = Gfx.DashArray(configArray[i].DashStyle.Solid, _settings.PlaneConfiguration[i].DashStyle.Gap);
                    pen = Gfx.StrokeStyle(1, configArray[i].PathColor, dashArray);
                }
                else
                {
                    pen = Gfx.StrokeStyle(1, configArray[i].PathColor);
                }
                Canvas.Childrens.Add(Gfx.Line(p.X, p.Y, (p.X + dx), p.Y, pen));

                p.X += dx + FrameDistance;

                // The legend text shows the Angle field with "lx". For default entries this field
                // holds the illuminance level.
                measure = MeasureText(string.Format("{0}lx", configArray[i].Angle), _settings.FontName, _settings.FontSizeNormalInPt);
                Canvas.Childrens.Add(Gfx.Text(string.Format("{0}lx", configArray[i].Angle), p.X, p.Y, measure.Width, _legendStyle));
                p.X += Convert.ToInt32(measure.Width) + FrameDistance;
                // The legend wraps to a new row when the next entry would run into the space kept
                // for scale labels.
                if (p.X >= AoI.Extension.Width - scaleLabelDistance * 0.8)
                {
                    p.X = FrameDistance;
                    p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);
                }
            }

            measure = MeasureText(string.Format("Light center height: {0}m", _settings.LightCenterHeight), _settings.FontName, _settings.FontSizeNormalInPt);
            // The height text is right-aligned at the canvas's right edge.
            Canvas.Childrens.Add(Gfx.Text(string.Format("Light center height: {0}m", _settings.LightCenterHeight), CanvasWidth - FrameDistance, p.Y, measure.Width, _legendStyleRight));
        }

        /// <summary>
        /// Draw the axis grid and legend.
        /// </summary>
        private void DrawAxisLegend()
        {
            // Prepare center grid lines
            var yAxis = new Point2D();
            var xAxis = new Point2D();
            IStrokeStyle pen = Gfx.StrokeStyle(_settings.CoordSysWidth, SKColors.LightGray);

            yAxis.X = AoI.Extension.Width;
            yAxis.Y = 0;
            xAxis.X = 0;
            xAxis.Y = AoI.Extension.Height;

            int dx;
            int dy;

            // Integer pixel width: odd widths are split into five steps, even widths into four.
            // For example, 801 gives 160 and 800 gives 200.
            if (yAxis.X % 2 == 1)
            {
                dx = yAxis.X / 5;
            }
            else
            {
                dx = yAxis.X / 4;
            }

            if (xAxis.Y % 2 == 1)
            {
                dy = xAxis.Y / 5;
            }
            else
            {
                dy = xAxis.Y / 4;
            }

            yAxis.X = AoI.Extension.Width + AoI.Origin.X;
            yAxis.Y = AoI.Origin.Y;
            xAxis.X = AoI.Origin.X;
            xAxis.Y = AoI.Extension.Height + AoI.Origin.Y;

            // A sample label used only to measure text size for the scale labels.
            var axisLabel = 10.1;
            SKSize textMeasure = MeasureText(string.Format("{0}m", axisLabel), _settings.FontName, _settings.FontSizeNormalInPt);

            IStrokeAndFillStyle clipStyle = Gfx.StrokeAndFillStyle(1, SKColors.Transparent, _settings.FrameFillColor);

            switch (_settings.LumPosition)
            {
                case LumPosition.Center:
                    DrawForLumPositionCenter(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure);
                    break;
                case LumPosition.Top:
                    DrawForLumPositionTop(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure, clipStyle);
                    break;
                case LumPosition.Bottom:
                    DrawForLumPositionBottom(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure, clipStyle);
                    break;
                case LumPosition.Left:
                    DrawForLumPositionLeft(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure, clipStyle);
                    break;
                case LumPosition.Right:
                    DrawForLumPositionRight(yAxis, xAxis, axisLabel, dy, dx, pen, textMeasure, clipStyle);
                    break;
            }

            // The direction lines and labels are drawn after the grid, so they lie on top of it.
            DrawCDirections(textMeasure);
        }

        /// <summary>
        /// Draw the axis grid if lum position is in center.
        /// </summary>
        /// <param name="yAxis">yAxis Point</param>
        /// <param name="xAxis">xAxis Point</param>
        /// <param name="axisLabel">Default lable value of grid</param>
        /// <param name="dy">delta y</param>
        /// <param name="dx">delta x</param>
        /// <param name="pen">The stroke style for the grid lines</param>
        /// <param name="textMeasure">The size of the default text</param>
        private void DrawForLumPositionCenter(Point2D yAxis, Point2D xAxis, double axisLabel, int dy, int dx, IStrokeStyle pen, SKSize textMeasure)
        {
            var isAxisLabelSwitched = false;
            bool isFirstTimeExec = true;
            // With the light centred, the first line is at the top, labelled half the length.
            // Labels count down to the centre and, once they go negative, count up again as
            // absolute distances. For example, YLength 10 and steps of 2.5 m give 5, 2.5, 0, 2.5,
            // 5.
            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirstTimeExec)
                {
                    axisLabel = Math.Round(_settings.YLength / 2, 1);
                    isFirstTimeExec = false;
                }
                else
                {
                    // The first pass draws the starting line without moving. Each later pass moves
                    // one step and converts that step from pixels back to metres.
                    yAxis.Y += dy;
                    axisLabel = isAxisLabelSwitched
                        ? axisLabel + (dy / _yFactor)
                        : axisLabel - (dy / _yFactor);
                    if (axisLabel < 0 && !isAxisLabelSwitched)
                    {
                        isAxisLabelSwitched = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }

                DrawYGridAndLegend(axisLabel, yAxis, pen, textMeasure);
            }

            isAxisLabelSwitched = false;
            isFirstTimeExec = true;
            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirstTimeExec)
                {
                    axisLabel = Math.Round(_settings.XLength / 2, 1);
                    isFirstTimeExec = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel = isAxisLabelSwitched
                        ? axisLabel + (dx / _xFactor)
                        : axisLabel - (dx / _xFactor);
                    if (axisLabel < 0 && !isAxisLabelSwitched)
                    {
                        isAxisLabelSwitched = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }

                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }
        /// <summary>
        /// Draw the axis grid if lum position is on top.
        /// </summary>
        /// <param name="yAxis">yAxis Point</param>
        /// <param name="xAxis">xAxis Point</param>
        /// <param name="axisLabel">Default lable value of grid</param>
        /// <param name="dy">delta y</param>
        /// <param name="dx">delta x</param>
        /// <param name="pen">The stroke style for the grid lines</param>
        /// <param name="textMeasure">The size of the default text</param>
        /// <param name="clippingPen">The clipping pen for the drawables to be clipped out.</param>
        public void DrawForLumPositionTop(Point2D yAxis, Point2D xAxis, double axisLabel, int dy, int dx, IStrokeStyle pen, SKSize textMeasure, IStrokeAndFillStyle clippingPen)
        {
            double left = Convert.ToDouble((AoI.LeftCorner.X));
            double right = Convert.ToDouble((AoI.RightCorner.X));
            var isFirstTimeExec = true;
            var isAxisLabelSwitched = false;

            // A strip of frame fill colour one text-height tall is drawn at the top before the
            // grid lines.
            Canvas.Childrens.Add(Gfx.Rectangle(left, Canvas.ViewBoxY, right, textMeasure.Height, clippingPen));
            
            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirstTimeExec)
                {
                    // With the light at the top, distances start at 0 at the top edge and grow
                    // downward.
                    axisLabel = 0;
                    isFirstTimeExec = false;
                }
                else
                {
                    yAxis.Y += dy;
                    axisLabel += dy / _yFactor;
                }
                DrawYGridAndLegend(axisLabel,yAxis,pen,textMeasure);
            }

            isFirstTimeExec = true;
            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirstTimeExec)
                {
                    axisLabel = Math.Round(_settings.XLength / 2, 1);
                    isFirstTimeExec = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel = isAxisLabelSwitched
                        ? axisLabel + (dx / _xFactor)
                        : axisLabel - (dx / _xFactor);
                    if (axisLabel < 0 && !isAxisLabelSwitched)
                    {
                        isAxisLabelSwitched = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }
                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }

        /// <summary>
        /// Draw the axis grid if lum position is at bottom.
        /// </summary>
        /// <param name="yAxis">yAxis Point</param>
        /// <param name="xAxis">xAxis Point</param>
        /// <param name="axisLabel">Default lable value of grid</param>
        /// <param name="dy">delta y</param>
        /// <param name="dx">delta x</param>
        /// <param name="pen">The stroke style for the grid lines</param>
        /// <param name="textMeasure">The size of the default text</param>
        /// <param name="clippingPen">The clipping pen for the drawables to be clipped out.</param>
        private void DrawForLumPositionBottom(Point2D yAxis, Point2D xAxis, double axisLabel, int dy, int dx, IStrokeStyle pen, SKSize textMeasure, IStrokeAndFillStyle clippingPen)
        {
            double left = Convert.ToDouble((AoI.LeftCorner.X));
            double top = Convert.ToDouble((AoI.RightCorner.Y));
            double right = Convert.ToDouble((AoI.RightCorner.X));
            var isFirstTimeExec = true;
            var isAxisLabelSwitched = false;

            // A strip of frame fill colour, the height of one text line, is drawn at the area's
            // right-corner Y before the grid lines.
            Canvas.Childrens.Add(Gfx.Rectangle(left, top, right, textMeasure.Height, clippingPen));

            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirstTimeExec)
                {
                    // With the light at the bottom, the top edge is the full length away and
                    // labels shrink toward it.
                    axisLabel = Math.Round(_settings.YLength, 1);
                    isFirstTimeExec = false;
                }
                else
                {
                    yAxis.Y += dy;
                    axisLabel -= dy / _yFactor;
                }
                DrawYGridAndLegend(axisLabel, yAxis, pen, textMeasure);
            }

            isFirstTimeExec = true;
            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirstTimeExec)
                {
                    axisLabel = Math.Round(_settings.XLength / 2, 1);
                    isFirstTimeExec = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel = isAxisLabelSwitched
                        ? axisLabel + (dx / _xFactor)
                        : axisLabel - (dx / _xFactor);
                    if (axisLabel < 0 && !isAxisLabelSwitched)
                    {
                        isAxisLabelSwitched = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }
                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }

        /// <summary>
        /// Draw the axis grid if lum position is on left side.
        /// </summary>
        /// <param name="yAxis">yAxis Point</param>
        /// <param name="xAxis">xAxis Point</param>
        /// <param name="axisLabel">Default lable value of grid</param>
        /// <param name="dy">delta y</param>
        /// <param name="dx">delta x</param>
        /// <param name="pen">The stroke style for the grid lines</param>
        /// <param name="textMeasure">The size of the default text</param>
        /// <param name="clippingPen">The clipping pen for the drawables to be clipped out.</param>
        public void DrawForLumPositionLeft(Point2D yAxis, Point2D xAxis, double axisLabel, int dy, int dx, IStrokeStyle pen, SKSize textMeasure, IStrokeAndFillStyle clippingPen)
        {
            double top = Convert.ToDouble((AoI.LeftCorner.Y));
            double left = Convert.ToDouble((AoI.LeftCorner.X));
            double bottom = Convert.ToDouble((AoI.RightCorner.Y));
            var isFirstTimeExec = true;
            var isAxisLabelSwitched = false;

            // A fill-coloured rectangle is drawn from the view box's left edge before the grid
            // lines.
            Canvas.Childrens.Add(Gfx.Rectangle(Canvas.ViewBoxX, top, left, bottom, clippingPen));

            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirstTimeExec)
                {
                    axisLabel = Math.Round(_settings.YLength / 2, 1);
                    isFirstTimeExec = false;
                }
                else
                {
                    yAxis.Y += dy;
                    axisLabel = isAxisLabelSwitched
                        ? axisLabel + (dy / _yFactor)
                        : axisLabel - (dy / _yFactor);
                    if (axisLabel < 0 && !isAxisLabelSwitched)
                    {
                        isAxisLabelSwitched = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }
                DrawYGridAndLegend(axisLabel, yAxis, pen, textMeasure);
            }

            isFirstTimeExec = true;
            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirstTimeExec)
                {
                    // With the light on the left, X distances start at 0 at the left edge.
                    axisLabel = 0;
                    isFirstTimeExec = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel += dx / _xFactor;
                }
                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }
        /// <summary>
        /// Draw the axis grid if lum position is on right side.
        /// </summary>
        /// <param name="yAxis">yAxis Point</param>
        /// <param name="xAxis">xAxis Point</param>
        /// <param name="axisLabel">Default lable value of grid</param>
        /// <param name="dy">delta y</param>
        /// <param name="dx">delta x</param>
        /// <param name="pen">The stroke style for the grid lines</param>
        /// <param name="textMeasure">The size of the default text</param>
        /// <param name="clippingPen">The clipping pen for the drawables to be clipped out.</param>
        public void DrawForLumPositionRight(Point2D yAxis, Point2D xAxis, double axisLabel, int dy, int dx, IStrokeStyle pen, SKSize textMeasure, IStrokeAndFillStyle clippingPen)
        {
            double left = Convert.ToDouble((AoI.RightCorner.X));
            double top = Convert.ToDouble((AoI.LeftCorner.Y));
            double bottom = Convert.ToDouble((AoI.RightCorner.Y));
            var isFirstTimeExec = true;
            var isAxisLabelSwitched = false;

            // A fill-coloured rectangle is drawn from the right corner toward the view box width
            // before the grid lines.
            Canvas.Childrens.Add(Gfx.Rectangle(left, top, Canvas.ViewBoxWidth, bottom, clippingPen));

            while (yAxis.Y < AoI.Extension.Height)
            {
                if (isFirstTimeExec)
                {
                    axisLabel = Math.Round(_settings.YLength / 2, 1);
                    isFirstTimeExec = false;
                }
                else
                {
                    yAxis.Y += dy;
                    axisLabel = isAxisLabelSwitched
                        ? axisLabel + (dy / _yFactor)
                        : axisLabel - (dy / _yFactor);
                    if (axisLabel < 0 && !isAxisLabelSwitched)
                    {
                        isAxisLabelSwitched = true;
                        axisLabel = Math.Abs(axisLabel);
                    }
                }
                DrawYGridAndLegend(axisLabel, yAxis, pen, textMeasure);
            }

            isFirstTimeExec = true;
            while (xAxis.X < AoI.Extension.Width)
            {
                if (isFirstTimeExec)
                {
                    // With the light on the right, the left edge is the full X length away and
                    // labels shrink to the right.
                    axisLabel = Math.Round(_settings.XLength, 1);
                    isFirstTimeExec = false;
                }
                else
                {
                    xAxis.X += dx;
                    axisLabel -= dx / _xFactor;
                }
                DrawXGridAndLegend(axisLabel, xAxis, pen, textMeasure);
            }
        }
        /// <summary>
        /// Draw the vertical lines and legend values.
        /// </summary>
        /// <param name="axisLabel">The value to be drawn</param>
        /// <param name="yAxis">The position</param>
        /// <param name="pen">The style of the drawing.</param>
        /// <param name="textMeasure">The size of the text</param>
        private void DrawYGridAndLegend(double axisLabel, Point2D yAxis, IStrokeStyle pen, SKSize textMeasure)
        {
            // Rounding to one decimal keeps repeated step additions from showing drift, such as
            // 2.4999.
            axisLabel = Math.Round(axisLabel, 1);
            Canvas.Childrens.Add(Gfx.Line(AoI.Origin.X, yAxis.Y, AoI.Extension.Width + AoI.Origin.X, yAxis.Y, pen));
            Canvas.Childrens.Add(Gfx.Text(string.Format("{0:F1}m", axisLabel), AoI.Origin.X - FrameDistance, yAxis.Y,
                textMeasure.Width, _legendStyleRight));
        }

        /// <summary>
        /// Draw the horizontal lines and legend values.
        /// </summary>
        /// <param name="axisLabel">The value to be drawn</param>
        /// <param name="xAxis">The position</param>
        /// <param name="pen">The style of the drawing.</param>
        /// <param name="textMeasure">The size of the text</param>
        private void DrawXGridAndLegend(double axisLabel, Point2D xAxis, IStrokeStyle pen, SKSize textMeasure)
        {
            axisLabel = Math.Round(axisLabel, 1);
            Canvas.Childrens.Add(Gfx.Line(xAxis.X, AoI.Origin.Y, xAxis.X, AoI.Extension.Height + AoI.Origin.Y, pen));
            Canvas.Childrens.Add(Gfx.Text(string.Format("{0:F1}m", axisLabel), xAxis.X, AoI.Extension.Height + AoI.Origin.Y + textMeasure.Height / 2, textMeasure.Width, _legendStyle));
        }
        
        /// <summary>
        /// Draw the cardinal directions
        /// </summary>
        /// <param name="textMeasure">The size of the default text that is to be rendered</param>
        private void DrawCDirections(SKSize textMeasure)
        {
            IStrokeStyle pen = Gfx.StrokeStyle(1, SKColors.Gray);
            Canvas.Childrens.Add(Gfx.Line(AoI.Origin.X, AoI.Centre.Y, AoI.Extension.Width + AoI.Origin.X, AoI.Centre.Y, pen));
            Canvas.Childrens.Add(Gfx.Line(AoI.Centre.X, AoI.Origin.Y, AoI.Centre.X, AoI.Extension.Height + AoI.Origin.Y, pen));
            // Directions are labelled C0 to the right, C90 at the top, C180 on the left and C270
            // at the bottom. H replaces C for IES files.
            Canvas.Childrens.Add(Gfx.Text($"{_planeLabeling}270", AoI.Centre.X, AoI.Extension.Height + AoI.Origin.Y + (textMeasure.Height / 2), textMeasure.Width, _legendStyle));
            Canvas.Childrens.Add(Gfx.Text($"{_planeLabeling}90", AoI.Centre.X, AoI.Origin.Y - textMeasure.Height / 4 - FrameDistance, textMeasure.Width, _legendStyle));
            Canvas.Childrens.Add(Gfx.Text($"{_planeLabeling}0", AoI.Origin.X + AoI.Extension.Width + FrameDistance, AoI.Centre.Y, textMeasure.Width, _legendStyle));
            Canvas.Childrens.Add(Gfx.Text($"{_planeLabeling}180", AoI.Origin.X - FrameDistance, AoI.Centre.Y, textMeasure.Width, _legendStyleRight));
        }
        
        /// <summary>
        /// Create the default threshold values.
        /// </summary>
        private void CreateDefaultThresholdValues()
        {
            var lineWidth = 1;

            // Grid points are stored row by row, so row index times XCount gives the flat index of
            // the middle row's first point. YCount 41 gives row 20, and YCount 40 gives row 20.
            var pointerY = (_settings.YCount % 2 == 1)
                ? (_settings.YCount - 1) / 2
                : _settings.YCount / 2;

            pointerY *= _settings.XCount;
            // A quarter of the row. XCount 41 gives 10, so the two probes sit at points 10 and 30.
            var deltaX = (_settings.XCount % 2 == 1)
                ? (_settings.XCount - 1) / 4
                : _settings.XCount / 4;
            var illuminanceValue = CalculateIlluminance(pointerY, deltaX);
            var mirroredIlluminanceValue = CalculateIlluminance(pointerY, 3 * deltaX);
            // If both quarter points are dark, the search steps right one point at a time for the
            // first lit point, bounded by half the X length as a count.
            if (illuminanceValue.Equals(0) && mirroredIlluminanceValue.Equals(0))
            {
                for (var k = 0; k < _settings.XLength / 2; k++)
                {
                    illuminanceValue = CalculateIlluminance(pointerY, deltaX + k);
                    if (!illuminanceValue.Equals(0))
                    {
                        break;
                    }
                }
            } else if (illuminanceValue < mirroredIlluminanceValue)
            {
                // The brighter quarter is kept, and the pointer moves with it so the later offsets
                // are measured from that point.
                illuminanceValue = mirroredIlluminanceValue;
                pointerY += 2 * deltaX;
            }

            _settings.IlluminanceThresholdValues.Add(illuminanceValue);

            // Case shifted
            var shift = (deltaX % 2 == 1)
                ? (deltaX - 1) / 2
                : deltaX / 2;

            illuminanceValue = CalculateIlluminance(pointerY, shift);
            // Zero and repeated levels are skipped by scanning right until a new non-zero value is
            // found. If none is found, the last value sampled is kept.
            if (illuminanceValue.Equals(0) || illuminanceValue.Equals(_settings.IlluminanceThresholdValues[0]))
            {
                shift++;
                for (var t = shift; t < _settings.XCount; t++)
                {
                    illuminanceValue = CalculateIlluminance(pointerY, t);
                    if (!illuminanceValue.Equals(0) && !illuminanceValue.Equals(_settings.IlluminanceThresholdValues[0]))
                    {
                        break;
                    }
                }
            }
            _settings.IlluminanceThresholdValues.Add(illuminanceValue);

            shift = (deltaX % 2 == 1)
                ? (deltaX - 1) / 2
                : deltaX / 2;

            // The third level is sampled at one and a half quarter-steps. If it is zero or repeats
            // a level, the scan moves back toward the row start.
            illuminanceValue = CalculateIlluminance(pointerY, deltaX + shift);
            if (illuminanceValue.Equals(0) || illuminanceValue.Equals(_settings.IlluminanceThresholdValues[0]) || illuminanceValue.Equals(_settings.IlluminanceThresholdValues[1]))
            {
                shift--;
                for (var t = shift; t > 0; t--)
                {
                    illuminanceValue = CalculateIlluminance(pointerY, t);
                    if (!illuminanceValue.Equals(0) && !illuminanceValue.Equals(_settings.IlluminanceThresholdValues[0]) && !illuminanceValue.Equals(_settings.IlluminanceThresholdValues[1]))
                    {
                        break;
                    }
                }
            }
            _settings.IlluminanceThresholdValues.Add(illuminanceValue);

            // Each default level gets a solid line in its own colour: black, blue, then red, in
            // the order the levels were added.
            _settings.PlaneConfiguration.Add(
                new PathSettings(_settings.IlluminanceThresholdValues[0],lineWidth, SKColors.Black, SKColors.Transparent, new DashStyle(1, 1), LineType.Solid));
            _settings.PlaneConfiguration.Add(
                new PathSettings(_settings.IlluminanceThresholdValues[1], lineWidth, SKColors.Blue, SKColors.Transparent, new DashStyle(1, 1), LineType.Solid));
            _settings.PlaneConfiguration.Add(
                new PathSettings(_settings.IlluminanceThresholdValues[2], lineWidth, SKColors.Red, SKColors.Transparent, new DashStyle(1, 1), LineType.Solid));
        }

        /// <summary>
        /// Calculate the rounded illuminance at a grid position.
        /// </summary>
        /// <param name="pointer">Pointer to the grid position.</param>
        /// <param name="delta">X Axis position.</param>
        /// <returns>calulcated value</returns>
        private double CalculateIlluminance(int pointer, int delta)
        {
            var directionVector = _leoCoordSys.Origin - _grid.Points[pointer + delta];
            var distance = directionVector.GetLength();

            var normalizedDir = Vector3D.Normalize(directionVector);
            var cosine = (normalizedDir * Vector3D.ZAxis) / normalizedDir.GetLength();
            var illuminance = CalculateIntensityValue(normalizedDir, _lightDistribution) * _intensityFactor * cosine / (distance * distance);
            // Rounding to 0.1 lx is what lets the duplicate checks above compare levels with
            // Equals.
            return Math.Round(illuminance, 1);
        }
        #region Initialize methods
        /// <summary>
        /// Initialize the default settings for the chart. Can be overwritten by the developer.
        /// </summary>
        /// <param name="s">Settings of the isolux chart</param>
        private void InitializeDefaultSettings(IIsoluxChartSettings s)
        {
            // Dividing by 1000 gives the width and length in metres, as the methods below expect.
            double leoWidth = Data.LeoWidth / 1000;
            double leoLength = Data.LeoLength / 1000;

            if (s.BodyShape == BodyShape.Auto)
            {
                s.BodyShape = GetBodyShape(leoWidth);
            }

            if (s.LightCenterHeight.IsZero())
            {
                s.LightCenterHeight = GetLightCentreHeight(leoLength, leoWidth);
            }

            // Auto resolves to the centred position.
            if (s.LumPosition == LumPosition.Auto)
            {
                s.LumPosition = LumPosition.Center;
            }

            if (s.XLength.IsZero() || s.YLength.IsZero())
            {
                // The plane is sized from the light centre height, which must therefore be
                // resolved first.
                GetXAndYLength(s.LightCenterHeight, out var xLength, out var yLength);
                s.XLength = xLength;
                s.YLength = yLength;
            }

            if (s.XCount == 0 || s.YCount == 0)
            {
                // The counts depend on XLength, so the lengths must be resolved first.
                GetXAndYCount(s.XLength, out var xCount, out var yCount);
                s.XCount = xCount;
                s.YCount = yCount;
            }

            if (s.BodyShape == BodyShape.Circle && s.XLengthBody == 0)
            {
                s.XLengthBody = Data.LuminaireLength / 10000;
            }
            else if (s.BodyShape == BodyShape.Rect)
            {
                if (s.XLengthBody == 0)
                {
                    s.XLengthBody = Data.LuminaireLength / 10000;
                }
                if (s.YLengthBody == 0)
                {
                    s.YLengthBody = Data.LuminaireWidth / 10000;
                }
            }
        }

        /// <summary>
        /// Determine the body shape of the LEO.
        /// </summary>
        /// <param name="leoWidth">Width of the <see cref="IPhotometryData"/> in meters.</param>
        /// <returns>BodyShape</returns>
        private BodyShape GetBodyShape(double leoWidth)
        {
            // A positive width means a rectangular body, and zero width means a round one.
            return leoWidth > 0 ? BodyShape.Rect : BodyShape.Circle;
        }

        /// <summary>
        /// Determine x and y count
        /// <para>@return: Minimal value is 41 x 41.</para>
        /// </summary>
        /// <param name="xLength">length of x</param>
        /// <param name="xCount">count of the x grid</param>
        /// <param name="yCount">count of the y grid</param>
        private void GetXAndYCount(double xLength, out int xCount, out int yCount)
        {
            // Ten points per metre plus one so both edges are included, with at least 41 points. 8
            // m gives 81, and 3 m gives 31, raised to 41.
            xCount = Convert.ToInt32(xLength * 10 + 1);
            xCount = xCount > 40 ? xCount : 41;
            // The grid is always square in point count.
            yCount = xCount;
        }

        /// <summary>
        /// Determine x and y length of the plane
        /// </summary>
        /// <param name="lightCenterHeight">Lumninaire center height of a <see cref="IPhotometryData"/> in meters.</param>
        /// <param name="xLength">Determined x Length</param>
        /// <param name="yLength">Determined y Length</param>
        private void GetXAndYLength(double lightCenterHeight, out double xLength, out double yLength)
        {
            CgDirection c = Data.Calculations.GetCgOfMaxIntensity();
            Data.Calculations.TryGetBeamAngleForCPlane(c.C, out double verticalBeamAngle, LdcType.Direct);
            // A beam angle of 180° is replaced with 45° before it is used.
            if (verticalBeamAngle.Equals(180))
            {
                verticalBeamAngle = 45;
            }

            // The length is tan of half the beam angle times the height. A 60° beam at 4 m gives
            // tan 30° · 4 ≈ 2.31 m.
            xLength = Math.Abs(Math.Tan(verticalBeamAngle.ToRadian() / 2)) * lightCenterHeight;
            // The plane is never smaller than the luminaire's length or width divided by 100.
            if (xLength < (Data.LuminaireLength / 100) || xLength < (Data.LuminaireWidth / 100))
            {
                xLength = Data.LuminaireLength > Data.LuminaireWidth ? Data.LuminaireLength / 100 : Data.LuminaireWidth / 100;
            }

            // Lengths of 1 m or more are rounded to whole metres, so 2.31 becomes 2. Shorter
            // lengths keep their decimals.
            xLength = xLength >= 1 ? Math.Round(xLength, 0) : xLength;
            yLength = xLength;
        }

        /// <summary>
        /// Calculate the light center height
        /// </summary>
        /// <param name="leoLength">Length of the <see cref="IPhotometryData"/> in meters.</param>
        /// <param name="leoWidth">Width of the <see cref="IPhotometryData"/> in meters.</param>
        /// <returns>double value height</returns>
        private double GetLightCentreHeight(double leoLength, double leoWidth)
        {
            // The height is ten times the body diagonal. A 0.3 m × 0.4 m body gives 0.5 · 10 = 5.0
            // m. Without a width, ten times the length is used.
            double height = leoWidth > 0 ? Math.Round(Math.Sqrt(leoWidth * leoWidth + leoLength * leoLength) * 10, 1) : Math.Round((Data.LeoLength / 1000) * 10, 2);
            // A zero result falls back to 4.
            return height.IsZero() ? 4 : height;
        }
        #endregion
        #endregion
    }
}
