/*
 * Contract for listing directories, as file-system abstraction objects, found from a root path.
 */
using System.Collections.Generic;
using System.IO.Abstractions;

namespace Dial.PlugIns.Backend.PathFinding
{
    public interface IDataDirectoryLocator
    {
        IEnumerable<IDirectoryInfo> GetDirectories(string rootPath);
    }
}
