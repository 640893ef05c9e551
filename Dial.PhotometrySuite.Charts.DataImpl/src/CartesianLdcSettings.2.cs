/*
 * Sets up the settings for a cartesian light distribution chart: step size, maximum angle and the
 * order in which chart layers are drawn.
 */
using System.Collections.Generic;

using Dial.PhotometrySuite.Charts.DataInterface;

using SkiaSharp;

namespace Dial.PhotometrySuite.Charts.DataImpl
{
	public sealed class CartesianLdcSettings : LdcSettings, ICartesianLdcSettings
	{
		public CartesianLdcSettings()
		{
			CartesianStepSize = CartesianStepSize.Default;
			MaximumAngle = 180;
			Layerorder = new List<LayerType>(new[] { LayerType.Background, LayerType.Scaling, LayerType.Diagram, LayerType.PlanesLegend, LayerType.Footer });
		}

		/// <summary>
		/// Copies only the step size and the maximum angle, and leaves all other values to the
		/// LdcSettings copy constructor.
		/// </summary>
		public CartesianLdcSettings(ICartesianLdcSettings settings)
			: base(settings)
		{
			CartesianStepSize = settings.CartesianStepSize;
			MaximumAngle = settings.MaximumAngle;
		}


		public double MaximumAngle { get; set; }
		public CartesianStepSize CartesianStepSize { get; set; }
	}
}
