/*
 * Joins points as x,y pairs, each followed by a space, so (0,0),(1.5,2) gives "0,0 1.5,2 "; no
 * points gives an empty string.
 */
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

internal static class PointExtension
{
	public static string Transform(this Point2D[] points)
	{
		var builder = new StringBuilder();

		foreach (var item in points)
		{
			builder.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1} ", item.X, item.Y));
		}

		return builder.ToString();
	}
}
