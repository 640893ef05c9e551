/*
 * Produces an SVG attribute string for a stroke: the colour as rgb, the width, an opacity derived
 * from the colour's alpha, an optional dash pattern, and fill='none'. Constructors set the width
 * and colour and may set a dash array; otherwise DashArray stays null.
 */
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class StrokeStyle : IStrokeStyle, INonDrawable
{
    public StrokeStyle()
    {
        Width = 1.0;
        StrokeColor = DialColors.Black;
    }

    public StrokeStyle(double width, DialColorWrapper strokeColor)
    {
        Width = width;
        StrokeColor = strokeColor;
    }

    public StrokeStyle(double width, DialColorWrapper strokeColor, IDashArray dashArray)
    {
        Width = width;
        DashArray = dashArray;
        StrokeColor = strokeColor;
    }

    public double Width { get; set; }

    public DialColorWrapper StrokeColor { get; set; }

    public IDashArray DashArray { get; set; }

    /// <summary>
    /// Invariant culture keeps a dot decimal separator in the width. The dash array's own output is
    /// inserted only when one is set. Fill is forced to none so stroked shapes stay unfilled.
    /// </summary>
    public object Transform()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(CultureInfo.InvariantCulture,
            $"stroke='rgb({StrokeColor.Red}, {StrokeColor.Green}, {StrokeColor.Blue})' stroke-width='{Width}' stroke-opacity='{ColorTransformation.GetOpacity(StrokeColor.Alpha)}'");
        if (DashArray != null)
            sb.Append(CultureInfo.InvariantCulture, $" {DashArray.Transform()}");
        sb.Append(" fill='none'");
        return sb.ToString();
    }
}
