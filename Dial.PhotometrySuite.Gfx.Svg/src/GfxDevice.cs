/*
 * Holds the string builder that the Draw methods here cast Device back to and append to, together
 * with the viewport origin and size.
 */
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

internal class GfxDevice : IGfxDevice
{
	public GfxDevice(StringBuilder builder, int viewportX, int viewportY, int width, int height)
	{
		this.Device = builder;
		this.ViewportX = viewportX;
		this.ViewportY = viewportY;
		this.Width = width;
		this.Height = height;
	}
	
	public int ViewportX { get; }

	public int ViewportY { get; }

	public int Width { get; }

	public int Height { get; }

	public object Device { get; }
}
