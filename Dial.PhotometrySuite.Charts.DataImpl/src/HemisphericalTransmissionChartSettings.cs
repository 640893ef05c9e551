/*
 * Holds the settings for a hemispherical transmission chart built from exactly 145 transmission
 * values, with a five-band colour scale and a fixed list of theta values. The constructor checks
 * the array first, so bad input fails before any property of this class is set.
 */
namespace Dial.PhotometrySuite.Charts.DataImpl;
using System;
using System.Collections.Generic;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

public sealed class HemisphericalTransmissionChartSettings : Settings, IHemisphericalTransmissionChartSettings
{
    public HemisphericalTransmissionChartSettings(double[] transmissionValues, bool drawInterpolated = false)
    {
        if (transmissionValues == null)
        {
            throw new ArgumentNullException(nameof(transmissionValues));
        }
        if (transmissionValues.Length != 145)
        {
            throw new ArgumentOutOfRangeException(nameof(transmissionValues.Length));
        }
        // The size the chart's sky model scale is made for (the chart sets it too, but only
        // after its canvas is sized).
        this.Dimensions = new CanvasSize(600);
        this.ShowValueUnit = true;
        this.ShowColourTable = true;
        this.DrawInterpolated = drawInterpolated;
        // The array is stored as given, not copied, so later writes by the caller show up here.
        this.TransmissionValues = transmissionValues;
        this.TransmissionText = Defaults.Transmission;

        // Each tuple is a colour with a lower and an upper bound. Five bands of width 20 cover 0
        // to 100, so 50 falls in the lime band, and neighbouring bands share their bounds.
        this.ColorTable = new List<Tuple<DialColorWrapper, double, double>>
        {
            new Tuple<DialColorWrapper, double, double>(DialColors.RoyalBlue, 0, 20),
            new Tuple<DialColorWrapper, double, double>(DialColors.Cyan, 20, 40),
            new Tuple<DialColorWrapper, double, double>(DialColors.Lime, 40, 60),
            new Tuple<DialColorWrapper, double, double>(DialColors.Yellow, 60, 80),
            new Tuple<DialColorWrapper, double, double>(DialColors.Red, 80, 100)
        };

        this.ThetaValues = new double[] { 10, 20, 30, 40, 50, 60, 70, 80, 90 };
    }
    public bool ShowValueUnit { get; set; }
    public bool ShowColourTable { get; set; }
    public bool DrawInterpolated { get; }
    public string TransmissionText { get; set; }
    public double[] ThetaValues { get; }
    public double[] TransmissionValues { get; }
    /// <summary>
    /// The property is get-only, but the list it returns can still be changed.
    /// </summary>
    public List<Tuple<DialColorWrapper, double, double>> ColorTable { get; }
}
