/*
 * Keeps an article when any direct lamp or any module-channel lamp has a colour index at or above
 * the chosen minimum; an article with no lamps at all never matches.
 */
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class CriFilter : IFilter
    {
        private readonly int _selectedMinCri;

        public CriFilter(int selectedMinCri)
        {
            _selectedMinCri = selectedMinCri;
        }

        public bool IsMatch(Dial.PlugInComponents.Model.Article article)
        {
            if (article.Lamps.Any(l => l.ColorIndex >= _selectedMinCri))
                return true;
            
            if (article.Modules.SelectMany(m => m.Channels).Any(c => c.Lamp.ColorIndex >= _selectedMinCri))
                return true;

            return false;
        }
    }
}
