using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{

    /// <summary>
    /// Defines the <see cref="EmergencyLightingPowerSupplyQuery" />
    /// </summary>
    internal class EmergencyLightingPowerSupplyQuery : IQuery<string>
    {
        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{string}" /></returns>
        public HashSet<string> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Every supply string is collected as is, compared case-sensitively and with no blank
            // filter.
            return new HashSet<string>(
                    from article in dataContext
                    from item in article.EmergencyPowerSupply
                    orderby item
                    select item);
        }
    }
}
