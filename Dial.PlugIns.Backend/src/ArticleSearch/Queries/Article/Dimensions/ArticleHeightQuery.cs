/*
 * Collects the distinct positive heights of the given articles; articles with a zero or negative
 * height contribute nothing.
 */
using Dial.PlugInComponents;
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article.Dimensions
{
    public sealed class ArticleHeightQuery : IQuery<double>
    {
        public HashSet<double> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<double>(dataContext.Where(a => a.Height > 0).Select(a => a.Height));
        }
    }
}
