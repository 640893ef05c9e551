/*
 * Builds calculators around a given light emitting object or photometric object, pairing each with
 * a shared legacy calculator instance; only photometry calculators also receive this factory's
 * suite factory.
 */
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Impl
{
    public class CalculatorFactory : ICalculatorFactory
    {
        private readonly PhotometrySuiteFactory _photometrySuiteFactory;

        private static ICalculatorFactory _defaultInstance;

        /// <summary>
        /// Created on first read through the parameterless constructor, which supplies a new suite
        /// factory, and reused after that.
        /// </summary>
        public static ICalculatorFactory DefaultInstance => _defaultInstance ?? (_defaultInstance = new CalculatorFactory());

        public CalculatorFactory() : this(new PhotometrySuiteFactory())
        {
        }

        public CalculatorFactory(PhotometrySuiteFactory photometrySuiteFactory)
        {
            _photometrySuiteFactory = photometrySuiteFactory;
        }

        /// <summary>
        /// Returns a new calculator on every call.
        /// </summary>
        public ILeoCalculator CreateLeoCalculator(IUldLightEmittingObject leo)
        {
            return new LeoCalculator(leo, LeoCalculatorLegacy.DefaultInstance);
        }

        public IPhotometryCalculator CreatePhotometryCalculator(IUldPhotometricObject photometricObject)
        {
            return new PhotometryCalculator(photometricObject, PhotometryCalculatorLegacy.DefaultInstance, _photometrySuiteFactory);
        }
    }
}
