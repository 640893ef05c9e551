/*
 * Builds an SVG linearGradient definition whose Id is what StrokeAndFillStyle points its fill at.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class LinearGradient : ILinearGradient
{
	public LinearGradient(string id, IList<Tuple<DialColorWrapper, int>> steps)
	{
		this.Id = id;
		this.Steps = steps;
		this.Orientation = GradientOrientation.Horizontal;
	}
	
	public string Id { get; }
	
	public GradientOrientation Orientation { get; set; }

	public IList<Tuple<DialColorWrapper, int>> Steps { get; set; }
	
	public object Transform()
	{
		var result = new StringBuilder();
		
		// The gradient direction is fixed, running from the left edge to the right edge.
		result.AppendFormat("<linearGradient id='{0}' x1='0%' y1='0%' x2='100%' y2='0%'>\n", this.Id);

		foreach (var step in this.Steps)
		{
			// Each step becomes one stop at its integer percent, with alpha dropped and opacity
			// fixed at 1; a step of Red 255, Green 0, Blue 0 at 50 gives offset='50%' and
			// rgb(255,0,0).
			result.AppendFormat("<stop offset='{0}%' style='stop-color:{1}; stop-opacity:1' />\n", step.Item2, this.ToColourString(step.Item1));
		}

		result.AppendFormat("</linearGradient>");

		return result.ToString();
	}

	private string ToColourString(DialColorWrapper color)
	{
		return $"rgb({color.Red},{color.Green},{color.Blue})";
	}
}
