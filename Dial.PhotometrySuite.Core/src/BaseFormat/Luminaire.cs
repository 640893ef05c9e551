/*
 * Holds the plain data classes of a luminaire: its light emitting objects, equipment, spectrum and
 * metadata. A light emitting object wraps one LightDistribution and forwards its angle, intensity
 * and flux members to it, so it always reflects the current state of that distribution. Its own
 * sizes are kept beside the distribution, and DetermineShape derives a shape from them. The
 * luminaire exposes each list both as a mutable member and as a read-only view of the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Core.BaseFormat
{
    internal class LightEmittingObject : ILightEmittingObject
    {
        private readonly LightDistribution _ld;

        public LightEmittingObject(ILightDistribution lightDistribution)
        {
            // An existing LightDistribution is kept as the same object, so a rotation through
            // Photometry is seen here; any other distribution is copied with arrays of its own.
            _ld = lightDistribution as LightDistribution ?? new LightDistribution(lightDistribution);
        }

        public IPhotometry Photometry => _ld;
        IPhotometryImmutable ILightEmittingObjectImmutable.Photometry => _ld;
        public double[] CAngles => _ld.CAngles;
        public double[] GAngles => _ld.GAngles;
        /// <summary>
        /// This reads the live array, so after RotateZAxisBy it returns the rotated intensities.
        /// </summary>
        public double[] IValues => _ld.IValues;
        public LdtSymmetry LdtSymmetry => _ld.LdtSymmetry;
        public double TotalFlux => _ld.TotalFlux;
        public double CIncrement => _ld.CIncrement;
        public double GIncrement => _ld.GIncrement;
        public bool IsAbsolutePhotometry => _ld.IsAbsolutePhotometry;
        /// <summary>
        /// The sizes are in millimetres, since ProjectedArea divides them by 1000 to get metres.
        /// </summary>
        public double Length { get; set; }
        public double Width { get; set; }
        public double HeightC0 { get; set; }
        public double HeightC90 { get; set; }
        public double HeightC180 { get; set; }
        public double HeightC270 { get; set; }
        /// <summary>
        /// This keeps its default until DetermineShape is called, and it is not updated when the
        /// sizes change.
        /// </summary>
        public LightEmittingObjectShape LightEmittingObjectShape { get; private set; }

        /// <summary>
        /// Eulumdat sizes: no length is a point, no width a circle of diameter Length (a vertical
        /// cylinder if it has a height), else a rectangle (a cuboid if it has a height).
        /// </summary>
        public void DetermineShape()
        {
            // A single positive height on any of the four sides is enough.
            var hasHeight = new[] { HeightC0, HeightC90, HeightC180, HeightC270 }.Max().IsPositive();
            // A Length and Width of 0 gives Point. Length 600 with Width 0 gives
            // MinusXMinusZSquare, or MinusXMinusZWhd if it has a height. Any positive Width gives
            // Square or Cuboid, even when Length is 0.
            LightEmittingObjectShape =
                !Length.IsPositive() && !Width.IsPositive() ? LightEmittingObjectShape.Point :
                !Width.IsPositive() ? (hasHeight ? LightEmittingObjectShape.MinusXMinusZWhd : LightEmittingObjectShape.MinusXMinusZSquare) :
                hasHeight ? LightEmittingObjectShape.Cuboid : LightEmittingObjectShape.Square;
        }
    }

    internal class Equipment : IEquipmentMutable
    {
        public int Count { get; set; }
        public string LampName { get; set; } = string.Empty;
        public double LuminousFlux { get; set; }
        public string CCT { get; set; } = string.Empty;
        public string CRI { get; set; } = string.Empty;
        public double ConnectedLoad { get; set; }
        public string BallastDesignation { get; set; } = string.Empty;
        public string BallastArticleNumber { get; set; } = string.Empty;
        public ISpectrumImmutable? Spectrum { get; set; }
    }

    internal class Spectrum : ISpectrumImmutable
    {
        public Spectrum(double[] wavelengths, double[] emissionValues)
        {
            Wavelengths = wavelengths;
            EmissionValues = emissionValues;
        }

        public double[] Wavelengths { get; }
        public double[] EmissionValues { get; }
    }

    internal class Metadata : IMetadata
    {
        public string ReportNumber { get; set; } = string.Empty;
        public string Laboratory { get; set; } = string.Empty;
        public string DateAndOperator { get; set; } = string.Empty;
        public string? NearfieldDistances { get; set; }
        public string Filename { get; set; } = string.Empty;
        public double Tilt { get; set; }
    }

    internal class Luminaire : ILuminaireImmutable, ILuminaire
    {
        /// <summary>
        /// Both Leos members return this one list, so items added through the mutable one show up
        /// in the read-only view.
        /// </summary>
        private readonly List<ILightEmittingObject> _leos = new List<ILightEmittingObject>();

        public List<IEquipmentMutable> Equipments { get; set; } = new List<IEquipmentMutable>();
        /// <summary>
        /// This reads the current Equipments, so assigning a new list changes what the read-only
        /// view returns.
        /// </summary>
        IReadOnlyList<IEquipmentImmutable> ILuminaireImmutable.Equipments => Equipments;
        public IList<ILightEmittingObject> Leos => _leos;
        IReadOnlyList<ILightEmittingObjectImmutable> ILuminaireImmutable.Leos => _leos;
        public IMetadata Metadata { get; } = new Metadata();
        public string Manufacturer { get; set; } = string.Empty;
        public string ProductName { get; set; } = string.Empty;
        public string ProductNumber { get; set; } = string.Empty;
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public LdtGeometry Geometry { get; set; }
        /// <summary>
        /// This starts as ten zeros.
        /// </summary>
        public double[] DirectRatios { get; set; } = new double[10];
        public double LightOutputRatio { get; set; }
    }
}
