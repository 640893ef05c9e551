/*
 * Gathers the distinct colour rendering index values found across the given articles, to offer
 * them as choices. Each article contributes its own lamps and, only when it has modules, also the
 * lamp of every channel in every module.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp
{

    /// <summary>
    /// Defines the <see cref="ColourRenderingIndexQuery" />
    /// </summary>
    public class ColourRenderingIndexQuery : IQuery<int>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{int}" /></returns>
        public HashSet<int> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Values of zero or below are dropped before the set is built, and repeats collapse,
            // so lamps at 80 and 90 plus a channel lamp at 80 give the set {80, 90}.
            return new HashSet<int>(
                    from article in dataContext
                    from item in article.Modules.Any()
                        ? article.Lamps.Where(l => l.ColorIndex > 0).Select(lamp => lamp.ColorIndex).ToList()
                        .Concat(article.Modules.SelectMany(module =>
                            module.Channels.Where(c => c.Lamp.ColorIndex > 0).Select(channel => channel.Lamp.ColorIndex)))
                        : article.Lamps.Where(l => l.ColorIndex > 0).Select(lamp => lamp.ColorIndex)
                    orderby item
                    select item);
        }
    }
}
