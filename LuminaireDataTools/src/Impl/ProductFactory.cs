/*
 * Builds the ULD and SLD product model objects of UnifiedLuminaireDataTools for callers that only
 * know the IProductFactory interface. The creation methods construct the concrete types directly
 * and return them, leaving their lifetime to the caller. The readability checks instead create a
 * short-lived product, ask it whether a file path or byte buffer can be read, and dispose it
 * before returning the answer.
 */
using LuminaireDataTools.Abstracts;
using LuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Photometry;
using UnifiedLuminaireDataTools.Impl.Sld;

namespace LuminaireDataTools.Impl
{
    /// <inheritdoc />
    public sealed class ProductFactory : IProductFactory
    {
        /// <summary>
        /// Set on the first read of DefaultInstance and reused afterwards; the factory has no other
        /// state.
        /// </summary>
        private static IProductFactory _defaultInstance;

        /// <summary>
        /// The default <see cref="IProductFactory"/> of this library.
        /// </summary>
        public static IProductFactory DefaultInstance => _defaultInstance ?? (_defaultInstance = new ProductFactory());

        /// <inheritdoc />
        public ISldProduct CreateSldProduct() => new SldProduct();

        /// <inheritdoc />
        public IUldProduct CreateUldProduct() => new UldProduct();

        /// <inheritdoc />
        public IUldDataItem CreateDataItem(IUldProduct product) => new UldDataItem(product);

        /// <inheritdoc />
        public IUldLightEmittingObject CreateLightEmittingObject(IUldDataItem dataItem, bool isEmergency) => new UldLightEmittingObject(isEmergency, dataItem);

        /// <inheritdoc />
        public IUldPhotometricObject CreatePhotometricObject() => new UldPhotometricObject();

        /// <inheritdoc />
        public bool IsSldReadable(string file)
        {
            // The product exists only to run the check. The using block disposes it when the block
            // is left, both after the result is returned and if IsFileReadable throws.
            using (SldProduct product = new SldProduct())
            {
                return product.IsFileReadable(file);
            }
        }

        /// <inheritdoc />
        public bool IsSldReadable(byte[] data)
        {
            // Same pattern as the path overload, but the check runs on an in-memory buffer.
            using (SldProduct product = new SldProduct())
            {
                return product.IsFileReadable(data);
            }
        }

        /// <inheritdoc />
        public bool IsUldReadable(string file)
        {
            // A separate ULD product runs this check, so SLD and ULD input are each tested by
            // their own product type.
            using (UldProduct product = new UldProduct())
            {
                return product.IsFileReadable(file);
            }
        }

        /// <inheritdoc />
        public bool IsUldReadable(byte[] data)
        {
            // Buffer variant of the ULD check, disposed the same way.
            using (UldProduct product = new UldProduct())
            {
                return product.IsFileReadable(data);
            }
        }
    }
}
