using System.Collections.Generic;
using Dial.PhotometrySuite.Core.MathFunctions;

namespace Dial.PhotometrySuite.Analytics.Public
{
    /// <summary>
    /// A rectangular room, sizes in metres.
    /// </summary>
    public interface IRoom
    {
        double Length { get; }
        double Width { get; }
        double Height { get; }
        double WorkplaneHeight { get; }
    }

    /// <summary>
    /// The result of a utilization calculation: the luminaire arrangement it was made for.
    /// </summary>
    public interface IUtilizationGridResult
    {
        IFieldArrangement Arrangement { get; }
    }

    /// <summary>
    /// Luminaires in rows along the room's length, sizes in metres. The positions are stored row
    /// by row: LuminaireCountInLength positions for each of LuminaireCountInWidth rows.
    /// </summary>
    public interface IFieldArrangement
    {
        double LuminaireLength { get; }
        double LuminaireWidth { get; }
        double LuminaireHeight { get; }
        double ArrangementLength { get; }
        double ArrangementWidth { get; }
        int LuminaireCountInLength { get; }
        int LuminaireCountInWidth { get; }
        double LuminaireRotationInDegree { get; }
        IReadOnlyList<LuminairePosition> LuminairePositions { get; }
    }

    /// <summary>
    /// A luminaire's number in the arrangement and its mounting point in the room (metres, Z up
    /// from the floor).
    /// </summary>
    public sealed class LuminairePosition
    {
        public LuminairePosition(int index, Point3D position)
        {
            Index = index;
            Position = position;
        }

        public int Index { get; }
        public Point3D Position { get; }
    }
}
