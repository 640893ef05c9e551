/*
 * Holds one catalogue database open at a time, shared through a lazily created singleton.
 * InitializeDatabaseAccess opens the Catalogue.dxb beside the chosen search table, notes whether
 * reduced images exist and starts an ArticleStructureGenerator. Its StructureCreated event leads
 * to LoadProducts, which takes over the articles and regions, corrects the article data and raises
 * ArticlesRead. IsBusy is set at the start of that chain and cleared at its end, or when building
 * the structure fails. SendToRalneren and LoadImageFile work on the opened Dba and Articles, so
 * they need a finished load, while InitializeDba also serves callers that only probe a catalogue.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Dial.Infrastructure.Logging;
using Dial.PlugIns.Backend.DataCorrection;
using Dial.PlugIns.Models;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;
using Structure;
using File = Structure.File;
using Article = Dial.PlugInComponents.Model.Article;
using Region = Dial.PlugInComponents.Model.Region;

namespace Dial.PlugIns.Standard.Offline.DataAccess
{
    public class DatabaseAccess
    {
        /// <summary>
        /// Set only by InitializeDatabaseAccess; it is null before the first call, which
        /// InitializeDba allows for.
        /// </summary>
        private ILogger _logger;

        public int LanguageId { get; private set; }

        public DBA Dba { get; set; }

        public ConcurrentDictionary<int, Article> Articles { get; private set; }

        public ConcurrentDictionary<int, Region> Regions { get; private set; }

        public string DatabaseLabel { get; private set; }

        public event Action ArticlesRead;

        /// <summary>
        /// Lazy&lt;T&gt; creates the instance on the first GetInstance call, and only once even
        /// when several threads ask together. The private constructor leaves GetInstance as the
        /// only way to get it.
        /// </summary>
        private static readonly Lazy<DatabaseAccess> _lazyInstance = new Lazy<DatabaseAccess>(() => new DatabaseAccess());

        public bool IsBusy { get; set; }

        private LanguageController _languageController;

        private ArticleStructureGenerator _articleStructureGenerator;

        /// <summary>
        /// Records whether the open catalogue has reduced images, and chooses the branch taken in
        /// LoadImageFile.
        /// </summary>
        private bool _useReducedImages;

        public static DatabaseAccess GetInstance()
        {
            return _lazyInstance.Value;
        }

        private DatabaseAccess()
        {
        }

        /// <summary>
        /// IsBusy stays true until LoadProducts has finished. If building the article structure
        /// fails, the error is only logged and IsBusy is cleared, so that another database can be
        /// chosen.
        /// </summary>
        public void InitializeDatabaseAccess(SearchTableLocationInformation searchTableLocationInformation, LoggingController loggingController, LanguageController languageController)
        {
            IsBusy = true;
            _logger = loggingController.Factory.CreateForType<DatabaseAccess>();
            _languageController = languageController;
            LanguageId = languageController.LanguageId;
            DatabaseLabel = searchTableLocationInformation.DatabaseLabel;
            var databaseFilePath = Path.Combine(Path.GetDirectoryName(searchTableLocationInformation.SearchTablePath), "Catalogue.dxb");
            // Replaces Dba with a connection to the newly chosen catalogue, found in the same
            // folder as its search table.
            Dba = InitializeDba(databaseFilePath);
            Dba.OpenDBConnection();

            _useReducedImages = Dba.AreReducedImagesAvailable();
            InitArticleStructureGenerator(searchTableLocationInformation.SearchTablePath);
        }

        /// <summary>
        /// Before InitializeDatabaseAccess has set the logger (App counting a database's articles),
        /// a failure is only rethrown, for the caller to log.
        /// </summary>
        public DBA InitializeDba(string dbFilePath)
        {
            try
            {
                // Caching is turned on with least-used eviction, holding up to 100 articles and
                // 1000 items.
                return new DBA(dbFilePath)
                {
                    UseCatalogueCache = true,
                    ArticleCacheLimit = 100,
                    ArticleCacheStrategy = DBA.CacheStrategy.LeastUsed,
                    ItemCacheLimit = 1000,
                    ItemCacheStrategy = DBA.CacheStrategy.LeastUsed
                };
            }
            catch (Exception ex)
            {
                _logger?.Error(ex, "Can't initialize DBA");
                throw;
            }
        }

        private void InitArticleStructureGenerator(string searchTablePath)
        {
            try
            {
                _articleStructureGenerator = new ArticleStructureGenerator(searchTablePath);
                // LoadProducts is attached before ReadArticles, so a structure finished during
                // that call is still picked up.
                _articleStructureGenerator.StructureCreated += LoadProducts;
                _articleStructureGenerator.ReadArticles(false);
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "Can't generate article structure.");
                IsBusy = false;
            }
        }
        
        private void LoadProducts()
        {
            // The generator's dictionaries are taken over by reference, not copied into new ones.
            Articles = _articleStructureGenerator.Articles;
            Regions = _articleStructureGenerator.Regions;

            var corrector = new DataCorrector();
            corrector.CorrectArticleInfos(Articles.Values.ToList());

            // ArticlesRead is raised while IsBusy is still true; IsBusy is cleared only after
            // every handler has returned.
            InvokeArticlesRead();
            IsBusy = false;
        }
        
        public void SendToRalneren(int articleId)
        {
            using (new WaitCursor())
            {
                // The ConcurrentDictionary indexer throws KeyNotFoundException for an id that
                // isn't loaded. This happens before the try below, so the exception reaches the
                // caller.
                var article = Articles[articleId];
                var structureArticle = Dba.GetLuminaireUsingFileCache(article.NodeId, _languageController.LanguageId);

                // An article with invalid photometries is logged by name and number and is not
                // sent.
                if (ULDEngine.HasArticleInvalidPhotometries(structureArticle))
                {
                    _logger.Error("Article has invalid photometries: " + article.Name + "_" + article.Number);
                    return;
                }

                try
                {
                    ULDEngine.CreateULDAndSendToProject(structureArticle, false);
                }
                catch (Exception e)
                {
                    // Send failures are logged with their message and not rethrown.
                    _logger.Error("Can't send article to RalneRen. " + e.Message);
                }
            }
        }

        public File LoadImageFile(int fileNodeId)
        {
            File imageFile;

            // Reduced images are tried first when available, and any failure falls back to the
            // full file. Errors from GetFile in either branch reach the caller.
            if (_useReducedImages)
            {
                try
                {
                    imageFile = Dba.GetReducedImageFile(fileNodeId, true, false);
                }
                catch (Exception)
                {
                    imageFile = Dba.GetFile(fileNodeId, true, false);
                }
            }
            else
            {
                return Dba.GetFile(fileNodeId, true, false);
            }
            return imageFile;
        }
        
        private void InvokeArticlesRead()
        {
            // With no subscriber, nothing happens.
            ArticlesRead?.Invoke();
        }
    }
}
