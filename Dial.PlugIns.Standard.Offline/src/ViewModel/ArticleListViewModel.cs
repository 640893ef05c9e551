/*
 * Holds the sorted result list shown to the user. It converts model articles into list items on a
 * worker thread and selects the first item. Row commands pass an article id: one sends the article
 * to Ralneren and logs a statistic, and the other raises ShowArticle so the owner can open the
 * details. A counter makes sure only the newest ShowArticles call publishes its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dial.Css.Api.Client.PlugIns.Enums;
using Dial.PlugIns.Backend.ResultList;
using Dial.PlugIns.Models;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Standard.Offline.ViewModel
{
    class ArticleListViewModel : ViewModelBase
    {
        private readonly DatabaseAccess _databaseAccess;

        private readonly StatisticsController _statisticsController;

        private readonly ArticleToResultListArticleConverter _articleConverter;

        /// <summary>
        /// False until the first result is published. The first publish only sets it, and each
        /// later publish makes the notification visible.
        /// </summary>
        private bool _loaded;

        private int _showCount;

        private Visibility _notificationVisibility;

        private IEnumerable<ResultListArticle> _articles;

        private ResultListArticle _selectedItem;

        public Visibility NotificationVisibility
        {
            get { return _notificationVisibility; }
            set
            {
                _notificationVisibility = value;
                RaisePropertyChanged("NotificationVisibility");
            }
        }

        public ICommand SendToRalnerenCommand { get; set; }

        public ICommand ViewArticleCommand { get; set; }

        public IEnumerable<ResultListArticle> Articles
        {
            get { return _articles; }
            set
            {
                _articles = value;
                RaisePropertyChanged("Articles");
            }
        }

        public ResultListArticle SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }



        public ArticleListViewModel(DatabaseAccess databaseAccess, StatisticsController statisticsController)
        {
            NotificationVisibility = Visibility.Hidden;
            _databaseAccess = databaseAccess;
            _statisticsController = statisticsController;
            _articleConverter = new ArticleToResultListArticleConverter();
            SendToRalnerenCommand = new RelayCommand(SendToRalneren);
            ViewArticleCommand = new RelayCommand(ViewArticle);
        }

        /// <summary>
        /// Async void, so callers cannot await it and an exception from the conversion is not
        /// passed back to them. A result that a later call has overtaken is dropped.
        /// </summary>
        public async void ShowArticles(List<Article> articles)
        {
            // Example: calls 1 and 2 start back to back, so _showCount is 2. If call 1 finishes
            // converting last, it sees 1 != 2 and discards its list, so an older result cannot
            // overwrite a newer one.
            var show = ++_showCount;
            var result = await System.Threading.Tasks.Task.Run(() => articles.Select(article => _articleConverter.ConvertArticle(article)).ToList());
            if (show != _showCount)
            {
                return;
            }

            Articles = result;
            // An empty result leaves SelectedItem holding whatever it held before.
            if (Articles.Any())
            {
                SelectedItem = Articles.First();
            }

            // A result dropped by the counter check returns early, so it neither counts as the
            // first load nor shows the notification.
            if (_loaded)
			{
                NotificationVisibility = Visibility.Visible;
            }
            else
			{
                _loaded = true;
            }
        }

        private void SendToRalneren(object value)
        {
            // Convert.ToInt32 accepts a boxed number or a numeric string. A null parameter
            // converts to 0, and ids of zero or below are ignored.
            var articleId = Convert.ToInt32(value);
            if (articleId > 0)
            {
                _databaseAccess.SendToRalneren(articleId);
                _statisticsController.SendStatisticEntry(PlugInAction.SentToRalneren, _databaseAccess.Articles[articleId]);
            }
        }

        private void ViewArticle(object value)
        {
            var articleId = Convert.ToInt32(value);
            if (articleId > 0)
            {
                InvokeShowArticle(articleId);
            }
        }

        public event Action<int> ShowArticle;

        private void InvokeShowArticle(int articleId)
        {
            ShowArticle?.Invoke(articleId);
        }
    }
}
