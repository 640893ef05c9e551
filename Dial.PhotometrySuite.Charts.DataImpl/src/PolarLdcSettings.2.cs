/*
 * Adds cross-line and gamma-step settings for a polar light distribution chart on top of
 * LdcSettings; the parameterless constructor sets fixed defaults (no cross line, width 1.0, black,
 * step 15), and the other copies these four values after the base copy.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    public sealed class PolarLdcSettings : LdcSettings, IPolarLdcSettings
    {
        public PolarLdcSettings()
        {
            ShowCrossLine = false;
            CrossLineWidth = 1.0;
            CrossLineColor = SKColors.Black;
            GammaStepSize = 15d;
        }


        public PolarLdcSettings(IPolarLdcSettings settings) : base(settings)
        {
            ShowCrossLine = settings.ShowCrossLine;
            CrossLineWidth = settings.CrossLineWidth;
            CrossLineColor = settings.CrossLineColor;
            GammaStepSize = settings.GammaStepSize;
        }

        public bool ShowCrossLine { get; set; }

        public double CrossLineWidth { get; set; }

        public DialColorWrapper CrossLineColor { get; set; }

        public double GammaStepSize { get; set; }
    }
}
