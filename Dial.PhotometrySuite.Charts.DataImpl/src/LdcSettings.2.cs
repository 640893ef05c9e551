/*
 * Serves as the base for light distribution chart settings. The protected constructors mean only a
 * derived class, such as CartesianLdcSettings, can create one. One constructor sets defaults: a
 * cartesian type, most labels and legends shown, and red and blue planes at 0 and 90. The other
 * constructor copies each value from an ILdcSettings into a new plane list.
 */
using System.Collections.Generic;

using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.DataInterface;

using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
	public class LdcSettings : Settings, ILdcSettings
	{
		/// <summary>
		/// The defaults show the unit, efficiency, planes legend, angles and intensities. They hide
		/// efficacy and bold intensities, and OtherFlux is 0.
		/// </summary>
		protected LdcSettings()
			: base()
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
			// This reads FontSizeNormalInPt, which the base constructor must already have set.
			FontSizeProductDescriptionInPt = FontSizeNormalInPt;
			LdcType = LdcType.Cartesian;
			// Both planes use CoordSysWidth and a yellow fill with alpha 32 of 255. Only the
			// stroke colour tells them apart.
			PlaneConfiguration = new List<PathSettings>()
			{
				new PathSettings(0, CoordSysWidth, SKColors.Red, SKColors.Yellow.WithAlpha(32), default(DashStyle), LineType.LinearInterpolated)
				, new PathSettings(90, CoordSysWidth, SKColors.Blue, SKColors.Yellow.WithAlpha(32), default(DashStyle), LineType.LinearInterpolated)
			};
			DoCreateEmptyChartWhenLuminaireFluxIsZero = false;
		}

		/// <summary>
		/// ShowPlaneIMax and OtherIMaxForScale are assigned in neither constructor, so here too
		/// they keep false and 0.
		/// </summary>
		protected LdcSettings(ILdcSettings settings)
			: base(settings)
		{
			ShowValueUnit = settings.ShowValueUnit;
			ShowEfficiency = settings.ShowEfficiency;
			ShowEfficacy = settings.ShowEfficacy;
			ShowPlanesLegend = settings.ShowPlanesLegend;
			ShowAngles = settings.ShowAngles;
			ShowIntensities = settings.ShowIntensities;
			ShowIntensitiesInBold = settings.ShowIntensitiesInBold;
			OtherFlux = settings.OtherFlux;
			UserDefinedHeader = settings.UserDefinedHeader;
			FontSizeProductDescriptionInPt = settings.FontSizeProductDescriptionInPt;
			UseArticleNumberInHeader = settings.UseArticleNumberInHeader;
			LdcType = settings.LdcType;

			// A new list is filled entry by entry, so adding or removing planes on one object
			// leaves the other's list as it was. A null source list makes the foreach throw a
			// NullReferenceException.
			PlaneConfiguration = new List<PathSettings>();
			foreach (var plane in settings.PlaneConfiguration)
			{
				PlaneConfiguration.Add(plane);
			}

			DoCreateEmptyChartWhenLuminaireFluxIsZero = settings.DoCreateEmptyChartWhenLuminaireFluxIsZero;
		}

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
}
