/*
 * Wraps one shape's bare SVG markup in a clipPath element whose id other elements name through
 * clip-path='url(#id)'.
 */
using System;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class ClipPath : IClipPath
{
	public ClipPath(string id, INonDrawable shape)
	{
		this.Id = id;
		this.Shape = shape;
	}
	
	public string Id { get; set; }
	
	public INonDrawable Shape { get; set; }
	
	/// <summary>
	/// Fails before building any text when the id is empty or no shape is set; the shape's
	/// Transform output goes in unchanged.
	/// </summary>
	public object Transform()
	{
		if (string.IsNullOrEmpty(this.Id))
		{
			throw new ArgumentException(nameof(this.Id));
		}
		
		if (this.Shape == null)
		{
			throw new ArgumentNullException(nameof(this.Shape));
		}

		var builder = new StringBuilder();
		
		builder.AppendFormat("<clipPath id='{0}'>", this.Id);

		builder.AppendFormat("{0}", this.Shape.Transform());
		
		builder.AppendFormat("</clipPath>");

		return builder.ToString();

	}
}
