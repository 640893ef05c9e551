/*
 * Round-trips a panel's photometry through the exporter and draws its polar diagram. The LDT test
 * parses the source file and the exported file with the same loader, then compares geometry,
 * angles, intensities, texts and lamp data field by field. Only the light output ratio and the
 * direct ratios differ in origin, as calculated values rounded the way the file stores them. The
 * diagram test checks PNG and SVG output and two kinds of rejected input.
 */
using System;
using System.Linq;
using System.Text;
using Dial.PhotometrySuite.Gfx.Factory;
using LuminaireDataTools.Impl;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using Xunit;

namespace Dial.Tests.Uld
{
    public class ExporterTests
    {
        private static IUldProduct Panel() => (IUldProduct)UldCreator.DefaultInstance.CreateFromFile(UldData.File("panel.ldt"));

        [Fact]
        public void LdtExport_EqualsTheSource()
        {
            var source = PhotometryLoader.DefaultInstance.CreatePhotometryData(UldData.File("panel.ldt"));
            // The object is read from the ULD built out of the same file, so any difference below
            // comes from the export rather than the source.
            var photometricObject = Panel().DataItems[0].LightEmittingObjs[0].PhotometricObject;

            // The exported LDT is parsed again instead of compared as text, so formatting
            // differences do not fail the test.
            var exported = PhotometryLoader.DefaultInstance.CreatePhotometryData(Exporter.DefaultInstance.CreateLdtFile(photometricObject));

            Assert.Equal(source.Symmetry, exported.Symmetry);
            Assert.Equal(source.CAngles, exported.CAngles);
            Assert.Equal(source.GAngles, exported.GAngles);
            Assert.Equal(source.Intensities, exported.Intensities);
            Assert.Equal((source.Manufacturer, source.ArticleDescription, source.ArticleNumber, source.ReportNumber), (exported.Manufacturer, exported.ArticleDescription, exported.ArticleNumber, exported.ReportNumber));
            // The light output ratio is the distribution's, as the file holds it to two decimals.
            Assert.Equal(Math.Round(source.Calculations.GetLightOutputRatio() * 100, 2), exported.LightOutputRatio * 100, 9);
            Assert.Equal((source.LuminaireLength, source.LuminaireWidth, source.LuminaireHeight, source.LeoLength, source.LeoWidth), (exported.LuminaireLength, exported.LuminaireWidth, exported.LuminaireHeight, exported.LeoLength, exported.LeoWidth));
            // Single also asserts that each side has exactly one lamp set.
            var (lamp, exportedLamp) = (source.Equipments.Single(), exported.Equipments.Single());
            Assert.Equal((lamp.Count, lamp.LampName, lamp.LuminousFlux, lamp.CCT, lamp.CRI, lamp.ConnectedLoad), (exportedLamp.Count, exportedLamp.LampName, exportedLamp.LuminousFlux, exportedLamp.CCT, exportedLamp.CRI, exportedLamp.ConnectedLoad));
            // The file has no direct ratios; the export carries those the LiTG method gave.
            Assert.Equal(photometricObject.DirectRatios.Select(r => Math.Round(r, 2)), exported.DirectRatios);
        }

        [Fact]
        public void PolarDiagram_IsDrawnAsPngOrSvg()
        {
            var leo = Panel().DataItems[0].LightEmittingObjs[0];

            // The 120 sets both width and height in pixels, as the header check below shows. The
            // PNG call passes the emitting object, the SVG call its photometry.
            var png = Exporter.DefaultInstance.CreatePolarDiagram(leo, 120, GfxFormat.PNG);
            var svg = Encoding.UTF8.GetString(Exporter.DefaultInstance.CreatePolarDiagram(leo.PhotometricObject, 120, GfxFormat.SVG));

            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
            // The PNG header holds width and height big-endian at bytes 16 to 23.
            Assert.Equal(new byte[] { 0, 0, 0, 120, 0, 0, 0, 120 }, png.Skip(16).Take(8));
            Assert.Contains("<svg", svg);
            Assert.Contains("<polygon", svg);
            // Dynamic is no concrete output format and is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => Exporter.DefaultInstance.CreatePolarDiagram(leo, 120, GfxFormat.Dynamic));
            // A newly built object with a null second argument is rejected with ArgumentException
            // instead of being drawn.
            Assert.Throws<ArgumentException>(() => Exporter.DefaultInstance.CreatePolarDiagram(new UldLightEmittingObject(false, null!), 120, GfxFormat.PNG));
        }
    }
}
