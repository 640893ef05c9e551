/*
 * Writes a polygon into the SVG markup held in the device's StringBuilder, with its style
 * attributes and, when a clip path is set, a reference to that clip path's Id. Transform gives the
 * bare polygon element for use inside a clip path.
 */
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class Polygon : Interface.Base.Polygon
{
	public Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) : base(points, strokeAndFillStyle, clipPath)
	{
	}
	
	public override void Draw(IGfxDevice gfx)
	{
		// Without a clip path, the shared default attribute text from CommonValues is written in
		// this place.
		var clippingAreaReference = CommonValues.ClippingAreaReference;

		if (this.ClipPath != null)
		{
			clippingAreaReference = $"clip-path='url(#{this.ClipPath.Id})'";
		}
		
		var builder = (StringBuilder) gfx.Device;
		
		builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<polygon points='{0}' {1} {2}/>", this.Points.Transform(), this.StrokeAndFillStyle.Transform(), clippingAreaReference));
	}

	public override object Transform()
	{
		return string.Format(CultureInfo.InvariantCulture, "<polygon points='{0}' />", this.Points.Transform());
	}
}
