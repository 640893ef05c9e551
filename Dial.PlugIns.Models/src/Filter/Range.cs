namespace Dial.PlugIns.Models.Filter
{
    /// <summary>
    /// A range with optional bounds; a missing bound does not limit.
    /// </summary>
    public class Range<T> where T : struct
    {
        public Range(T? min, T? max)
        {
            Min = min;
            Max = max;
        }

        public T? Min { get; set; }
        public T? Max { get; set; }
    }

    public class Range : Range<int>
    {
        public Range(int? min, int? max) : base(min, max)
        {
        }
    }
}
