/*
 * Isoline contract over an ICalculationGrid: CalculateLineElements returns Vector3D segments for
 * one isolux value, assembled per square from a contour case chosen from Vertex flags and
 * interpolated coordinates.
 */
using System.Collections.Generic;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Charts.Public
{
    public interface IMarchingSquares
    {
        bool[] BinaryGridValues { get; }

        double ThresholdIlluminance { get; set; }

        ICalculationGrid CalculationGrid { get; set; }

        List<Vector3D[]> CalculateLineElements(double isolux);

        Vector3D[] CalculateLineElement(int isoContour, Vector3D[] dataPointsOfSquare);

        double LinearInterpolation(double coordinate1, double coordinate2, double illuminance1,
            double illuminance2);

        int GetIsoContour(Vertex vertex);
    }
}
