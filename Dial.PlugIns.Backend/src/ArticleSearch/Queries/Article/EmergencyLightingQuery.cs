/*
 * Classifies each article's emergency-lighting status from its Leos entries and returns the
 * distinct statuses paired with their translated labels. RequestedValue inspects every IsEmergency
 * flag, GetTranslatedValue attaches the matching text from Translations, and Fetch chains the two
 * over all articles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dial.PlugInComponents;
using Dial.PlugInComponents.Model;
using Dial.PlugInComponents.Translations;
using Dial.PlugIns.Models.Enums;

namespace Dial.PlugIns.Backend.ArticleSearch.Queries.Article
{
    internal class EmergencyLightingQuery : IQuery<KeyValuePair<EmergencyLightingProperty, string>>
    {
        public KeyValuePair<EmergencyLightingProperty, string> GetTranslatedValue(EmergencyLightingProperty key)
        {
            switch (key)
            {
                case EmergencyLightingProperty.EmergencyLightingOnly: return new KeyValuePair<EmergencyLightingProperty, string>(key, Translations.EmergencyLightingOnly);
                case EmergencyLightingProperty.NoEmergencyLighting: return new KeyValuePair<EmergencyLightingProperty, string>(key, Translations.NoEmergencyLighting);
                case EmergencyLightingProperty.EmergencyLightingCombined: return new KeyValuePair<EmergencyLightingProperty, string>(key, Translations.EmergencyLightingCombined);
                // Any other enum value throws ArgumentOutOfRangeException, which propagates out of
                // Fetch.
                default: throw new ArgumentOutOfRangeException(nameof(key), key, null);
            }
        }

        protected EmergencyLightingProperty RequestedValue(Dial.PlugInComponents.Model.Article article)
        {
            var isEmergency = article.Leos.Select(l => l.IsEmergency).ToList();

            if (isEmergency.Any())
            {
                // Flags [true, true] give EmergencyLightingOnly, [false] gives
                // NoEmergencyLighting, and [true, false] gives EmergencyLightingCombined.
                if (isEmergency.All(e => e)) return EmergencyLightingProperty.EmergencyLightingOnly;
                if (isEmergency.All(e => !e)) return EmergencyLightingProperty.NoEmergencyLighting;

                return EmergencyLightingProperty.EmergencyLightingCombined;
            }
            // An article with no Leos is treated as having no emergency lighting.
            return EmergencyLightingProperty.NoEmergencyLighting;
        }

        public HashSet<KeyValuePair<EmergencyLightingProperty, string>> Fetch(IEnumerable<Dial.PlugInComponents.Model.Article> dataContext)
        {
            // KeyValuePair equality compares both status and label, so each status appears once
            // however many articles share it.
            return new HashSet<KeyValuePair<EmergencyLightingProperty, string>>(dataContext.Select(a => GetTranslatedValue(RequestedValue(a))).OrderBy(x => x.Value));
        }
    }
}
