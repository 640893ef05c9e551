using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Intensity and luminance queries for one photometric object. Each method comes in radian and
/// degree forms and in current and legacy variants, and the interpolation type is chosen per call.
/// </summary>
public interface IPhotometryCalculator
{
    /// <summary>
    /// Calculates the intensity of the ULO at given angles in candela.
    /// </summary>
    /// <param name="cInRadian">The C plane in radians.</param>
    /// <param name="gInRadian">The G plane in radians.</param>
    /// <returns>The intensity in candela.</returns>
    double GetIntensityRadian(double cInRadian, double gInRadian, InterpolationType interpolationType);

    /// <summary>
    /// Calculates the intensity of the ULO at given angles in candela.
    /// </summary>
    /// <param name="cInDegree">The C plane in degrees.</param>
    /// <param name="gInDegree">The G plane in degrees.</param>
    /// <returns>The intensity in candela.</returns>
    double GetIntensityDegree(double cInDegree, double gInDegree, InterpolationType interpolationType);
    
    /// <summary>
    /// Calculates the intensity of the ULO at given angles in candela using the legacy method.
    /// <br />
    /// This method is intended for quering intensities that are part of the photometric data.<br />
    /// If you want to calculate the luminance of a luminaire, use <see cref="M:GetLuminanceRadian" />.
    /// </summary>
    /// <param name="cInRadian">The C plane in radians.</param>
    /// <param name="gInRadian">The G plane in radians.</param>
    /// <returns>The intensity in candela.</returns>
    /// <remarks><see cref="M:GetIntensityRadian" /> is the preferred method to query intensity.</remarks>
    double GetIntensityRadianLegacy(double cInRadian, double gInRadian, InterpolationType interpolationType);

    /// <summary>
    /// Calculates the intensity of the ULO at given angles in candela using the legacy method.
    /// <br />
    /// This method is intended for quering intensities that are part of the photometric data.<br />
    /// If you want to calculate the luminance of a luminaire, use <see cref="M:GetLuminanceDegree" />.
    /// </summary>
    /// <param name="cInDegree">The C plane in degrees.</param>
    /// <param name="gInDegree">The G plane in degrees.</param>
    /// <returns>The intensity in candela.</returns>
    /// <remarks><see cref="M:GetIntensityDegree" /> is the preferred method to query intensity.</remarks>
    double GetIntensityDegreeLegacy(double cInDegree, double gInDegree, InterpolationType interpolationType);

    /// <summary>
    /// Calculates the luminance of the ULO at given angles in candela per square meter.
    /// </summary>
    /// <param name="cInRadian">The C plane in radians.</param>
    /// <param name="gInRadian">The G plane in radians.</param>
    /// <returns>The luminance in candela per square meter.</returns>
    double GetLuminanceRadian(double cInRadian, double gInRadian, InterpolationType interpolationType);

    /// <summary>
    /// Calculates the luminance of the ULO at given angles in candela per square meter.
    /// </summary>
    /// <param name="cInDegree">The C plane in degrees.</param>
    /// <param name="gInDegree">The G plane in degrees.</param>
    /// <returns>The luminance in candela per square meter.</returns>
    double GetLuminanceDegree(double cInDegree, double gInDegree, InterpolationType interpolationType);
    
    /// <summary>
    /// Calculates the luminance of the ULO at given angles in candela per square meter.
    /// </summary>
    /// <param name="cInRadian">The C plane in radians.</param>
    /// <param name="gInRadian">The G plane in radians.</param>
    /// <returns>The luminance in candela per square meter.</returns>
    double GetLuminanceRadianLegacy(double cInRadian, double gInRadian, InterpolationType interpolationType);

    /// <summary>
    /// Calculates the luminance of the ULO at given angles in candela per square meter.
    /// </summary>
    /// <param name="cInDegree">The C plane in degrees.</param>
    /// <param name="gInDegree">The G plane in degrees.</param>
    /// <returns>The luminance in candela per square meter.</returns>
    double GetLuminanceDegreeLegacy(double cInDegree, double gInDegree, InterpolationType interpolationType);
}
