/*
 * Gathers the distinct lamp socket strings from the given articles, reading each article's own
 * lamps and, if the article has modules, the lamp of every module channel. Socket values that are
 * null, empty or whitespace are skipped.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp
{

    /// <summary>
    /// Defines the <see cref="SocketQuery" />
    /// </summary>
    internal class SocketQuery : IQuery<string>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{string}" /></returns>
        public HashSet<string> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Duplicates are removed with case-sensitive default string equality, so sockets
            // "E27", "E27" and "GU10" across two articles yield two entries, while "e27" would
            // stay as a third.
            return new HashSet<string>(
                    from article in dataContext
                    from item in article.Modules.Any()
                        ? article.Lamps.Where(l => !string.IsNullOrWhiteSpace(l.Socket)).Select(l => l.Socket).ToList()
                        .Concat(article.Modules.SelectMany(module =>
                            module.Channels.Where(c => !string.IsNullOrWhiteSpace(c.Lamp.Socket)).Select(channel => channel.Lamp.Socket)))
                        : article.Lamps.Where(l => !string.IsNullOrWhiteSpace(l.Socket)).Select(l => l.Socket).ToList()
                    orderby item
                    select item);
        }
    }
}
