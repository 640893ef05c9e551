/*
 * Draws a one-page A4 datasheet and saves it as a PDF. CreatePdfAndSaveToFile first draws the
 * maker's header and the title block. It then uses the y that DrawTitle returns as the top of two
 * columns: the left holds the picture and the equipment list, the right the properties and the
 * light distribution image. Each Draw method takes a y position in points, measured from the top,
 * and advances it by fixed line heights. DrawImage logs a bad image instead of throwing, so the
 * file is still saved, with an empty box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dial.Infrastructure.Logging;
using Dial.PlugInComponents.Translations;
using PdfDocument.Model;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace PdfDocument
{
    /// <summary>
    /// Lays out the one-page datasheet of an article under the maker's header and writes it as a
    /// PDF file through PDFsharp.
    /// </summary>
    public class PdfDocument
    {
        /// <summary>
        /// Coordinates are points from the top-left corner; A4 is about 595 points wide, so the
        /// left column spans 40 to 290, the right column 315 to 565, leaving about 30 points at the
        /// right edge.
        /// </summary>
        private const double Margin = 40;
        private const double ColumnWidth = 250;
        private const double RightColumn = Margin + ColumnWidth + 25;
        private readonly ILogger _logger;

        /// <summary>
        /// GlobalFontSettings.FontResolver is process-wide, and ??= keeps a resolver that the host
        /// set before this type was first used.
        /// </summary>
        static PdfDocument()
        {
            // PDFsharp's Core build finds no fonts of its own on machines without Windows fonts.
            GlobalFontSettings.FontResolver ??= new MachineFontResolver();
        }

        /// <summary>
        /// The logger only receives the image errors caught in DrawImage.
        /// </summary>
        public PdfDocument(ILogger logger)
        {
            _logger = logger;
        }

        public void CreatePdfAndSaveToFile(PdfArticle article, PdfManufacturerInfo manufacturerInfo, string filePath, string fontName)
        {
            using var document = new PdfSharp.Pdf.PdfDocument();
            PdfPage page = document.AddPage();
            page.Size = PdfSharp.PageSize.A4;
            // The graphics block ends before Save, so drawing on the page is finished when the
            // document is written.
            using (XGraphics gfx = XGraphics.FromPdfPage(page))
            {
                // All text uses one family; only size and style vary, and the resolver falls back
                // to a default font when the family is missing.
                var text = new XFont(fontName, 9);
                var bold = new XFont(fontName, 9, XFontStyleEx.Bold);
                DrawHeader(gfx, manufacturerInfo, fontName, text);
                // With no groups, DrawTitle returns 135 + 20 + 14 + 6 + 52 + 6 = 233.
                double y = DrawTitle(gfx, article, fontName, text);

                // The picture box is 190 high; the equipment heading starts at a fixed 205 below
                // y, whatever height the scaled image actually takes.
                DrawImage(gfx, article.ArticlePicture, new XRect(Margin, y, ColumnWidth, 190));
                DrawEquipment(gfx, article.Equipment, y + 205, text, bold);

                // The right column keeps its own cursor: four properties add 4 × 14 = 56, then the
                // caption goes 20 lower and a square image box 30 lower.
                double right = y;
                right = DrawProperty(gfx, Translations.MountingType, article.MountingType, right, text, bold);
                right = DrawProperty(gfx, Translations.Ip, article.IP, right, text, bold);
                right = DrawProperty(gfx, Translations.Ik, article.IK, right, text, bold);
                right = DrawProperty(gfx, Translations.Dimensions, article.Dimensions, right, text, bold);
                gfx.DrawString(Translations.LightDistribution, bold, XBrushes.Black, RightColumn, right + 20);
                DrawImage(gfx, article.Ldc, new XRect(RightColumn, right + 30, ColumnWidth, ColumnWidth));

                double bottom = page.Height.Point - Margin;
                // DrawString places text on its baseline, so the rule sits 12 points above the
                // footer text.
                gfx.DrawLine(XPens.Gray, Margin, bottom - 12, page.Width.Point - Margin, bottom - 12);
                gfx.DrawString(Translations.TechnicalAndDesignSpecificationsSubjectToChange, new XFont(fontName, 7),
                    XBrushes.Gray, Margin, bottom);
            }

            document.Save(filePath);
        }

        private void DrawHeader(XGraphics gfx, PdfManufacturerInfo info, string fontName, XFont text)
        {
            gfx.DrawString(info.ManufacturerName ?? string.Empty, new XFont(fontName, 12, XFontStyleEx.Bold),
                XBrushes.Black, Margin, Margin + 10);
            // Up to four lines at 11 points each put the last baseline at 97, above the rule at
            // Margin + 70 = 110.
            double y = Margin + 24;
            // Null or empty lines are skipped without leaving a gap.
            foreach (string line in new[] { info.ManufacturerAddress, info.ManufacturerMail, info.ManufacturerPhone, info.ManufacturerUrl })
            {
                if (!string.IsNullOrEmpty(line))
                {
                    gfx.DrawString(line, text, XBrushes.Black, Margin, y);
                    y += 11;
                }
            }

            // The logo is fitted into a 250 × 50 box in the right column, beside the address
            // lines.
            DrawImage(gfx, info.PdfLogo, new XRect(RightColumn, Margin, ColumnWidth, 50));
            gfx.DrawLine(XPens.Gray, Margin, Margin + 70, RightColumn + ColumnWidth, Margin + 70);
        }

        /// <summary>
        /// Title, name, number, description and the groups; returns where the two columns begin.
        /// </summary>
        private static double DrawTitle(XGraphics gfx, PdfArticle article, string fontName, XFont text)
        {
            // The title baseline lies 25 points below the header rule.
            double y = Margin + 95;
            gfx.DrawString(Translations.DataSheet, new XFont(fontName, 16, XFontStyleEx.Bold), XBrushes.Black, Margin, y);
            y += 20;
            gfx.DrawString(article.Name ?? string.Empty, new XFont(fontName, 13, XFontStyleEx.Bold), XBrushes.Black, Margin, y);
            y += 14;
            gfx.DrawString(article.Number ?? string.Empty, text, XBrushes.Black, Margin, y);
            y += 6;
            // The description wraps within a box 525 points wide (315 + 250 − 40) and 46 high; y
            // then moves 52 however long the text is.
            new XTextFormatter(gfx).DrawString(article.Description ?? string.Empty, text, XBrushes.Black,
                new XRect(Margin, y, RightColumn + ColumnWidth - Margin, 46));
            y += 52;
            foreach (string group in new[] { article.Group1, article.Group2 })
            {
                if (!string.IsNullOrEmpty(group))
                {
                    gfx.DrawString(group, text, XBrushes.Black, Margin, y);
                    y += 11;
                }
            }

            // The 6 extra points separate the title block from the columns.
            return y + 6;
        }

        private static double DrawProperty(XGraphics gfx, string caption, string value, double y, XFont text, XFont bold)
        {
            // The value starts 100 points right of its caption; the +10 puts both baselines inside
            // the 14-point row.
            gfx.DrawString(caption, bold, XBrushes.Black, RightColumn, y + 10);
            gfx.DrawString(value ?? string.Empty, text, XBrushes.Black, RightColumn + 100, y + 10);
            return y + 14;
        }

        /// <summary>
        /// One block a line; a line without a name is the marker for more equipment.
        /// </summary>
        private static void DrawEquipment(XGraphics gfx, List<PdfEquipment> equipment, double y, XFont text, XFont bold)
        {
            gfx.DrawString(Translations.Equipment, bold, XBrushes.Black, Margin, y);
            y += 14;
            // A null list draws only the heading.
            foreach (PdfEquipment line in equipment ?? new List<PdfEquipment>())
            {
                // Only a null name is the marker; an empty name still takes the normal path.
                if (line.Name == null)
                {
                    gfx.DrawString(Translations.LuminaireHasMoreEquipment, text, XBrushes.Black, Margin, y);
                    y += 11;
                    continue;
                }

                gfx.DrawString(line.Name, bold, XBrushes.Black, Margin, y);
                y += 11;
                // Trimming also removes a '\r' left by CRLF line ends; blank lines are skipped and
                // the rest are indented by 10.
                foreach (string info in (line.TechnicalInfo ?? string.Empty).Split('\n'))
                {
                    if (info.Trim().Length > 0)
                    {
                        gfx.DrawString(info.Trim(), text, XBrushes.Black, Margin + 10, y);
                        y += 11;
                    }
                }

                // Adds a 3-point gap after each named block.
                y += 3;
            }
        }

        /// <summary>
        /// Draws a base64 image at the top of the box, centred, keeping its aspect ratio; a missing
        /// image leaves the box empty.
        /// </summary>
        private void DrawImage(XGraphics gfx, string base64, XRect box)
        {
            // A null or empty image is skipped without logging.
            if (string.IsNullOrEmpty(base64))
            {
                return;
            }

            try
            {
                using var stream = new MemoryStream(Convert.FromBase64String(base64));
                using XImage image = XImage.FromStream(stream);
                // Example: a 500 × 250 image in a 250 × 190 box gives min(0.5, 0.76) = 0.5, so it
                // is drawn 250 × 125 at the box's top, centred horizontally.
                double scale = Math.Min(box.Width / image.PointWidth, box.Height / image.PointHeight);
                double width = image.PointWidth * scale;
                double height = image.PointHeight * scale;
                gfx.DrawImage(image, box.X + (box.Width - width) / 2, box.Y, width, height);
            }
            catch (Exception ex)
            {
                // Bad base64 (FormatException) and unreadable images end up here; the rest of the
                // page is still drawn.
                _logger.Error(ex, "Can't draw an image of the datasheet.");
            }
        }
    }
}
