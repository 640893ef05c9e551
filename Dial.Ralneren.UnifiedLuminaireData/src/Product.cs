using UnifiedLuminaireDataTools.Abstract;

namespace Dial.Ralneren.UnifiedLuminaireData
{
    /// <summary>
    /// One luminaire of the COM-shaped legacy API, over the unified model's product.
    /// </summary>
    public class Product
    {
        public Product(IUldProduct uldProduct)
        {
            UldProduct = uldProduct;
        }

        public IUldProduct UldProduct { get; }

        /// <summary>
        /// Kept beside the product: the unified model stores no filters.
        /// </summary>
        public FilterController FilterController { get; set; }

        public void AddDataItem(DataItem dataItem)
        {
            UldProduct.DataItems.Add(dataItem.UldDataItem);
        }
    }

    /// <summary>
    /// Empty subclass under the Class-suffixed name the legacy interface expects.
    /// </summary>
    public class ProductClass : Product
    {
        public ProductClass(IUldProduct uldProduct)
            : base(uldProduct)
        {
        }
    }
}
