using Dial.PhotometrySuite.Core.Public;

namespace LuminaireDataTools.Abstracts;

public static class Constants
{
    /// <summary>
    /// Used wherever no LOR return mode is passed in, so changing it changes the results of every
    /// caller that relies on the default.
    /// </summary>
    public const LorReturnMode DefaultLorReturnMode = LorReturnMode.WL_OTHER;

    /// <summary>
    /// A reference flux is required by legacy calculations methods.
    /// This flux should never be changed as it was part of ralneren since older times,
    /// and changing this value may result in different luminance values.
    /// </summary>
    public const double ReferenceFlux = 1000.0;
}
