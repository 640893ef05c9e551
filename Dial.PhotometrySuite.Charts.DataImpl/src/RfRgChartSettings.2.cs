/*
 * Fixes an Rf/Rg chart to fidelity 50–100 on the abscissa and gamut 60–140 on the major axis,
 * drawn as red values.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    public sealed class RfRgChartSettings : LinePlotSettings, IRfRgChartSettings
    {
        public RfRgChartSettings() : base(Defaults.FidelityIndex, 50, 100, 5, 0, 1, Defaults.GamutIndex, 60, 140, 8, 0, 1)
        {
            SampleColor = SKColors.Red;
            SampleVisualisation = SampleVisualisation.Values;
        }
    }
}
