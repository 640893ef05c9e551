/*
 * Holds the display switches and per-plane line styles for a luminance chart, either with built-in
 * defaults or as a copy of another ILuminanceChartSettings. The base Settings part is set up first
 * in both cases, so CoordSysWidth is already available for the default plane pens.
 */
using System.Collections.Generic;
using Dial.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
    public sealed class LuminanceChartSettings : Settings, ILuminanceChartSettings
    {
        public LuminanceChartSettings()
        {
            ShowAngles = true;
            ShowLuminance = true;
            ShowValueUnit = true;

            ShowPlanesLegend = true;

            HintTextForIndirectOnly = Defaults.LightDistributionBodyCompletelyIndirect;

            // The three default planes are keyed 65, 75 and 85, each drawn as a straight line with
            // a transparent second colour; green, blue and red with dash patterns 2/2, 6/6 and
            // 16/16 keep them apart.
            PlaneConfiguration = new List<PathSettings>
            {
                new PathSettings(65, CoordSysWidth, SKColors.Green, SKColors.Transparent, new DashStyle(2, 2), LineType.Straight),
                new PathSettings(75, CoordSysWidth, SKColors.Blue, SKColors.Transparent, new DashStyle(6, 6), LineType.Straight),
                new PathSettings(85, CoordSysWidth, SKColors.Red, SKColors.Transparent, new DashStyle(16, 16), LineType.Straight)
            };
        }

        public LuminanceChartSettings(ILuminanceChartSettings settings) : base(settings)
        {
            ShowAngles = settings.ShowAngles;
            ShowLuminance = settings.ShowLuminance;
            ShowValueUnit = settings.ShowValueUnit;

            ShowPlanesLegend = settings.ShowPlanesLegend;

            HintTextForIndirectOnly = settings.HintTextForIndirectOnly;

            // A new list, so adding or removing planes on the copy leaves the source list
            // untouched; the entries themselves are added as they are, and a null source list
            // throws when it is enumerated.
            PlaneConfiguration = new List<PathSettings>();

            foreach (PathSettings pathSettings in settings.PlaneConfiguration)
            {
                PlaneConfiguration.Add(pathSettings);
            }
        }

        public string HintTextForIndirectOnly { get; set; }
        public bool ShowValueUnit { get; set; }
        public bool ShowAngles { get; set; }
        public bool ShowLuminance { get; set; }
        public bool ShowPlanesLegend { get; set; }
        public int CustomLuminance { get; set; }
        public List<PathSettings> PlaneConfiguration { get; set; }
    }
}
