/*
 * Settings contracts for the cone, luminance, UGR table, hemispherical transmission, isolux and
 * room view charts. Each interface extends ISettings, so every one of these charts also carries
 * the shared frame, font, layer and canvas properties. The interfaces only declare properties;
 * whatever builds a chart sets them and the chart reads them. Several properties are typed by the
 * chart enums, where some names are aliases holding the same value as another member.
 */
using System;
using System.Collections.Generic;
using Dial.PhotometrySuite.Analytics.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataInterface
{
    public interface IConeChartSettings : ISettings
    {
        double Height { get; set; }
        int StepCount { get; set; }
        bool ShowPlaneLegend { get; set; }
        string TextForBeamAngle { get; set; }
        string TextForHeightDistance { get; set; }
        string TextForConeDiameter { get; set; }
        string TextForIlluminance { get; set; }
        bool ShowDiameterValues { get; set; }
        bool ShowHeightValues { get; set; }
        bool ShowDiameterValuesInBold { get; set; }
        bool ShowIlluminanceValuesInBold { get; set; }
        string UserDefinedHeader { get; set; }
        double FontSizeProductDescriptionInPt { get; set; }
        bool UseArticleNumberInHeader { get; set; }
        /// <summary>
        /// A List, so it is null until assigned, and any holder of the reference can add or remove
        /// plane paths in place.
        /// </summary>
        List<PathSettings> PlaneConfiguration { get; set; }
        /// <summary>
        /// ConeStepSize declares only SixtyDegree, which is also its default value (0).
        /// </summary>
        ConeStepSize StepSize { get; set; }
        /// <summary>
        /// Centered is the default, being the first ConeIlluminanceAlignment member (0).
        /// </summary>
        ConeIlluminanceAlignment IlluminanceAlignment { get; set; }
        /// <summary>
        /// Above is an alias with the value of ColumnDescriptionBeforeCone, so either name stores
        /// and compares equal; that value is also the default.
        /// </summary>
        ConeColumnDescriptionAlignment ColumnDescriptionAlignment { get; set; }
        /// <summary>
        /// Metric, kMetric and Si are one value and the default; only Imperial differs.
        /// </summary>
        SystemOfUnits UnitSystem { get; set; }
    }

    public interface ILuminanceChartSettings : ISettings
    {
        string HintTextForIndirectOnly { get; set; }
        bool ShowValueUnit { get; set; }
        bool ShowAngles { get; set; }
        bool ShowLuminance { get; set; }
        bool ShowPlanesLegend { get; set; }
        int CustomLuminance { get; set; }
        List<PathSettings> PlaneConfiguration { get; set; }
    }

    /// <summary>
    /// The CIE tabular UGR table: reflectance rows of walls, ceiling and floor, and its texts.
    /// </summary>
    public interface IUgrTableSettings : ISettings
    {
        double OtherFlux { get; set; }
        /// <summary>
        /// A rectangular two-dimensional array indexed [row, column]; the interface does not fix
        /// its row or column count.
        /// </summary>
        double[,] Reflections { get; set; }
        string TextForFooter { get; set; }
        string TextForHeader { get; set; }
        string TextForSubHeader { get; set; }
        string TextForStandardTable { get; set; }
        string TextForCorrectionSummand { get; set; }
        string TextForCeiling { get; set; }
        string TextForWalls { get; set; }
        string TextForFloor { get; set; }
        string TextForRoomSizeColumn { get; set; }
        string TextForCrosswiseColumn { get; set; }
        string TextForEndwiseColumn { get; set; }
        string TextForVariationOfPosition { get; set; }
        UgrShr SpaceToHeightRatio { get; set; }
        UgrStandard UgrStandard { get; set; }
    }

    /// <summary>
    /// 145 transmission values, one per Tregenza sky patch.
    /// </summary>
    public interface IHemisphericalTransmissionChartSettings : ISettings
    {
        bool ShowValueUnit { get; set; }
        bool ShowColourTable { get; set; }
        /// <summary>
        /// DrawInterpolated, ThetaValues, TransmissionValues and ColorTable have no setter, so code
        /// holding only this interface can read them but not replace them. The returned arrays and
        /// list can still be changed element by element.
        /// </summary>
        bool DrawInterpolated { get; }
        string TransmissionText { get; set; }
        double[] ThetaValues { get; }
        double[] TransmissionValues { get; }
        /// <summary>
        /// Each entry is a colour with two numbers, reached as Item1, Item2 and Item3.
        /// </summary>
        List<Tuple<DialColorWrapper, double, double>> ColorTable { get; }
    }

    public interface IIsoluxChartSettings : ISettings
    {
        double XLength { get; set; }
        double YLength { get; set; }
        int XCount { get; set; }
        int YCount { get; set; }
        double LightCenterHeight { get; set; }
        /// <summary>
        /// The default is Auto (0); BelowLum is an alias with the same value as Center.
        /// </summary>
        LumPosition LumPosition { get; set; }
        /// <summary>
        /// The default is Auto (0); Cylindrical has the same value as Circle, so the two cannot be
        /// told apart once stored.
        /// </summary>
        BodyShape BodyShape { get; set; }
        double XLengthBody { get; set; }
        double YLengthBody { get; set; }
        List<double> IlluminanceThresholdValues { get; set; }
        List<PathSettings> PlaneConfiguration { get; set; }
        int LeftScaleWidth { get; set; }
        int TopScaleHeight { get; set; }
        bool IsPhotometryFileIes { get; set; }
        bool ShouldBeRotated { get; set; }
    }

    /// <summary>
    /// A room's top, side or front view with the luminaire arrangement.
    /// </summary>
    public interface IViewSettings : ISettings
    {
        /// <summary>
        /// The default is kTopView, which Topview aliases.
        /// </summary>
        ViewType View { get; set; }
        /// <summary>
        /// The cone settings call this property UnitSystem, but both take the same SystemOfUnits
        /// enum, where Metric, kMetric and Si are one value.
        /// </summary>
        SystemOfUnits SystemOfUnits { get; set; }
        string VerticalAxisText { get; set; }
        string HorizontalAxisText { get; set; }
        bool DrawRoomDimensions { get; set; }
        bool DrawSpacingDimensions { get; set; }
        bool DrawBorderForArrangement { get; set; }
        bool DrawAxisDescription { get; set; }
        int DefaultDimensionLabelWidth { get; set; }
        bool DrawBorderForLabels { get; set; }
        bool DrawBoundariesForDimensions { get; set; }
        bool DrawMountingPoints { get; set; }
        bool DrawLuminaireIndices { get; set; }
        bool DrawWorkplane { get; set; }
        DialColorWrapper MountingPointColor { get; set; }
        DialColorWrapper RoomBrushColor { get; set; }
        double RoomPenWidth { get; set; }
        DialColorWrapper RoomPenColor { get; set; }
        double LuminairePenWidth { get; set; }
        DialColorWrapper LuminairePenColor { get; set; }
        double DimensionPenWidth { get; set; }
        double BoundaryPenWidth { get; set; }
        DialColorWrapper DimensionPenColor { get; set; }
        double WorkplanePenWidth { get; set; }
        DialColorWrapper WorkplanePenColor { get; set; }
        double ArrangementBorderPenWidth { get; set; }
        DialColorWrapper ArrangementBorderPenColor { get; set; }
        DialColorWrapper ArrangementBrushColor { get; set; }
        int ScaleFactorPerRank { get; set; }
        VerticalAlignment VerticalAlignment { get; set; }
        HorizontalAlignment HorizontalAlignment { get; set; }
    }
}
