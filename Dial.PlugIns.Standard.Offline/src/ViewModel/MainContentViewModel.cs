/*
 * Backs the plug-in's main window. It exposes header and logo layout values taken from the
 * localized configuration, commands that open the website or the about page or start the updater,
 * and the article search view model. InitializeArticleSearch must run before ArticleSearch is
 * non-null; the view model it creates reports database selections, which this class forwards
 * through its own DatabaseSelected event. ViewModelBase supplies change notification by property
 * name or by a lambda that names the property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Dial.Infrastructure.Logging;
using Dial.PlugIns.Models;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Dial.PlugIns.Standard.Offline.Updater;

namespace Dial.PlugIns.Standard.Offline.ViewModel
{
    internal class MainContentViewModel : ViewModelBase
    {
        public event Action<SearchTableLocationInformation> DatabaseSelected;

        #region Fields

        private ArticleSearchViewModel _articleSearch;
        private readonly LocalizedConfiguration _config;
        private readonly LoggingController _loggingController;
        private readonly StatisticsController _statisticsController;
        private readonly List<SearchTableLocationInformation> _searchTablePaths;
        private readonly ILogger _logger;

        #endregion

        #region Properties

        public ArticleSearchViewModel ArticleSearch
        {
            get { return _articleSearch; }
            // Only ArticleSearch raises change notification; the other properties are set once in
            // the constructor and never notify.
            set
            {
                _articleSearch = value;
                RaisePropertyChanged("ArticleSearch");
            }
        }
        public double MinHeight { get; set; }
        public double HeaderHeight { get; set; }
        public Thickness LogoMargin { get; set; }
        public double LogoHeight { get; set; }
        public ICommand LogoLinkCommand { get; set; }
        public ICommand AboutUsCommand { get; set; }
        public ICommand UpdateCommand { get; set; }
        public Visibility AboutLinkVisibility { get; set; }
        public string WindowTitle { get; set; }

        #endregion

        public MainContentViewModel(LocalizedConfiguration config, LoggingController loggingController, StatisticsController statisticsController, PlugInUpdater updater, List<SearchTableLocationInformation> searchTablePaths)
        {
            WindowTitle = config.ManufacturerDisplayName;
            // Reserves 600 units for content below the header, so a header height of 80 gives a
            // minimum height of 680.
            MinHeight = 600 + config.HeaderHeight;
            HeaderHeight = config.HeaderHeight;
            // The logo is offset from the left and the top only.
            LogoMargin = new Thickness(config.LogoMarginLeft, config.LogoMarginTop, 0, 0);
            LogoHeight = config.LogoHeight;
            _config = config;
            _loggingController = loggingController;
            _statisticsController = statisticsController;
            _searchTablePaths = searchTablePaths;

            _logger = loggingController.Factory.CreateForType<MainContentViewModel>();

            LogoLinkCommand = new RelayCommand(param =>
            {
                OpenLink(config.WebsiteLink);
            });
            AboutUsCommand = new RelayCommand(param =>
            {
                OpenLink(config.AboutPageLink);
            });
            UpdateCommand = new RelayCommand(param =>
            {
                // Starts the updater directly, without the availability prompt.
                updater.UpdateAll();
            });

            SetAboutLinkVisibility(config);
        }

        public void InitializeArticleSearch(DatabaseAccess databaseAccess)
        {
            ArticleSearch = new ArticleSearchViewModel(databaseAccess, _config, _loggingController, _statisticsController, _searchTablePaths);
            // Each call replaces the view model and subscribes to the selection event of the new
            // one.
            ArticleSearch.DatabaseSelected += InvokeDatabaseSelected;
        }

        private void SetAboutLinkVisibility(LocalizedConfiguration config)
        {
            // A blank or whitespace link hides the about link entirely.
            AboutLinkVisibility = string.IsNullOrWhiteSpace(config.AboutPageLink) ? Visibility.Collapsed : Visibility.Visible;
        }

        private void OpenLink(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }
            try
            {
                // Shell execution hands the URL to the system's default handler; failures are
                // logged without details and are not rethrown.
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch
            {
                _logger.Error("Can't open url.");
            }
        }

        private void InvokeDatabaseSelected(SearchTableLocationInformation database)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null reference.
            var handler = DatabaseSelected;
            if (handler != null) handler(database);
        }
    }

    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ViewModelBase()
        {
        }

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Nothing is raised when there are no subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            // RaisePropertyChanged(() => ArticleSearch) raises "ArticleSearch", the same as the
            // string form.
            RaisePropertyChanged(GetMemberInfo(property).Name);
        }

        private MemberInfo GetMemberInfo(System.Linq.Expressions.Expression expression)
        {
            var lambda = (LambdaExpression)expression;
            MemberExpression memberExpression;

            // A Convert node wraps the member access when the body is converted to another type,
            // so it is unwrapped first; any other body shape throws InvalidCastException.
            if (lambda.Body is UnaryExpression) memberExpression = (MemberExpression)((UnaryExpression)lambda.Body).Operand;
            else memberExpression = (MemberExpression)lambda.Body;

            return memberExpression.Member;
        }
    }
}
