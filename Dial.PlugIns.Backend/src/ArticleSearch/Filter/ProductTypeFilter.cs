/*
 * Keeps an article when one of its ProductTypeName strings equals a selected product type; a
 * missing or blank selection accepts every article.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class ProductTypeFilter : IFilter
    {

        private readonly List<string> _selectedProductTypes;
        public ProductTypeFilter(List<string> selectedProductTypes)
        {
            _selectedProductTypes = selectedProductTypes;
        }

        public bool IsMatch(Article article)
        {
            // Null, empty or all-blank lists count as no selection.
            if (_selectedProductTypes == null || !_selectedProductTypes.Any() || _selectedProductTypes.All(string.IsNullOrEmpty))
            {
                return true;
            }

            // ProductTypeName is a sequence of strings here, so any exact, case-sensitive overlap
            // with the selection is enough for a match.
            return article.ProductTypeName.Intersect(_selectedProductTypes).Any();
        }
    }
}
