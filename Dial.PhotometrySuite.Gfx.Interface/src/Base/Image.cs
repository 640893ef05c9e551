namespace Dial.PhotometrySuite.Gfx.Interface.Base;

/// <summary>
/// An encoded picture (PNG bytes in Stream) drawn into the box X/Y/Width/Height.
/// </summary>
public abstract class Image : IImage
{
    protected Image(int x, int y, int width, int height, byte[] stream, IClipPath clipPath = null)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
        Stream = stream;
        ClipPath = clipPath;
    }

    public int X { get; set; }

    public int Y { get; set; }

    public int Width { get; set; }

    public int Height { get; set; }

    public byte[] Stream { get; set; }

    public IClipPath ClipPath { get; set; }

    public abstract void Draw(IGfxDevice gfx);
}
