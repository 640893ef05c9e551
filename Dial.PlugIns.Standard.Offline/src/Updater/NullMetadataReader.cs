/*
 * Reports a fixed timestamp of zero in place of reading any database.
 */
using Dial.Catalogues.UpdateDetection;

namespace Dial.PlugIns.Standard.Offline.Updater
{
    public class NullMetadataReader : IDatabaseMetadataReader
    {
        public long GetTimestamp()
        {
            return 0;
        }
    }
}
