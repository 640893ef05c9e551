using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// This is the legacy calculation interfaces which exists for historic reasons.
/// The luminance calculation is node anymore part of the photometric objects, but of the ULD products.
/// This class is intended not to be used anywhere in future. Instead,
/// use the interface <see cref="ILeoCalculatorLegacy"/>.
/// </summary>
public interface IPhotometryCalculatorLegacy
{
    /// <summary>
    /// Calculates the intensity of the ULO at given angles in candela.
    /// </summary>
    /// <param name="lightDistribution">The light distribution containing intensity samples</param>
    /// <param name="cInRadian">The C plane in radians.</param>
    /// <param name="gInRadian">The G plane in radians.</param>
    /// <returns>The intensity in candela.</returns>
    double GetIntensityRadianLegacy(ILightDistribution lightDistribution, double cInRadian, double gInRadian, InterpolationType interpolationType);

    /// <summary>
    /// Calculates the intensity of the ULO at given angles in candela.
    /// </summary>
    /// <param name="lightDistribution">The light distribution containing intensity samples</param>
    /// <param name="cInDegree">The C plane in degrees.</param>
    /// <param name="gInDegree">The G plane in degrees.</param>
    /// <returns>The intensity in candela.</returns>
    double GetIntensityDegreeLegacy(ILightDistribution lightDistribution, double cInDegree, double gInDegree, InterpolationType interpolationType);

    /// <summary>
    /// Calculates the luminance of the ULO at given angles in candela per square meter.
    /// </summary>
    /// <param name="lightDistribution">The light distribution containing intensity samples</param>
    /// <param name="cInRadian">The C plane in radians.</param>
    /// <param name="gInRadian">The G plane in radians.</param>
    /// <returns>The luminance in candela per square meter.</returns>
    double GetLuminanceRadianLegacy(ILightDistribution lightDistribution, double cInRadian, double gInRadian, InterpolationType interpolationType);

    /// <summary>
    /// Calculates the luminance of the ULO at given angles in candela per square meter.
    /// </summary>
    /// <param name="lightDistribution">The light distribution containing intensity samples</param>
    /// <param name="cInDegree">The C plane in degrees.</param>
    /// <param name="gInDegree">The G plane in degrees.</param>
    /// <returns>The luminance in candela per square meter.</returns>
    double GetLuminanceDegreeLegacy(ILightDistribution lightDistribution, double cInDegree, double gInDegree, InterpolationType interpolationType);
}
