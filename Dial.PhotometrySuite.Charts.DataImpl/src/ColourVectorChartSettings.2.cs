/*
 * Sets up the defaults for a colour vector plot. Both axes run symmetrically from -40 to 40, the
 * test series is red, the reference series is black, and both use the dot style.
 */
using Dial.PhotometrySuite.Charts.DataInterface;

using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
	public sealed class ColourVectorChartSettings : LinePlotSettings, IColourVectorChartSettings
	{
		public ColourVectorChartSettings()
			: base(Defaults.HorizontalAxisForColourVectorChart, -40, 40, 8, 0, 1,
				   Defaults.VerticalAxisForColourVectorChart, -40, 40, 8, 0, 1)
		{
			TestColour = SKColors.Red;
			ReferenceColour = SKColors.Black;

			// This step reads FrameWidth, so it relies on the base constructor having set it
			// already. For example, a FrameWidth of 1.0 gives 1.2 here. The next line then gives
			// the reference stroke the same width, so the two lines must stay in this order.
			StrokeWidthTest = FrameWidth * 1.2;
			StrokeWidthReference = StrokeWidthTest;

			ColourVectorStyle = ColourVectorStyle.Dot;

			TextForTestSpectrum = Defaults.TestSpectrum;
			TextForReferenceSpectrum = Defaults.ReferenceSpectrum;
		}


		public DialColorWrapper TestColour { get; set; }
		public double StrokeWidthTest { get; set; }
		public DialColorWrapper ReferenceColour { get; set; }
		public double StrokeWidthReference { get; set; }
		public ColourVectorStyle ColourVectorStyle { get; set; }
		public string TextForTestSpectrum { get; set; }
		public string TextForReferenceSpectrum { get; set; }
	}
}
