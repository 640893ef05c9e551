using Dial.PhotometrySuite.Analytics.LiTG;
using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Analytics.Ugr;

namespace Dial.PhotometrySuite.Analytics
{
    /// <summary>
    /// Factories of the analytics package.
    /// </summary>
    public static class Module
    {
        public static ILiTGMethod CreateLiTGCalculator()
        {
            return new LiTGMethod();
        }

        public static IUgrTableMethod CreateUgrTableCalculator()
        {
            return new UgrTableMethod();
        }
    }
}
