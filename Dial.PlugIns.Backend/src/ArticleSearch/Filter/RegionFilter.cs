/*
 * Keeps an article when the name of one of its Regions equals the selected region; a null or empty
 * selection accepts every article.
 */
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    public class RegionFilter : IFilter
    {
        private readonly string _selectedRegion;
        public RegionFilter(string selectedRegion)
        {
            _selectedRegion = selectedRegion;
        }

        public bool IsMatch(Article article)
        {
            if (string.IsNullOrEmpty(_selectedRegion))
            {
                return true;
            }
            // Names are compared exactly, so differences in case or whitespace cause a miss.
            return article.Regions.Select(r => r.Name).Contains(_selectedRegion);
        }
    }
}
