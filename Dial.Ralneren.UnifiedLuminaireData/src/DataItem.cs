using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Impl.DataItem;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// A luminaire body of the legacy API, over the unified model's data item.
    /// </summary>
    public class DataItem
    {
        internal IUldDataItem UldDataItem { get; } = new UldDataItem(null);

        public void AddLightEmittingObj(LightEmittingObj lightEmittingObj)
        {
            lightEmittingObj.UldLightEmittingObject.Parent = UldDataItem;
            UldDataItem.LightEmittingObjs.Add(lightEmittingObj.UldLightEmittingObject);
        }

        public void AddEmergencyLightEmittingObj(LightEmittingObj lightEmittingObj)
        {
            lightEmittingObj.UldLightEmittingObject.Parent = UldDataItem;
            UldDataItem.EmergencyLightEmittingObjs.Add(lightEmittingObj.UldLightEmittingObject);
        }
    }

    /// <summary>
    /// Empty subclass under the Class-suffixed name the legacy interface expects.
    /// </summary>
    public class DataItemClass : DataItem
    {
    }
}
