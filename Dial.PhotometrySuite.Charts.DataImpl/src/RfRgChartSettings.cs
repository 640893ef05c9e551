/*
 * Line-plot settings with the fidelity index from 50 to 100 in 5 steps and the gamut index from 60
 * to 140 in 8 steps, both with no decimals and one sub-step.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataImpl;

public sealed class RfRgChartSettings : LinePlotSettings, IRfRgChartSettings
{
    /*****************************************************************************
     * Constructors
    ****************************************************************************/

    public RfRgChartSettings() : base(Defaults.FidelityIndex, 50, 100, 5, 0, 1, Defaults.GamutIndex, 60, 140, 8, 0, 1)
    {
        SampleColor = DialColors.Red;
        SampleVisualisation = SampleVisualisation.ArrowAndFilledArea;
    }
}
