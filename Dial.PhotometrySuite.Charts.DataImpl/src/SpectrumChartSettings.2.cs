/*
 * Sets a spectrum chart to 380–780 on the abscissa and 0–1 on the major axis; the second
 * constructor keeps these ranges but takes the two labels and the fill flag from the caller.
 */
using Dial.PhotometrySuite.Charts.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    public sealed class SpectrumChartSettings : LinePlotSettings, ISpectrumChartSettings
    {
        public SpectrumChartSettings(): base(Defaults.Wavelength, 380, 780, 20, 0, 1, Defaults.RelativeEmission, 0, 1, 6, 1, 2)
        {
            FillCurve = true;
        }

        public SpectrumChartSettings(string textForAbscissa, string textForMajorAxis, bool fillCurve) : base(textForAbscissa, 380, 780, 20, 0, 1, textForMajorAxis, 0, 1, 6, 1, 2)
        {
            FillCurve = fillCurve;
        }

        public bool FillCurve { get; set; }
    }
}
