/*
 * Adds the cross-line and gamma-step options of the polar Ldc chart to LdcSettings. Each
 * constructor runs the matching LdcSettings constructor, which in turn runs Settings, before
 * setting the four polar values.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataImpl;

public sealed class PolarLdcSettings : LdcSettings, IPolarLdcSettings
{
    /*****************************************************************************
     * Constructors
     ****************************************************************************/

    public PolarLdcSettings()
    {
        ShowCrossLine = false;
        CrossLineWidth = 1;
        CrossLineColor = DialColors.Black;
        // GammaStepSize defaults to 15. Unlike FrameWidth and CoordSysWidth, CrossLineWidth is not
        // changed by autoscaling.
        GammaStepSize = 15;
    }

    public PolarLdcSettings(IPolarLdcSettings settings) : base(settings)
    {
        ShowCrossLine = settings.ShowCrossLine;
        CrossLineWidth = settings.CrossLineWidth;
        CrossLineColor = settings.CrossLineColor;
        GammaStepSize = settings.GammaStepSize;
    }

    /*****************************************************************************
     * Properties
     ****************************************************************************/
    public bool ShowCrossLine { get; set; }

    public double CrossLineWidth { get; set; }

    public DialColorWrapper CrossLineColor { get; set; }

    public double GammaStepSize { get; set; }
}
