/*
 * Keeps an article whose DCLightDistribution entries share at least one Value with the selected
 * distributions; with no usable selection the filter lets every article through.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class LightDistributionFilter : IFilter
    {

        private readonly List<string> _selectedLightDistributions;
        public LightDistributionFilter(List<string> selectedLightDistributions)
        {
            _selectedLightDistributions = selectedLightDistributions;
        }


        public bool IsMatch(Article article)
        {

            // The filter is disabled when the list is null, empty, or made up only of null or
            // empty strings.
            if (_selectedLightDistributions == null || !_selectedLightDistributions.Any() || _selectedLightDistributions.All(string.IsNullOrEmpty))
            {
                return true;
            }

            // Selecting ["A", "B"] matches an article with values ["B", "C"], because "B" is in
            // both sets.
            return article.DCLightDistribution.Select(dc => dc.Value).Intersect(_selectedLightDistributions).Any();
        }
    }
}
