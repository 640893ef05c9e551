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
        public static IUgrTableMethod CreateUgrTableCalculator()
        {
            return new UgrTableMethod();
        }

        public static ILiTGMethod CreateLiTGCalculator()
        {
            return new LiTGMethod();
        }
    }
}
