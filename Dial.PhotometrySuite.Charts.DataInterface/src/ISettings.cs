/*
 * Settings that every chart reads and that each chart settings interface here extends: frame and
 * coordinate-system pens, font name, colour and three sizes, rendering unit, legend and
 * frame-distance flags, layer order and canvas size.
 */
using System.Collections.Generic;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Charts.DataInterface
{
    /// <summary>
    /// What every chart reads: frame, coordinate system, fonts, layers and canvas.
    /// </summary>
    public interface ISettings
    {
        bool DrawFrame { get; set; }
        double FrameWidth { get; set; }
        DialColorWrapper FrameColor { get; set; }
        DialColorWrapper FrameFillColor { get; set; }
        double CoordSysWidth { get; set; }
        DialColorWrapper CoordSysColor { get; set; }
        string FontName { get; set; }
        DialColorWrapper FontColor { get; set; }
        double FontSizeNormalInPt { get; set; }
        double FontSizeSmallInPt { get; set; }
        double FontSizeHugeInPt { get; set; }
        RenderingUnit Unit { get; set; }
        bool ShowLegend { get; set; }
        bool IgnoreFrameDistance { get; set; }
        /// <summary>
        /// A list, so it can repeat or omit a layer; aliases such as Grid and CoordinateSystem are
        /// the same LayerType value.
        /// </summary>
        IList<LayerType> Layerorder { get; set; }
        CanvasSize Dimensions { get; set; }
        bool DoAutoscaleFontSizeAndLineThickness { get; set; }
    }
}
