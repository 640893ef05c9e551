/*
 * Builds a grid of XCount by YCount points in the z = 0 plane, row by row, with a parallel Values
 * array of the same length. The points are spaced evenly so that the first and last points on each
 * axis span xLength and yLength.
 */
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Core.MathFunctions;

namespace Dial.PhotometrySuite.Core.BaseFormat
{
    internal class CalculationGrid : ICalculationGrid
    {
        public CalculationGrid(double xLength, double yLength, int xCount, int yCount)
        {
            (XCount, YCount) = (xCount, yCount);
            Points = new Vector3D[xCount * yCount];
            Values = new double[xCount * yCount];
            var dx = xCount > 1 ? xLength / (xCount - 1) : 0;
            var dy = yCount > 1 ? yLength / (yCount - 1) : 0;
            for (var i = 0; i < Points.Length; i++)
            {
                // Index i gives column i % xCount and row i / xCount. For example, with xLength 4
                // and xCount 3 the step is 2, so i = 4 lands at (2, dy, 0).
                Points[i] = new Vector3D(i % xCount * dx, i / xCount * dy, 0);
            }
        }

        public int XCount { get; }
        public int YCount { get; }
        public Vector3D[] Points { get; }
        public double[] Values { get; }
    }
}
