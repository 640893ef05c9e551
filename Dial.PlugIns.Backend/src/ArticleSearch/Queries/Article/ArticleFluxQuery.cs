using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{

    /// <summary>
    /// Defines the <see cref="ArticleFluxQuery" />
    /// </summary>
    internal class ArticleFluxQuery : IQuery<double>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{double}" /></returns>
        public HashSet<double> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Only articles with flux above zero contribute, so missing or zero flux never appears
            // as a filter option. It is the total flux, the value that TotalFluxFilter tests.
            return new HashSet<double>(
                from article in dataContext
                where article.TotalFlux > 0
                orderby article.TotalFlux
                select article.TotalFlux);
        }
    }
}
