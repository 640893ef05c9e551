using System.Collections.Generic;

namespace Dial.PlugInComponents.Model
{
    /// <summary>
    /// One equipment variant of an article; SortNo 0 is the default one.
    /// </summary>
    public class Equipment
    {
        public int SortNo { get; set; }
        public List<Lamp> Lamps { get; set; } = new List<Lamp>();
    }

    /// <summary>
    /// A light emitting object of the article.
    /// </summary>
    public class Leo
    {
        public bool IsEmergency { get; set; }
    }
}
