namespace Dial.PlugIns.Models
{
    /// <summary>
    /// One installed catalogue: its internal name, its label in the chosen language and the path
    /// of its search table (Catalogue.dxb lies beside it).
    /// </summary>
    public class SearchTableLocationInformation
    {
        public string DatabaseInternalName { get; set; }
        public string DatabaseLabel { get; set; }
        public string SearchTablePath { get; set; }
    }
}
