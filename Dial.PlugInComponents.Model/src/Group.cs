using System.Collections.Generic;

namespace Dial.PlugInComponents.Model
{
    /// <summary>
    /// The elements an article belongs to in one of the maker's groups, keyed by element id.
    /// </summary>
    public class Group
    {
        public Dictionary<int, GroupElement> Elements { get; set; } = new Dictionary<int, GroupElement>();
    }

    public class GroupElement
    {
        public string Name { get; set; }
        public int SortNo { get; set; }
    }
}
