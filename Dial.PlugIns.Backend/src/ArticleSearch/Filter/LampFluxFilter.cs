/*
 * Matches an article when a lamp flux, or the largest module flux, falls within the selected
 * range. A null range passes everything.
 */
using System.Linq;
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    /// <summary>
    /// The lamp check and the module check are alternatives, so either one passing is enough.
    /// </summary>
    internal class LampFluxFilter : IFilter
    {
        private readonly Range<double> _selectedRange;

        public LampFluxFilter(Range<double> selectedRange)
        {
            _selectedRange = selectedRange;
        }

        public bool IsMatch(Article article)
        {
            if(_selectedRange == null)
            {
                return true;
            }

            RangeFilter rangeFilter = new RangeFilter(_selectedRange);

            // Each lamp is tested on its own, so one lamp in range is enough.
            if (article.Lamps.Any(l => rangeFilter.IsMatch(l.Flux)))
            {
                return true;
            }

			// The largest module flux is checked against the same range, bounds included.
			if (article.Modules.Any())
			{
				// The module path is tried only when no lamp matched and at least one module
				// exists. Otherwise Max on an empty sequence would throw.
				double maxFlux = GetMaxFluxOfModules(article);
				if (rangeFilter.IsMatch(maxFlux))
				{
					return true;
				}
			}

			return false;
        }

        private double GetMaxFluxOfModules(Article article)
        {
	        // Sums the lamp flux over each module's channels, then takes the largest sum. For
	        // example, modules with channels 1000 + 500 and 800 give 1500 and 800, and 1500 is the
	        // value tested.
	        return article.Modules.Select(m => m.Channels.Sum(c => c.Lamp.Flux)).Max();
        }
    }
}
