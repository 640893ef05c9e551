using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class LightColourFilter : IFilter
    {
        private readonly string _selectedLightColour;

        public LightColourFilter(string selectedLightColour)
        {
            _selectedLightColour = selectedLightColour;
        }

        public bool IsMatch(Article article)
        {
            // A blank value or a single "-" means no colour was chosen, so every article matches.
            if (_selectedLightColour == null || string.IsNullOrWhiteSpace(_selectedLightColour) || _selectedLightColour.Equals("-"))
            {
                return true;
            }

            //if any lamp matches the color filter return the article
            if (article.Lamps.Select(l => GetLampColor(l)).Contains(_selectedLightColour.ToLower()))
            {
                return true;
            }

            //if any module channel matches the color filter return the article
            if (article.Modules.SelectMany(m => m.Channels.Select(c => GetLampColor(c.Lamp))).Contains(_selectedLightColour.ToLower()))
            {
                return true;
            }

            //in all other cases this article doesn't match the filter
            return false;
        }

        /// <summary>
        /// A lamp without a colour yields an empty string, which never equals a non-blank
        /// selection.
        /// </summary>
        private string GetLampColor(Lamp lamp)
        {
            if (!string.IsNullOrEmpty(lamp.Color))
            {
                return lamp.Color.ToLower();
            }

            return string.Empty;
        }
    }
}
