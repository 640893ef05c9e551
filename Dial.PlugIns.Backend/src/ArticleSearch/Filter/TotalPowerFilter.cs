/*
 * Keeps an article whose Power lies within the selected double range, passing the bound checks on
 * to RangeFilter.
 */
using Dial.PlugIns.Models.Filter;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class TotalPowerFilter : IFilter
    {
        private readonly Range<double> _selectedRange;

        public TotalPowerFilter(Range<double> selectedRange)
        {
            _selectedRange = selectedRange;
        }

        public bool IsMatch(Article article)
        {
            // A new RangeFilter is built from the stored range on each call, so a null range or
            // null bounds let the article pass.
            var rangeFilter = new RangeFilter(_selectedRange);
            return rangeFilter.IsMatch(article.Power);
        }
    }
}
