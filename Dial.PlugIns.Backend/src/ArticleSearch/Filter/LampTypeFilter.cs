/*
 * Keeps an article when at least one of its lamps has a DCLampType equal to a selected value; when
 * nothing non-empty is selected, every article passes.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class LampTypeFilter : IFilter
    {
        private readonly List<string> _selectedLampTypes;

        public LampTypeFilter(List<string> selectedLampTypes)
        {
            _selectedLampTypes = selectedLampTypes;
        }

        public bool IsMatch(Article article)
        {
            // A null list, an empty list, or one holding only null or empty strings counts as no
            // selection.
            if (_selectedLampTypes == null || !_selectedLampTypes.Any() || _selectedLampTypes.All(string.IsNullOrEmpty))
            {
                return true;
            }

            // Strings are compared exactly and case-sensitively, so selecting "e27" will not match
            // a lamp typed "E27".
            return article.Lamps.Select(l => l.DCLampType).Intersect(_selectedLampTypes).Any();
        }
    }
}
