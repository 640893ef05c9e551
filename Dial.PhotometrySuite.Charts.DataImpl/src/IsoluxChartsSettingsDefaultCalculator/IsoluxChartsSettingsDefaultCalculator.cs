/*
 * Fills in default isolux chart settings from photometry data, changing only values that are still
 * unset (zero or NONE). CalculateDefaultSettingsValues first runs InitializeDefaultSettings, which
 * fills body shape, light centre height, luminaire position, scale lengths, grid counts and body
 * sizes in that order, because each later value is computed from earlier ones. Only when no
 * illuminance thresholds exist does it then build a calculation grid, place the luminaire
 * coordinate system with SetupLeoCoordSys, and sample illuminance along one grid row with
 * CalculateIlluminance to pick three distinct thresholds. Each threshold gets one plane
 * configuration entry.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Interface;
using System;

namespace Dial.PhotometrySuite.Charts.DataImpl.IsoluxChartsSettingsDefaultCalculator
{
    /// <summary>
    /// Provides methods for calculating default settings for Isolux chart rendering.
    /// </summary>
    public static class IsoluxChartsSettingsDefaultCalculator
    {
        /// <summary>
        /// Calculates and sets default rendering values for an Isolux chart based on the input settings and photometry data.
        /// </summary>
        /// <param name="data">
        /// The photometry data containing luminaire characteristics such as width and length.
        /// </param>
        /// <param name="settings">
        /// The Isolux chart settings object to be initialized and updated with default values.
        /// </param>
        public static void CalculateDefaultSettingsValues(IPhotometryData data, IIsoluxChartSettings settings)
        {
            // This must run first, because the threshold search reads XLength, YLength, XCount,
            // YCount, LumPosition and LightCenterHeight from the settings.
            InitializeDefaultSettings(settings, data);
            
            // Thresholds already present are kept unchanged, and in that case no plane
            // configuration entries are added either.
            if (settings.IlluminanceThresholdValues.Count == 0)
            {
                CreateDefaultThresholdValues(settings, data);
            }
        }

        /// <summary>
        /// Methode zum Setzen der Standardeinstellungen
        /// </summary>
        private static void InitializeDefaultSettings(IIsoluxChartSettings settings, IPhotometryData data)
        {
            // Both sizes are divided by 1000; GetBodyShape's doc treats the result as meters.
            var lcsWidth = data.LeoWidth / 1000d;
            var lcsLength = data.LeoLength / 1000d;

            if (settings.BodyShape==BodyShape.NONE)
            {
                // A positive width gives Ellipse; zero or a negative width gives Rectangle.
                settings.BodyShape = GetBodyShape(lcsWidth);
            }

            // A height of zero counts as unset and is replaced.
            if (settings.LightCenterHeight.IsZero())
            {
                settings.LightCenterHeight = GetLightCentreHeight(lcsLength, lcsWidth, data);
            }

            if (settings.LumPosition == LumPosition.NONE)
            {
                settings.LumPosition = LumPosition.Center;
            }



            // If either length is zero, both are overwritten, even one that was already set. The
            // computation uses the light centre height filled in above.
            if (settings.XLength.IsZero() || settings.YLength.IsZero())
            {
                GetXAndYLength(settings.LightCenterHeight, out var x, out var y, data);
                settings.XLength = x;
                settings.YLength = y;
            }

            // The counts come from XLength alone, so YLength does not affect them, and both counts
            // are overwritten if either is zero.
            if (settings.XCount == 0 || settings.YCount == 0)
            {
                GetXAndYCount(settings.XLength, out var x, out var y);
                settings.XCount = x;
                settings.YCount = y;
            }

            // For Rectangle only XLengthBody is filled; YLengthBody is left as it is. The divisor
            // is 10000, so a LuminaireLength of 600 gives 0.06.
            if (settings.BodyShape == BodyShape.Rectangle && settings.XLengthBody == 0.0)
            {
                settings.XLengthBody = data.LuminaireLength / 10000d;
            }
            else if (settings.BodyShape == BodyShape.Ellipse)
            {
                if (settings.XLengthBody == 0.0)
                {
                    settings.XLengthBody = data.LuminaireLength / 10000d;
                }

                if (settings.YLengthBody == 0.0)
                {
                    settings.YLengthBody = data.LuminaireWidth / 10000d;
                }
            }


        }

        /// <summary>
        /// Returns the body shape of the luminaire
        /// </summary>
        /// <param name="leoWidth">Leo width in meter</param>
        /// <returns>Body shape of the luminaire</returns>
        private static BodyShape GetBodyShape(double leoWidth)
        {
            // For example, a width of 0.3 gives Ellipse, and 0.0 gives Rectangle.
            return leoWidth>0
                ? BodyShape.Ellipse
                : BodyShape.Rectangle;
        }

        /// <summary>
        /// Returns the light centre height for the isolux calculation
        /// </summary>
        /// <param name="leoLength">Leo length</param>
        /// <param name="leoWidth">Leo width</param>
        /// <returns>Light centre height</returns>
        private static double GetLightCentreHeight(double leoLength, double leoWidth,IPhotometryData data)
        {
            // With a width, the result is ten times the diagonal, rounded to one decimal: width
            // 0.3 and length 0.4 give 5.0. Without a width, it is ten times the length, rounded to
            // two decimals: a LeoLength of 250 gives 2.5.
            var height = leoWidth > 0
                ? Math.Round(Math.Sqrt(leoWidth* leoWidth + leoLength* leoLength) * 10d, 1)
                : Math.Round(data.LeoLength / 1000d * 10d, 2);

            // If the rounded height is zero, 4 is used instead.
            return height.IsZero() ? 4 : height;
        }

        /// <summary>
        /// Sets the default X-Scale length and Y-Scale length
        /// </summary>
        /// <param name="lightCenterHeight">Light center height value</param>
        /// <param name="data">Photometry data</param>
        /// <param name="xLength">X-Scale length</param>
        /// <param name="yLength">Y-Scale length</param>
        private static void GetXAndYLength(double lightCenterHeight, out double xLength, out double yLength, IPhotometryData data)
        {
            // The beam angle is taken in the C plane that holds the maximum intensity. The Try
            // result is not checked, so whatever the out value holds is used.
            var cgOfMaxIntensity = data.Calculations.GetCgOfMaxIntensity();
            data.Calculations.TryGetBeamAngleForCPlane(cgOfMaxIntensity.C, out var beamAngle, LdcType.CDC);

            // Half of 180 degrees would put tan at 90 degrees, which has no finite value, so 45 is
            // used instead.
            if (beamAngle.Equals(180))
                beamAngle = 45;

            // The length is the tangent of half the beam angle times the height: 60 degrees at
            // height 5 gives tan 30 × 5 ≈ 2.89. The next steps widen it to the larger luminaire
            // dimension divided by 100 if it is smaller, then round values of 1 or more to whole
            // numbers, so 2.89 becomes 3.
            xLength = Math.Abs(Math.Tan(beamAngle.ToRadian() / 2)) * lightCenterHeight;
            //Die Leuchte ist größer als das Rasterfeld -> X & Y- Skala anpassen
            if (xLength < data.LuminaireLength / 100d || xLength < data.LuminaireWidth / 100d)
                xLength = data.LuminaireLength > data.LuminaireWidth
                    ? data.LuminaireLength / 100d
                    : data.LuminaireWidth / 100d;
            //wenn size >1 dann auf volle 1 dargestellt, wenn <1 dann bleibt dargestellt
            xLength = xLength >= 1 ? Math.Round(xLength, 0) : xLength;

            // The Y scale always copies X, so the default area is square.
            yLength = xLength;
        }

        /// <summary>
        /// Sets the default X- and Y-Grid counts
        /// </summary>
        /// <param name="xLength">X-Scale length</param>
        /// <param name="xCount">X-Grid count</param>
        /// <param name="yCount">Y-Grid count</param>
        private static void GetXAndYCount(double xLength, out int xCount, out int yCount)
        {
            // This gives ten grid points per unit plus one, with at least 41: xLength 3 gives 31,
            // which is raised to 41, and xLength 5 gives 51. Convert.ToInt32 rounds halves to
            // even.
            xCount = Convert.ToInt32(xLength * 10 + 1);
            xCount = xCount > 40 ? xCount : 41;

            // YCount copies XCount, so the grid is square in points as well.
            yCount = xCount;
        }


        private static void CreateDefaultThresholdValues(IIsoluxChartSettings settings, IPhotometryData data)
        {
            // Intensities from the distribution are multiplied by this factor in
            // CalculateIlluminance.
            ILightDistributionCalculator lightDistribution = data.Calculations;
            double intensityFactor = lightDistribution.GetIntensityFactor();

            // Later indexing treats grid.Points as rows of XCount points, with index = row ×
            // XCount + column.
            ICalculationGrid grid = Core.Module.CreateCalculationGrid(settings.XLength, settings.YLength, settings.XCount, settings.YCount);

            // Setup lcs
            var leoCoordSys = CoordSys3D.Default;
            // The factors relate the scale width and height to the X and Y lengths.
            // SetupLeoCoordSys uses them to turn fixed corner offsets into grid lengths; the
            // Default value assigned before is replaced.
            var myCoordSys = new Point2D(settings.LeftScaleWidth, settings.TopScaleHeight);
            var factorX = myCoordSys.X / settings.XLength;
            var factorY = myCoordSys.Y / settings.YLength;
            leoCoordSys = SetupLeoCoordSys(settings, factorX, factorY);

            // All three threshold paths use this width.
            int lineWidth = 1;

            // Start Pointer
            var pointer = settings.YCount % 2 == 1
                ? (settings.YCount - 1) / 2 + 1
                : settings.YCount / 2;
            // This points to the first point of a middle row: YCount 41 gives 21 × 41 = 861, and
            // YCount 40 gives 20 × 40 = 800.
            pointer *= settings.XCount;

            // This is about a quarter of the row in points: 41 and 40 both give 10.
            var deltaXHelper = settings.XCount % 2 == 1
                ? (settings.XCount - 1) / 4
                : settings.XCount / 4;

            // The two samples sit at about one quarter and three quarters of the row.
            var iLuminance = CalculateIlluminance(pointer, deltaXHelper, settings, data, grid, leoCoordSys, lightDistribution, intensityFactor);

            var intensity3deltaX = CalculateIlluminance(pointer, 3 * deltaXHelper, settings, data, grid, leoCoordSys, lightDistribution, intensityFactor);

            if (iLuminance.Equals(0.0) && intensity3deltaX.Equals(0.0))
            {
                // If both samples are zero, it steps right from the quarter point. The bound is
                // XLength / 2, measured in length, not points, so XLength 3 tries i = 0 and 1
                // only.
                for (var i = 0; i < settings.XLength / 2; i++)
                {
                    iLuminance = CalculateIlluminance(pointer, deltaXHelper + i, settings, data, grid, leoCoordSys, lightDistribution, intensityFactor);
                    if (!iLuminance.Equals(0.0))
                        break;
                }
            }
            else if (iLuminance < intensity3deltaX)
            {
                iLuminance = intensity3deltaX;
                // Moving the pointer by 2 × deltaXHelper makes the later offsets measure from the
                // three-quarter point.
                pointer += 2 * deltaXHelper;
            }

            // The first threshold is stored even if the scan above found only zero.
            settings.IlluminanceThresholdValues.Add(iLuminance);

            // This is half of deltaXHelper, rounded down: 10 and 11 both give 5.
            var halfDeltaX = deltaXHelper % 2 == 1
                ? (deltaXHelper - 1) / 2
                : deltaXHelper / 2;

            // Noch immer keine Intensität gefunden
            iLuminance = CalculateIlluminance(pointer, halfDeltaX, settings, data, grid, leoCoordSys, lightDistribution, intensityFactor);

            // If the sample is zero or equals the first threshold, it scans right to XCount − 1.
            // If nothing distinct turns up, the last sampled value is stored anyway.
            if (iLuminance.Equals(0.0) || iLuminance.Equals(settings.IlluminanceThresholdValues[0]))
            {
                halfDeltaX++;
                for (var i = halfDeltaX; i < settings.XCount; i++)
                {
                    iLuminance = CalculateIlluminance(pointer, i, settings, data, grid, leoCoordSys, lightDistribution, intensityFactor);
                    if (!iLuminance.Equals(0.0) && !iLuminance.Equals(settings.IlluminanceThresholdValues[0]))
                        break;
                }
            }

            settings.IlluminanceThresholdValues.Add(iLuminance);

            // This resets the offset that the forward scan may have increased, so the third sample
            // is taken at 1.5 × deltaXHelper, for example 15 for 41 points.
            halfDeltaX = deltaXHelper % 2 == 1
                ? (deltaXHelper - 1) / 2
                : deltaXHelper / 2;

            // Noch immer keine Intensität gefunden
            iLuminance = CalculateIlluminance(pointer, deltaXHelper + halfDeltaX, settings, data, grid, leoCoordSys, lightDistribution, intensityFactor);

            // If that value is zero or repeats either earlier threshold, it scans left from
            // halfDeltaX − 1 down to offset 1.
            if (iLuminance.Equals(0.0) || iLuminance.Equals(settings.IlluminanceThresholdValues[0]) || iLuminance.Equals(settings.IlluminanceThresholdValues[1]) )
            {
                halfDeltaX--;
                for (var i = halfDeltaX; i > 0; i--)
                {
                    iLuminance = CalculateIlluminance(pointer, i, settings, data, grid, leoCoordSys, lightDistribution, intensityFactor);
                    if (!iLuminance.Equals(0.0) && !iLuminance.Equals(settings.IlluminanceThresholdValues[0]) && !iLuminance.Equals(settings.IlluminanceThresholdValues[1]))
                        break;
                }
            }

            settings.IlluminanceThresholdValues.Add(iLuminance);
            // The three thresholds map in order to black, blue and red lines, all with a 1:1 dash.
            settings.PlaneConfiguration.Add(new PathSettings(settings.IlluminanceThresholdValues[0], lineWidth, LandenoColors.Black, LandenoColors.Transparent, new DashStyle(1, 1), LineType.NONE));
            settings.PlaneConfiguration.Add(new PathSettings(settings.IlluminanceThresholdValues[1], lineWidth, LandenoColors.Blue, LandenoColors.Transparent, new DashStyle(1, 1), LineType.NONE));
            settings.PlaneConfiguration.Add(new PathSettings(settings.IlluminanceThresholdValues[2], lineWidth, LandenoColors.Red, LandenoColors.Transparent, new DashStyle(1, 1), LineType.NONE));
        }

        private static CoordSys3D SetupLeoCoordSys(IIsoluxChartSettings settings, double xFactor, double yFactor)
        {
            // A position not listed below leaves the origin at zero, including height; NONE does
            // not reach this through CalculateDefaultSettingsValues, which replaces it with
            // Center.
            var origin = Vector3D.Zero;

            switch (settings.LumPosition)
            {
                case LumPosition.Center:
                    origin.X = settings.XLength / 2;
                    origin.Y = settings.YLength / 2;
                    origin.Z = settings.LightCenterHeight;
                    break;

                case LumPosition.LeftUpperCorner:
                    origin.X = settings.XLength / 2;
                    // 1 / yFactor turns one unit of scale height into grid length: TopScaleHeight
                    // 50 and YLength 5 give a factor of 10, so the offset is 0.1.
                    origin.Y = settings.YLength - 1 / yFactor;
                    origin.Z = settings.LightCenterHeight;
                    break;

                case LumPosition.LeftLowerCorner:
                    origin.X = settings.XLength / 2;
                    origin.Y = 2 / yFactor;
                    origin.Z = settings.LightCenterHeight;
                    break;

                case LumPosition.RightLowerCorner:
                    origin.X = 2 / xFactor;
                    origin.Y = settings.YLength / 2;
                    origin.Z = settings.LightCenterHeight;
                    break;

                case LumPosition.RightUpperCorner:
                    origin.X = settings.XLength - 2 / xFactor;
                    origin.Y = settings.YLength / 2;
                    origin.Z = settings.LightCenterHeight;
                    break;
            }

            // Every luminaire position uses the same axes; only the origin changes.
            var rotation = new Vector3D(-90.0, 1.0, 0.0);
            var yAxis = new Vector3D(0.0, 0.0, -1.0);
            return new CoordSys3D(origin, rotation, rotation % yAxis, yAxis);

        }

        private static double CalculateIlluminance(int pointer, int delta, IIsoluxChartSettings settings, IPhotometryData data, ICalculationGrid grid, CoordSys3D leoCoordSys, ILightDistributionCalculator lightDistribution, double intensityFactor)
        {
            // The vector points from the sampled grid point to the luminaire origin; its length is
            // the distance used for the falloff.
            var leoToGridDistance = leoCoordSys.Origin - grid.Points[pointer + delta];
            var distToLum = leoToGridDistance.GetLength();
            var normalizedLeoToGridDirection = Vector3D.Normalize(leoToGridDistance);
            var distCorrection = normalizedLeoToGridDirection * Vector3D.ZAxis / normalizedLeoToGridDirection.GetLength();
            // Dividing by the squared distance applies the inverse-square law to the looked-up
            // intensity.
            var calculatedIntensity = CalculateIntensityValue(normalizedLeoToGridDirection, lightDistribution, leoCoordSys) * intensityFactor * distCorrection / (distToLum * distToLum);
            // The value is rounded to one decimal, so very small values become exactly 0.0. The
            // threshold search compares these rounded values with exact equality.
            return Math.Round(calculatedIntensity, 1);
        }

        private static double CalculateIntensityValue(Vector3D normalizedDirection, ILightDistributionCalculator calc, CoordSys3D leoCoordSys, bool considerRotation = true)
        {
            // Every call in this class uses the default considerRotation, so the direction is
            // always turned into the luminaire coordinate system.
            var myIntVec = normalizedDirection;

            if (considerRotation)
            {
                myIntVec = leoCoordSys.TransformIntoMyCoordSys(normalizedDirection);
            }

            // Phi
            var phiAngle = Math.Atan2(myIntVec.Y, myIntVec.X);

            // If y<0
            if (myIntVec.Y < 0)
            {
                // Atan2 returns values in (−π, π], so a single 2π step makes phi non-negative:
                // −π/2 becomes 3π/2.
                for (; phiAngle < 0; phiAngle += 2 * Math.PI)
                {
                    // rausfinden wie oft der Wert dazu addiert werden muss bis er positiv ist
                }
            }

            // Acos has no result outside [−1, 1], so Z is limited first.
            if (myIntVec.Z < -1 || myIntVec.Z > 1)
            {
                ClampZ(ref myIntVec);
            }

            // Z = −1 gives theta 0 and Z = 1 gives 180 degrees, so theta is measured from the
            // downward axis.
            var thetaAngle = Math.Acos(-myIntVec.Z);


            // Both angles are converted to degrees before the linear lookup.
            return calc.GetIntensity(InterpolationType.Linear, phiAngle.ToDegree(), thetaAngle.ToDegree(), false);

        }

        /// <summary>
        /// Callers must only pass a Z outside [−1, 1]; above 1 becomes 1 and below −1 becomes −1.
        /// </summary>
        private static void ClampZ(ref Vector3D v)
        {
            if (v.Z > 1) { v.Z = 1; }

            if (v.Z < 1) { v.Z = -1; }
        }
    }
}
