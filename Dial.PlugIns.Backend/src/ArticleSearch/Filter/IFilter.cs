/*
 * Contract for deciding whether a single article passes a filter.
 */
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    public interface IFilter
    {
        bool IsMatch(Article article);
    }
}
