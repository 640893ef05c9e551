/*
 * Builds the main window around a MainContentViewModel, which receives the configuration,
 * controllers, updater and catalogue list. The window passes the view model's DatabaseSelected on
 * to its subscribers, App's ChangeDatabase among them. LoadArticleSearch can be called from any
 * thread: it runs the view model's article search setup on the window's dispatcher under a wait
 * cursor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Dial.PlugIns.Models;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Dial.PlugIns.Standard.Offline.Updater;
using Dial.PlugIns.Standard.Offline.ViewModel;

namespace Dial.PlugIns.Standard.Offline
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public event Action<SearchTableLocationInformation> DatabaseSelected;

        private readonly MainContentViewModel _mcvm;

        public MainWindow(LocalizedConfiguration config, LoggingController loggingController, StatisticsController statisticsController, PlugInUpdater updater, List<SearchTableLocationInformation> searchTablePaths)
        {
            _mcvm = new MainContentViewModel(config, loggingController, statisticsController, updater, searchTablePaths);
            _mcvm.DatabaseSelected += InvokeDatabaseSelected;
            // DataContext is set before InitializeComponent, so the XAML bindings find the view
            // model as they are created.
            DataContext = _mcvm;
            InitializeComponent();
            // The constructor shows the window itself, so callers get a visible window.
            Show();
        }

        public void LoadArticleSearch(DatabaseAccess databaseAccess)
        {
            Dispatcher.Invoke(() =>
                {
                    using (new WaitCursor())
                    {
                        _mcvm.InitializeArticleSearch(databaseAccess);
                    }
                }
            );
        }

        private void InvokeDatabaseSelected(SearchTableLocationInformation database)
        {
            DatabaseSelected?.Invoke(database);
        }
    }
}
