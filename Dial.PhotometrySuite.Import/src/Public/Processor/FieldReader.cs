/*
 * Walks a list of text fields, each tagged with its source line, and hands them out one at a time
 * as trimmed text or numbers. _index is the single cursor that every read advances. A missing
 * field or an unreadable number throws ParserException naming the line.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Dial.PhotometrySuite.Import.Public.Processor
{
    /// <summary>
    /// Hands out a file's fields in order and names the line of one that is missing or no number.
    /// </summary>
    internal class FieldReader
    {
        /// <summary>
        /// Each value with its 1-based line in the source text.
        /// </summary>
        private readonly IList<(string Value, int Line)> _fields;
        private int _index;

        public FieldReader(IList<(string Value, int Line)> fields)
        {
            _fields = fields;
        }

        public string Text()
        {
            if (_index >= _fields.Count)
            {
                throw new ParserException("content", $"The file ends early (after line {(_fields.Count == 0 ? 0 : _fields[^1].Line)}).");
            }

            return _fields[_index++].Value.Trim();
        }

        public double Number()
        {
            var text = Text();
            // A comma counts as a decimal point, so '1,5' reads as 1.5.
            if (!double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                // _index has already moved past the bad field, hence the minus one.
                throw new ParserException("content", $"Line {_fields[_index - 1].Line}: '{text}' is no number.");
            }

            return value;
        }

        /// <summary>
        /// Rounds to the nearest integer, so 2.6 gives 3; Math.Round sends halves to the even
        /// neighbour, so 2.5 gives 2.
        /// </summary>
        public int Integer() => (int)System.Math.Round(Number());

        /// <summary>
        /// Reads count fields in order; a count of 0 gives an empty array, and a negative count
        /// makes Enumerable.Range throw.
        /// </summary>
        public double[] Numbers(int count) => Enumerable.Range(0, count).Select(_ => Number()).ToArray();

        /// <summary>
        /// Throws when anything but blanks follows the fields read.
        /// </summary>
        public void CheckEnd()
        {
            // Blank fields after the cursor are allowed; the line named is that of the next unread
            // field, which may be a blank one.
            if (_fields.Skip(_index).Any(f => f.Value.Trim().Length > 0))
            {
                throw new ParserException("content", $"Line {_fields[_index].Line}: more values than the file announces.");
            }
        }
    }
}
