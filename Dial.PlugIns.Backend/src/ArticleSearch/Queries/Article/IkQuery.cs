/*
 * Returns distinct IK ratings in lower case with "ik" removed, so "IK08" and "ik08" both become
 * "08"; blank ratings are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{
    internal class IkQuery : IQuery<string>
    {
        public HashSet<string> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<string>(dataContext.Where(article => !string.IsNullOrWhiteSpace(article.IkRating))
                .Select(article => article.IkRating.ToLower().Replace("ik", "")).OrderBy(x => x));
        }
    }
}
