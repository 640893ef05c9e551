/*
 * Keeps an article whose DCShape entries contain at least one Value from the selected shapes; with
 * no usable selection, all articles pass.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class ShapeFilter : IFilter
    {
        private readonly List<string> _selectedShapes;

        public ShapeFilter(List<string> selectedShapes)
        {
            _selectedShapes = selectedShapes;
        }

        public bool IsMatch(Article article)
        {
            // A null, empty or all-blank list means no shape filtering.
            if (_selectedShapes == null || !_selectedShapes.Any() || _selectedShapes.All(string.IsNullOrEmpty))
            {
                return true;
            }

            // A single shared Value between the article's shapes and the selection is enough for a
            // match.
            return article.DCShape.Select(dc => dc.Value).Intersect(_selectedShapes).Any();
        }
    }
}
