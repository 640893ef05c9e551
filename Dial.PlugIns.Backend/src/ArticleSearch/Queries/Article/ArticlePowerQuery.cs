using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{

    /// <summary>
    /// Defines the <see cref="ArticlePowerQuery" />
    /// </summary>
    internal class ArticlePowerQuery : IQuery<double>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{double}" /></returns>
        public HashSet<double> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Only articles with power above zero contribute, so zero or negative power is
            // excluded.
            return new HashSet<double>(
                from article in dataContext
                where article.Power > 0
                orderby article.Power
                select article.Power);
        }
    }
}
