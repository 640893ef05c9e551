namespace Dial.PhotometrySuite.Gfx.Interface;

/// <summary>
/// A shape that clips the shapes pointing to it; Shape gives the bare geometry through Transform.
/// </summary>
public interface IClipPath : INonDrawable
{
    string Id { get; set; }

    INonDrawable Shape { get; set; }
}
