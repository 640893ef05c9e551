/*
 * Checks for catalogue updates as soon as it is constructed and starts the external updater on
 * request. It builds one detector for each search-table location, each reading the timestamp of
 * its Catalogue.dxb, plus one detector with a zero timestamp. A composite detector runs them on a
 * background task and reports through OnUpdateAvailable, which offers a Yes/No prompt on a
 * positive report unless the flag shows one was already displayed. UpdateAll writes an XML file
 * that describes the application and each database, launches the updater with it, and deletes the
 * file when the updater exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Dial.Catalogues.Updater;
using Dial.Catalogues.Updater.Xml;
using Dial.Catalogues.UpdateDetection;
using Dial.Infrastructure.Logging;
using Dial.PlugInComponents.Translations;
using Dial.PlugIns.Models;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Structure;
using Application = System.Windows.Forms.Application;
using IO = System.IO;

namespace Dial.PlugIns.Standard.Offline.Updater
{
    public class PlugInUpdater
    {
        private readonly string _nullDatabaseUpdateIndexUri = "http://www.catalogue-updates.example/common/NullDatabaseUpdateIndex.bin";
        /// <summary>
        /// The updater executable is expected in an Updater subfolder of the application's startup
        /// directory.
        /// </summary>
        private readonly string _updaterPath = IO.Path.Combine(Application.StartupPath, "Updater", "CatalogueUpdater.exe");

        private readonly ILogger _logger;
        private readonly DatabaseAccess _databaseAccess;
        private readonly string _manufacturerOpkName;
        private readonly List<SearchTableLocationInformation> _searchTablePaths;
        /// <summary>
        /// Set once a prompt has been shown, so later availability reports are ignored.
        /// </summary>
        private bool _updateNotificationDisplayed;

        public PlugInUpdater(LoggingController loggingController, DatabaseAccess databaseAccess, List<SearchTableLocationInformation> searchTablePaths, string manufacturerOpkName)
        {
            _logger = loggingController.Factory.CreateForType<PlugInUpdater>();
            _databaseAccess = databaseAccess;
            _searchTablePaths = searchTablePaths;
            _manufacturerOpkName = manufacturerOpkName;

            // Called last, because building the detectors reads the search-table list and the
            // logger assigned above.
            CheckForUpdates();
        }

        private void CheckForUpdates()
        {
            try
            {
                const string catalogueUpdateIndex = @"http://www.catalogue-updates.example/BeldeRio/CatalogueUpdateInformation.bin";
                // A failure while building detectors, such as a database that cannot be opened, is
                // logged below and no check is started.
                var updateDetectors = new List<IUpdateDetector>(_searchTablePaths.Select(x => GetUriBasedUpdateDetector(x, catalogueUpdateIndex)).ToList());
                // Reads no database: NullMetadataReader gives this detector a local timestamp of
                // zero.
                updateDetectors.Add(new UriBasedUpdateDetector(_nullDatabaseUpdateIndexUri, catalogueUpdateIndex, new NullMetadataReader(), Application.ProductVersion, _logger));

                var updateDetector = new CompositeUpdateDetector(updateDetectors);
                updateDetector.IsUpdateAvailable += OnUpdateAvailable;
                // The check runs on a task, so the constructor returns without waiting for any
                // network result.
                Task.Factory.StartNew(updateDetector.CheckForDatabaseUpdate);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "CheckForUpdates failed");
            }
        }

        private UriBasedUpdateDetector GetUriBasedUpdateDetector(SearchTableLocationInformation searchTableLocationInformation, string catalogueUpdateIndex)
        {
            // The database file sits next to the search table, so a table at C:\Cat\Search.tbl
            // maps to C:\Cat\Catalogue.dxb. The connection opened here is closed by
            // DbaMetadataReader after its first read.
            var dba = new DBA(IO.Path.Combine(IO.Path.GetDirectoryName(searchTableLocationInformation.SearchTablePath), "Catalogue.dxb"));
            dba.OpenDBConnection();

            return new UriBasedUpdateDetector(
                GetCatalogueDatabaseUpdateIndexUrl(searchTableLocationInformation.DatabaseInternalName),
                catalogueUpdateIndex,
                new DbaMetadataReader(dba),
                Application.ProductVersion,
                _logger);
        }

        private string GetCatalogueDatabaseUpdateIndexUrl(string databaseInternalName)
        {
            // A blank internal name selects the index at the catalogue root; any other name
            // selects the index inside a folder of that name.
            if (string.IsNullOrWhiteSpace(databaseInternalName))
            {
                return @"http://www.catalogue-updates.example/BeldeRio/CatalogueDatabaseUpdateIndex.bin";
            }
            return @"http://www.catalogue-updates.example/BeldeRio/" + databaseInternalName + @"/CatalogueDatabaseUpdateIndex.bin";
        }

        private void OnUpdateAvailable(bool? updateAvailable)
        {
            if (_updateNotificationDisplayed)
            {
                return;
            }

            // only suggest an update, if is was positively confirmed (null = couldn't check for updates, i.e. no internet connection)

            if (updateAvailable == true)
            {
                // The flag is set before the prompt appears, so reports that arrive while the
                // message box is open do not bring up a second one.
                _updateNotificationDisplayed = true;
                SuggestUpdate();
            }
        }

        private void SuggestUpdate()
        {
            var dialogCaption = Translations.UpdateAvailable;
            var message = Translations.OneOrMoreUpdatesAvailable;
            // The question blocks until it is answered; No simply closes it, and the flag keeps it
            // from coming back.
            var selection = MessageBox.Show(message, dialogCaption, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (selection == MessageBoxResult.Yes)
            {
                UpdateAll();
            }
        }

        public void UpdateAll()
        {
            // The first command-line argument is the program's own path, which the updater already
            // has as the executable; only the arguments after it are handed on, each in quotes.
            var commandLineArguments = Environment.GetCommandLineArgs().Skip(1);
            // For the arguments app.exe, -db and C:\My Data, this gives "-db" "C:\My Data".
            var startupArguments = string.Join(" ", commandLineArguments.Select(argument => "\"" + argument + "\""));

            const string catalogueUpdateInformationUrl = "http://www.catalogue-updates.example/BeldeRio/CatalogueUpdateInformation.bin";

            var databaseUpdateInformation = _searchTablePaths.Select(x => new DatabaseUpdateInformation
                {
                    CatalogueDatabaseUpdateIndexUrl = GetCatalogueDatabaseUpdateIndexUrl(x.DatabaseInternalName),
                    DatabasePath = IO.Path.Combine(IO.Path.GetDirectoryName(x.SearchTablePath) ?? x.SearchTablePath, "Catalogue.dxb"),
                    UpdateLabel = x.DatabaseLabel,
                    UpdateFolderPath = IO.Path.Combine(IO.Path.GetDirectoryName(x.SearchTablePath) ?? x.SearchTablePath, "Update")
                });

            var updateXmlBuilder = new UpdateXmlBuilder(new UpdateInformation
            {
                CatalogueExecutablePath = Application.ExecutablePath,
                CatalogueStartupArguments = startupArguments,
                CatalogueUpdateInformationUrl = catalogueUpdateInformationUrl,
                DatabaseUpdateInformation = databaseUpdateInformation,
                ErrorLogPath = IO.Path.Combine(IO.Path.GetTempPath(), _manufacturerOpkName, "Update", "Error.log")
            });

            // The XML is written to the temp directory and named after the manufacturer name, so
            // "Opk1" yields Opk1_UpdateInfo.xml.
            var xmlFilename = IO.Path.Combine(IO.Path.GetTempPath(), _manufacturerOpkName + "_UpdateInfo.xml");

            updateXmlBuilder.Create(xmlFilename);

            var process = new Process
            {
                StartInfo = new ProcessStartInfo(_updaterPath, "-xml \"" + xmlFilename + "\""),
                EnableRaisingEvents = true
            };

            // Exited fires only because EnableRaisingEvents is set above, and it deletes the XML
            // once the updater process ends.
            process.Exited += (sender, args) => IO.File.Delete(xmlFilename);

            // Starts the updater and returns at once without waiting for it.
            process.Start();
        }
    }
}
