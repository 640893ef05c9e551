/*
 * Reads a photometry file into a new photometry data object. It decodes the text once, detects the
 * type from the content rather than the extension, and passes the same text to the Eulumdat or IES
 * reader. Any other type raises a ParserException. After reading, zero total flux on the first
 * light emitting object is rejected unless AllowLuminousFluxZero(true) was called; that setting
 * stays in place for all later calls.
 */
using System.IO;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Import.Public.Processor
{
    internal class PhotometryParser : IPhotometryParser
    {
        private readonly LorReturnMode _lorReturnMode;
        private bool _allowLuminousFluxZero;

        public PhotometryParser(LorReturnMode lorReturnMode)
        {
            _lorReturnMode = lorReturnMode;
        }

        public void AllowLuminousFluxZero(bool allow)
        {
            _allowLuminousFluxZero = allow;
        }

        public IPhotometryData Parse(string path, Validate validate, bool strict)
        {
            // The file stream is disposed once parsing returns or throws.
            using var stream = File.OpenRead(path);
            return Parse(stream, validate, strict);
        }

        public IPhotometryData Parse(Stream stream, Validate validate, bool strict)
        {
            return Parse(stream, strict);
        }

        public IPhotometryData Parse(Stream stream, bool strict)
        {
            var text = PhotometryFileTypeDetector.ReadText(stream);
            var type = PhotometryFileTypeDetector.GetPhotometryTypeByText(text);
            var data = Core.Module.CreatePhotometryData(_lorReturnMode);
            switch (type)
            {
                case PhotometryFileType.Eulumdat:
                    LdtReader.Read(text, data, strict);
                    break;
                case PhotometryFileType.Ies:
                    IesReader.Read(text, data, strict);
                    break;
                default:
                    throw new ParserException(nameof(stream), $"The photometry file type {type} is not read.");
            }

            // Only the first light emitting object is checked, and both readers fill it.
            if (!_allowLuminousFluxZero && data.ReadModel.Leos[0].TotalFlux.IsZero())
            {
                throw new ParserException(nameof(stream), "The luminous flux is zero.",
                    new LuminaireFluxIsZeroException("TotalFlux", "The luminous flux of the lamps is zero."));
            }

            return data;
        }
    }
}
