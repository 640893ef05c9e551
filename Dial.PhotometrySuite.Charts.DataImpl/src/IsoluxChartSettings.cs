/*
 * Holds the isolux chart's options on top of the shared Settings defaults. The base constructor
 * runs first, and this one then overrides only the isolux-specific values. The axis captions come
 * from Defaults.
 */
using System.Collections.Generic;
using Dial.PhotometrySuite.Charts.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataImpl;

/// <summary>
/// Settings for isolux charts. Lengths, counts and the light-centre height start at zero. The isolux
/// chart fills in those still at zero when it is created.
/// </summary>
public sealed class IsoluxChartSettings : Settings, IIsoluxChartSettings
{
    public IsoluxChartSettings()
    {
        TextForAbscissa = Defaults.HorizontalAxisForIsoluxChart;
        TextForMajorAxis = Defaults.VerticalAxisForIsoluxChart;

        XLength = 0;
        YLength = 0;

        XCount = 0;
        YCount = 0;
        LightCenterHeight = 0;
        LumPosition = LumPosition.BelowLum;

        BodyShape = BodyShape.Cylindrical;
        XLengthBody = 0;
        YLengthBody = 0;

        // Both lists start empty rather than null, so callers can add thresholds and planes to
        // them directly.
        IlluminanceThresholdValues = new List<double>();
        PlaneConfiguration = new List<PathSettings>();

        LeftScaleWidth = 50;
        TopScaleHeight = 20;

        IsPhotometryFileIes = false;
        ShouldBeRotated = false;

        // DefaultValuesAlreadyCalculated has no setter, so this assignment is the only place it
        // gets a value, and it stays false for every instance of this sealed class.
        DefaultValuesAlreadyCalculated = false;
    }

    public string TextForAbscissa { get; set; }

    public string TextForMajorAxis { get; set; }

    public double XLength { get; set; }

    public double YLength { get; set; }

    public int XCount { get; set; }

    public int YCount { get; set; }

    public double LightCenterHeight { get; set; }

    public LumPosition LumPosition { get; set; }

    public BodyShape BodyShape { get; set; }

    public double XLengthBody { get; set; }

    public double YLengthBody { get; set; }

    public List<double> IlluminanceThresholdValues { get; set; }

    public List<PathSettings> PlaneConfiguration { get; set; }

    public int LeftScaleWidth { get; set; }

    public int TopScaleHeight { get; set; }

    public bool IsPhotometryFileIes { get; set; }

    public bool ShouldBeRotated { get; set; }

    public bool DefaultValuesAlreadyCalculated { get; }
}
