/*
 * Matches an article whose installation width lies within the selected range, after scaling by
 * 1000 and rounding. A positive installation diameter replaces the width, as in the length filter.
 */
using System;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class InstallationWidthFilter : IFilter
	{
		private readonly Range _selectedRange;

		public InstallationWidthFilter(Range selectedRange)
		{
			_selectedRange = selectedRange;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			RangeFilter filter = new RangeFilter(_selectedRange);
			// Using the same diameter for both length and width keeps round cut-outs consistent
			// across the two filters.
			double val = article.InstallationDiameter > 0 ? article.InstallationDiameter : article.InstallationWidth;
			return filter.IsMatch(Convert.ToInt32(val * 1000));
		}
	}
}
