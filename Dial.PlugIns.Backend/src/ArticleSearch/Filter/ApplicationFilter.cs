/*
 * Passes an article when no application is selected, and otherwise only when at least one of its
 * application values equals a selected one.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class ApplicationFilter : IFilter
    {
        private readonly List<string> _selectedApplications;

        public ApplicationFilter(List<string> selectedApplications)
        {
            _selectedApplications = selectedApplications;
        }

        public bool IsMatch(Dial.PlugInComponents.Model.Article article)
        {
            // A null list, an empty list, or one holding only null or empty strings all count as
            // no selection, so every article matches.
            if (_selectedApplications == null || !_selectedApplications.Any() || _selectedApplications.All(string.IsNullOrEmpty))
                return true;

            return article.Application.Select(a => a.Value).Intersect(_selectedApplications).Any();
        }
    }
}
