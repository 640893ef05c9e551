using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// A luminous area of the legacy API, over the unified model's light emitting object. The list
    /// of the data item that it is added to makes it a normal or an emergency one.
    /// </summary>
    public class LightEmittingObj
    {
        internal IUldLightEmittingObject UldLightEmittingObject { get; } = new UldLightEmittingObject(false, null);

        public PhotometricObj PhotometricObj
        {
            set => UldLightEmittingObject.PhotometricObject = value.UldPhotometricObject;
        }

        public void AddLampData(LampData lampData)
        {
            UldLightEmittingObject.LampDatas.Add(lampData.UldLampData);
        }
    }

    /// <summary>
    /// Empty subclass under the Class-suffixed name the legacy interface expects.
    /// </summary>
    public class LightEmittingObjClass : LightEmittingObj
    {
    }
}
