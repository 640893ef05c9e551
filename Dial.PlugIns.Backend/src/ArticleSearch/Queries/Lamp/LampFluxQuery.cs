using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp
{

    /// <summary>
    /// Defines the <see cref="LampFluxQuery" />
    /// </summary>
    internal class LampFluxQuery : IQuery<double>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{double}" /></returns>
        public HashSet<double> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Each module contributes one value, the sum of its positive channel fluxes, rather
            // than one value per channel. For example, channels of 500 and 300 give 800. A module
            // whose sum is 0 is dropped.
            return new HashSet<double>(
                from article in dataContext
                from item in article.Modules.Any()
                    ? article.Lamps.Where(l => l.Flux > 0).Select(l => l.Flux).ToList()
                    .Concat(article.Modules.Select(module =>
                        module.Channels.Where(c => c.Lamp.Flux > 0).Sum(channel => channel.Lamp.Flux)))
                        .Where(p => p > 0)
                    : article.Lamps.Where(l => l.Flux > 0).Select(l => l.Flux)
                orderby item
                select item);
        }
    }
}
