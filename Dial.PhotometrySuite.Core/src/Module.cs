using Dial.PhotometrySuite.Core.BaseFormat;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.ErrorHandling.Public;

namespace Dial.PhotometrySuite.Core
{
    /// <summary>
    /// Factories of the photometry core.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// Photometry data without a light emitting object yet.
        /// </summary>
        public static IPhotometryData CreatePhotometryData(LorReturnMode lorReturnMode)
        {
            return new PhotometryData();
        }

        public static IPhotometryData CreatePhotometryData(ILightEmittingObject leo, LorReturnMode lorReturnMode)
        {
            var data = new PhotometryData();
            data.ChangeModel.Leos.Add(leo);
            data.ChangeModel.LightOutputRatio = data.Calculations.GetLightOutputRatio();
            return data;
        }

        /// <summary>
        /// A copy of the given distribution.
        /// </summary>
        public static ILightDistribution CreateLightDistribution(ILightDistribution source)
        {
            return new LightDistribution(source);
        }

        /// <summary>
        /// Intensities for every C angle of the full circle, GAngles.Length per plane (msgHandler
        /// may be null and is not used). An import that filled the lower hemisphere in front of
        /// each plane gives the number of G angles it added.
        /// </summary>
        public static ILightDistribution CreateLightDistribution(IMessageHandler? msgHandler, double[] cAngles, double[] gAngles, double[] intensities, LdtSymmetry symmetry, double flux = 0.0, bool isAbsolute = false, int addedGAnglesForLowerHemisphere = 0)
        {
            return new LightDistribution(cAngles, gAngles, intensities, symmetry, flux, isAbsolute, addedGAnglesForLowerHemisphere);
        }

        public static ILightEmittingObject CreateLightEmittingObject(ILightDistribution lightDistribution)
        {
            return new LightEmittingObject(lightDistribution);
        }

        public static IEquipmentImmutable CreateEquipment(int count, string lampName, double luminousFlux, string cct, string cri, double connectedLoad)
        {
            return new Equipment { Count = count, LampName = lampName, LuminousFlux = luminousFlux, CCT = cct, CRI = cri, ConnectedLoad = connectedLoad };
        }

        /// <summary>
        /// A lamp's spectrum: emissionValues[i] at wavelengths[i] nm, ascending.
        /// </summary>
        public static ISpectrumImmutable CreateSpectrum(double[] wavelengths, double[] emissionValues)
        {
            return new Spectrum(wavelengths, emissionValues);
        }

        public static ICalculationGrid CreateCalculationGrid(double xLength, double yLength, int xCount, int yCount)
        {
            return new CalculationGrid(xLength, yLength, xCount, yCount);
        }
    }
}
