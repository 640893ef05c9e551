/*
 * Carries the input for a hemispherical transmission chart. The constructor checks the
 * transmission array, stores it, and fixes a five-band colour table and nine theta values. The
 * data and the table are get-only, while the text and display flags stay settable.
 */
using System;
using System.Collections.Generic;

using Dial.PhotometrySuite.Charts.DataInterface;

using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
	public sealed class HemisphericalTransmissionChartSettings : Settings, IHemisphericalTransmissionChartSettings
	{
		public HemisphericalTransmissionChartSettings(double[] transmissionValues, bool drawInterpolated = false)
		{
			if (transmissionValues == null)
			{
				throw new ArgumentNullException("transmissionValues");
			}

			// Exactly 145 values are required. An array of 144 or 146 values throws before any
			// property is set.
			if (transmissionValues.Length != 145)
			{
				throw new ArgumentOutOfRangeException("Length");
			}

			ShowValueUnit = true;
			ShowColourTable = true;
			DrawInterpolated = drawInterpolated;
			// The caller's array is stored, not a copy of it, so later changes to it show in
			// TransmissionValues.
			TransmissionValues = transmissionValues;
			TransmissionText = Defaults.Transmission;
			// Each tuple holds a colour followed by the lower and upper bound of its band. The
			// bands cover 0 to 100 in steps of 20, from royal blue up to red.
			ColorTable = new List<Tuple<DialColorWrapper, double, double>>()
			{
				new Tuple<DialColorWrapper, double, double>(SKColors.RoyalBlue, 0, 20)
				, new Tuple<DialColorWrapper, double, double>(SKColors.Cyan, 20, 40)
				, new Tuple<DialColorWrapper, double, double>(SKColors.Lime, 40, 60)
				, new Tuple<DialColorWrapper, double, double>(SKColors.Yellow, 60, 80)
				, new Tuple<DialColorWrapper, double, double>(SKColors.Red, 80, 100)
			};
			// Nine theta values, from 10 to 90 in steps of 10.
			ThetaValues = new double[] {10, 20, 30, 40, 50, 60, 70, 80, 90};
		}


		public bool ShowValueUnit { get; set; }
		public bool ShowColourTable { get; set; }
		public bool DrawInterpolated { get; }
		public string TransmissionText { get; set; }
		public double[] ThetaValues { get; }
		public double[] TransmissionValues { get; }
		public List<Tuple<DialColorWrapper, double, double>> ColorTable { get; }
	}
}
