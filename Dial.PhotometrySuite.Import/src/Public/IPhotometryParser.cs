using System.IO;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Import.Public
{
    public enum PhotometryFileType
    {
        Unknown,
        Eulumdat,
        Eulumdat2,
        Ies,
        CibseTm14,
        Ltli
    }

    /// <summary>
    /// Checks beyond the parser's own; None is the only level asked for.
    /// </summary>
    public enum Validate
    {
        None
    }

    public interface IPhotometryFileTypeDetector
    {
        PhotometryFileType GetPhotometryTypeByExtension(string path);

        /// <summary>
        /// Reads from the current position and puts a seekable stream back there.
        /// </summary>
        PhotometryFileType GetPhotometryTypeByContent(Stream stream);
    }

    /// <summary>
    /// Reads Eulumdat (.ldt) and IESNA LM-63 (.ies) files into photometry data; the format is
    /// told by the content. A file that cannot be read throws ParserException.
    /// </summary>
    public interface IPhotometryParser
    {
        /// <summary>
        /// Whether data with a lamp flux of zero is handed back; by default it is refused.
        /// </summary>
        void AllowLuminousFluxZero(bool allow);

        /// <summary>
        /// strict: also refuse a file with more values than its counts announce.
        /// </summary>
        IPhotometryData Parse(string path, Validate validate, bool strict);

        IPhotometryData Parse(Stream stream, Validate validate, bool strict);

        IPhotometryData Parse(Stream stream, bool strict);
    }
}
