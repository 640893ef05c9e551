namespace Dial.PhotometrySuite.Charts.DataInterface
{
    // The settings' defaults and the charts name several members differently; an alias holds the
    // value of the name that the chart tests, so each default draws what it names.

    /// <summary>
    /// The layers of a chart, painted in the order of the settings' Layerorder. The LDC charts
    /// draw CoordinateSystem, Angles, Curve, Legend and Frame, the cone chart Grid, CylinderAxis,
    /// Curve, Legend and Frame.
    /// </summary>
    public enum LayerType
    {
        CoordinateSystem,
        Angles,
        Curve,
        Legend,
        Frame,
        Grid = CoordinateSystem,
        CylinderAxis = Angles,
        xAxis = CoordinateSystem,
        yAxis = Angles,
        Sample = Curve,
        LegendText = Legend,
        Lines = Curve,
        Axes = Angles,
        Background = Legend,
        Foreground = Frame
    }

    /// <summary>
    /// Dashed draws a path with its DashStyle; the default DashStyle (0, 0) draws it solid.
    /// </summary>
    public enum LineType
    {
        Solid, Dashed,
        Dashes = Dashed,
        Planes = Dashed,
        curve = Dashed
    }

    /// <summary>
    /// Automatic takes the cartesian chart's largest angle from the data, any other step the
    /// settings' MaximumAngle.
    /// </summary>
    public enum CartesianStepSize
    {
        Automatic,
        Step5
    }

    /// <summary>
    /// FiveSteps draws the normalized gamut.
    /// </summary>
    public enum ColourVectorStyle
    {
        FiveSteps,
        AbsoluteGamut,
        TestCoordinates
    }

    public enum ConeStepSize
    {
        SixtyDegree
    }

    /// <summary>
    /// FarsideMiddle puts the illuminance values into a column beside the cone.
    /// </summary>
    public enum ConeIlluminanceAlignment
    {
        Centered,
        FarsideMiddle
    }

    public enum ConeColumnDescriptionAlignment
    {
        ColumnDescriptionBeforeCone,
        ColumnDescriptionAfterCone,
        Above = ColumnDescriptionBeforeCone
    }

    public enum SystemOfUnits
    {
        Metric,
        Imperial,
        kMetric = Metric,
        Si = Metric
    }

    /// <summary>
    /// Where the luminaire stands on the isolux plane; Auto becomes Center.
    /// </summary>
    public enum LumPosition
    {
        Auto,
        Center,
        Top,
        Bottom,
        Left,
        Right,
        BelowLum = Center
    }

    /// <summary>
    /// The luminaire body drawn on the isolux plane; Auto takes it from the luminous area.
    /// </summary>
    public enum BodyShape
    {
        Auto,
        Circle,
        Rect,
        Cylindrical = Circle
    }

    public enum SampleVisualisation
    {
        NoOption,
        Hidden,
        Circle,
        Cross,
        OnlyMarker,
        SolidBigMarker,
        Straight,
        ArrowAndFilledArea
    }

    public enum ViewType
    {
        kTopView,
        kSideView,
        kFrontView,
        Topview = kTopView
    }

    public enum LightDistributionRepresentation
    {
        Candela
    }
}
