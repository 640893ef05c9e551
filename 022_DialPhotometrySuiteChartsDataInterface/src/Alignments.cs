using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.Public
{
    /// <summary>
    /// Only the two alignments listed are available to callers.
    /// </summary>
    public enum HorizontalAlignment
    {
        Left, Center
    }
    /// <summary>
    /// Only the two alignments listed are available to callers.
    /// </summary>
    public enum VerticalAlignment
    {
        Top, Center
    }
}
