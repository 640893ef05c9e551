/*
 * Answers luminance queries for one light emitting object that is held from construction. The
 * radian method converts both angles with ToDegree and passes them to the degree method. The
 * legacy methods pass the object and their arguments unchanged to the legacy calculator.
 */
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Extensions;

namespace LuminaireDataTools.Impl
{
    public partial class LeoCalculator : ILeoCalculator
    {
        private readonly IUldLightEmittingObject _leo;

        private readonly ILeoCalculatorLegacy _calculatorLegacy;

        public LeoCalculator(IUldLightEmittingObject leo, ILeoCalculatorLegacy calculatorLegacy)
        {
            _leo = leo;
            _calculatorLegacy = calculatorLegacy;
        }

        /// <summary>
        /// Flux is passed through unchanged; only the C and G angles are converted before the
        /// degree calculation.
        /// </summary>
        public double CalculateLuminanceRadian(double cInRadian, double gInRadian, double flux)
        {
            var cInDegree = cInRadian.ToDegree();
            var gInDegree = gInRadian.ToDegree();

            return CalculateLuminanceDegree(cInDegree, gInDegree, flux);
        }

        public double CalculateLuminanceRadianLegacy(double cInRadian, double gInRadian, double flux)
        {
            return _calculatorLegacy.CalculateLuminanceRadianLegacy(_leo, cInRadian, gInRadian, flux);
        }

        public double CalculateLuminanceDegreeLegacy(double cInDegree, double gInDegree, double flux)
        {
            return _calculatorLegacy.CalculateLuminanceDegreeLegacy(_leo, cInDegree, gInDegree, flux);
        }
    }
}
