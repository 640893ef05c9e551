/*
 * Checks that the ULD creator builds products from LDT, IES, ULD and SLD sources, given as file
 * paths, byte arrays or a URL, and that its enrich methods fill existing objects. An LDT becomes a
 * product with one data item holding one light emitting object. That object's photometric object
 * keeps the source angles, intensities, lamp data and source address. Direct ratios come from the
 * file when it has them, otherwise from the LiTG calculation. Small records implement the 3D model
 * interfaces so the enricher can be fed directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Dial.PhotometrySuite.Core.Public;
using LuminaireDataTools.Extensions;
using LuminaireDataTools.Impl;
using M3DToolBox.Abstract;
using M3DToolBox.Abstract.DataItem;
using M3DToolBox.Abstract.Enums;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Sld;
using Xunit;
using ILightEmittingObject = M3DToolBox.Abstract.LEO.ILightEmittingObject;

namespace Dial.Tests.Uld
{
    public class UldCreatorTests
    {
        /// <summary>
        /// These minimal records implement the 3D model interfaces; the tests pass nulls for the
        /// parts they leave out.
        /// </summary>
        private sealed record Model3D(IRotateParams RotateParams, ITransformation Transformation, IDataItem DataItem) : IM3dDescr;
        private sealed record Model3DItem(Vector3D Size, IList<ILightEmittingObject> Leos) : IDataItem;
        private sealed record Model3DLeo(string Name, ITransformation Transformation, bool UseRotationInM3D, Shape2D Shape2D) : ILightEmittingObject;

        private static IUldProduct CreateFromFile(string name)
        {
            // Fails the test unless the created object converts to a ULD product, then returns
            // that product.
            Assert.True(ProductConverter.TryGetAsUldProduct(UldCreator.DefaultInstance.CreateFromFile(UldData.File(name)), out var product));
            return product;
        }

        [Fact]
        public void Ldt_BecomesAUldProductHoldingTheFile()
        {
            var product = CreateFromFile("panel.ldt");

            Assert.Equal(("Test Maker", "Panel 600", "P-600", "P-600"), (product.Manufacturer, product.Texts[0].ArticleName, product.Texts[0].ArticleNo, product.Texts[0].OrderNo));
            Assert.Equal(UldCreatorFlag.LtLiuEd, product.CreatorFlag);
            // A nonzero ArticleId is set on the product and copied to its data item, linking the
            // two.
            Assert.NotEqual(0, product.ArticleId);
            var dataItem = product.DataItems.Single();
            Assert.Equal(product.ArticleId, dataItem.ArticleId);
            Assert.Equal((0.3, 0.6, 0.05), (dataItem.Size.X, dataItem.Size.Y, dataItem.Size.Z));
            var leo = dataItem.LightEmittingObjs.Single();
            Assert.Equal((LightEmittingPartShape.Rectangle, LumDistType.Downward), (leo.Shape2D, leo.DistType));
            Assert.Equal((0.25, 0.5, 0.05), (leo.Size.X, leo.Size.Y, leo.Position.Z));
            var photometry = leo.PhotometricObject;
            Assert.Same(leo, photometry.UldLightEmittingObject);
            Assert.Equal(UldData.File("panel.ldt"), photometry.Url);
            Assert.Equal(new[] { 0.0, 90, 180, 270 }, photometry.CAngles);
            Assert.Equal(new[] { 0.0, 30, 60, 90, 120, 150, 180 }, photometry.GAngles);
            // Intensities are stored plane by plane, seven G angles per C plane. Take(7) is the C
            // 0 plane, and Skip(21), past three planes, is the C 270 plane, the last of 4 × 7 = 28
            // values.
            Assert.Equal(new[] { 280.0, 245, 140, 0, 0, 0, 0 }, photometry.IntensityValues.Take(7));
            Assert.Equal(new[] { 280.0, 210, 105, 0, 0, 0, 0 }, photometry.IntensityValues.Skip(21));
            var lamp = leo.LampDatas.Single();
            // The lamp's CCT text "4000K" gives the colour temperature and the spectrum.
            Assert.Equal((1, 3000.0, "LED 30W", "80", 4000, "4000K"), (lamp.NoLamps, lamp.TotalFlux, lamp.Texts[0].Name, lamp.ColorIndex, lamp.ColorTemperature, lamp.SpectrumName));
            // Planck at 4000 K: (560/380)^5·(e^(c2/(560 nm·4000 K)) - 1)/(e^(c2/(380 nm·4000 K)) - 1) = 0.331 at 380 nm.
            Assert.Equal(81, lamp.SpectrumData.Length);
            Assert.Equal(0.3311, lamp.SpectrumData[0], 3);
            // With 81 samples in 5 nm steps from 380 nm, index 36 is 560 nm, where the spectrum is
            // scaled to exactly 1.
            Assert.Equal(1.0, lamp.SpectrumData[36], 12);
        }

        [Fact]
        public void DirectRatios_AreTakenFromTheFile_OrCalculatedByLiTG()
        {
            var calculated = CreateFromFile("panel.ldt").DataItems[0].LightEmittingObjs[0].PhotometricObject.DirectRatios;
            var data = PhotometryLoader.DefaultInstance.CreatePhotometryData(UldData.File("panel.ldt"));
            var fluxes = PhotometrySuite.Analytics.Module.CreateLiTGCalculator().GetDirectLuminousFluxes(data).ValuesForWorkplane;

            // Each LiTG direct flux for the workplane is divided by the normalised flux below the
            // luminaire, which keeps the ratios strictly between 0 and 1.
            Assert.Equal(fluxes.Select(f => f / data.Calculations.IntegratedFluxes.NormalizedBelow), calculated);
            Assert.True(calculated.All(r => r > 0 && r < 1));
            // The downlight file holds its own ten direct ratios, so these are taken as written
            // instead of calculated.
            Assert.Equal(new[] { 0.5, 0.6, 0.7, 0.75, 0.8, 0.82, 0.85, 0.88, 0.9, 0.92 }, CreateFromFile("downlight.ldt").DataItems[0].LightEmittingObjs[0].PhotometricObject.DirectRatios);
        }

        [Fact]
        public void ZeroWidth_IsACircularLuminousArea()
        {
            var leo = CreateFromFile("downlight.ldt").DataItems[0].LightEmittingObjs[0];

            // The downlight's zero luminous-area width makes the shape circular, and its one given
            // dimension, 0.15, fills both X and Y.
            Assert.Equal(LightEmittingPartShape.Circular, leo.Shape2D);
            Assert.Equal((0.15, 0.15), (leo.Size.X, leo.Size.Y));
        }

        [Fact]
        public void Model3D_WithoutEmittingObjectsOrTheirTransformation_SizesTheDataItemOnly()
        {
            // The data item is built with a null argument, and the emitting object is added by
            // hand so the enricher has one to match.
            var dataItem = new UldDataItem(null!);
            var leo = new UldLightEmittingObject(false, dataItem);
            dataItem.LightEmittingObjs.Add(leo);
            var size = new Vector3D(0.6, 0.3, 0.05);

            // The enricher is called first with a null emitting-object list, then with a list
            // holding one object whose transformation is null; neither call throws.
            UldObjectEnricher.DefaultInstance.Enrich(dataItem, new Model3D(null!, null!, new Model3DItem(size, null!)));
            UldObjectEnricher.DefaultInstance.Enrich(dataItem, new Model3D(null!, null!, new Model3DItem(size, new List<ILightEmittingObject> { new Model3DLeo("", null!, false, Shape2D.Circular) })));

            Assert.Equal((0.6, 0.3, 0.05), (dataItem.Size.X, dataItem.Size.Y, dataItem.Size.Z));
            // Without a transformation the object gets no size, yet it still takes the model's
            // circular shape.
            Assert.Equal((0.0, 0.0, LightEmittingPartShape.Circular), (leo.Size.X, leo.Size.Y, leo.Shape2D));
        }

        [Fact]
        public void Ies_IsMarkedAsMadeByTheIesTool()
        {
            Assert.True(ProductConverter.TryGetAsUldProduct(UldCreator.DefaultInstance.CreateFromFile(Path.Combine(AppContext.BaseDirectory, "Data", "Core", "small.ies")), out var product));

            Assert.Equal(UldCreatorFlag.IesUldTool, product.CreatorFlag);
        }

        [Fact]
        public void UldAndSldFiles_LoadAsTheyAre_FromFileAndBytes()
        {
            var uld = CreateFromFile("panel.ldt");
            var uldFile = UldData.TempFile(".uld");
            // The product is saved as a .uld file and also wrapped in an SLD, so both container
            // formats are loaded back.
            uld.SaveFile(uldFile);
            var sld = new SldProduct();
            sld.Products.Add(uld);

            var fromFile = UldCreator.DefaultInstance.CreateFromFile(uldFile);
            var fromBytes = UldCreator.DefaultInstance.CreateFromSafeArray(sld.SaveToArray());
            File.Delete(uldFile);

            // Equal saved bytes show that the loaded product matches the one written.
            Assert.Equal(uld.SaveToArray(), fromFile.SaveToArray());
            // The loaded tree links each object to its parent, as the exporter reads them.
            var loadedDataItem = ((IUldProduct)fromFile).DataItems.Single();
            var loadedLeo = loadedDataItem.LightEmittingObjs.Single();
            Assert.Same(loadedDataItem, loadedLeo.Parent);
            Assert.Same(loadedLeo, loadedLeo.PhotometricObject.UldLightEmittingObject);
            Assert.True(ProductConverter.TryGetAsSldProduct(fromBytes, out var sldProduct));
            // SLD bytes load as an SLD and do not convert to a single ULD product.
            Assert.False(ProductConverter.TryGetAsUldProduct(fromBytes, out _));
            Assert.Equal(uld.SaveToArray(), sldProduct.Products.Single().SaveToArray());
            // TryCreateUldFromBinary accepts ULD bytes; LDT bytes return false and leave the out
            // value null.
            Assert.True(UldCreator.DefaultInstance.TryCreateUldFromBinary(uld.SaveToArray(), out var binary));
            Assert.Equal(uld.ArticleId, binary.ArticleId);
            Assert.False(UldCreator.DefaultInstance.TryCreateUldFromBinary(File.ReadAllBytes(UldData.File("panel.ldt")), out binary));
            Assert.Null(binary);
        }

        [Fact]
        public void Bytes_GiveTheSameProductAsTheFile()
        {
            var fromFile = CreateFromFile("panel.ldt");

            // The equal ArticleId below shows the id follows from the content and is not made new
            // on each call.
            var fromBytes = (IUldProduct)UldCreator.DefaultInstance.CreateFromSafeArray(File.ReadAllBytes(UldData.File("panel.ldt")));

            Assert.Equal(fromFile.ArticleId, fromBytes.ArticleId);
            // With no source path, the photometric object's Url is empty.
            Assert.Equal("", fromBytes.DataItems[0].LightEmittingObjs[0].PhotometricObject.Url);
            // Unrecognised bytes give null, while a missing file throws instead.
            Assert.Null(UldCreator.DefaultInstance.CreateFromSafeArray(new byte[] { 1, 2, 3 }));
            Assert.Throws<FileNotFoundException>(() => UldCreator.DefaultInstance.CreateFromFile(UldData.TempFile(".ldt")));
        }

        [Fact]
        public async Task Url_IsDownloadedAndRead()
        {
            // Binding to port 0 lets the OS pick a free port, which is read and released for the
            // HttpListener prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves the LDT bytes to the first request only. Awaiting this task after the
            // download lets any server error fail the test.
            var serve = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                var body = File.ReadAllBytes(UldData.File("panel.ldt"));
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            });
            var url = $"http://127.0.0.1:{port}/panel.ldt";

            var product = (IUldProduct)UldCreator.DefaultInstance.CreateFromUrl(url);
            await serve;

            Assert.Equal("Panel 600", product.Texts[0].ArticleName);
            // The URL itself is kept as the photometry's source.
            Assert.Equal(url, product.DataItems[0].LightEmittingObjs[0].PhotometricObject.Url);
        }

        [Fact]
        public void TryEnrich_FillsExistingObjects_AndRefusesContainers()
        {
            var creator = UldCreator.DefaultInstance;
            var product = creator.CreateEmptyUld();
            var ldt = File.ReadAllBytes(UldData.File("panel.ldt"));

            // An empty product starts with these two flags combined.
            Assert.Equal(UldCreatorFlag.Ldt2Uld | UldCreatorFlag.EnrichMetadata, product.CreatorFlag);
            // The two TryEnrichProduct calls each add a data item, one from bytes and one from a
            // path, in that order.
            Assert.True(creator.TryEnrichProduct(product, ldt));
            Assert.True(creator.TryEnrichProduct(product, UldData.File("downlight.ldt")));
            Assert.Equal(new[] { "Panel 600", "Downlight 150" }, product.DataItems.Select(d => d.Texts[0].ArticleName));
            var leo = product.DataItems[0].LightEmittingObjs[0];
            // Enriching the panel's object from the downlight file replaces its shape and its
            // source URL.
            Assert.True(creator.TryEnrichLightEmittingObj(leo, UldData.File("downlight.ldt")));
            Assert.Equal((LightEmittingPartShape.Circular, UldData.File("downlight.ldt")), (leo.Shape2D, leo.PhotometricObject.Url));
            // Enriching its photometry from the panel bytes brings the first intensity back to
            // 280.
            Assert.True(creator.TryEnrichPhotometricObj(leo.PhotometricObject, ldt));
            Assert.Equal(280, leo.PhotometricObject.IntensityValues[0]);
            // The second data item, made from the downlight, takes the panel's article number.
            Assert.True(creator.TryEnrichDataItem(product.DataItems[1], UldData.File("panel.ldt")));
            Assert.Equal("P-600", product.DataItems[1].Texts[0].ArticleNo);
            // A saved ULD container is refused as a source for a single object, and a missing path
            // returns false without throwing.
            Assert.False(creator.TryEnrichLightEmittingObj(leo, product.SaveToArray()));
            Assert.False(creator.TryEnrichPhotometricObj(leo.PhotometricObject, UldData.TempFile(".ldt")));
        }
    }
}
