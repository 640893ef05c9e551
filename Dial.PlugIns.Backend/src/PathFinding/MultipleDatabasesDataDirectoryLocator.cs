/*
 * Picks out which immediate subdirectories of a root folder hold catalogue data. GetDirectories
 * walks each direct child of the root once, in the order the file system returns them. It keeps a
 * child when that child's own files include either the data version file or both the database info
 * file and the database file. Deeper subfolders are never inspected, and the result is empty when
 * no child qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO.Abstractions;
using Dial.PlugIns.Backend.DatabaseInfoReader;

namespace Dial.PlugIns.Backend.PathFinding
{
    public sealed class MultipleDatabasesDataDirectoryLocator : IDataDirectoryLocator
    {
        private readonly IFileSystem _fileSystem;

        public MultipleDatabasesDataDirectoryLocator(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
        }

        public IEnumerable<IDirectoryInfo> GetDirectories(string rootPath)
        { 
            var databasesRoot = _fileSystem.DirectoryInfo.FromDirectoryName(rootPath);
            var databaseDirectories = new List<IDirectoryInfo>();

            foreach (var subDirectory in databasesRoot.GetDirectories())
            {
                // The helper adds to the list it receives and returns that same instance, so the
                // reassignment keeps one list throughout the loop.
                databaseDirectories = AddDirectoryIfContainsDataForCatalogue(subDirectory, databaseDirectories);
            }

            return databaseDirectories;
        }

        private List<IDirectoryInfo> AddDirectoryIfContainsDataForCatalogue(IDirectoryInfo subDirectory, 
            List<IDirectoryInfo> databaseDirectories)
        {
            var filesWithinSubDirectory = subDirectory.GetFiles();
            var isOnlineData = IsOnlineData(filesWithinSubDirectory);

            if (IsOfflineData(filesWithinSubDirectory)|| isOnlineData)
            {
                databaseDirectories.Add(subDirectory);
            }

            return databaseDirectories;
        }

        private bool IsOnlineData(IFileInfo[] filesWithinSubDirectory)
        {
            return filesWithinSubDirectory.Any(IsDataVersionFile);
        }

        private bool IsOfflineData(IFileInfo[] filesWithinSubDirectory)
        {
            var containsDatabaseInfoFile = filesWithinSubDirectory.Any(IsDatabaseInfoFile);
            var containsDatabaseFile = filesWithinSubDirectory.Any(IsDatabaseFile);

            // Offline data needs both files side by side; a folder with only one of them is
            // skipped unless it also has a data version file.
            return containsDatabaseFile && containsDatabaseInfoFile;
        }

        private bool IsDataVersionFile(IFileInfo file)
        {
            // String == compares the whole file name ordinally and case-sensitively.
            return file.Name == SearchTableLocatorConstants.DataVersionFileName;
        }

        private bool IsDatabaseInfoFile(IFileInfo file)
        {
            return file.Name == DatabaseInfoReader.DatabaseInfoReader.DatabaseInfoFileName;
        }

        private bool IsDatabaseFile(IFileInfo file)
        {
            return file.Name == SearchTableLocatorConstants.DatabaseFileName;
        }
    }
}
