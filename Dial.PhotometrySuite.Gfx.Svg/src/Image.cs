/*
 * Embeds raw image bytes in an SVG image element as a base64 data URI labeled PNG. A missing byte
 * array throws before anything is written. The two branches differ only in the clip-path
 * attribute, and without a clip path no shared clipping area is referenced, unlike the other
 * shapes.
 */
using System;
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class Image : Interface.Base.Image
{
	public Image(int x, int y, int width, int height, byte[] stream, IClipPath clipPath = null) : base(x, y, width, height, stream, clipPath)
	{
	}
	
	public override void Draw(IGfxDevice gfx)
	{
		if (this.Stream == null)
		{
			throw new ArgumentNullException("Stream");
		}
		
		if (this.ClipPath == null)
		{
			var builder = (StringBuilder)gfx.Device;

			builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<image x='{0}' y='{1}' width='{2}' height='{3}' xlink:href='data:image/png;base64,{4}' />", this.X, this.Y, this.Width, this.Height, Convert.ToBase64String(this.Stream)));
		}
		else
		{
			var builder = (StringBuilder)gfx.Device;

			builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<image x='{0}' y='{1}' width='{2}' height='{3}' clip-path='url(#{4})' xlink:href='data:image/png;base64,{5}' />", this.X, this.Y, this.Width, this.Height, this.ClipPath.Id, Convert.ToBase64String(this.Stream)));
		}
	}
}
