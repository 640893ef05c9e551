/*
 * Builds a PdfArticle from an article and renders it to a PDF file. CreatePdf fills names,
 * mounting, IP, dimensions, images, groups and equipment lines in turn, then picks a font and
 * passes both to the PdfDocument created in the constructor. Translated texts fall back to the
 * language-0 text when empty. Dimensions come from database attribute values, with a fallback to
 * the size of the first data item's LEO. The DBA, manufacturer info and logger are kept for every
 * call, and Font, when set, overrides the language-based font choice.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Linq;
using Dial.Data.OleDatabases;
using Dial.Infrastructure.Logging;
using Dial.PhotometrySuite.Charts.DataInterface;
using Dial.PhotometrySuite.Core.Public;
using Dial.PhotometrySuite.Gfx.Factory;
using Dial.PhotometrySuite.Import.Public;
using Dial.PlugInComponents.Translations;
using PdfDocument.Model;
using Structure;

namespace PdfDocument.StructureArticle
{
    /// <summary>
    /// Keeps one PdfDocument and one PictureRepository for its whole lifetime, so several articles
    /// can be rendered with the same creator.
    /// </summary>
    public class PdfCreator
    {
        private readonly PdfDocument _pdfDocument;
        private readonly PdfManufacturerInfo _pdfManufacturerInfo;
        private readonly PictureRepository _pictureRepository;
        private readonly DBA _dba;
        private readonly ILogger _logger;
        /// <summary>
        /// When non-empty, this is the font for every PDF, and GetFont skips its installed-font and
        /// language checks.
        /// </summary>
        public string Font { get; set; }

        public PdfCreator(DBA dba, PdfManufacturerInfo pdfManufacturerInfo, ILogger logger)
        {
            _dba = dba;
            _pdfManufacturerInfo = pdfManufacturerInfo;
            _logger = logger;
            _pdfDocument = new PdfDocument(logger);
            _pictureRepository = new PictureRepository(logger);
        }

        /// <summary>
        /// Creates a pdf for the article.
        /// Dimensions are taken from the cylinder or cuboid fields; otherwise they are built from the first data item.
        /// Only the first 10 lamps/modules are displayed (= size restriction).
        /// Name, number, description, group1 and group2 use the default name if the translation does not exist.
        /// </summary>
        /// <param name="article"></param>
        /// <param name="langId">The selected language id of the user in the combobox of the ui.</param>
        /// <param name="pdfFilePath"></param>
        public void CreatePdf(Article article, int langId, string pdfFilePath)
        {
            // Shows both groups; a group that the article lacks stays empty.
            CreatePdf(article, langId, pdfFilePath, true, true);
        }

        /// <summary>
        /// Group1 and Group2 are only assigned when their flag is true; otherwise they keep
        /// PdfArticle's default value.
        /// </summary>
        public void CreatePdf(Article article, int langId, string pdfFilePath, bool showGroup1,
            bool showGroup2)
        {
            // A failure while filling the article is logged and passed on, so no PDF is written
            // with only the fields set before the exception.
            PdfArticle pdfArticle = CreatePdfArticle(article, langId, showGroup1, showGroup2);
            // The font is chosen after the article is filled, from langId and the article's texts,
            // so text above Latin-1 can still be rendered.
            string font = GetFont(langId, article);
            _pdfDocument.CreatePdfAndSaveToFile(pdfArticle, _pdfManufacturerInfo, pdfFilePath, font);
        }

        private PdfArticle CreatePdfArticle(Article article, int langId, bool showGroup1, bool showGroup2)
        {
            var pdfArticle = new PdfArticle();
            // Any exception here (for example an unreadable mounting) is logged and thrown again,
            // as the remaining fields are not filled.
            try
            {
                // Each text tries langId first; GetLdiName calls the language-0 getter only when
                // that result is null or whitespace.
                pdfArticle.Name = GetLdiName(
                    () => article.GetName(langId),
                    () => article.GetName(0));
                pdfArticle.Number =
                    GetLdiName(() => article.GetNumber(langId), () => article.GetNumber(0));
                pdfArticle.Description = GetLdiName(
                    () => article.GetDescription(langId),
                    () => article.GetDescription(0));
                pdfArticle.MountingType = GetMountingType(article, langId);
                // Unlike the names, the IP text uses langId only and has no language-0 fallback.
                pdfArticle.IP = GetIp(article, langId);
                pdfArticle.IK = article.IkRating;
                pdfArticle.Dimensions = GetDimensions(article);
                pdfArticle.ArticlePicture = _pictureRepository.GetImageAsBase64String(article.Picture);
                pdfArticle.Ldc = _pictureRepository.GetLdcAsBase64String(article.GetDefaultPhotometry());
                if (showGroup1)
                {
                    // FirstOrDefault gives null when no group has the manufacturer subtype; the ?.
                    // in both lambdas then yields null, so Group1 ends up null instead of
                    // throwing.
                    Group group1 = article.Groups.FirstOrDefault(g => g.NodeSubType == (int) NodeSubType.eBT_MANUFACTURERGROUP);
                    pdfArticle.Group1 =
                        GetLdiName(() => group1?.GetName(langId), () => group1?.GetName(0));
                }

                if (showGroup2)
                {
                    // Same lookup as Group1, but for the exclusive partner subtype; a missing
                    // group leaves Group2 null.
                    Group group2 = article.Groups.FirstOrDefault(g => g.NodeSubType == (int) NodeSubType.eBT_EXCLUSIVEPARTNERGROUP);
                    pdfArticle.Group2 =
                        GetLdiName(() => group2?.GetName(langId), () => group2?.GetName(0));
                }

                pdfArticle.Equipment = GetEquipment(article, langId);
            }
            catch (Exception ex)
            {
                _logger.Error($"Can't create PdfArticle for article {article.ID}. {ex.Message}");
                throw;
            }

            return pdfArticle;
        }

        private string GetMountingType(Article article, int langId)
        {
            // A fixed mounting node wins; the first optional mounting is used only when there is
            // no fixed node, and an article with neither gets an empty string.
            if (article.MountingNode != null)
            {
                return _dba.GetMountingTypeName(article.MountingNode.MountingType, article.MountingNode.DialDefined, langId, false);
            }

            if (article.MountingOptionalsNode != null && article.MountingOptionalsNode.Mountings.Any())
            {
                Mounting mounting = article.MountingOptionalsNode.Mountings.First();
                return _dba.GetMountingTypeName(mounting.MountingType, mounting.DialDefined, langId, false);
            }

            return string.Empty;
        }

        private string GetIp(Article article, int langId)
        {
            // Only the first design category with the IP subtype is used; a name "65" gives
            // "IP65", and a missing category or empty name gives an empty string.
            DesignCategory design = article.DesignCategories
                .FirstOrDefault(dc => dc.NodeSubType == (int) NodeSubType.eBT_IP_PROTECTION_RATING);
            string ip = design?.GetName(langId);
            if (!string.IsNullOrEmpty(ip))
            {
                return "IP" + ip;
            }

            return string.Empty;
        }

        private string GetDimensions(Article article)
        {
            // Each value is read from LS_AttributeValues through the attribute with the given
            // replication id; a missing attribute or value reads as 0, which counts as absent
            // below.
            double length = GetNumericLumSearchInfo(article.ID, "4ff360bf30b2442ea7046b50ac672eb3");
            double width = GetNumericLumSearchInfo(article.ID, "f541a542d25944b695e494d970e1c7d9");
            double height = GetNumericLumSearchInfo(article.ID, "3e76e2c678d54090ad506d147a37df5e");
            double diameter = GetNumericLumSearchInfo(article.ID, "9e40b171b6f840afa4bb35c3de401aa3");

            // A shape counts only when the product of its sizes is positive; when both tests hold,
            // FormatDimensions takes the cylinder form, and when neither holds the data item
            // fallback is used.
            bool isCylinder = height * diameter > 0;
            bool isCube = height * length * width > 0;
            if (isCylinder || isCube)
            {
                return FormatDimensions(length, width, height, diameter, isCylinder);
            }

            return GetPreformattedDimensions(article);
        }

        private string FormatDimensions(double length, double width, double height, double diameter, bool isCylinder)
        {
            string dimension;
            if (isCylinder)
            {
                // Values are multiplied by 1000 and rounded; diameter 0.12 and height 0.05 give
                // "120x120x50" plus the unit text, with the diameter filling both of the first two
                // positions.
                dimension = $"{Math.Round(diameter * 1000)}x{Math.Round(diameter * 1000)}x{Math.Round(height * 1000)} {Translations.MillimeterUnit}";
            }
            else
            {
                // Length 0.6, width 0.3 and height 0.04 give "600x300x40" plus the unit text.
                dimension = $"{Math.Round(length * 1000)}x{Math.Round(width * 1000)}x{Math.Round(height * 1000)} {Translations.MillimeterUnit}";
            }

            return dimension;
        }

        private string GetPreformattedDimensions(Article article)
        {
            // The LEO size is always computed, but it is shown only when the article has exactly
            // one data item; with none or several, the dimension stays empty.
            string leoDimensions = GetFirstDataItemWithLeoSizeInMilliMeter(article);
            bool isValidLeoSizes = !string.IsNullOrWhiteSpace(leoDimensions);
            //Only show these dimensions when there is only one data item
            if (ULDEngine.GetDataItems(article).Count == 1 && isValidLeoSizes)
            {
                return leoDimensions + " " + Translations.MillimeterUnit;
            }

            return string.Empty;
        }

        private string GetFirstDataItemWithLeoSizeInMilliMeter(Article article)
        {
            // Converts the metre vector to millimetres and rounds each axis to a whole number; an
            // axis that rounds to zero or below becomes 1, so 0.0004 m shows as 1.
            GeometricUtilities.Vector3D leoDimensions = article.GetFirstDataItemWithLeoDimensionsInMeter() * 1000;
            leoDimensions.X = Math.Round(leoDimensions.X, 0);
            leoDimensions.Y = Math.Round(leoDimensions.Y, 0);
            leoDimensions.Z = Math.Round(leoDimensions.Z, 0);
            if (leoDimensions.X <= 0)
            {
                leoDimensions.X = 1;
            }

            if (leoDimensions.Y <= 0)
            {
                leoDimensions.Y = 1;
            }

            if (leoDimensions.Z <= 0)
            {
                leoDimensions.Z = 1;
            }

            // The string puts Y first, then X, then Z, so a vector of (0.3, 0.6, 0.04) m becomes
            // "600x300x40".
            return $"{leoDimensions.Y}x{leoDimensions.X}x{leoDimensions.Z}";
        }

        /// <summary>
        /// Gets search info from database
        /// </summary>
        /// <param name="articleNodeId">The articleNodeId</param>
        /// <param name="replicationId">The replication id for the wished view category</param>
        /// <returns>The value</returns>
        private double GetNumericLumSearchInfo(int articleNodeId, string replicationId)
        {
            // The attribute id is looked up first; an id of 0 means no such attribute, and the
            // value query is skipped.
            int attributeId = GetAttributeIdFromReplicationId(replicationId);
            if (attributeId != 0)
            {
                string commandSqlSelectValue =
                    $"SELECT SingleValue FROM LS_AttributeValues WHERE ArticleNodeID = [ArticleNodeID:] AND AttributeID = [AttributeID:]";
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                parameters.Add(new OleDatabaseCommandParameter("[ArticleNodeID:]", OleDbType.Integer, articleNodeId));
                parameters.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeId));
                // The placeholders are bound as OLE DB integer parameters rather than spliced into
                // the SQL text; only the first column of the first row is read, and further rows
                // are ignored.
                System.Data.DataTable table = _dba.ExecuteDBQuery(commandSqlSelectValue, parameters, false);
                if (table.Rows.Count > 0)
                {
                    // The invariant culture keeps the number conversion independent of the
                    // machine's decimal separator.
                    return Convert.ToDouble(table.Rows[0][0], System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            return 0;
        }

        private int GetAttributeIdFromReplicationId(string replicationId)
        {
            string commandSqlSelectValue =
                $"SELECT AttributeID FROM LS_Attribute WHERE ReplicationID = [ReplicationID:]";
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters =
                new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            parameters.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.VarChar, replicationId));
            // A replication id with no matching row returns 0, which GetNumericLumSearchInfo
            // treats as a missing attribute.
            System.Data.DataTable table = _dba.ExecuteDBQuery(commandSqlSelectValue, parameters, false);
            if (table.Rows.Count > 0)
            {
                return Convert.ToInt32(table.Rows[0][0]);
            }

            return 0;
        }

        private List<PdfEquipment> GetEquipment(Article article, int langId)
        {
            // This cap limits both the lines that are built and the truncation check below.
            const int maxEquipmentCount = 10;
            List<PdfEquipment> listPdfEquipment = new List<PdfEquipment>();
            List<LampData> lampDataEntries = article.GetLampData();
            // equipmentCount counts every lamp data entry, including those with neither lamp nor
            // module, and is passed on to choose between the one-line and multi-line layout.
            int equipmentCount = lampDataEntries.Count;
            foreach (LampData lampData in lampDataEntries)
            {
                // The cap is checked before adding, so at most ten entries are built; entries with
                // neither lamp nor module are skipped and do not count toward it.
                if (listPdfEquipment.Count == maxEquipmentCount)
                {
                    break;
                }

                if (lampData.Lamp != null)
                {
                    listPdfEquipment.Add(GetEquipmentForLamp(lampData, langId, equipmentCount, article));
                }
                else if (lampData.Module != null)
                {
                    listPdfEquipment.Add(GetEquipmentForModule(lampData, langId, equipmentCount, article));
                }
            }

            // Twelve entries with a lamp or module give ten filled entries plus one empty
            // PdfEquipment, eleven in total; exactly ten gives no extra entry.
            if (lampDataEntries.Count(l => l.Lamp != null || l.Module != null) > maxEquipmentCount)
            {
                // An empty entry is appended when more than ten lines exist, presumably so the
                // layout can show that the list was cut off.
                listPdfEquipment.Add(new PdfEquipment());
            }

            return listPdfEquipment;
        }

        private PdfEquipment GetEquipmentForLamp(LampData lampData, int langId, int equipmentCount, Article article)
        {
            LampGeometry lamp = lampData.Lamp;

            string lampName = GetLdiName(() => lamp.GetName(langId), () => lamp.GetName(0));
            var pdfEquipment = new PdfEquipment();
            Equipment equipment = lampData.Equip;
            // The suffix is added only when IsEmergency finds this equipment on an emergency light
            // emitting surface.
            string emergencyLightingOnly = IsEmergency(equipment, article) ? $" ({Translations.EmergencyLightingOnly})" : "";
            pdfEquipment.Name = $"{equipment.NoLamps}x {lampName}{emergencyLightingOnly}";
            // Power is the equipment's total load rounded to two decimals and is not multiplied by
            // NoLamps. Flux is one lamp's flux rounded to a whole number, then multiplied by
            // NoLamps in the text, so 2 lamps of 1200.4 lm show 2400lm.
            double power = Math.Round(equipment.TotalLoad, 2);
            double flux = Math.Round(lamp.LampData.Flux);
            // With more than five entries, the values share one line separated by " | "; otherwise
            // each value gets its own line, split by \r\n.
            if (equipmentCount > 5)
            {
                if (!string.IsNullOrEmpty(lamp.LampData.ColorTemperature))
                {
                    // The colour temperature is lowercased, every "k" is removed and "K" is
                    // appended, so "3000K" and "3000k" both show as "3000K".
                    pdfEquipment.TechnicalInfo =
                        $"{power}W | {equipment.NoLamps * flux}lm | {lamp.LampData.ColorTemperature.ToLower().Replace("k", "")}K";
                }
                else
                {
                    pdfEquipment.TechnicalInfo =
                        $"{power}W | {equipment.NoLamps * flux}lm";
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(lamp.LampData.ColorTemperature))
                {
                    pdfEquipment.TechnicalInfo =
                        $"{power}W \r\n{equipment.NoLamps * flux}lm \r\n{lamp.LampData.ColorTemperature.ToLower().Replace("k", "")}K";
                }
                else
                {
                    pdfEquipment.TechnicalInfo =
                        $"{power}W \r\n{equipment.NoLamps * flux}lm";
                }
            }

            return pdfEquipment;
        }

        private PdfEquipment GetEquipmentForModule(LampData lampData, int langId, int equipmentCount, Article article)
        {
            Module module = lampData.Module;
            string lampName = GetLdiName(() => module.GetName(langId), () => module.GetName(0));
            var pdfEquipment = new PdfEquipment();
            Equipment equipment = lampData.Equip;
            string emergencyLightingOnly = IsEmergency(equipment, article) ? $" ({Translations.EmergencyLightingOnly})" : "";
            pdfEquipment.Name = $"{equipment.NoLamps}x {lampName}{emergencyLightingOnly}";
            // Module power comes from GetModulePower. Flux is the sum over channels of NoLamps
            // times lamp flux, rounded to a whole number.
            double power = Math.Round(GetModulePower(module), 2);
            double flux = Math.Round(module.Channels.Sum(c=>c.Equipment.NoLamps*c.Lamp.LampData.Flux));
            if (equipmentCount > 5)
            {
                // Unlike the lamp case, power and flux are both multiplied by NoLamps; NoLamps 2,
                // power 15.5 and flux 1800 show as 31W and 3600lm.
                pdfEquipment.TechnicalInfo = $"{equipment.NoLamps*power}W | {equipment.NoLamps * flux}lm";
            }
            else
            {
                pdfEquipment.TechnicalInfo = $"{equipment.NoLamps * power}W \r\n{equipment.NoLamps * flux}lm";
            }

            return pdfEquipment;
        }

        private bool IsEmergency(Equipment equipment, Article article)
        {
            // Geometry combis are searched in order, and the first LEO whose main or optional lamp
            // data uses this equipment id decides the result.
            foreach (GeometryCombi geometryCombi in article.GeometryCombis)
            {
                LEO leo = ULDEngine.GetLEO(geometryCombi);
                if (leo.LampData != null && leo.LampData.Equip.ID == equipment.ID)
                {
                    return leo.LightEmittingSurface.Emergency;
                }

                // Optional lamp data is checked only after the main lamp data of the same LEO did
                // not match.
                if (leo.LampDataOptionals.Any())
                {
                    foreach (LampData lampData in leo.LampDataOptionals)
                    {
                        if (lampData.Equip.ID == equipment.ID)
                        {
                            return leo.LightEmittingSurface.Emergency;
                        }
                    }
                }
            }
            // Equipment not found in any LEO is treated as not emergency-only.
            return false;
        }

        private double GetModulePower(Module module)
        {
            // A positive module total load wins; with zero or less, power is summed over the
            // channels as NoLamps times lamp power.
            if (module.TotalLoad > 0)
            {
                return module.TotalLoad;
            }

            return module.Channels.Sum(c => c.Equipment.NoLamps * c.Lamp.LampData.Power);
        }

        private string GetLdiName(Func<string> value, Func<string> fallback)
        {
            // The value is evaluated first and the fallback only when needed, so a language-0
            // lookup runs only for missing translations.
            string ldiName = value.Invoke();
            if (string.IsNullOrWhiteSpace(ldiName))
            {
                // The fallback result is returned without a check, so it may itself be null or
                // empty.
                return fallback.Invoke();
            }

            return ldiName;
        }

        /// <summary>
        /// int langId: 1041 = Japanese; 2052/1028 = Chinese; 1049 = Russian; 1042 = Korean
        /// Uses Arial Unicode MS if it is installed. Else uses a language specific font, SimSun for other languages
        /// with unicode content and Arial for everything else.
        /// </summary>
        /// <param name="langId"></param>
        /// <param name="article"></param>
        /// <returns></returns>
        private string GetFont(int langId, Article article)
        {
            // An explicitly set Font bypasses every check below.
            if (!string.IsNullOrEmpty(Font))
            {
                return Font;
            }

            //Arial Unicode seems to be not installed by microsoft windows as default. However, 
            //several licensed software installs this font. Otherwise Arial is used.
            bool isArialUnicodeMSInstalled = FontFamily.Families.Any(x => x.Name.Equals("Arial Unicode MS"));
            // This default stays when the wide-coverage font is missing, the language has no case
            // below, and no text goes above Latin-1.
            string font = "Arial";
            // If the wide-coverage font is installed, it is used for every language and the
            // language switch is skipped.
            if (isArialUnicodeMSInstalled)
            {
                font = "Arial Unicode MS";
            }
            else
            {
                switch (langId)
                {
                    case 1041:
                        font = "MS Mincho";
                        break;
                    //(Simplified Chinese) or zh-CN
                    case 2052:
                    //(Traditional Chinese) or zh-HK
                    case 1028:
                        font = "Microsoft YaHei";
                        break;
                    //russian
                    case 1049:
                        font = "DejaVu Sans";
                        break;
                    //korean
                    case 1042:
                        font = "Batang";
                        break;
                    // Other languages get the last fallback font only when ContainsUnicode finds a
                    // character above 255 in the article, its lamps or its groups.
                    default:
                        if (ContainsUnicode(langId, article))
                        {
                            font = "SimSun";
                        }
                        break;
                }
            }

            return font;
        }

        private static bool ContainsUnicode(int langId, Article article)
        {
            // Checks stop at the first hit: the article's own texts first, then its lamps, then
            // its groups.
            if (LangDepInfosContainUnicode(article.LangDepInfos, langId))
            {
                return true;
            }

            if (article.GetLamps().Any(lamp=>LangDepInfosContainUnicode(lamp.LangDepInfos, langId)))
            {
                return true;
            }

            if (article.Groups.Any(group=> LangDepInfosContainUnicode(group.LangDepInfos, langId)))
            {
                return true;
            }

            return false;
        }

        private static bool LangDepInfosContainUnicode(IEnumerable<LanguageDependentInformation> langDepInfos, int lcid)
        {
            foreach (LanguageDependentInformation langDepInfo in langDepInfos)
            {
                // For each entry, the text in lcid is tested first and then the language-0 text,
                // so a non-Latin-1 default text also counts.
                string content = langDepInfo.GetContent(lcid);
                // A char above 255 lies outside Latin-1.
                if (!string.IsNullOrEmpty(content) && content.Any(c => c > 255))
                {
                    return true;
                }

                content = langDepInfo.GetContent(0);
                if (!string.IsNullOrEmpty(content))
                {
                    if (content.Any(c => c > 255))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
