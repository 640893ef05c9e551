/*
 * Collects the names of every region attached to any article as a set of distinct strings;
 * articles without regions contribute nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{
    public sealed class RegionQuery : IQuery<string>
    {
        public HashSet<string> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<string>(dataContext.SelectMany(article => article.Regions.Select(region => region.Name)).OrderBy(x => x));
        }
    }
}
