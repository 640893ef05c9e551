/*
 * Holds plain auto-properties with no defaults or checks, so until they are assigned the strings
 * and SupportedLanguages stay null, the flags stay false and the sizes stay 0. Because the class
 * is abstract, these values only exist in an instance of a derived configuration type.
 */
using System.Collections.Generic;

namespace Dial.PlugIns.Models
{
    /// <summary>
    /// The configuration values that need no translation, shared by the raw and the localized
    /// configuration.
    /// </summary>
    public abstract class ConfigurationSettings
    {
        public string ManufacturerOpkName { get; set; }
        public string DcfGuid { get; set; }
        public string SetupGuid { get; set; }
        public bool IsUsingUniXmlExport { get; set; }
        public bool ComprehensiveSearch { get; set; }
        public string DatabaseForManufacturerInfo { get; set; }
        /// <summary>
        /// No empty list is created here, so callers must expect null when nothing was assigned.
        /// </summary>
        public List<int> SupportedLanguages { get; set; }
        /// <summary>
        /// The colours are kept as text and are not parsed or validated here.
        /// </summary>
        public string HeaderColor { get; set; }
        public string Foreground { get; set; }
        public string HoverButtonForeground { get; set; }
        public string Background { get; set; }
        public string HoverButtonBackground { get; set; }
        public string LinkTextColor { get; set; }
        /// <summary>
        /// These are plain doubles, and no unit or range is enforced on them.
        /// </summary>
        public double HeaderHeight { get; set; }
        public double LogoHeight { get; set; }
        public double LogoMarginLeft { get; set; }
        public double LogoMarginTop { get; set; }
        public string PictureSearchLevel1GroupKey { get; set; }
        public string PictureSearchLevel2GroupKey { get; set; }
        public bool ShowStartPageInMenu { get; set; }
        public string MenuBackground { get; set; }
        public string MenuButtonForeground { get; set; }
        public string MenuButtonBackground { get; set; }
        public string MenuButtonForegroundSelected { get; set; }
        public string MenuButtonBackgroundSelected { get; set; }
        public string PictureSearchItemBorder { get; set; }
        public string PictureSearchItemForeground { get; set; }
        public string PictureSearchItemBackground { get; set; }
        public string PictureSearchItemForegroundHover { get; set; }
        public string PictureSearchItemBackgroundHover { get; set; }
    }
}
