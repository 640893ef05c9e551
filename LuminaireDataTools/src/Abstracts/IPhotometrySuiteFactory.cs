using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Import.Public;
using UnifiedLuminaireDataTools.Abstract.LampData;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Factory for photometry suite.
/// Exists for testing purpose.
/// </summary>
public interface IPhotometrySuiteFactory
{
    /// <summary>
    /// Is used to parse/read photometry data.
    /// </summary>
    /// <param name="lorReturnMode">The measurement wavelength.</param>
    /// <returns>A new photometry parser.</returns>
    IPhotometryParser CreatePhotometryParser(LorReturnMode lorReturnMode);
    
    /// <summary>
    /// Returnes a FileTypeDetector.
    /// </summary>
    /// <returns>A file type detector.</returns>
    IPhotometryFileTypeDetector CreateFileTypeDetector();
    
    /// <summary>
    /// Handles the Dial lit calculations.
    /// </summary>
    /// <returns>A LiTG calculator for Dial.</returns>
    ILiTGMethod CreateLiTGCalculator();

    /// <summary>
    /// Contains the settings to manipulate the polar diagram.
    /// </summary>
    /// <returns>Some polar diagram settings.</returns>
    IPolarLdcSettings CreatePolarSettings();

    /// <summary>
    /// Used to generate polar diagrams like the one you see in RalneRen. 
    /// </summary>
    /// <param name="photometryData">The photometry data used for diagram.</param>
    /// <param name="settings">The configuration belonging to the photometry data used generate the diagram. <see cref="CreatePolarSettings"/></param>
    /// <returns>A polar diagram generator.</returns>
    IPolarLdcChart CreatePolarChart(IPhotometryData photometryData, IPolarLdcSettings settings);

    /// <summary>
    /// Creates photometry data without and with a light emitting object as its source. The LOR
    /// return mode selects the wavelength setting used when the data is built.
    /// </summary>
    IPhotometryData CreatePhotometryData(LorReturnMode lorReturnMode);
    IPhotometryData CreatePhotometryData(ILightEmittingObject leo, LorReturnMode lorReturnMode);


    /// <summary>
    /// Creates a new object that contains the actual photometry data of a single luminaire
    /// or multiple equal luminaires that share the same light distribution.
    /// </summary>
    /// <param name="cAngles">The C angles in degrees.</param>
    /// <param name="gAngles">The G angles in degrees.</param>
    /// <param name="intensities">The actual intensities in candela (cd).</param>
    /// <param name="symmetry">The symmetry.</param>
    /// <param name="flux">The total flux in lumen (lm).</param>
    /// <param name="isAbsolute">True means, values are absolute. False means relative.</param>
    /// <returns>A new light distribution object.</returns>
    ILightDistribution CreateLightDistribution(double[] cAngles, double[] gAngles, double[] intensities,
        UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry symmetry, double flux = 0.0, bool isAbsolute = false);

    /// <summary>
    /// Creates a new light emitting object, which contains the actual light distribution,
    /// as well as the equipment's lamp and drivers.
    /// </summary>
    /// <param name="lightDistribution">The photometric data containing the actual light distribution.</param>
    /// <returns>A new light emitting object.</returns>
    ILightEmittingObject CreateLightEmittingObject(ILightDistribution lightDistribution);

    
    /// <summary>
    /// Writes data as ldt format which is understandable by RalneRen.
    /// </summary>
    /// <param name="data">The photometric data that shall be written as ldt.</param>
    /// <returns>A byte array representing the content of the (yet to be created) ldt file.</returns>
    byte[] WritePhotometryDataToLdt(IPhotometryData data);

    /// <summary>
    /// Creates a mutable equipment from given lamp data.
    /// </summary>
    /// <param name="lampData">The lamp data the equipment is based on.</param>
    /// <returns>An equipment.</returns>
    IEquipmentMutable CreateEquipment(IUldLampData lampData);
}
