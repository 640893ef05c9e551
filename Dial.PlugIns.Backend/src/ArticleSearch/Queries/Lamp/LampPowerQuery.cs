using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp
{

    /// <summary>
    /// Defines the <see cref="LampPowerQuery" />
    /// </summary>
    internal class LampPowerQuery : IQuery<double>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{double}" /></returns>
        public HashSet<double> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // The module total is formed the same way as for flux, summing positive channel powers
            // per module. Unlike the other queries, this one has no orderby clause.
            return new HashSet<double>(
                  from article in dataContext
                  from item in article.Modules.Any()
                      ? article.Lamps.Where(l => l.Power > 0).Select(l => l.Power).ToList().Concat(article.Modules.Select(module =>
                          module.Channels.Where(c => c.Lamp.Power > 0).Sum(channel => channel.Lamp.Power))).Where(p => p > 0)
                      : article.Lamps.Where(l => l.Power > 0).Select(l => l.Power)
                  select item);
        }
    }
}
