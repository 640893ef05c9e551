using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Impl.LampData;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// A set of lamps of the legacy API, over the unified model's lamp data.
    /// </summary>
    public class LampData
    {
        internal IUldLampData UldLampData { get; } = new UldLampData(null);

        public PhotometricObj PhotometricObj
        {
            set => UldLampData.PhotometricObject = value.UldPhotometricObject;
        }
    }

    /// <summary>
    /// Empty subclass under the Class-suffixed name the legacy interface expects.
    /// </summary>
    public class LampDataClass : LampData
    {
    }
}
