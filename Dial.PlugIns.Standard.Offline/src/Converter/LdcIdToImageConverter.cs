/*
 * Turns a numeric file key bound from the UI into a small polar light-distribution chart image.
 * Convert loads the file's bytes through the shared database access and parses them as photometry.
 * It then renders a square chart with legends, labels, angles and frame switched off, and decodes
 * the rendered bitmap into a WPF ImageSource; a failure in those steps yields null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Import.Public;
using static Dial.PhotometrySuite.Charts.Module;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Import;
using SkiaSharp;
using Dial.PhotometrySuite.Charts.Public;
using System.Windows.Media;

namespace Dial.PlugIns.Standard.Offline.Converter
{
    public class LdcIdToImageConverter : IValueConverter
    {
        private readonly ImageSourceConverter _converter = new ImageSourceConverter();
        private readonly DatabaseAccess _databaseAccess = DatabaseAccess.GetInstance();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Default edge length in pixels: a converter parameter of "120" gives a 120 x 120
            // canvas, and no parameter gives 200 x 200.
            var size = 200;
            if (parameter != null)
            {
                size = System.Convert.ToInt32(parameter);
            }

            // Both conversions run before the try block, so only failures in loading, parsing or
            // rendering turn into a null image.
            var fileKey = System.Convert.ToInt32(value);
            try
            {
                IPolarLdcChart polarLdcChart;
                using (var memoryStream = new MemoryStream(_databaseAccess.Dba.GetFile(fileKey, true, false).BinaryContent))
                {
                    var importer = Module.CreatePhotometryParser(LorReturnMode.Automatic);
                    var settings = ChartSettings.CreateForPolarLdc();
                    settings.ShowPlanesLegend = false;
                    settings.ShowEfficacy = false;
                    settings.ShowEfficiency = false;
                    settings.ShowAngles = false;
                    settings.ShowIntensities = false;
                    settings.ShowLegend = false;
                    settings.DrawFrame = false;
                    settings.Dimensions = new CanvasSize(size, size);

                    // Parsing has to happen inside the using block, because the memory stream is
                    // disposed when the block ends.
                    polarLdcChart = Charts.CreatePolarLdcChart(importer.Parse(memoryStream, false), settings);
                }

                using (var bitmap = (SKBitmap)polarLdcChart.Create(GfxFormat.Dynamic))
                {
                    // The bitmap is encoded to bytes and decoded by ImageSourceConverter before
                    // the using block disposes it.
                    return (ImageSource)_converter.ConvertFrom(GfxFactory.SaveToByteArray(bitmap));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
