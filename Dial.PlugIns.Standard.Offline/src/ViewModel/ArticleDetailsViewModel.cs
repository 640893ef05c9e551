/*
 * Backs the detail page for one article. The constructor looks the article up by id through the
 * shared database access, builds a dictionary of its displayed details, and wires the commands.
 * Each command runs one action, either sending the article to Ralneren or one of three exports
 * through a private Exporter, and then records a statistic entry for that action. The back command
 * only raises Close and leaves it to the subscriber to drop this view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Dial.Css.Api.Client.PlugIns.Enums;
using Dial.PlugIns.Backend.ArticleDetails;
using Dial.PlugIns.Models;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Dial.PlugIns.Standard.Offline.Export;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Standard.Offline.ViewModel
{
    class ArticleDetailsViewModel : ViewModelBase
    {
        private readonly DatabaseAccess _databaseAccess;

        private readonly StatisticsController _statisticsController;

        private readonly Exporter _exporter;

        public ICommand BackCommand { get; set; }

        public ICommand SendToRalnerenCommand { get; set; }

        public ICommand ExportPhotometryCommand { get; set; }

        public ICommand ExportIesXmlCommand { get; set; }

        public ICommand ExportDataSheetCommand { get; set; }

        public Visibility ExportIesXmlVisibility { get; set; }

        public Article Article { get; set; }

        public Dictionary<string, string> ArticleDetails { get; set; }



        /// <summary>
        /// These properties are plain auto-properties that raise no change notification, so
        /// everything the view binds to must be set before the view reads it. That is why all of
        /// them are filled in this constructor.
        /// </summary>
        public ArticleDetailsViewModel(DatabaseAccess databaseAccess, int articleId, LocalizedConfiguration config, LoggingController loggingController, StatisticsController statisticsController)
        {
            _databaseAccess = databaseAccess;
            _statisticsController = statisticsController;
            _exporter = new Exporter(databaseAccess, config, loggingController);
            Article = _databaseAccess.Articles[articleId];
            InitializeCommands();
            // Computed once from the configuration. The IES XML export command is wired either
            // way; only this visibility value depends on the flag.
            ExportIesXmlVisibility = config.IsUsingUniXmlExport ? Visibility.Visible : Visibility.Collapsed;


            var articleDetailsGenerator = new ArticleDetailsGenerator();
            // The details dictionary is built once here and is not rebuilt if Article is later
            // replaced.
            ArticleDetails = articleDetailsGenerator.GetArticleDetails(Article, config);
        }

        private void InitializeCommands()
        {
            BackCommand = new RelayCommand(x =>
            {
                InvokeClose();
            });

            SendToRalnerenCommand = new RelayCommand(param =>
            {
                SendToRalneren();
            });

            ExportPhotometryCommand = new RelayCommand(param =>
            {
                ExportPhotometry();
            });

            ExportIesXmlCommand = new RelayCommand(param =>
            {
                ExportIesXml();
            });

            ExportDataSheetCommand = new RelayCommand(param =>
            {
                ExportDatasheet();
            });
        }

        /// <summary>
        /// Each action below follows the same order: the operation runs first and the statistic
        /// entry second, so an exception from the operation skips the statistic.
        /// </summary>
        private void SendToRalneren()
        {
            _databaseAccess.SendToRalneren(Article.NodeId);
            _statisticsController.SendStatisticEntry(PlugInAction.SentToRalneren, Article);
        }

        private void ExportPhotometry()
        {
            _exporter.ExportPhotometry(Article);
            _statisticsController.SendStatisticEntry(PlugInAction.ExportedIes, Article);
        }

        private void ExportIesXml()
        {
            _exporter.ExportIesXml(Article);
            _statisticsController.SendStatisticEntry(PlugInAction.ExportedIesXml, Article);
        }

        private void ExportDatasheet()
        {
            _exporter.ExportDatasheet(Article);
            _statisticsController.SendStatisticEntry(PlugInAction.ExportedDatasheet, Article);
        }

        public event Action Close;

        /// <summary>
        /// Does nothing when nothing has subscribed to Close.
        /// </summary>
        private void InvokeClose()
        {
            Close?.Invoke();
        }
    }
}
