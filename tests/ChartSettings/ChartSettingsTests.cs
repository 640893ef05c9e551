/*
 * Checks two behaviours of the polar chart settings. Font sizes and line widths follow the canvas
 * once autoscaling is on, and the copy constructor carries values over while giving the copy its
 * own lists.
 */
using System;
using System.Linq;
using Dial.PhotometrySuite.Charts.DataImpl;
using Dial.PhotometrySuite.Charts.DataInterface;
using Xunit;
using static Dial.PhotometrySuite.Charts.DataInterface.LayerType;

namespace Dial.Tests.ChartSettings;

public class ChartSettingsTests
{
    /// <summary>
    /// The two canvases' shorter sides are 825 and 275, a ratio of 3:1, and every expected value
    /// shrinks by the same factor (for example 22.5 / 7.5 = 3 and 1.2 / 0.4 = 3).
    /// </summary>
    [Theory]
    [InlineData(1100, 825, 22.5, 19.5, 18, 1.5, 1.2)]
    [InlineData(275, 400, 7.5, 6.5, 6, 0.5, 0.4)]
    public void AutoscalingScalesFontsAndLinesByTheShorterSide(int width, int height, double huge, double normal, double small, double frame, double coordSys)
    {
        var settings = new PolarLdcSettings { Dimensions = new CanvasSize(width, height) };
        // Before autoscaling is on, the 15 pt default holds whatever the canvas size.
        Assert.Equal(15, settings.FontSizeHugeInPt);

        settings.DoAutoscaleFontSizeAndLineThickness = true;
        // A value set after autoscaling is enabled does not survive, because the expected size
        // comes from the canvas. The results are rounded to nine places so floating-point noise
        // doesn't fail the comparison.
        settings.FontSizeNormalInPt = 40;

        Assert.Equal(new[] { huge, normal, small, frame, coordSys },
            new[] { settings.FontSizeHugeInPt, settings.FontSizeNormalInPt, settings.FontSizeSmallInPt, settings.FrameWidth, settings.CoordSysWidth }.Select(v => Math.Round(v, 9)));
    }

    [Fact]
    public void CopyKeepsChangedValuesInListsOfItsOwn()
    {
        var source = new PolarLdcSettings { GammaStepSize = 30, ShowEfficacy = true, FontSizeHugeInPt = 20, ShowPlaneIMax = true, OtherIMaxForScale = 1200 };
        source.Layerorder[0] = Legend;

        var copy = new PolarLdcSettings(source);
        Assert.Equal((30d, true, 20d, Legend), (copy.GammaStepSize, copy.ShowEfficacy, copy.FontSizeHugeInPt, copy.Layerorder[0]));
        Assert.Equal((true, 1200d), (copy.ShowPlaneIMax, copy.OtherIMaxForScale));
        Assert.Equal(300, new LuminanceChartSettings(new LuminanceChartSettings { CustomLuminance = 300 }).CustomLuminance);

        copy.PlaneConfiguration.Clear();
        copy.Layerorder[0] = Curve;
        Assert.Equal(2, source.PlaneConfiguration.Count);
        Assert.Equal(Legend, source.Layerorder[0]);
        source.Layerorder.RemoveAt(0);
        // A layer order one entry short is rejected by the copy constructor.
        Assert.Throws<ArgumentException>(() => new PolarLdcSettings(source));
    }
}
