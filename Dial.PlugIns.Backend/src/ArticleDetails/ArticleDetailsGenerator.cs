/*
 * Builds a dictionary of display labels to formatted values that describes one lighting article,
 * from configurable group names, case and mounting data, electrical and lamp data, distribution,
 * safety ratings and emergency features. GetArticleDetails runs the seven Load steps in a fixed
 * order on one shared dictionary, and each step writes through AddDetail, which keeps the first
 * value stored for a label. Most steps skip a label when its source is empty or not positive, so
 * an article with little data yields few entries, but the emergency lighting label is always
 * written. The internal helpers format dimensions, efficacy and colour temperature, and the Load
 * steps call them as well.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dial.PlugInComponents.Model;
using Dial.PlugIns.Models;
using Dial.PlugInComponents.Translations;

namespace Dial.PlugIns.Backend.ArticleDetails
{
    /// <summary>
    /// Stateless generator: each call to GetArticleDetails starts from a new dictionary, so one
    /// instance can serve several articles.
    /// </summary>
    public class ArticleDetailsGenerator
    {
        /// <summary>
        /// The call order decides which value wins when two steps produce the same label, because
        /// AddDetail ignores later writes to an existing key. Group display names come from the
        /// configuration and can clash with translated labels, so the group step runs first and
        /// takes precedence.
        /// </summary>
        public Dictionary<string, string> GetArticleDetails(Article article, LocalizedConfiguration config)
        {
            var details = new Dictionary<string, string>();
            LoadGroupInfos(details, article, config);
            LoadMountingAndCaseInformation(details, article);
            LoadTechnicalInfos(details, article);
            LoadLampInfos(details, article);
            LoadAdditionalDcs(details, article);
            LoadSafetyInfo(details, article);
            LoadEmergencyInfo(details, article);

            return details;
        }

        /// <summary>
        /// A group the article lacks or a blank display name skips the
        /// group, and duplicate element names collapse into one, e.g. "Steel, Steel, Glass" becomes
        /// "Steel, Glass".
        /// </summary>
        private void LoadGroupInfos(Dictionary<string, string> details, Article article, LocalizedConfiguration config)
        {
            // The twenty blocks repeat the same test for groups 1 to 20, matching key "GroupN"
            // with config.GroupNDisplayName. They run in ascending order, so if two groups share a
            // display name, only the lower-numbered group's element names are kept.
            if (!string.IsNullOrWhiteSpace(config.Group1DisplayName) && article.Groups.ContainsKey("Group1") && article.Groups["Group1"].Elements.Any())
                AddDetail(details, config.Group1DisplayName, string.Join(", ", article.Groups["Group1"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group2DisplayName) && article.Groups.ContainsKey("Group2") && article.Groups["Group2"].Elements.Any())
                AddDetail(details, config.Group2DisplayName, string.Join(", ", article.Groups["Group2"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group3DisplayName) && article.Groups.ContainsKey("Group3") && article.Groups["Group3"].Elements.Any())
                AddDetail(details, config.Group3DisplayName, string.Join(", ", article.Groups["Group3"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group4DisplayName) && article.Groups.ContainsKey("Group4") && article.Groups["Group4"].Elements.Any())
                AddDetail(details, config.Group4DisplayName, string.Join(", ", article.Groups["Group4"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group5DisplayName) && article.Groups.ContainsKey("Group5") && article.Groups["Group5"].Elements.Any())
                AddDetail(details, config.Group5DisplayName, string.Join(", ", article.Groups["Group5"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group6DisplayName) && article.Groups.ContainsKey("Group6") && article.Groups["Group6"].Elements.Any())
                AddDetail(details, config.Group6DisplayName, string.Join(", ", article.Groups["Group6"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group7DisplayName) && article.Groups.ContainsKey("Group7") && article.Groups["Group7"].Elements.Any())
                AddDetail(details, config.Group7DisplayName, string.Join(", ", article.Groups["Group7"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group8DisplayName) && article.Groups.ContainsKey("Group8") && article.Groups["Group8"].Elements.Any())
                AddDetail(details, config.Group8DisplayName, string.Join(", ", article.Groups["Group8"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group9DisplayName) && article.Groups.ContainsKey("Group9") && article.Groups["Group9"].Elements.Any())
                AddDetail(details, config.Group9DisplayName, string.Join(", ", article.Groups["Group9"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group10DisplayName) && article.Groups.ContainsKey("Group10") && article.Groups["Group10"].Elements.Any())
                AddDetail(details, config.Group10DisplayName, string.Join(", ", article.Groups["Group10"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group11DisplayName) && article.Groups.ContainsKey("Group11") && article.Groups["Group11"].Elements.Any())
                AddDetail(details, config.Group11DisplayName, string.Join(", ", article.Groups["Group11"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group12DisplayName) && article.Groups.ContainsKey("Group12") && article.Groups["Group12"].Elements.Any())
                AddDetail(details, config.Group12DisplayName, string.Join(", ", article.Groups["Group12"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group13DisplayName) && article.Groups.ContainsKey("Group13") && article.Groups["Group13"].Elements.Any())
                AddDetail(details, config.Group13DisplayName, string.Join(", ", article.Groups["Group13"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group14DisplayName) && article.Groups.ContainsKey("Group14") && article.Groups["Group14"].Elements.Any())
                AddDetail(details, config.Group14DisplayName, string.Join(", ", article.Groups["Group14"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group15DisplayName) && article.Groups.ContainsKey("Group15") && article.Groups["Group15"].Elements.Any())
                AddDetail(details, config.Group15DisplayName, string.Join(", ", article.Groups["Group15"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group16DisplayName) && article.Groups.ContainsKey("Group16") && article.Groups["Group16"].Elements.Any())
                AddDetail(details, config.Group16DisplayName, string.Join(", ", article.Groups["Group16"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group17DisplayName) && article.Groups.ContainsKey("Group17") && article.Groups["Group17"].Elements.Any())
                AddDetail(details, config.Group17DisplayName, string.Join(", ", article.Groups["Group17"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group18DisplayName) && article.Groups.ContainsKey("Group18") && article.Groups["Group18"].Elements.Any())
                AddDetail(details, config.Group18DisplayName, string.Join(", ", article.Groups["Group18"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group19DisplayName) && article.Groups.ContainsKey("Group19") && article.Groups["Group19"].Elements.Any())
                AddDetail(details, config.Group19DisplayName, string.Join(", ", article.Groups["Group19"].Elements.Select(e => e.Value.Name).Distinct()));
            if (!string.IsNullOrWhiteSpace(config.Group20DisplayName) && article.Groups.ContainsKey("Group20") && article.Groups["Group20"].Elements.Any())
                AddDetail(details, config.Group20DisplayName, string.Join(", ", article.Groups["Group20"].Elements.Select(e => e.Value.Name).Distinct()));
        }

        private void LoadMountingAndCaseInformation(Dictionary<string, string> details, Article article)
        {
            // All mounting place values are joined in their stored order without removing
            // duplicates, unlike the group names.
            if (article.DCMountingPlace.Any())
                AddDetail(details, Translations.MountingPlace, string.Join(", ", article.DCMountingPlace.Select(x => x.Value)));
            // Only the first mounting type is shown; an article without one gets no entry.
            if (!string.IsNullOrWhiteSpace(article.MountingTypes.FirstOrDefault()?.MountingType))
                AddDetail(details, Translations.MountingType, article.MountingTypes.First().MountingType);
            // The dimension helpers return an empty string when no usable size exists, which the
            // blank check turns into a missing entry.
            var dimensions = GetDimensions(article);
            if (!string.IsNullOrWhiteSpace(dimensions))
                AddDetail(details, Translations.Dimensions, dimensions);
            var installationDimensions = GetInstallationDimensions(article);
            if (!string.IsNullOrWhiteSpace(installationDimensions))
                AddDetail(details, Translations.InstallationDimensions, installationDimensions);
            // The weight is formatted with up to two decimals in the current culture, e.g. 1.5
            // gives "1.5" followed by the kilogram unit.
            if (article.Weight > 0)
                AddDetail(details, Translations.Weight, string.Format("{0:0.##} {1}", article.Weight, Translations.KilogramUnit));
            // Only the first shape value is used, even when several are stored.
            if (article.DCShape.Any())
                AddDetail(details, Translations.Shape, article.DCShape.First().Value);
            // Both conditions are needed: a tiltable article without a positive angle gets no
            // entry. An angle of 30 prints as "30°".
            if (article.Tiltable && article.MaxTiltAngle > 0)
                AddDetail(details, Translations.Tiltable, string.Format("{0:0.##}°", article.MaxTiltAngle));
            if (article.DCAdjustability.Any())
                AddDetail(details, Translations.Adjustability, string.Join(", ", article.DCAdjustability.Select(x => x.Value)));
        }

        private void LoadTechnicalInfos(Dictionary<string, string> details, Article article)
        {
            // F0 rounds the flux to a whole number, e.g. 1234.6 becomes "1235".
            if (article.TotalFlux > 0)
                AddDetail(details, Translations.LuminousFlux, string.Format("{0:F0} {1}", article.TotalFlux, Translations.LuminousFluxUnit));
            if (article.Power > 0)
                AddDetail(details, Translations.Power, string.Format("{0:0.##} {1}", article.Power, Translations.WattsUnit));
            // Guarded by Power alone; the efficacy uses the flux shown above.
            if (article.Power > 0)
                AddDetail(details, Translations.LuminousEfficacy, CalculateEfficacy(article.TotalFlux, article.Power) + " " + Translations.LumenPerWattsUnit);
            // The value is lower-cased, every "v" is removed and the result is trimmed, both for
            // the zero test and for the output. For example, "230 V" becomes "230" followed by the
            // volt unit, and "0V" is skipped.
            if (!string.IsNullOrWhiteSpace(article.NominalVoltage) && !article.NominalVoltage.ToLower().Replace("v", "").Trim().Equals("0"))
                AddDetail(details, Translations.NominalVoltage, article.NominalVoltage.ToLower().Replace("v", "").Trim() + " " + Translations.VoltUnit);
        }

        private void LoadLampInfos(Dictionary<string, string> details, Article article)
        {
            // These are the article's own lamps, separate from the equipment lamps that
            // GetDefaultEquipmentLamp reads for the colour rendering index.
            var lamps = article.Lamps;
            var defaultEquipmentLamp = GetDefaultEquipmentLamp(article);
            // The colour rendering index is shown only when the default equipment lamp exists and
            // has a positive index.
            if (defaultEquipmentLamp != null && defaultEquipmentLamp.ColorIndex > 0)
                AddDetail(details, Translations.ColourRenderingIndex, defaultEquipmentLamp.ColorIndex.ToString());
            // GetCct returns the adjustable marker, a bare positive number, or an empty string,
            // and the three branches below handle those cases in that order.
            var colorTemperature = GetCct(article);
            if (colorTemperature.Equals(Translations.ColourAdjustable))
            {
                AddDetail(details, Translations.ColourTemperature, Translations.ColourAdjustable);
            }
            else if (!string.IsNullOrWhiteSpace(colorTemperature))
            {
                AddDetail(details, Translations.ColourTemperature, colorTemperature + " " + Translations.KelvinUnit);
            }

            // Without lamps no light source, socket or lamp count is added.
            if (!article.Lamps.Any())
                return;

            // Duplicate lamp types are removed, so two lamps of type "LED" show as "LED".
            if (lamps.Select(l => l.DCLampType).Any())
                AddDetail(details, Translations.LightSource, string.Join(", ", lamps.Select(l => l.DCLampType).Distinct()));
            // A socket entry is written if at least one lamp has a socket.
            if (lamps.Select(l => l.Socket).Any(s => s != null))
            {
                // The entry is left out only when there is exactly one lamp and its socket equals
                // the NoSocket translation. Two lamps that both have NoSocket still produce an
                // entry showing that value once.
                if (lamps.Select(l => l.Socket).Count() != 1 || !lamps.Select(l => l.Socket).First().Equals(Translations.NoSocket))
                    AddDetail(details, Translations.Socket, string.Join(", ", lamps.Select(l => l.Socket).Distinct()));
            }
            // The count includes every entry in the article's lamp list, whether or not the types
            // repeat.
            AddDetail(details, Translations.NumberOfLamps, lamps.Count.ToString());
        }

        /// <summary>
        /// Prefers the equipment with SortNo 0, otherwise the first; null when the article has no
        /// equipment.
        /// </summary>
        private Lamp GetDefaultEquipmentLamp(Article article)
        {
            // The equipment with SortNo 0 is chosen even when it has no lamps, and in that case
            // the result is null rather than a lamp from other equipment.
            if (article.Equipments.Any(e => e.SortNo == 0))
            {
                return GetLampFromEquipment(article.Equipments.First(e => e.SortNo == 0));
            }

            return article.Equipments.Any() ? GetLampFromEquipment(article.Equipments.First()) : null;
        }

        /// <summary>
        /// Returns the first lamp of the given equipment, or null when the equipment has none, so
        /// callers must handle null.
        /// </summary>
        private Lamp GetLampFromEquipment(Equipment equipment)
        {
            if (equipment.Lamps.Any())
            {
                return equipment.Lamps.First();
            }

            return null;
        }

        private void LoadAdditionalDcs(Dictionary<string, string> details, Article article)
        {
            // Null entries are skipped, both in the test and in the join.
            if (article.DCLightDistribution.Any(l => l != null))
                AddDetail(details, Translations.LightDistribution, string.Join(", ", article.DCLightDistribution.Where(x => x != null).Select(x => x.Value)));
            // Controllability values are joined as they are, and unlike light distribution, null
            // entries are not filtered out here.
            if (article.DCControlable.Any())
                AddDetail(details, Translations.Controllability, string.Join(", ", article.DCControlable.Select(x => x.Value)));
        }

        private void LoadSafetyInfo(Dictionary<string, string> details, Article article)
        {
            // Only the first protection value is used. It is lower-cased and "ip" is removed, then
            // the translated prefix is added back, so "IP65" becomes the Ip prefix plus "65".
            if (article.DCProtection.Any())
                AddDetail(details, Translations.IpCode, Translations.Ip + article.DCProtection.First().Value.ToLower().Replace("ip", "").Trim());
            // This follows the same pattern as the IP code: "IK08" becomes the Ik prefix plus
            // "08".
            if (!string.IsNullOrWhiteSpace(article.IkRating))
                AddDetail(details, Translations.IkImpactProtectionRating, Translations.Ik + article.IkRating.ToLower().Replace("ik", "").Trim());
            if (article.LSLabel.Any())
            {
                AddDetail(details, Translations.Labelling, string.Join(", ", article.LSLabel.Select(l => l.Value)));
            }
        }

        /// <summary>
        /// An article without any Leos has no emergency lighting, as its filter choice says.
        /// </summary>
        private void LoadEmergencyInfo(Dictionary<string, string> details, Article article)
        {
            // Three cases are checked in order. If every Leo is emergency, the label reads "only".
            // If some are, e.g. two of three, it reads "combined". Otherwise, including when there
            // are no Leos, it reads "none".
            if (article.Leos.Any() && article.Leos.All(l => l.IsEmergency))
            {
                AddDetail(details, Translations.EmergencyLighting, Translations.EmergencyLightingOnly);
            }
            else if (article.Leos.Any(l => l.IsEmergency))
            {
                AddDetail(details, Translations.EmergencyLighting, Translations.EmergencyLightingCombined);
            }
            else
            {
                AddDetail(details, Translations.EmergencyLighting, Translations.NoEmergencyLighting);
            }

            // The power supply entry needs at least one emergency Leo and at least one supply
            // value. The values are joined as they are.
            if (article.Leos.Any(l => l.IsEmergency) && article.EmergencyPowerSupply.Any())
                AddDetail(details, Translations.EmergencyPowerSupply, string.Join(", ", article.EmergencyPowerSupply));
        }

        /// <summary>
        /// The first write for a label wins and later writes are dropped without error. This is
        /// what makes the call order in GetArticleDetails significant.
        /// </summary>
        private void AddDetail(Dictionary<string, string> details, string key, string value)
        {
            if (!details.ContainsKey(key))
            {
                details.Add(key, value);
            }
        }

        /// <summary>
        /// A cylinder is detected when Height times Diameter is positive, and a cuboid when Height,
        /// Length and Width multiply to a positive value. When both tests pass, the cylinder form
        /// is used. When neither passes, the preformatted size string is the fallback.
        /// </summary>
        internal string GetDimensions(Article article)
        {
            var isCylinder = (article.Height * article.Diameter > 0);
            var isCuboid = (article.Height * article.Length * article.Width > 0);

            if (isCylinder || isCuboid)
            {
                return FormatDimensions(article, isCylinder);
            }
            else
            {
                return GetPreformattedDimensions(article);
            }
        }

        /// <summary>
        /// Sizes are multiplied by 1000 and rounded to whole numbers before the millimetre unit is
        /// appended. For example, a cylinder with Diameter 0.2 and Height 0.05 gives "200x200x50",
        /// and a cuboid with Length 1.2, Width 0.1 and Height 0.08 gives "1200x100x80". A cylinder
        /// repeats the diameter for its first two values.
        /// </summary>
        private string FormatDimensions(Article article, bool isCylinder)
        {
            string dimensions;
            if (isCylinder)
            {
                dimensions = string.Format("{0:F0}x{1:F0}x{2:F0} {3}", article.Diameter * 1000, article.Diameter * 1000, article.Height * 1000, Translations.MillimeterUnit);
            }
            else
            {
                dimensions = string.Format("{0:F0}x{1:F0}x{2:F0} {3}", article.Length * 1000, article.Width * 1000, article.Height * 1000, Translations.MillimeterUnit);
            }

            return dimensions;
        }

        /// <summary>
        /// Falls back to the stored size text, which is used only when the article has exactly one
        /// data item and that text is not blank. Otherwise the result is empty and no dimensions
        /// entry is written.
        /// </summary>
        private string GetPreformattedDimensions(Article article)
        {
            bool hasDimensionString = !string.IsNullOrWhiteSpace(article.FirstDataItemWithLeoSizeInMillimeter);

            bool usePreformattedDimensions = article.NrDataItems == 1 && hasDimensionString;
            if (usePreformattedDimensions)
            {
                return article.FirstDataItemWithLeoSizeInMillimeter + " " + Translations.MillimeterUnit;
            }
            return string.Empty;
        }

        /// <summary>
        /// The round form is preferred when the installation diameter and depth are both positive.
        /// For example, diameter 0.075 and depth 0.1 give "75x75x100". Otherwise the rectangular
        /// form needs length, width and depth all to be positive.
        /// </summary>
        private string GetInstallationDimensions(Article article)
        {
            if (article.InstallationDiameter > 0 && article.InstallationDepth > 0)
                return string.Format("{0:F0}x{1:F0}x{2:F0} {3}", article.InstallationDiameter * 1000, article.InstallationDiameter * 1000, article.InstallationDepth * 1000, Translations.MillimeterUnit);
            if (article.InstallationLength > 0 && article.InstallationWidth > 0 && article.InstallationDepth > 0)
                return string.Format("{0:F0}x{1:F0}x{2:F0} {3}", article.InstallationLength * 1000, article.InstallationWidth * 1000, article.InstallationDepth * 1000, Translations.MillimeterUnit);
            return string.Empty;
        }

        /// <summary>
        /// Divides the flux by the power and rounds to one decimal, formatted with the invariant
        /// culture so the decimal separator is always a dot. For example, 1000 and 13 give "76.9",
        /// and 1000 and 12.5 give "80". The caller only uses this when Power is positive.
        /// </summary>
        internal string CalculateEfficacy(double flux, double power)
        {
            return Math.Round(flux / power, 1).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Tolerates a null article and returns an empty string in that case.
        /// </summary>
        internal string GetCct(Article article)
        {
            // Any module makes the colour temperature adjustable, regardless of the lamp data.
            if (article?.Modules != null && article.Modules.Any())
                return Translations.ColourAdjustable;

            // The check looks at the first equipment's lamps, while the value comes from the
            // SortNo 0 equipment, which may be a different one without lamps and then gives none.
            if (article?.Equipments?.FirstOrDefault()?.Lamps?.Any() == true)
            {
                var colorTemperature = GetDefaultEquipmentLamp(article)?.ColorTemperature;
                // A trailing k or K is dropped, as the colour temperature query does; non-numeric
                // or non-positive temperatures yield an empty string so no Kelvin entry is written.
                if (int.TryParse(colorTemperature?.TrimEnd('k', 'K'),out int colorTemperatureInt)&& colorTemperatureInt > 0)
                {
                    // The parsed number is returned without the unit, and the caller appends the
                    // Kelvin unit. For example, "3000K" returns "3000".
                    return colorTemperatureInt.ToString();
                }
            }

            return string.Empty;
        }
    }
}
