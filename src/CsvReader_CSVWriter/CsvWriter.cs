using System;
using System.Data;
using System.IO;
using System.Text;

namespace CsvReader_CSVWriter
{
    /// <summary>
    /// Writes a table as a CSV file: a header line of the column names, then one line a row.
    /// </summary>
    public sealed class CsvWriter
    {
        /// <summary>
        /// Writes every row of the table to the file, replacing it.
        /// </summary>
        public void WriteCsv(DataTable table, string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.Default))
            {
                string[] fields = new string[table.Columns.Count];
                for (int i = 0; i < fields.Length; i++)
                    fields[i] = ToCsvField(table.Columns[i].ColumnName);
                writer.WriteLine(string.Join(",", fields));

                foreach (DataRow row in table.Rows)
                {
                    for (int i = 0; i < fields.Length; i++)
                        fields[i] = ToCsvField(Convert.ToString(row[i]));
                    writer.WriteLine(string.Join(",", fields));
                }
            }
        }

        /// <summary>
        /// A field holding a comma, quote or line break is quoted, its quotes doubled.
        /// </summary>
        private static string ToCsvField(string value)
        {
            if (value.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
