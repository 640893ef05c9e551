using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Charts.Utilization
{
    /// <summary>
    /// A chart of a room lit by luminaires of the given photometry; the calculation's result is
    /// read by the derived chart.
    /// </summary>
    internal abstract class UtilizationChart : PhotometryChart
    {
        protected UtilizationChart(IRoom room, IUtilizationGridResult gridResult, IPhotometryData data, ISettings settings)
            : base(data, settings)
        {
            Room = room;
        }

        protected IRoom Room { get; }
    }
}
