/*
 * Gathers the MountingType of every mounting-type entry on every article into a set of distinct
 * values; an article with no entries adds nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{
    internal class MountingTypesQuery : IQuery<string>
    {
        public HashSet<string> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<string>(dataContext.SelectMany(article => article.MountingTypes.Select(mt => mt.MountingType)).OrderBy(x => x));
        }
    }
}
