using System.Collections.Generic;

namespace SearchTableWorksModel
{
    /// <summary>
    /// Contents of a catalogue's DatabaseInfo.json, read with Newtonsoft.Json, e.g.
    /// {"InternalName":"Indoor","DatabaseLabel":{"2057":"Indoor","1031":"Innen"}}.
    /// </summary>
    public class DatabaseInfo
    {
        public string InternalName { get; set; }

        /// <summary>
        /// Display name of the catalogue by LCID; key 0 is the language-neutral fallback.
        /// </summary>
        public Dictionary<int, string> DatabaseLabel { get; set; }
    }
}
