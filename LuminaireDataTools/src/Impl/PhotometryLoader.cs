using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Import.Public;
using LuminaireDataTools.Abstracts;
using System.IO;

namespace LuminaireDataTools.Impl
{
    /// <summary>
    /// Photometry loader.
    /// Provides much more simple import functionality for .ldt or .ies files.
    /// </summary>
    public sealed class PhotometryLoader : IPhotometryLoader
    {
        /// <summary>
        /// Created lazily without locking, the same way as the other default instances.
        /// </summary>
        private static IPhotometryLoader _defaultInstance;

        /// <summary>
        /// Dial PhotometrySuite factory.
        /// </summary>
        private readonly IPhotometrySuiteFactory _factory;

        /// <summary>
        /// Returns the default instance of the <seealso cref="PhotometryLoader"/>.
        /// </summary>
        public static IPhotometryLoader DefaultInstance => _defaultInstance ?? (_defaultInstance = new PhotometryLoader(PhotometrySuiteFactory.DefaultInstance));

        /// <summary>
        /// Initializes a new instance of the <see cref="PhotometryLoader"/> class.
        /// </summary>
        public PhotometryLoader(IPhotometrySuiteFactory factory)
        {
            _factory = factory;
        }

        /// <inheritdoc />
        public IPhotometryData CreatePhotometryData(string file)
        {
            var parser = _factory.CreatePhotometryParser(LorReturnMode.ReturnNewData);
            // Each call creates a new parser in ReturnNewData mode, so results from separate calls
            // are independent of one another. The same holds for the byte-array overload.
            return parser.Parse(file, default(Validate), false);
        }

        /// <inheritdoc />
        public IPhotometryData CreatePhotometryData(byte[] data)
        {
            // The stream is disposed when parsing returns, so the parser must finish reading it
            // inside this call.
            using (var memoryStream = new MemoryStream(data))
            {
                var parser = _factory.CreatePhotometryParser(LorReturnMode.ReturnNewData);
                return parser.Parse(memoryStream, default(Validate), false);
            }
        }
    }
}
