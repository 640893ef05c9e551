/*
 * Reads DatabaseInfo.json from a directory and picks its database label for an LCID, falling back
 * to 2057 and then to 0.
 */
using Dial.PlugIns.Models.Exceptions;
using Newtonsoft.Json;
using SearchTableWorksModel;
using System.IO;
using System.IO.Abstractions;
using System.Linq;

namespace Dial.PlugIns.Backend.DatabaseInfoReader
{
    internal class DatabaseInfoReader
    {
        public static readonly string DatabaseInfoFileName = "DatabaseInfo.json";

        internal DatabaseInfo ReadDatabaseInfo(IDirectoryInfo directory)
        {
            // The name match is exact and case-sensitive, and it looks only at files directly in
            // the directory.
            var file = directory.GetFiles().FirstOrDefault(f => f.Name == DatabaseInfoFileName);
            if (file == null)
            {
                throw new FileNotFoundException($"Could not find {DatabaseInfoFileName} in directory {directory.FullName}");
            }
            using (StreamReader reader = file.OpenText())
            {
                var rawOptions = reader.ReadToEnd();
                var databaseInfo = JsonConvert.DeserializeObject<DatabaseInfo>(rawOptions);
                // A file that deserializes to null, or whose label dictionary is missing or empty,
                // is rejected with JsonInvalidException rather than returned.
                if (databaseInfo?.DatabaseLabel != null && databaseInfo.DatabaseLabel.Any())
                {
                    return databaseInfo;
                }
                else
                {
                    throw new JsonInvalidException($"The database info file in {directory.FullName} contains no valid database info");
                }
            }
        }

        /// <summary>
        /// Unlike the configuration reader's lookup, there is no false result: when neither the
        /// LCID nor 2057 is present, reading key 0 throws KeyNotFoundException if that key is
        /// missing too.
        /// </summary>
        internal string GetTranslatedDatabaseLabel(DatabaseInfo info, int lcid)
        {
            if (info.DatabaseLabel.ContainsKey(lcid))
            {
                return info.DatabaseLabel[lcid];
            }
            // fallback to British English
            if (info.DatabaseLabel.ContainsKey(2057))
            {
                return info.DatabaseLabel[2057];
            }
            //fallback to culture invariant user language, "most likely English" https://blogs.msdn.microsoft.com/oldnewthing/20040324-00/?p=40133
            else
            {
                return info.DatabaseLabel[0];
            }
        }
    }
}
