/*
 * Holds the display settings for a line plot with a step 4 and a step 7 series, each with its own
 * stroke colour and legend text. Three drawing flags start switched on. The constructor passes
 * fixed axis values to LinePlotSettings, and everything else is plain settable state.
 */
using Dial.PhotometrySuite.Charts.DataInterface;
using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
	public sealed class AnsiBinningChartSettings : LinePlotSettings, IAnsiBinningChartSettings
	{
		/// <summary>
		/// The base call takes two groups of six arguments, one per axis, and each group starts
		/// with a Defaults text.
		/// </summary>
		public AnsiBinningChartSettings()
			: base(Defaults.HorizontalAxisForViewSettings, 0.26, 0.54, 14, 2, 2,
				   Defaults.VerticalAxisForViewSettings, 0.28, 0.46, 9, 2, 2)
		{
			ShowMidPoints = true;
			HighlightCoords = true;
			FillColourSpaces = true;

			Step4LegendText = Defaults.FourStepSdcm;
			Step7LegendText = Defaults.SevenStepSdcm;

			// These lines assign SKColors values to DialColorWrapper properties, so the wrapper
			// must accept an SKColor by implicit conversion.
			Step4StrokeColour = SKColors.Blue;
			Step7StrokeColour = SKColors.Black;
		}

		public DialColorWrapper Step7StrokeColour { get; set; }
		public DialColorWrapper Step4StrokeColour { get; set; }
		public string Step7LegendText { get; set; }
		public string Step4LegendText { get; set; }
		public bool HighlightCoords { get; set; }
		public bool ShowMidPoints { get; set; }
		public bool FillColourSpaces { get; set; }
	}
}
