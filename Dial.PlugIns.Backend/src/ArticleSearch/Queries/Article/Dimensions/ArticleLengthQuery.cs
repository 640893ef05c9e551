/*
 * Collects distinct positive lengths, taking an article's diameter in place of its length whenever
 * the diameter is positive, the same choice DimensionsLengthFilter makes.
 */
using System.Collections.Generic;
using Dial.PlugInComponents;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article.Dimensions
{
    public sealed class ArticleLengthQuery : IQuery<double>
    {
        public HashSet<double> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            return new HashSet<double>(dataContext.Where(a => a.Length > 0 || a.Diameter > 0).Select(GetLengthOrDiameter));
        }

        /// <summary>
        /// Diameter wins: length 2 with diameter 0.5 yields 0.5, and length 2 with diameter 0
        /// yields 2.
        /// </summary>
        private double GetLengthOrDiameter(Dial.PlugInComponents.Model.Article article)
        {
            if (article.Diameter > 0)
            {
                return article.Diameter;
            }

            return article.Length;
        }
    }
}
