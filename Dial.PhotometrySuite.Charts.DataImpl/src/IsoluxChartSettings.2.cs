/*
 * Starts the settings for an isolux chart from empty values: zero lengths, counts and height, a
 * point body at the intersection position, and empty threshold and plane lists. Only the axis
 * texts and the scale sizes get real defaults, so a caller has to fill in the geometry before the
 * settings can describe a grid.
 */
using System.Collections.Generic;

using Dial.PhotometrySuite.Charts.DataInterface;

using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
	public sealed class IsoluxChartSettings : Settings, IIsoluxChartSettings
	{
		public IsoluxChartSettings()
		{
			TextForAbscissa = Defaults.HorizontalAxisForIsoluxChart;
			TextForMajorAxis = Defaults.VerticalAxisForIsoluxChart;
			XLength = 0.0;
			YLength = 0.0;
			XCount = 0;
			YCount = 0;
			LightCenterHeight = 0.0;
			LumPosition = LumPosition.Intersection;
			BodyShape = BodyShape.Point;
			XLengthBody = 0.0;
			YLengthBody = 0.0;

			// Both lists start empty rather than null, so callers can add to them at once.
			IlluminanceThresholdValues = new List<double>();

			PlaneConfiguration = new List<PathSettings>();

			// The left scale starts 50 wide and the top scale 20 high.
			LeftScaleWidth = 50;
			TopScaleHeight = 20;
			IsPhotometryFileIes = false;
			ShouldBeRotated = false;
		}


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
		public string TextForAbscissa { get; set; }
		public string TextForMajorAxis { get; set; }
	}
}
