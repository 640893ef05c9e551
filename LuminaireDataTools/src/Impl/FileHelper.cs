using System;
using System.IO;
using Dial.PhotometrySuite.Import;
using Dial.PhotometrySuite.Import.Public;
using LuminaireDataTools.Abstracts;

namespace LuminaireDataTools.Impl
{
    public sealed class FileHelper : IFileHelper
    {
        private static IFileHelper _defaultInstance;

        private readonly IPhotometrySuiteFactory _photometrySuiteFactory;

        private readonly IProductFactory _productFactory;

        public static IFileHelper DefaultInstance => _defaultInstance ?? (_defaultInstance = new FileHelper(PhotometrySuiteFactory.DefaultInstance, ProductFactory.DefaultInstance));


        public FileHelper(IPhotometrySuiteFactory photometrySuiteFactory, IProductFactory productFactory)
        {
            _photometrySuiteFactory = photometrySuiteFactory;
            _productFactory = productFactory;
        }

        /// <summary>
        ///     Tries to delete a given <paramref name="file" />. An error is silent and reported by the return value.
        /// </summary>
        public bool TryDelete(string file)
        {
            try
            {
                // File.Delete does not throw for a missing file, so a path that does not exist
                // also returns true; only errors such as a locked file or an invalid path return
                // false.
                File.Delete(file);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///     <c>True</c> if the file exists, otherwise <c>false</c>.
        /// </summary>
        public bool Exists(string file)
        {
            return File.Exists(file);
        }

        /// <summary>
        ///     Returns the type of a file. It checks the extension first; when the type found by the extension is
        ///     unknown, then the content will be used.
        /// </summary>
        /// <param name="file">The path and file</param>
        public FileType GetFileType(string file)
        {
            if (!Exists(file))
            {
                return FileType.FileNotExists;
            }

            // A known extension wins over the content; content is read only when the extension
            // gives Unknown, for example when a .uld file fails to read.
            var byExtension = GetFileTypeByExtension(file);
            if (byExtension != FileType.Unknown)
            {
                return byExtension;
            }

            // The whole file is read into memory to inspect its content.
            return GetFileTypeByContent(File.ReadAllBytes(file));
        }

        public FileType GetFileType(byte[] data)
        {
            return GetFileTypeByContent(data);
        }

        /// <summary>
        ///     Tries to get a given <paramref name="path" /> as an URL and returns whether the conversion had been success.
        /// </summary>
        /// <param name="path">The url</param>
        /// <param name="url">out: The valid url or <see cref="string.Empty" /> if the <paramref name="path" /> is not an URL</param>
        /// <returns>
        ///     <c>True</c> if the conversion was successful, otherwise <c>false</c>. In the latter case the
        ///     <paramref name="url" /> is <see cref="string.Empty" />
        /// </returns>
        public bool TryGetUrl(string path, out string url)
        {
            url = string.Empty;

            if (!TryGetAsUri(path, out var uri))
            {
                return false;
            }

            // Only absolute http and https URIs count as URLs; file URIs and other schemes return
            // false with an empty url.
            if (!string.Equals(uri?.Scheme, Uri.UriSchemeHttp, StringComparison.Ordinal) &&
                !string.Equals(uri?.Scheme, Uri.UriSchemeHttps, StringComparison.Ordinal))
            {
                return false;
            }

            url = uri?.AbsoluteUri ?? string.Empty;

            return !string.IsNullOrWhiteSpace(url);
        }

        /// <summary>
        ///     Tries to get a given <paramref name="path" /> as an local path and return whether the conversion had been
        ///     success.
        /// </summary>
        /// <param name="path">The url</param>
        /// <param name="localPath">
        ///     out: The valid path or <see cref="string.Empty" /> if the <paramref name="path" /> is not
        ///     a local path
        /// </param>
        /// <returns>
        ///     <c>True</c> if the conversion was successful, otherwise <c>false</c>. In the latter case the
        ///     <paramref name="localPath" /> is <see cref="string.Empty" />
        /// </returns>
        public bool TryGetLocalPath(string path, out string localPath)
        {
            localPath = string.Empty;

            if (!TryGetAsUri(path, out var uri))
            {
                return false;
            }

            // Only absolute file URIs count; relative paths fail TryCreate with UriKind.Absolute
            // and return false.
            if (!string.Equals(uri?.Scheme, Uri.UriSchemeFile, StringComparison.Ordinal))
            {
                return false;
            }

            localPath = uri?.LocalPath ?? string.Empty;

            return !string.IsNullOrWhiteSpace(localPath);
        }

        /// <summary>
        ///     Tries to save a file temporary into the temporary directory.
        /// </summary>
        /// <param name="bytes">The content</param>
        /// <param name="savedAt">String into which the save take place</param>
        /// <returns>True, save worked</returns>
        public bool TryToSaveTemporary(byte[] bytes, out string savedAt)
        {
            savedAt = string.Empty;

            // GetRandomFileName gives a name that is not created on disk yet; the ".tmp" ending is
            // added to it.
            var file = Path.Combine(Path.GetTempPath(), CreateRandomFilename());
            try
            {
                File.WriteAllBytes(file, bytes);
                savedAt = file;
                return true;
            }
            catch
            {
                // A partly written file is removed when the write fails, so nothing is left behind
                // under the returned empty path.
                TryDelete(file);
            }

            return false;
        }

        private FileType GetFileTypeByExtension(string file)
        {
            var extension = Path.GetExtension(file);
            if (extension.Equals(".sld", StringComparison.OrdinalIgnoreCase))
            {
                // A .sld or .uld file that the product factory cannot read is reported as Unknown,
                // which makes the caller fall back to detection by content.
                return !_productFactory.IsSldReadable(file) ? FileType.Unknown : FileType.SLD;
            }

            if (extension.Equals(".uld", StringComparison.OrdinalIgnoreCase))
            {
                return !_productFactory.IsUldReadable(file) ? FileType.Unknown : FileType.ULD;
            }

            var type = _photometrySuiteFactory.CreateFileTypeDetector().GetPhotometryTypeByExtension(file);

            return GetFileTypeFromPhotometryFileType(type);
        }

        private FileType GetFileTypeByContent(byte[] data)
        {
            // ULD is checked before SLD, so data both can read is reported as ULD.
            if (_productFactory.IsUldReadable(data))
            {
                return FileType.ULD;
            }

            if (_productFactory.IsSldReadable(data))
            {
                return FileType.SLD;
            }

            return GetFileTypeFromNonUldData(data);
        }

        private FileType GetFileTypeFromNonUldData(byte[] data)
        {
            using (var memoryStream = new MemoryStream(data))
            {
                // Detection by content puts the stream back where it started, so the parser below
                // reads the same stream from its start.
                var type = _photometrySuiteFactory.CreateFileTypeDetector().GetPhotometryTypeByContent(memoryStream);

                if (type != PhotometryFileType.Unknown)
                {
                    return GetFileTypeFromPhotometryFileType(type);
                }

                // Data with no recognised format still counts as Parsable when the photometry
                // parser accepts it.
                return IsPhotometryParsable(memoryStream) ? FileType.Parsable : FileType.Unknown;
            }
        }

        private bool IsPhotometryParsable(MemoryStream ms)
        {
            try
            {
                _photometrySuiteFactory.CreatePhotometryParser(Dial.PhotometrySuite.Core.Public.LorReturnMode.ReturnSummingObject).Parse(ms, false);
                return true;
            }
            catch (ParserException pe)
            {
                // flux = 0, but file can be processed
                return pe.InnerException is LuminaireFluxIsZeroException;
            }
            catch
            {
                // don't know what's this
                return false;
            }
        }

        private static bool TryGetAsUri(string path, out Uri uri)
        {
            return Uri.TryCreate(path, UriKind.Absolute, out uri);
        }

        private static FileType GetFileTypeFromPhotometryFileType(PhotometryFileType photometryFileType)
        {
            // Photometry types that have no matching file type map to Unknown.
            return photometryFileType switch
            {
                PhotometryFileType.Unknown => FileType.Unknown,
                PhotometryFileType.Eulumdat => FileType.Eulumdat,
                PhotometryFileType.Eulumdat2 => FileType.Eulumdat2,
                PhotometryFileType.Ies => FileType.Ies,
                PhotometryFileType.CibseTm14 => FileType.CibseTm14,
                PhotometryFileType.Ltli => FileType.Ltli,
                _ => FileType.Unknown
            };
        }

        private static string CreateRandomFilename()
        {
            return Path.GetRandomFileName() + ".tmp";
        }
    }
}
