/*
 * Resolves the full path of the search table file for each catalogue database under a root folder.
 * TryGetSearchTablePaths asks the directory locator for database folders and reads an optional
 * data version number for each one. It then reads the database info from the matching folder,
 * builds the table path from root, internal name, version and language id, and collects one entry
 * per distinct internal name. When the locator finds no database folder, the root itself is
 * treated as a single database with an empty label. GetSearchTablePaths wraps this and throws
 * instead of returning false.
 */
using Dial.PlugIns.Models.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using Dial.PlugIns.Backend.DatabaseInfoReader;
using Dial.PlugIns.Models;

namespace Dial.PlugIns.Backend.PathFinding
{
    public class SearchTableLocator : ISearchTableLocator
    {
        private const int DataVersionNotApplicable = 0;
        private const int DataVersionNotRead = -1;
        /// <summary>
        /// Holds the last value parsed by GetDataVersionFromFile; int.TryParse sets it to 0 when
        /// the file content is not a number.
        /// </summary>
        private int _dataVersion;

        private readonly IDataDirectoryLocator _directoryLocator;
        private readonly IFileSystem _fileSystem;

        public SearchTableLocator()
        {
            _fileSystem = new FileSystem();
            _directoryLocator = new MultipleDatabasesDataDirectoryLocator(_fileSystem);
            _dataVersion = DataVersionNotRead;
        }

        public SearchTableLocator(IDataDirectoryLocator directoryLocator,
                                  IFileSystem fileSystem)
        {
            _directoryLocator = directoryLocator;
            _fileSystem = fileSystem;
        }

        public List<SearchTableLocationInformation> GetSearchTablePaths(string rootPath, int lcid, SearchTableFileFormats fileFormat)
        {
            if (!TryGetSearchTablePaths(rootPath, lcid, out var output, fileFormat))
            {
                // Thrown when any database lacks a search table in the requested language, in 2057
                // and in 0; the partly filled list is not returned.
                throw new FileNotFoundException();
            }

            return output;
        }

        public bool TryGetSearchTablePaths(string rootPath, int lcid, out List<SearchTableLocationInformation> dataInformation, SearchTableFileFormats fileFormat)
        {
            if (string.IsNullOrWhiteSpace(rootPath))
            {
                throw new ArgumentException("rootPath ist not allowed to be null or empty");
            }

            dataInformation = new List<SearchTableLocationInformation>();
            var dataDirectories = _directoryLocator.GetDirectories(rootPath);

            if (dataDirectories.Any())
            {
                foreach (var dataDirectory in dataDirectories)
                {
                    var newestDataVersion = GetDataVersionFromFile(dataDirectory.FullName);
                    var dataPath = dataDirectory;

                    // A non-zero version n means the info file is read from subfolder n of the
                    // database folder; 0 keeps the database folder itself.
                    if (newestDataVersion != DataVersionNotApplicable)
                    {
                        dataPath = _fileSystem.DirectoryInfo.FromDirectoryName(_fileSystem.Path.Combine(dataDirectory.FullName, newestDataVersion.ToString()));
                    }

                    var databaseInfoReader = new DatabaseInfoReader.DatabaseInfoReader();
                    var dbInfo = databaseInfoReader.ReadDatabaseInfo(dataPath);

                    // The table path is built from rootPath and the internal name from the info
                    // file, not from the folder the locator found. One missing table aborts the
                    // whole call with false, leaving dataInformation partly filled.
                    if (!TryGetSearchTablePath(rootPath, dbInfo.InternalName, newestDataVersion, lcid, out var searchTablePath, fileFormat))
                    {
                        return false;
                    }

                    var databaseInternalName = dbInfo.InternalName;
                    // Falls back to 2057, then to the label stored under key 0.
                    var databaseLabelForSelectedLanguage = databaseInfoReader.GetTranslatedDatabaseLabel(dbInfo, lcid);

                    // When two folders report the same internal name, only the first folder's
                    // entry is kept.
                    if (dataInformation.All(di => di.DatabaseInternalName != databaseInternalName))
                    {
                        dataInformation.Add(new SearchTableLocationInformation
                        {
                            DatabaseInternalName = databaseInternalName,
                            DatabaseLabel = databaseLabelForSelectedLanguage,
                            SearchTablePath = searchTablePath
                        });
                    }
                }
            }
            else
            {
                // With no catalogue folder below the root, the root's own version file decides the
                // subfolder, and the empty default label adds no path segment, giving for example
                // root/7/SearchTable(1031).zip.
                var newestDataVersion = GetDataVersionFromFile(rootPath);

                if (!TryGetSearchTablePath(rootPath, SearchTableLocatorConstants.DefaultDatabaseLabel, newestDataVersion, lcid, out var searchTablePath, fileFormat))
                {
                    return false;
                }
                dataInformation.Add(new SearchTableLocationInformation
                {
                    DatabaseInternalName = SearchTableLocatorConstants.DefaultDatabaseLabel,
                    DatabaseLabel = SearchTableLocatorConstants.DefaultDatabaseLabel,
                    SearchTablePath = searchTablePath
                });
            }

            return true;
        }

        internal bool TryGetSearchTablePath(string rootPath, string databaseLabel, int dataVersion, int lcid, out string output, SearchTableFileFormats fileFormat)
        {
            var searchTableFile = string.Empty;
            output = string.Empty;

            // Tries the requested language id first, then 2057, then 0, and the first file that
            // exists wins. If none exists, the method returns false and output stays empty.
            searchTableFile = BuildPathToSearchTableFile(rootPath, databaseLabel, dataVersion, lcid, fileFormat);

            if (!_fileSystem.File.Exists(searchTableFile))
            {
                searchTableFile = BuildPathToSearchTableFile(rootPath, databaseLabel, dataVersion, 2057, fileFormat);

                if (!_fileSystem.File.Exists(searchTableFile))
                {
                    searchTableFile = BuildPathToSearchTableFile(rootPath, databaseLabel, dataVersion, 0, fileFormat);
                }

                if (!_fileSystem.File.Exists(searchTableFile))
                {
                    return false;
                }
            }

            output = searchTableFile;
            return true;
        }

        public int GetDataVersionFromFile(string dataPath)
        {
            var dataVersionFile = _fileSystem.Path.Combine(dataPath, SearchTableLocatorConstants.DataVersionFileName);

            if (_fileSystem.File.Exists(dataVersionFile))
            {
                // int.TryParse accepts surrounding whitespace, so content such as "7" followed by
                // a newline yields 7; any other content, or a missing file, yields 0.
                var dataVersionContent = _fileSystem.File.ReadAllText(dataVersionFile);

                if (int.TryParse(dataVersionContent, out _dataVersion))
                {
                    return _dataVersion;
                }
            }

            return DataVersionNotApplicable;
        }

        internal string BuildPathToSearchTableFile(string rootPath, string databaseLabel, int dataVersion, int lcid, SearchTableFileFormats fileFormat)
        {
            string dataVersionPath = dataVersion.ToString();

            // Version 0 becomes an empty segment, which Path.Combine skips, so unversioned data
            // sits directly in the database folder.
            if (dataVersion == 0)
            {
                dataVersionPath = string.Empty;
            }

            string fileExtension = string.Empty;

            // Any other format leaves the extension empty, giving a bare SearchTable(lcid) file
            // name.
            switch (fileFormat)
            {
                case SearchTableFileFormats.ZipFormat:
                    fileExtension = ".zip";
                    break;

                case SearchTableFileFormats.XmlFormat:
                    fileExtension = ".xml";
                    break;
            }

            var searchTableNameWithFileExtension = string.Format(SearchTableLocatorConstants.SearchTableNamePattern + fileExtension, lcid);

            // Example: root, "Lamps", version 7, lcid 1031 and ZipFormat give
            // root/Lamps/7/SearchTable(1031).zip.
            return _fileSystem.Path.Combine(rootPath, databaseLabel, dataVersionPath, searchTableNameWithFileExtension);
        }
    }

    class SearchTableLocatorConstants
    {
        public const string DefaultDatabaseLabel = "";
        public const string DataVersionFileName = "DataVersion";
        public const string SearchTableNamePattern = "SearchTable({0})";
        public const string DatabaseFileName = "Catalogue.dxb";
    }
}
