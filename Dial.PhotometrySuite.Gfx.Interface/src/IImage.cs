namespace Dial.PhotometrySuite.Gfx.Interface;

public interface IImage : IDrawable
{
    /// <summary>The shape outside which the picture is cut off; the CIE charts set it after creating the image.</summary>
    IClipPath ClipPath { get; set; }
}
