/*
 * Loads the plug-in's JSON configuration into a RawConfiguration, either from a path on an
 * injectable file system or from raw bytes, then projects it into a LocalizedConfiguration for one
 * LCID. Both read paths deserialize the JSON, store the result in the RawConfiguration property
 * and reject a configuration without supported languages. Localization copies plain settings
 * unchanged and resolves each per-language dictionary through one shared fallback: the requested
 * LCID, then 2057, then 0. Mandatory fields throw when nothing matches, and optional fields become
 * an empty string.
 */
using Dial.PlugIns.Models;
using Dial.PlugIns.Models.Exceptions;
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Abstractions;
using System.Linq;

namespace Dial.PlugIns.Backend.Configuration
{
    public class ConfigurationReader
    {
        /// <summary>
        /// Only the path overload of ReadConfiguration uses this; injecting an IFileSystem lets
        /// that read run against any System.IO.Abstractions implementation, such as an in-memory
        /// one.
        /// </summary>
        private IFileSystem _filesystem;

        /// <summary>
        /// Holds the last configuration read by either overload. It is assigned before the
        /// supported-languages check, so when that check throws it still holds the rejected
        /// configuration.
        /// </summary>
        public RawConfiguration RawConfiguration { get; set; }

        public ConfigurationReader(IFileSystem fileSystem)
        {
            _filesystem = fileSystem;
        }

        /// <summary>
        /// Uses the real disk through the FileSystem wrapper from System.IO.Abstractions.
        /// </summary>
        public ConfigurationReader()
        {
            _filesystem = new FileSystem();
        }

        /// <summary>
        /// Validates the path, reads the whole file as text and deserializes it with Json.NET. A
        /// blank path, a missing file, or a configuration whose SupportedLanguages is null or empty
        /// each throw, the last as ConfigurationFieldMissingException.
        /// </summary>
        public RawConfiguration ReadConfiguration(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentNullException("filePath must not be null, empty or only white space");
            }
            if (!_filesystem.File.Exists(filePath))
            {
                throw new FileNotFoundException($"Could not find configuration file under file path {filePath}");
            }

            var rawOptions = _filesystem.File.ReadAllText(filePath);
            RawConfiguration = JsonConvert.DeserializeObject<RawConfiguration>(rawOptions);
            if (RawConfiguration.SupportedLanguages == null || !RawConfiguration.SupportedLanguages.Any())
            {
                throw new ConfigurationFieldMissingException(nameof(RawConfiguration.SupportedLanguages));
            }
            return RawConfiguration;
        }

        /// <summary>
        /// Gives the same result as the path overload but deserializes straight from the bytes
        /// through a StreamReader, which detects the encoding from a byte order mark and otherwise
        /// reads UTF-8; null and zero-length arrays are rejected before any parsing.
        /// </summary>
        public RawConfiguration ReadConfiguration(byte[] fileContent)
        {
            if (fileContent == null)
            {
                throw new ArgumentNullException("fileContent was null");
            }
            if (!fileContent.Any())
            {
                throw new ArgumentException("Filecontent must not be empty!");
            }
            JsonSerializer serializer = new JsonSerializer();

            // Disposing the JsonTextReader and the StreamReader also closes the MemoryStream they
            // wrap.
            using (StreamReader sr = new StreamReader(new MemoryStream(fileContent)))
            using (JsonTextReader reader = new JsonTextReader(sr))
            {
                RawConfiguration = serializer.Deserialize<RawConfiguration>(reader);
            }
            if (RawConfiguration.SupportedLanguages == null || !RawConfiguration.SupportedLanguages.Any())
            {
                throw new ConfigurationFieldMissingException(nameof(RawConfiguration.SupportedLanguages));
            }
            return RawConfiguration;
        }

        /// <summary>
        /// Translates the options depending on the LCID set
        /// </summary>
        /// <returns>Config with translated properties</returns>
        public LocalizedConfiguration LocalizeConfiguration(RawConfiguration rawConfig, int lcid)
        {
            // Each call builds a fresh object and only reads rawConfig, so one raw configuration
            // can be localized for several LCIDs in turn.
            LocalizedConfiguration localizedConfig = new LocalizedConfiguration();
            localizedConfig.ManufacturerOpkName = rawConfig.ManufacturerOpkName;
            localizedConfig.DcfGuid = rawConfig.DcfGuid;
            localizedConfig.SetupGuid = rawConfig.SetupGuid;
            localizedConfig.IsUsingUniXmlExport = rawConfig.IsUsingUniXmlExport;
            localizedConfig.ComprehensiveSearch = rawConfig.ComprehensiveSearch;
            localizedConfig.DatabaseForManufacturerInfo = rawConfig.DatabaseForManufacturerInfo;
            // The manufacturer name and the first two group names are mandatory: if none of the
            // requested LCID, 2057 or 0 is present, LanguageMissingException escapes and no
            // configuration is returned.
            localizedConfig.ManufacturerDisplayName = GetMandatoryLocalizedValue(rawConfig.ManufacturerDisplayName, lcid);
            localizedConfig.Group1DisplayName = GetMandatoryLocalizedValue(rawConfig.Group1Names, lcid);
            localizedConfig.Group2DisplayName = GetMandatoryLocalizedValue(rawConfig.Group2Names, lcid);
            // For example, with Group3Names {2057: "Indoor"} and LCID 1031 this yields "Indoor";
            // with Group3Names absent from the JSON it yields an empty string.
            localizedConfig.Group3DisplayName = GetOptionalLocalizedValue(rawConfig.Group3Names, lcid);
            localizedConfig.Group4DisplayName = GetOptionalLocalizedValue(rawConfig.Group4Names, lcid);
            localizedConfig.Group5DisplayName = GetOptionalLocalizedValue(rawConfig.Group5Names, lcid);
            localizedConfig.Group6DisplayName = GetOptionalLocalizedValue(rawConfig.Group6Names, lcid);
            localizedConfig.Group7DisplayName = GetOptionalLocalizedValue(rawConfig.Group7Names, lcid);
            localizedConfig.Group8DisplayName = GetOptionalLocalizedValue(rawConfig.Group8Names, lcid);
            localizedConfig.Group9DisplayName = GetOptionalLocalizedValue(rawConfig.Group9Names, lcid);
            localizedConfig.Group10DisplayName = GetOptionalLocalizedValue(rawConfig.Group10Names, lcid);
            localizedConfig.Group11DisplayName = GetOptionalLocalizedValue(rawConfig.Group11Names, lcid);
            localizedConfig.Group12DisplayName = GetOptionalLocalizedValue(rawConfig.Group12Names, lcid);
            localizedConfig.Group13DisplayName = GetOptionalLocalizedValue(rawConfig.Group13Names, lcid);
            localizedConfig.Group14DisplayName = GetOptionalLocalizedValue(rawConfig.Group14Names, lcid);
            localizedConfig.Group15DisplayName = GetOptionalLocalizedValue(rawConfig.Group15Names, lcid);
            localizedConfig.Group16DisplayName = GetOptionalLocalizedValue(rawConfig.Group16Names, lcid);
            localizedConfig.Group17DisplayName = GetOptionalLocalizedValue(rawConfig.Group17Names, lcid);
            localizedConfig.Group18DisplayName = GetOptionalLocalizedValue(rawConfig.Group18Names, lcid);
            localizedConfig.Group19DisplayName = GetOptionalLocalizedValue(rawConfig.Group19Names, lcid);
            localizedConfig.Group20DisplayName = GetOptionalLocalizedValue(rawConfig.Group20Names, lcid);
            localizedConfig.ManufacturerDisplayName = GetMandatoryLocalizedValue(rawConfig.ManufacturerDisplayName, lcid);
            localizedConfig.WebsiteLink = GetOptionalLocalizedValue(rawConfig.WebsiteLinks, lcid);
            localizedConfig.AboutPageLink = GetOptionalLocalizedValue(rawConfig.AboutPageLinks, lcid);
            localizedConfig.ManufacturerNamePdf = GetOptionalLocalizedValue(rawConfig.ManufacturerNamePdf, lcid);
            localizedConfig.ManufacturerAddress = GetOptionalLocalizedValue(rawConfig.ManufacturerAddress, lcid);
            localizedConfig.ManufacturerMail = GetOptionalLocalizedValue(rawConfig.ManufacturerMail, lcid);
            localizedConfig.ManufacturerPhone = GetOptionalLocalizedValue(rawConfig.ManufacturerPhone, lcid);
            // Colours and layout sizes are copied as they are; only text fields vary by language.
            localizedConfig.HeaderColor = rawConfig.HeaderColor;
            localizedConfig.Foreground = rawConfig.Foreground;
            localizedConfig.HoverButtonForeground = rawConfig.HoverButtonForeground;
            localizedConfig.Background = rawConfig.Background;
            localizedConfig.HoverButtonBackground = rawConfig.HoverButtonBackground;
            localizedConfig.LinkTextColor = rawConfig.LinkTextColor;
            localizedConfig.HeaderHeight = rawConfig.HeaderHeight;
            localizedConfig.LogoHeight = rawConfig.LogoHeight;
            localizedConfig.LogoMarginLeft = rawConfig.LogoMarginLeft;
            localizedConfig.LogoMarginTop = rawConfig.LogoMarginTop;
            // Checked again because this method accepts any RawConfiguration, including one not
            // produced by ReadConfiguration.
            if (rawConfig.SupportedLanguages != null && rawConfig.SupportedLanguages.Any())
            {
                localizedConfig.SupportedLanguages = rawConfig.SupportedLanguages;
            }
            else
            {
                throw new ConfigurationFieldMissingException(nameof(rawConfig.SupportedLanguages));
            }
            // The picture search group keys and the menu and item styling are likewise passed
            // through without translation.
            localizedConfig.PictureSearchLevel1GroupKey = rawConfig.PictureSearchLevel1GroupKey;
            localizedConfig.PictureSearchLevel2GroupKey = rawConfig.PictureSearchLevel2GroupKey;
            localizedConfig.ShowStartPageInMenu = rawConfig.ShowStartPageInMenu;
            localizedConfig.MenuBackground = rawConfig.MenuBackground;
            localizedConfig.MenuButtonForeground = rawConfig.MenuButtonForeground;
            localizedConfig.MenuButtonBackground = rawConfig.MenuButtonBackground;
            localizedConfig.MenuButtonForegroundSelected = rawConfig.MenuButtonForegroundSelected;
            localizedConfig.MenuButtonBackgroundSelected = rawConfig.MenuButtonBackgroundSelected;
            localizedConfig.PictureSearchItemBorder = rawConfig.PictureSearchItemBorder;
            localizedConfig.PictureSearchItemForeground = rawConfig.PictureSearchItemForeground;
            localizedConfig.PictureSearchItemBackground = rawConfig.PictureSearchItemBackground;
            localizedConfig.PictureSearchItemForegroundHover = rawConfig.PictureSearchItemForegroundHover;
            localizedConfig.PictureSearchItemBackgroundHover = rawConfig.PictureSearchItemBackgroundHover;

            return localizedConfig;
        }

        /// <summary>
        /// Missing translations and missing fields become string.Empty, never null, so callers can
        /// bind the value directly.
        /// </summary>
        internal string GetOptionalLocalizedValue(System.Collections.Generic.Dictionary<int, string> values,
            int lcid)
        {
            if (values == null || !TryGetLocalizedValue(values, lcid, out string value))
            {
                return string.Empty;
            }
            return value;
        }

        internal string GetMandatoryLocalizedValue(System.Collections.Generic.Dictionary<int, string> values,
            int lcid)
        {
            // Only key presence is checked, so a key that is present but stored as null or empty
            // in the configuration is still returned as found.
            if (!TryGetLocalizedValue(values, lcid, out string value))
            {
                throw new LanguageMissingException($"Field in configuration is not entered in needed language or one of the fallbacks!");
            }
            return value;
        }

        /// <summary>
        /// Same fallback order as the database label lookup: requested LCID, then 2057, then 0. A
        /// null dictionary throws, so the optional getter tests for it first.
        /// </summary>
        internal bool TryGetLocalizedValue(System.Collections.Generic.Dictionary<int, string> values,
            int lcid, out string value)
        {
            // With {1031: "Leuchten", 2057: "Lights"}, LCID 1031 yields "Leuchten" and LCID 1036
            // falls back to "Lights". A dictionary holding only {0: "Lights"} serves every LCID.
            // An empty dictionary returns false with value null.
            if (values.ContainsKey(lcid))
            {
                value = values[lcid];
                return true;
            }
            // fallback to British English
            if (values.ContainsKey(2057))
            {
                value = values[2057];
                return true;
            }
            //fallback to culture invariant user language, "most likely English" https://blogs.msdn.microsoft.com/oldnewthing/20040324-00/?p=40133
            else if (values.ContainsKey(0))
            {
                value = values[0];
                return true;
            }
            else
            {
                // The out parameter must be assigned on every path; callers read value only when
                // true is returned.
                value = null;
                return false;
            }
        }
    }
}
