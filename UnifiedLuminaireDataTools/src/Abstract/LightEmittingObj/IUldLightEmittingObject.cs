using System.Collections.Generic;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj
{
    /// <summary>
    /// A luminous area of a data item with its photometry and lamps. Sizes in m: Y is the length
    /// (along C0-C180), X the width (along C90-C270), the heights those of the sides facing C0,
    /// C90, C180 and C270; a circular area has the diameter in Y.
    /// </summary>
    public interface IUldLightEmittingObject
    {
        IUldDataItem Parent { get; set; }
        string Name { get; set; }
        LumDistType DistType { get; set; }
        LightEmittingPartShape Shape2D { get; set; }
        Vector3D Position { get; set; }
        Vector3D Rotation { get; set; }
        Vector3D Size { get; set; }
        double HeightC0 { get; set; }
        double HeightC90 { get; set; }
        double HeightC180 { get; set; }
        double HeightC270 { get; set; }
        bool IsAbsolutePhotometry { get; set; }

        /// <summary>
        /// Setting it links the photometric object back to this one.
        /// </summary>
        IUldPhotometricObject PhotometricObject { get; set; }
        IList<IUldLampData> LampDatas { get; }

        /// <summary>
        /// The luminous area in m² as seen from the direction (C, G) in degrees.
        /// </summary>
        double GetProjectedArea(double cInDegree, double gInDegree);
    }

    public enum LumDistType
    {
        Downward,
        Upward,
        Both
    }

    public enum LightEmittingPartShape
    {
        NotSet,
        Rectangle,
        Circular,
        Round = Circular
    }
}
