/*
 * Turns an article's picture file and photometry file into base64 strings for the PDF model. The
 * picture bytes are encoded directly. The photometry file is parsed, drawn as a polar LDC chart
 * and saved as PNG bytes before encoding. Errors while building the chart are logged and produce a
 * null result instead of an exception.
 */
using System;
using System.IO;
using Dial.PhotometrySuite.Charts.DataInterface;
using static Dial.PhotometrySuite.Charts.Module;
using Dial.PhotometrySuite.Charts.Public;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using static Dial.PhotometrySuite.Import.Module;
using SkiaSharp;
using Structure;
using Dial.Infrastructure.Logging;
using File = Structure.File;

namespace PdfDocument.StructureArticle
{
    internal class PictureRepository
    {
        private readonly ILogger _logger;

        public PictureRepository(ILogger logger)
        {
            _logger = logger;
        }

        public string GetImageAsBase64String(File file)
        {
            // An article without a picture gets none, as a missing chart gets no LDC.
            return file == null ? null : Convert.ToBase64String(file.BinaryContent, Base64FormattingOptions.InsertLineBreaks);
        }

        public string GetLdcAsBase64String(File file)
        {
            // A null chart from GetPolarLdc passes through as null, so the PDF gets no LDC image.
            byte[] polarLdc = GetPolarLdc(file);
            if (polarLdc == null)
            {
                return null;
            }

            // InsertLineBreaks breaks the base64 text every 76 characters.
            return Convert.ToBase64String(polarLdc, Base64FormattingOptions.InsertLineBreaks);
        }

        public byte[] GetPolarLdc(File file)
        {
            try
            {
                IPolarLdcChart polarLdcChart;
                using (MemoryStream ms = new MemoryStream(file.BinaryContent))
                {
                    var photometryParser = CreatePhotometryParser(LorReturnMode.ReturnLor100Or80);
                    IPolarLdcSettings settings = ChartSettings.CreateForPolarLdc();
                    // The chart is drawn on a 3000 by 3000 canvas without a frame.
                    settings.Dimensions = new CanvasSize(3000, 3000);
                    settings.DrawFrame = false;
                    // Don't remove this property, otherwise the pdfs using the selected chart will not be 'consistent'.
                    settings.DoAutoscaleFontSizeAndLineThickness = true;
                    polarLdcChart = Charts.CreatePolarLdcChart(photometryParser.Parse(ms, false), settings);
                }
                // The PNG bitmap is disposed once its bytes have been saved.
                using (SKBitmap bitmap = (SKBitmap)polarLdcChart.Create(GfxFormat.Png))
                {
                    return GfxFactory.SaveToByteArray(bitmap);
                }
            }
            catch (OverflowException ex)
            {
                // An OverflowException is logged as an invalid photometry file. Any other failure,
                // including a null file whose content is read inside the try, is logged as it is.
                // Both paths return null.
                _logger.Error(ex, $"File {file.FileName} is not a valid photometry file.");
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }

            return null;
        }
    }
}
