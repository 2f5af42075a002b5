using System;
using System.Collections.Generic;


namespace CsvReader_CSVWriter
{
    /// <summary>
    /// Stores the CSV records as a list of records
    /// </summary>
    [Serializable]
    public sealed class CsvRecords : List<CsvRecord>
    {
    }

    /// <summary>
    /// The CsvRecord is a simple data structure which simply 
    /// holds the fields read in from a CSV file.
    /// </summary>
    [Serializable]
    public sealed class CsvRecord
    {
        /// <summary>
        /// The fields read from the CSV file
        /// </summary>
        public readonly List<string> Fields = new List<string>();

        /// <summary>
        /// Provides a simple way of knowing how many fields were read
        /// </summary>
        public int FieldCount
        {
            // Counts the fields of this record alone; nothing here makes every record in
            // CsvRecords hold the same number.
            get { return Fields.Count; }
        }
    }
}
