/*
 * Renders a circle as an SVG circle element appended to the device's string builder, pairing its
 * geometry with the style's attribute text and a clip reference. Draw uses the circle's own clip
 * path when one is set and the shared clipping area otherwise.
 */
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class Circle : Interface.Base.Circle
{
	public Circle(Point2D p, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null) : base(p, radius, strokeAndFill, clipPath)
	{
	}

	public Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null) : base(x, y, radius, strokeAndFill, clipPath)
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

		builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<circle cx='{0}' cy='{1}' r='{2}' {3} {4}/>", X, Y, Radius, StrokeAndFillStyle.Transform(), clippingAreaReference));
	}

	/// <summary>
	/// Gives only the geometry, with no style or clip attribute.
	/// </summary>
	public override object Transform()
	{
		return string.Format(CultureInfo.InvariantCulture, "<circle cx='{0}' cy='{1}' r='{2}'/>", X, Y, Radius);
	}
}
