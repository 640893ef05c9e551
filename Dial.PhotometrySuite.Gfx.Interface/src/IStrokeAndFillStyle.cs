using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Gfx.Interface;

/// <summary>
/// A stroke with a fill; the fill is the gradient when one is set, else FillColor.
/// </summary>
public interface IStrokeAndFillStyle : IStrokeStyle
{
    DialColorWrapper FillColor { get; set; }

    ILinearGradient Gradient { get; }
}
