/*
 * Fills ULD objects in place from parsed photometry data: a product (also given its source
 * FileType), a data item, or a light emitting or photometric object (optionally setting shape). It
 * also fills a lamp from equipment and a data item from an IM3dDescr.
 */
using Dial.PhotometrySuite.Core.Public;
using M3DToolBox.Abstract;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts;

public interface IUldObjectEnricher
{
    void Enrich(IUldProduct product, IPhotometryData photometryData, FileType fileType);
    void Enrich(IUldDataItem dataItem, IPhotometryData photometryData);

    void Enrich(
        IUldLightEmittingObject leo,
        IPhotometryData photometryData,
        bool setShape);

    void Enrich(IUldLampData lamp, IEquipmentImmutable equipment);
    void Enrich(IUldPhotometricObject photometricObject, IPhotometryData photometryData, bool setShape);
    void Enrich(IUldDataItem dataItem, IM3dDescr m3d);
}
