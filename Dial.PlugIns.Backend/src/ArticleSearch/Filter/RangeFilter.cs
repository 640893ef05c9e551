/*
 * Checks a single number against an optional inclusive minimum and maximum, in either an integer
 * or a double form. The constructor used decides which range is stored, and the matching IsMatch
 * overload reads only that range.
 */
using Dial.PlugIns.Models.Filter;

namespace Dial.PlugIns.Backend.ArticleSearch.Filter
{
    internal class RangeFilter
    {
        /// <summary>
        /// Set only by the Range constructor; it stays null when the double constructor is used.
        /// </summary>
        private readonly Range _selectedRangeInt;
        /// <summary>
        /// Set only by the Range&lt;double&gt; constructor; it stays null when the integer
        /// constructor is used.
        /// </summary>
        private readonly Range<double> _selectedRangeDouble;

        public RangeFilter(Range selectedRange)
        {
            _selectedRangeInt = selectedRange;
        }
        public RangeFilter(Range<double> selectedRange)
        {
            _selectedRangeDouble = selectedRange;
        }

        public bool IsMatch(int value)
        {
            // No range stored for this overload, including when the instance was built with a
            // double range, means every value passes.
            if (_selectedRangeInt == null)
            {
                return true;
            }

            if (_selectedRangeInt.Min != null && _selectedRangeInt.Max != null)
            {
                // Both bounds are inclusive: with Min 10 and Max 20, the values 10 and 20 pass and
                // 21 does not.
                return value >= _selectedRangeInt.Min && value <= _selectedRangeInt.Max;
            }

            if (_selectedRangeInt.Min != null && _selectedRangeInt.Max == null)
            {
                // Open upper end: with Min 10 and no Max, 7 fails and 1000 passes.
                return value >= _selectedRangeInt.Min;
            }

            if (_selectedRangeInt.Min == null && _selectedRangeInt.Max != null)
            {
                return value <= _selectedRangeInt.Max;
            }

            // Both bounds are null, so nothing restricts the value.
            return true;
        }

        public bool IsMatch(double value)
        {
            if (_selectedRangeDouble == null)
            {
                return true;
            }

            // This follows the same inclusive, open-ended rules as the integer overload, applied
            // to the double range.
            if (_selectedRangeDouble.Min != null && _selectedRangeDouble.Max != null)
            {
                return value >= _selectedRangeDouble.Min && value <= _selectedRangeDouble.Max;
            }

            if (_selectedRangeDouble.Min != null && _selectedRangeDouble.Max == null)
            {
                return value >= _selectedRangeDouble.Min;
            }

            if (_selectedRangeDouble.Min == null && _selectedRangeDouble.Max != null)
            {
                return value <= _selectedRangeDouble.Max;
            }

            // A range with neither bound set accepts any value.
            return true;
        }
    }
}
