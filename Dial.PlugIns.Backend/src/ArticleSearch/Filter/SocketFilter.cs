/*
 * Keeps an article when the Socket of any of its lamps equals a selected socket; a missing or
 * blank selection accepts every article.
 */
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class SocketFilter : IFilter
    {
        private readonly List<string> _selectedSockets;

        public SocketFilter(List<string> selectedSockets)
        {
            _selectedSockets = selectedSockets;
        }

        public bool IsMatch(Article article)
        {
            // Null, empty or all-blank selections disable the filter.
            if (_selectedSockets == null || !_selectedSockets.Any() || _selectedSockets.All(string.IsNullOrEmpty))
            {
                return true;
            }

            // Only Lamps are checked here, so sockets reached through other article data are not
            // considered.
            return article.Lamps.Select(l => l.Socket).Intersect(_selectedSockets).Any();
        }
    }
}
