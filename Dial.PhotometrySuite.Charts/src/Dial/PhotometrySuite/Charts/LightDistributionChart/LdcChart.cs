/*
 * Base for light distribution charts: builds the common legend, header, plane list and layer
 * sequence, and leaves curves, intensity labels and angle labels to subclasses. The constructor
 * fixes the intensity scale, the LDC type and three legend text styles. Create then runs a fixed
 * sequence: canvas set-up, plane selection with the maximum intensity, coordinate system sized by
 * the legend height, and finally each configured layer in the order the settings list them.
 * PlanesToDraw and MaxIntensity are filled during that sequence, so the drawing steps that follow
 * read the final plane list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;
using static Dial.PhotometrySuite.Charts.DataInterface.LayerType;
using Point2D = Dial.PhotometrySuite.Gfx.Interface.Point2D;

namespace Dial.PhotometrySuite.Charts.LightDistributionChart
{
    /// <summary>
    /// Subclasses supply the concrete geometry through DrawCurves, DrawIntensities and DrawAngles,
    /// and may reserve extra legend height through GetYSpaceForLegend.
    /// </summary>
    internal abstract class LdcChart : PhotometryChart
    {
        private readonly ILdcSettings _settings;

        private readonly TextStyle _legendNormalStyle;
        private readonly TextStyle _legendLeftHugeStyle;
        private readonly TextStyle _legendRightHugeStyle;

        protected double IntensityFactor { get; } = 1.0;

        protected List<PathSettings> PlanesToDraw { get; } = new List<PathSettings>();

        protected LdcChart(IPhotometryData data, ILdcSettings settings) : base(data, settings)
        {
            _settings = settings;

            if (!_settings.OtherFlux.Equals(0.0) && data.IsAbsolutePhotometry && !data.Calculations.IntegratedFluxes.Sum.Equals(0.0))
            {
                // Scales intensities so the curves match OtherFlux instead of the measured flux,
                // e.g. OtherFlux 3000 lm over an integrated sum of 1500 lm gives 2.0. This applies
                // only with absolute photometry, a nonzero OtherFlux and a nonzero measured flux;
                // otherwise the factor stays 1.0.
                IntensityFactor = settings.OtherFlux / data.Calculations.IntegratedFluxes.Sum;
            }

            _legendLeftHugeStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeHugeInPt,
                Background = StdTransparent,
                FontColor = StdFontColor,
                FontWeight = FontWeight.Normal,
                BoxOrigin = BoxOrigin.NorthWest,
                TextAlignment = TextAlignment.Left
            };

            // The right-aligned and normal styles start from the left huge style and then override
            // some fields. TextStyle is a value type, so those overrides don't reach
            // _legendLeftHugeStyle.
            _legendRightHugeStyle = _legendLeftHugeStyle;
            _legendRightHugeStyle.BoxOrigin = BoxOrigin.NorthEast;
            _legendRightHugeStyle.TextAlignment = TextAlignment.Right;

            _legendNormalStyle = _legendLeftHugeStyle;
            _legendNormalStyle.FontSize = _settings.FontSizeNormalInPt;

            // An explicit LdcType in the settings wins; LdcType.None falls back to the type stored
            // with the integrated fluxes.
            LdcType = settings.LdcType != LdcType.None ? settings.LdcType : data.Calculations.IntegratedFluxes.LdcType;
        }

        protected LdcType LdcType { get; }

        protected double StepSize { get; set; }

        protected double StepCount { get; set; }

        protected double MaxIntensity { get; set; }

        protected abstract void DrawCurves();

        protected abstract void DrawIntensities(LdcType ldcType);

        protected abstract void DrawAngles(Point2D p, LdcType ldcType);

        protected virtual int GetYSpaceForLegend()
        {
            // No extra vertical space by default, so the legend starts directly below the area of
            // interest.
            return 0;
        }

        protected override void DrawLegend()
        {
            // Background-Fill.
            Canvas.Childrens.Add(Gfx.Rectangle(0, AoI.Extension.Height + GetYSpaceForLegend(), AoI.Extension.Width, CanvasHeight - AoI.Extension.Height + FrameDistance, BackgroundBrush));

            if (_settings.ShowIntensities)
            {
                // Intensity labels and the header are drawn even when ShowLegend is off; only
                // unit, output ratio and plane legend depend on it.
                DrawIntensities(LdcType);
            }

            if (_settings.UseArticleNumberInHeader || !String.IsNullOrEmpty(_settings.UserDefinedHeader))
            {
                DrawHeaderContent(new Point2D(FrameDistance, FrameDistance));
            }

            if (!_settings.ShowLegend)
            {
                return;
            }

            var p = new Point2D(0, AoI.Extension.Height + FrameDistance + GetYSpaceForLegend());
            if (_settings.ShowValueUnit)
            {
                DrawUnit(p);
            }

            if (_settings.ShowEfficiency)
            {
                DrawOutputRatio(p);
            }

            if (_settings.ShowPlanesLegend)
            {
                DrawPlaneLegend(p);
            }
        }

        public override object Create(GfxFormat gfxFormat)
        {
            // The order matters: SetupPlanesToDraw must fill PlanesToDraw and MaxIntensity before
            // the coordinate system is sized and the layers are rendered, because DrawPlaneLegend
            // reads PlanesToDraw.
            base.Create(gfxFormat);

            InitializeCanvas();

            SetupPlanesToDraw();

            GetCoordinateSystem(GetLegendHeight());

            RenderLayerOrder();

            return Canvas.Transform();
        }

        private void RenderLayerOrder()
        {
            // Exactly five entries are required, but their values aren't checked, so a repeated
            // layer runs its drawing twice and a missing one is not drawn.
            if (_settings.Layerorder == null || _settings.Layerorder.Count != 5)
            {
                throw new ArgumentException("Layerorder must contain 5 layers!");
            }

            // Layers are added to the canvas in list order; an unknown LayerType value matches no
            // case and is skipped.
            foreach (LayerType layer in _settings.Layerorder)
            {
                switch (layer)
                {
                    case CoordinateSystem:
                        DrawCoordinateSystem();
                        break;

                    case Angles:
                        if (_settings.ShowAngles)
                        {
                            DrawAngles(new Point2D(), LdcType);
                        }

                        break;

                    case Curve:
                        DrawCurves();
                        break;

                    case Legend:
                        DrawLegend();
                        break;

                    case Frame:
                        DrawFrame();
                        break;
                }
            }
        }

        private void DrawUnit(Point2D p)
        {
            p.X += FrameDistance;
            p.Y += HalfLineSpacing;

            // Half the inner width, e.g. width 400 with FrameDistance 10 gives (400 - 20) / 2 =
            // 190.
            int boxWidth = (AoI.Extension.Width - (2 * FrameDistance)) / 2;

            // The unit depends on whether the first LEO has absolute photometry; relative data are
            // given per kilolumen.
            if (Data.ReadModel.Leos[0].Photometry.IsAbsolutePhotometry)
            {
                Canvas.Childrens.Add(Gfx.Text("cd", p.X, p.Y, boxWidth, _legendLeftHugeStyle));
            }
            else
            {
                Canvas.Childrens.Add(Gfx.Text("cd/klm", p.X, p.Y, boxWidth, _legendLeftHugeStyle));
            }
        }

        private void DrawHeaderContent(Point2D p)
        {
            // style is a copy of the normal legend style, so changing its size and origin leaves
            // _legendNormalStyle untouched; SouthWest is ORed into the inherited NorthWest origin.
            TextStyle style = _legendNormalStyle;
            style.FontSize = _settings.FontSizeProductDescriptionInPt;
            style.BoxOrigin |= BoxOrigin.SouthWest;

            double rectWidth = AoI.Extension.Width - (2 * _settings.FrameWidth);
            // The band is one line of the product description font converted to pixels, plus half
            // a line spacing above and below.
            int rectHeight = Canvas.PtToPx(_settings.FontSizeProductDescriptionInPt) + 2 * HalfLineSpacing;

            // Zero-width transparent stroke with a white fill at alpha 192 of 255, a semi-opaque
            // backing behind the header text.
            IStrokeAndFillStyle fillStyle = Gfx.StrokeAndFillStyle(0, SKColors.Transparent, new SKColor(SKColors.White.Red, SKColors.White.Green, SKColors.White.Blue, 192));
            IRectangle bgRect = Gfx.Rectangle(_settings.FrameWidth, _settings.FrameWidth, rectWidth, rectHeight, fillStyle);

            bool hasHeader = !string.IsNullOrEmpty(_settings.UserDefinedHeader);

            if (hasHeader)
            {
                Canvas.Childrens.Add(bgRect);
                Canvas.Childrens.Add(Gfx.Text(_settings.UserDefinedHeader, FrameDistance, 0, rectWidth, style));
            }

            // The article number takes the first band only when no user header is set.
            if (!hasHeader && _settings.UseArticleNumberInHeader)
            {
                Canvas.Childrens.Add(bgRect);
                Canvas.Childrens.Add(Gfx.Text(Data.ArticleNumber, FrameDistance, 0, rectWidth, style));
            }

            // With both header and article number, a second band sits directly below the first,
            // shifted up by one pixel so the two overlap and no gap shows.
            if (hasHeader && _settings.UseArticleNumberInHeader)
            {
                IRectangle articleNrRect = Gfx.Rectangle(_settings.FrameWidth, _settings.FrameWidth + rectHeight - 1, rectWidth, rectHeight, fillStyle);

                Canvas.Childrens.Add(articleNrRect);
                Canvas.Childrens.Add(Gfx.Text(Data.ArticleNumber, FrameDistance, rectHeight - 1, rectWidth, style));
            }
        }

        private void DrawOutputRatio(Point2D p)
        {
            int boxWidth = (AoI.Extension.Width - (2 * FrameDistance)) / 2;

            // Anchored at the right inner edge, matching the NorthEast origin and right alignment
            // of _legendRightHugeStyle.
            p.X = AoI.Extension.Width - FrameDistance;

            double flux = Data.Calculations.IntegratedFluxes.Sum;

            // A nonzero OtherFlux replaces the integrated flux, consistent with the scaling in the
            // constructor.
            if (!_settings.OtherFlux.Equals(0.0))
            {
                flux = _settings.OtherFlux;
            }

            // Absolute photometry shows whole lumens, e.g. 1499.6 becomes "1500 lm"; otherwise the
            // light output ratio is shown as a whole percentage.
            Canvas.Childrens.Add(Data.ReadModel.Leos[0].Photometry.IsAbsolutePhotometry
                ? Gfx.Text($"{flux:F0} lm", p.X, p.Y, boxWidth, _legendRightHugeStyle)
                : Gfx.Text($"η = {Data.ReadModel.LightOutputRatio:P0}", p.X, p.Y, boxWidth, _legendRightHugeStyle));
        }

        private void DrawPlaneLegend(Point2D p)
        {
            p.X = FrameDistance;

            // When the unit or output ratio line is shown, the plane entries start below it by two
            // FrameDistance plus one normal font height.
            if (_settings.ShowEfficiency || _settings.ShowValueUnit)
            {
                p.Y += FrameDistance + FrameDistance + Canvas.PtToPx(_settings.FontSizeNormalInPt);
            }

            const double xSpaceBetweenRelativeBoxWidth = 0.05;
            // Length of the line sample, 5 % of the chart width, e.g. 600 px gives 30 px.
            int button2StringDistance = (int) (AoI.Extension.Width * xSpaceBetweenRelativeBoxWidth);

            int boxWidth = Canvas.PtToPx(_settings.FontSizeNormalInPt) * 8;
            PathSettings[] planes = PlanesToDraw.ToArray();
            for (int i = 0; i < planes.Length; i++)
            {
                IStrokeStyle strokeStyle;
                if (planes[i].LineType == LineType.Dashed)
                {
                    IDashArray dashStyle = Gfx.DashArray(planes[i].DashStyle.Solid, PlanesToDraw[i].DashStyle.Gap);
                    strokeStyle = Gfx.StrokeStyle(planes[i].Width, planes[i].PathColor, dashStyle);
                }
                else
                {
                    strokeStyle = Gfx.StrokeStyle(planes[i].Width, planes[i].PathColor);
                }

                Canvas.Childrens.Add(Gfx.Line(p.X, p.Y, p.X + button2StringDistance, p.Y, strokeStyle));

                p.X += button2StringDistance + FrameDistance;

                // Each entry names the plane and its opposite half-plane, e.g. angle 90 gives
                // C90/C270, each value first passed through CheckAngleRangeForC.
                Canvas.Childrens.Add(Gfx.Text($"C{planes[i].Angle.CheckAngleRangeForC():F0}/C{(planes[i].Angle + 180.0).CheckAngleRangeForC():F0}", p.X, p.Y, boxWidth, _legendNormalStyle));

                p.X = FrameDistance;
                // Entries stack downward, one normal font height plus half a line spacing each.
                p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);
            }
        }

        private void SetupPlanesToDraw()
        {
            ILdcSettings s = _settings;
            // Null or empty plane configuration is rejected before any plane is drawn.
            if (s.PlaneConfiguration == null || !s.PlaneConfiguration.Any())
            {
                throw new ArgumentException("No planes are configured. Configuration is not valid!");
            }

            PlanesToDraw.Clear();

            foreach (PathSettings p in s.PlaneConfiguration)
            {
                PlanesToDraw.Add(p);
            }

            if (s.ShowPlaneIMax)
            {
                AddPlaneForIMax(s);
            }

            // iMax covers the configured planes and, if ShowPlaneIMax is set, the plane of maximum
            // intensity too. When all of those give zero, the plane of maximum intensity is added
            // anyway so the chart shows the direction that the global maximum came from.
            if (!GetIMaxForConfiguredPlanes(PlanesToDraw.ToArray(), out double iMax))
            {
                if (!s.ShowPlaneIMax)
                {
                    AddPlaneForIMax(s);
                }
            }

            // A zero maximum would leave the scale without a range; with the flag set, the default
            // maximum is used so an empty chart can still be drawn.
            if (_settings.DoCreateEmptyChartWhenLuminaireFluxIsZero && iMax.IsZero())
            {
                MaxIntensity = Std.DefaultMaxIntensity;
            }
            else
            {
                MaxIntensity = iMax;
            }
        }

        private void AddPlaneForIMax(ILdcSettings s)
        {
            // The plane goes through the C angle of the overall intensity maximum and is drawn
            // orange over a faint yellow with a 16/16 dash.
            double cAngleOfMaxIntensity = Data.Calculations.GetCgOfMaxIntensity().C;
            var plane = new PathSettings(cAngleOfMaxIntensity, s.CoordSysWidth, SKColors.Orange, SKColors.Yellow.WithAlpha(32), new DashStyle(16, 16));
            PlanesToDraw.Add(plane);
        }

        private bool GetIMaxForConfiguredPlanes(PathSettings[] planes, out double iMax)
        {
            iMax = 0;
            for (int i = 0; i < planes.Length; i++)
            {
                // Each plane is checked on both halves, e.g. a plane at C0 also reads C180. The
                // Try result is ignored, so whatever value comes back is still compared.
                Data.Calculations.TryGetMaxIntensityForSpecificCAngle(planes[i].Angle, out double value);

                if (value > iMax)
                {
                    iMax = value;
                }

                Data.Calculations.TryGetMaxIntensityForSpecificCAngle(planes[i].Angle + Std.C180Degree, out value);
                if (value > iMax)
                {
                    iMax = value;
                }
            }

            // A zero result falls back to the overall maximum intensity and returns false so the
            // caller can add the maximum plane.
            if (iMax.Equals(0.0))
            {
                iMax = Data.Calculations.GetMaxIntensity();
                return false;
            }

            return true;
        }
    }
}
