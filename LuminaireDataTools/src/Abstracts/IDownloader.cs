/*
 * Fetches the content at the given URI as raw bytes.
 */
namespace LuminaireDataTools.Abstracts;

public interface IDownloader
{
    byte[] Download(string uri);
}
