/*
 * Renders an open chain of points as an SVG polyline, using the point extension for the points
 * attribute, the stroke style for its look, and the shared clip reference unless the polyline has
 * its own clip path.
 */
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class Polyline : Interface.Base.Polyline
{
	public Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath clipPath = null) : base(points, strokeStyle, clipPath)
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
		
		builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<polyline points='{0}' {1} {2}/>", this.Points.Transform(), this.StrokeStyle.Transform(), clippingAreaReference));
	}
}
