using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{

    /// <summary>
    /// Defines the <see cref="EfficacyQuery" />
    /// </summary>
    internal class EfficacyQuery : IQuery<double>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{double}" /></returns>
        public HashSet<double> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Requiring both flux and power to be above zero prevents division by zero. For
            // example, 1000 / 10 gives an efficacy of 100.
            return new HashSet<double>(
                from article in dataContext.Where(a => a.Flux > 0 && a.Power > 0)
                orderby article.Flux / article.Power
                select article.Flux / article.Power);
        }
    }
}
