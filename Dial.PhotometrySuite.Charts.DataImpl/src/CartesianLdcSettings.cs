/*
 * Settings for a Cartesian light distribution chart; one constructor sets defaults, and the other
 * copies from any ICartesianLdcSettings after the base has copied its part.
 */
namespace Dial.PhotometrySuite.Charts.DataImpl;

using System.Collections.Generic;
using Dial.PhotometrySuite.Charts.DataInterface;

public sealed class CartesianLdcSettings : LdcSettings, ICartesianLdcSettings
{
    public CartesianLdcSettings()
    {
        this.CartesianStepSize = CartesianStepSize.Step5;
        this.MaximumAngle = 180;
        // Layers run from Lines to Foreground, and the copy constructor does not assign this list.
        this.Layerorder = new List<LayerType> { LayerType.Lines, LayerType.Axes, LayerType.Grid, LayerType.Background, LayerType.Foreground };
    }
    public CartesianLdcSettings(ICartesianLdcSettings settings) : base(settings)
    {
        this.CartesianStepSize = settings.CartesianStepSize;
        this.MaximumAngle = settings.MaximumAngle;
    }

    public double MaximumAngle { get; set; }
    public CartesianStepSize CartesianStepSize { get; set; }
}
