/*
 * Converts a ULD photometric object into the photometry suite's data model and exports it either
 * as a polar diagram or as LDT file bytes. Both exports build a light distribution from the
 * object's angles, intensities and symmetry, wrap it in a light emitting object and summing
 * photometry data, then copy metadata onto the data's change model. That metadata comes from the
 * photometric object, then its light emitting object, then that object's parent data item. The
 * polar path then applies compact chart settings and chooses bitmap or text output by format.
 */
using System;
using System.Linq;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core.Public;
using LuminaireDataTools.Abstracts;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;

namespace LuminaireDataTools.Impl
{
    public class Exporter : IExporter
    {
        private static IExporter _defaultInstance;

        private readonly IPhotometrySuiteFactory _factory;

        /// <summary>
        /// Created on first read with the suite factory's default instance, then reused.
        /// </summary>
        public static IExporter DefaultInstance => _defaultInstance ?? (_defaultInstance = new Exporter(PhotometrySuiteFactory.DefaultInstance));

        public Exporter(IPhotometrySuiteFactory factory)
        {
            _factory = factory;
        }

        public byte[] CreatePolarDiagram(IUldLightEmittingObject uldLightEmittingObj, int size, Dial.PhotometrySuite.Gfx.Factory.GfxFormat format)
        {
            // The photometric object is required, so this check throws before any diagram work
            // starts.
            if (uldLightEmittingObj.PhotometricObject == null) throw new ArgumentException("LEO must have a photometric object");

            return CreatePolarDiagram(uldLightEmittingObj.PhotometricObject, size, format);
        }

        public byte[] CreatePolarDiagram(IUldPhotometricObject photometricObject, int size, Dial.PhotometrySuite.Gfx.Factory.GfxFormat format)
        {
            // Flux is the first lamp data's total flux, or 0 when there is no light emitting
            // object or no lamp data. Photometry counts as relative when the light emitting object
            // is absent.
            var lightDistribution = _factory.CreateLightDistribution(
                photometricObject.CAngles,
                photometricObject.GAngles,
                photometricObject.IntensityValues,
                photometricObject.Symmetry,
                photometricObject.UldLightEmittingObject?.LampDatas.FirstOrDefault()?.TotalFlux ?? 0,
                photometricObject.UldLightEmittingObject?.IsAbsolutePhotometry ?? false
            );

            var leo = _factory.CreateLightEmittingObject(lightDistribution);

            var photometryData = _factory.CreatePhotometryData(leo, LorReturnMode.ReturnSummingObject);

            // Enrichment must come after the photometry data exists, because it writes into that
            // data's change model.
            EnrichPhotometryData(photometricObject, photometryData);

            return CreatePolarDiagram(photometryData, size, format);
        }

        public byte[] CreatePolarDiagram(IPhotometryData photometryData, int size, Dial.PhotometrySuite.Gfx.Factory.GfxFormat format)
        {
            var settings = CreateDefaultSettings(size);

            var polarPhotometricLdc = _factory.CreatePolarChart(photometryData, settings);

            // BMP, JPG and PNG render to a bitmap. SVG, Svg and AsciiArt render to text that is
            // then turned into bytes. Any other format throws ArgumentOutOfRangeException.
            switch (format)
            {
                case Dial.PhotometrySuite.Gfx.Factory.GfxFormat.BMP:
                case Dial.PhotometrySuite.Gfx.Factory.GfxFormat.JPG:
                case Dial.PhotometrySuite.Gfx.Factory.GfxFormat.PNG:
                    return CreatePolarChartAsBitmap(polarPhotometricLdc, format);
                case Dial.PhotometrySuite.Gfx.Factory.GfxFormat.SVG:
                case Dial.PhotometrySuite.Gfx.Factory.GfxFormat.Svg:
                case Dial.PhotometrySuite.Gfx.Factory.GfxFormat.AsciiArt:
                    return CreatePolarChartAsString(polarPhotometricLdc, format);
                default:
                    throw new ArgumentOutOfRangeException(nameof(format), format, null);
            }
        }

        /// <summary>
        /// Runs the same pipeline as the polar export of a photometric object, then passes the
        /// enriched data to the suite factory's LDT writer instead of a chart.
        /// </summary>
        public byte[] CreateLdtFile(IUldPhotometricObject photometricObject)
        {
            var lightDistribution = _factory.CreateLightDistribution(
                photometricObject.CAngles,
                photometricObject.GAngles,
                photometricObject.IntensityValues,
                photometricObject.Symmetry,
                photometricObject.UldLightEmittingObject?.LampDatas.FirstOrDefault()?.TotalFlux ?? 0,
                photometricObject.UldLightEmittingObject?.IsAbsolutePhotometry ?? false
            );

            var leo = _factory.CreateLightEmittingObject(lightDistribution);

            var photometryData = _factory.CreatePhotometryData(leo, LorReturnMode.ReturnSummingObject);

            EnrichPhotometryData(photometricObject, photometryData);

            return _factory.WritePhotometryDataToLdt(photometryData);
        }

        private void EnrichPhotometryData(IUldPhotometricObject photometricObject, IPhotometryData photometryData)
        {
            // Each step writes different members of the change model. The last two steps return
            // early when the light emitting object or its parent is null.
            EnrichPhotometryDataFromPhotometricObject(photometryData, photometricObject);
            EnrichPhotometryDataFromLightEmittingObject(photometryData, photometricObject.UldLightEmittingObject);
            EnrichPhotometryDataFromDataItem(photometryData, photometricObject.UldLightEmittingObject?.Parent);
        }

        private void EnrichPhotometryDataFromPhotometricObject(IPhotometryData photometryData, IUldPhotometricObject photometricObject)
        {
            photometryData.ChangeModel.Manufacturer = photometricObject.Manufacturer;
            photometryData.ChangeModel.Metadata.ReportNumber = photometricObject.MeasureProtocol;
            photometryData.ChangeModel.Metadata.Filename = photometricObject.Url;
            photometryData.ChangeModel.DirectRatios = photometricObject.DirectRatios;
            // Assumes the change model holds at least one light emitting object, since index 0 is
            // written without a check; the correction factor becomes its conversion factor.
            photometryData.ChangeModel.Leos[0].Photometry.ConversionFactor = photometricObject.CorrectionFactor;
            photometryData.ChangeModel.Metadata.Tilt = photometricObject.MeasureTilt;
        }

        private void EnrichPhotometryDataFromLightEmittingObject(IPhotometryData photometryData, IUldLightEmittingObject leoItem)
        {
            if (leoItem == null) return;

            // The equipment list is rebuilt with one equipment per lamp data and replaces whatever
            // the model held before.
            photometryData.ChangeModel.Equipments = leoItem.LampDatas.Select(ld => _factory.CreateEquipment(ld)).ToList();
            photometryData.ChangeModel.ProductName = leoItem.Name;
            // Sizes are multiplied by 1000 for the photometry model; for example 0.6 becomes 600.
            // Length is Y and width X, as the enricher reads them.
            photometryData.ChangeModel.Leos[0].Length = leoItem.Size.Y * 1000d;
            photometryData.ChangeModel.Leos[0].Width = leoItem.Size.X * 1000d;
            photometryData.ChangeModel.Leos[0].HeightC0 = leoItem.HeightC0 * 1000d;
            photometryData.ChangeModel.Leos[0].HeightC90 = leoItem.HeightC90 * 1000d;
            photometryData.ChangeModel.Leos[0].HeightC180 = leoItem.HeightC180 * 1000d;
            photometryData.ChangeModel.Leos[0].HeightC270 = leoItem.HeightC270 * 1000d;
        }

        private void EnrichPhotometryDataFromDataItem(IPhotometryData photometryData, IUldDataItem dataItem)
        {
            if (dataItem == null) return;

            // Rectangular and circular shapes map to the matching ideal geometry; any other shape
            // keeps the geometry already in the model.
            photometryData.ChangeModel.Geometry =
                dataItem.Shape switch
                {
                    Shape3dCodes.Shape3dRectangular => LdtGeometry.IdeallRectangular,
                    Shape3dCodes.Shape3dCircular => LdtGeometry.IdeallyCircular,
                    _ => photometryData.ChangeModel.Geometry
                };
            // Requires at least one text entry on the data item; the first entry's article number
            // becomes the product number.
            photometryData.ChangeModel.ProductNumber = dataItem.Texts[0].ArticleNo;
            // The data item's sizes are scaled by 1000 like the light emitting object's sizes, but
            // they go to the whole luminaire, with Z used as the height.
            photometryData.ChangeModel.Length = dataItem.Size.Y * 1000d;
            photometryData.ChangeModel.Width = dataItem.Size.X * 1000d;
            photometryData.ChangeModel.Height = dataItem.Size.Z * 1000d;
        }

        private IPolarLdcSettings CreateDefaultSettings(int size)
        {
            var settings = _factory.CreatePolarSettings();

            // Zero or negative sizes fall back to 100, so a size of -5 gives a 100 canvas.
            size = size <= 0 ? 100 : size;
            settings.Dimensions = new CanvasSize(size);

            // The legend, angle and intensity labels, value unit and efficacy are switched off,
            // and frame and coordinate lines are set to width 1.
            settings.ShowLegend = false;
            settings.ShowAngles = false;
            settings.ShowIntensities = false;
            settings.ShowValueUnit = false;
            settings.ShowEfficacy = false;

            settings.FrameWidth = 1;
            settings.CoordSysWidth = 1;

            return settings;
        }

        private static byte[] CreatePolarChartAsBitmap(IPolarLdcChart polarChart, Dial.PhotometrySuite.Gfx.Factory.GfxFormat format)
        {
            // For bitmap formats the chart result is cast to a SkiaSharp bitmap, which is disposed
            // after its bytes are saved.
            using var bitmap = (SkiaSharp.SKBitmap) polarChart.Create(format);
            return Dial.PhotometrySuite.Gfx.Factory.GfxFactory.SaveToByteArray(bitmap);
        }

        private static byte[] CreatePolarChartAsString(IPolarLdcChart polarChart, Dial.PhotometrySuite.Gfx.Factory.GfxFormat format)
        {
            // For text formats the chart result is turned into a string, and that string is saved
            // as bytes.
            return Dial.PhotometrySuite.Gfx.Factory.GfxFactory.SaveToByteArray(
                polarChart.Create(format).ToString());
        }
    }
}
