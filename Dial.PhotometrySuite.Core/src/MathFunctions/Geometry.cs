using System;

namespace Dial.PhotometrySuite.Core.MathFunctions
{
    /// <summary>
    /// An origin with three axes, made unit length; a direction is expressed in it by its parts
    /// along the axes.
    /// </summary>
    public class CoordSys3D
    {
        public CoordSys3D(Vector3D origin, Vector3D xAxis, Vector3D yAxis, Vector3D zAxis)
        {
            Origin = origin;
            XAxis = Vector3D.Normalize(xAxis);
            YAxis = Vector3D.Normalize(yAxis);
            ZAxis = Vector3D.Normalize(zAxis);
        }

        public static CoordSys3D Default => new CoordSys3D(Vector3D.Zero, new Vector3D(1, 0, 0), new Vector3D(0, 1, 0), Vector3D.ZAxis);

        public Vector3D Origin { get; }
        public Vector3D XAxis { get; }
        public Vector3D YAxis { get; }
        public Vector3D ZAxis { get; }

        public Vector3D TransformIntoMyCoordSys(Vector3D direction) => new Vector3D(direction * XAxis, direction * YAxis, direction * ZAxis);
    }

    /// <summary>
    /// A triangle of a mesh: three indexes into the shared array of corner directions.
    /// </summary>
    public class Triangle3D
    {
        public Triangle3D(int a, int b, int c, Vector3D[] directions)
        {
            Indexes = new[] { a, b, c };
            Directions = directions;
        }

        public int[] Indexes { get; }
        public Vector3D[] Directions { get; }
    }

    public static class MathToolBox
    {
        public const double MeterPerFoot = 0.3048;

        public static double MeterToFeet(double meter) => meter / MeterPerFoot;

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }
}
