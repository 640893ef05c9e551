/*
 * Produces the stroke-dasharray attribute that StrokeAndFillStyle appends; the default of solid 5,
 * gap 2 yields stroke-dasharray='5,2'.
 */
using System.Globalization;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class DashArray : IDashArray
{
	public object Transform()
	{
		return string.Format(CultureInfo.InvariantCulture, "stroke-dasharray='{0},{1}'", this.Solid, this.Gap);
	}

	public DashArray()
	{
		Solid = 5;
		Gap = 2;
	}

	public DashArray(double solid, double gap)
	{
		this.Solid = solid;
		this.Gap = gap;
	}
	
	public double Solid { get; set; }
	
	public double Gap { get; set; }
}
