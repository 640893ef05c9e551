using System;
using Dial.PhotometrySuite.Core.Public;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Disposable. Create methods return the product itself, while the Try methods report failure
/// through false and leave the product possibly only partly enriched.
/// </summary>
public interface IUldCreator : IDisposable
{
    /// <summary>
    /// Tries to create a new ULD product from a byte array.
    /// </summary>
    /// <param name="data">The byte array containing the binary data</param>
    /// <param name="product">Receives the created ULD product</param>
    /// <returns></returns>
    bool TryCreateUldFromBinary(byte[] data, out IUldProduct product);

    IUldProduct CreateEmptyUld();
    /// <summary>
    /// Returns a DispatchStatus instead of throwing, so callers must check it for Sent or Added.
    /// </summary>
    DispatchStatus SendToProject(IUldProduct product);
    DispatchStatus SendToDatabase(IUldProduct product);
    IProduct CreateFromFile(string file);
    IProduct CreateFromUrl(string file);
    IProduct CreateFromSafeArray(byte[] bytes);
    bool TryEnrichPhotometricObj(IUldPhotometricObject photometricObject, string file);
    bool TryEnrichPhotometricObj(IUldPhotometricObject photometricObject, byte[] data);
    bool TryEnrichDataItem(IUldDataItem dataItem, string file);
    
    /// <summary>
    ///  Enriches given leo based on data from given binary file
    /// </summary>
    /// <param name="leo">The ULD instance that shall be enriched</param>
    /// <param name="file">The local file to process</param>
    /// <returns>True means success</returns>
    bool TryEnrichLightEmittingObj(IUldLightEmittingObject leo, string file);

    /// <summary>
    ///  Enriches given leo based on data from given binary data
    /// </summary>
    /// <param name="leo">The ULD instance that shall be enriched</param>
    /// <param name="file">The byte array containing the data to process</param>
    /// <returns>True means success</returns>
    bool TryEnrichLightEmittingObj(IUldLightEmittingObject leo, byte[] data);
    bool TryEnrichProduct(IUldProduct product, string file);
    bool TryEnrichProduct(IUldProduct product, byte[] data);
}
