using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Impl
{
    public partial class LeoCalculator
    {
        private LuminaireDataTools.Abstracts.IPhotometryCalculator _photometryCalculator;

        /// <summary>
        /// The intensity as the photometry library interpolates it (cd per lm), times the flux, over
        /// the luminous area seen from (C, G); a zero area gives the intensity times the flux, as in
        /// the legacy calculation.
        /// </summary>
        public double CalculateLuminanceDegree(double cInDegree, double gInDegree, double flux)
        {
            _photometryCalculator ??= CalculatorFactory.DefaultInstance.CreatePhotometryCalculator(_leo.PhotometricObject);
            var intensity = _photometryCalculator.GetIntensityDegree(cInDegree, gInDegree, InterpolationType.Linear) * flux;
            var area = _leo.GetProjectedArea(cInDegree, gInDegree);

            return area == 0 ? intensity : intensity / area;
        }
    }
}
