using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Dial.PhotometrySuite.Charts.DataTable.Factory
{
    /// <summary>
    /// The formats a chart's values can be written in; the tables' own format is not shown by
    /// these files, so this is its plainest working form.
    /// </summary>
    public enum DataTableFormat
    {
        /// <summary>Comma-separated text, invariant numbers.</summary>
        Csv
    }

    /// <summary>
    /// Writes a table given as rows (outer key) of named columns (inner key).
    /// </summary>
    public class DataTableFactory
    {
        public DataTableFactory(DataTableFormat format)
        {
        }

        /// <summary>
        /// The CSV text: a header of the columns of the first row, then one line per row,
        /// starting with the row's name.
        /// </summary>
        public object CreateDataTable(Dictionary<string, Dictionary<string, double>> rows)
        {
            var columns = rows.Values.FirstOrDefault()?.Keys.ToList() ?? new List<string>();
            var text = new StringBuilder();
            text.AppendLine(string.Join(",", columns.Prepend(string.Empty)));
            foreach (var row in rows)
            {
                text.AppendLine(string.Join(",", columns.Select(c => row.Value[c].ToString(CultureInfo.InvariantCulture)).Prepend(row.Key)));
            }

            return text.ToString();
        }
    }
}
