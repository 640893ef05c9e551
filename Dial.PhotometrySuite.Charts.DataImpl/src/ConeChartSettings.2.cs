/*
 * Holds the settings for a cone chart, with a default constructor and a copy constructor. The
 * default constructor sets the cone height, step count, column texts, unit system, value flags,
 * alignments, the layer order and two plane paths. The copy constructor takes each of these from
 * an IConeChartSettings, except the layer order, which it leaves to Settings. It builds a new
 * plane list, so the copy and the source do not share one list.
 */
using System.Collections.Generic;

using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
	public sealed class ConeChartSettings : Settings, IConeChartSettings
	{
		public ConeChartSettings()
			: base()
		{
			Height = 3.0;
			StepCount = 6;
			TextForHeightDistance = Defaults.Distance;
			TextForBeamAngle = Defaults.BeamAngle;
			TextForConeDiameter = Defaults.ConeDiameter;
			TextForIlluminance = Defaults.Illuminance;
			UserDefinedHeader = string.Empty;
			// This reads FontSizeNormalInPt, so it depends on the base constructor having run
			// first.
			FontSizeProductDescriptionInPt = FontSizeNormalInPt;
			UseArticleNumberInHeader = false;
			UnitSystem = SystemOfUnits.International;
			ShowPlaneLegend = true;
			ShowHeightValues = true;
			ShowDiameterValues = true;
			ShowDiameterValuesInBold = false;
			ShowIlluminanceValuesInBold = false;
			// The step size and both alignments start at their Default enum members.
			StepSize = ConeStepSize.Default;
			IlluminanceAlignment = ConeIlluminanceAlignment.Default;
			ColumnDescriptionAlignment = ConeColumnDescriptionAlignment.Default;
			// Layers are listed in drawing order, starting with the background and ending with the
			// footer.
			Layerorder = new List<LayerType>(new[] { LayerType.Background, LayerType.Scaling, LayerType.Diagram, LayerType.PlanesLegend, LayerType.Footer });
			// Two planes, at 0 and 90, are drawn with CoordSysWidth in red and blue. Both share a
			// yellow fill with alpha 32 of 255, which makes it largely transparent.
			PlaneConfiguration = new List<PathSettings>()
			{
				new PathSettings(0, CoordSysWidth, SKColors.Red, SKColors.Yellow.WithAlpha(32), default(DashStyle), LineType.LinearInterpolated),
				new PathSettings(90, CoordSysWidth, SKColors.Blue, SKColors.Yellow.WithAlpha(32), default(DashStyle), LineType.LinearInterpolated)
			};
		}

		public ConeChartSettings(IConeChartSettings settings)
			: base(settings)
		{
			Height = settings.Height;
			StepCount = settings.StepCount;
			TextForHeightDistance = settings.TextForHeightDistance;
			TextForBeamAngle = settings.TextForBeamAngle;
			TextForConeDiameter = settings.TextForConeDiameter;
			TextForIlluminance = settings.TextForIlluminance;
			UserDefinedHeader = settings.UserDefinedHeader;
			FontSizeProductDescriptionInPt = settings.FontSizeProductDescriptionInPt;
			UseArticleNumberInHeader = settings.UseArticleNumberInHeader;
			UnitSystem = settings.UnitSystem;
			ShowPlaneLegend = settings.ShowPlaneLegend;
			ShowHeightValues = settings.ShowHeightValues;
			ShowDiameterValues = settings.ShowDiameterValues;
			ShowDiameterValuesInBold = settings.ShowDiameterValuesInBold;
			ShowIlluminanceValuesInBold = settings.ShowIlluminanceValuesInBold;
			StepSize = settings.StepSize;
			IlluminanceAlignment = settings.IlluminanceAlignment;
			ColumnDescriptionAlignment = settings.ColumnDescriptionAlignment;
			// Only the list is new: each entry of the source is added as it is. If the source
			// PlaneConfiguration is null, the foreach throws a NullReferenceException.
			PlaneConfiguration = new List<PathSettings>();
			foreach (var plane in settings.PlaneConfiguration)
			{
				PlaneConfiguration.Add(plane);
			}
		}


		public double Height { get; set; }
		public int StepCount { get; set; }
		public bool ShowPlaneLegend { get; set; }
		public string TextForBeamAngle { get; set; }
		public string TextForHeightDistance { get; set; }
		public string TextForConeDiameter { get; set; }
		public string TextForIlluminance { get; set; }
		public bool ShowDiameterValues { get; set; }
		public bool ShowHeightValues { get; set; }
		public bool ShowDiameterValuesInBold { get; set; }
		public bool ShowIlluminanceValuesInBold { get; set; }
		public string UserDefinedHeader { get; set; }
		public double FontSizeProductDescriptionInPt { get; set; }
		public bool UseArticleNumberInHeader { get; set; }
		public List<PathSettings> PlaneConfiguration { get; set; }
		public ConeStepSize StepSize { get; set; }
		public ConeIlluminanceAlignment IlluminanceAlignment { get; set; }
		public ConeColumnDescriptionAlignment ColumnDescriptionAlignment { get; set; }
		public SystemOfUnits UnitSystem { get; set; }
	}
}
