/*
 * Supplies the defaults for a chromaticity line plot. Fixed axis ranges go to LinePlotSettings,
 * and the curve fill, black body line and highlights all start switched on.
 */
using Dial.PhotometrySuite.Charts.DataInterface;

using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
	public sealed class CieChromaticityChartSettings : LinePlotSettings, ICieChromaticityChartSettings
	{
		public CieChromaticityChartSettings()
			: base(Defaults.HorizontalAxisForViewSettings, 0, 0.8, 8, 1, 5,
				   Defaults.VerticalAxisForViewSettings, 0.0, 0.9, 9, 1, 5)
		{
			FillCurve = true;
			DrawBlackBody = true;
			DrawHighlights = true;
			// The black body line starts black with a pen width of 2.
			BlackBodyPenWidth = 2;
			BlackBodyPenColor = SKColors.Black;
		}


		public bool FillCurve { get; set; }
		public bool DrawBlackBody { get; set; }
		public bool DrawHighlights { get; set; }
		public double BlackBodyPenWidth { get; set; }
		public DialColorWrapper BlackBodyPenColor { get; set; }
	}
}
