using LuminaireDataTools.Impl;
using M3DToolBoxLegacy.Impl.Exceptions;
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

        /// <summary>
        /// Fills the photometry from a photometric file (LDT, IES); a ULD, SLD or unreadable file
        /// throws.
        /// </summary>
        public void LoadFile(string bstrFilename)
        {
            if (!UldCreator.DefaultInstance.TryEnrichPhotometricObj(UldPhotometricObject, bstrFilename))
            {
                throw new WrappedCOMException("Loading photometry failed");
            }
        }

        /// <summary>
        /// Like LoadFile, from the file's bytes.
        /// </summary>
        public void LoadFromSafearray(object pVar)
        {
            if (!UldCreator.DefaultInstance.TryEnrichPhotometricObj(UldPhotometricObject, (byte[])pVar))
            {
                throw new WrappedCOMException("Loading photometry failed");
            }
        }
    }

    /// <summary>
    /// Empty subclass under the Class-suffixed name the legacy interface expects.
    /// </summary>
    public class PhotometricObjClass : PhotometricObj
    {
    }
}
