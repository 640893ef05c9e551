/*
 * Identifies a photometry file type either by its path extension or by its text, and turns raw
 * bytes into text for the parser. Content detection checks for IES first because it has explicit
 * markers. Eulumdat has no marker, so it is recognised only when its early header lines parse as
 * the expected numbers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Dial.PhotometrySuite.Import.Public.Processor
{
    internal class PhotometryFileTypeDetector : IPhotometryFileTypeDetector
    {
        public PhotometryFileType GetPhotometryTypeByExtension(string path)
        {
            // The extension is lowered first, so ".LDT" and ".ldt" both match.
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".ldt":
                    return PhotometryFileType.Eulumdat;
                case ".ies":
                    return PhotometryFileType.Ies;
                case ".cib":
                case ".tm14":
                    return PhotometryFileType.CibseTm14;
                case ".ltl":
                    return PhotometryFileType.Ltli;
                default:
                    return PhotometryFileType.Unknown;
            }
        }

        public PhotometryFileType GetPhotometryTypeByContent(Stream stream)
        {
            // The position is saved and restored only on seekable streams, so a non-seekable
            // stream is left consumed.
            var start = stream.CanSeek ? stream.Position : 0;
            var text = ReadText(stream);
            if (stream.CanSeek)
            {
                stream.Position = start;
            }

            return GetPhotometryTypeByText(text);
        }

        /// <summary>
        /// IES: an "IESNA" first line or a TILT= line. Eulumdat has no mark: lines 2 to 7 must be
        /// Ityp (0-3), Isym (0-4) and the four C and G counts and steps.
        /// </summary>
        internal static PhotometryFileType GetPhotometryTypeByText(string text)
        {
            var lines = SplitLines(text);
            // Only the first non-blank line is checked for "IESNA", but a "TILT=" line is accepted
            // anywhere.
            if (lines.FirstOrDefault(l => l.Trim().Length > 0)?.Trim().StartsWith("IESNA", StringComparison.OrdinalIgnoreCase) == true
                || lines.Any(l => l.TrimStart().StartsWith("TILT=", StringComparison.OrdinalIgnoreCase)))
            {
                return PhotometryFileType.Ies;
            }

            // More than seven lines are required, so indices 1 to 6 are safe to read.
            if (lines.Length > 7
                && int.TryParse(lines[1].Trim(), out var ityp) && ityp >= 0 && ityp <= 3
                && int.TryParse(lines[2].Trim(), out var isym) && isym >= 0 && isym <= 4
                && lines.Skip(3).Take(4).All(l => double.TryParse(l.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
            {
                return PhotometryFileType.Eulumdat;
            }

            return PhotometryFileType.Unknown;
        }

        /// <summary>
        /// "\r\n" is replaced first so that it yields one break instead of two.
        /// </summary>
        internal static string[] SplitLines(string text) => text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');

        /// <summary>
        /// The rest of the stream as UTF-8, or as Latin-1 when it is no valid UTF-8.
        /// </summary>
        internal static string ReadText(Stream stream)
        {
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            var bytes = memory.ToArray();
            string text;
            try
            {
                // With throwOnInvalidBytes set, invalid UTF-8 raises an exception instead of
                // producing replacement characters.
                text = new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (DecoderFallbackException)
            {
                // Latin-1 maps every byte to a character, so this fallback cannot fail.
                text = Encoding.Latin1.GetString(bytes);
            }

            // A leading byte order mark is removed so that it does not sit in front of the first
            // field.
            return text.TrimStart('\uFEFF');
        }
    }
}
