// Stand-in for Dial.Catalogues.UpdateDetection, which asks the maker's update server whether newer
// catalogue databases or a newer catalogue program are published. That server's index format is
// not known here; the plainest form is read: the database index holds the newest database
// timestamp (a number, as the database's DBTimestamp), the catalogue index the newest program
// version. No answer, or one that can't be read, means "unknown" (null).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Dial.Infrastructure.Logging;

namespace Dial.Catalogues.UpdateDetection
{
    public interface IDatabaseMetadataReader
    {
        long GetTimestamp();
    }

    public interface IUpdateDetector
    {
        /// <summary>
        /// True when an update is published, false when not, null when that can't be told.
        /// </summary>
        bool? CheckForDatabaseUpdate();
    }

    public class UriBasedUpdateDetector : IUpdateDetector
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string _databaseUpdateIndexUri;
        private readonly string _catalogueUpdateIndexUri;
        private readonly IDatabaseMetadataReader _metadataReader;
        private readonly string _productVersion;
        private readonly ILogger _logger;

        public UriBasedUpdateDetector(string databaseUpdateIndexUri, string catalogueUpdateIndexUri, IDatabaseMetadataReader metadataReader, string productVersion, ILogger logger)
        {
            _databaseUpdateIndexUri = databaseUpdateIndexUri;
            _catalogueUpdateIndexUri = catalogueUpdateIndexUri;
            _metadataReader = metadataReader;
            _productVersion = productVersion;
            _logger = logger;
        }

        public bool? CheckForDatabaseUpdate()
        {
            try
            {
                var newestTimestamp = long.Parse(Client.GetStringAsync(_databaseUpdateIndexUri).GetAwaiter().GetResult().Trim());
                var newestVersion = Version.Parse(Client.GetStringAsync(_catalogueUpdateIndexUri).GetAwaiter().GetResult().Trim());
                return newestTimestamp > _metadataReader.GetTimestamp() || newestVersion > Version.Parse(_productVersion.Split('+')[0]);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Can't check for updates at " + _databaseUpdateIndexUri);
                return null;
            }
        }
    }

    public class CompositeUpdateDetector : IUpdateDetector
    {
        private readonly List<IUpdateDetector> _detectors;

        public event Action<bool?>? IsUpdateAvailable;

        public CompositeUpdateDetector(List<IUpdateDetector> detectors)
        {
            _detectors = detectors;
        }

        /// <summary>
        /// True when any detector finds an update; otherwise null when any can't tell, else false.
        /// </summary>
        public bool? CheckForDatabaseUpdate()
        {
            var answers = _detectors.Select(detector => detector.CheckForDatabaseUpdate()).ToList();
            bool? result = answers.Contains(true) ? true : answers.Contains(null) ? null : false;
            IsUpdateAvailable?.Invoke(result);
            return result;
        }
    }
}
