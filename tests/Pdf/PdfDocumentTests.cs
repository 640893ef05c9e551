using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dial.Infrastructure.Logging;
using PdfDocument.Model;
using SkiaSharp;
using PigDocument = UglyToad.PdfPig.PdfDocument;
using Xunit;

namespace Dial.Tests.Pdf
{
    public class PdfDocumentTests
    {
        internal class NoLogger : ILogger
        {
            public void Log(LogLevel level, string? message, Exception? exception)
            {
            }
        }

        internal static string Png(SKColor color)
        {
            using var bitmap = new SKBitmap(4, 3);
            bitmap.Erase(color);
            using SKData data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            return Convert.ToBase64String(data.ToArray(), Base64FormattingOptions.InsertLineBreaks);
        }

        internal static (string Text, int Images) Read(string path)
        {
            using PigDocument pdf = PigDocument.Open(path);
            var page = pdf.GetPage(1);
            return (string.Join(" ", page.GetWords().Select(w => w.Text)), page.GetImages().Count());
        }

        [Fact]
        public void DatasheetHoldsTheTextsAndImages()
        {
            var article = new PdfArticle
            {
                Name = "Downlight", Number = "DL-100", Description = "Recessed downlight", MountigType = "Recessed",
                IP = "IP44", IK = "IK08", Dimensions = "200x200x50 mm", ArticlePicture = Png(SKColors.Red),
                Ldc = Png(SKColors.Blue), Group1 = "Indoor",
                Equipment = new List<PdfEquipment> { new PdfEquipment { Name = "1x LED", TechnicalInfo = "12W \r\n1200lm" }, new PdfEquipment() }
            };
            var maker = new PdfManufacturerInfo { ManufacturerName = "Lumen Works", ManufacturerMail = "info@example.org", PdfLogo = Png(SKColors.Green) };
            string path = Path.GetTempFileName();

            new PdfDocument.PdfDocument(new NoLogger()).CreatePdfAndSaveToFile(article, maker, path, "DejaVu Sans");

            (string text, int images) = Read(path);
            File.Delete(path);
            foreach (string expected in new[] { "Datasheet", "Downlight", "DL-100", "Recessed", "IP44", "IK08", "200x200x50",
                         "Indoor", "1x LED", "1200lm", "has more equipment", "Lumen Works", "info@example.org",
                         "Light distribution", "subject to change." })
            {
                Assert.Contains(expected, text);
            }

            Assert.Equal(3, images);
        }
    }
}
