/*
 * Abstracts file access: deletion, existence checks, FileType detection from a path or bytes,
 * path-to-URL or local-path resolution, and temporary saving.
 */
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Abstracts;

public interface IFileHelper
{
    bool TryDelete(string file);
    bool Exists(string file);
    FileType GetFileType(string file);
    FileType GetFileType(byte[] data);
    bool TryGetUrl(string path, out string url);
    bool TryGetLocalPath(string path, out string localPath);
    bool TryToSaveTemporary(byte[] bytes, out string savedAt);
}
