namespace GeometricUtilities
{
    /// <summary>
    /// A point or size in space; a luminaire's sizes are held in metres.
    /// </summary>
    public struct Vector3D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3D operator *(Vector3D vector, double factor)
        {
            return new Vector3D(vector.X * factor, vector.Y * factor, vector.Z * factor);
        }
    }
}
