using System.Collections.Generic;
using System.Linq;
using Dial.FilepathGenerator.GenerationPattern.Enums;

namespace Dial.FilepathGenerator.GenerationPattern
{
    /// <summary>
    /// A file name made of fragments joined by the separator.
    /// </summary>
    public class FilenamePattern
    {
        // What a Windows file name can't hold; the files are meant for Windows programs, so the
        // same set is replaced on every platform.
        private static readonly char[] InvalidCharacters = "<>:\"/\\|?*".ToCharArray();

        public SeparatorOptions Separator { get; set; }

        public List<PatternFragment> PatternOptions { get; } = new List<PatternFragment>();

        /// <summary>
        /// The fragments' values in their order, joined by the separator, with the characters that
        /// a file name can't hold replaced. The extension is the caller's.
        /// </summary>
        public string GenerateFilename(IReadOnlyDictionary<DynamicPatternOptions, string> values)
        {
            return ReplaceInvalidCharacters(string.Join(((char)Separator).ToString(), PatternOptions.Select(f => values[f.Option])));
        }

        /// <summary>
        /// A character that a file name can't hold becomes an underscore.
        /// </summary>
        public static string ReplaceInvalidCharacters(string filename)
        {
            return new string(filename.Select(c => c < ' ' || InvalidCharacters.Contains(c) ? '_' : c).ToArray());
        }
    }

    /// <summary>
    /// One part of a file name, filled from the item named.
    /// </summary>
    public class PatternFragment
    {
        public PatternFragment(DynamicPatternOptions option)
        {
            Option = option;
        }

        public DynamicPatternOptions Option { get; }
    }
}
