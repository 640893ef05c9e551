/*
 * Maps an alpha byte to SVG opacity: 255 gives 1, 0 gives 0.
 */
namespace Dial.PhotometrySuite.Gfx.Svg;

internal static class ColorTransformation
{
	public static double GetOpacity(byte value)
	{
		return value / (255.0);
	}
}
