/*
 * Base of the chart settings types: holds frame, coordinate-system, font, legend and layer options
 * and ties font sizes and line widths to the canvas size. Setting Dimensions or
 * DoAutoscaleFontSizeAndLineThickness runs RecalculateFontSizesAndLineThickness. While autoscaling
 * is on, that method scales the three font sizes, FrameWidth and CoordSysWidth from their defaults
 * by the shorter canvas side divided by 550. The copy constructor also requires exactly five
 * layers.
 */
using System;
using System.Collections.Generic;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Gfx.Interface;

namespace Dial.PhotometrySuite.Charts.DataImpl;

public class Settings : ISettings
{
    /*****************************************************************************
    * Constructors
    ****************************************************************************/
    private const int DefaultCanvasHeight = 550;

    private const double DefaultHugeFontSize = 15;
    private const double DefaultNormalFontSize = 13;
    private const double DefaultSmallFontSize = 12;

    private const double DefaultCoordSysWidth = 0.8;
    private const double DefaultFrameWidth = 1;

    private CanvasSize _canvasSize;
    private bool _doAutoScale;

    private double _fontSizeHugeInPt;
    private double _fontSizeNormalInPt;
    private double _fontSizeSmallInPt;

    /// <summary>
    /// Font sizes are assigned while _doAutoScale still holds its default false, so they stick.
    /// Dimensions is set last, with autoscaling off, and only stores 550 by 550.
    /// </summary>
    protected Settings()
    {
        DrawFrame = true;
        FrameWidth = DefaultFrameWidth;
        FrameColor = DialColors.Black;
        FrameColor.Alpha = 196;
        FrameFillColor = DialColors.White;
        IgnoreFrameDistance = false;
        CoordSysWidth = DefaultCoordSysWidth;
        CoordSysColor = DialColors.DarkGray;
        CoordSysColor.Alpha = 127;
        FontName = Defaults.FontName;
        FontColor = DialColors.Black;
        FontSizeHugeInPt = DefaultHugeFontSize;
        FontSizeNormalInPt = DefaultNormalFontSize;
        FontSizeSmallInPt = DefaultSmallFontSize;
        DoAutoscaleFontSizeAndLineThickness = false;
        ScaleFactor = 1;
        ShowLegend = true;
        Unit = RenderingUnit.Millimeter;
        Layerorder = [
            LayerType.xAxis, LayerType.yAxis, LayerType.Sample, LayerType.Frame, LayerType.LegendText
        ];

        Dimensions = new CanvasSize(DefaultCanvasHeight, DefaultCanvasHeight);
    }

    protected Settings(ISettings settings)
    {
        DrawFrame = settings.DrawFrame;
        FrameWidth = settings.FrameWidth;
        FrameColor = settings.FrameColor;
        FrameFillColor = settings.FrameFillColor;
        IgnoreFrameDistance = settings.IgnoreFrameDistance;
        CoordSysWidth = settings.CoordSysWidth;
        CoordSysColor = settings.CoordSysColor;
        FontName = settings.FontName;
        FontColor = settings.FontColor;
        FontSizeHugeInPt = settings.FontSizeHugeInPt;
        FontSizeNormalInPt = settings.FontSizeNormalInPt;
        FontSizeSmallInPt = settings.FontSizeSmallInPt;
        ShowLegend = settings.ShowLegend;
        Unit = settings.Unit;
        // Dimensions is copied before the autoscale flag. If the flag is true, its setter rescales
        // from these dimensions and replaces the font sizes and widths copied above.
        Dimensions = settings.Dimensions;
        DoAutoscaleFontSizeAndLineThickness = settings.DoAutoscaleFontSizeAndLineThickness;

        // Only null and the count of five are checked, so a list that repeats a layer type is
        // accepted.
        if (settings.Layerorder == null || settings.Layerorder.Count != 5)
        {
            throw new ArgumentException("Layerorder must contain 5 layer!");
        }

        // A new list, so edits to Layerorder here leave the source's list unchanged.
        Layerorder = [];
        foreach (var layer in settings.Layerorder)
        {
            Layerorder.Add(layer);
        }
    }

    /*****************************************************************************
    * Properties
    ****************************************************************************/

    public bool DrawFrame { get; set; }

    public double FrameWidth { get; set; }

    public DialColorWrapper FrameColor { get; set; }

    public DialColorWrapper FrameFillColor { get; set; }

    public double CoordSysWidth { get; set; }

    public DialColorWrapper CoordSysColor { get; set; }

    public string FontName { get; set; }

    public DialColorWrapper FontColor { get; set; }

    public double FontSizeNormalInPt
    {
        get => _fontSizeNormalInPt;
        set
        {
            // The value is ignored while autoscaling is on; the small and huge sizes follow the
            // same rule.
            if (!_doAutoScale)
            {
                _fontSizeNormalInPt = value;
            }
        }
    }

    public double FontSizeSmallInPt
    {
        get => _fontSizeSmallInPt;
        set
        {
            if (!_doAutoScale)
            {
                _fontSizeSmallInPt = value;
            }
        }
    }

    public double FontSizeHugeInPt
    {
        get => _fontSizeHugeInPt;
        set
        {
            if (!_doAutoScale)
            {
                _fontSizeHugeInPt = value;
            }
        }
    }

    public RenderingUnit Unit { get; set; }

    public bool ShowLegend { get; set; }

    public bool IgnoreFrameDistance { get; set; }

    public IList<LayerType> Layerorder { get; set; }

    public CanvasSize Dimensions
    {
        get => _canvasSize;
        // Stores the size and, if autoscaling is on, rescales from it.
        set => RecalculateFontSizesAndLineThickness(value);
    }

    public bool DoAutoscaleFontSizeAndLineThickness
    {
        get => _doAutoScale;
        set
        {
            // Turning autoscaling off keeps whatever sizes and widths the last scaling produced;
            // turning it on rescales at once from the stored size.
            _doAutoScale = value;
            RecalculateFontSizesAndLineThickness(_canvasSize);
        }
    }

    public double ScaleFactor { get; set; }

    /*****************************************************************************
    * private methods
    ****************************************************************************/

    private void RecalculateFontSizesAndLineThickness(CanvasSize size)
    {
        // The size is stored even when no scaling follows, so a later switch to autoscaling uses
        // it.
        _canvasSize = size;

        if (!_doAutoScale)
        {
            return;
        }

        double activeSize = size.Height;

        if (size.Width < size.Height)
        {
            activeSize = size.Width;
        }

        // A zero side leaves ScaleFactor, font sizes and widths as they were.
        if (activeSize.Equals(0))
        {
            return;
        }

        // Example: a 1100 by 825 canvas uses 825, so ScaleFactor is 1.5. Fonts become 22.5, 19.5
        // and 18 points, FrameWidth 1.5 and CoordSysWidth 1.2.
        ScaleFactor = activeSize / DefaultCanvasHeight;

        // Writes the fields directly because the public setters would drop the values while
        // autoscaling is on.
        _fontSizeHugeInPt = DefaultHugeFontSize * ScaleFactor;
        _fontSizeNormalInPt = DefaultNormalFontSize * ScaleFactor;
        _fontSizeSmallInPt = DefaultSmallFontSize * ScaleFactor;
        FrameWidth = DefaultFrameWidth * ScaleFactor;
        CoordSysWidth = DefaultCoordSysWidth * ScaleFactor;
    }
}
