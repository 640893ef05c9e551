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
    /// Each settings class as Module.ChartSettings creates it: texts from the Defaults resource,
    /// layer orders that hold the five layers its chart draws.
    /// </summary>
    [Fact]
    public void DefaultsReadTheResourcesAndNameTheLayersTheChartsDraw()
    {
        var polar = new PolarLdcSettings();
        Assert.Equal("Arial", polar.FontName);
        Assert.Equal(new[] { CoordinateSystem, Angles, Curve, Frame, Legend }, polar.Layerorder);
        Assert.Equal(new[] { Curve, Angles, CoordinateSystem, Legend, Frame }, new CartesianLdcSettings().Layerorder);
        var cone = new ConeChartSettings();
        Assert.Equal(new[] { Curve, CylinderAxis, Grid, Legend, Frame }, cone.Layerorder);
        Assert.Equal("Distance", cone.TextForHeightDistance);
        Assert.Equal(2, new UgrTableSettings().TextForFooter.Split('\n').Length);
        Assert.Equal(LineType.Dashes, new LuminanceChartSettings().PlaneConfiguration[0].LineType);
        Assert.Equal("Wavelength [nm]", new SpectrumChartSettings().TextForAbcissa);
        Assert.False(new SpectrumChartSettings("λ", "E", false).FillCurve);
        Assert.Equal("4-step SDCM", new AnsiBinningChartSettings().Step4LegendText);
        Assert.Equal(1, new CieChromaticityChartSettings().DigitsAbcissa);
        Assert.Equal("Gamut index Rg", new RfRgChartSettings().TextForMajorAxis);
        Assert.Equal(1.2, new ColourVectorChartSettings().StrokeWidthTest, 9);
        Assert.Equal("Transmission", new HemisphericalTransmissionChartSettings(new double[145]).TransmissionText);
        Assert.Throws<ArgumentOutOfRangeException>(() => new HemisphericalTransmissionChartSettings(new double[144]));
        Assert.Equal(LumPosition.Center, new IsoluxChartSettings().LumPosition);
        var view = new ViewSettings();
        Assert.Equal((ViewType.kTopView, "Top view", SystemOfUnits.kMetric), (view.View, view.HeaderText, view.SystemOfUnits));
    }

    [Theory]
    [InlineData(1100, 825, 22.5, 19.5, 18, 1.5, 1.2)]
    [InlineData(275, 400, 7.5, 6.5, 6, 0.5, 0.4)]
    public void AutoscalingScalesFontsAndLinesByTheShorterSide(int width, int height, double huge, double normal, double small, double frame, double coordSys)
    {
        var settings = new PolarLdcSettings { Dimensions = new CanvasSize(width, height) };
        Assert.Equal(15, settings.FontSizeHugeInPt);

        settings.DoAutoscaleFontSizeAndLineThickness = true;
        settings.FontSizeNormalInPt = 40;

        Assert.Equal(new[] { huge, normal, small, frame, coordSys },
            new[] { settings.FontSizeHugeInPt, settings.FontSizeNormalInPt, settings.FontSizeSmallInPt, settings.FrameWidth, settings.CoordSysWidth }.Select(v => Math.Round(v, 9)));
    }

    [Fact]
    public void CopyKeepsChangedValuesInListsOfItsOwn()
    {
        var source = new PolarLdcSettings { GammaStepSize = 30, ShowEfficacy = true, FontSizeHugeInPt = 20 };
        source.Layerorder[0] = Legend;

        var copy = new PolarLdcSettings(source);
        Assert.Equal((30d, true, 20d, Legend), (copy.GammaStepSize, copy.ShowEfficacy, copy.FontSizeHugeInPt, copy.Layerorder[0]));

        copy.PlaneConfiguration.Clear();
        copy.Layerorder[0] = Curve;
        Assert.Equal(2, source.PlaneConfiguration.Count);
        Assert.Equal(Legend, source.Layerorder[0]);
        source.Layerorder.RemoveAt(0);
        Assert.Throws<ArgumentException>(() => new PolarLdcSettings(source));
    }
}
