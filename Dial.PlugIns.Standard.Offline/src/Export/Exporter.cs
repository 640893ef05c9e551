/*
 * Runs the three export actions offered for a catalogue article: photometry files, IES TM-33 XML
 * files and a PDF datasheet. Each action first asks the user for a target through an export
 * dialog, a folder browser or a save-file dialog. It then loads the article's luminaire structure
 * through the shared database access and hands it to a dedicated exporter or PDF creator while a
 * wait cursor is shown. Failures inside each export are logged with their message, and only the
 * datasheet export also tells the user. The datasheet builds its manufacturer details from the
 * localized configuration, with the embedded logo as Base64.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Dial.FilepathGenerator.GenerationPattern;
using Dial.FilepathGenerator.GenerationPattern.Enums;
using Dial.IESTM33.Parsing;
using Dial.Infrastructure.Logging;
using PdfDocument.StructureArticle;
using Dial.PlugInComponents.Translations;
using Dial.PhotometryExport.Export;
using Dial.PhotometryExport.Gui;
using Dial.PhotometryExport.Import.Structure;
using Dial.PhotometryExport.PhotometrySuiteWrapping;
using Dial.PlugIns.Models;
using Dial.PlugIns.Standard.Offline.Controller;
using Dial.PlugIns.Standard.Offline.DataAccess;
using Ookii.Dialogs.Wpf;
using Dial.PlugIns.Standard.Offline.Properties;
using Dial.PlugIns.Standard.Offline.Resources;
using Article = Dial.PlugInComponents.Model.Article;
using DialStructure = Structure;
using DialPdf = PdfDocument.Model;

namespace Dial.PlugIns.Standard.Offline.Export
{
    public class Exporter
    {
        private readonly DatabaseAccess _databaseAccess;
        private readonly LocalizedConfiguration _config;
        private readonly ILogger _logger;

        public Exporter(DatabaseAccess databaseAccess, LocalizedConfiguration config, LoggingController loggingController)
        {
            _databaseAccess = databaseAccess;
            _config = config;
            _logger = loggingController.Factory.CreateForType<Exporter>();
        }

        public void ExportPhotometry(Article article)
        {
            try
            {
                var photometryExportDialog = new PhotometryExportDialog(false);

                // Only an explicit true result goes on, so a cancelled or closed dialog exports
                // nothing.
                if (photometryExportDialog.ShowDialog() == true)
                {
                    using (new WaitCursor())
                    {
                        // Loads with language id 0 here, while the other exports pass the current
                        // language id.
                        var structureArticle = _databaseAccess.Dba.GetLuminaireUsingFileCache(article.NodeId, 0);
                        var importer = new Importer();
                        // Generated file names join the luminaire name and the luminaire id with
                        // an underscore, in that order.
                        var filenamePattern = new FilenamePattern {Separator = SeparatorOptions.Underscore};
                        filenamePattern.PatternOptions.Add(new PatternFragment(DynamicPatternOptions.LuminaireName));
                        filenamePattern.PatternOptions.Add(new PatternFragment(DynamicPatternOptions.LuminaireId));

                        // Target file types, export folder and rotation angle all come from the
                        // selections made in the dialog.
                        var photometryFileModels = importer.Parse(structureArticle,
                                                                  photometryExportDialog.GetExportFileTypes,
                                                                  filenamePattern,
                                                                  photometryExportDialog.GetExportPath,
                                                                  photometryExportDialog.GetRotationAngle,
                                                                  false,
                                                                  true,
                                                                  0);
                        var exporter = new PhotometryExporter(new PhotometrySuiteWrapper());
                        exporter.ExportFiles(photometryFileModels);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the user gets no notice of a failed photometry
                // export.
                _logger.Error("Can't export photometry. " + ex.Message);
            }            
        }

        public void ExportIesXml(Article article)
        {
            using (new WaitCursor())
            {
                var iesTm33Exporter = new IESTM33Exporter(_databaseAccess.Dba);
                var folderBrowserDialog = new VistaFolderBrowserDialog();
                // The folder browser starts at the last folder used for a successful IES XML
                // export.
                folderBrowserDialog.SelectedPath = Settings.Default.ExportPathIesXmls;
                // Only an explicit false result stops here; because the dialog returns a nullable
                // bool, a null result goes on with the preset path.
                if (folderBrowserDialog.ShowDialog() == false)
                {
                    return;
                }

                try
                {
                    // The cached luminaire is cloned before export, and the as-cast yields null
                    // when the clone is not a structure Article.
                    var structureArticle = _databaseAccess.Dba.GetLuminaireUsingFileCache(article.NodeId, _databaseAccess.LanguageId).Clone() as DialStructure.Article;
                    const string filenamePattern = "<Article_Name> <Article_Number> <Lamp_Name>";
                    iesTm33Exporter.ExportIESTM33s(structureArticle, folderBrowserDialog.SelectedPath, filenamePattern);
                    // The chosen folder is stored only after the export call returns without
                    // throwing.
                    Settings.Default.ExportPathIesXmls = folderBrowserDialog.SelectedPath;
                    Settings.Default.Save();
                }
                catch (Exception ex)
                {
                    _logger.Error("Can't export IES XML. " + ex.Message);
                }
                finally         // important to prevent exceptions caused by file locking/unlocking
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
        }

        public void ExportDatasheet(Article article)
        {
            using (new WaitCursor())
            {
                var filename = GetFileNameFromDialog(article.Name, article.Number, "PDF file (*.pdf)|*.pdf");
                // An empty name is how GetFileNameFromDialog reports a cancelled save dialog.
                if (filename.Equals(string.Empty))
                {
                    return;
                }

                // The manufacturer details and the PDF creator are built outside the try block, so
                // failures there are not caught by this method.
                DialPdf.PdfManufacturerInfo manufacturerInfo = GetManufacturerInfo();
                var pdfCreator = new PdfCreator(_databaseAccess.Dba, manufacturerInfo, _logger);

                try
                {
                    var structureArticle = _databaseAccess.Dba.GetLuminaireUsingFileCache(article.NodeId, _databaseAccess.LanguageId).Clone() as DialStructure.Article;
                    pdfCreator.CreatePdf(structureArticle, _databaseAccess.LanguageId, filename);
                    // Opens the finished PDF through the shell, so the system's default handler
                    // for .pdf files shows it.
                    Process.Start(new ProcessStartInfo(filename) { UseShellExecute = true });
                }
                catch (Exception ex)
                {
                    // The user sees a translated notice, while the log keeps the exception
                    // message.
                    MessageBox.Show(Translations.CantExportDatasheet);
                    _logger.Error("Can't export datasheet. " + ex.Message);
                }
            }
        }

        private DialPdf.PdfManufacturerInfo GetManufacturerInfo()
        {
            return new DialPdf.PdfManufacturerInfo
            {
                ManufacturerName = _config.ManufacturerNamePdf,
                ManufacturerAddress = _config.ManufacturerAddress,
                ManufacturerMail = _config.ManufacturerMail,
                ManufacturerPhone = _config.ManufacturerPhone,
                ManufacturerUrl = _config.WebsiteLink,
                PdfLogo = GetPdfLogoAsBase64()
            };
        }

        private string GetPdfLogoAsBase64()
        {
            var converter = new System.Drawing.ImageConverter();
            // ImageConverter turns the logo resource into its encoded image bytes, and
            // InsertLineBreaks wraps the Base64 text every 76 characters.
            return Convert.ToBase64String((Byte[])converter.ConvertTo(Resource.PDFLogo, typeof(Byte[])), System.Base64FormattingOptions.InsertLineBreaks);
        }

        private string GetFileNameFromDialog(string articleName, string articleNumber, string fileFilter)
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                FileName = DeleteForbiddenCharactersFromFilename(articleNumber + "_" + articleName),
                AddExtension = true,
                Filter = fileFilter
            };

            // Returns an empty string when the dialog is cancelled, and callers check for that
            // instead of null.
            return saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK
                       ? saveFileDialog.FileName
                       : string.Empty;
        }

        private string DeleteForbiddenCharactersFromFilename(string filename)
        {
            // Each Replace removes every occurrence of one character that Windows does not allow
            // in file names.
            filename = filename.Replace("<", "");
            filename = filename.Replace(">", "");
            filename = filename.Replace(":", "");
            filename = filename.Replace("\"", "");
            filename = filename.Replace("/", "");
            filename = filename.Replace(@"\", "");
            filename = filename.Replace("|", "");
            filename = filename.Replace("?", "");
            filename = filename.Replace("*", "");
            // Spaces are stripped as well, so suggested names contain no blanks.
            filename = filename.Replace(" ", "");
            return filename;
        }
    }
}
