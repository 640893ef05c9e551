/*
 * Coordinates the article search screen. It owns the filter, the result list and the optional
 * detail view model, and routes results between them. Results come either from the filter's
 * ShowResult event or from a text search over the selected region's articles. Both go through
 * ShowArticles, which keeps the unsorted list, sorts it by the chosen definition and hands it to
 * the list. Opening an article creates a detail view model that clears itself on Close. Any new
 * result or sort change also clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dial.PlugIns.Backend.ArticleSearch;
using Dial.PlugIns.Backend.ResultList;
using Dial.PlugIns.Models;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Dial.PlugInComponents.Model;

namespace Dial.PlugIns.Standard.Offline.ViewModel
{
    class ArticleSearchViewModel : ViewModelBase
    {
        private readonly DatabaseAccess _databaseAccess;

        private readonly LoggingController _loggingController;

        private readonly StatisticsController _statisticsController;

        private readonly LocalizedConfiguration _config;

        private readonly ArticleSorter _articleSorter;

        private readonly List<SearchTableLocationInformation> _searchTablePaths;

        /// <summary>
        /// The last unsorted result, kept so that a sort change can re-sort it without searching
        /// again. It is null until the first result arrives.
        /// </summary>
        private List<Article> _articles;

        private SortDefinition _selectedSortDefinition;

        private string _searchText;

        private ArticleDetailsViewModel _articleDetails;

        public ICommand TextSearchCommand { get; set; }

        public ICommand TextSearchButtonCommand { get; set; }

        public ICommand ResetTextSearchButtonCommand { get; set; }

        public ICommand SortArticleListCommand { get; set; }

        public ArticleListViewModel ArticleList { get; set; }

        public FilterViewModel Filter { get; set; }

        public List<SortDefinition> Sorting { get; set; }

        public SortDefinition SelectedSortDefinition
        {
            get { return _selectedSortDefinition; }
            set
            {
                _selectedSortDefinition = value;
                RaisePropertyChanged("SelectedSortDefinition");
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }

        public ArticleDetailsViewModel ArticleDetails
        {
            get { return _articleDetails; }
            set
            {
                _articleDetails = value;
                RaisePropertyChanged("ArticleDetails");
            }
        }




        public ArticleSearchViewModel(DatabaseAccess databaseAccess, LocalizedConfiguration config, LoggingController loggingController, StatisticsController statisticsController, List<SearchTableLocationInformation> searchTablePaths)
        {
            _databaseAccess = databaseAccess;
            _config = config;
            _loggingController = loggingController;
            _statisticsController = statisticsController;
            _searchTablePaths = searchTablePaths;
            _articleSorter = new ArticleSorter();

            // LoadSorting runs first so that SelectedSortDefinition is set before any result is
            // sorted. The list is created before the filter, because the filter's handlers use
            // ArticleList.
            LoadSorting();
            InitializeCommands();
            InitializeArticleList();
            LoadFilter();
        }



        private void InitializeCommands()
        {
            TextSearchCommand = new RelayCommand(TextSearch);

            TextSearchButtonCommand = new RelayCommand(param =>
            {
                SearchArticlesForText(SearchText);
            });

            ResetTextSearchButtonCommand = new RelayCommand(param =>
            {
                ResetTextSearch();
            });

            SortArticleListCommand = new RelayCommand(param =>
            {
                ChangeSortOrder();
            });
        }

        private void InitializeArticleList()
        {
            ArticleList = new ArticleListViewModel(_databaseAccess, _statisticsController);
            ArticleList.ShowArticle += ShowArticleDetails;
        }

        private void LoadFilter()
        {
            Filter = new FilterViewModel(_databaseAccess, _config, _loggingController, _searchTablePaths);

            Filter.ShowResult += result =>
			{
                ShowArticles(result);
                // A result driven by the filter clears the search text, because that text no
                // longer describes the list.
                SearchText = "";
            };

            Filter.ResetArticleSearch += ResetArticleSearch;

            Filter.DatabaseSelected += InvokeDatabaseSelected;
        }

        private void LoadSorting()
        {
            var articleSortOrder = new ArticleSortOrder();
            Sorting = articleSortOrder.SortOrder;
            SelectedSortDefinition = Sorting.First();
        }



        private void ShowArticles(List<Article> articles)
        {
            _articles = articles;

            var sortedArticles = _articleSorter.SortArticles(articles, SelectedSortDefinition);

            ArticleList.ShowArticles(sortedArticles);

            // Any new result closes an open detail view.
            ArticleDetails = null;
        }

        private void ShowArticleDetails(int articleId)
        {
            ArticleDetails = new ArticleDetailsViewModel(_databaseAccess, articleId, _config, _loggingController, _statisticsController);
            // Going back from the details sets ArticleDetails to null, which returns to the list.
            ArticleDetails.Close += () => { ArticleDetails = null; };
        }



        private void TextSearch(object param)
        {
            // The search only runs while Return is held down. The text comes from the command
            // parameter, not from SearchText.
            if (Keyboard.IsKeyDown(Key.Return))
            {
                var value = param as string;
                SearchArticlesForText(value);
            }
        }

        private void SearchArticlesForText(string searchValue)
        {
            // Blank or whitespace-only text hands off to the filter's reset instead of searching,
            // so "   " behaves like the reset button.
            if (string.IsNullOrWhiteSpace(searchValue))
            {
                Filter.ResetSearch();
            }
            else
            {
                // The filters are reset first, so the text search covers every article in the
                // selected region.
                Filter.ResetFilters(false);

                var articles = Filter.GetArticlesFromSelectedRegion();

                var textSearch = new TextSearch();
                var result = textSearch.SearchByText(articles, searchValue);

                // The text result is then sorted and shown like any filter result.
                ShowArticles(result);
            }
        }

        private void ResetArticleSearch()
        {
            ArticleDetails = null;
            SearchText = "";
        }

        private void ResetTextSearch()
        {
            // With an empty search box there is nothing to undo, so the button does nothing.
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                Filter.ResetSearch();
            }
        }

        private void ChangeSortOrder()
        {
            // Re-sorts the stored result with the newly selected definition without running a
            // search.
            var sortedArticles = _articleSorter.SortArticles(_articles, SelectedSortDefinition);

            ArticleList.ShowArticles(sortedArticles);

            ArticleDetails = null;
        }



        /// <summary>
        /// Passes the database that the filter reports as selected up to the owner unchanged.
        /// </summary>
        public event Action<SearchTableLocationInformation> DatabaseSelected;

        private void InvokeDatabaseSelected(SearchTableLocationInformation database)
        {
            DatabaseSelected?.Invoke(database);
        }
    }
}
