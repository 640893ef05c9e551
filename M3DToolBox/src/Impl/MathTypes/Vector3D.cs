using System;

namespace M3DToolBox.Impl.MathTypes
{
    /// <summary>
    /// A mutable 3D vector (positions and sizes in m, rotations in degrees).
    /// </summary>
    public class Vector3D
    {
        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// A copy, so later changes to the source don't reach it.
        /// </summary>
        public Vector3D(Vector3D source) : this(source.X, source.Y, source.Z)
        {
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public bool IsZero() => X == 0 && Y == 0 && Z == 0;

        public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        /// <summary>
        /// The scalar (dot) product.
        /// </summary>
        public static double operator *(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
    }
}
