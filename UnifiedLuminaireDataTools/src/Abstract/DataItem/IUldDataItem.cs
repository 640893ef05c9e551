using System.Collections.Generic;
using M3DToolBox.Abstract;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

namespace UnifiedLuminaireDataTools.Abstract.DataItem
{
    /// <summary>
    /// The luminaire body: size in m (X width, Y length, Z height), rotation in degrees, its light
    /// emitting objects (normal and emergency) and an optional 3D model.
    /// </summary>
    public interface IUldDataItem
    {
        int ArticleId { get; set; }
        string Manufacturer { get; set; }
        IList<UldArticleText> Texts { get; }
        Shape3dCodes Shape { get; set; }
        Vector3D Size { get; set; }
        Vector3D Rotation { get; set; }
        IM3dDescr Model3D { get; set; }
        IUldDataItemRotateParams RotateParams { get; }
        bool IsRotatable { get; set; }
        Vector3D PositionM3D { get; set; }
        Vector3D RotationM3D { get; set; }

        /// <summary>
        /// The light emitting objects' positions are absolute, not relative to PositionM3D.
        /// </summary>
        bool UseAdvancedJointMode { get; set; }
        IList<IUldLightEmittingObject> LightEmittingObjs { get; }
        IList<IUldLightEmittingObject> EmergencyLightEmittingObjs { get; }
    }

    public interface IUldDataItemRotateParams
    {
        /// <summary>
        /// The largest turn about the X, Y and Z axes in degrees.
        /// </summary>
        Vector3D AxisParams { get; set; }
    }

    public enum Shape3dCodes
    {
        NotSet,
        Box,
        Plate,
        Strip,
        RectangleParallelepiped,
        Shape3dRectangular,
        Shape3dCircular
    }
}
