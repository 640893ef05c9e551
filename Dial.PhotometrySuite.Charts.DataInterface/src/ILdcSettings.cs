/*
 * Settings contracts for the polar and cartesian light distribution curve charts. ILdcSettings
 * carries the common header, value, legend and plane options. IPolarLdcSettings adds the cross
 * line and a gamma step, and ICartesianLdcSettings adds an angle limit and a step mode.
 */
using System.Collections.Generic;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Charts.DataInterface
{
    public interface ILdcSettings : ISettings
    {
        double OtherFlux { get; set; }
        LdcType LdcType { get; set; }
        bool ShowPlaneIMax { get; set; }
        bool ShowValueUnit { get; set; }
        bool ShowEfficiency { get; set; }
        bool ShowEfficacy { get; set; }
        bool ShowPlanesLegend { get; set; }
        bool ShowAngles { get; set; }
        bool ShowIntensities { get; set; }
        bool ShowIntensitiesInBold { get; set; }
        double OtherIMaxForScale { get; set; }
        string UserDefinedHeader { get; set; }
        double FontSizeProductDescriptionInPt { get; set; }
        bool UseArticleNumberInHeader { get; set; }
        List<PathSettings> PlaneConfiguration { get; set; }
        bool DoCreateEmptyChartWhenLuminaireFluxIsZero { get; set; }
    }

    public interface IPolarLdcSettings : ILdcSettings
    {
        bool ShowCrossLine { get; set; }
        double CrossLineWidth { get; set; }
        DialColorWrapper CrossLineColor { get; set; }
        double GammaStepSize { get; set; }
    }

    public interface ICartesianLdcSettings : ILdcSettings
    {
        double MaximumAngle { get; set; }
        /// <summary>
        /// Automatic is the default (0); the only other member is Step5.
        /// </summary>
        CartesianStepSize CartesianStepSize { get; set; }
    }
}
