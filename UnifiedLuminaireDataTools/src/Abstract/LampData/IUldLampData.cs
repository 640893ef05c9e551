using System.Collections.Generic;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace UnifiedLuminaireDataTools.Abstract.LampData
{
    /// <summary>
    /// A set of lamps: flux in lm, load in W, colour temperature in K and the relative spectrum
    /// (380 to 780 nm in 5 nm steps); optionally a photometric object of its own.
    /// </summary>
    public interface IUldLampData
    {
        IList<UldLampText> Texts { get; }
        int NoLamps { get; set; }
        double TotalFlux { get; set; }
        string ColorIndex { get; set; }
        double TotalLoad { get; set; }
        LampDataSource DataSource { get; set; }
        int ColorTemperature { get; set; }
        double[] SpectrumData { get; set; }
        string SpectrumName { get; set; }
        IUldPhotometricObject PhotometricObject { get; set; }
    }

    public class UldLampText
    {
        public string Name { get; set; } = string.Empty;
        public string Color { get; set; } = string.Empty;
    }

    public enum LampDataSource
    {
        PhotometricFile
    }
}
