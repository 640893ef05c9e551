using System;
using System.Linq;

namespace UnifiedLuminaireDataTools.Impl.Spectrum
{
    public static class SpectrumGenerator
    {
        private const double FirstWavelength = 380;
        private const double Step = 5;
        private const int Count = 81;

        /// <summary>
        /// Second radiation constant c2 in m·K.
        /// </summary>
        private const double C2 = 1.4388e-2;

        /// <summary>
        /// Planck's radiator of the colour temperature (K), 380 to 780 nm in 5 nm steps, relative to
        /// its value at 560 nm.
        /// </summary>
        public static GeneratedSpectrum CreateBlackBodySpectrum(double colorTemperature)
        {
            double Planck(double nm) => Math.Pow(nm * 1e-9, -5) / (Math.Exp(C2 / (nm * 1e-9 * colorTemperature)) - 1);
            var at560 = Planck(560);
            return new GeneratedSpectrum(Enumerable.Range(0, Count).Select(i => Planck(FirstWavelength + i * Step) / at560).ToArray());
        }
    }

    public sealed class GeneratedSpectrum
    {
        public GeneratedSpectrum(double[] data)
        {
            Data = data;
        }

        /// <summary>
        /// Relative spectral power, 380 to 780 nm in 5 nm steps.
        /// </summary>
        public double[] Data { get; }
    }
}
