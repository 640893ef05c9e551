/*
 * Sets up three plug-in services: usage statistics, the thread culture and logging.
 * StatisticsController reports a start event as soon as it is built and then forwards each action
 * with its article. LanguageController picks a culture id from the second command-line argument or
 * from the current culture, falls back to a fixed default when the id is not in the supported
 * list, and applies it to the current thread. LoggingController starts with a file logger that
 * keeps Info and above. Its InitializeRemoteLogger then replaces Factory with a composite that
 * also sends Error entries to a remote API logger, so callers should read Factory after that call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dial.Infrastructure.Logging;

namespace Dial.PlugIns.Standard.Offline.Controller
{
    public class StatisticsController
    {
        private readonly Css.Api.Client.PlugIns.PlugInStatisticsSender _statisticsSender;

        /// <summary>
        /// Building an instance sends the start statistic at once, so each instance reports one
        /// start.
        /// </summary>
        public StatisticsController(string manufacturerOpkName)
        {
            _statisticsSender = new Css.Api.Client.PlugIns.PlugInStatisticsSender(Css.Api.Client.PlugIns.Enums.ToolName.Lightingdata, manufacturerOpkName);
            _statisticsSender.SendPlugInStartStatistics();

        }

        public void SendStatisticEntry(Css.Api.Client.PlugIns.Enums.PlugInAction action, PlugInComponents.Model.Article article)
        {
            _statisticsSender.SendStatistics(action, article);
        }
    }

    public class LanguageController
    {
        private const int DefaultCultureId = 2057;
        private readonly List<int> _supportedLanguages;
        public int LanguageId { get; set; }

        /// <summary>
        /// The culture is applied once, here, and only to the calling thread; setting LanguageId
        /// later does not change either culture.
        /// </summary>
        public LanguageController(List<int> supportedLanguages, string[] args)
        {
            _supportedLanguages = supportedLanguages;
            LanguageId = DetermineLanguage(args);
            var cultureInfo = new System.Globalization.CultureInfo(LanguageId);
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }

        /// <summary>
        /// Example: args {"a", "1031"} returns 1031 if that id is supported, otherwise the default,
        /// without checking the current culture. A missing or non-numeric second argument falls
        /// through to the current culture's LCID.
        /// </summary>
        private int DetermineLanguage(string[] args)
        {
            if (args.Length > 1 && int.TryParse(args[1], out var languageId))
            {
                return _supportedLanguages.Contains(languageId) ? languageId : DefaultCultureId;
            }
            return _supportedLanguages.Contains(System.Threading.Thread.CurrentThread.CurrentCulture.LCID) ? System.Threading.Thread.CurrentThread.CurrentCulture.LCID : DefaultCultureId;
        }
    }

    public class LoggingController
    {
        public ILoggerFactory Factory;
        public Infrastructure.Logging.RemoteLogging.ApiLoggerFactory ApiLoggerFactory { get; set; }
        private readonly string _logFile;

        /// <summary>
        /// Any failure while creating the folder or the factory is swallowed, which leaves Factory
        /// null.
        /// </summary>
        public LoggingController()
        {
            try
            {
                var folder = System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), @"Example Vendor\Logs");
                if (!System.IO.Directory.Exists(folder))
                {
                    System.IO.Directory.CreateDirectory(folder);
                }
                _logFile = System.IO.Path.Combine(folder, "StandardOfflineCatalogue.txt");
                Factory = new Infrastructure.Logging.Impl.LogLevelFilterFactory(new
                    Infrastructure.Logging.Impl.SimpleTextLoggerFactory(_logFile), LogLevel.Info);
            }
            catch (Exception)
            {
                // error is ignored.
                // maybe there is a more sophisticated solution possible but PlugIN should just start.
            }
        }

        /// <summary>
        /// Builds a new Info-level file logger on the same file instead of reusing Factory, then
        /// pairs it with an Error-level remote logger. Every entry at Info or above goes to the
        /// file, and only Error and above also goes to the remote logger.
        /// </summary>
        public void InitializeRemoteLogger(string manufacturerName, Guid setupGuid)
        {
            var localLogger = new Infrastructure.Logging.Impl.LogLevelFilterFactory(new
                Infrastructure.Logging.Impl.SimpleTextLoggerFactory(_logFile), LogLevel.Info);
            ApiLoggerFactory = new Infrastructure.Logging.RemoteLogging.ApiLoggerFactory(manufacturerName, "Standard Offline PlugIn", setupGuid, GetVersion());
            var remoteLogger = new Infrastructure.Logging.Impl.LogLevelFilterFactory(ApiLoggerFactory, LogLevel.Error);
            Factory = new Infrastructure.Logging.Impl.CompositeLoggerFactory(new List<ILoggerFactory>() { localLogger, remoteLogger });
        }

        /// <summary>
        /// The version of the assembly containing this code; it is passed to the remote logger.
        /// </summary>
        private Version GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
