using System;
using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Analytics.LiTG
{
    /// <summary>
    /// Luminaires spread evenly over the ceiling of a square room, h above the workplane; room
    /// index k = a·b / (h·(a + b)), so the side is 2·k·h. A luminaire at s sends the flux
    /// I(C, G)·sin G dG dC down the direction (C, G), which meets the workplane at s + h·tan G·(cos C,
    /// sin C). Averaged over all s, that direction reaches the workplane with the weight
    /// (a - |x|)·(a - |y|) / a² of its offset (x, y), 0 beyond the side.
    /// </summary>
    internal class LiTGMethod : ILiTGMethod
    {
        private static readonly double[] RoomIndices = { 0.6, 0.8, 1.0, 1.25, 1.5, 2.0, 2.5, 3.0, 4.0, 5.0 };
        private const double CStep = 2.5;
        private const double GStep = 0.5;

        public DirectLuminousFluxes GetDirectLuminousFluxes(IPhotometryData data)
        {
            var cCount = (int)(360 / CStep);
            var gCount = (int)(Std.G90Degree / GStep);
            var values = new double[RoomIndices.Length];
            for (var i = 0; i < cCount; i++)
            {
                var c = i * CStep;
                for (var j = 0; j < gCount; j++)
                {
                    // Midpoints in G; the C steps cover the circle evenly.
                    var g = (j + 0.5) * GStep;
                    var flux = data.Calculations.GetIntensity(InterpolationType.Linear, c, g) * Math.Sin(g.ToRadian()) * GStep.ToRadian() * CStep.ToRadian();
                    var offset = Math.Tan(g.ToRadian());
                    var x = Math.Abs(offset * Math.Cos(c.ToRadian()));
                    var y = Math.Abs(offset * Math.Sin(c.ToRadian()));
                    for (var k = 0; k < RoomIndices.Length; k++)
                    {
                        var side = 2 * RoomIndices[k];
                        values[k] += flux * Math.Max(side - x, 0) * Math.Max(side - y, 0) / (side * side);
                    }
                }
            }

            return new DirectLuminousFluxes(values);
        }
    }
}
