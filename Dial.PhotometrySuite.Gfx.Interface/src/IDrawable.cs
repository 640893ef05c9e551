namespace Dial.PhotometrySuite.Gfx.Interface;

/// <summary>
/// A shape that draws itself onto the device's surface.
/// </summary>
public interface IDrawable
{
    void Draw(IGfxDevice gfx);
}
