using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Luminance calculator bound to a single light emitting object. Each angle is offered in radians
/// and in degrees, and each calculation in a current and a legacy method. The flux passed in is the
/// luminous flux the result is based on.
/// </summary>
public interface ILeoCalculator
{
    /// <summary>
    /// Calculates the luminance of the LEO at given angles in candela per square meter.
    /// Uses the standard interpolation mode.
    /// </summary>
    /// <param name="cInRadian">The C plane in radians.</param>
    /// <param name="gInRadian">The G plane in radians.</param>
    /// <param name="flux">The flux in lumens used for calculating.</param>
    /// <returns>The luminance in candela per square meter.</returns>
    double CalculateLuminanceRadian(double cInRadian, double gInRadian, double flux);
    
    /// <summary>
    /// Calculates the luminance of the ULO at given angles in candela per square meter.
    /// Uses the standard interpolation mode.
    /// </summary>
    /// <param name="cInDegree">The C plane in degrees.</param>
    /// <param name="gInDegree">The G plane in degrees.</param>
    /// <param name="flux">The flux in lumens used for calculation.</param>
    double CalculateLuminanceDegree(double cInDegree, double gInDegree, double flux);
    
    /// <summary>
    /// Calculates the luminance of the LEO at given angles in candela per square meter using the legacy method.
    /// </summary>
    /// <param name="cInRadian">The C plane in radians.</param>
    /// <param name="gInRadian">The G plane in radians.</param>
    /// <param name="flux">The flux in lumens used for calculating.</param>
    /// <returns>The luminance in candela per square meter.</returns>
    double CalculateLuminanceRadianLegacy(double cInRadian, double gInRadian, double flux);
    
    /// <summary>
    /// Calculates the luminance of the LEO at given angles in candela per square meter using the legacy method.
    /// </summary>
    /// <param name="cInDegree">The C plane in degrees.</param>
    /// <param name="gInDegree">The G plane in degrees.</param>
    /// <param name="flux">The flux in lumens used for calculation.</param>
    double CalculateLuminanceDegreeLegacy(double cInDegree, double gInDegree, double flux);
}
