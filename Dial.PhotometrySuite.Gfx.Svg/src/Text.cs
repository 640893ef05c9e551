/*
 * Writes one SVG text element into the StringBuilder held by the graphics device, using content,
 * position, font and colour from the base class. Y is shifted down by a third of the font height
 * in pixels, unless the box origin includes Top, where the text hangs from Y instead. Rotated text
 * gets the offset on both axes and a rotate(270) transform. Content is XML-escaped, and each
 * element references the shared clipping area.
 */
using System.Globalization;
using System.Security;
using System.Text;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class Text : Dial.PhotometrySuite.Gfx.Interface.Base.Text
{
    public Text(string content, double x, double y, double width, double height, TextStyle style, bool rotate, IClipPath clipPath)
        : base(content, x, y, width, height, style, rotate, clipPath)
    {
    }

    /// <summary>
    /// Converts points to pixels at 96 per 72 and adds 20 percent for line height, truncating; 12
    /// pt gives 16 * 1.2 = 19.
    /// </summary>
    public static int TransformFontHeightToPixels(double fontHeightInPt) => (int)(96.0 * (fontHeightInPt / 72.0) * 1.2);

    public override void Draw(IGfxDevice gfx)
    {
        // The device must wrap a StringBuilder, or this cast throws.
        StringBuilder sb = (StringBuilder)gfx.Device;

        double fontHeightInPixels = TransformFontHeightToPixels(FontSize);
        // For 12 pt the height is 19 pixels and the offset about 6.33, so non-top text is placed
        // about 6 units below Y.
        double offset = fontHeightInPixels / 3.0; // calculate offset
        double y = Y + offset;

        string s = "alignment-baseline='auto'"; // baseline of text (related y position)

        if (!Rotate)
        {
            // check if y position needs to be moved
            if (this.BoxOrigin.HasFlag(BoxOrigin.Top))
            {
                y = Y;
                s = "alignment-baseline='before-edge'";
            }

            // build Svg writer
            sb.AppendLine(CultureInfo.InvariantCulture,
                $"<text x='{X:F0}' y='{y:F0}' font-family='{FontFamily}' font-size='{FontSize}pt' font-weight='{TransformFontWeight(FontWeight)}' text-anchor='{TransformAlignment(TextAlignment)}' {s} fill='rgb({FontColor.Red}, {FontColor.Green}, {FontColor.Blue})' fill-opacity='{ColorTransformation.GetOpacity(FontColor.Alpha):F2}' {CommonValues.ClippingAreaReference}>{SecurityElement.Escape(Content)}</text>");
            return;
        }

        // Here y already holds Y plus the offset, so the written y is Y plus twice the offset, and
        // rotation pivots about X and Y plus one offset.
        sb.AppendLine(CultureInfo.InvariantCulture,
            $"<text x='{X + offset:F0}' y='{(y + offset):F0}' font-family='{FontFamily}' font-size='{FontSize}pt' font-weight='{TransformFontWeight(FontWeight)}' text-anchor='{TransformAlignment(TextAlignment)}' fill='rgb({FontColor.Red}, {FontColor.Green}, {FontColor.Blue})' fill-opacity='{ColorTransformation.GetOpacity(FontColor.Alpha):F2}' {CommonValues.ClippingAreaReference} transform='rotate(270, {X:F0}, {y:F0})'>{SecurityElement.Escape(Content)}</text>");
    }

    /// <summary>
    /// Anything other than Left or Right maps to middle.
    /// </summary>
    private string TransformAlignment(TextAlignment textAlignment) => textAlignment switch
    {
        TextAlignment.Left => "start",
        TextAlignment.Right => "end",
        _ => "middle"
    };

    /// <summary>
    /// Any weight other than Normal renders as bold.
    /// </summary>
    private string TransformFontWeight(FontWeight weight) => (weight != FontWeight.Normal) ? "bold" : "normal";
}
