/*
 * Keeps an article when any of its lamps, or any lamp in its modules' channels, maps to a selected
 * light colour through LightColorDetector.GetLightColor on its colour temperature. With nothing
 * selected, every article passes.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Models.Enums;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class CalculatedLightColourFilter : IFilter
    {
        private readonly List<CalculatedLightColour> _selectedLightColors;

        public CalculatedLightColourFilter(List<CalculatedLightColour> selectedLightColors)
        {
            _selectedLightColors = selectedLightColors;
        }

        public bool IsMatch(Dial.PlugInComponents.Model.Article article)
        {
            if (_selectedLightColors == null || !_selectedLightColors.Any())
                return true;

            var articleColors = article.Lamps.Select(l => LightColorDetector.GetLightColor(l.ColorTemperature));
            if (articleColors.Intersect(_selectedLightColors).Any())
            {
                return true;
            }

            // Module channels are checked only when no direct lamp matched, so one match from
            // either source is enough; an article with neither lamps nor channels fails.
            var moduleArticleColors = article.Modules.SelectMany(m => m.Channels).Select(l => LightColorDetector.GetLightColor(l.Lamp.ColorTemperature));
            if (moduleArticleColors.Intersect(_selectedLightColors).Any())
            {
                return true;
            }
            
            return false;
        }
    }
}
