using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

namespace UnifiedLuminaireDataTools.Abstract.Photometry
{
    /// <summary>
    /// Intensities (cd/klm, or cd for absolute photometry) for every C angle of the full circle,
    /// GAngles.Length values per plane, and the values that follow from them.
    /// </summary>
    public interface ILightDistribution
    {
        double[] CAngles { get; }
        double[] GAngles { get; }
        double[] IntensityValues { get; }

        /// <summary>
        /// Intensity over the projected luminous area, laid out as IntensityValues.
        /// </summary>
        double[] LuminanceValues { get; }
        LdtSymmetry Symmetry { get; }

        /// <summary>
        /// Step between the angles; 0 when they are not equidistant.
        /// </summary>
        double CIncrement { get; }
        double GIncrement { get; }

        /// <summary>
        /// No light between these G angles (degrees).
        /// </summary>
        double CutoffBelow { get; }
        double CutoffAbove { get; }

        /// <summary>
        /// Index of the first C angle at or past 90, 180 and 270 degrees.
        /// </summary>
        int C90Index { get; }
        int C180Index { get; }
        int C270Index { get; }
    }

    /// <summary>
    /// The photometry of a light emitting object, linked back to it. Eta values are percent.
    /// </summary>
    public interface IUldPhotometricObject : ILightDistribution
    {
        IUldLightEmittingObject UldLightEmittingObject { get; set; }
        string Manufacturer { get; set; }
        string Name { get; set; }
        string Url { get; set; }
        string MeasureProtocol { get; set; }
        new LdtSymmetry Symmetry { get; set; }
        new double CIncrement { get; set; }
        new double GIncrement { get; set; }
        new double[] CAngles { get; set; }
        new double[] GAngles { get; set; }
        new double[] IntensityValues { get; set; }
        double[] DirectRatios { get; set; }
        double Eta { get; set; }
        double EtaBelow { get; set; }
        double EtaAbove { get; set; }
        double MeasureTilt { get; set; }
        double CorrectionFactor { get; set; }

        /// <summary>
        /// Sets the luminance values, cut-off angles and C plane indexes from the angles,
        /// intensities and the linked light emitting object.
        /// </summary>
        void CalculateIntensitiesDependentParameters();
    }

    /// <summary>
    /// Eulumdat symmetry indicator Isym.
    /// </summary>
    public enum LdtSymmetry
    {
        None = 0,
        Horizontally = 1,
        YSymmetry = Horizontally,
        C0ToC180 = 2,
        C90ToC270 = 3,
        C0ToC90 = 4
    }

    public enum InterpolationType
    {
        Linear,
        CubicSpline
    }
}
