using System;
using System.Collections.Generic;
using System.IO;
using Dial.FilepathGenerator.GenerationPattern;
using Dial.FilepathGenerator.GenerationPattern.Enums;
using Dial.PhotometryExport;
using Dial.PhotometryExport.Export;
using Dial.PhotometryExport.PhotometrySuiteWrapping;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Import.Public;
using Xunit;

namespace Dial.Tests.Export
{
    public class PhotometryExportTests
    {
        private static IPhotometryData Parse(string path) =>
            PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Automatic).Parse(path, default(Validate), false);

        [Fact]
        public void FilenamePattern_JoinsTheFragmentsAndReplacesWhatAFileNameCantHold()
        {
            var pattern = new FilenamePattern { Separator = SeparatorOptions.Underscore };
            pattern.PatternOptions.Add(new PatternFragment(DynamicPatternOptions.LuminaireName));
            pattern.PatternOptions.Add(new PatternFragment(DynamicPatternOptions.LuminaireId));

            var name = pattern.GenerateFilename(new Dictionary<DynamicPatternOptions, string>
            {
                [DynamicPatternOptions.LuminaireId] = "12",
                [DynamicPatternOptions.LuminaireName] = "Downlight 1/2: \"wide\""
            });

            Assert.Equal("Downlight 1_2_ _wide__12", name);
        }

        [Theory]
        [InlineData(0.0)]
        [InlineData(90.0)]
        public void ExportFiles_WritesLdtAndIesThatReadBackTurned(double angle)
        {
            var source = Path.Combine(AppContext.BaseDirectory, "Data", "Core", "c0c180.ldt");
            var folder = Directory.CreateTempSubdirectory().FullName;
            var model = new PhotometryFileModel
            {
                Content = File.ReadAllBytes(source),
                FilePath = Path.Combine(folder, "Wallwasher_1"),
                FileTypes = new List<PhotometryFileType> { PhotometryFileType.Eulumdat, PhotometryFileType.Ies },
                RotationAngle = angle
            };

            new PhotometryExporter(new PhotometrySuiteWrapper()).ExportFiles(new List<PhotometryFileModel> { model });

            var original = Parse(source);
            foreach (var written in new[] { "Wallwasher_1.ldt", "Wallwasher_1.ies" })
            {
                var back = Parse(Path.Combine(folder, written));
                foreach (var c in original.CAngles)
                {
                    foreach (var g in original.GAngles)
                    {
                        Assert.Equal(original.Calculations.GetIntensity(InterpolationType.Linear, c, g, true),
                                     back.Calculations.GetIntensity(InterpolationType.Linear, c + angle, g, true), 6);
                    }
                }
            }
            Directory.Delete(folder, true);
        }
    }
}
