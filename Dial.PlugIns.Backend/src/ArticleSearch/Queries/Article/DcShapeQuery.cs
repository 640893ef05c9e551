using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{

    /// <summary>
    /// Defines the <see cref="DcShapeQuery" />
    /// </summary>
    internal class DcShapeQuery : IQuery<string>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{string}" /></returns>
        public HashSet<string> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Articles with no non-blank shape are skipped, but blank values from an article that
            // passes are still collected.
            return new HashSet<string>(
    from article in dataContext.Where(article => article.DCShape.Any(x => !string.IsNullOrWhiteSpace(x.Value)))
    from item in article.DCShape.Select(dc => dc.Value)
    orderby item
    select item);
        }
    }
}
