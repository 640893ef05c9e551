using System.Collections.Generic;
using System.Data.OleDb;

namespace Dial.Data.OleDatabases
{
    /// <summary>
    /// A value for a query; Name is the placeholder as it stands in the SQL, e.g. "[AttributeID:]".
    /// The catalogue's SQLite database takes the value's own type, so the OLE DB type is not kept.
    /// </summary>
    public class OleDatabaseCommandParameter
    {
        public string Name { get; }
        public object Value { get; }

        public OleDatabaseCommandParameter(string name, OleDbType type, object value)
        {
            Name = name;
            Value = value;
        }
    }

    public class OleDatabaseCommandParameterCollection<T> : List<T> where T : OleDatabaseCommandParameter
    {
    }
}
