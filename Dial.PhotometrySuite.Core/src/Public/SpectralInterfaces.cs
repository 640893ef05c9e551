using System.Collections.Generic;
using Dial.PhotometrySuite.Core.MathFunctions;

namespace Dial.PhotometrySuite.Core.Public
{
    /// <summary>
    /// Relative spectral power of a lamp: EmissionValues[i] at Wavelengths[i] nm, ascending.
    /// </summary>
    public interface ISpectrumImmutable
    {
        double[] Wavelengths { get; }
        double[] EmissionValues { get; }
    }

    /// <summary>
    /// CIE 15 colorimetry: conversions between the chromaticity diagrams and their colours.
    /// </summary>
    public interface ICie15SpectralCalculations
    {
        /// <summary>
        /// The sRGB colour (0xAARRGGBB, brightest channel full) of the chromaticity x, y;
        /// transparent where y is not positive.
        /// </summary>
        uint GetRgbColorFromCie(double x, double y);

        /// <summary>As above, for the chromaticity in X and Y.</summary>
        uint GetRgbColorFromCie(CieXYZ xyz);

        /// <summary>CIE 1960 (u, v) of the chromaticity x, y given in X and Y.</summary>
        CieUvUcs GetCie1960UcsCoordinates(CieXYZ xyz);

        /// <summary>CIE 1976 (u', v') of a CIE 1960 (u, v): u' = u, v' = 1.5 v.</summary>
        CieUvUcs GetCie1976UcsLuvCoordinates(CieUvUcs uv1960);
    }

    /// <summary>
    /// IES TM-30 (ANSI/IES TM-30-18) colour rendition of a lamp's spectrum against its reference
    /// illuminant of the same CCT, on the 99 colour evaluation samples in CAM02-UCS.
    /// </summary>
    public interface ITm30SpectralCalculations
    {
        /// <summary>a', b' of the 99 samples under the test source.</summary>
        IReadOnlyList<CieCamUcs> TestCoords { get; }

        /// <summary>a', b' of the 99 samples under the reference illuminant.</summary>
        IReadOnlyList<CieCamUcs> RefCoords { get; }

        /// <summary>Average a', b' of the samples in each of the 16 hue bins (by reference hue), test.</summary>
        IReadOnlyList<CieCamUcs> AbsoluteGamutOfTest { get; }

        IReadOnlyList<CieCamUcs> AbsoluteGamutOfReference { get; }

        /// <summary>
        /// The bin averages divided by the reference average's chroma of their bin: the reference
        /// lies on the unit circle, the test off it by its colour vector.
        /// </summary>
        IReadOnlyList<Vector2D> NormalizedGamutOfTest { get; }

        IReadOnlyList<Vector2D> NormalizedGamutOfReference { get; }
    }
}
