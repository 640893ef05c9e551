using System.Collections.Generic;

namespace Dial.PlugInComponents.Model
{
    public class Region
    {
        public string Name { get; set; }
        public List<Article> UsedInArticles { get; set; } = new List<Article>();
    }

    public class MountingTypeInfo
    {
        public string MountingType { get; set; }
    }

    /// <summary>
    /// A value of a descriptive characteristic (DC), e.g. a shape or protection class, with its id.
    /// </summary>
    public class DcValue
    {
        public int Id { get; set; }
        public string Value { get; set; }
    }

    public enum DcLightDistributionTypes
    {
        Unknown = 0
    }
}
