using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{

    /// <summary>
    /// Defines the <see cref="ApplicationQuery" />
    /// </summary>
    public sealed class ApplicationQuery : IQuery<string>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{string}" /></returns>
        public HashSet<string> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Every application value of every article is taken, with no blank filter, so a null
            // or empty Value can appear once in the set.
            return new HashSet<string>(
                    from article in dataContext
                    from item in article.Application.Select(a => a.Value)
                    orderby item
                    select item);
        }
    }
}
