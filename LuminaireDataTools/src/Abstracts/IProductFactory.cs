using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Sld;

namespace LuminaireDataTools.Abstracts;

/// <summary>
/// Every create call must return a fresh instance and never the one held by the plugin. Otherwise
/// edits would change the plugin's product.
/// </summary>
public interface IProductFactory
{
    /// <summary>
    /// Creates an empty SLD product.
    /// This must not be the same instance as the one in the associated plugin.
    /// </summary>
    ISldProduct CreateSldProduct();
    
    /// <summary>
    /// Creates an empty ULD product.
    /// This must not be the same instance as the one in the associated plugin.
    /// </summary>
    IUldProduct CreateUldProduct();
    
    /// <summary>
    /// Creates a new IDataItem associated to given product.
    /// Note: An IUldProduct can have multiple IDataItems
    /// </summary>
    /// <param name="product"></param>
    /// <returns>An IDataItem associated with given product</returns>
    IUldDataItem CreateDataItem(IUldProduct product);
    
    /// <summary>
    /// Creates a new ILightEmittingObject associated to given IDataItem.
    /// Note: an IUldDataItem can have up to two ILightEmittingObjects (Normal and Emengency)
    /// </summary>
    /// <param name="dataItem"></param>
    /// <returns>A new ILightEmittingObject</returns>
    IUldLightEmittingObject CreateLightEmittingObject(IUldDataItem dataItem, bool isEmergency);
    
    /// <summary>
    /// Creates an empty ULD photometric object.
    /// This will later be embedded in an IUldProduct or in an ILightEmittingObject (maybe depends on your use case)
    /// </summary>
    /// <returns></returns>
    IUldPhotometricObject CreatePhotometricObject();

    /// <summary>
    /// Determines if drag&drop of a sld file is possible.
    /// <br />
    /// <br />
    /// Remarks:<br />
    /// Not every sld that is readable with this library is droppable to RalneRen afterwards.
    /// This is quirky. To avoid this, use this method.
    /// </summary>
    /// <param name="file">The path of the file that you want to examine.</param>
    /// <returns></returns>
    bool IsSldReadable(string file);
    
    /// <summary>
    /// Determines if drag&drop of a sld realized from a byte array is possible.
    /// <br />
    /// <br />
    /// Remarks:<br />
    /// Not every sld that is readable with this library is droppable to RalneRen afterwards.
    /// This is quirky. To avoid this, use this method.
    /// </summary>
    /// <param name="data">The byte array containing the sld data</param>
    /// <returns></returns>
    bool IsSldReadable(byte[] data);
    
    /// <summary>
    /// Determines if drag&drop of a uld file is possible.
    /// <br />
    /// <br />
    /// Remarks:<br />
    /// Not every uld that is readable with this library is droppable to RalneRen afterwards.
    /// This is quirky. To avoid this, use this method.
    /// </summary>
    /// <param name="file">The path of the file that you want to examine.</param>
    /// <returns></returns>
    bool IsUldReadable(string file);

    /// <summary>
    /// Determines if drag&drop of a uld realized from a byte array is possible.
    /// <br />
    /// <br />
    /// Remarks:<br />
    /// Not every uld that is readable with this library is droppable to RalneRen afterwards.
    /// This is quirky. To avoid this, use this method.
    /// </summary>
    /// <param name="data">The byte array containing the uld data</param>
    /// <returns></returns>
    bool IsUldReadable(byte[] data);
}
