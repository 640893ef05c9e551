/*
 * A rectangle that both draws itself and gives its bare geometry through Transform.
 */
namespace Dial.PhotometrySuite.Gfx.Interface;

public interface IRectangle : IDrawable, INonDrawable
{
    double X { get; set; }

    double Y { get; set; }

    double Width { get; set; }

    double Height { get; set; }
}
