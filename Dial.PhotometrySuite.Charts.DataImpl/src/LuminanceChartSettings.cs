/*
 * Holds the luminance chart options on top of Settings. The parameterless constructor turns on the
 * angle, luminance, unit and legend display and sets three default planes. The copy constructor
 * takes the values of an ILuminanceChartSettings and builds its own plane list.
 */
using System.Collections.Generic;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

namespace Dial.PhotometrySuite.Charts.DataImpl;

public sealed class LuminanceChartSettings : Settings, ILuminanceChartSettings
{
    /*****************************************************************************
        * Constructors
        ****************************************************************************/

    public LuminanceChartSettings()
    {
        ShowAngles = true;
        ShowLuminance = true;
        ShowValueUnit = true;
        ShowPlanesLegend = true;

        HintTextForIndirectOnly = Defaults.LightDistributionBodyCompletelyIndirect;

        // Three default planes at 65, 75 and 85, in green, blue and red with transparent fill,
        // each use a longer dash pattern than the one before.
        PlaneConfiguration = [
            new PathSettings(65, CoordSysWidth, DialColors.Green, DialColors.Transparent, new DashStyle(2, 2), LineType.curve),
                new PathSettings(75, CoordSysWidth, DialColors.Blue, DialColors.Transparent, new DashStyle(6,6), LineType.curve),
                new PathSettings(85, CoordSysWidth, DialColors.Red, DialColors.Transparent, new DashStyle(16,16), LineType.curve)
        ];
    }

    public LuminanceChartSettings(ILuminanceChartSettings settings) : base(settings)
    {
        ShowAngles = settings.ShowAngles;
        ShowLuminance = settings.ShowLuminance;
        ShowValueUnit = settings.ShowValueUnit;
        ShowPlanesLegend = settings.ShowPlanesLegend;
        // CustomLuminance is copied here, while the parameterless constructor leaves it at 0.
        CustomLuminance = settings.CustomLuminance;
        HintTextForIndirectOnly = settings.HintTextForIndirectOnly;

        // A new list takes the source's planes, so adding or removing planes on either object
        // leaves the other's list as it was.
        PlaneConfiguration = [];
        foreach (var plane in settings.PlaneConfiguration)
        {
            PlaneConfiguration.Add(plane);
        }
    }


    /*****************************************************************************
        * Properties
        ****************************************************************************/
    public string HintTextForIndirectOnly { get; set; }
    public bool ShowValueUnit { get; set; }
    public bool ShowAngles { get; set; }
    public bool ShowLuminance { get; set; }
    public bool ShowPlanesLegend { get; set; }
    public int CustomLuminance { get; set; }

    public List<PathSettings> PlaneConfiguration { get; set; }
}
