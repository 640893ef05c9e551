/*
 * Line-plot settings with an abscissa from 380 to 780 in 20 steps and a major axis from 0 to 1 in
 * 6 steps, with one digit and two sub-steps. The second constructor keeps these ranges but takes
 * its own axis texts and fill choice.
 */
using Dial.PhotometrySuite.Charts.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataImpl;

public sealed class SpectrumChartSettings : LinePlotSettings, ISpectrumChartSettings
{
    /*****************************************************************************
                * Constructors
                ****************************************************************************/

    public SpectrumChartSettings() : base(Defaults.Wavelength, 380, 780, 20, 0, 1, Defaults.RelativeEmission, 0, 1, 6, 1, 2)
    {
        FillCurve = true;
    }

    public SpectrumChartSettings(string textForAbscissa, string textForMajorAxis, bool fillCurve) : base(textForAbscissa,
        380, 780, 20, 0, 1,
        textForMajorAxis, 0, 1, 6, 1, 2)
    {
        FillCurve = fillCurve;
    }

    public bool FillCurve { get; set; }
}
