/*
 * Keeps an article when any of its MountingTypes carries a MountingType string that was selected;
 * a missing or blank selection accepts every article.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class MountingTypeFilter : IFilter
    {
        private readonly List<string> _selectedMountingTypes;
        public MountingTypeFilter(List<string> selectedMountingTypes)
        {
            _selectedMountingTypes = selectedMountingTypes;
        }


        public bool IsMatch(Article article)
        {
            // A null, empty or all-blank list short-circuits to a match.
            if (_selectedMountingTypes == null || !_selectedMountingTypes.Any() || _selectedMountingTypes.All(string.IsNullOrEmpty))
            {
                return true;
            }

            // The article passes when at least one mounting entry's MountingType string equals a
            // selected value exactly.
            return article.MountingTypes.Select(m => m.MountingType).Intersect(_selectedMountingTypes).Any();
        }
    }
}
