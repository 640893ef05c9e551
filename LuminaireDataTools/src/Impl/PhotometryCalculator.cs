/*
 * Answers intensity and luminance queries for the one light distribution passed to the
 * constructor. On first use, the non-legacy degree methods build a PhotometrySuite calculator from
 * the distribution's C and G angles, its symmetry and the matching value array, then cache it.
 * They divide the interpolated result by Constants.ReferenceFlux. Intensity and luminance each
 * keep their own cached calculator. Legacy methods skip the suite and hand the same distribution
 * to the injected IPhotometryCalculatorLegacy, and radian methods convert to degrees and forward.
 */
using Dial.PhotometrySuite.Core.Public;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Extensions;
using ILightDistribution = UnifiedLuminaireDataTools.Abstract.Photometry.ILightDistribution;
using InterpolationType = UnifiedLuminaireDataTools.Abstract.Photometry.InterpolationType;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Wrapper class for the Dial PhotometrySuite calculation class.
    /// Supports handling light distribution un degree or radian values.
    /// Also holds legacy calculation functionality.
    /// </summary>
    public class PhotometryCalculator : IPhotometryCalculator
    {
        /// <summary>
        /// Light distribution.
        /// Used as base for interpolation calculations.
        /// </summary>
        private readonly ILightDistribution _lightDistribution;

        /// <summary>
        /// Calculator legacy.
        /// Used for photometric specific calculations.
        /// </summary>
        private readonly IPhotometryCalculatorLegacy _calculatorLegacy;

        /// <summary>
        /// Dial PhotometrySuite factory.
        /// </summary>
        private readonly IPhotometrySuiteFactory _factory;

        /// <summary>
        /// Built once from IntensityValues on the first intensity call, in degrees or radians, and
        /// reused for every later intensity call.
        /// </summary>
        private ILightDistributionCalculator _intensitiesCalculator;
        /// <summary>
        /// Built the same way from LuminanceValues and held separately, so the two value grids
        /// never share a calculator.
        /// </summary>
        private ILightDistributionCalculator _luminanceCalculator;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotometryCalculator"/> class.
        /// </summary>
        public PhotometryCalculator(ILightDistribution lightDistribution, IPhotometryCalculatorLegacy calculatorLegacy, IPhotometrySuiteFactory factory)
        {
            _lightDistribution = lightDistribution;
            _calculatorLegacy = calculatorLegacy;
            _factory = factory;
        }

        /// <inheritdoc />
        public double GetIntensityRadian(double cInRadian, double gInRadian, InterpolationType interpolationType)
        {
            // Radian variants only convert and forward, so caching and scaling happen only in the
            // degree methods.
            var cInDegree = cInRadian.ToDegree();
            var gInDegree = gInRadian.ToDegree();

            return GetIntensityDegree(cInDegree, gInDegree, interpolationType);
        }

        /// <inheritdoc />
        public double GetIntensityDegree(double cInDegree, double gInDegree, InterpolationType interpolationType)
        {
            if (_intensitiesCalculator == null)
            {
                _intensitiesCalculator = GenerateNewCalculator(_lightDistribution.IntensityValues);
            }

            var interpolation = interpolationType.ToPhotometrySuite();
            // Dividing by Constants.ReferenceFlux puts the result on the same per-unit-flux scale
            // as the legacy methods, which divide by the same constant.
            return _intensitiesCalculator.GetIntensity(interpolation, cInDegree, gInDegree, false) / Constants.ReferenceFlux;
        }

        /// <inheritdoc />
        public double GetIntensityRadianLegacy(double cInRadian, double gInRadian, InterpolationType interpolationType)
        {
            // Legacy methods read the distribution's arrays through the injected calculator
            // instead of the suite. They return 0 outside the G range or inside the cutoff band.
            return _calculatorLegacy.GetIntensityRadianLegacy(_lightDistribution, cInRadian, gInRadian, interpolationType);
        }

        /// <inheritdoc />
        public double GetIntensityDegreeLegacy(double cInDegree, double gInDegree, InterpolationType interpolationType)
        {
            return _calculatorLegacy.GetIntensityDegreeLegacy(_lightDistribution, cInDegree, gInDegree, interpolationType);
        }

        /// <inheritdoc />
        public double GetLuminanceDegree(double cInDegree, double gInDegree, InterpolationType interpolationType)
        {
            if (_luminanceCalculator == null)
            {
                _luminanceCalculator = GenerateNewCalculator(_lightDistribution.LuminanceValues);
            }

            var interpolation = interpolationType.ToPhotometrySuite();
            // The luminance grid goes through the same GetIntensity call; only the value array it
            // was built from differs.
            return _luminanceCalculator.GetIntensity(interpolation, cInDegree, gInDegree, false) / Constants.ReferenceFlux;
        }

        /// <inheritdoc />
        public double GetLuminanceRadian(double cInRadian, double gInRadian, InterpolationType interpolationType)
        {
            var cInDegree = cInRadian.ToDegree();
            var gInDegree = gInRadian.ToDegree();
            return GetLuminanceDegree(cInDegree, gInDegree, interpolationType);
        }

        /// <inheritdoc />
        public double GetLuminanceRadianLegacy(double cInRadian, double gInRadian, InterpolationType interpolationType)
        {
            return _calculatorLegacy.GetLuminanceRadianLegacy(_lightDistribution, cInRadian, gInRadian, interpolationType);
        }

        /// <inheritdoc />
        public double GetLuminanceDegreeLegacy(double cInDegree, double gInDegree, InterpolationType interpolationType)
        {
            return _calculatorLegacy.GetLuminanceDegreeLegacy(_lightDistribution, cInDegree, gInDegree, interpolationType);
        }

        /// <summary>
        /// Builds a suite distribution over the wrapped distribution's angles and symmetry with the
        /// given values. The explicit cast throws InvalidCastException if the created object does
        /// not implement ILightDistributionCalculator.
        /// </summary>
        private ILightDistributionCalculator GenerateNewCalculator(double[] values)
        {
            return (ILightDistributionCalculator)_factory.CreateLightDistribution(_lightDistribution.CAngles,
                                                         _lightDistribution.GAngles,
                                                         values,
                                                         _lightDistribution.Symmetry,
                                                         0,
                                                         false);
        }
    }
}
