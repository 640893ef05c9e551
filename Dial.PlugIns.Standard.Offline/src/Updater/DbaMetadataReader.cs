/*
 * Reads a catalogue database's timestamp for update detection. It opens the connection when it is
 * closed and closes it after every read, even when it was already open on entry.
 */
using System;
using Dial.Catalogues.UpdateDetection;

namespace Dial.PlugIns.Standard.Offline.Updater
{
    public class DbaMetadataReader : IDatabaseMetadataReader
    {
        private readonly Structure.DBA _dba;

        public DbaMetadataReader(Structure.DBA dba)
        {
            _dba = dba;
        }

        public long GetTimestamp()
        {
            if (_dba.State == System.Data.ConnectionState.Closed)
            {
                _dba.OpenDBConnection();
            }

            try
            {
                return Convert.ToInt64(_dba.GetDatabaseStatus("DBTimestamp", false));
            }
            finally
            {
                _dba.CloseDBConnection();
            }
        }
    }
}
