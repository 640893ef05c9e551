using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Impl.Photometry;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// A photometry of the legacy API, over the unified model's photometric object.
    /// </summary>
    public class PhotometricObj
    {
        internal IUldPhotometricObject UldPhotometricObject { get; } = new UldPhotometricObject();
    }

    /// <summary>
    /// Empty subclass under the Class-suffixed name the legacy interface expects.
    /// </summary>
    public class PhotometricObjClass : PhotometricObj
    {
    }
}
