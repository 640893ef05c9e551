using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Same legacy luminance calculations as ILeoCalculator, but the object is passed on each call
/// instead of being bound at creation. This suits one shared instance used for many objects.
/// </summary>
public interface ILeoCalculatorLegacy
{
    /// <summary>
    /// Calculates the luminance of the LEO at given angles in candela per square meter.
    /// Uses the standard interpolation mode.
    /// </summary>
    /// <param name="cInRadian">The C plane in radians.</param>
    /// <param name="gInRadian">The G plane in radians.</param>
    /// <param name="flux">The flux in lumens used for calculating.</param>
    /// <returns>The luminance in candela per square meter.</returns>
    double CalculateLuminanceRadianLegacy(IUldLightEmittingObject leo, double cInRadian, double gInRadian, double flux);
    
    /// <summary>
    /// Calculates the luminance of the ULO at given angles in candela per square meter.
    /// Uses the standard interpolation mode.
    /// </summary>
    /// <param name="cInDegree">The C plane in degrees.</param>
    /// <param name="gInDegree">The G plane in degrees.</param>
    /// <param name="flux">The flux in lumens used for calculation.</param>
    double CalculateLuminanceDegreeLegacy(IUldLightEmittingObject leo, double cInDegree, double gInDegree, double flux);
}
