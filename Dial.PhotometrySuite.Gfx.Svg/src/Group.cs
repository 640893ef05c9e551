/*
 * Renders a group as an SVG g element: the opening tag with its transform and optional clip
 * reference, then each child's Draw output in order, then the arbitrary code line and the closing
 * tag.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class Group : Interface.Base.Group
{
	public Group(IEnumerable<IDrawable> elements, string arbitraryCode = null, IClipPath clipPath = null) : base(elements, arbitraryCode, clipPath)
	{
	}
	
	/// <summary>
	/// Writes the matrix in SVG's a, b, c, d, e, f order by reading the first two rows column by
	/// column; a pure shift by 10, 20 gives matrix(1, 0, 0, 1, 10, 20).
	/// </summary>
	private string TransformString()
	{
		var resultString = "transform=\"matrix(";
		
		var matrixString = "{0}, {1}, {2}, {3}, {4}, {5}";

		resultString += string.Format(CultureInfo.InvariantCulture, matrixString, this.TransformMatrix[0, 0], this.TransformMatrix[1, 0], this.TransformMatrix[0, 1], this.TransformMatrix[1, 1], this.TransformMatrix[0, 2], this.TransformMatrix[1, 2]) + ")\"";

		return resultString;
	}

	public override void Draw(IGfxDevice gfx)
	{
		var builder = (StringBuilder) gfx.Device;

		var clipPathReference = this.ClipPath != null ? $" clip-path='url(#{this.ClipPath.Id})' " : string.Empty;
		
		var startString = "<g " + this.TransformString() + clipPathReference + ">";
		
		builder.AppendLine(startString);
		
		foreach (var item in this.Elements)
		{
			item.Draw(gfx);
		}
		
		builder.AppendLine(this.ArbitraryCode);
		
		builder.AppendLine("</g>");
	}
}
