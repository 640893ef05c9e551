/*
 * Gathers the distinct lamp type strings from the given articles' lamps and, when an article has
 * modules, from the lamp in each module channel. Null, empty or whitespace-only types are left
 * out, so they never become an option.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp
{

    /// <summary>
    /// Defines the <see cref="LampTypeQuery" />
    /// </summary>
    public sealed class LampTypeQuery : IQuery<string>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{string}" /></returns>
        public HashSet<string> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // The set uses default string equality, which is case-sensitive, so "LED" and "led"
            // both stay as separate entries, unlike the set in LightColourQuery that ignores case.
            return new HashSet<string>(
                    from article in dataContext
                    from item in article.Modules.Any()
                        ? article.Lamps.Where(l => !string.IsNullOrWhiteSpace(l.DCLampType)).Select(l => l.DCLampType).ToList()
                        .Concat(article.Modules.SelectMany(module =>
                            module.Channels.Where(c => !string.IsNullOrWhiteSpace(c.Lamp.DCLampType)).Select(channel => channel.Lamp.DCLampType)))
                        : article.Lamps.Where(l => !string.IsNullOrWhiteSpace(l.DCLampType)).Select(l => l.DCLampType)
                    orderby item
                    select item);
        }
    }
}
