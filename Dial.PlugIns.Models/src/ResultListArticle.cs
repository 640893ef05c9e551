using Dial.PlugIns.Models.Enums;

namespace Dial.PlugIns.Models
{
    /// <summary>
    /// One row of the result list; the values are display texts with their units.
    /// </summary>
    public class ResultListArticle
    {
        public string UpdateGuid { get; set; }
        public int NodeId { get; set; }
        public string ArticleName { get; set; }
        public string ArticleNumber { get; set; }
        public int PictureId { get; set; }
        public int LdcId { get; set; }
        public string Power { get; set; }
        public string Flux { get; set; }
        public string Cct { get; set; }
        public string Efficacy { get; set; }
        public string Dimensions { get; set; }
        public EmergencyLightingProperty EmergencyLightingProperty { get; set; }
    }
}
