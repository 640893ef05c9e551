/*
 * Starts the plug-in: reads and localizes the configuration, sets up language, logging and
 * statistics, and ends the process when the manufacturer's license check fails. It then shows a
 * splash screen, finds every catalogue search table for the current language, keeps those whose
 * catalogue has luminaire rows, and opens the last used or first one through the shared
 * DatabaseAccess. The first ArticlesRead from DatabaseAccess builds the main window and closes the
 * splash screen. Later ArticlesRead events, raised after the user picks another database, only
 * refresh the article search. Export paths are cleared on exit, while the last database label is
 * kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Dial.Infrastructure.Logging;
using Dial.PlugIns.Backend.Configuration;
using Dial.PlugIns.Backend.DataCorrection;
using Dial.PlugIns.Backend.PathFinding;
using Dial.PlugIns.Models;
using Dial.PlugIns.Models.Enums;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Dial.PlugIns.Standard.Offline.Resources;
using Dial.PlugIns.Standard.Offline.Updater;
using Dial.DCF.LicenseValidator;
using Dial.PlugInComponents.Translations;
using Ookii.Dialogs.Wpf;
using System.Windows.Threading;
using Dial.PlugIns.Standard.Offline.Properties;

namespace Dial.PlugIns.Standard.Offline
{
    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        private LanguageController _languageController;

        private LoggingController _loggingController;

        private StatisticsController _statisticsController;

        private ILogger _logger;

        private DatabaseAccess _databaseAccess;

        private PlugInUpdater _updater;

        private LocalizedConfiguration _config;

        /// <summary>
        /// Catalogues that passed DatabaseHasArticles; these are listed in the main window and used
        /// to pick the database to open. It stays null if locating the search tables failed.
        /// </summary>
        private List<SearchTableLocationInformation> _searchTablePaths;

        /// <summary>
        /// Every search table found, including catalogues without articles; only the updater gets
        /// this list. Example: with three catalogues found, one of them empty, the updater sees
        /// three and the main window two.
        /// </summary>
        private List<SearchTableLocationInformation> _searchTablePathsAll;

        /// <summary>
        /// Shown in App_OnStartup, then hidden and closed in LoadMainWindow once the first articles
        /// have been read.
        /// </summary>
        private SplashScreen _splashScreen;

        private MainWindow _mainWindow;

        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            var configurationReader = new ConfigurationReader();
            var config = configurationReader.ReadConfiguration(Resource.Configuration);
            _languageController = new LanguageController(config.SupportedLanguages, Environment.GetCommandLineArgs());
            _loggingController = new LoggingController();
            _statisticsController = new StatisticsController(config.ManufacturerOpkName);
            _logger = _loggingController.Factory.CreateForType<App>();
            // Localizing needs the language id, so the language controller must exist first; the
            // unlocalized config is still used above for the statistics controller.
            _config = configurationReader.LocalizeConfiguration(config, _languageController.LanguageId);

            // new Guid throws a FormatException when SetupGuid is not in a GUID format.
            _loggingController.InitializeRemoteLogger(_config.ManufacturerOpkName, new Guid(_config.SetupGuid));

            var validator = new DcfLicenseValidator("Standard Offline PlugIn", _config.DcfGuid, _logger);

            // The license must allow offering luminaires or lamps for this manufacturer. Otherwise
            // the user is told, the API logger factory is disposed and Environment.Exit ends the
            // process with code 1, before any splash screen or database work.
            if (!validator.LicenseContainsOfferLuminaireOrOfferLamp(_config.ManufacturerOpkName))
            {
                MessageBox.Show(Translations.PartnershipExpiredText, Translations.PartnershipExpiredTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                _loggingController.ApiLoggerFactory.Dispose();
                Environment.Exit(1);
            }

            _splashScreen = new SplashScreen();
            _splashScreen.Show();

            _databaseAccess = DatabaseAccess.GetInstance();
            // Search table paths must be filled before InitializeDataAccess picks one and before
            // the updater receives the full list. The updater comes first: the articles are read
            // on this thread, and ArticlesRead hands the updater to the main window.
            GetSearchTablePaths(_config.ManufacturerOpkName);
            InitializeUpdater(_config.ManufacturerOpkName);
            InitializeDataAccess();
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
            // The export paths are cleared on every exit, so each session starts without them,
            // while LastDatabase and LastRegion are saved as they are.
            Settings.Default.ExportPathIesXmls = string.Empty;
            Settings.Default.ExportPathPhotometries = string.Empty;
            Settings.Default.Save();

            _loggingController.ApiLoggerFactory?.Dispose();
        }

        private void GetSearchTablePaths(string manufacturerOpkName)
        {
            // Catalogues are looked for under the common application data folder, in a subfolder
            // named after the manufacturer OPK name.
            var unArchivedCatalogueDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"RalneRen Plugins", manufacturerOpkName);

            try
            {
                var pathFinder = new SearchTableLocator();
                 _searchTablePathsAll = pathFinder.GetSearchTablePaths(unArchivedCatalogueDir, _languageController.LanguageId, SearchTableFileFormats.SearchTableExtension);
                // Each catalogue is opened once here to count its articles. If anything in this
                // block throws, the error is only logged and _searchTablePaths stays null.
                _searchTablePaths = _searchTablePathsAll.Where(DatabaseHasArticles).ToList();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Can't read SearchTable paths");
            }
        }

        /// <summary>
        /// Opens the Catalogue.dxb beside the search table just to count luminaire rows, then
        /// closes the connection again. A catalogue that can't be read is logged and counts as one
        /// without articles, so that the others can still be browsed.
        /// </summary>
        private bool DatabaseHasArticles(SearchTableLocationInformation searchTableLocationInformation)
        {
            var databaseFilePath = Path.Combine(Path.GetDirectoryName(searchTableLocationInformation.SearchTablePath), "Catalogue.dxb");
            // This call is outside the try, so if creating the DBA throws, the exception leaves
            // the Where query and is logged by GetSearchTablePaths instead of here.
            var dba = _databaseAccess.InitializeDba(databaseFilePath);
            try
            {
                dba.OpenDBConnection();
                var articles = dba.GetLuminaireTable(false);
                return articles.Rows.Count > 0;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Can't read " + databaseFilePath);
                return false;
            }
            finally
            {
                // Runs on success and on failure alike, including when opening the connection
                // threw.
                dba.CloseDBConnection();
            }
        }

        private void InitializeDataAccess()
        {
            // Subscribed before InitializeDatabaseAccess starts reading, so an ArticlesRead raised
            // during that call still reaches LoadMainWindow.
            _databaseAccess.ArticlesRead += LoadMainWindow;

            var databasePath = GetSearchTablePath();

            try
            {
                _databaseAccess.InitializeDatabaseAccess(databasePath, _loggingController, _languageController);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Can't initialize DatabaseAccess");
            }
        }

        /// <summary>
        /// Picks the catalogue whose label equals the saved LastDatabase, else the first catalogue
        /// with articles. Example: with "B" saved and paths labelled "A" and "B", B is chosen; with
        /// "C" or nothing saved, A is chosen. The list must hold at least one entry, since First
        /// throws on an empty list, and the label comparison is case-sensitive.
        /// </summary>
        private SearchTableLocationInformation GetSearchTablePath()
        {
            var pathInformation = _searchTablePaths.First();
            if (!string.IsNullOrEmpty(Settings.Default.LastDatabase))
            {
                if (_searchTablePaths.Any(x => x.DatabaseLabel.Equals(Settings.Default.LastDatabase)))
                {
                    pathInformation = _searchTablePaths.First(x => x.DatabaseLabel.Equals(Settings.Default.LastDatabase));
                }
            }

            return pathInformation;
        }
        
        private void InitializeUpdater(string manufacturerOpkName)
        {
            // The updater gets the unfiltered list, so it includes catalogues that currently hold
            // no articles.
            _updater = new PlugInUpdater(_loggingController, _databaseAccess, _searchTablePathsAll, manufacturerOpkName);
        }

        private void LoadMainWindow()
        {
            // Dispatcher.Invoke runs the window work on the UI thread and blocks the caller until
            // it completes, whichever thread raised ArticlesRead.
            Current.Dispatcher.Invoke(() =>
            {
                //Have to do a thread sleep to wait for the splash screen to create the child windows completly.
                System.Threading.Thread.Sleep(1000);
                _splashScreen.Hide();
                _mainWindow = new MainWindow(_config, _loggingController, _statisticsController, _updater, _searchTablePaths);
                _mainWindow.DatabaseSelected += ChangeDatabase;
                _mainWindow.LoadArticleSearch(_databaseAccess);
                // From here on the window exists, so this handler is swapped for one that only
                // reloads the article search. A later database change therefore refreshes this
                // same window instead of building another.
                _databaseAccess.ArticlesRead -= LoadMainWindow;

                _databaseAccess.ArticlesRead += () => _mainWindow.LoadArticleSearch(_databaseAccess);
                // Set before LoadColoursFromConfig, which does nothing while Current.MainWindow is
                // null.
                Current.MainWindow = _mainWindow;
                LoadColoursFromConfig();
                _splashScreen.Close();
            });
        }

        private void ChangeDatabase(SearchTableLocationInformation searchTableLocationInformation)
        {
            // Saved before reloading, so the next start reopens this catalogue through
            // GetSearchTablePath, even if loading it fails now.
            Settings.Default.LastDatabase = searchTableLocationInformation.DatabaseLabel;
            Settings.Default.Save();

            using (new WaitCursor())
            {
                try
                {
                    // Reloading ends with ArticlesRead, which now reaches the window's
                    // LoadArticleSearch through the handler added in LoadMainWindow. A failure
                    // here is only logged.
                    _databaseAccess.InitializeDatabaseAccess(searchTableLocationInformation, _loggingController, _languageController);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Can't initialize DatabaseAccess");
                }
            }
        }

        /// <summary>
        /// Each colour set in the configuration becomes a SolidColorBrush in the main window's
        /// resources under a fixed key, and blank values add nothing. ColorConverter accepts names
        /// such as Red or hex such as #FF336699, and it throws on text it cannot parse.
        /// </summary>
        private void LoadColoursFromConfig()
        {
            if (Current.MainWindow != null)
            {
                if (!string.IsNullOrWhiteSpace(_config.HoverButtonForeground))
                {
                    Current.MainWindow.Resources.Add("HoverButtonForeground", new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(_config.HoverButtonForeground)));
                }

                if (!string.IsNullOrWhiteSpace(_config.HoverButtonBackground))
                {
                    Current.MainWindow.Resources.Add("HoverButtonBackground", new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(_config.HoverButtonBackground)));
                }

                if (!string.IsNullOrWhiteSpace(_config.Background))
                {
                    Current.MainWindow.Resources.Add("Background", new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(_config.Background)));
                }

                if (!string.IsNullOrWhiteSpace(_config.HeaderColor))
                {
                    Current.MainWindow.Resources.Add("HeaderColor", new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(_config.HeaderColor)));
                }

                if (!string.IsNullOrWhiteSpace(_config.Foreground))
                {
                    Current.MainWindow.Resources.Add("Foreground", new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(_config.Foreground)));
                }

                if (!string.IsNullOrWhiteSpace(_config.LinkTextColor))
                {
                    Current.MainWindow.Resources.Add("LinkTextColor", new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(_config.LinkTextColor)));
                }
            }
        }
    }
}
