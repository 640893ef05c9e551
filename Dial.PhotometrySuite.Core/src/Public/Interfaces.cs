using System.Collections.Generic;
using Dial.PhotometrySuite.Core.BaseFormat;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.ErrorHandling.Public;

namespace Dial.PhotometrySuite.Core.Public
{
    /// <summary>
    /// One luminaire's photometry: the luminaire model to read and to change, the calculations on
    /// its first light emitting object, and the Eulumdat fields as flat members. Intensities are
    /// stored for every C plane of the full circle, one plane after another (GCount values each),
    /// whatever the symmetry; relative data in cd/klm.
    /// </summary>
    public interface IPhotometryData
    {
        ILuminaireImmutable ReadModel { get; }
        ILuminaire ChangeModel { get; }
        ILightDistributionCalculator Calculations { get; }
        IChangeableLightDistribution ChangeLightDistribution { get; }
        IMessageHandler MsgHandler { get; }

        string Manufacturer { get; }
        string ReportNumber { get; }
        string ArticleDescription { get; }
        string ArticleNumber { get; }
        string Filename { get; }
        string Operator { get; }
        LdtGeometry Geometry { get; }
        LdtSymmetry Symmetry { get; }

        int CCount { get; }
        double CIncrement { get; }
        double[] CAngles { get; }
        int GCount { get; }
        double GIncrement { get; }
        double[] GAngles { get; }
        double[] Intensities { get; }

        /// <summary>Sizes in mm.</summary>
        double LuminaireLength { get; }
        double LuminaireWidth { get; }
        double LuminaireHeight { get; }
        double LeoLength { get; }
        double LeoWidth { get; }
        double LeoHeightC0 { get; }
        double LeoHeightC90 { get; }
        double LeoHeightC180 { get; }
        double LeoHeightC270 { get; }

        /// <summary>Fractions (0..1).</summary>
        double DownwardFluxFraction { get; }
        double LightOutputRatio { get; }
        double ConversionFactor { get; }
        double TiltDuringMeasurement { get; }
        IReadOnlyList<IEquipmentImmutable> Equipments { get; }
        double[] DirectRatios { get; }
        bool IsAbsolutePhotometry { get; }

        ICie15SpectralCalculations Cie15SpectralCalculations { get; }
        /// <summary>TM-30 of the first equipment's spectrum, computed on each call.</summary>
        ITm30SpectralCalculations Tm30SpectralCalculations { get; }
    }

    public interface ILuminaireImmutable
    {
        IReadOnlyList<ILightEmittingObjectImmutable> Leos { get; }
        IReadOnlyList<IEquipmentImmutable> Equipments { get; }
        IMetadata Metadata { get; }
        string Manufacturer { get; }
        string ProductName { get; }
        string ProductNumber { get; }
        /// <summary>Sizes in mm.</summary>
        double Length { get; }
        double Width { get; }
        double Height { get; }
        LdtGeometry Geometry { get; }
        double[] DirectRatios { get; }
        /// <summary>Light output ratio (0..1) as the file gives it.</summary>
        double LightOutputRatio { get; }
    }

    public interface ILuminaire
    {
        IList<ILightEmittingObject> Leos { get; }
        List<IEquipmentMutable> Equipments { get; set; }
        IMetadata Metadata { get; }
        string Manufacturer { get; set; }
        string ProductName { get; set; }
        string ProductNumber { get; set; }
        double Length { get; set; }
        double Width { get; set; }
        double Height { get; set; }
        LdtGeometry Geometry { get; set; }
        double[] DirectRatios { get; set; }
        double LightOutputRatio { get; set; }
    }

    public interface IMetadata
    {
        string ReportNumber { get; set; }
        string Laboratory { get; set; }
        string DateAndOperator { get; set; }
        string? NearfieldDistances { get; set; }
        string Filename { get; set; }
        /// <summary>Tilt of the luminaire during measurement in degrees.</summary>
        double Tilt { get; set; }
    }

    /// <summary>
    /// One set of lamps: Count lamps with LuminousFlux lm in total, ConnectedLoad W.
    /// A negative count marks absolute photometry (Eulumdat).
    /// </summary>
    public interface IEquipmentImmutable
    {
        int Count { get; }
        string LampName { get; }
        double LuminousFlux { get; }
        string CCT { get; }
        string CRI { get; }
        double ConnectedLoad { get; }
        string BallastDesignation { get; }
        string BallastArticleNumber { get; }
        ISpectrumImmutable? Spectrum { get; }
    }

    public interface IEquipmentMutable : IEquipmentImmutable
    {
        new int Count { get; set; }
        new string LampName { get; set; }
        new double LuminousFlux { get; set; }
        new string CCT { get; set; }
        new string CRI { get; set; }
        new double ConnectedLoad { get; set; }
        new string BallastDesignation { get; set; }
        new string BallastArticleNumber { get; set; }
        new ISpectrumImmutable? Spectrum { get; set; }
    }

    /// <summary>
    /// C angles cover the full circle (0 to below 360), or are the single plane C0 of a rotationally
    /// symmetric distribution; IValues hold GAngles.Length values per C angle. Relative values are
    /// cd/klm of TotalFlux; absolute values are cd.
    /// </summary>
    public interface ILightDistribution
    {
        double[] CAngles { get; }
        double[] GAngles { get; }
        double[] IValues { get; }
        LdtSymmetry LdtSymmetry { get; }
        double TotalFlux { get; }
        /// <summary>Step between the angles, 0 when they are not equidistant.</summary>
        double CIncrement { get; }
        double GIncrement { get; }
        bool IsAbsolutePhotometry { get; }
    }

    public interface IPhotometryImmutable
    {
        double[] CAngles { get; }
        double[] GAngles { get; }
        double[] IValues { get; }
        /// <summary>Eulumdat conversion factor for intensities, IES candela multiplier.</summary>
        double ConversionFactor { get; }
        double TotalFlux { get; }
        bool IsAbsolutePhotometry { get; }
        ILightDistribution LightDistribution { get; }
    }

    public interface IPhotometry : IPhotometryImmutable
    {
        new double ConversionFactor { get; set; }
    }

    /// <summary>
    /// Angles and values as a file held them: the G angles that the import put in front of each
    /// plane to fill the lower hemisphere (with zeros) are counted here, and never written.
    /// </summary>
    public interface ILightDistributionImportExport
    {
        int AddedGAnglesForLowerHemisphere { get; }
    }

    /// <summary>
    /// A light distribution with its luminous area (sizes in mm, Eulumdat: Length along C0-C180,
    /// Width along C90-C270, 0 for a circle of diameter Length).
    /// </summary>
    public interface ILightEmittingObjectImmutable : ILightDistribution
    {
        IPhotometryImmutable Photometry { get; }
        double Length { get; }
        double Width { get; }
        double HeightC0 { get; }
        double HeightC90 { get; }
        double HeightC180 { get; }
        double HeightC270 { get; }
        LightEmittingObjectShape LightEmittingObjectShape { get; }

        /// <summary>
        /// Sets LightEmittingObjectShape from the sizes.
        /// </summary>
        void DetermineShape();
    }

    public interface ILightEmittingObject : ILightEmittingObjectImmutable
    {
        new IPhotometry Photometry { get; }
        new double Length { get; set; }
        new double Width { get; set; }
        new double HeightC0 { get; set; }
        new double HeightC90 { get; set; }
        new double HeightC180 { get; set; }
        new double HeightC270 { get; set; }
    }

    public interface ILightDistributionCalculator
    {
        /// <summary>
        /// Intensity at (C, G) in degrees, interpolated between the planes and between the angles:
        /// quadratically (through three neighbours, never below 0) for Quadratic, linearly for the
        /// other types. Angles outside the measured G range give 0. Relative data gives cd/klm, or
        /// cd of the total flux when absolute is true.
        /// </summary>
        double GetIntensity(InterpolationType interpolation, double c, double g, bool absolute = false);

        double GetMaxIntensity();

        CgDirection GetCgOfMaxIntensity();

        /// <summary>
        /// Highest intensity in the half plane C (between the measured planes, linear); false when
        /// it is not above 0.
        /// </summary>
        bool TryGetMaxIntensityForSpecificCAngle(double c, out double maxIntensity);

        /// <summary>
        /// Direction of the highest intensity in the half plane C; false (and the default direction)
        /// when no intensity there is above 0.
        /// </summary>
        bool TryGetCgOfMaxIntensityForSpecificCAngle(double c, out CgDirection direction);

        /// <summary>
        /// Beam angle of the plane pair C and C+180 in degrees: the angle between the outermost
        /// directions, counted from nadir (from zenith for Indirect; None takes the data's own
        /// type), whose intensity is half the pair's maximum. False when the pair has no light or
        /// its two half angles differ by half a degree or more.
        /// </summary>
        bool TryGetBeamAngleForCPlane(double c, out double beamAngle, LdcType ldcType = LdcType.None);

        /// <summary>
        /// Luminance in cd/m² at (C, G): the intensity (cd/klm scaled to flux lm, or cd of absolute
        /// data) over the luminous area of leo seen from that direction; 0 where none is seen.
        /// </summary>
        double GetLuminance(ILightEmittingObjectImmutable leo, InterpolationType interpolation, double c, double g, double flux);

        IntegratedFluxes IntegratedFluxes { get; }

        /// <summary>Luminaire flux over lamp flux (0..1); 1 for absolute photometry.</summary>
        double GetLightOutputRatio();
    }

    public readonly record struct CgDirection(double C, double G);

    /// <summary>
    /// Fluxes of the lower (G 0..90) and upper (G 90..180) hemisphere: normalized in lm per klm of
    /// lamp flux (or lm for absolute data), and in lm of the total flux.
    /// </summary>
    public class IntegratedFluxes
    {
        public IntegratedFluxes(double normalizedBelow, double normalizedAbove, double totalFlux)
        {
            NormalizedBelow = normalizedBelow;
            NormalizedAbove = normalizedAbove;
            Below = normalizedBelow * totalFlux / Std.ReferenceFlux;
            Above = normalizedAbove * totalFlux / Std.ReferenceFlux;
        }

        public double NormalizedBelow { get; }
        public double NormalizedAbove { get; }
        public double NormalizedSum => NormalizedBelow + NormalizedAbove;
        public double Below { get; }
        public double Above { get; }
        public double Sum => Below + Above;

        public LdcType LdcType =>
            NormalizedSum.IsZero() ? LdcType.None :
            NormalizedAbove.IsZero() ? LdcType.DirectHalfSpace :
            NormalizedBelow.IsZero() ? LdcType.IndirectHalfSpace : LdcType.BothHalfSpaces;

        /// <summary>Share (0..1) of the flux below the horizon.</summary>
        public double GetDownwardPercentage() => NormalizedSum.IsZero() ? 0 : NormalizedBelow / NormalizedSum;

        public double GetUpwardPercentage() => NormalizedSum.IsZero() ? 0 : NormalizedAbove / NormalizedSum;
    }
}
