/*
 * Exposes a getter-only list of sort definitions for ordering articles.
 */
using Dial.PlugIns.Models;
using System.Collections.Generic;

namespace Dial.PlugIns.Backend.ResultList
{
    public interface IArticleSortOrder
    {
        List<SortDefinition> SortOrder { get; }
    }
}
