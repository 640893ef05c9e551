/*
 * Matches an article when any lamp power, or any module total load, falls within the selected
 * range. Unlike the flux filter, there is no separate check for a null range.
 */
using System.Linq;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
	internal class LampPowerFilter : IFilter
	{
		private readonly Range<double> _selectedRange;

		public LampPowerFilter(Range<double> selectedRange)
		{
			_selectedRange = selectedRange;
		}

		public bool IsMatch(Dial.PlugInComponents.Model.Article article)
		{
			RangeFilter rangeFilter = new RangeFilter(_selectedRange);

			if (article.Lamps.Any(l => rangeFilter.IsMatch(l.Power)))
			{
				return true;
			}

			// Each module's total load is tested on its own, rather than only the largest, and one
			// module in range is enough.
			if (article.Modules.Any(m => rangeFilter.IsMatch(m.TotalLoad)))
			{
				return true;
			}

			return false;
		}
	}
}
