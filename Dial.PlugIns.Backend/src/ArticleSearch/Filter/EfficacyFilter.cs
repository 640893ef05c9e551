/*
 * Matches an article when its flux divided by its power falls within the selected range, and
 * rejects articles that lack either value.
 */
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class EfficacyFilter : IFilter
	{
		private readonly Range<double> _selectedRange;

		public EfficacyFilter(Range<double> selectedRange)
		{
			_selectedRange = selectedRange;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			// A zero flux or a zero power rejects the article before dividing, so no division by
			// zero reaches the range check.
			if (article.Flux == 0 || article.Power == 0)
			{
				return false;
			}

			RangeFilter rangeFilter = new RangeFilter(_selectedRange);
			return rangeFilter.IsMatch(article.Flux/article.Power);
		}
	}
}
