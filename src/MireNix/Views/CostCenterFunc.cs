/*
 * Moves cost centre rows between a tab-separated text file, an ODBC database, a DataGridView and
 * the shared table Base.BriveroState.Instance.dtCostCentre. importCostCentre writes a company's
 * class types and classes from the database to a file. LoadCostCentre reads such a file into a
 * four-column table with group rows (class_code "BLANK") placed first. LoadBackToDataTable
 * rebuilds the shared table from the grid, and unloadCostCentre writes a table back in the same
 * file format. Errors raised inside the try blocks are logged and shown in a message box instead
 * of being rethrown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Data.Odbc;
using System.Collections;
using MireNix.Helper;

namespace MireNix.Views
{
    public class CostCenterFunc
    {
        public CostCenterFunc() { }

        /// <summary>
        /// Each line must hold class code, class name, type name and cost type separated by tabs.
        /// On success the returned table has every group row before every class row. If an error
        /// occurs, the table built so far is returned unsorted.
        /// </summary>
        public DataTable LoadCostCentre(String filename)
        {
            DataTable dtTemp = new DataTable();
            DataColumn dc;
            DataRow dr;

            // The file is opened before the try block, so a missing or locked file throws to the
            // caller without being logged.
            StreamReader sr = new StreamReader(new FileStream(filename, FileMode.Open, FileAccess.Read));
            try
            {
                string str = "";
                String id = "";

                dc = new DataColumn("class_code", System.Type.GetType("System.String"));
                dtTemp.Columns.Add(dc);

                dc = new DataColumn("class_Name", System.Type.GetType("System.String"));
                dtTemp.Columns.Add(dc);

                dc = new DataColumn("type_Name", System.Type.GetType("System.String"));
                dtTemp.Columns.Add(dc);

                dc = new DataColumn("cost_type", System.Type.GetType("System.String"));
                dtTemp.Columns.Add(dc);


                // A line with fewer than three tabs makes IndexOf return -1, and Substring then
                // throws, ending the load. Example: "A1\tRent\tOffice\tFixed" gives code A1, name
                // Rent, type Office and cost type Fixed. Any tabs after the third stay in the cost
                // type.
                while (!sr.EndOfStream)
                {
                    str = sr.ReadLine();
                    String x_class_code = str.Substring(0, str.IndexOf("\t"));

                    id = str.Substring(str.IndexOf("\t") + 1);
                    String x_class_name = id.Substring(0, id.IndexOf("\t"));

                    id = id.Substring(id.IndexOf("\t") + 1);
                    String x_type_name = id.Substring(0, id.IndexOf("\t"));

                    id = (id.Substring(id.IndexOf("\t") + 1));
                    String x_cost_type = id;

                    // When a class row's type has no row yet, a group row is inserted ahead of it,
                    // so every type gets a header even if the file has none. Its cost_type stays
                    // DBNull. Group lines read from the file are added without this check.
                    if (x_class_code != "BLANK")
                    {
                        // Single quotes are doubled for the filter expression, so a type such as
                        // O'Neil becomes 'O''Neil' instead of breaking the filter.
                        if (dtTemp.Select("type_Name='" + x_type_name.Replace("'", "''") + "'").Length == 0)
                        {
                            dr = dtTemp.NewRow();
                            dr[0] = "BLANK";
                            dr[1] = "BLANK";
                            dr[2] = x_type_name;
                            dtTemp.Rows.Add(dr);
                        }
                    }

                    dr = dtTemp.NewRow();
                    dr[0] = x_class_code;
                    dr[1] = x_class_name;
                    dr[2] = x_type_name;
                    dr[3] = x_cost_type;
                    dtTemp.Rows.Add(dr);
                }

                // Clone copies only the columns. Group rows are copied first and all other rows
                // after them.
                DataTable dt1 = dtTemp.Clone();

                // to place the cost centre group rows first.....

                foreach (DataRow r in dtTemp.Select("class_code='BLANK'"))
                {
                    DataRow dr1 = dt1.NewRow();

                    dr1[0] = r[0];
                    dr1[1] = r[1];
                    dr1[2] = r[2];
                    dr1[3] = r[3];
                    dt1.Rows.Add(dr1);
                }

                foreach (DataRow r in dtTemp.Select("class_code<>'BLANK'"))
                {
                    DataRow dr1 = dt1.NewRow();

                    dr1[0] = r[0];
                    dr1[1] = r[1];
                    dr1[2] = r[2];
                    dr1[3] = r[3];
                    dt1.Rows.Add(dr1);
                }
                // The sorted copy replaces the result only when the whole file was read without
                // error.
                dtTemp = dt1;
            }
            catch (Exception ex)
            {
                Logger.Error("CostCenterFunc", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                sr.Close();
            }
            return dtTemp;
        }

        /// <summary>
        /// Writes columns 0 to 3 of each row as one tab-separated line, the format LoadCostCentre
        /// parses. A DBNull cost type becomes an empty string, so a group row comes out as
        /// "BLANK\tBLANK\tOffice\t". FileMode.Create truncates an existing file. The method returns
        /// true only if every row was written.
        /// </summary>
        public Boolean unloadCostCentre(String filename, DataTable dt)
        {
            bool bStatus = false;

            StreamWriter sw = new StreamWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));
            try
            {
                foreach (DataRow r in dt.Rows)
                {
                    sw.WriteLine(r[0].ToString() + "\t" + r[1].ToString() + "\t" + r[2].ToString() + "\t" + r[3].ToString());
                }

                bStatus = true;
            }
            catch (Exception ex)
            {
                Logger.Error("CostCenterFunc", ex);
                MessageBox.Show("Unexpected Error Occured:\n" + ex.ToString(), "MireNix");
                bStatus = false;
            }
            finally
            {
                // Flushing and closing in finally keeps whatever lines were written before a
                // failure.
                sw.Flush();
                sw.Close();
            }

            return (bStatus);
        }

        /// <summary>
        /// con is an ODBC connection string, and com_name selects the company through the syscom
        /// subquery. The output file is created before connecting, so a failed connection leaves it
        /// empty. Group lines for every class type are written before the class lines, matching
        /// what LoadCostCentre expects.
        /// </summary>
        public Boolean importCostCentre(String con, String filename, String com_name)
        {
            bool bStatus = false;

            StreamWriter sw = new StreamWriter(new FileStream(filename, FileMode.Create, FileAccess.Write));

            OdbcConnection cnn = new OdbcConnection(con);
            OdbcDataReader dr = null;
            try
            {
                cnn.Open();


                // ODBC binds parameters by the position of each ?, not by name, so the "@name"
                // label has no effect on matching.
                OdbcCommand cmd9 = new OdbcCommand("SELECT type_description FROM gjc_class_type " +
                                                   " WHERE   com_code  = (SELECT com_code FROM syscom WHERE name=?) " +
                                                   " ORDER BY type_description ", cnn);
                cmd9.Parameters.AddWithValue("@name", com_name);
                dr = cmd9.ExecuteReader();
                while (dr.Read())
                {
                    // The trailing tab leaves an empty fourth field, so LoadCostCentre still finds
                    // three tabs on group lines.
                    sw.WriteLine("BLANK\t" + "BLANK\t" + dr[0].ToString() + "\t");
                }
                dr.Close();

                // Joining on both type_code and com_code takes each type description from the same
                // company as the class.
                OdbcCommand cmd1 = new OdbcCommand("SELECT cc.class_code, cc.class_name, td.type_description, cc.cost_type " +
                                                   "FROM gjcclass cc, gjc_class_type td " +
                                                   "WHERE cc.type_code = td.type_code " +
                                                   "AND   cc.com_code  = td.com_code " +
                                                   "AND   cc.com_code  = (SELECT com_code FROM syscom WHERE name=?) " +
                                                   "ORDER BY cc.type_code", cnn);
                cmd1.Parameters.AddWithValue("@name", com_name);
                dr = cmd1.ExecuteReader();
                while (dr.Read())
                {
                    sw.WriteLine(dr[0].ToString() + "\t" + dr[1].ToString() + "\t" + dr[2].ToString() + "\t" + dr[3].ToString());
                }
                dr.Close();

                System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("Import Operation finished Successfully",
                                                                                         "MireNix",
                                                                                         MessageBoxButtons.OK,
                                                                                         MessageBoxIcon.Asterisk);
                bStatus = true;
            }
            catch (Exception ex)
            {
                Logger.Error("CostCenterFunc", ex);
                // The message text separates a missing data source name from other errors so the
                // user gets a specific hint.
                if (ex.GetType() == typeof(OdbcException) && ex.Message.Contains("Data source name not found"))
                {
                    MessageBox.Show("Data Source Error:\nUnable to locate the Database.", "MireNix");
                }
                else
                {
                    MessageBox.Show("Unexpected Error Occured:\n" + ex.Message, "MireNix");
                }
            }
            finally
            {
                // The file and the connection are closed whether the queries succeed or not.
                sw.Close();
                cnn.Close();
            }
            return (bStatus);
        }

        /// <summary>
        /// Replaces the shared table with its existing group rows followed by one row per grid row.
        /// dtCostCentre must already be set. If any cell 1 to 3 of a kept grid row is null,
        /// ToString throws, and the shared table stays unchanged.
        /// </summary>
        public Boolean LoadBackToDataTable(DataGridView dgvCC)
        {
            bool bStatus = false;

            try
            {
                DataRow drTemp;
                // added to preserve the cost centre group while exporting.........START
                DataTable dt = Base.BriveroState.Instance.dtCostCentre.Clone();
                foreach (DataRow r in Base.BriveroState.Instance.dtCostCentre.Select("class_code='BLANK'"))
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = r[0];
                    dr[1] = r[1];
                    dr[2] = r[2];
                    dr[3] = r[3];
                    dt.Rows.Add(dr);
                }
                // added to preserve the cost centre group while exporting.........END

                foreach (DataGridViewRow dgvRows in dgvCC.Rows)
                {
                    // Rows with an empty first cell are skipped. This includes the grid's new-row
                    // placeholder, if shown.
                    if (dgvRows.Cells[0].Value != null)
                    {
                        drTemp = dt.NewRow();
                        drTemp[0] = dgvRows.Cells[0].Value.ToString();
                        drTemp[1] = dgvRows.Cells[1].Value.ToString();
                        drTemp[2] = dgvRows.Cells[2].Value.ToString();
                        drTemp[3] = dgvRows.Cells[3].Value.ToString();
                        dt.Rows.Add(drTemp);
                    }
                }
                // Assigning a new table means any code still holding the old reference keeps
                // seeing the old rows.
                Base.BriveroState.Instance.dtCostCentre = dt;
                bStatus = true;
            }
            catch (Exception ex)
            {
                Logger.Error("CostCenterFunc", ex);
                MessageBox.Show("Unexpected Error Occured:\n" + ex.ToString(), "MireNix");
                bStatus = false;
            }
            return (bStatus);
        }

        // to get the distinct value for the particular column name provided
        public ArrayList GetDistictColumn(DataRow[] drTemp, String columnName)
        {
            ArrayList columnNameList = new ArrayList();
            try
            {
                foreach (DataRow row in drTemp)
                {
                    if (!columnNameList.Contains(row[columnName].ToString()))
                    {
                        columnNameList.Add(row[columnName].ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error("CostCenterFunc", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return (columnNameList);
        }
    }
}
