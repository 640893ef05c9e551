/*
 * Renders a rectangle as an SVG rect element with its stroke-and-fill attributes and a clip
 * reference: its own clip path if one is set and the shared clipping area otherwise.
 */
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class Rectangle : Interface.Base.Rectangle
{
	public Rectangle(Point2D p, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) :base(p, width, height, strokeAndFillStyle, clipPath)
	{
	}
	
	public Rectangle(double x, double y, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) :base(x, y, width, height, strokeAndFillStyle, clipPath)
	{
	}
	
	public override void Draw(IGfxDevice gfx)
	{
		var clippingAreaReference = CommonValues.ClippingAreaReference;

		if (this.ClipPath != null)
		{
			clippingAreaReference = $"clip-path='url(#{this.ClipPath.Id})'";
		}
		
		var builder = (StringBuilder) gfx.Device;

		// Invariant culture keeps a dot as the decimal separator, so a width of 2.5 stays 2.5 in
		// the markup whatever the current culture.
		builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<rect x='{0}' y='{1}' width='{2}' height='{3}' {4} {5}/>", this.X, this.Y, this.Width, this.Height, this.StrokeAndFillStyle.Transform(), clippingAreaReference));
	}

	/// <summary>
	/// Bare geometry only, without style or clip attribute.
	/// </summary>
	public override object Transform()
	{
		return string.Format(CultureInfo.InvariantCulture, "<rect x='{0}' y='{1}' width='{2}' height='{3}'/>", this.X, this.Y, this.Width, this.Height);
	}
}
