/*
 * Merges the ProductTypeName entries of all articles into one set of distinct strings, so a name
 * shared by several articles appears once.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{
    internal class ProductTypeQuery : IQuery<string>
    {
        public HashSet<string> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<string>(dataContext.SelectMany(a => a.ProductTypeName).OrderBy(x => x));
        }
    }
}
