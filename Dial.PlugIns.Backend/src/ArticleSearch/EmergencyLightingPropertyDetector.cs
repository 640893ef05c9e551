using Dial.PlugIns.Models.Enums;
using System.Linq;

namespace Dial.PlugIns.Backend.ArticleSearch
{
    static class EmergencyLightingPropertyDetector
    {
        /// <summary>
        /// All emergency gives OnlyEmergency, some gives Both, none gives NoEmergency. An article
        /// without Leos has no emergency lighting.
        /// </summary>
        public static Dial.PlugIns.Models.Enums.EmergencyLightingProperty GetEmergencyLightingProperty(PlugInComponents.Model.Article article)
        {
            if (article.Leos.Any() && article.Leos.All(l => l.IsEmergency))
            {
                return Dial.PlugIns.Models.Enums.EmergencyLightingProperty.OnlyEmergency;
            }
            else if (article.Leos.Any(l => l.IsEmergency))
            {
                return Dial.PlugIns.Models.Enums.EmergencyLightingProperty.Both;
            }
            else
            {
                return Dial.PlugIns.Models.Enums.EmergencyLightingProperty.NoEmergency;
            }
            
        }
    }
}
