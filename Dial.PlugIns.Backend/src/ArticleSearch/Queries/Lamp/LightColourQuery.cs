/*
 * Gathers the distinct light colour strings from the given articles' lamps and, for articles that
 * have modules, from each module channel's lamp. Blank colours are skipped, and spellings that
 * differ only in letter case count as one value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp
{

    /// <summary>
    /// Defines the <see cref="LightColourQuery" />
    /// </summary>
    internal class LightColourQuery : IQuery<string>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{string}" /></returns>
        public HashSet<string> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // OrdinalIgnoreCase makes the set keep only the first of "Warm" and "warm" that it
            // receives from the sorted sequence; the later one is treated as a duplicate and
            // dropped.
            return new HashSet<string>(
                from article in dataContext
                from item in article.Modules.Any()
                    ? article.Lamps.Where(l => !string.IsNullOrWhiteSpace(l.Color)).Select(l => l.Color).ToList()
                    .Concat(article.Modules.SelectMany(module =>
                        module.Channels.Where(c => !string.IsNullOrWhiteSpace(c.Lamp.Color)).Select(channel => channel.Lamp.Color)))
                    : article.Lamps.Where(l => !string.IsNullOrWhiteSpace(l.Color)).Select(l => l.Color)
                orderby item
                select item, StringComparer.OrdinalIgnoreCase);
        }
    }
}
