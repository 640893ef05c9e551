/*
 * Contract for locating search tables under a root path and reading a data version number from a
 * file.
 */
using Dial.PlugIns.Models;
using Dial.PlugIns.Models.Enums;
using System.Collections.Generic;

namespace Dial.PlugIns.Backend.PathFinding
{
    public interface ISearchTableLocator
    {
        /// <summary>
        /// The result depends on the root path, the lcid and the requested file format.
        /// </summary>
        List<SearchTableLocationInformation> GetSearchTablePaths(string rootPath, int lcid, SearchTableFileFormats fileFormat);
        int GetDataVersionFromFile(string dataPath);
    }
}
