using System;

namespace Dial.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// Standard angles (degrees) and tolerances of the photometry suite.
    /// </summary>
    public static class Std
    {
        public const double C90Degree = 90.0;
        public const double C180Degree = 180.0;
        public const double C270Degree = 270.0;
        public const double G90Degree = 90.0;
        public const double G180Degree = 180.0;
        public const double G270Degree = 270.0;
        public const double G360Degree = 360.0;

        /// <summary>Step in degrees at which the charts sample a distribution.</summary>
        public const double SampleStep = 1.0;

        /// <summary>Scale maximum (cd/klm) of an empty chart for a luminaire without flux.</summary>
        public const double DefaultMaxIntensity = 100.0;

        /// <summary>Tolerance when angles or values are compared.</summary>
        public const double PercentageThreshold = 0.01;

        /// <summary>Relative intensities are given per 1000 lm of lamp flux (cd/klm).</summary>
        public const double ReferenceFlux = 1000.0;

        internal const double Epsilon = 1e-9;

        /// <summary>The C angle brought into 0 to below 360 degrees.</summary>
        public static double CheckAngleRangeForC(this double c) => ((c % 360) + 360) % 360;
    }

    public static class DoubleExtensions
    {
        public static bool IsZero(this double value) => Math.Abs(value) < Std.Epsilon;

        public static bool IsPositive(this double value) => value >= Std.Epsilon;

        /// <summary>cd/klm to cd for the given flux in lm.</summary>
        public static double ToAbsoluteCandela(this double value, double flux) => value * flux / Std.ReferenceFlux;

        public static double ToRadian(this double degree) => degree * Math.PI / 180.0;

        public static double ToDegree(this double radian) => radian * 180.0 / Math.PI;
    }

    /// <summary>
    /// A vector or point in space; a mutable value, so callers set its parts in place.
    /// </summary>
    public struct Vector3D
    {
        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// The unit direction at azimuth phi (from the X axis towards Y) and polar angle theta from
        /// the Z axis, both in radians.
        /// </summary>
        public Vector3D(double phi, double theta)
            : this(Math.Sin(theta) * Math.Cos(phi), Math.Sin(theta) * Math.Sin(phi), Math.Cos(theta))
        {
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public static Vector3D Zero => new Vector3D(0, 0, 0);
        public static Vector3D ZAxis => new Vector3D(0, 0, 1);

        public double GetLength() => Math.Sqrt(this * this);

        public void Scale(double factor)
        {
            X *= factor;
            Y *= factor;
            Z *= factor;
        }

        /// <summary>The vector of length 1 in the direction of v; the zero vector stays zero.</summary>
        public static Vector3D Normalize(Vector3D v)
        {
            var length = v.GetLength();
            return length.IsZero() ? v : new Vector3D(v.X / length, v.Y / length, v.Z / length);
        }

        public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        /// <summary>Dot product.</summary>
        public static double operator *(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        /// <summary>Cross product.</summary>
        public static Vector3D operator %(Vector3D a, Vector3D b) => new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
    }

    public readonly record struct Point3D(double X, double Y, double Z);
}
