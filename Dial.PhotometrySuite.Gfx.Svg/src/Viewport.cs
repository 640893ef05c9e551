/*
 * Builds a complete SVG document as one string: the XML prolog and doctype, then an svg root sized
 * by the render dimensions and unit and mapped through the view box. Next comes a defs block with
 * each definition's output and a clip path named by CommonValues.ClippingAreaId. Children then
 * draw into the same StringBuilder through a GfxDevice, inside a group that starts with a white
 * background rectangle. Definitions and Childrens must be filled before Transform is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Gfx.Svg;

public class Viewport : IViewport, INonDrawable
{
    public object Transform()
    {
        var sb = new StringBuilder();

        // The device wraps this same builder, so the children's Draw calls append straight into
        // the document; the view box values are truncated to int for it.
        GfxDevice gfxDevice = new GfxDevice(sb, (int)ViewBoxX, (int)ViewBoxY, (int)ViewBoxWidth, (int)ViewBoxHeight);

        sb.AppendLine("<?xml version='1.0' encoding='utf-8'?>"); 
        sb.AppendLine("<!DOCTYPE svg PUBLIC '-//W3C//DTD SVG 1.0//EN' 'http://www.w3.org/TR/2001/REC-SVG-20010904/DTD/svg10.dtd'>");

        sb.AppendLine(CultureInfo.InvariantCulture,
            $"<svg xmlns='http://www.w3.org/2000/svg' xmlns:xlink='http://www.w3.org/1999/xlink' width='{RenderWidth}{UnitForRenderingSvg()}' height='{RenderHeight}{UnitForRenderingSvg()}' viewBox='{ViewBoxX} {ViewBoxY} {ViewBoxWidth} {ViewBoxHeight}'>");

        // write definitions
        sb.AppendLine("<defs>");
        // Each definition's Transform result is written via ToString, one per line.
        foreach (INonDrawable nonDrawable in Definitions)
            sb.AppendLine(nonDrawable.Transform().ToString());

        sb.AppendLine(String.Format(CultureInfo.InvariantCulture, "<clipPath id='{0}'>", CommonValues.ClippingAreaId));
        // the small addition (+ 0.4) after x and y will keep round corners at border intact
        sb.AppendLine(CultureInfo.InvariantCulture, $"<rect x='{ViewBoxX + 0.4}' y='{ViewBoxY + 0.4}' width='{ViewBoxWidth}' height='{ViewBoxHeight}' />");
        sb.AppendLine("</clipPath>");

        sb.AppendLine("</defs>");
        // write all childrens
        sb.AppendLine("<g>");

        // background is white - this is important or plots look weird
        sb.AppendLine(CultureInfo.InvariantCulture, $"<rect x='{ViewBoxX}' y='{ViewBoxY}' width='{ViewBoxWidth}' height='{ViewBoxHeight}' fill='rgb(255, 255, 255)' />");
        // Children draw in collection order, so later ones paint over earlier ones and over the
        // background.
        foreach (IDrawable child in Childrens)
            child.Draw(gfxDevice);

        sb.AppendLine("</g>");
        sb.Append("</svg>");
        return sb.ToString();
    }

    /// <summary>
    /// An unknown unit yields no suffix, leaving width and height unitless.
    /// </summary>
    private string UnitForRenderingSvg() => UnitForRendering switch
    {
        RenderingUnit.Pt => "pt",
        RenderingUnit.Px => "px",
        RenderingUnit.Mm => "mm",
        _ => string.Empty
    };

    /// <summary>
    /// Defaults to a 500 by 500 view box at the origin rendered at 500 by 500 pixels, so one user
    /// unit is one pixel.
    /// </summary>
    public Viewport()
    {
        ViewBoxX = 0.0;
        ViewBoxY = 0.0;
        ViewBoxWidth = 500.0;
        ViewBoxHeight = 500.0;
        RenderWidth = 500.0;
        RenderHeight = 500.0;
        UnitForRendering = RenderingUnit.Px;
        Childrens = new List<IDrawable>();
        Definitions = new List<INonDrawable>();
    }

    public Viewport(
        double viewBoxX,
        double viewBoxY,
        double viewBoxWidth,
        double viewBoxHeight,
        double renderWidth,
        double renderHeight,
        RenderingUnit unit)
    {
        ViewBoxX = viewBoxX;
        ViewBoxY = viewBoxY;
        ViewBoxWidth = viewBoxWidth;
        ViewBoxHeight = viewBoxHeight;
        RenderWidth = renderWidth;
        RenderHeight = renderHeight;
        UnitForRendering = unit;
        Childrens = new List<IDrawable>();
        Definitions = new List<INonDrawable>();
    }

    public double ViewBoxX { get; set; }

    public double ViewBoxY { get; set; }

    public double ViewBoxWidth { get; set; }

    public double ViewBoxHeight { get; set; }

    public double RenderWidth { get; set; }

    public double RenderHeight { get; set; }

    public RenderingUnit UnitForRendering { get; set; }

    public ICollection<IDrawable> Childrens { get; set; }

    public ICollection<INonDrawable> Definitions { get; set; }

    /// <summary>
    /// Truncates toward zero without scaling, so 10.7 gives 10.
    /// </summary>
    public int PtToPx(double fontSizeInPt) => (int)fontSizeInPt;
}
