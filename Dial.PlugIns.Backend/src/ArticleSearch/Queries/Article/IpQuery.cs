using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{
    internal class IpQuery : IQuery<string>
    {
        public HashSet<string> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            // An article qualifies if any entry is non-blank, and only its non-blank values are
            // taken.
            return new HashSet<string>(dataContext
                .Where(article => article.DCProtection.Any(x => !string.IsNullOrWhiteSpace(x.Value)))
                .SelectMany(article => article.DCProtection.Select(dc => dc.Value).Where(v => !string.IsNullOrWhiteSpace(v))).OrderBy(x => x));
        }
    }
}
