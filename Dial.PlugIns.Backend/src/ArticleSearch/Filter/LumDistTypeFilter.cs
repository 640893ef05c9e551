/*
 * Keeps an article when its LumDistType strings and the selected types overlap in at least one
 * exact value; a missing or blank selection accepts every article.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class LumDistTypeFilter : IFilter
    {
        private readonly List<string> _selectedLumDistTypes;
        public LumDistTypeFilter(List<string> selectedLumDistTypes)
        {
            _selectedLumDistTypes = selectedLumDistTypes;
        }

        public bool IsMatch(Article article)
        {
            // Null, empty, or all-blank selections mean no filtering.
            if (_selectedLumDistTypes == null || !_selectedLumDistTypes.Any() || _selectedLumDistTypes.All(string.IsNullOrEmpty))
            {
                return true;
            }

            // LumDistType is already a sequence of strings, so it is intersected directly, with no
            // projection.
            return article.LumDistType.Intersect(_selectedLumDistTypes).Any();
        }
    }
}
