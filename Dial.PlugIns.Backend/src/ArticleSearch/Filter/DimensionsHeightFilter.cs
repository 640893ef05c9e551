/*
 * Keeps an article when its height in metres, times 1000 and rounded to an integer number of
 * millimetres, falls in the selected range; for example, 0.12 m is tested as 120.
 */
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class DimensionsHeightFilter : IFilter
    {
        private readonly Range _selectedRange;

        public DimensionsHeightFilter(Range selectedRange)
        {
            _selectedRange = selectedRange;
        }

        public bool IsMatch(Dial.PlugInComponents.Model.Article article)
        {
            RangeFilter rangeFilter = new RangeFilter(_selectedRange);
            
            return rangeFilter.IsMatch(System.Convert.ToInt32(article.Height * 1000));
        }
    }
}
