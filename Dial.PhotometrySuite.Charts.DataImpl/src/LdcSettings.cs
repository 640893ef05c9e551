/*
 * Holds the options shared by the Ldc charts and builds on Settings. Both constructors are
 * protected, so instances come only from derived classes such as PolarLdcSettings. Each
 * constructor chains to the matching Settings constructor, which runs before the body here. The
 * copy constructor takes every value from an ILdcSettings and gives the object its own plane list.
 */
using System.Collections.Generic;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;
using Dial.PhotometrySuite.Core.Public;

namespace Dial.PhotometrySuite.Charts.DataImpl;

public class LdcSettings : Settings, ILdcSettings
{
    /*****************************************************************************
     * Constructors
     ****************************************************************************/

    protected LdcSettings()
    {
        ShowValueUnit = true;
        ShowEfficiency = true;
        ShowEfficacy = false;
        ShowPlanesLegend = true;
        ShowAngles = true;
        ShowIntensities = true;
        ShowIntensitiesInBold = false;
        OtherFlux = 0;
        UserDefinedHeader = string.Empty;
        UseArticleNumberInHeader = false;
        // Settings() has already run with autoscaling off, so this takes the normal font size of
        // 13 points. It copies the number once and does not follow later changes to
        // FontSizeNormalInPt.
        FontSizeProductDescriptionInPt = FontSizeNormalInPt;
        LdcType = LdcType.CCH;

        // One translucent fill with alpha 32 is shared by both default planes below.
        var lightCone = DialColors.Yellow;
        lightCone.Alpha = 32;

        // Two default planes at 0 and 90, in red and blue, are drawn with the CoordSysWidth the
        // base constructor set, which is 0.8.
        PlaneConfiguration = [
            new PathSettings(0, CoordSysWidth, DialColors.Red, lightCone, new DashStyle(), LineType.curve),
                new PathSettings(90, CoordSysWidth, DialColors.Blue, lightCone, new DashStyle(), LineType.curve)
        ];

        DoCreateEmptyChartWhenLuminaireFluxIsZero = false;
    }

    /// <summary>
    /// ShowPlaneIMax and OtherIMaxForScale are copied here, while the parameterless constructor
    /// leaves them at false and 0.
    /// </summary>
    protected LdcSettings(ILdcSettings settings) : base(settings)
    {
        ShowValueUnit = settings.ShowValueUnit;
        ShowEfficiency = settings.ShowEfficiency;
        ShowEfficacy = settings.ShowEfficacy;
        ShowPlanesLegend = settings.ShowPlanesLegend;
        ShowAngles = settings.ShowAngles;
        ShowIntensities = settings.ShowIntensities;
        ShowIntensitiesInBold = settings.ShowIntensitiesInBold;
        ShowPlaneIMax = settings.ShowPlaneIMax;
        OtherIMaxForScale = settings.OtherIMaxForScale;
        OtherFlux = settings.OtherFlux;
        UserDefinedHeader = settings.UserDefinedHeader;
        FontSizeProductDescriptionInPt = settings.FontSizeProductDescriptionInPt;
        UseArticleNumberInHeader = settings.UseArticleNumberInHeader;

        LdcType = settings.LdcType;

        // A new list holds the source's planes, so adding or removing planes here leaves the
        // source's list unchanged.
        PlaneConfiguration = [];
        foreach (var plane in settings.PlaneConfiguration)
        {
            PlaneConfiguration.Add(plane);
        }

        DoCreateEmptyChartWhenLuminaireFluxIsZero = settings.DoCreateEmptyChartWhenLuminaireFluxIsZero;
    }

    /*****************************************************************************
     * Properties
     ****************************************************************************/

    public double OtherFlux { get; set; }

    public LdcType LdcType { get; set; }

    public bool ShowPlaneIMax { get; set; }

    public bool ShowValueUnit { get; set; }

    public bool ShowEfficiency { get; set; }

    public bool ShowEfficacy { get; set; }

    public bool ShowPlanesLegend { get; set; }

    public bool ShowAngles { get; set; }

    public bool ShowIntensities { get; set; }

    public bool ShowIntensitiesInBold { get; set; }

    public double OtherIMaxForScale { get; set; }

    public string UserDefinedHeader { get; set; }

    public double FontSizeProductDescriptionInPt { get; set; }

    public bool UseArticleNumberInHeader { get; set; }

    public List<PathSettings> PlaneConfiguration { get; set; }

    public bool DoCreateEmptyChartWhenLuminaireFluxIsZero { get; set; }
}
