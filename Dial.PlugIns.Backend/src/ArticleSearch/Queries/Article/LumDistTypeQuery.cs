/*
 * Flattens each article's LumDistType entries into one set of distinct strings; blank entries are
 * not removed.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{
    internal class LumDistTypeQuery : IQuery<string>
    {
        public HashSet<string> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<string>(dataContext.SelectMany(a => a.LumDistType).OrderBy(x => x));
        }
    }
}
