/*
 * Collects every distinct LSLabel value across the articles; unlike the IK and IP queries, it does
 * not filter out blank values.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{
    internal class LabelQuery : IQuery<string>
    {
        public HashSet<string> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<string>(dataContext.SelectMany(a => a.LSLabel.Select(l => l.Value)).OrderBy(x => x));
        }
    }
}
