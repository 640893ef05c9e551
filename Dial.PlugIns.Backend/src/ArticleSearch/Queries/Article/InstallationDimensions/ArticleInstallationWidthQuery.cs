/*
 * Collects distinct positive installation widths, substituting the installation diameter whenever
 * it is positive.
 */
using System.Collections.Generic;
using Dial.PlugInComponents;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article.InstallationDimensions
{
    public sealed class ArticleInstallationWidthQuery : IQuery<double>
    {
        public HashSet<double> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<double>(dataContext.Where(a => a.InstallationWidth > 0 || a.InstallationDiameter > 0).Select(GetInstallationWidthOrDiameter));
        }

        /// <summary>
        /// Installation width 0.8 with installation diameter 0.3 yields 0.3; the width is used only
        /// when the diameter is zero or negative.
        /// </summary>
        private double GetInstallationWidthOrDiameter(Dial.PlugInComponents.Model.Article article)
        {
            if (article.InstallationDiameter > 0)
            {
                return article.InstallationDiameter;
            }

            return article.InstallationWidth;
        }
    }
}
