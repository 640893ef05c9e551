using System;
using System.Linq;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Core.BaseFormat
{
    /// <summary>
    /// A light distribution that can be turned about the vertical (Z) axis.
    /// </summary>
    public interface IChangeableLightDistribution
    {
        /// <summary>
        /// Turns the distribution by the angle in degrees: what was seen at C is then seen at C + angle.
        /// </summary>
        void RotateZAxisBy(double angle);
    }

    /// <summary>
    /// Angles, intensities and flux of one light emitting object with the calculations on them.
    /// </summary>
    internal class LightDistribution : ILightDistribution, IPhotometry, ILightDistributionCalculator, ILightDistributionImportExport, IChangeableLightDistribution
    {
        public LightDistribution(double[] cAngles, double[] gAngles, double[] intensities, LdtSymmetry symmetry, double flux, bool isAbsolute, int addedGAngles = 0)
        {
            CAngles = cAngles;
            GAngles = gAngles;
            IValues = intensities;
            LdtSymmetry = symmetry;
            TotalFlux = flux;
            IsAbsolutePhotometry = isAbsolute;
            AddedGAnglesForLowerHemisphere = addedGAngles;
        }

        /// <summary>
        /// A copy with arrays of its own.
        /// </summary>
        public LightDistribution(ILightDistribution source)
            : this((double[])source.CAngles.Clone(), (double[])source.GAngles.Clone(), (double[])source.IValues.Clone(), source.LdtSymmetry, source.TotalFlux, source.IsAbsolutePhotometry,
                   (source as ILightDistributionImportExport)?.AddedGAnglesForLowerHemisphere ?? 0)
        {
            ConversionFactor = (source as IPhotometryImmutable)?.ConversionFactor ?? 1.0;
        }

        public double[] CAngles { get; }
        public double[] GAngles { get; }
        public double[] IValues { get; private set; }
        public LdtSymmetry LdtSymmetry { get; private set; }
        public double TotalFlux { get; }
        public bool IsAbsolutePhotometry { get; }
        public double ConversionFactor { get; set; } = 1.0;
        public int AddedGAnglesForLowerHemisphere { get; }
        public double CIncrement => Increment(CAngles);
        public double GIncrement => Increment(GAngles);
        ILightDistribution IPhotometryImmutable.LightDistribution => this;

        public IntegratedFluxes IntegratedFluxes => new IntegratedFluxes(Integrate(0, Std.G90Degree), Integrate(Std.G90Degree, Std.G180Degree), TotalFlux);

        public double GetLightOutputRatio() => IsAbsolutePhotometry ? 1.0 : IntegratedFluxes.NormalizedSum / Std.ReferenceFlux;

        public double GetMaxIntensity() => IValues.Length == 0 ? 0 : IValues.Max();

        public CgDirection GetCgOfMaxIntensity()
        {
            var index = Array.IndexOf(IValues, GetMaxIntensity());
            return index < 0 ? default : new CgDirection(CAngles[index / GAngles.Length], GAngles[index % GAngles.Length]);
        }

        public double GetIntensity(InterpolationType interpolation, double c, double g, bool absolute = false)
        {
            // G beyond 0..180 looks into the opposite half plane.
            if (g < 0)
            {
                (c, g) = (c + Std.C180Degree, -g);
            }
            if (g > Std.G180Degree)
            {
                (c, g) = (c + Std.C180Degree, Std.G360Degree - g);
            }

            var value = InterpolateC(c.CheckAngleRangeForC(), g, interpolation == InterpolationType.Quadratic);
            return absolute && !IsAbsolutePhotometry ? value.ToAbsoluteCandela(TotalFlux) : value;
        }

        public bool TryGetMaxIntensityForSpecificCAngle(double c, out double maxIntensity)
        {
            maxIntensity = PlaneProfile(c).Max();
            return maxIntensity.IsPositive();
        }

        public bool TryGetCgOfMaxIntensityForSpecificCAngle(double c, out CgDirection direction)
        {
            var profile = PlaneProfile(c);
            var k = Array.IndexOf(profile, profile.Max());
            direction = profile[k].IsPositive() ? new CgDirection(c.CheckAngleRangeForC(), GAngles[k]) : default;
            return profile[k].IsPositive();
        }

        public bool TryGetBeamAngleForCPlane(double c, out double beamAngle, LdcType ldcType = LdcType.None)
        {
            var fromZenith = (ldcType == LdcType.None ? IntegratedFluxes.LdcType : ldcType) == LdcType.IndirectHalfSpace;
            double[] one = PlaneProfile(c), other = PlaneProfile(c + Std.C180Degree);
            var half = Math.Max(one.Max(), other.Max()) / 2;
            if (!half.IsPositive())
            {
                beamAngle = 0;
                return false;
            }

            double a = HalfBeam(one, half, fromZenith), b = HalfBeam(other, half, fromZenith);
            beamAngle = a + b;
            return Math.Abs(a - b) < 0.5;
        }

        public double GetLuminance(ILightEmittingObjectImmutable leo, InterpolationType interpolation, double c, double g, double flux)
        {
            var area = ProjectedArea(leo, c.ToRadian(), g.ToRadian());
            var intensity = GetIntensity(interpolation, c, g);
            return area.IsPositive() ? (IsAbsolutePhotometry ? intensity : intensity.ToAbsoluteCandela(flux)) / area : 0;
        }

        public void RotateZAxisBy(double angle)
        {
            if (CAngles.Length < 2)
            {
                return;
            }

            var rotated = new double[IValues.Length];
            for (var j = 0; j < CAngles.Length; j++)
            {
                for (var k = 0; k < GAngles.Length; k++)
                {
                    rotated[j * GAngles.Length + k] = InterpolateC((CAngles[j] - angle).CheckAngleRangeForC(), GAngles[k], false);
                }
            }

            IValues = rotated;
            LdtSymmetry = LdtSymmetry.None;
        }

        private static double Increment(double[] angles)
        {
            if (angles.Length < 2)
            {
                return 0;
            }

            var step = angles[1] - angles[0];
            return angles.Skip(1).Select((a, i) => a - angles[i]).All(d => Math.Abs(d - step) < Std.PercentageThreshold) ? step : 0;
        }

        /// <summary>
        /// The intensities of the half plane C at the measured G angles (linear between the planes).
        /// </summary>
        private double[] PlaneProfile(double c) => GAngles.Select(g => InterpolateC(c.CheckAngleRangeForC(), g, false)).ToArray();

        /// <summary>
        /// The outermost angle from nadir (from zenith) at which the profile still reaches half,
        /// with the crossing found linearly between the G angles; 0 where it never does.
        /// </summary>
        private double HalfBeam(double[] profile, double half, bool fromZenith)
        {
            var m = GAngles.Length;
            var k = fromZenith ? Array.FindIndex(profile, v => v >= half) : Array.FindLastIndex(profile, v => v >= half);
            if (k < 0)
            {
                return 0;
            }

            var next = fromZenith ? k - 1 : k + 1;
            var g = next < 0 || next >= m ? GAngles[k] : GAngles[k] + (profile[k] - half) / (profile[k] - profile[next]) * (GAngles[next] - GAngles[k]);
            return fromZenith ? Std.G180Degree - g : g;
        }

        /// <summary>
        /// The luminous area in m² seen from (C, G) in radians: the bottom face (Length x Width, or
        /// a circle of diameter Length without a width) times cos G, and the side faces (Eulumdat
        /// heights at C0, C90, C180, C270; a cylinder's at C0) as far as they face the direction.
        /// </summary>
        private static double ProjectedArea(ILightEmittingObjectImmutable leo, double c, double g)
        {
            double length = leo.Length / 1000, width = leo.Width / 1000, cos = Math.Cos(c), sin = Math.Sin(c);
            var bottom = width.IsPositive() ? length * width : Math.PI / 4 * length * length;
            var sides = width.IsPositive()
                ? (width * (leo.HeightC0 * Math.Max(cos, 0) + leo.HeightC180 * Math.Max(-cos, 0)) + length * (leo.HeightC90 * Math.Max(sin, 0) + leo.HeightC270 * Math.Max(-sin, 0))) / 1000
                : length * leo.HeightC0 / 1000;
            return bottom * Math.Max(Math.Cos(g), 0) + sides * Math.Sin(g);
        }

        /// <summary>
        /// Between the two planes around c (across 360° to C0 at the end); quadratic through the
        /// plane after them as the third.
        /// </summary>
        private double InterpolateC(double c, double g, bool quadratic)
        {
            var n = CAngles.Length;
            var upper = Array.FindIndex(CAngles, a => a > c + Std.Epsilon);
            var lower = (upper <= 0 ? n : upper) - 1;
            upper = Math.Max(upper, 0);
            var span = (CAngles[upper] - CAngles[lower]).CheckAngleRangeForC();
            if (span.IsZero())
            {
                return PlaneValue(lower, g, quadratic);
            }

            var t = (c - CAngles[lower]).CheckAngleRangeForC();
            if (quadratic && n > 2)
            {
                var next = (upper + 1) % n;
                return Quadratic(0, span, span + (CAngles[next] - CAngles[upper]).CheckAngleRangeForC(), PlaneValue(lower, g, true), PlaneValue(upper, g, true), PlaneValue(next, g, true), t);
            }

            t /= span;
            return PlaneValue(lower, g, quadratic) * (1 - t) + PlaneValue(upper, g, quadratic) * t;
        }

        /// <summary>
        /// Between the G angles of one plane, quadratic through the next (or previous) angle as the
        /// third; 0 outside them.
        /// </summary>
        private double PlaneValue(int plane, double g, bool quadratic)
        {
            var m = GAngles.Length;
            if (m == 0 || g < GAngles[0] - Std.Epsilon || g > GAngles[m - 1] + Std.Epsilon)
            {
                return 0;
            }

            var k = Math.Max(Array.FindIndex(GAngles, a => a >= g - Std.Epsilon), 0);
            var at = plane * m;
            if (k == 0 || Math.Abs(GAngles[k] - g) < Std.Epsilon)
            {
                return IValues[at + k];
            }

            if (quadratic && m > 2)
            {
                var third = k + 1 < m ? k + 1 : k - 2;
                return Quadratic(GAngles[k - 1], GAngles[k], GAngles[third], IValues[at + k - 1], IValues[at + k], IValues[at + third], g);
            }

            var t = (g - GAngles[k - 1]) / (GAngles[k] - GAngles[k - 1]);
            return IValues[at + k - 1] * (1 - t) + IValues[at + k] * t;
        }

        /// <summary>
        /// The parabola through (x0, y0), (x1, y1), (x2, y2) at x, never below 0.
        /// </summary>
        private static double Quadratic(double x0, double x1, double x2, double y0, double y1, double y2, double x)
        {
            var value = y0 * (x - x1) * (x - x2) / ((x0 - x1) * (x0 - x2))
                      + y1 * (x - x0) * (x - x2) / ((x1 - x0) * (x1 - x2))
                      + y2 * (x - x0) * (x - x1) / ((x2 - x0) * (x2 - x1));
            return Math.Max(value, 0);
        }

        /// <summary>
        /// Flux between G = lo and hi: per plane the intensity, linear between the G angles, is
        /// integrated exactly against sin G; the planes are weighted by half the C range to their
        /// neighbours (the whole circle for a single plane).
        /// </summary>
        private double Integrate(double lo, double hi)
        {
            var n = CAngles.Length;
            var total = 0.0;
            for (var j = 0; j < n; j++)
            {
                var weight = n == 1 ? 2 * Math.PI : (Gap(CAngles[j], CAngles[(j + 1) % n]) + Gap(CAngles[(j + n - 1) % n], CAngles[j])).ToRadian() / 2;
                for (var k = 0; k + 1 < GAngles.Length; k++)
                {
                    var a = Math.Max(GAngles[k], lo);
                    var b = Math.Min(GAngles[k + 1], hi);
                    if (b - a < Std.Epsilon)
                    {
                        continue;
                    }

                    double ia = PlaneValue(j, a, false), ib = PlaneValue(j, b, false), ar = a.ToRadian(), br = b.ToRadian();
                    var zone = ia * (Math.Cos(ar) - Math.Cos(br)) + (ib - ia) / (br - ar) * (Math.Sin(br) - Math.Sin(ar) - (br - ar) * Math.Cos(br));
                    total += weight * zone;
                }
            }

            return total;
        }

        private static double Gap(double from, double to)
        {
            var gap = (to - from).CheckAngleRangeForC();
            return gap.IsZero() ? 360 : gap;
        }
    }
}
