/*
 * Gathers the public factory functions in three nested static classes: Charts creates chart
 * objects, ChartSettings creates the settings objects those charts take, and InterfacesForTests
 * exposes the marching squares implementation. A caller obtains a settings instance here, adjusts
 * it, and passes it with the photometry data to the matching chart factory. Every method only
 * calls a constructor and returns the new instance through its public interface, so each call
 * yields a fresh object, nothing is cached, and no argument is checked at this level.
 */
using Dial.PhotometrySuite.Analytics.Public;
using Dial.PhotometrySuite.Charts.DataImpl;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Isolux;
using Dial.PhotometrySuite.Charts.LightDistributionChart;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Charts.Spectral_CIE;
using Dial.PhotometrySuite.Charts.Spectral_IESNA_ANSI;
using Dial.PhotometrySuite.Charts.Tregenza;
using Dial.PhotometrySuite.Charts.Utilization;
using Dial.PhotometrySuite.Core.MathFunctions;
using Dial.PhotometrySuite.Core.Public;
using System.Collections.Generic;

namespace Dial.PhotometrySuite.Charts
{
    public static class Module

    {
        /// <summary>
        /// Each method hands its arguments unchanged to the concrete chart's constructor, and the
        /// concrete types stay hidden behind the returned interfaces.
        /// </summary>
        public static class Charts
        {
            /// <summary>
            /// The view chart is the only one here that needs a room and a utilization grid result
            /// in addition to the photometry data.
            /// </summary>
            public static IViewChart CreateViewChart(IRoom room, IUtilizationGridResult result, IPhotometryData data, IViewSettings settings)
            {
                return new ViewChart(room, result, data, settings);
            }

            public static IPolarLdcChart CreatePolarLdcChart(IPhotometryData data, IPolarLdcSettings settings)
            {
                return new PolarLdcChart(data, settings);
            }

            public static ICartesianLdcChart CreateCartesianLdcChart(IPhotometryData data, ICartesianLdcSettings settings)
            {
                return new CartesianLdcChart(data, settings);
            }

            public static ILuminanceChart CreateLuminanceChart(IPhotometryData data, ILuminanceChartSettings settings)
            {
                return new LuminanceChart(data, settings);
            }

            public static IConeChart CreateConeChart(IPhotometryData data, IConeChartSettings settings)
            {
                return new ConeChart(data, settings);
            }

            public static IUgrTableChart CreateUgrTableChart(IPhotometryData data, IUgrTableSettings settings)
            {
                return new UgrTableChart(data, settings);
            }

            public static ISpectrumChart CreateSpectrumChart(IPhotometryData data, ISpectrumChartSettings settings)
            {
                return new SpectrumChart(data, settings);
            }

            /// <summary>
            /// Takes the chromaticity coordinates to plot as CIE XYZ values; the two uniform
            /// chromaticity factories below take u,v coordinates instead, and all three share one
            /// settings interface.
            /// </summary>
            public static ICieXyzChart CreateCieXyzChart(IPhotometryData data, IList<CieXYZ> coordinates, ICieChromaticityChartSettings settings)
            {
                return new CieXyzChart(data, coordinates, settings);
            }

            public static ICieUcs1960Chart CreateCieUcs1960Chart(IPhotometryData data, IList<CieUvUcs> coordinates, ICieChromaticityChartSettings settings)
            {
                return new CieUcs1960Chart(data, coordinates, settings);
            }

            /// <summary>
            /// Returns the 1976 chart through the ICieUcs1960Chart interface, so callers handle
            /// both uniform chromaticity charts through the same interface.
            /// </summary>
            public static ICieUcs1960Chart CreateCieUcsLuv1976Chart(IPhotometryData data, IList<CieUvUcs> coordinates, ICieChromaticityChartSettings settings)
            {
                return new CieUcsluv1976Chart(data, coordinates, settings);
            }
            /// <summary>
            /// The Rf and Rg values are passed in directly rather than read from the data.
            /// </summary>
            public static IRfRgChart CreateRfRgChart(IPhotometryData data, IRfRgChartSettings settings, double rf, double rg)
            {
                return new RfRgChart(data, settings, rf, rg);
            }

            public static IColourVectorChart CreateColourVectorChart(IPhotometryData data, IColourVectorChartSettings settings)
            {
                return new ColourVectorChart(data, settings);
            }


            /// <summary>
            /// Takes no photometry data; the values to draw reach the chart through its settings,
            /// which CreateForHemisphericalTransmissionChart builds from an array.
            /// </summary>
            public static IHemisphericalTransmissionChart CreateHemisphericalTransmissionChart(
                IHemisphericalTransmissionChartSettings settings)
            {
                return new HemisphericalTransmissionChart(settings);
            }

            /// <summary>
            /// Uses CIE XYZ coordinates like CreateCieXyzChart, but with its own binning settings
            /// type.
            /// </summary>
            public static IAnsiBinningChart CreateAnsiBinningChart(IPhotometryData data, IList<CieXYZ> coordinates, IAnsiBinningChartSettings settings)
            {
                return new AnsiBinningChart(data, coordinates, settings);
            }

            public static IIsoluxChart CreateIsoluxChart(IPhotometryData data, IIsoluxChartSettings settings)
            {
                return new IsoluxChart(data, settings);
            }


        }

        /// <summary>
        /// Parameterless methods return settings with the class defaults, while the overloads that
        /// take an existing settings object build the new instance from it; no settings object is
        /// shared between calls.
        /// </summary>
        public static class ChartSettings
        {
            public static IViewSettings CreateForViewChart()
            {
                return new ViewSettings();
            }

            public static IPolarLdcSettings CreateForPolarLdc()
            {
                return new PolarLdcSettings();
            }

            public static IPolarLdcSettings CreateForPolarLdc(IPolarLdcSettings s)
            {
                return new PolarLdcSettings(s);
            }

            public static ICartesianLdcSettings CreateForCartesianLdc()
            {
                return new CartesianLdcSettings();
            }

            public static ICartesianLdcSettings CreateForCartesianLdc(ICartesianLdcSettings s)
            {
                return new CartesianLdcSettings(s);
            }

            public static IConeChartSettings CreateForConeChart()
            {
                return new ConeChartSettings();
            }

            public static IConeChartSettings CreateForConeChart(IConeChartSettings s)
            {
                return new ConeChartSettings(s);
            }

            public static ILuminanceChartSettings CreateForLuminanceChart()
            {
                return new LuminanceChartSettings();
            }

            public static ILuminanceChartSettings CreateForLuminanceChart(ILuminanceChartSettings s)
            {
                return new LuminanceChartSettings(s);
            }

            public static IUgrTableSettings CreateForUgrTableChart()
            {
                return new UgrTableSettings();
            }

            public static IUgrTableSettings CreateForUgrTableChart(IUgrTableSettings s)
            {
                return new UgrTableSettings(s);
            }

            public static ISpectrumChartSettings CreateForSpectrumChart()
            {
                return new SpectrumChartSettings();
            }

            /// <summary>
            /// Sets both axis titles and whether the curve is filled at construction.
            /// </summary>
            public static ISpectrumChartSettings CreateForSpectrumChart(string textForAbscissa, string textForMajorAxis,
                bool fillCurve)
            {
                return new SpectrumChartSettings(textForAbscissa, textForMajorAxis, fillCurve);
            }

            public static IAnsiBinningChartSettings CreateForAnsiBinningChart()
            {
                return new AnsiBinningChartSettings();
            }

            /// <summary>
            /// A single settings type serves the XYZ, UCS 1960 and 1976 chart factories.
            /// </summary>
            public static ICieChromaticityChartSettings CreateForCieChromaticityChart()
            {
                return new CieChromaticityChartSettings();
            }
            public static IRfRgChartSettings CreateForRfRgChart()
            {
                return new RfRgChartSettings();
            }

            /// <summary>
            /// Produces the settings that CreateColourVectorChart takes.
            /// </summary>
            public static IColourVectorChartSettings CreateForColourShiftChart()
            {
                return new ColourVectorChartSettings();
            }

            /// <summary>
            /// values carries the data to draw; drawInterpolated is false unless the caller passes
            /// true.
            /// </summary>
            public static IHemisphericalTransmissionChartSettings CreateForHemisphericalTransmissionChart(double[] values, bool drawInterpolated = false)
            {
                return new HemisphericalTransmissionChartSettings(values, drawInterpolated);
            }

            public static IIsoluxChartSettings CreateIsoluxChartSettings()
            {
                return new IsoluxChartSettings();
            }
        }

        /// <summary>
        /// Exposes the marching squares implementation through IMarchingSquares, built on the given
        /// calculation grid.
        /// </summary>
        public static class InterfacesForTests
        {
            public static IMarchingSquares CreateMarchingSquares(ICalculationGrid grid)
            {
               return  new MarchingSquares(grid);
            }
        }
    }
}
