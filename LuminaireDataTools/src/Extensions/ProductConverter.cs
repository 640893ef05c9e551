/*
 * Casts a general IProduct to its ULD or SLD form with the try pattern. When the product is not of
 * that type, including when it is null, the method returns false and the out value stays null.
 */
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Sld;

namespace LuminaireDataTools.Extensions;

public static class ProductConverter
{
    public static bool TryGetAsUldProduct(IProduct product, out IUldProduct uldProduct)
    {
        // Set first because an out parameter must be assigned on every return path.
        uldProduct = null;

        IUldProduct typedUldProduct = product as IUldProduct;
        if (typedUldProduct is null)
        {
            return false;
        }

        uldProduct = typedUldProduct;
        return true;
    }
    
    public static bool TryGetAsSldProduct(IProduct product, out ISldProduct sldProduct)
    {
        sldProduct = null;

        ISldProduct typedSldProduct = product as ISldProduct;
        if (typedSldProduct is null)
        {
            return false;
        }

        sldProduct = typedSldProduct;
        return true;
    }
}
