/*
 * Holds the options for a cone chart: height, step count and size, column and legend texts, value
 * alignment, unit system and the list of planes drawn. The parameterless constructor fills in
 * fixed defaults and takes its texts from the Defaults resources. The copy constructor takes each
 * value from an IConeChartSettings after the base constructor has copied the shared part. The
 * plane list is rebuilt rather than shared, so edits to one object's list do not reach the other.
 */
namespace Dial.PhotometrySuite.Charts.DataImpl;

using System;
using System.Collections.Generic;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

public sealed class ConeChartSettings : Settings, IConeChartSettings
{
    public ConeChartSettings()
    {
        this.Height = 3;
        this.StepCount = 6;
        this.TextForHeightDistance = Defaults.Distance;
        this.TextForBeamAngle = Defaults.BeamAngle;
        this.TextForConeDiameter = Defaults.ConeDiameter;
        this.TextForIlluminance = Defaults.Illuminance;
        this.UserDefinedHeader = String.Empty;
        // The product description starts at the base's normal font size.
        this.FontSizeProductDescriptionInPt = FontSizeNormalInPt;
        this.UseArticleNumberInHeader = false;
        this.UnitSystem = SystemOfUnits.Metric;
        this.ShowPlaneLegend = true;
        this.ShowHeightValues = true;
        this.ShowDiameterValues = true;
        this.ShowDiameterValuesInBold = false;
        this.ShowIlluminanceValuesInBold = false;
        this.StepSize = ConeStepSize.SixtyDegree;
        this.IlluminanceAlignment = ConeIlluminanceAlignment.FarsideMiddle;
        this.ColumnDescriptionAlignment = ConeColumnDescriptionAlignment.Above;
        // Only this constructor assigns the layer order here; the copy constructor does not.
        this.Layerorder = new List<LayerType> { LayerType.Lines, LayerType.Axes, LayerType.Grid, LayerType.Background, LayerType.Foreground };
        // Both planes below share this yellow fill, with its Alpha set to 32.
        DialColorWrapper fillColor = DialColors.Yellow;
        fillColor.Alpha = 32;
        // There are two planes by default, with first arguments 0 and 90. They use red and blue
        // strokes at the coordinate system's width and the default dash style.
        this.PlaneConfiguration = new List<PathSettings>
        {
            new PathSettings(0, CoordSysWidth, DialColors.Red,  fillColor, default(DashStyle)),
            new PathSettings(90, CoordSysWidth, DialColors.Blue, fillColor,  default(DashStyle)),
        };
    }
    public ConeChartSettings(IConeChartSettings settings) : base(settings)
    {
        // OtherFlux is not read from the source, so every copy starts at 0.
        this.OtherFlux = 0;
        this.Height = settings.Height;
        this.StepCount = settings.StepCount;
        this.TextForHeightDistance = settings.TextForHeightDistance;
        this.TextForBeamAngle = settings.TextForBeamAngle;
        this.TextForConeDiameter = settings.TextForConeDiameter;
        this.TextForIlluminance = settings.TextForIlluminance;
        this.UserDefinedHeader = settings.UserDefinedHeader;
        this.FontSizeProductDescriptionInPt = settings.FontSizeProductDescriptionInPt;
        this.UseArticleNumberInHeader = settings.UseArticleNumberInHeader;
        this.UnitSystem = settings.UnitSystem;
        this.ShowPlaneLegend = settings.ShowPlaneLegend;
        this.ShowHeightValues = settings.ShowHeightValues;
        this.ShowDiameterValues = settings.ShowDiameterValues;
        this.ShowDiameterValuesInBold = settings.ShowDiameterValuesInBold;
        this.ShowIlluminanceValuesInBold = settings.ShowIlluminanceValuesInBold;
        this.StepSize = settings.StepSize;
        this.IlluminanceAlignment = settings.IlluminanceAlignment;
        this.ColumnDescriptionAlignment = settings.ColumnDescriptionAlignment;
        // A new list receives the source's entries one by one, so adding or removing planes on the
        // copy leaves the source list unchanged. A null source list makes the foreach throw a
        // NullReferenceException.
        this.PlaneConfiguration = new List<PathSettings>();
        foreach (var planeSettings in settings.PlaneConfiguration)
        {
            this.PlaneConfiguration.Add(planeSettings);
        }
    }

    public double OtherFlux { get; set; }
    public double Height { get; set; }
    public int StepCount { get; set; }
    public bool ShowPlaneLegend { get; set; }
    public string TextForBeamAngle { get; set; }
    public string TextForHeightDistance { get; set; }
    public string TextForConeDiameter { get; set; }
    public string TextForIlluminance { get; set; }
    public bool ShowDiameterValues { get; set; }
    public bool ShowHeightValues { get; set; }
    public bool ShowDiameterValuesInBold { get; set; }
    public bool ShowIlluminanceValuesInBold { get; set; }
    public string UserDefinedHeader { get; set; }
    public double FontSizeProductDescriptionInPt { get; set; }
    public bool UseArticleNumberInHeader { get; set; }
    public List<PathSettings> PlaneConfiguration { get; set; }
    public ConeStepSize StepSize { get; set; }
    public ConeIlluminanceAlignment IlluminanceAlignment { get; set; }
    public ConeColumnDescriptionAlignment ColumnDescriptionAlignment { get; set; }
    public SystemOfUnits UnitSystem { get; set; }
}
