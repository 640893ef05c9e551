/*
 * Matches an article whose installation length lies within the selected range, after scaling by
 * 1000 and rounding to an int. A positive installation diameter replaces the length.
 */
using System;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class InstallationLengthFilter : IFilter
	{
		private readonly Range _selectedRange;

		public InstallationLengthFilter(Range selectedRange)
		{
			_selectedRange = selectedRange;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			RangeFilter filter = new RangeFilter(_selectedRange);
			// Diameter wins whenever it is above zero. Length is used only when diameter is zero
			// or negative.
			double val = article.InstallationDiameter > 0 ? article.InstallationDiameter : article.InstallationLength;
			return filter.IsMatch(Convert.ToInt32(val * 1000));
		}
	}
}
