/*
 * Wraps one Luminaire and exposes it three ways: as read and change interfaces, as the light
 * distribution of the first light emitting object (both a calculator and a changeable
 * distribution), and as flat getters. The flat getters read the luminaire, its metadata and that
 * object again on every access. Nothing is cached, so a change made through ChangeModel shows at
 * once in every other member. Members that go through Leo need an object in Leos first, and
 * Module's one-argument factory adds none.
 */
using System.Collections.Generic;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.ErrorHandling.Public;

namespace Dial.PhotometrySuite.Core.BaseFormat
{
    /// <summary>
    /// The flat members read the luminaire, its metadata and its first light emitting object.
    /// </summary>
    internal class PhotometryData : IPhotometryData
    {
        /// <summary>
        /// Created with the instance and never replaced; every member below reads this one object.
        /// </summary>
        private readonly Luminaire _luminaire = new Luminaire();

        /// <summary>
        /// ReadModel and ChangeModel are the same object under two interfaces.
        /// </summary>
        public ILuminaireImmutable ReadModel => _luminaire;
        public ILuminaire ChangeModel => _luminaire;
        public IMessageHandler MsgHandler { get; } = ErrorHandling.Module.CreateMessageHandler();

        private ILightEmittingObject Leo => _luminaire.Leos[0];
        /// <summary>
        /// The cast requires the first object's distribution to be this library's LightDistribution
        /// class; any other implementation makes every distribution member throw
        /// InvalidCastException.
        /// </summary>
        private LightDistribution Distribution => (LightDistribution)Leo.Photometry.LightDistribution;
        public ILightDistributionCalculator Calculations => Distribution;
        public IChangeableLightDistribution ChangeLightDistribution => Distribution;

        public string Manufacturer => _luminaire.Manufacturer;
        public string ReportNumber => _luminaire.Metadata.ReportNumber;
        public string ArticleDescription => _luminaire.ProductName;
        public string ArticleNumber => _luminaire.ProductNumber;
        public string Filename => _luminaire.Metadata.Filename;
        public string Operator => _luminaire.Metadata.DateAndOperator;
        public LdtGeometry Geometry => _luminaire.Geometry;
        public LdtSymmetry Symmetry => Leo.LdtSymmetry;
        public int CCount => Leo.CAngles.Length;
        public double CIncrement => Leo.CIncrement;
        public double[] CAngles => Leo.CAngles;
        public int GCount => Leo.GAngles.Length;
        public double GIncrement => Leo.GIncrement;
        public double[] GAngles => Leo.GAngles;
        public double[] Intensities => Leo.IValues;
        public double LuminaireLength => _luminaire.Length;
        public double LuminaireWidth => _luminaire.Width;
        public double LuminaireHeight => _luminaire.Height;
        public double LeoLength => Leo.Length;
        public double LeoWidth => Leo.Width;
        public double LeoHeightC0 => Leo.HeightC0;
        public double LeoHeightC90 => Leo.HeightC90;
        public double LeoHeightC180 => Leo.HeightC180;
        public double LeoHeightC270 => Leo.HeightC270;
        /// <summary>
        /// Integrated again through the distribution on each read.
        /// </summary>
        public double DownwardFluxFraction => Calculations.IntegratedFluxes.GetDownwardPercentage();
        public double LightOutputRatio => _luminaire.LightOutputRatio;
        public double ConversionFactor => Leo.Photometry.ConversionFactor;
        public double TiltDuringMeasurement => _luminaire.Metadata.Tilt;
        public IReadOnlyList<IEquipmentImmutable> Equipments => _luminaire.Equipments;
        public double[] DirectRatios => _luminaire.DirectRatios;
        public bool IsAbsolutePhotometry => Leo.IsAbsolutePhotometry;
        public ICie15SpectralCalculations Cie15SpectralCalculations { get; } = new Cie15SpectralCalculations();
        /// <summary>
        /// Builds a new calculation on each read and runs the whole TM-30 computation in its
        /// constructor each time; the first equipment must exist and carry a spectrum.
        /// </summary>
        public ITm30SpectralCalculations Tm30SpectralCalculations => new Tm30SpectralCalculations(_luminaire.Equipments[0].Spectrum!);
    }
}
