/*
 * Stores one set of lamps as settable properties. Strings and the spectrum start empty rather than
 * null, counts, flux and load start at 0, and Texts starts with one blank entry for the first
 * language.
 */
using System;
using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace UnifiedLuminaireDataTools.Impl.LampData
{
    public class UldLampData : IUldLampData
    {
        public UldLampData(IUldLightEmittingObject parent)
        {
        }

        public IList<UldLampText> Texts { get; } = new List<UldLampText> { new UldLampText() };
        public int NoLamps { get; set; }
        public double TotalFlux { get; set; }
        public string ColorIndex { get; set; } = string.Empty;
        public double TotalLoad { get; set; }
        public LampDataSource DataSource { get; set; }
        public int ColorTemperature { get; set; }
        public double[] SpectrumData { get; set; } = Array.Empty<double>();
        public string SpectrumName { get; set; } = string.Empty;
        /// <summary>
        /// Null unless assigned; setting it here does not link the photometric object back to this
        /// lamp data.
        /// </summary>
        public IUldPhotometricObject PhotometricObject { get; set; }
    }
}
