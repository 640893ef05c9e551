/*
 * Collects distinct positive widths, replacing an article's width with its diameter whenever the
 * diameter is positive.
 */
using System.Collections.Generic;
using Dial.PlugInComponents;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article.Dimensions
{
    public sealed class ArticleWidthQuery : IQuery<double>
    {
        public HashSet<double> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<double>(dataContext.Where(a => a.Width > 0 || a.Diameter > 0)
                .Select(GetWidthOrDiameter));
        }

        /// <summary>
        /// Width 0.3 with diameter 0 yields 0.3, and width 0.3 with diameter 0.5 yields 0.5, so
        /// round and rectangular articles share one set of values.
        /// </summary>
        private double GetWidthOrDiameter(Dial.PlugInComponents.Model.Article article)
        {
            if (article.Diameter > 0)
            {
                return article.Diameter;
            }

            return article.Width;
        }
    }
}
