using System.Collections.Generic;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Analytics.Public
{
    /// <summary>
    /// The UGR table of the CIE tabular method (CIE 117, CIE 190).
    /// </summary>
    public interface IUgrTableMethod
    {
        /// <summary>
        /// reflections holds one row per combination: ceiling, walls, floor (0..1). The
        /// luminaires lie on a square grid of spacingToHeightRatio × H. With otherFlux above 0 the
        /// values are corrected to that luminaire flux (lm).
        /// </summary>
        UgrTable GetUgrTable(IPhotometryData data, double[,] reflections, double spacingToHeightRatio, double otherFlux);
    }

    /// <summary>
    /// Values for the room sizes in RoomSizes (rows) and the reflection combinations (columns),
    /// viewed crosswise and endwise to the luminaire's length (C0-C180); they refer to
    /// ReferenceFlux lm.
    /// </summary>
    public sealed record UgrTable(IReadOnlyList<UgrRoomSize> RoomSizes, UgrViewingDirection Crosswise, UgrViewingDirection Endwise, double ReferenceFlux, double SpacingToHeightRatio);

    /// <summary>
    /// X across the observer's line of sight, Y along it, in multiples of H (the luminaires'
    /// height above the eye).
    /// </summary>
    public sealed record UgrRoomSize(double X, double Y);

    /// <summary>
    /// Values[room, reflection combination]; the variations of the observer position for the
    /// luminaire spacings 1.0H, 1.5H and 2.0H; the standard table that, shifted by the
    /// correction summand, comes nearest to these values.
    /// </summary>
    public sealed record UgrViewingDirection(double[,] Values, IReadOnlyList<UgrVariation> Variations, string StandardTable, double CorrectionSummand);

    /// <summary>
    /// The largest rise and fall of the UGR when the observer moves within one spacing S (in H).
    /// </summary>
    public readonly record struct UgrVariation(double Spacing, double Max, double Min);
}
