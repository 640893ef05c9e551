/*
 * Collects the distinct positive installation depths of the given articles; zero or negative
 * depths are left out.
 */
using System.Collections.Generic;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article.InstallationDimensions
{
    public sealed class ArticleInstallationDepthQuery : IQuery<double>
    {
        public HashSet<double> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<double>(dataContext.Where(a => a.InstallationDepth > 0).Select(a => a.InstallationDepth));
        }
    }
}
