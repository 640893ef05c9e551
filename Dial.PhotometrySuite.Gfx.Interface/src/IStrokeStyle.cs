/*
 * A stroke's width, colour and optional dash; the raster painter draws no stroke at width 0.
 */
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Gfx.Interface;

public interface IStrokeStyle : INonDrawable
{
    double Width { get; set; }

    DialColorWrapper StrokeColor { get; set; }

    IDashArray DashArray { get; set; }
}
