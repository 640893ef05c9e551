/*
 * Hands out objects of the Dial photometry suite behind the IPhotometrySuiteFactory interface,
 * forwarding each method to a module entry point of the suite's import, analytics, charts, core or
 * export part. A few calls adapt arguments on the way: they convert LdtSymmetry with
 * ToPhotometrySuite, unpack lamp data into equipment parameters, or configure the parser before
 * returning it. The class keeps no state besides a shared default instance built on first use.
 */
using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Export.Public;
using Dial.PhotometrySuite.Import.Public;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using ILightDistribution = Dial.PhotometrySuite.Core.Public.ILightDistribution;
using LdtSymmetry = UnifiedLuminaireDataTools.Abstract.Photometry.LdtSymmetry;

namespace LuminaireDataTools.Impl
{
    /// <inheritdoc />
    public sealed class PhotometrySuiteFactory : IPhotometrySuiteFactory
    {
        /// <summary>
        /// Holds the shared instance behind DefaultInstance. It stays null until the property is
        /// first read, and that first instance is then reused for all later reads.
        /// </summary>
        private static IPhotometrySuiteFactory _defaultInstance;

        /// <summary>
        /// The default <see cref="IPhotometrySuiteFactory"/> of this library.
        /// </summary>
        public static IPhotometrySuiteFactory DefaultInstance => _defaultInstance ?? (_defaultInstance = new PhotometrySuiteFactory());

        /// <inheritdoc />
        public IPhotometryParser CreatePhotometryParser(LorReturnMode lorReturnMode)
        {
            // A new parser is created on every call, and the LorReturnMode passed in is handed to
            // the suite unchanged.
            var parser = Dial.PhotometrySuite.Import.Module.CreatePhotometryParser(lorReturnMode);
            // Every parser returned from here is set to accept a luminous flux of zero, so callers
            // get this without configuring it themselves. Without this call, the suite's own
            // setting would stay in place.
            parser.AllowLuminousFluxZero(true);
            return parser;
        }

        /// <inheritdoc />
        public ILiTGMethod CreateLiTGCalculator() => Dial.PhotometrySuite.Analytics.Module.CreateLiTGCalculator();

        /// <inheritdoc />
        public IPhotometryFileTypeDetector CreateFileTypeDetector() => Dial.PhotometrySuite.Import.Module.CreateFileTypeDetector();

        /// <inheritdoc />
        public IPolarLdcSettings CreatePolarSettings() => Dial.PhotometrySuite.Charts.Module.ChartSettings.CreateForPolarLdc();

        /// <inheritdoc />
        public Dial.PhotometrySuite.Charts.Public.IPolarLdcChart CreatePolarChart(IPhotometryData photometryData, IPolarLdcSettings settings) =>
            Dial.PhotometrySuite.Charts.Module.Charts.CreatePolarLdcChart(photometryData, settings);

        /// <inheritdoc />
        public IPhotometryData CreatePhotometryData(LorReturnMode lorReturnMode) => Dial.PhotometrySuite.Core.Module.CreatePhotometryData(lorReturnMode);

        /// <inheritdoc />
        public IPhotometryData CreatePhotometryData(ILightEmittingObject leo, LorReturnMode lorReturnMode) => Dial.PhotometrySuite.Core.Module.CreatePhotometryData(leo, lorReturnMode);

        /// <inheritdoc />
        public ILightDistribution CreateLightDistribution(double[] cAngles, double[] gAngles, double[] intensities, LdtSymmetry symmetry, double flux = 0, bool isAbsolute = false) =>
            Dial.PhotometrySuite.Core.Module.CreateLightDistribution(null, cAngles, gAngles, intensities, symmetry.ToPhotometrySuite(), flux, isAbsolute);

        /// <inheritdoc />
        public ILightEmittingObject CreateLightEmittingObject(ILightDistribution lightDistribution) => Dial.PhotometrySuite.Core.Module.CreateLightEmittingObject(lightDistribution);

        /// <inheritdoc />
        public IEquipmentMutable CreateEquipment(IUldLampData lampData) =>
            (IEquipmentMutable)Dial.PhotometrySuite.Core.Module.CreateEquipment(lampData.NoLamps, lampData.Texts[0].Name, lampData.TotalFlux, lampData.Texts[0].Color, lampData.ColorIndex, lampData.TotalLoad);

        /// <inheritdoc />
        public byte[] WritePhotometryDataToLdt(IPhotometryData data) => Dial.PhotometrySuite.Export.Module.CreateLdtExport().ExportAsByteArray(data, System.Text.Encoding.Default);
    }
}
