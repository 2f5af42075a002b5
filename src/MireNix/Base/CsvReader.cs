using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using CsvReader_CSVWriter;

namespace MireNix.Base
{
    /// <summary>
    /// Reads a CSV file written by CsvWriter one record at a time; the header line is skipped.
    /// </summary>
    public sealed class CsvReader : IDisposable
    {
        private readonly StreamReader reader;
        private CsvRecord record;

        public CsvReader(string fileName, Encoding encoding)
        {
            reader = new StreamReader(fileName, encoding);
            // The first line holds the column names.
            ReadNextRecord();
        }

        /// <summary>
        /// The fields of the current record.
        /// </summary>
        public List<string> Fields
        {
            get { return record.Fields; }
        }

        /// <summary>
        /// Moves to the next record; false at the end of the file.
        /// </summary>
        public bool ReadNextRecord()
        {
            string line = reader.ReadLine();
            if (line == null) return false;

            record = new CsvRecord();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; ; i++)
            {
                if (i == line.Length)
                {
                    // A quoted field may hold a line break.
                    string next = quoted ? reader.ReadLine() : null;
                    if (next == null) break;
                    field.Append(Environment.NewLine);
                    line = next;
                    i = -1;
                    continue;
                }
                char c = line[i];
                if (quoted)
                {
                    if (c != '"')
                        field.Append(c);
                    else if (i + 1 < line.Length && line[i + 1] == '"')
                        field.Append(line[++i]);
                    else
                        quoted = false;
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    record.Fields.Add(field.ToString());
                    field.Length = 0;
                }
                else
                    field.Append(c);
            }
            record.Fields.Add(field.ToString());
            return true;
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
