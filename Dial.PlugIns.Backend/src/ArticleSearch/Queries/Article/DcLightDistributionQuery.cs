using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{

    /// <summary>
    /// Defines the <see cref="DcLightDistributionQuery" />
    /// </summary>
    internal class DcLightDistributionQuery : IQuery<string>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{string}" /></returns>
        public HashSet<string> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // An article is skipped unless at least one of its entries has a non-blank value.
            // Within articles that pass, only entries whose Id is not Unknown are taken.
            return new HashSet<string>(
                from article in dataContext.Where(article => article.DCLightDistribution.Any(x => !string.IsNullOrWhiteSpace(x.Value)))
                from item in article.DCLightDistribution.Where(dc => dc.Id != (int)DcLightDistributionTypes.Unknown).Select(dc => dc.Value)
                orderby item
                select item);
        }
    }
}
