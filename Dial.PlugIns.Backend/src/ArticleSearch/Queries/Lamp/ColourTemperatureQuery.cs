using System.Collections.Generic;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Lamp
{

    /// <summary>
    /// Defines the <see cref="ColourTemperatureQuery" />
    /// </summary>
    public class ColourTemperatureQuery : IQuery<int>
    {
        /// <summary>
        /// The ConvertToInt
        /// </summary>
        /// <param name = "cct">The cct<see cref = "string" /></param>
        /// <returns>The <see cref = "int" /></returns>
        private int ConvertToInt(string cct)
        {
            // Null, empty or whitespace input becomes 0, the same value TryParse leaves when
            // parsing fails.
            if (string.IsNullOrWhiteSpace(cct))
            {
                return 0;
            }

            // A "k" or "K" unit suffix is removed before parsing, so "3000K" becomes 3000. Any
            // other text makes TryParse fail and gives 0.
            if (cct.ToLower().Contains("k"))
            {
                cct = cct.Replace("k", "").Replace("K", "");
            }

            int.TryParse(cct, out int result);

            return result;
        }

        /// <summary>
        /// The Fetch
        /// </summary>
        /// <param name = "dataContext">The dataContext<see cref = "IEnumerable{Article}" /></param>
        /// <returns>The <see cref = "HashSet{int}" /></returns>
        public HashSet<int> Fetch(IEnumerable<PlugInComponents.Model.Article> dataContext)
        {
            // Blank temperatures are filtered out first, but strings that fail to parse still add
            // a 0 to the set.
            return new HashSet<int>(
                    from article in dataContext
                    from item in article.Modules.Any()
                        ? article.Lamps.Where(l => !string.IsNullOrWhiteSpace(l.ColorTemperature)).Select(lamp => ConvertToInt(lamp.ColorTemperature)).ToList()
                        .Concat(article.Modules.SelectMany(module =>
                            module.Channels.Where(c => !string.IsNullOrWhiteSpace(c.Lamp.ColorTemperature)).Select(channel => ConvertToInt(channel.Lamp.ColorTemperature))))
                        : article.Lamps.Where(l => !string.IsNullOrWhiteSpace(l.ColorTemperature)).Select(lamp => ConvertToInt(lamp.ColorTemperature))
                    orderby item
                    select item);
        }
    }
}
