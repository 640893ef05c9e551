/*
 * Hands out the import's parser and file type detector behind their public interfaces, so callers
 * never name the internal classes.
 */
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Import.Public;
using Dial.PhotometrySuite.Import.Public.Processor;

namespace Dial.PhotometrySuite.Import
{
    /// <summary>
    /// Factories of the photometry file import.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// The chosen LorReturnMode goes straight to the parser's constructor.
        /// </summary>
        public static IPhotometryParser CreatePhotometryParser(LorReturnMode lorReturnMode)
        {
            return new PhotometryParser(lorReturnMode);
        }

        public static IPhotometryFileTypeDetector CreateFileTypeDetector()
        {
            return new PhotometryFileTypeDetector();
        }
    }
}
