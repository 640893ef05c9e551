/*
 * Holds a data item's values as plain auto-properties whose defaults are never null: zero vectors,
 * an empty manufacturer, one blank text entry and empty lists of light emitting objects.
 * DataItemRotateParams either starts with zero axis limits or takes them from an IRotateParams.
 */
using System.Collections.Generic;
using M3DToolBox.Abstract;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    public class UldDataItem : IUldDataItem
    {
        public UldDataItem(IUldProduct parent)
        {
        }

        public int ArticleId { get; set; }
        public string Manufacturer { get; set; } = string.Empty;
        /// <summary>
        /// Starts with one entry, so Texts[0], the first language, can be written without adding an
        /// entry first.
        /// </summary>
        public IList<UldArticleText> Texts { get; } = new List<UldArticleText> { new UldArticleText() };
        public Shape3dCodes Shape { get; set; }
        public Vector3D Size { get; set; } = new Vector3D(0, 0, 0);
        public Vector3D Rotation { get; set; } = new Vector3D(0, 0, 0);

        /// <summary>
        /// Not stored in the file.
        /// </summary>
        public IM3dDescr Model3D { get; set; }
        public IUldDataItemRotateParams RotateParams { get; } = new DataItemRotateParams();
        public bool IsRotatable { get; set; }
        public Vector3D PositionM3D { get; set; } = new Vector3D(0, 0, 0);
        public Vector3D RotationM3D { get; set; } = new Vector3D(0, 0, 0);
        public bool UseAdvancedJointMode { get; set; }
        /// <summary>
        /// Normal and emergency objects are kept in separate lists; CreateProduct chooses the list
        /// by the surface's Emergency flag and takes its last entry as the object it just added.
        /// </summary>
        public IList<IUldLightEmittingObject> LightEmittingObjs { get; } = new List<IUldLightEmittingObject>();
        public IList<IUldLightEmittingObject> EmergencyLightEmittingObjs { get; } = new List<IUldLightEmittingObject>();
    }

    public class DataItemRotateParams : IUldDataItemRotateParams
    {
        public DataItemRotateParams()
        {
        }

        public DataItemRotateParams(IRotateParams rotateParams)
        {
            // Builds a new Vector3D from the given axis limits instead of keeping the
            // IRotateParams object.
            AxisParams = new Vector3D(rotateParams.AxisParams);
        }

        public Vector3D AxisParams { get; set; } = new Vector3D(0, 0, 0);
    }
}
