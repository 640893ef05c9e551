/*
 * Contract that reduces a whole sequence of articles to one SearchPossibilities result, rather
 * than one result per article.
 */
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Models.Queries;
using System.Collections.Generic;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries
{
    public interface IProductInformationProvider
    {
        SearchPossibilities GetProductInformation(IEnumerable<Dial.PlugInComponents.Model.Article> articles);
    }
}
