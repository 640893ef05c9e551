/*
 * Matches an article whose installation depth, scaled by 1000 and rounded to an int, lies within
 * the selected range.
 */
using System;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class InstallationDepthFilter : IFilter
	{
		private readonly Range _selectedRange;

		public InstallationDepthFilter(Range selectedRange)
		{
			_selectedRange = selectedRange;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			RangeFilter filter = new RangeFilter(_selectedRange);
			// Rounding uses Convert.ToInt32, so a value halfway between two ints goes to the even
			// one.
			return filter.IsMatch(Convert.ToInt32(article.InstallationDepth * 1000));
		}
	}
}
