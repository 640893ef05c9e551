/*
 * Fetches the whole resource at a URI into memory as a byte array.
 */
using System.Net;
using LuminaireDataTools.Abstracts;

namespace LuminaireDataTools.Impl
{
    public sealed class Downloader : IDownloader
    {
        private static IDownloader _defaultInstance;

        public static IDownloader DefaultInstance => _defaultInstance ?? (_defaultInstance = new Downloader());

        public byte[] Download(string uri)
        {
            // A new client is made for each call and disposed after the download returns or
            // throws.
            using (WebClient webClient = new WebClient())
            {
                return webClient.DownloadData(uri);
            }
        }
    }
}
