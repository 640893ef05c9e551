using System.Collections.Generic;

namespace Dial.PhotometrySuite.Gfx.Interface;

/// <summary>
/// The drawing: a view box of user units rendered at a size; Transform gives the finished picture.
/// </summary>
public interface IViewport : INonDrawable
{
    double ViewBoxX { get; set; }

    double ViewBoxY { get; set; }

    double ViewBoxWidth { get; set; }

    double ViewBoxHeight { get; set; }

    ICollection<IDrawable> Childrens { get; set; }

    ICollection<INonDrawable> Definitions { get; set; }

    int PtToPx(double fontSizeInPt);
}
