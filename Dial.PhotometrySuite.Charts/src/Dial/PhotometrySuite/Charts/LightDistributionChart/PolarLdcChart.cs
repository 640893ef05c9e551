/*
 * Renders a polar light distribution chart. It scales the plot radius and a rounded intensity
 * scale, draws rings, radial lines and an optional cross, places gamma-angle labels on a rectangle
 * around the centre, and labels intensities along the vertical axis. Each selected C-plane is then
 * drawn as a closed polygon. GetCoordinateSystem has to run first, because it sets AoI, StepCount,
 * StepSize, MaxIntensity and the plot radius that the drawing methods read, and DrawIntensities
 * then lowers StepCount by one. InitializeAngleCalculation fills the border distances that
 * GetAngleDrawingPosition reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using Dial.PhotometrySuite.Charts.Basics;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.ErrorHandling.Public;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Core.MathFunctions;

#nullable disable
namespace Dial.PhotometrySuite.Charts.LightDistributionChart
{
    /// <summary>
    /// Implements polar light distribution charts
    /// </summary>
    /// <seealso cref="Dial.PhotometrySuite.Charts.LightDistributionChart.LdcChart" />
    internal class PolarLdcChart : LdcChart, IPolarLdcChart
    {
        #region private attributes

        /// <summary>
        /// The half pi
        /// </summary>
        private readonly double _halfPI = Math.PI / 2;

        /// <summary>
        /// The maximum index
        /// </summary>
        private readonly int _maxIndex = 21;

        /// <summary>
        /// The share of the centre's height by which a half-space chart moves its centre
        /// </summary>
        private readonly double _halfSpaceCentreShift = 0.692;

        /// <summary>
        /// The steps
        /// </summary>
        private readonly int[] _steps = new int[21] { 5, 6, 5, 7, 5, 8, 7, 5, 6, 5, 7, 6, 7, 5, 5, 6, 7, 5, 5, 6, 5 };

        /// <summary>
        /// The values
        /// </summary>
        private readonly double[] _values = new double[21] {
            10, 12, 12.5, 14, 15, 16, 17.5, 20, 24, 25, 28, 30, 35, 40, 50, 60, 70, 75, 80, 90, 100
        };

        /// <summary>
        /// The radius for imax in px
        /// </summary>
        private double _radiusForIMaxInPx;

        /// <summary>
        /// The distance to horizontal border
        /// </summary>
        private double _distanceToHorizontalBorder;

        /// <summary>
        /// The distance to vertical border
        /// </summary>
        private double _distanceToVerticalBorder;

        /// <summary>
        /// The radius for indirect half space
        /// </summary>
        private double _radiusForIndirectHalfSpace;

        /// <summary>
        /// The radius for both half spaces
        /// </summary>
        private double _radiusForBothHalfSpaces;

        /// <summary>
        /// The radius for direct half space
        /// </summary>
        private double _radiusForDirectHalfSpace;

        /// <summary>
        /// The longest horizontal distance
        /// </summary>
        private double _longestHorizontalDistance;

        /// <summary>
        /// The normal text style
        /// </summary>
        private readonly TextStyle _normalTextStyle;

        /// <summary>
        /// The settings
        /// </summary>
        private readonly IPolarLdcSettings _settings;

        #endregion //private attributes

        #region ctor.

        /// <summary>
        /// Initializes a new instance of the <see cref="PolarLdcChart"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="settings">The settings.</param>
        public PolarLdcChart(IPhotometryData data, IPolarLdcSettings settings) : base(data, settings)
        {
            _settings = settings;
            // Centred text with an upper-left box origin; angle labels use it as is, and intensity
            // labels start from it.
            _normalTextStyle = new TextStyle
            {
                FontName = Settings.FontName,
                FontSize = Settings.FontSizeNormalInPt,
                Background = StdBackground,
                FontColor = Settings.FontColor,
                FontWeight = FontWeight.Normal,
                TextAlignment = TextAlignment.Center,
                BoxOrigin = BoxOrigin.UpperLeft
            };

        }

        #endregion //ctor.

        #region methods

        /// <summary>
        /// Determines whether this instance is available.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsAvailable()
        {
            // The chart counts as available only when the summed integrated flux is neither zero
            // nor NaN, or when an empty chart is allowed.
            Double luminaireFlux = Data.Calculations.IntegratedFluxes.Sum;
            // In .NET, Double.NaN.Equals(Double.NaN) is true, so this flag is true only when the
            // sum is not NaN.
            Boolean fluxIsNotNaN = !luminaireFlux.Equals(Double.NaN);
            Boolean fluxIsNotZero = !luminaireFlux.Equals(0.0);
            if (!(fluxIsNotZero && fluxIsNotNaN))
            {
                // The information message is sent whenever the flux is zero or NaN, even when the
                // setting below still lets an empty chart be created.
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Information, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            }
            // Example: a sum of 0 with DoCreateEmptyChartWhenLuminaireFluxIsZero set sends the
            // message and returns true; a NaN sum without the setting returns false.
            return (fluxIsNotZero && fluxIsNotNaN) || _settings.DoCreateEmptyChartWhenLuminaireFluxIsZero;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public override void ValidateAndThrow()
        {
            // Same zero-or-NaN test as IsAvailable, but here an invalid flux throws whatever
            // DoCreateEmptyChartWhenLuminaireFluxIsZero says, and no message is sent.
            Double luminaireFlux = Data.Calculations.IntegratedFluxes.Sum;
            Boolean fluxIsNotNaN = !luminaireFlux.Equals(Double.NaN);
            Boolean fluxIsNotZero = !luminaireFlux.Equals(0.0);
            if (fluxIsNotZero && fluxIsNotNaN)
            {
                return;
            }

            // The flux failure is kept as the inner exception of the chart rendering exception.
            LuminaireFluxIsZeroException exInner = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
            throw new PolarLdcChartRenderingException(string.Empty, ExceptionAndMessageStrings.PolarLdcChartRenderIssueString, exInner);
        }

        /// <summary>
        /// Draws the curves.
        /// </summary>
        protected override void DrawCurves()
        {
            // ToArray iterates a snapshot of PlanesToDraw; each plane gives one polygon, added to
            // the canvas in list order.
            foreach (PathSettings ps in PlanesToDraw.ToArray())
            {
                // Width, path colour and fill colour come from each plane; only dashed planes get
                // a dash array.
                IStrokeAndFillStyle style = this.Gfx.StrokeAndFillStyle(ps.Width, ps.PathColor, ps.FillColor);
                if (ps.LineType == LineType.Dashed)
                {
                    style.DashArray = Gfx.DashArray(ps.DashStyle.Solid, ps.DashStyle.Gap);
                }

                // The outline is scaled with the radius set by GetCoordinateSystem, so that method
                // must have run before this one.
                Point2D[] p = GetPointsForPlane(ps.Angle, _radiusForIMaxInPx);
                IDrawable ldc = Gfx.Polygon(p, style);
                Canvas.Childrens.Add(ldc);
            }
        }

        /// <summary>
        /// Gets the height of the legend.
        /// </summary>
        /// <returns>System.Int32.</returns>
        protected override int GetLegendHeight()
        {
            // Without a legend no height is reserved at all, not even the frame distance.
            if (!Settings.ShowLegend)
            {
                return 0;
            }

            // Example with HalfLineSpacing 5, FrameDistance 10, a 24 px huge font, a 16 px normal
            // font, efficiency shown and 3 planes listed: 39 + 58 + 5 + 10 = 112 px.
            Int32 legendHeight = 0;
            if (_settings.ShowEfficiency || _settings.ShowValueUnit)
            {
                // One huge-font line is reserved for efficiency and value unit together, whether
                // one or both are shown.
                legendHeight += (HalfLineSpacing + Canvas.PtToPx(Settings.FontSizeHugeInPt) + FrameDistance);
            }

            if (_settings.ShowPlanesLegend)
            {
                // One normal-font line per drawn plane, plus a frame distance.
                legendHeight += (PlanesToDraw.Count * Canvas.PtToPx(Settings.FontSizeNormalInPt) + FrameDistance);
            }

            if (_settings.ShowEfficiency || _settings.ShowValueUnit)
            {
                // A half line spacing separates the two blocks only when both are present.
                legendHeight += _settings.ShowPlanesLegend ? HalfLineSpacing : 0;
            }

            return legendHeight + FrameDistance;
        }

        /// <summary>
        /// Draws the coordinate system.
        /// </summary>
        protected override void DrawCoordinateSystem()
        {
            IStrokeStyle coordinateSystemStyle = Gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
            IStrokeStyle crossLineStyle = Gfx.StrokeStyle(_settings.CrossLineWidth, _settings.CrossLineColor);
            IStrokeAndFillStyle circleStyle = Gfx.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.CoordSysColor, SKColors.Transparent);
            // The larger AoI side bounds the rings, and rings keep being added until one reaches
            // or passes it.
            Int32 radius = AoI.Extension.Height > AoI.Extension.Width ? AoI.Extension.Height : AoI.Extension.Width;
            Int32 intCount = 1;
            Int32 floorDist;
            // A zero StepSize falls back to 5 px; otherwise floorDist would stay 0 and the ring
            // loop below would not end. The sign of StepSize is dropped here.
            Double stepSize = Math.Abs(StepSize) == 0 ? 5 : Math.Abs(StepSize);

            // Draw Circles
            do
            {
                // Convert.ToInt32 rounds halves to even: with a step of 37.5 and a radius of 300,
                // the rings are 38, 75, 112, 150, 188, 225, 262 and 300 px, and the loop stops
                // after 300.
                floorDist = Convert.ToInt32(intCount++ * stepSize);
                Canvas.Childrens.Add(Gfx.Circle(AoI.Centre.X, AoI.Centre.Y, floorDist, circleStyle));
            } while (floorDist < radius);

            // Draw Lines
            double angle = 0;
            // Each radial line is extended by the larger canvas side beyond its start point.
            double canvasLogical = CanvasWidth > CanvasHeight ? CanvasWidth : CanvasHeight;
            do
            {
                double angleInRad = angle.ToRadian();
                double sinA = Math.Sin(angleInRad);
                double cosA = Math.Cos(angleInRad);
                // Lines start one StepSize out from the centre. Angle 0 has sin 0 and cos 1, so it
                // points straight down in canvas coordinates, and 90 points right.
                double x1 = sinA * StepSize + AoI.Centre.X;
                double y1 = cosA * StepSize + AoI.Centre.Y;
                double x2 = x1 + sinA * canvasLogical;
                double y2 = y1 + cosA * canvasLogical;

                Canvas.Childrens.Add(Gfx.Line((int)x1, (int)y1, (int)x2, (int)y2, coordinateSystemStyle));

                // The loop needs a positive GammaStepSize, since it ends only when the angle
                // reaches 360; the same step drives the angle labels.
                angle += _settings.GammaStepSize;
            } while (angle < Std.G360Degree);

            if (!_settings.ShowCrossLine)
            {
                return;
            }

            // The cross lines span the whole canvas, not only the AoI, and pass through the
            // possibly shifted centre.
            Canvas.Childrens.Add(Gfx.Line(AoI.Centre.X, 0, AoI.Centre.X, CanvasHeight, crossLineStyle));
            Canvas.Childrens.Add(Gfx.Line(0, AoI.Centre.Y, CanvasWidth, AoI.Centre.Y, crossLineStyle));
        }


        /// <summary>
        /// Gets the coordinate system.
        /// </summary>
        /// <param name="legendHeight">Height of the legend.</param>
        protected override void GetCoordinateSystem(Int32 legendHeight)
        {
            // The AoI covers the canvas minus the legend height.
            AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight - legendHeight), Settings.FrameWidth, Settings.DrawFrame);
            // For half-space types this call also moves the centre of the AoI it is given.
            Double rIMax = GetRadiusForIMaxAccordingToHalfSphere(AoI, LdcType);
            Double scaledMaxIntensity = 0;
            Double maxIntInCd = MaxIntensity * IntensityFactor;

            // A nonzero OtherIMaxForScale replaces the data maximum as the scale basis, with its
            // sign ignored.
            if (!_settings.OtherIMaxForScale.IsZero())
            {
                // The +1 adds one ring beyond the scale maximum. Curves use only the rings below
                // it (see usableRadius in GetPointsForPlane), and DrawIntensities removes the
                // extra step again.
                StepCount = GetScaleForCoordsys(Math.Abs(_settings.OtherIMaxForScale), ref scaledMaxIntensity, ref rIMax) + 1;
            }
            else
            {
                StepCount = GetScaleForCoordsys(maxIntInCd, ref scaledMaxIntensity, ref rIMax) + 1;
            }

            // Example: 347 cd gives a 350 cd scale with 7 steps, so StepCount is 8; with rIMax at
            // 400 px, StepSize is 50 px.
            StepSize = rIMax / StepCount;
            // From here MaxIntensity holds the rounded scale value, 350 in the example, which
            // GetPointsForPlane and DrawIntensities divide by.
            MaxIntensity = scaledMaxIntensity;
            _radiusForIMaxInPx = rIMax;
        }

        /// <summary>
        /// Draws the angles.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <param name="ldcType">Type of the LDC.</param>
        protected override void DrawAngles(Point2D p, LdcType ldcType)
        {
            Dictionary<double, IText> angleTexts = new Dictionary<double, IText>();
            // The text 360° sets one common label width and the border margins for every angle
            // label.
            SKSize angle360Size = MeasureText("360°", Settings.FontName, Settings.FontSizeNormalInPt, FontType.Normal, FontWeight.Normal);

            double angle = 0;
            // Fills the border distances and radii that GetAngleDrawingPosition reads; they depend
            // on the current AoI centre.
            InitializeAngleCalculation(angle360Size);
            do
            {
                double pX = 0;
                double pY = 0;
                // A true result marks an angle in the hidden half of a half-space chart; no label
                // is made, but the angle still advances.
                if (GetAngleDrawingPosition(ldcType, ref angle, ref pX, ref pY))
                {
                    angle += _settings.GammaStepSize;
                    continue;
                }

                // Angles past 180 are labelled 360 minus the angle, e.g. 270 as 90° and 200 as
                // 160°, so each side counts from 0° up to 180°.
                double displayedAngle = angle > Std.G180Degree ? Math.Abs(Std.G360Degree - angle) : angle;
                angleTexts.Add(angle, Gfx.Text(string.Format("{0:F0}°", displayedAngle), pX, pY, angle360Size.Width, _normalTextStyle, false));
                angle += _settings.GammaStepSize;
            } while (angle < Std.G360Degree);

            // All labels are collected first, keyed by angle, so each can be checked against its
            // neighbour before any is added.
            DrawAnglesWithoutCollisions(angleTexts);
        }

        /// <summary>
        /// Draws the intensities.
        /// </summary>
        /// <param name="ldcType">Type of the LDC.</param>
        protected override void DrawIntensities(LdcType ldcType)
        {
            // Because this undoes the +1 from GetCoordinateSystem, this method may run only once
            // per GetCoordinateSystem call; a second run would lower StepCount again.
            StepCount -= 1;// Must be corrected, because start count of intensities dynamically
            // Example: MaxIntensity 350 and StepCount 7 give 50 cd per ring, matching 50 px of
            // StepSize per ring.
            Double intensityStepSize = MaxIntensity / StepCount;
            // Direct charts label downwards from the centre along gamma 0; the other types label
            // upwards along gamma 180, since canvas y grows downwards.
            Int32 direction = ldcType == LdcType.DirectHalfSpace ? 1 : -1;
            Double gammaAngle = ldcType == LdcType.DirectHalfSpace ? 0 : 180;
            // Intensity on the labelled axis at C 0, scaled like the curves. Labels whose value
            // lies close to it are left out.
            Double axisIntensity = Data.Calculations.GetIntensity(InterpolationType.Linear, 0.0, gammaAngle) * IntensityFactor;
            TextStyle textStyle = _normalTextStyle;
            textStyle.Background = StdTransparent;

            if (_settings.ShowIntensitiesInBold)
            {
                textStyle.FontWeight = FontWeight.Bold;

            }

            // Starts at the second ring, so the first ring gets no label; in the example the
            // labels are 100 to 350 cd.
            for (Int32 i = 2; i < StepCount + 1; i++)
            {
                Double iStepRound = intensityStepSize * i;
                // Example: with a step of 100 cd, an axis value of 250 hides neither the 200 nor
                // the 300 label; only a value of 180 to 220 would hide the 200 label.
                if (axisIntensity > iStepRound + 0.2 * intensityStepSize || axisIntensity < iStepRound - 0.2 * intensityStepSize)
                {
                    // Label i sits i StepSizes from the centre, the same radius at which its value
                    // lies on the curve scale.
                    Double yValue = (i * StepSize);
                    Point2D po = new Point2D(AoI.Centre.X, Convert.ToInt32(AoI.Centre.Y + yValue * direction));

                    Boolean colliding = false;
                    SKSize size = MeasureText(string.Format("{0:F0}", iStepRound), textStyle.FontName, textStyle.FontSize, textStyle.FontType, textStyle.FontWeight);
                    // Labels that would overlap the 0° or 180° angle labels are dropped; this
                    // check runs only when ShowIntensities is set.
                    if (_settings.ShowIntensities && IsBoundingBoxCollidingForIntensity(ldcType, po, size))
                    {
                        colliding = true;
                    }

                    if (!colliding)
                    {
                        Canvas.Childrens.Add(Gfx.Text(string.Format("{0:F0}", iStepRound), po.X, po.Y, 120, textStyle));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the angle drawing position.
        /// </summary>
        /// <param name="ldcType">Type of the LDC.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="pX">The p x.</param>
        /// <param name="pY">The p y.</param>
        /// <returns><c>true</c> if the angle is not drawn for this LDC type; otherwise, <c>false</c>.</returns>
        private bool GetAngleDrawingPosition(LdcType ldcType, ref double angle, ref double pX, ref double pY)
        {
            double verticalDistance = 0.0;
            double rad = angle.ToRadian();

            switch (ldcType)
            {
                case LdcType.DirectHalfSpace:
                    // Signed distance along the ray at this angle to the horizontal line one
                    // radius below the centre. It is negative where cos is negative and grows
                    // without bound near 90° and 270°.
                    verticalDistance = _radiusForDirectHalfSpace / Math.Cos(rad);

                    // Direct charts hide angles strictly between 105° and 255°, the upper part
                    // around 180°.
                    if (angle > 105.0 && angle < 255.0)
                    {
                        return true;
                    }
                    break;
                case LdcType.IndirectHalfSpace:

                    verticalDistance = _radiusForIndirectHalfSpace / Math.Cos(rad);

                    // Indirect charts hide angles below 75° and above 285°, the lower part around
                    // 0°.
                    if (angle > 285.0 || angle < 75.0)
                    {
                        return true;
                    }

                    break;

                case LdcType.BothHalfSpaces:
                    // Full charts show every angle and take their vertical radius from the space
                    // above the centre.
                    verticalDistance = _radiusForBothHalfSpaces / Math.Cos(rad);
                    break;
            }

            // cos(rad - π/2) equals sin(rad), so this is the signed distance along the ray to the
            // vertical line beside the centre; at 45° with 276 px it is about 390 px.
            double horizontalDistance = _longestHorizontalDistance / Math.Cos(rad - _halfPI);
            // GetAngles puts the label where the ray meets the nearer of the two lines, so the
            // labels form a rectangle around the centre.
            GetAngles(angle, rad, horizontalDistance, verticalDistance, ref pX, ref pY);

            return false;
        }

        /// <summary>
        /// Gets the radius for I max according to half sphere.
        /// </summary>
        /// <param name="aoi">The aoi.</param>
        /// <param name="ldcType">Type of the LDC.</param>
        /// <returns>System.Double.</returns>
        private double GetRadiusForIMaxAccordingToHalfSphere(AoI aoi, LdcType ldcType)
        {
            // For full charts the radius is the distance from the centre down to the bottom of the
            // AoI.
            double rIMax = aoi.Extension.Height - aoi.Centre.Y;

            if (ldcType is not LdcType.DirectHalfSpace and not LdcType.IndirectHalfSpace)
            {
                return rIMax;
            }

            // Example with AoI height 600 and centre Y 300: dxy is floor(0.692 * 300) = 207 and
            // the radius is 300 + 207 = 507. The centre then moves to 93 for direct charts or to
            // 507 for indirect ones.
            int dxy = (int)Math.Floor(_halfSpaceCentreShift * aoi.Centre.Y);
            // This reduces to Centre.Y + dxy, computed from the centre before it is moved.
            rIMax = aoi.Extension.Height - (aoi.Extension.Height - (aoi.Centre.Y + dxy));
            if (ldcType == LdcType.DirectHalfSpace)
            {
                aoi.Centre.Y -= dxy;
            }
            else
            {
                aoi.Centre.Y += dxy;
            }

            return rIMax;
        }

        /// <summary>
        /// Gets the points for plane.
        /// </summary>
        /// <param name="cInDegree">The c in degree.</param>
        /// <param name="radiusForIMaxInPx">The radius for i max in px.</param>
        /// <returns>Point2D[].</returns>
        private Point2D[] GetPointsForPlane(double cInDegree, double radiusForIMaxInPx)
        {
            // The plane and its opposite plane give the right and left halves of the outline.
            double topAngle = cInDegree.CheckAngleRangeForC();
            double bottomAngle = (cInDegree + Std.C180Degree).CheckAngleRangeForC();
            // The loop index below is used directly as gamma in degrees; with SampleStep 1 this is
            // 180, so the halves cover gamma 0 to 180 and 0 to 179.
            double steps = Std.G180Degree / Std.SampleStep;
            // The outermost ring stays free: the scale maximum maps to the radius minus one
            // StepSize, e.g. 400 - 50 = 350 px.
            double usableRadius = radiusForIMaxInPx - StepSize;


            List<Point2D> positivePoints = new List<Point2D>();
            for (int i = 0; i < steps + 1; i++)
            {
                // The radius is intensity over the scale maximum, times the usable radius; 175 cd
                // on a 350 cd scale with 350 px gives 175 px.
                double r = Data.Calculations.GetIntensity(InterpolationType.Linear, topAngle, i) * IntensityFactor / MaxIntensity * usableRadius;
                double x = Math.Sin(((double)i).ToRadian()) * r;
                double y = Math.Cos(((double)i).ToRadian()) * r;
                if (steps > 90)
                {
                    positivePoints.Add(new Point2D((int)(AoI.Centre.X + x), (int)(AoI.Centre.Y + y)));
                }
                else
                {
                    positivePoints.Add(new Point2D((int)(AoI.Centre.X + x), (int)(AoI.Centre.Y - y)));
                }
            }

            List<Point2D> negativePoints = new List<Point2D>();
            // The opposite plane stops one index short, so only the first plane supplies a point
            // at gamma 180.
            for (int i = 0; i < steps; i++)
            {
                double r = Data.Calculations.GetIntensity(InterpolationType.Linear, bottomAngle, i) * IntensityFactor / MaxIntensity * usableRadius;
                double x = Math.Sin(((double)i).ToRadian()) * r;
                double y = Math.Cos(((double)i).ToRadian()) * r;
                if (steps > 90)
                {
                    negativePoints.Add(new Point2D((int)(AoI.Centre.X - x), (int)(AoI.Centre.Y + y)));
                }
                else
                {
                    negativePoints.Add(new Point2D((int)(AoI.Centre.X - x), (int)(AoI.Centre.Y - y)));
                }
            }
            // After reversing, the outline runs down the left half from gamma 179 to 0, then up
            // the right half from 0 to 180; each half has its own point at gamma 0.
            negativePoints.Reverse();
            return negativePoints.Concat(positivePoints).ToArray();
        }

        /// <summary>
        /// Gets the angles.
        /// </summary>
        /// <param name="angle">The angle.</param>
        /// <param name="rad">The rad.</param>
        /// <param name="horizontal">The horizontal.</param>
        /// <param name="vertical">The vertical.</param>
        /// <param name="pX">The p x.</param>
        /// <param name="pY">The p y.</param>
        private void GetAngles(double angle, double rad, double horizontal, double vertical, ref double pX, ref double pY)
        {
            // Both distances are signed. The smaller magnitude picks the line, and a negative
            // distance is negated so the label moves along the ray.
            double horizontalAbsVal = Math.Abs(horizontal);
            double verticalAbsValue = Math.Abs(vertical);
            // Example at 180°: vertical is -R and horizontal is very large, so this branch gives
            // (Centre.X, Centre.Y - R), on the top line.
            if (vertical < 0.0 && horizontalAbsVal > verticalAbsValue)
            {
                pX = AoI.Centre.X - (vertical * Math.Sin(rad));
                pY = AoI.Centre.Y - (vertical * Math.Cos(rad));
            }
            else if ((vertical > 0.0 || horizontal < 0.0) && horizontalAbsVal > verticalAbsValue)
            {
                // At 0° vertical is R, which gives (Centre.X, Centre.Y + R) on the bottom line.
                pX = AoI.Centre.X + (vertical * Math.Sin(rad));
                pY = AoI.Centre.Y + (vertical * Math.Cos(rad));
            }
            else if (horizontal > 0.0 && horizontalAbsVal < verticalAbsValue)
            {
                // At 90° horizontal is the horizontal distance L and vertical is very large, which
                // puts the label at Centre.X + L, level with the centre.
                pX = (horizontal * Math.Sin(rad)) + AoI.Centre.X;
                pY = (horizontal * Math.Cos(rad)) + AoI.Centre.Y;
            }
            else if (horizontal < 0.0 && horizontalAbsVal < verticalAbsValue)
            {
                // At 270° horizontal is -L, so the label lands at Centre.X - L.
                pX = AoI.Centre.X - (horizontal * Math.Sin(rad));
                pY = AoI.Centre.Y - (horizontal * Math.Cos(rad));
            }

            // If the two magnitudes are equal, no branch matches and pX and pY keep the caller's
            // values going into the border check.
            AdjustAnglePosition(rad, horizontal, vertical, ref pX, ref pY);
        }

        /// <summary>
        /// Adjusts the angle position.
        /// </summary>
        /// <param name="rad">The rad.</param>
        /// <param name="horizontal">The horizontal.</param>
        /// <param name="vertical">The vertical.</param>
        /// <param name="pX">The p x.</param>
        /// <param name="pY">The p y.</param>
        private void AdjustAnglePosition(double rad, double horizontal, double vertical, ref double pX, ref double pY)
        {
            // horizontal * sin(rad) equals the horizontal distance L, so a label too close to x =
            // 0 or to the AoI's right border is moved to Centre.X - L or Centre.X + L.
            if (pX < _distanceToHorizontalBorder)
            {
                pX = AoI.Centre.X - (horizontal * Math.Sin(rad));
            }
            else if (pX > AoI.RightBorderCorner.X - _distanceToHorizontalBorder)
            {
                pX = AoI.Centre.X + (horizontal * Math.Sin(rad));
            }

            // Likewise vertical * cos(rad) equals the vertical radius, so near y = 0 or the AoI's
            // lower border pY moves to Centre.Y minus or plus that radius.
            if (pY < _distanceToVerticalBorder)
            {
                pY = AoI.Centre.Y - (vertical * Math.Cos(rad));
            }
            else if (pY > AoI.RightBorderCorner.Y - _distanceToVerticalBorder)
            {
                pY = AoI.Centre.Y + (vertical * Math.Cos(rad));
            }
        }

        /// <summary>
        /// Gets the scale for coordsys.
        /// </summary>
        /// <param name="maxIntensity">The max intensity.</param>
        /// <param name="scaledMaxIntensity">The scaled max intensity.</param>
        /// <param name="radiusInPx">The radius in px.</param>
        /// <returns>System.Int32.</returns>
        private int GetScaleForCoordsys(double maxIntensity, ref double scaledMaxIntensity, ref double radiusInPx)
        {
            // A zero maximum gives 5 steps and leaves scaledMaxIntensity and radiusInPx as passed
            // in.
            if (maxIntensity.IsZero())
            {
                return 5;
            }

            Int32 index = 0;
            // The exponent brings the maximum into the range 10 to 100: 347 gives floor(2.54 - 1)
            // = 1 and a mantissa of 34.7.
            Int32 exponent = Convert.ToInt32(Math.Floor(Math.Log10(maxIntensity) - 1));
            double scaledMaxIntensityInCd;
            // Finds the first table value at or above the mantissa, so 34.7 stops at 35 (index
            // 12); the bound keeps the index inside the 21-entry tables.
            for (scaledMaxIntensityInCd = maxIntensity / Math.Pow(10, exponent); index < _maxIndex && _values[index] < scaledMaxIntensityInCd; index++);

            // The scale maximum is that table value at the original magnitude, 35 * 10 = 350 cd,
            // and _steps at the same index gives 7 rings.
            scaledMaxIntensity = _values[index] * Math.Pow(10, exponent);
            Int32 stepCount = _steps[index];
            Double radiusPerStep = radiusInPx / stepCount;
            Double halfAngleOfCircleRing = GetMaximumGAngleForPlaneConfiguration(Data.Calculations);
            // The pixel radius where the real maximum would sit, radiusInPx * maxIntensity /
            // scaledMaxIntensity, e.g. 400 * 347 / 350 ≈ 396.6 px.
            Double tmpVector = radiusPerStep * stepCount * maxIntensity / scaledMaxIntensity;
            Double computedAngle = Std.G90Degree - halfAngleOfCircleRing;
            // cos(90° - g) is sin(g), so this is the horizontal reach of the maximum at gamma g;
            // at 60° it is about 343.4 px.
            Double tmpHorizontal = tmpVector * Math.Cos(computedAngle.ToRadian());

            // If that reach passes Centre.X, the radius shrinks in proportion: with Centre.X at
            // 300, 400 becomes about 349.4 px, and the caller's rIMax changes through ref.
            if (tmpHorizontal > AoI.Centre.X && AoI.Centre.X > 0)
            {
                radiusInPx *= AoI.Centre.X / tmpHorizontal;
            }

            return stepCount;
        }

        /// <summary>
        /// Gets the maximum g angle for plane configuration.
        /// </summary>
        /// <param name="ld">The ld.</param>
        /// <returns>System.Double.</returns>
        private Double GetMaximumGAngleForPlaneConfiguration(ILightDistributionCalculator ld)
        {
            // Each plane adds its C angle and the opposite angle C + 180, so both drawn halves are
            // searched.
            Double[] cAngles = new double[PlanesToDraw.Count * 2];
            for (Int32 i = 0; i < PlanesToDraw.Count; i++)
            {
                // top and bottom planes all together
                cAngles[i] = PlanesToDraw[i].Angle;
                cAngles[i + PlanesToDraw.Count] = PlanesToDraw[i].Angle + Std.C180Degree;
            }

            return GetGAngleOfIMaxForHalfPlanes(ld, cAngles);
        }

        /// <summary>
        /// Gets the gangle of imax for half planes.
        /// </summary>
        /// <param name="ld">The ld.</param>
        /// <param name="cAngles">The c angles.</param>
        /// <returns>System.Double.</returns>
        private Double GetGAngleOfIMaxForHalfPlanes(ILightDistributionCalculator ld, Double[] cAngles)
        {
            Double iMax = 0;
            CgDirection imaxDir = new CgDirection();
            for (Int32 i = 0; i < cAngles.Length; i++)
            {
                CgDirection tmpDir;
                // The returned direction is used whatever the Try call reports, and the intensity
                // at that C and G is compared.
                ld.TryGetCgOfMaxIntensityForSpecificCAngle(cAngles[i], out tmpDir);
                Double tmpI = ld.GetIntensity(InterpolationType.Linear, cAngles[i], tmpDir.G);
                // The strict comparison keeps the first direction on ties; if no intensity is
                // above 0, the G of a default CgDirection is returned.
                if (tmpI > iMax)
                {
                    imaxDir = tmpDir;
                    iMax = tmpI;
                }
            }

            return imaxDir.G;
        }

        /// <summary>
        /// Draws the angles without collisions.
        /// </summary>
        /// <param name="texts">The texts.</param>
        private void DrawAnglesWithoutCollisions(Dictionary<double, IText> texts)
        {
            foreach (var pair in texts)
            {
                // The size is measured for the key formatted as an angle, e.g. 300°, even where
                // the label shows 60°.
                SKSize measuredTextSize = MeasureText(string.Format("{0:F0}°", pair.Key), Settings.FontName, Settings.FontSizeNormalInPt, FontType.Normal, FontWeight.Normal);

                // Keys within one step of 0° or 360° are drawn without a collision check.
                if (pair.Key < _settings.GammaStepSize || pair.Key >= Std.G360Degree - _settings.GammaStepSize)
                {
                    Canvas.Childrens.Add(pair.Value);
                    continue;
                }

                // From one step up to 90° and from 180° to 270°, each label is checked against the
                // label one step before it.
                if (pair.Key >= _settings.GammaStepSize && pair.Key < Std.G90Degree || pair.Key >= Std.G180Degree && pair.Key < Std.G270Degree)
                {
                    IText current = pair.Value;
                    // A missing neighbour, such as one hidden on a half-space chart, leaves
                    // nothing to collide with.
                    if (!texts.ContainsKey(pair.Key - _settings.GammaStepSize))
                    {
                        Canvas.Childrens.Add(current);
                    }
                    else
                    {
                        IText after = texts[pair.Key - _settings.GammaStepSize];
                        SKSize afterSize = MeasureText(string.Format("{0:F0}°", pair.Key - _settings.GammaStepSize), Settings.FontName, Settings.FontSizeNormalInPt, FontType.Normal, FontWeight.Normal);
                        // A label that overlaps its neighbour is left out, whether or not that
                        // neighbour is drawn.
                        if (!IsColliding(current, measuredTextSize, after, afterSize))
                        {
                            Canvas.Childrens.Add(current);
                        }
                    }
                    continue;
                }

                // From 90° to 180° and from 270° to the last step, each label is checked against
                // the label one step after it.
                if (pair.Key >= Std.G90Degree && pair.Key < Std.G180Degree || pair.Key >= Std.G270Degree && pair.Key < Std.G360Degree - _settings.GammaStepSize)
                {
                    IText current = pair.Value;
                    if (!texts.ContainsKey(pair.Key + _settings.GammaStepSize))
                    {
                        Canvas.Childrens.Add(current);
                    }
                    else
                    {
                        IText after = texts[pair.Key + _settings.GammaStepSize];
                        SKSize afterSize = MeasureText(string.Format("{0:F0}°", pair.Key + _settings.GammaStepSize), Settings.FontName, Settings.FontSizeNormalInPt, FontType.Normal, FontWeight.Normal);
                        if (!IsColliding(current, measuredTextSize, after, afterSize))
                        {
                            Canvas.Childrens.Add(current);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Determines whether [is colliding] [the specified current item].
        /// </summary>
        /// <param name="currentItem">The current item.</param>
        /// <param name="textSize">Size of the text.</param>
        /// <param name="otherItem">The other item.</param>
        /// <param name="otherTextSize">Size of the other text.</param>
        /// <returns><c>true</c> if [is colliding] [the specified current item]; otherwise, <c>false</c>.</returns>
        private bool IsColliding(IText currentItem, SKSize textSize, IText otherItem, SKSize otherTextSize)
        {
            // Each box is narrowed by two space widths, so a small overlap of the measured widths
            // does not count; the boxes start at each text's X and Y.
            SKSize marginSize = MeasureText(" ", Settings.FontName, Settings.FontSizeNormalInPt, FontType.Normal, FontWeight.Normal);
            BoundingBox2D current = new BoundingBox2D(currentItem.X, currentItem.Y, textSize.Width - (2 * marginSize.Width), textSize.Height);
            BoundingBox2D other = new BoundingBox2D(otherItem.X, otherItem.Y, otherTextSize.Width - (2 * marginSize.Width), otherTextSize.Height);
            return current.IsCollidingWith(other);
        }

        /// <summary>
        /// Determines whether [is bounding box colliding for intensity] [the specified LDC type].
        /// </summary>
        /// <param name="ldcType">Type of the LDC.</param>
        /// <param name="position">The position.</param>
        /// <param name="size">The size.</param>
        /// <returns><c>true</c> if [is bounding box colliding for intensity] [the specified LDC type]; otherwise, <c>false</c>.</returns>
        private bool IsBoundingBoxCollidingForIntensity(LdcType ldcType, Point2D position, SKSize size)
        {
            // get besides angles position
            SKSize angle360 = MeasureText("360°", Settings.FontName, Settings.FontSizeNormalInPt, FontType.Normal, FontWeight.Normal);
            // Positions of the 0° and 180° labels use the same 360° text size as DrawAngles. On a
            // half-space chart one of these angles is hidden, and its position stays (0, 0).
            double[] angle360Position = GetAnglePosition(ldcType, 0, angle360);
            double[] angle180Position = GetAnglePosition(ldcType, Std.G180Degree, angle360);

            // create bounding boxes
            BoundingBox2D intensityBBox = new BoundingBox2D(position.X - size.Width / 2.0, position.Y - size.Height / 2.0, size.Width, size.Height);
            // These boxes are centred on their positions, while the intensity box is centred on
            // its label point.
            BoundingBox2D angleZeroBBox = new BoundingBox2D(angle360Position[0] - angle360.Width / 2.0, angle360Position[1] - angle360.Height / 2.0, angle360.Width, angle360.Height);
            BoundingBox2D angle180BBox = new BoundingBox2D(angle180Position[0] - angle360.Width / 2.0, angle180Position[1] - angle360.Height / 2.0, angle360.Width, angle360.Height);

            return intensityBBox.IsCollidingWith(angleZeroBBox) || intensityBBox.IsCollidingWith(angle180BBox);
        }

        /// <summary>
        /// Gets the angle position.
        /// </summary>
        /// <param name="ldcType">Type of the LDC.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="collidingSize">Size of the colliding.</param>
        /// <returns>System.Double[].</returns>
        private double[] GetAnglePosition(LdcType ldcType, double angle, SKSize collidingSize)
        {
            // Reruns the border setup, which overwrites the distance fields with values for this
            // size.
            InitializeAngleCalculation(collidingSize);
            double[] position = new double[2];
            // The hidden-angle result is ignored here, and a hidden angle leaves the position at
            // (0, 0).
            GetAngleDrawingPosition(ldcType, ref angle, ref position[0], ref position[1]);
            return position;
        }

        /// <summary>
        /// Initializes the angle calculation.
        /// </summary>
        /// <param name="size">The size.</param>
        private void InitializeAngleCalculation(SKSize size)
        {
            // Margins come from the text size: one text height vertically and two thirds of the
            // text width horizontally.
            _distanceToVerticalBorder = size.Height;
            _distanceToHorizontalBorder = size.Width * 2 / 3.0;

            // Indirect and full charts use the space above the centre, direct charts the space
            // below it, each less the vertical margin.
            _radiusForIndirectHalfSpace = AoI.Centre.Y - _distanceToVerticalBorder;
            _radiusForBothHalfSpaces = AoI.Centre.Y - _distanceToVerticalBorder;
            _radiusForDirectHalfSpace = AoI.Extension.Height - AoI.Centre.Y - _distanceToVerticalBorder;

            // Example: a centre X of 300 and a 36 px wide label give a 24 px margin and a
            // horizontal distance of 276 px.
            _longestHorizontalDistance = AoI.Centre.X - _distanceToHorizontalBorder;
        }

        #endregion //methods
    }
}
