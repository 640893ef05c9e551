/*
 * Declares SLDHelperClass as a subclass of SLDHelper that adds no members, so an instance behaves
 * exactly like SLDHelper, with the same bundle handling and errors.
 */
using Dial.Ralneren.UnifiedLuminaireData;
using M3DToolBoxLegacy.Impl.Exceptions;
using UnifiedLuminaireDataTools.Impl;
using SldOperationType = UnifiedLuminaireDataTools.Abstract.Sld.SldOperationType;
using SldProduct = UnifiedLuminaireDataTools.Impl.Sld.SldProduct;
using LuminaireDataTools;
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Impl;
using LuminaireDataTools.Extensions;

namespace Dial.Ralneren.LuminaireDataTools
{
    public class SLDHelperClass : SLDHelper { }
}
