/*
 * Tests for the photometry parser, the LDT and IES exporters, the file type detector and the
 * calculations. The inputs are small LDT and IES files under Data/Core, or text edited in memory.
 * Round-trip tests export with one exporter, parse the text again and compare through
 * AssertSameDistribution, so each exporter is checked together with the parser. Intensities are
 * laid out plane by plane, with every G angle of one C plane listed before the next plane.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Export.Public;
using Dial.PhotometrySuite.Import;
using Dial.PhotometrySuite.Import.Public;
using Xunit;

namespace Dial.Tests.Core
{
    public class PhotometryTests
    {
        /// <summary>
        /// Resolves names against the Data/Core folder beside the test assembly, so the data files
        /// must be copied to the output directory.
        /// </summary>
        private static string DataFile(string name) => Path.Combine(AppContext.BaseDirectory, "Data", "Core", name);

        private static IPhotometryData Parse(string name) =>
            Module.CreatePhotometryParser(LorReturnMode.ReturnNewData).Parse(DataFile(name), default(Validate), false);

        /// <summary>
        /// Parses from memory instead of a path, in Automatic mode. allowZeroFlux is set on the
        /// parser before parsing, and strict is handed straight to Parse.
        /// </summary>
        private static IPhotometryData ParseText(string text, bool allowZeroFlux = false, bool strict = false)
        {
            var parser = Module.CreatePhotometryParser(LorReturnMode.Automatic);
            parser.AllowLuminousFluxZero(allowZeroFlux);
            return parser.Parse(new MemoryStream(Encoding.UTF8.GetBytes(text)), strict);
        }

        /// <summary>
        /// Compares with exact equality, doubles included. A round trip must give back every angle,
        /// every intensity and the first LEO's total flux unchanged, not just close.
        /// </summary>
        private static void AssertSameDistribution(IPhotometryData expected, IPhotometryData actual)
        {
            Assert.Equal(expected.Symmetry, actual.Symmetry);
            Assert.Equal(expected.CAngles, actual.CAngles);
            Assert.Equal(expected.GAngles, actual.GAngles);
            Assert.Equal(expected.Intensities, actual.Intensities);
            Assert.Equal(expected.ReadModel.Leos[0].TotalFlux, actual.ReadModel.Leos[0].TotalFlux);
        }

        [Fact]
        public void Ldt_IsReadWithItsSymmetryFilledIn()
        {
            var data = Parse("c0c180.ldt");

            Assert.Equal(LdtSymmetry.C0ToC180, data.Symmetry);
            Assert.Equal(LdtGeometry.CQuadrangular, data.Geometry);
            // Four C planes by three G angles give the twelve intensities below, read in groups of
            // three: C0 is 100, 50, 0 and C180 is 100, 150, 0.
            Assert.Equal(new[] { 0.0, 90, 180, 270 }, data.CAngles);
            Assert.Equal(new[] { 0.0, 90, 180 }, data.GAngles);
            // C270 repeats C90.
            Assert.Equal(new[] { 100.0, 50, 0, 100, 100, 0, 100, 150, 0, 100, 100, 0 }, data.Intensities);
            Assert.Equal(2000, data.ReadModel.Leos[0].TotalFlux);
            Assert.Equal((600.0, 300.0, 60.0, 500.0, 250.0, 8.0), (data.LuminaireLength, data.LuminaireWidth, data.LuminaireHeight, data.LeoLength, data.LeoWidth, data.LeoHeightC270));
            Assert.Equal(("Wallwasher", "WW-200", "R-002"), (data.ArticleDescription, data.ArticleNumber, data.ReportNumber));
            Assert.Equal((2, "LED 2x10W", "4000", "90", 24.0), (data.Equipments[0].Count, data.Equipments[0].LampName, data.Equipments[0].CCT, data.Equipments[0].CRI, data.Equipments[0].ConnectedLoad));
            Assert.Equal(1.0, data.LightOutputRatio);
            Assert.Equal(0.92, data.DirectRatios[9]);
        }

        [Theory]
        [InlineData("rotational.ldt")]
        [InlineData("c0c180.ldt")]
        [InlineData("c90c270.ldt")] // C270 to C90 stored
        [InlineData("quadrant.ldt")] // C0 to C90 stored
        public void Ldt_ExportedAndReadBack_IsEqual(string name)
        {
            var data = Parse(name);
            var text = Dial.PhotometrySuite.Export.Module.CreateLdtExport().ExportAsText(data, new UTF8Encoding(false));
            // Strict: the file holds the planes of its symmetry and no more.
            var back = ParseText(text, strict: true);

            AssertSameDistribution(data, back);
            Assert.Equal((data.Manufacturer, data.ArticleDescription, data.Filename, data.Operator), (back.Manufacturer, back.ArticleDescription, back.Filename, back.Operator));
            Assert.Equal((data.LuminaireLength, data.LeoWidth, data.LeoHeightC0), (back.LuminaireLength, back.LeoWidth, back.LeoHeightC0));
            Assert.Equal(data.DirectRatios, back.DirectRatios);
        }

        [Theory]
        [InlineData("1 1000 1 3")]
        [InlineData("1 -1 1 3")] // absolute photometry
        public void Ies_IsReadAndExportedBackEqual(string lampFields)
        {
            // small.ies holds the lamp fields "1 1000 1 3". The second case swaps them for "1 -1 1
            // 3", and both variants must still give a total flux of 1000.
            var data = ParseText(File.ReadAllText(DataFile("small.ies")).Replace("1 1000 1 3", lampFields));

            Assert.Equal(LdtSymmetry.HorizontalPlanes, data.Symmetry);
            Assert.Equal(new[] { 0.0, 90, 180, 270 }, data.CAngles);
            // These are four planes over the G angles 0, 45 and 90, given plane by plane. C270
            // equals C90 here.
            Assert.Equal(new[] { 100.0, 80, 0, 100, 90, 10, 100, 100, 20, 100, 90, 10 }, data.Intensities);
            Assert.Equal((1000.0, 600.0, 300.0), (data.ReadModel.Leos[0].TotalFlux, data.LeoLength, data.LeoWidth));
            Assert.Equal(("Test Maker", "Panel", "PN-300", "T-003"), (data.Manufacturer, data.ReadModel.ProductName, data.ReadModel.ProductNumber, data.ReadModel.Metadata.ReportNumber));

            var text = Dial.PhotometrySuite.Export.Module.CreateIesExport().ExportAsText(data, new UTF8Encoding(false));
            var back = ParseText(text);

            AssertSameDistribution(data, back);
            Assert.Equal((data.LeoLength, data.LeoWidth), (back.LeoLength, back.LeoWidth));
            Assert.Equal(data.ReadModel.ProductName, back.ReadModel.ProductName);

            // The IES data is also written as LDT. With the last argument true, GetIntensity
            // scales by total flux over 1000, so at 1000 lm the C90, G45 value of 90 comes back as
            // 90.
            var ldtBack = ParseText(Dial.PhotometrySuite.Export.Module.CreateLdtExport().ExportAsText(data, new UTF8Encoding(false)));
            Assert.Equal(90, ldtBack.Calculations.GetIntensity(InterpolationType.Linear, 90, 45, true), 9);
        }

        [Fact]
        public void IesExport_WritesTheNadirMeanAndLeavesTheDataAsItWas()
        {
            // Setting the first plane's G0 value to 70 makes the nadir values 70, 100, 100, 100,
            // whose mean is 92.5. The read-back file must show that mean as its first intensity.
            var data = ParseText(File.ReadAllText(DataFile("small.ies")).Replace("\n100 80 0", "\n70 80 0"));
            // Cloned so that any change the export makes to data's own array would show in the
            // comparison.
            var intensities = (double[])data.Intensities.Clone();

            var back = ParseText(Dial.PhotometrySuite.Export.Module.CreateIesExport().ExportAsText(data, new UTF8Encoding(false)));

            Assert.Equal(intensities, data.Intensities);
            Assert.Equal(92.5, back.Intensities[0]);
        }

        [Fact]
        public void IesStreetExport_WritesTheRotatedPlanesOnly()
        {
            var data = Parse("small.ies");
            var text = Dial.PhotometrySuite.Export.Module.CreateIesExport(ReferenceSystem.Street).ExportAsText(data, new UTF8Encoding(false));
            var lines = text.Split('\n');
            // The G angles line "0 45 90" anchors the search. The C angles follow on the next
            // line, and after them comes one line per plane: C0 is two lines below and the added
            // C360 six lines below.
            var gAnglesLine = Array.FindIndex(lines, l => l.Trim() == "0 45 90");

            // Turned by 90°, C0 shows what C270 showed; the added C360 repeats C0.
            Assert.Equal("0 90 180 270 360", lines[gAnglesLine + 1].Trim());
            Assert.Equal("100.000 90.000 10.000", lines[gAnglesLine + 2].Trim());
            Assert.Equal(lines[gAnglesLine + 2], lines[gAnglesLine + 6]);
            // Rotating by 90° maps old C180 to new C270, just as old C270 went to new C0, so both
            // sides read the same G45 value.
            Assert.Equal(data.Calculations.GetIntensity(InterpolationType.Linear, 180, 45), ParseText(text, strict: true).Calculations.GetIntensity(InterpolationType.Linear, 270, 45), 9);
        }

        [Theory]
        [InlineData("a.LDT", PhotometryFileType.Eulumdat)]
        [InlineData("b.ies", PhotometryFileType.Ies)]
        [InlineData("c.txt", PhotometryFileType.Unknown)]
        public void Detector_ByExtension(string path, PhotometryFileType expected)
        {
            // The upper-case "a.LDT" shows that the extension match ignores case.
            Assert.Equal(expected, Module.CreateFileTypeDetector().GetPhotometryTypeByExtension(path));
        }

        [Theory]
        [InlineData("c0c180.ldt", PhotometryFileType.Eulumdat)]
        [InlineData("small.ies", PhotometryFileType.Ies)]
        [InlineData(null, PhotometryFileType.Unknown)]
        public void Detector_ByContent_KeepsThePosition(string? name, PhotometryFileType expected)
        {
            // A null name stands for plain text with no photometry, which must come back Unknown.
            // In every case the detector has to leave the stream at position 0.
            using var stream = new MemoryStream(name is null ? Encoding.ASCII.GetBytes("no\nphotometry\nhere") : File.ReadAllBytes(DataFile(name)));

            Assert.Equal(expected, Module.CreateFileTypeDetector().GetPhotometryTypeByContent(stream));
            Assert.Equal(0, stream.Position);
        }

        [Theory]
        [InlineData("\n1000\r\n", "\n0\r\n", false, false, true)] // zero flux
        [InlineData("\n1000\r\n", "\n0\r\n", true, false, false)] // zero flux allowed
        [InlineData("\n12.5\r\n", "\nabc\r\n", true, false, false)] // no number
        [InlineData("\n0\r\n", "\n0\r\n", true, true, false)] // no change, strict
        public void Parse_RefusesBrokenFiles(string find, string replace, bool allowZeroFlux, bool appendValue, bool zeroFluxInner)
        {
            var text = File.ReadAllText(DataFile("rotational.ldt"));
            // The cases are: flux 1000 set to 0 without allowZeroFlux, the same with it allowed,
            // the value 12.5 made non-numeric, and an unchanged file with an extra value 5
            // appended and read strictly.
            var changed = text.Replace(find, replace) + (appendValue ? "5\r\n" : string.Empty);

            if (find == "\n1000\r\n" && allowZeroFlux)
            {
                Assert.Equal(0, ParseText(changed, allowZeroFlux).ReadModel.Leos[0].TotalFlux);
                return;
            }

            // Only the allowed zero-flux case parses, returning flux 0 above. Every other case
            // throws ParserException, and only the refused zero flux carries
            // LuminaireFluxIsZeroException inside.
            var exception = Assert.Throws<ParserException>(() => ParseText(changed, allowZeroFlux, strict: appendValue));
            Assert.Equal(zeroFluxInner, exception.InnerException is LuminaireFluxIsZeroException);
        }

        [Theory]
        [InlineData(45, 45, 87.5)] // between C0 (75) and C90 (100)
        [InlineData(315, 45, 87.5)] // C270 mirrors C90
        [InlineData(0, 270, 150)] // G 270 in C0 is G 90 in C180
        public void Calculations_InterpolateIntensities(double c, double g, double expected)
        {
            // In c0c180.ldt, C0 holds 100, 50, 0 and C90 holds 100, 100, 0 at G 0, 90, 180. At G45
            // these give 75 and 100.
            Assert.Equal(expected, Parse("c0c180.ldt").Calculations.GetIntensity(InterpolationType.Linear, c, g), 9);
        }

        [Fact]
        public void Calculations_MaximumFluxesAndRatios()
        {
            var data = Parse("c0c180.ldt");
            var calculations = data.Calculations;
            var fluxes = calculations.IntegratedFluxes;

            Assert.Equal(150, calculations.GetMaxIntensity());
            Assert.Equal(new CgDirection(180, 90), calculations.GetCgOfMaxIntensity());
            // With true the intensity is scaled by total flux over 1000: 150 cd/klm times 2000 lm
            // over 1000 gives 300.
            Assert.Equal(300, calculations.GetIntensity(InterpolationType.Linear, 180, 90, true), 9);
            // Per plane, intensity linear in G integrated against sin G; planes weighted 90° each.
            Assert.Equal(200 * Math.PI, fluxes.NormalizedBelow, 9);
            Assert.Equal(400, fluxes.NormalizedAbove, 9);
            // Sum is twice the below and above halves. The light output ratio matches Sum over the
            // 2000 lm flux: 2 (200π + 400) / 2000 = (200π + 400) / 1000.
            Assert.Equal(2 * (200 * Math.PI + 400), fluxes.Sum, 9);
            Assert.Equal(LdcType.BothHalfSpaces, fluxes.LdcType);
            Assert.Equal(200 * Math.PI / (200 * Math.PI + 400), data.DownwardFluxFraction, 9);
            Assert.Equal((200 * Math.PI + 400) / 1000, calculations.GetLightOutputRatio(), 9);
        }
    }
}
