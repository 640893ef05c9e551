/*
 * Tests an article's diameter, or its length when the diameter is not positive, against the
 * selected range after scaling by 1000 to an integer.
 */
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class DimensionsLengthFilter : IFilter
    {
        private readonly Range _selectedRange;

        public DimensionsLengthFilter(Range selectedRange)
        {
            _selectedRange = selectedRange;
        }

        public bool IsMatch(Dial.PlugInComponents.Model.Article article)
        {
            RangeFilter rangeFilter = new RangeFilter(_selectedRange);

            double valToCompare = article.Diameter > 0 ? article.Diameter : article.Length;
            
            // For example, 1.25 becomes 1250; Convert.ToInt32 rounds to the nearest integer, with
            // halves going to the even one.
            return rangeFilter.IsMatch(System.Convert.ToInt32(valToCompare * 1000));
        }
    }
}
