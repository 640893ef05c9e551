/*
 * Default clip reference, clip-path='url(#gfx)', for shapes without their own clip path.
 */
namespace Dial.PhotometrySuite.Gfx.Svg;

internal static class CommonValues
{
	public static string ClippingAreaId => "gfx";
	
	public static string ClippingAreaReference => $"clip-path='url(#{ClippingAreaId})'";
}
