/*
 * Matches articles whose lamp or module-channel colour temperatures fall inside a selected range,
 * using RangeFilter. The constructor records the lowest and highest temperature that
 * ColourTemperatureQuery finds across the given articles. When the selected range equals exactly
 * those bounds, the filter lets every article through.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class CctFilter : IFilter
    {
        private readonly Range _selectedRange;
        private readonly int _cctMin;
        private readonly int _cctMax;

        public CctFilter(Range selectedRange, List<Dial.PlugInComponents.Model.Article> articles)
        {
            _selectedRange = selectedRange;
            var validCcts = new ColourTemperatureQuery().Fetch(articles);
            // When the query finds no temperatures, both bounds stay 0, so only a selection of
            // exactly 0 to 0 is treated as the full span.
            if (validCcts.Any())
            {
                _cctMin = validCcts.Min();
                _cctMax = validCcts.Max();
            }
        }

        public bool IsMatch(Dial.PlugInComponents.Model.Article article)
        {
            // With bounds 2700 and 6500 and a selection of 2700 to 6500, every article passes,
            // including those without a numeric temperature.
            if (_selectedRange == null || (_selectedRange.Min == _cctMin && _selectedRange.Max == _cctMax)) return true;
            
            var rangeFilter = new RangeFilter(_selectedRange);

            // Non-numeric temperatures are skipped so the conversion cannot fail; a trailing k or K
            // is dropped, as the colour temperature query does.
            var lampColorTemperatures = article.Lamps.Where(l => int.TryParse(l.ColorTemperature?.TrimEnd('k', 'K'), out var _)).Select(l => System.Convert.ToInt32(l.ColorTemperature.TrimEnd('k', 'K')));
            if (lampColorTemperatures.Any(x => rangeFilter.IsMatch(x)))
                return true;

            // Module channels are consulted only when no direct lamp temperature fell in range.
            var moduleChannelColorTemperatures = article.Modules.SelectMany(m => m.Channels).Where(c => int.TryParse(c.Lamp.ColorTemperature?.TrimEnd('k', 'K'), out var _)).Select(c => System.Convert.ToInt32(c.Lamp.ColorTemperature.TrimEnd('k', 'K')));
            if (moduleChannelColorTemperatures.Any(x => rangeFilter.IsMatch(x)))
                return true;

            return false;
        }
    }
}
