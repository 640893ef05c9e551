using System;
using System.IO;
using System.Linq;
using System.Text;
using M3DToolBox.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.LampData;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Photometry;
using UnifiedLuminaireDataTools.Impl.Sld;
using Xunit;

namespace Dial.Tests.Uld
{
    public class UldFileTests
    {
        /// <summary>A luminaire with one data item, a normal and an emergency leo.</summary>
        private static UldProduct CreateProduct(int articleId)
        {
            var product = new UldProduct { ArticleId = articleId, Manufacturer = "Test Maker", CreatorFlag = UldCreatorFlag.Ldt2Uld | UldCreatorFlag.EnrichMetadata };
            product.Texts[0].ArticleName = "Panel";
            product.DefaultMountingParams[UldMountingTypes.PendantMounting].DefaultDistance = 0.5;
            var dataItem = new UldDataItem(product) { Shape = Shape3dCodes.Plate, Size = new Vector3D(0.3, 0.6, 0.06) };
            var leo = new UldLightEmittingObject(false, dataItem) { Name = "main", Shape2D = LightEmittingPartShape.Rectangle, Size = new Vector3D(0.25, 0.5, 0) };
            var lamp = new UldLampData(leo) { NoLamps = 2, TotalFlux = 2000.5, ColorTemperature = 3000, SpectrumData = new[] { 0.1, 1.0 / 3 } };
            lamp.Texts[0].Name = "LED";
            leo.LampDatas.Add(lamp);
            leo.PhotometricObject = new UldPhotometricObject
            {
                Symmetry = LdtSymmetry.C0ToC180, CAngles = new[] { 0.0, 90, 180, 270 }, GAngles = new[] { 0.0, 90, 180 },
                IntensityValues = new[] { 100.0, 50, 0, 100, 100, 0, 100, 150, 0, 100, 100, 0 }, Url = "panel.ldt"
            };
            dataItem.LightEmittingObjs.Add(leo);
            dataItem.EmergencyLightEmittingObjs.Add(new UldLightEmittingObject(true, dataItem) { Name = "emergency" });
            product.DataItems.Add(dataItem);
            product.Checksum = product.CalculateChecksum();
            return product;
        }

        [Fact]
        public void Uld_SavedAndLoaded_IsTheSameTree()
        {
            var product = CreateProduct(42);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".uld");
            product.SaveFile(file);

            var loaded = new UldProduct();
            Assert.True(loaded.IsFileReadable(file));
            loaded.LoadFile(file);
            File.Delete(file);

            Assert.Equal(product.SaveToArray(), loaded.SaveToArray());
            Assert.Equal(product.Checksum, loaded.CalculateChecksum());
            var dataItem = loaded.DataItems.Single();
            var leo = dataItem.LightEmittingObjs.Single();
            Assert.Same(dataItem, leo.Parent);
            Assert.Same(leo, leo.PhotometricObject.UldLightEmittingObject);
            Assert.Equal(UldCreatorFlag.Ldt2Uld | UldCreatorFlag.EnrichMetadata, loaded.CreatorFlag);
            Assert.Equal(new[] { 0.1, 1.0 / 3 }, leo.LampDatas[0].SpectrumData);
            Assert.Equal(0.5, loaded.DefaultMountingParams[UldMountingTypes.PendantMounting].DefaultDistance);
        }

        [Fact]
        public void Sld_SavedAndLoaded_KeepsProductsAttributesAndOperations()
        {
            var sld = new SldProduct { Attributes = { ["Manufacturer"] = "TEST MAKER" } };
            sld.Products.Add(CreateProduct(1));
            sld.Products.Add(CreateProduct(2));
            new SldOperation(sld) { ArticleId = 2, OperationType = SldOperationType.Remove };

            var loaded = new SldProduct();
            loaded.LoadFile(sld.SaveToArray());

            Assert.Equal(sld.SaveToArray(), loaded.SaveToArray());
            Assert.Equal(new[] { 1, 2 }, loaded.Products.Select(p => p.ArticleId));
            Assert.Equal("TEST MAKER", loaded.Attributes["Manufacturer"]);
            Assert.Equal("4.13.0.2", loaded.Version.ToString());
            var operation = loaded.Operations.Single();
            Assert.Equal((2, SldOperationType.Remove), (operation.ArticleId, operation.OperationType));
            Assert.Same(loaded, operation.Parent);
        }

        [Fact]
        public void Probe_TellsUldFromSldAndOtherData()
        {
            var uld = CreateProduct(1).SaveToArray();
            var sld = new SldProduct().SaveToArray();
            var ldt = Encoding.UTF8.GetBytes("Test Maker\n3\n2\n4\n90\n3\n90\n");

            Assert.Equal((true, false, false), (new UldProduct().IsFileReadable(uld), new UldProduct().IsFileReadable(sld), new UldProduct().IsFileReadable(ldt)));
            Assert.Equal((true, false), (new SldProduct().IsFileReadable(sld), new SldProduct().IsFileReadable(uld)));
            Assert.False(new UldProduct().IsFileReadable(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".uld")));
            Assert.Throws<InvalidDataException>(() => new UldProduct().LoadFile(sld));
        }
    }
}
