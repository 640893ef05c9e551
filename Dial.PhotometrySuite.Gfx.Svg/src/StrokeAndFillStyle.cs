/*
 * Turns stroke width, colors, an optional dash pattern and an optional gradient into the SVG
 * attribute text that shapes insert into their elements. Transform picks one of four formats,
 * depending on whether a dash array and a gradient are set.
 */
using System.Globalization;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class StrokeAndFillStyle : IStrokeAndFillStyle
{
	/// <summary>
	/// Default style: width 1, black stroke, transparent fill, no dash and no gradient.
	/// </summary>
	public StrokeAndFillStyle()
	{
		this.Width = 1;
		this.StrokeColor = DialColors.Black;
		this.FillColor = DialColors.Transparent;
	}
	
	public StrokeAndFillStyle(double width, DialColorWrapper strokeColor, DialColorWrapper fillColor)
	{
		this.Width = width;
		this.StrokeColor = strokeColor;
		this.FillColor = fillColor;
	}

	/// <summary>
	/// Only this constructor sets the gradient, which has no setter; the fill color is left unset
	/// here.
	/// </summary>
	public StrokeAndFillStyle(double width, DialColorWrapper strokeColor, ILinearGradient gradient)
	{
		this.Width = width;
		this.Gradient = gradient;
		this.StrokeColor = strokeColor;
	}
	
	public DialColorWrapper StrokeColor { get; set; }
	
	public DialColorWrapper FillColor { get; set; }

	public double Width { get; set; }

	public IDashArray DashArray { get; set; }

	public ILinearGradient Gradient { get; }

	public object Transform()
	{
		// if its a dash line:
		if (this.DashArray != null && this.Gradient == null)
		{
			// Plain colors with a dash: opacities come from the alpha bytes, so a stroke alpha of
			// 255 and a fill alpha of 128 give stroke-opacity='1' and a fill-opacity of about
			// 0.502.
			return string.Format(CultureInfo.InvariantCulture,
								 "stroke='rgb({0}, {1}, {2})' stroke-width='{3}' stroke-opacity='{4}' fill='rgb({5}, {6}, {7})' fill-opacity='{8}' {9}",
								 this.StrokeColor.Red, this.StrokeColor.Green, this.StrokeColor.Blue, this.Width,
								 ColorTransformation.GetOpacity(this.StrokeColor.Alpha), this.FillColor.Red,
								 this.FillColor.Green, this.FillColor.Blue,
								 ColorTransformation.GetOpacity(this.FillColor.Alpha), this.DashArray.Transform());
		}

		if (this.DashArray != null && this.Gradient != null)
		{
			// With a gradient, both opacities are fixed at 1 and the fill refers to the gradient
			// by id, so the fill color is not read.
			return
				string.Format(CultureInfo.InvariantCulture,
							  "stroke='rgb({0}, {1}, {2})' stroke-width='{3}' stroke-opacity='1' fill-opacity='1' {4} fill='url(#{5})'",
							  this.StrokeColor.Red, this.StrokeColor.Green, this.StrokeColor.Blue, this.Width,
							  this.DashArray.Transform(), this.Gradient.Id);
		}

		if (this.DashArray == null && this.Gradient == null)
		{
			// Neither is set: same as the dashed form without the dash attribute.
			return string.Format(CultureInfo.InvariantCulture,
								 "stroke='rgb({0}, {1}, {2})' stroke-width='{3}' stroke-opacity='{4}' fill='rgb({5}, {6}, {7})' fill-opacity='{8}'",
								 this.StrokeColor.Red, this.StrokeColor.Green, this.StrokeColor.Blue,
								 this.Width, ColorTransformation.GetOpacity(this.StrokeColor.Alpha),
								 this.FillColor.Red, this.FillColor.Green, this.FillColor.Blue,
								 ColorTransformation.GetOpacity(this.FillColor.Alpha));
		}

		if (this.DashArray == null && this.Gradient != null)
		{
			return string.Format(CultureInfo.InvariantCulture,
								 "stroke='rgb({0}, {1}, {2})' stroke-width='{3}' stroke-opacity='1' fill-opacity='1' fill='url(#{4})'",
								 this.StrokeColor.Red, this.StrokeColor.Green, this.StrokeColor.Blue,
								 this.Width, this.Gradient.Id);
		}
		
		else return string.Empty;
	}
}
