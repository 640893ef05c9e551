using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// A catalogue node with its texts in several languages (Name, Number, Description).
    /// </summary>
    public class Node
    {
        public int ID { get; set; }

        public List<LanguageDependentInformation> LangDepInfos { get; set; } = new List<LanguageDependentInformation>();

        /// <summary>
        /// Null when the node has no name in that language; 0 is the default language.
        /// </summary>
        public string GetName(int lcid)
        {
            return GetText(LanguageDependentInformation.Name, lcid);
        }

        protected string GetText(string kind, int lcid)
        {
            return LangDepInfos.FirstOrDefault(i => i.Kind == kind)?.GetContent(lcid);
        }
    }

    /// <summary>
    /// One text of a node (its Kind) in the languages read, by language id.
    /// </summary>
    public class LanguageDependentInformation
    {
        public const string Name = "Name";
        public const string Number = "Number";
        public const string Description = "Description";

        public string Kind { get; set; }

        public Dictionary<int, string> Contents { get; } = new Dictionary<int, string>();

        public string GetContent(int lcid)
        {
            return Contents.TryGetValue(lcid, out var content) ? content : null;
        }
    }

    public enum NodeSubType
    {
        eBT_MANUFACTURERGROUP,
        eBT_EXCLUSIVEPARTNERGROUP,
        eBT_IP_PROTECTION_RATING
    }

    public class Group : Node
    {
        public int NodeSubType { get; set; }
    }

    public class DesignCategory : Node
    {
        public int NodeSubType { get; set; }
    }

    public class Mounting
    {
        public int MountingType { get; set; }

        /// <summary>
        /// True for a type of the common list, false for one that the maker defines.
        /// </summary>
        public bool DialDefined { get; set; }
    }

    public class MountingOptionals
    {
        public List<Mounting> Mountings { get; } = new List<Mounting>();
    }

    /// <summary>
    /// A file of the catalogue: a picture or a photometry (LDT, IES).
    /// </summary>
    public class File
    {
        public int ID { get; set; }
        public string FileName { get; set; }
        public byte[] BinaryContent { get; set; }
    }
}
