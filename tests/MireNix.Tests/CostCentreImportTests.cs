/*
 * Checks that importing cost centres from the ERP database writes a tab-separated file holding one
 * company's groups and classes, and that LoadCostCentre reads that file back into a table. The
 * first test seeds two companies that share type code T1, runs the import inside
 * ProgramSupport.Answering to collect the message boxes, then checks the file lines and the loaded
 * rows. The second test points the import at an unknown data source and checks the failure message
 * and the empty file. Each test makes its own temporary file and deletes it in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MireNix.Views;
using Xunit;

namespace MireNix.Tests
{
    /// <summary>
    /// Import Cost Centre against the ERP database stand-in (stubs/erp: PostgreSQL reached through
    /// the ODBC data source that the program's setting ErpConnection names; stubs/erp/start.sh
    /// must have run). Needs a display for the message boxes that the import shows.
    /// </summary>
    public class CostCentreImportTests
    {
        /// <summary>
        /// Both the seeding and the import in the first test use this data source, so they work on
        /// the same database.
        /// </summary>
        private const string ErpConnection = "DSN=MireNixERP";

        /// <summary>Two companies, both with a group of type T1, so only the company keeps them apart.</summary>
        private static void LoadTwoCompanies()
        {
            using (OdbcConnection cnn = new OdbcConnection(ErpConnection))
            {
                cnn.Open();
                // Empties all three tables, so each run starts from only the rows below, whatever
                // an earlier run left.
                foreach (string table in new[] { "gjcclass", "gjc_class_type", "syscom" })
                    new OdbcCommand("DELETE FROM " + table, cnn).ExecuteNonQuery();

                Insert(cnn, "INSERT INTO syscom (com_code, name) VALUES (?, ?)", "HD", "Harbour Developments");
                Insert(cnn, "INSERT INTO syscom (com_code, name) VALUES (?, ?)", "RH", "Ridge Holdings");

                Insert(cnn, "INSERT INTO gjc_class_type (com_code, type_code, type_description) VALUES (?, ?, ?)", "HD", "T1", "Construction");
                Insert(cnn, "INSERT INTO gjc_class_type (com_code, type_code, type_description) VALUES (?, ?, ?)", "HD", "T2", "Land");
                Insert(cnn, "INSERT INTO gjc_class_type (com_code, type_code, type_description) VALUES (?, ?, ?)", "HD", "T3", "Owner's costs");
                Insert(cnn, "INSERT INTO gjc_class_type (com_code, type_code, type_description) VALUES (?, ?, ?)", "RH", "T1", "Marketing");

                // Class 110 is inserted before 100, so the two T1 classes are not checked in
                // insertion order; the test sorts them before comparing.
                Insert(cnn, "INSERT INTO gjcclass (com_code, class_code, class_name, type_code, cost_type) VALUES (?, ?, ?, ?, ?)", "HD", "110", "Concrete", "T1", "C");
                Insert(cnn, "INSERT INTO gjcclass (com_code, class_code, class_name, type_code, cost_type) VALUES (?, ?, ?, ?, ?)", "HD", "200", "Land purchase", "T2", "L");
                Insert(cnn, "INSERT INTO gjcclass (com_code, class_code, class_name, type_code, cost_type) VALUES (?, ?, ?, ?, ?)", "HD", "100", "Earthworks", "T1", "C");
                // Ridge Holdings' class under its own T1 "Marketing" is the row the import for
                // Harbour Developments must leave out.
                Insert(cnn, "INSERT INTO gjcclass (com_code, class_code, class_name, type_code, cost_type) VALUES (?, ?, ?, ?, ?)", "RH", "300", "Advertising", "T1", "M");
            }
        }

        private static void Insert(OdbcConnection cnn, string sql, params string[] values)
        {
            using (OdbcCommand cmd = new OdbcCommand(sql, cnn))
            {
                // ODBC fills the ? placeholders by position, so the order values are added decides
                // which ? each fills; the names @p0, @p1 and so on only keep them apart.
                foreach (string value in values) cmd.Parameters.AddWithValue("@p" + cmd.Parameters.Count, value);
                cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void ImportWritesOnlyTheCompanysGroupsThenClassesAndLoadReadsThemBack()
        {
            LoadTwoCompanies();
            // The "N" format gives 32 hex digits without hyphens, so each run gets its own file
            // name.
            string file = Path.Combine(Path.GetTempPath(), "feaso_costcentre_" + Guid.NewGuid().ToString("N") + ".txt");
            CostCenterFunc ccFunc = new CostCenterFunc();

            try
            {
                bool imported = false;
                // The lambda stores importCostCentre's result in imported, while Answering returns
                // the texts of the dialogs shown during the call.
                List<string> shown = ProgramSupport.Answering(() => imported = ccFunc.importCostCentre(ErpConnection, file, "Harbour Developments"));

                Assert.True(imported);
                Assert.Equal(new[] { "MireNix: Import Operation finished Successfully" }, shown);

                string[] lines = File.ReadAllLines(file);
                // The three group lines come first: BLANK in both class fields and an empty cost
                // type, so each line ends in a tab.
                Assert.Equal(new[] { "BLANK\tBLANK\tConstruction\t", "BLANK\tBLANK\tLand\t", "BLANK\tBLANK\tOwner's costs\t" }, lines.Take(3));
                // The classes come ordered by their group's type code.
                Assert.Equal(new[] { "100\tEarthworks\tConstruction\tC", "110\tConcrete\tConstruction\tC" }, lines.Skip(3).Take(2).OrderBy(l => l));
                Assert.Equal("200\tLand purchase\tLand\tL", lines[5]);
                // Six lines: HD's three groups and its three classes, none of Ridge Holdings'.
                Assert.Equal(6, lines.Length);

                DataTable table = ccFunc.LoadCostCentre(file);

                // The column names keep the mixed case that LoadCostCentre gives them.
                Assert.Equal(new[] { "class_code", "class_Name", "type_Name", "cost_type" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(new[] { "BLANK|BLANK|Construction|", "BLANK|BLANK|Land|", "BLANK|BLANK|Owner's costs|" },
                    table.Rows.Cast<DataRow>().Take(3).Select(r => string.Join("|", r.ItemArray)));
                Assert.Equal(new[] { "100|Earthworks|Construction|C", "110|Concrete|Construction|C", "200|Land purchase|Land|L" },
                    table.Rows.Cast<DataRow>().Skip(3).Select(r => string.Join("|", r.ItemArray)).OrderBy(r => r));
                Assert.DoesNotContain(table.Rows.Cast<DataRow>(), r => (string)r["type_Name"] == "Marketing" || (string)r["class_code"] == "300");
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ImportFromAnUnknownDataSourceSaysTheDatabaseCannotBeLocated()
        {
            string file = Path.Combine(Path.GetTempPath(), "feaso_costcentre_" + Guid.NewGuid().ToString("N") + ".txt");

            try
            {
                // Starting from true means the assertion below proves the import returned false,
                // not that the variable kept its default.
                bool imported = true;
                List<string> shown = ProgramSupport.Answering(() => imported = new CostCenterFunc().importCostCentre("DSN=NoSuchErpDatabase", file, "Harbour Developments"));

                Assert.False(imported);
                Assert.Single(shown);
                Assert.Contains("Unable to locate the Database", shown[0]);
                // FileInfo.Length throws for a missing file, so this also checks that the file
                // exists, with nothing written to it.
                Assert.Equal(0, new FileInfo(file).Length);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
