/*
 * Picks one of two implementation families for every drawing. The constructor settles once whether
 * the format is SVG, and each shape method then builds either the Svg or the Raster type from the
 * same arguments. Only Viewport singles out AsciiArt, whose viewport is a raster one that turns
 * its picture into characters. Style, dash, clip and gradient objects are built the same way
 * whatever the format. The static SaveToByteArray methods turn a finished drawing, whether a
 * bitmap or a string, into bytes for the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Gfx.Interface;
using Dial.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;
using Svg = Dial.PhotometrySuite.Gfx.Svg;
using Raster = Dial.PhotometrySuite.Gfx.Impl;

namespace Dial.PhotometrySuite.Gfx.Factory;

/// <summary>
/// Makes the viewport and shapes of one format. Styles, dash arrays, clip paths and gradients are the SVG
/// device's for every format: the raster shapes only read their values.
/// </summary>
public class GfxFactory
{
    private readonly GfxFormat _format;
    private readonly bool _svg;

    public GfxFactory(GfxFormat format)
    {
        _format = format;
        // Both spellings of SVG set this flag. Every other value, AsciiArt and Dynamic included,
        // falls to the raster shapes.
        _svg = format == GfxFormat.Svg || format == GfxFormat.SVG;
    }

    /// <summary>
    /// A view box from 0,0 rendered at the given size (the unit counts for SVG; raster sizes are pixels).
    /// </summary>
    public IViewport Viewport(double viewBoxWidth, double viewBoxHeight, double renderWidth, double renderHeight, RenderingUnit unit)
    {
        // Only the SVG viewport takes the rendering unit. The raster viewports treat the render
        // size as pixels and drop the unit.
        if (_svg)
        {
            return new Svg.Viewport(0, 0, viewBoxWidth, viewBoxHeight, renderWidth, renderHeight, unit);
        }
        // AsciiArt draws into the same raster shapes as the bitmap formats; its viewport differs
        // only in what Transform returns.
        return _format == GfxFormat.AsciiArt
            ? new Raster.AsciiArtViewport(0, 0, viewBoxWidth, viewBoxHeight, renderWidth, renderHeight)
            : new Raster.Viewport(0, 0, viewBoxWidth, viewBoxHeight, renderWidth, renderHeight);
    }

    public IStrokeStyle StrokeStyle(double width, DialColorWrapper strokeColor) => new Svg.StrokeStyle(width, strokeColor);

    public IStrokeStyle StrokeStyle(double width, DialColorWrapper strokeColor, IDashArray dashArray) => new Svg.StrokeStyle(width, strokeColor, dashArray);

    public IStrokeAndFillStyle StrokeAndFillStyle(double width, DialColorWrapper strokeColor, DialColorWrapper fillColor) => new Svg.StrokeAndFillStyle(width, strokeColor, fillColor);

    public IStrokeAndFillStyle StrokeAndFillStyle(double width, DialColorWrapper strokeColor, ILinearGradient gradient) => new Svg.StrokeAndFillStyle(width, strokeColor, gradient);

    public IDashArray DashArray() => new Svg.DashArray();

    public IDashArray DashArray(double solid, double gap) => new Svg.DashArray(solid, gap);

    public IClipPath ClipPath(string id, INonDrawable shape) => new Svg.ClipPath(id, shape);

    /// <summary>
    /// Each step's SKColor is cast to DialColorWrapper, and its int is kept beside it in the order
    /// given.
    /// </summary>
    public ILinearGradient LinearGradient(string id, IList<Tuple<SKColor, int>> steps) =>
        new Svg.LinearGradient(id, steps.Select(s => Tuple.Create((DialColorWrapper)s.Item1, s.Item2)).ToList());

    public Line Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath clipPath = null) =>
        _svg ? new Svg.Line(start, target, strokeStyle, clipPath) : new Raster.Line(start, target, strokeStyle, clipPath);

    public Line Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath clipPath = null) =>
        _svg ? new Svg.Line(x1, y1, x2, y2, strokeStyle, clipPath) : new Raster.Line(x1, y1, x2, y2, strokeStyle, clipPath);

    public Polygon Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) =>
        _svg ? new Svg.Polygon(points, strokeAndFillStyle, clipPath) : new Raster.Polygon(points, strokeAndFillStyle, clipPath);

    public Polyline Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath clipPath = null) =>
        _svg ? new Svg.Polyline(points, strokeStyle, clipPath) : new Raster.Polyline(points, strokeStyle, clipPath);

    /// <summary>
    /// The Point2D and Size2D overloads here and for Circle forward to the coordinate overloads, so
    /// the SVG-or-raster choice is made in one place per shape.
    /// </summary>
    public IRectangle Rectangle(Point2D p, Size2D size, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) =>
        Rectangle(p.X, p.Y, size.Width, size.Height, strokeAndFillStyle, clipPath);

    public IRectangle Rectangle(double x, double y, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) =>
        _svg ? new Svg.Rectangle(x, y, width, height, strokeAndFillStyle, clipPath) : new Raster.Rectangle(x, y, width, height, strokeAndFillStyle, clipPath);

    public Circle Circle(Point2D p, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null) =>
        Circle(p.X, p.Y, radius, strokeAndFill, clipPath);

    public Circle Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null) =>
        _svg ? new Svg.Circle(x, y, radius, strokeAndFill, clipPath) : new Raster.Circle(x, y, radius, strokeAndFill, clipPath);

    /// <summary>
    /// The text's height is the line height its font size needs.
    /// </summary>
    public IText Text(string content, double x, double y, double width, TextStyle style, bool rotate = false)
    {
        // The line height comes from the SVG text helper for both families, so SVG and raster
        // texts of one font size get boxes of the same height. The last constructor argument is
        // passed as null.
        double height = Svg.Text.TransformFontHeightToPixels(style.FontSize);
        return _svg ? new Svg.Text(content, x, y, width, height, style, rotate, null) : new Raster.Text(content, x, y, width, height, style, rotate, null);
    }

    public IImage Image(int x, int y, int width, int height, byte[] stream, IClipPath clipPath = null) =>
        _svg ? new Svg.Image(x, y, width, height, stream, clipPath) : new Raster.Image(x, y, width, height, stream, clipPath);

    /// <summary>
    /// The bitmap as PNG bytes.
    /// </summary>
    public static byte[] SaveToByteArray(SKBitmap bitmap)
    {
        // The encoded data is disposed when the method returns, so ToArray copies its bytes out
        // before that.
        using var data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
        return data.ToArray();
    }

    /// <summary>
    /// An SVG (or text) drawing as UTF-8 bytes.
    /// </summary>
    public static byte[] SaveToByteArray(string svg) => Encoding.UTF8.GetBytes(svg);
}
