/*
 * Matches an article when its width, or its diameter if that is positive, falls within the
 * selected range. The value is scaled by 1000 and rounded to an int before the range check.
 */
using System;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class DimensionsWidthFilter : IFilter
	{
		private readonly Dial.PlugIns.Models.Filter.Range _selectedRange;

		public DimensionsWidthFilter(Dial.PlugIns.Models.Filter.Range selectedRange)
		{
			_selectedRange = selectedRange;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			RangeFilter filter =  new RangeFilter(_selectedRange);
			// A positive diameter takes precedence over width, so round articles are compared by
			// diameter. Convert.ToInt32 rounds half to even, e.g. 0.0625 becomes 62.5 and then 62.
			double val = article.Diameter > 0 ? article.Diameter : article.Width;
			return filter.IsMatch(Convert.ToInt32(val * 1000));
		}
	}
}
