/*
 * Collects distinct positive installation lengths, substituting the installation diameter whenever
 * it is positive.
 */
using System.Collections.Generic;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article.InstallationDimensions
{
    public sealed class ArticleInstallationLengthQuery : IQuery<double>
    {
        public HashSet<double> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<double>(dataContext.Where(a => a.InstallationLength > 0 || a.InstallationDiameter > 0).Select(GetInstallationLengthOrDiameter));
        }

        /// <summary>
        /// Installation length 1.2 with installation diameter 0.2 yields 0.2; the length is used
        /// only when the diameter is zero or negative.
        /// </summary>
        private double GetInstallationLengthOrDiameter(Dial.PlugInComponents.Model.Article article)
        {
            if (article.InstallationDiameter > 0)
            {
                return article.InstallationDiameter;
            }

            return article.InstallationLength;
        }
    }
}
