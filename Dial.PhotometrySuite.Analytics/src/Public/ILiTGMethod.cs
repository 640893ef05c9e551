using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Analytics.Public
{
    /// <summary>
    /// The direct part of the LiTG utilization method.
    /// </summary>
    public interface ILiTGMethod
    {
        DirectLuminousFluxes GetDirectLuminousFluxes(IPhotometryData data);
    }

    public class DirectLuminousFluxes
    {
        public DirectLuminousFluxes(double[] valuesForWorkplane)
        {
            ValuesForWorkplane = valuesForWorkplane;
        }

        /// <summary>
        /// Flux that reaches the workplane directly, one value for each room index 0.6, 0.8, 1.0,
        /// 1.25, 1.5, 2.0, 2.5, 3.0, 4.0 and 5.0 (the Eulumdat direct ratios' order), in the units
        /// of the data's integrated fluxes (lm per klm, or lm for absolute photometry).
        /// </summary>
        public double[] ValuesForWorkplane { get; }
    }
}
