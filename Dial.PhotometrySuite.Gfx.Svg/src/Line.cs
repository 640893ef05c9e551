/*
 * Renders a straight segment as an SVG line element that carries only stroke attributes, since its
 * style is a stroke style rather than a stroke-and-fill one.
 */
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class Line : Interface.Base.Line
{
	public Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath clipPath = null) : base(start, target, strokeStyle, clipPath)
	{
	}
	
	public Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath clipPath = null) : base(x1, y1, x2, y2, strokeStyle, clipPath)
	{
	}
	
	public override void Draw(IGfxDevice gfx)
	{
		// Starts from the shared clip reference and swaps in the line's own clip path when one is
		// set, so every line is clipped one way or the other.
		var clippingAreaReference = CommonValues.ClippingAreaReference;

		if (this.ClipPath != null)
		{
			clippingAreaReference = $"clip-path='url(#{this.ClipPath.Id})'";
		}
		
		var builder = (StringBuilder) gfx.Device;

		builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<line x1='{0}' y1='{1}' x2='{2}' y2='{3}' {4} {5}/>", this.X1, this.Y1, this.X2, this.Y2, this.StrokeStyle.Transform(), clippingAreaReference));
	}
}
