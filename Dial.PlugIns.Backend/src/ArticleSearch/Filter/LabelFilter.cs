/*
 * Matches an article that carries every selected label. An unset selection, meaning null, empty or
 * only blank entries, passes everything.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class LabelFilter : IFilter
	{
		private readonly List<string> _selectedLabels;

		public LabelFilter(List<string> selectedLabels)
		{
			_selectedLabels = selectedLabels;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			if (_selectedLabels == null || !_selectedLabels.Any() || _selectedLabels.All(string.IsNullOrEmpty))
			{
				return true;
			}

			// Unlike the other list filters, this requires all selected labels rather than any one
			// of them. For example, selecting two labels rejects an article that has only one.
			return _selectedLabels.All(x => article.LSLabel.Select(l => l.Value).Contains(x));
		}
	}
}
