using Dial.PhotometrySuite.Core.MathFunctions;

namespace Dial.PhotometrySuite.Core.Public
{
    /// <summary>
    /// XCount x YCount points (X running fastest) evenly spread from (0, 0) to (XLength, YLength)
    /// in the plane Z = 0, with one value per point.
    /// </summary>
    public interface ICalculationGrid
    {
        int XCount { get; }
        int YCount { get; }
        Vector3D[] Points { get; }
        double[] Values { get; }
    }
}
