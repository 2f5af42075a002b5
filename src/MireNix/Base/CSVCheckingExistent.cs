/*
 * Creates two lookup CSV files next to the executable when they are absent: a country table and a
 * state table. CheckAndCreateCSV tests each path on its own. For each missing file it builds an
 * in-memory DataTable of fixed rows and passes it, with that path, to CsvWriter.WriteCsv. A file
 * that already exists is left as it is, so its contents are neither checked nor refreshed here.
 * The state rows point at countries through CountryId, which has to match an Id in the country
 * table.
 */
using System.Collections.Generic;

using System.IO;
using System.Data;
using System.Windows.Forms;

namespace MireNix.Base
{
    public class CSVCheckingExistent
    {

		/// <summary>
		/// Both paths join the executable's folder and the file name with a backslash, so the files
		/// sit beside the program rather than in the current working directory. The fields are
		/// static and not readonly, so a change to them affects every later call.
		/// </summary>
		private static string _fileCountry = Application.StartupPath + "\\feaso_countries.csv";
        private static string _fileState = Application.StartupPath + "\\feaso_states.csv";

		/// <summary>
		/// Each block runs only when File.Exists reports its file missing, so once both files exist
		/// a repeated call does nothing.
		/// </summary>
		public static void CheckAndCreateCSV()
		{

            // check that the csv file exists
            if (File.Exists(_fileCountry) == false)
			{
                // The columns are created by name only, which makes each one a string column. The
                // row values below are placed by index 0 to 4 in this column order.
                DataTable dt = new DataTable();

				// columns
				dt.Columns.AddRange(new DataColumn[] 
					{
                        new DataColumn("Id"), 
                        new DataColumn("Country"),
                        new DataColumn("Culture"),
                        new DataColumn("TaxUnit"),
                        new DataColumn("Weekstart")
					});

				// data
				for (int i = 0; i < 6; i++)
				{
					// we will create six records
					DataRow dr = dt.NewRow();
					// The loop bound and the case labels have to agree. If the bound is higher
					// than the last case, the extra pass adds a row with every field empty. If it
					// is lower, the later cases never run.
					switch (i)
					{
						case 0:
							// Id is the loop index plus one, so the six countries get Ids 1 to 6,
							// and Australia at index 0 gets Id 1.
							dr[0] = (i + 1);	// ID
                            dr[1] = "Australia";	// Country
                            dr[2] = "en-AU";
							dr[3] = "GST";		// Tax Unit
                            // Every country row uses Monday as its week start.
                            dr[4] = "Monday";		// WeekStart
							break;
                        case 1:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "United Kingdom";		// Country
                            dr[2] = "en-GB";
                            dr[3] = "VAT";		// Tax Unit
                            dr[4] = "Monday";		// WeekStart	
							break;
                        case 2:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "United Arab Emirates";// Country
                            dr[2] = "ar-AE";
                            dr[3] = "TAX1";		// Tax Unit
                            dr[4] = "Monday";		// WeekStart
							break;
                        case 3:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "Malaysia";		// Country
                            dr[2] = "ms-MY";
                            dr[3] = "TAX2";		// Tax Unit
                            dr[4] = "Monday";		// WeekStart
							break;
                        case 4:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "Republic of Indonesia";		// Country
                            dr[2] = "id-ID";
                            dr[3] = "TAX3";		// Tax Unit
                            dr[4] = "Monday";		// WeekStart
							break;
                        case 5:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "South Africa";		// Country
                            dr[2] = "en-ZA";
                            dr[3] = "TAX4";		// Tax Unit
                            dr[4] = "Monday";		// WeekStart
							break;
					}

					// NewRow only creates a row that matches the table's columns; it joins the
					// table here, after the switch has filled it.
					dt.Rows.Add(dr);
				}

				// write the csv file
                CsvReader_CSVWriter.CsvWriter cw = new CsvReader_CSVWriter.CsvWriter();
                // If this write throws, the exception leaves the method and the state file check
                // below is never reached.
                cw.WriteCsv(dt, _fileCountry);
            }

            // This check is separate from the country check, so deleting only the state file
            // regenerates just the state rows.
            if (File.Exists(_fileState) == false)
            {
                DataTable dt = new DataTable();

                // columns
                dt.Columns.AddRange(new DataColumn[] 
					{
                        new DataColumn("Id"), 
                        new DataColumn("State"),
                        new DataColumn("Abbr"),
                        new DataColumn("CountryId"),
                        new DataColumn("Default")
					});

                // Data

                for (int i = 0; i < 7; i++)
                {
                    // we will create seven records
                    DataRow dr = dt.NewRow();
                    // This follows the country loop's pattern, with seven passes and one case
                    // each, and the bound must change along with the cases.
                    switch (i)
                    {
                        case 0:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "New South Wales";	// State
                            dr[2] = "NSW";
                            // CountryId "1" matches the Id the country loop gives Australia (0 +
                            // 1), so every state row points at that country.
                            dr[3] = "1";		// Country Id
                            // Default is "1" on all seven state rows.
                            dr[4] = "1";		// Default
                            break;
                        case 1:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "Queensland";		// State
                            dr[2] = "QLD";
                            dr[3] = "1";		// Country Id
                            dr[4] = "1";		// Default	
                            break;
                        case 2:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "Victoria";// State
                            dr[2] = "VIC";
                            dr[3] = "1";		// Country Id
                            dr[4] = "1";		// Default
                            break;
                        case 3:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "South Australia";		// State
                            dr[2] = "SA";
                            dr[3] = "1";		// Country Id
                            dr[4] = "1";		// Default
                            break;
                        case 4:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "Western Australia";		// State
                            dr[2] = "WA";
                            dr[3] = "1";		// Country Id
                            dr[4] = "1";		// Default
                            break;
                        case 5:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "Australian Capital Teritory";		// State
                            dr[2] = "ACT";
                            dr[3] = "1";		// Country Id
                            dr[4] = "1";		// Default
                            break;
                        case 6:
                            dr[0] = (i + 1);	// ID
                            dr[1] = "Tasmania";		// State
                            dr[2] = "TAS";
                            dr[3] = "1";		// Country Id
                            dr[4] = "1";		// Default
                            break;
                    }

                    dt.Rows.Add(dr);
                }

                // write the csv file
                CsvReader_CSVWriter.CsvWriter cw = new CsvReader_CSVWriter.CsvWriter();
                cw.WriteCsv(dt, _fileState);
            }
		}
	}
}
