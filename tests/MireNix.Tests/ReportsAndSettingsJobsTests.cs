/*
 * Drives the running program's main window through its menus, dialogs and controls to check report
 * titles, printing, spreadsheet and ERP export, sensitivity tables and graphs, settings, cost
 * centres, and the help, About and licence jobs. Each test opens its own main window and disposes
 * it in a finally block. Dialogs and message boxes are answered by handlers passed to
 * ProgramSupport.Answering, which return true for a form they dealt with; the list it returns is
 * checked against the message texts the job should or should not show. Files beside the program
 * are restored by KeepingFile, and static settings changed through reflection are set back, so the
 * tests leave shared state as they found it. Most project tests first build a blank master project
 * holding one Developer project with a 25,000 earthworks cost, then choose the tab or grid that
 * the menu command acts on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;
using MireNix.Reporting;
using MireNix.Views;
using Xunit;

namespace MireNix.Tests
{
    /// <summary>
    /// Report titles, printing, export, sensitivity, options, system configuration,
    /// cost centres, trades, the licence check, About, the user guide and the window list.
    /// </summary>
    public class ReportsAndSettingsJobsTests
    {
        /// <summary>Runs the action with the named file beside the program put back as it was afterwards.</summary>
        private static void KeepingFile(string name, Action action)
        {
            // The program folder is prepared first, so Application.StartupPath holds the shipped
            // files before the file's bytes are read.
            ProgramSupport.PrepareProgramFolder();
            string path = Path.Combine(Application.StartupPath, name);
            // A null here records that the file did not exist before, so the finally block deletes
            // whatever the action created instead of writing bytes back.
            byte[] saved = File.Exists(path) ? File.ReadAllBytes(path) : null;
            try
            {
                action();
            }
            finally
            {
                // Restoring in finally means a failed assertion inside the action still leaves the
                // file as it was for the next test.
                if (saved != null) File.WriteAllBytes(path, saved);
                else File.Delete(path);
            }
        }

        /// <summary>
        /// Clicks the button once the answering timer's tick is over, so that the message boxes the
        /// click opens are answered too.
        /// </summary>
        private static bool ClickLater(Form form, string text)
        {
            // BeginInvoke queues the click on the form's message loop, so it runs after the
            // current handler returns. True is returned at once, while the click is still pending,
            // so the form counts as handled.
            form.BeginInvoke((Action)(() => ProgramSupport.ClickButton(form, text)));
            return true;
        }

        /// <summary>
        /// Answers the Property Manager report setup by moving the first cost group into Costs 1
        /// and pressing OK.
        /// </summary>
        private static bool ReportSetupAnswer(Form form)
        {
            // False for any other form lets the caller's other handling answer it, which is why
            // this answer can be passed wherever the report setup may appear.
            if (!(form is ReportSetup1)) return false;
            // Index 0 takes the first cost group in the pool list; button4 then moves that
            // selection across before OK closes the setup.
            ListBox pool = ProgramSupport.AllControls(form).OfType<ListBox>().First(l => l.Name == "lbAllCost");
            pool.SelectedIndex = 0;
            ProgramSupport.AllControls(form).OfType<Button>().First(b => b.Name == "button4").PerformClick();
            ProgramSupport.ClickButton(form, "OK");
            return true;
        }

        /// <summary>File > New > Use Blank Master Project, then File > Add New > Use Blank Project.</summary>
        private static Project NewMasterProjectWithProject(ViewBriveroDCF shell)
        {
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
            // Adding a project opens the report setup, so ReportSetupAnswer is given here and not
            // for the master project.
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "Use Blank Project"), ReportSetupAnswer);
            Application.DoEvents();
            // Single fails the test unless exactly one project was added under the new master
            // project.
            return BriveroState.Instance.MasterProject.Projects.Cast<Project>().Single();
        }

        /// <summary>
        /// File > New > Use Blank Master Project, then File > Add New > New Project Wizard with a
        /// Developer report template.
        /// </summary>
        private static Project NewMasterProjectWithDeveloperProject(ViewBriveroDCF shell)
        {
            // The blank master project is made first; the wizard that follows adds its project to
            // it.
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
            // The master project's state, chosen in its properties (the normal template has none).
            BriveroState.Instance.MasterProject.StateRegion = BriveroState.Instance.MasterProject.StateRegions.Cast<State>().First();
            // Forms other than the wizard go to ReportSetupAnswer, so the report setup the new
            // project raises is answered by the same handler.
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "New Project Wizard"), f =>
            {
                if (!(f is ViewWizard)) return ReportSetupAnswer(f);
                DataGridView grid = ProgramSupport.AllControls(f).OfType<DataGridView>().First();
                // Row labels are compared after trimming trailing spaces and asterisks, so the
                // Description row is found even when its label carries a marker. The name Tower
                // later becomes the sheet name in the Excel export test.
                grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString().TrimEnd(' ', '*') == "Description").Cells[1].Value = "Tower";
                return ProgramSupport.ClickButton(f, "OK");
            });
            Application.DoEvents();
            Project project = BriveroState.Instance.MasterProject.Projects.Cast<Project>().Single();
            // Asserting the template here lets every test built on this helper rely on the
            // Developer reports and sensitivity pages being present.
            Assert.Equal("Developer", project.ReportTemplate);
            return project;
        }

        /// <summary>
        /// Answers Mono's save file dialog (a form owned by the dialog) by typing the file name
        /// and pressing its Save button.
        /// </summary>
        private static Func<Form, bool> SaveFileAnswer(string path)
        {
            return form =>
            {
                // The dialog's own form keeps its FileDialog in a private field named owner. Any
                // form without that field, or whose owner is not a FileDialog, gives false so
                // other handlers can answer it.
                FieldInfo owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                FileDialog dialog = owner == null ? null : owner.GetValue(form) as FileDialog;
                if (dialog == null) return false;
                // The file name box and the Save button are private fields of Mono's FileDialog,
                // read through reflection because the dialog exposes no way to fill them in.
                ComboBox name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                Button accept = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                name.Text = path;
                accept.PerformClick();
                return true;
            };
        }

        /// <summary>A click of the user on the control.</summary>
        private static void ClickOn(Control control)
        {
            // OnClick is protected, so it is invoked through reflection; DoEvents then lets the
            // click handlers finish before the test goes on. Clicking a grid this way makes it the
            // one that Print and Export Grid to Excel act on, as the tests below rely on.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>
        /// Sets an axis as the user does: drops the axis button down, opens the list of accounts
        /// and transactions, picks the item, sets the deviation span and closes the popup again.
        /// </summary>
        private static void ChooseAxis(List<Control> controls, string buttonName, object item, int percent)
        {
            // The span editor and the selection list are shared by every axis in the popup, so
            // they are found by name once and the button name picks the axis being set.
            Infragistics.Win.UltraWinEditors.UltraNumericEditor span = controls.OfType<Infragistics.Win.UltraWinEditors.UltraNumericEditor>().Single(c => c.Name == "axisChange");
            Infragistics.Win.UltraWinEditors.UltraComboEditor combo = controls.OfType<Infragistics.Win.UltraWinEditors.UltraComboEditor>().Single(c => c.Name == "axisSelection");
            Infragistics.Win.Misc.UltraDropDownButton button = controls.OfType<Infragistics.Win.Misc.UltraDropDownButton>().Single(b => b.Name == buttonName);
            button.DropDown();
            Application.DoEvents();
            // Setting SelectedItem in code does not raise the selection-committed event, so the
            // drop-down and commit handlers are raised by hand, in the order a user's pick would
            // raise them.
            typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
            // DataValue is compared with ==, which is reference equality on object, so the exact
            // transaction or account instance from the project must be passed.
            combo.SelectedItem = combo.Items.Cast<Infragistics.Win.ValueListItem>().First(i => i.DataValue == item);
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
            // The span is given in whole percent; the model later holds it as a fraction, so 10
            // becomes 0.1 and 5 becomes 0.05 in AxisHorizontal.Changed and AxisVertical.Changed.
            span.Value = percent;
            button.CloseUp();
            Application.DoEvents();
        }

        /// <summary>Clicks the tab of the named page in the project window, and the tabs of the pages around it first.</summary>
        private static void OpenTab(Control view, string pageName)
        {
            // Walking up from the page to the view collects every tab page on the way. Inserting
            // each at the front puts the outermost page first, so outer tabs are selected before
            // the nested tab that holds the named page.
            List<Control> pages = new List<Control>();
            for (Control c = ProgramSupport.AllControls(view).Single(x => x.Name == pageName); c != null && c != view; c = c.Parent)
                if (c is Infragistics.Win.UltraWinTabControl.UltraTabPageControl) pages.Insert(0, c);
            foreach (Control page in pages)
            {
                // For each page, the tab control owning a tab for that page is looked up, its tab
                // is selected, and the control is clicked so its selection handlers run as for a
                // user.
                Infragistics.Win.UltraWinTabControl.UltraTabControl tabs = ProgramSupport.AllControls(view).OfType<Infragistics.Win.UltraWinTabControl.UltraTabControl>()
                    .First(t => t.Tabs.Cast<Infragistics.Win.UltraWinTabControl.UltraTab>().Any(tab => tab.TabPage == page));
                tabs.SelectedTab = tabs.Tabs.Cast<Infragistics.Win.UltraWinTabControl.UltraTab>().First(tab => tab.TabPage == page);
                ClickOn(tabs);
            }
        }

        /// <summary>A Developer project whose one cost transaction is Earthworks of 25,000.</summary>
        private static Transaction AddEarthworks(Project project)
        {
            // The description holds two parts split by a tilde: the part before it shows as the
            // trade (Earthworks) and the part after as the item (Bulk excavation), as the View
            // Trade rows and the Gantt labels in the tests below show.
            Transaction transaction = project.NewTransaction();
            transaction.Description = "Earthworks~Bulk excavation";
            ((CostDollar)transaction.Cost).Dollar = 25000;
            // Refresh recalculates the project, so the reports, grids and sensitivity pages read
            // the new 25,000 cost.
            project.Refresh();
            return transaction;
        }

        /// <summary>
        /// File > Print answered with OK, to the printer stand-in (stubs/printer), which writes
        /// the PDF under ~/PDF; returns what the tool (pdftotext, pdftoppm) writes of the new PDF.
        /// </summary>
        private static byte[] Print(ViewBriveroDCF shell, string tool, string options, Action<Form> choose = null)
        {
            // The printer writes each job as a PDF under the user's PDF folder, where this method
            // looks for the new file.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // Starting one second early allows for coarse file timestamps, so a PDF written in the
            // same second as the click still counts as new.
            DateTime started = DateTime.Now.AddSeconds(-1);
            string[] before = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0];
            // The handler answers only the common print dialog; the optional choose action sets
            // its fields, such as the copy count, before OK.
            List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Print..."),
                f =>
                {
                    if (f.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm") return false;
                    if (choose != null) choose(f);
                    return ProgramSupport.ClickButton(f, "OK");
                });
            // An empty list means the print ran without any message box.
            Assert.Empty(shown);
            string pdf = null;
            // Printing finishes out of process, so the folder is polled up to 60 times at 500 ms,
            // 30 seconds in all. PDFs present before the click are skipped, and so is any file
            // older than the start time.
            for (int i = 0; i < 60 && pdf == null; i++)
            {
                System.Threading.Thread.Sleep(500);
                pdf = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").Except(before).FirstOrDefault(p => File.GetLastWriteTime(p) >= started) : null;
            }
            Assert.NotNull(pdf);
            try
            {
                // The tool gets the quoted PDF path and then the options; with "-" for pdftotext,
                // or with no output name for pdftoppm, it writes to standard output, which is
                // copied whole before the process is awaited.
                System.Diagnostics.Process run = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(tool, "\"" + pdf + "\" " + options) { UseShellExecute = false, RedirectStandardOutput = true });
                MemoryStream output = new MemoryStream();
                run.StandardOutput.BaseStream.CopyTo(output);
                run.WaitForExit();
                return output.ToArray();
            }
            finally
            {
                // The PDF is deleted in finally, so a later print's search never finds it and the
                // folder does not fill up.
                File.Delete(pdf);
            }
        }

        /// <summary>
        /// Disposes the main window, its project windows first: Mono's MDI client throws when a
        /// child leaves it while the main window itself is being disposed.
        /// </summary>
        private static void CloseMainWindow(ViewBriveroDCF shell)
        {
            // The children are disposed in reverse order of MdiChildren, then the main window, so
            // no child is left in the MDI client when the main window is disposed.
            foreach (Form child in shell.MdiChildren.Reverse()) child.Dispose();
            shell.Dispose();
        }

        [Fact]
        public void LicenceCheckWithoutAKeyRefusesToGoOn()
        {
            ProgramSupport.PrepareProgramFolder();
            // The test relies on the prepared program folder holding no key file.
            Assert.False(File.Exists(Path.Combine(Application.StartupPath, "feaso.key")));

            // Starting at true means the assertion below can only pass if CheckSecurty really
            // returned false.
            bool passed = true;
            List<string> shown = ProgramSupport.Answering(() => passed = SecurityHelper.CheckSecurty(), ProgramSupport.Expecting("Your serial key is invalid"));

            Assert.False(passed);
            Assert.Single(shown);
            Assert.Contains("Your serial key is invalid", shown[0]);
        }

        [Fact]
        public void UserGuideWithoutTheHelpFileSaysSo()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                KeepingFile("MireNix_Help.chm", () =>
                {
                    // The help file is deleted inside KeepingFile, so the shipped copy is written
                    // back afterwards for the help viewer test.
                    File.Delete(Path.Combine(Application.StartupPath, "MireNix_Help.chm"));
                    List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Help", "User Guide"), ProgramSupport.Expecting("Cannot find the MireNix_Help.chm file"));

                    Assert.Single(shown);
                    Assert.Contains("Cannot find the MireNix_Help.chm file", shown[0]);
                });
            }
            finally
            {
                shell.Dispose();
            }
        }

        [Fact]
        public void UserGuideOpensTheShippedHelpFileInTheHelpViewer()
        {
            // The help viewer that Mono starts is, for this test only, a script that writes down
            // the file it was given.
            string given = Path.Combine(Path.GetTempPath(), "mirenix-help-" + Guid.NewGuid().ToString("N"));
            // The script writes its first argument to a temporary file and renames it into place
            // with mv, so the polling loop below never reads a half-written path.
            File.WriteAllText(given + ".sh", "#!/bin/sh\nprintf '%s' \"$1\" > '" + given + ".tmp' && mv '" + given + ".tmp' '" + given + "'\n");
            // chmod +x makes the script runnable as the help viewer.
            System.Diagnostics.Process.Start("chmod", "+x \"" + given + ".sh\"").WaitForExit();
            string viewer = Environment.GetEnvironmentVariable("MONO_HELP_VIEWER");
            // The earlier value of MONO_HELP_VIEWER is kept and set back in finally, so other
            // tests see the environment unchanged.
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", given + ".sh");
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Help", "User Guide"));
                // The viewer is started as a separate process, so the test waits up to 100 times
                // 100 ms, ten seconds in all, for the script's output file.
                for (int wait = 0; wait < 100 && !File.Exists(given); wait++) System.Threading.Thread.Sleep(100);

                Assert.Empty(shown);
                string guide = File.ReadAllText(given);
                Assert.Equal(Path.Combine(Application.StartupPath, "MireNix_Help.chm"), guide);
                // The first four bytes are read as characters and compared with ITSF, the
                // signature a compiled HTML help file starts with, so the file handed over is the
                // real guide and not an empty one.
                Assert.Equal("ITSF", new string(File.ReadAllBytes(guide).Take(4).Select(b => (char)b).ToArray()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
                shell.Dispose();
                File.Delete(given + ".sh");
                File.Delete(given);
            }
        }

        [Fact]
        public void AboutShowsTheApplicationAndItsLicence()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                string title = null;
                List<string> labels = null;
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Help", "About Brivero"), f =>
                {
                    if (!(f is ViewAboutCalmevia)) return false;
                    title = f.Text;
                    labels = ProgramSupport.AllControls(f).OfType<Label>().Select(l => l.Text).ToList();
                    return ProgramSupport.ClickButton(f, "OK");
                });

                Assert.Empty(shown);
                Assert.Equal("About Brivero - Feasibility", title);
                Assert.Contains("Brivero - Feasibility the Property Investment Forcasting System.", labels);
            }
            finally
            {
                shell.Dispose();
            }
        }

        [Fact]
        public void ImportCostCentreToolImportsTheCompanyAndReloadsTheTable()
        {
            // The ERP source is reached through the MireNixERP ODBC data source. Its company,
            // class type and class tables are emptied, then filled with one company HD, one class
            // type T1 and one class 410, so the import sees exactly these rows.
            using (OdbcConnection cnn = new OdbcConnection("DSN=MireNixERP"))
            {
                cnn.Open();
                foreach (string table in new[] { "gjcclass", "gjc_class_type", "syscom" })
                    new OdbcCommand("DELETE FROM " + table, cnn).ExecuteNonQuery();
                new OdbcCommand("INSERT INTO syscom (com_code, name) VALUES ('HD', 'Harbour Developments')", cnn).ExecuteNonQuery();
                new OdbcCommand("INSERT INTO gjc_class_type (com_code, type_code, type_description) VALUES ('HD', 'T1', 'Civil works')", cnn).ExecuteNonQuery();
                new OdbcCommand("INSERT INTO gjcclass (com_code, class_code, class_name, type_code, cost_type) VALUES ('HD', '410', 'Drainage', 'T1', 'C')", cnn).ExecuteNonQuery();
            }

            KeepingFile("feaso_costcentre.txt", () =>
            {
                ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
                try
                {
                    // The test host does not read the program's App.config, which names the ERP data source.
                    typeof(ViewBriveroDCF).GetField("strCon", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(shell, "DSN=MireNixERP");

                    List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Import Cost Centre"), f =>
                    {
                        if (!(f is ViewImportCostCentre)) return false;
                        // The import form has a single text box, which takes the company name
                        // Harbour Developments inserted above.
                        ProgramSupport.AllControls(f).OfType<TextBox>().Single().Text = "Harbour Developments";
                        return ClickLater(f, "Import");
                    });

                    Assert.Equal(new[] { "MireNix: Import Operation finished Successfully" }, shown);
                    // After the import the table holds a BLANK row for the class type, with an
                    // empty cost type, followed by class 410 with type Civil works and cost type
                    // C.
                    Assert.Equal(new[] { "BLANK|BLANK|Civil works|", "410|Drainage|Civil works|C" },
                        BriveroState.Instance.dtCostCentre.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
                }
                finally
                {
                    shell.Dispose();
                }
            });
        }

        [Fact]
        public void ViewCostCentreWritesTheEditedRowsToTheCostCentreFile()
        {
            KeepingFile("feaso_costcentre.txt", () =>
            {
                ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
                try
                {
                    List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "View Cost Centre"), f =>
                    {
                        if (!(f is ViewCostCentre)) return false;
                        DataGridView grid = ProgramSupport.AllControls(f).OfType<DataGridView>().Single();
                        // The row with code 100 is renamed and a row with code 110 is added, so
                        // the saved file must show both an edited row and a new row.
                        DataGridViewRow earthworks = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "100");
                        earthworks.Cells[1].Value = "Bulk earthworks";
                        grid.Rows.Add("110", "Concrete", "Construction", "C");
                        return ClickLater(f, "OK");
                    });

                    Assert.Empty(shown);
                    string[] lines = File.ReadAllLines(Path.Combine(Application.StartupPath, "feaso_costcentre.txt"));
                    Assert.Contains("100\tBulk earthworks\tConstruction\tC", lines);
                    Assert.Contains("110\tConcrete\tConstruction\tC", lines);
                    // The BLANK row for the Construction type is expected in the file as well as
                    // the rows the user entered.
                    Assert.Contains("BLANK\tBLANK\tConstruction\t", lines);
                    // The row count must match the file's line count, so the in-memory table is
                    // checked as reloaded from the file just written.
                    Assert.Equal(lines.Length, BriveroState.Instance.dtCostCentre.Rows.Count);
                }
                finally
                {
                    shell.Dispose();
                }
            });
        }

        [Fact]
        public void MainWindowAsksForCostCentresUntilTheTableHasRows()
        {
            KeepingFile("feaso_costcentre.txt", () =>
            {
                // An empty cost-centre file and LogOff leave the shared state with no cost
                // centres, so the new window finds the table empty when it is shown.
                File.WriteAllText(Path.Combine(Application.StartupPath, "feaso_costcentre.txt"), "");
                BriveroState.LogOff();
                // The window is built directly and registered as BriveroState.Shell instead of
                // through OpenMainWindow, so its Show runs the empty-table check inside Answering
                // below.
                ViewBriveroDCF shell = new ViewBriveroDCF();
                BriveroState.Shell = shell;
                try
                {
                    Assert.Equal(0, BriveroState.Instance.dtCostCentre.Rows.Count);
                    int asked = 0;
                    List<string> shown = ProgramSupport.Answering(() => { shell.Show(); Application.DoEvents(); }, f =>
                    {
                        if (!(f is ViewCostCentre)) return false;
                        // The first time the user closes the list empty, so it is asked for again.
                        if (asked++ > 0)
                            ProgramSupport.AllControls(f).OfType<DataGridView>().Single().Rows.Add("100", "Earthworks", "Construction", "C");
                        return ClickLater(f, "OK");
                    });

                    // The list is shown twice: closed empty once, then with row 100 added. The
                    // empty-table message is expected twice, and the row added on the second pass
                    // must reach the file.
                    Assert.Equal(2, asked);
                    Assert.Equal(2, shown.Count(s => s.Contains("Cost Centre inoformation is Empty")));
                    Assert.Contains("100\tEarthworks\tConstruction\tC", File.ReadAllLines(Path.Combine(Application.StartupPath, "feaso_costcentre.txt")));
                }
                finally
                {
                    shell.Dispose();
                }
            });
        }

        [Fact]
        public void ApplicationOptionsEditedInTheSettingsGridAreKeptAtLogOff()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            // The starting SaveIn value is kept so the finally block can put it back for later
            // tests.
            int before = BriveroState.Instance.ApplicationSettings.SaveIn;
            try
            {
                // The settings grid is found as the PropertyGrid showing a MainApplication, and
                // must show the very ApplicationSettings instance, not a copy.
                PropertyGrid settings = ProgramSupport.AllControls(shell).OfType<PropertyGrid>().Single(g => g.SelectedObject is MainApplication);
                Assert.Same(BriveroState.Instance.ApplicationSettings, settings.SelectedObject);
                GridItem root = settings.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                // From the root item, categories are one level down and properties two, so
                // SelectMany over the categories finds the SaveIn row; Single fails if the label
                // is missing or repeated.
                GridItem saveIn = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == "SaveIn");
                // Setting the value through the row's PropertyDescriptor writes it as the grid
                // would when the user edits the cell.
                saveIn.PropertyDescriptor.SetValue(settings.SelectedObject, 500);

                BriveroState.LogOff();

                Assert.Equal(120, BriveroState.Instance.ApplicationSettings.SaveIn);
            }
            finally
            {
                BriveroState.Instance.ApplicationSettings.SaveIn = before;
                shell.Dispose();
            }
        }

        [Fact]
        public void SystemConfigurationWritesTheDefaultsThatANewBlankMasterProjectTakes()
        {
            // The tax unit, currency and week-start settings are private static fields, read and
            // later written through reflection; their values are kept in before and restored in
            // finally.
            FieldInfo taxUnit = typeof(CommonSettings).GetField("strTAXUNIT", BindingFlags.Static | BindingFlags.NonPublic);
            FieldInfo dollar = typeof(CommonSettings).GetField("strDOLLAR", BindingFlags.Static | BindingFlags.NonPublic);
            FieldInfo weekStart = typeof(CommonSettings).GetField("strWEEKSTART", BindingFlags.Static | BindingFlags.NonPublic);
            object[] before = { taxUnit.GetValue(null), dollar.GetValue(null), weekStart.GetValue(null) };
            KeepingFile("feaso_defaults.dat", () =>
            {
                ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
                try
                {
                    List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "System Configuration"), f =>
                    {
                        if (!(f is viewCalmeviaConfiguration)) return false;
                        // The configuration form has one combo box, the country list; United
                        // Kingdom leads to the VAT tax unit and Monday week start asserted below.
                        ProgramSupport.AllControls(f).OfType<ComboBox>().Single().SelectedItem = "United Kingdom";
                        // A rate added in the collection editor of the Rates row.
                        object collections = ProgramSupport.AllControls(f).OfType<PropertyGrid>().Single().SelectedObject;
                        Rate rate = new Rate();
                        rate.Description = "Build cost index";
                        ((Brivero.DCF.Model.RateCollection)System.ComponentModel.TypeDescriptor.GetProperties(collections)["Rates"].GetValue(collections)).Add(rate);
                        return ClickLater(f, "OK");
                    });

                    Assert.Empty(shown);
                    Assert.Equal("VAT", taxUnit.GetValue(null));
                    Assert.Equal("Monday", weekStart.GetValue(null));

                    // Without the normal master project template, a new master project is made from the defaults.
                    KeepingFile("MasterNormal.qmt", () =>
                    {
                        // Without MasterNormal.qmt, the new blank master project is built from the
                        // saved defaults, so it must hold the rate added above; KeepingFile writes
                        // the template back afterwards.
                        File.Delete(Path.Combine(Application.StartupPath, "MasterNormal.qmt"));
                        shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                    });

                    Assert.Contains(BriveroState.Instance.MasterProject.Rates.Cast<Rate>(), r => r.Description == "Build cost index");

                    // Starting again takes the chosen country's currency and tax unit.
                    shell.Dispose();
                    // Clearing the static tax unit and currency before opening a new window shows
                    // that the saved defaults file, not memory, supplies them at start-up.
                    taxUnit.SetValue(null, "");
                    dollar.SetValue(null, "");
                    // The variable now refers to the new window, so the finally block disposes
                    // that one.
                    shell = ProgramSupport.OpenMainWindow();
                    Assert.Equal("VAT", taxUnit.GetValue(null));
                    // A new CostDollar prints the currency sign only, which must be the pound sign
                    // for United Kingdom.
                    Assert.Equal("\u00a3", new CostDollar().ToString());
                }
                finally
                {
                    shell.Dispose();
                    taxUnit.SetValue(null, before[0]);
                    dollar.SetValue(null, before[1]);
                    weekStart.SetValue(null, before[2]);
                }
            });
        }

        [Fact]
        public void EditReportSetupTitlesRenamesTheReportHeadings()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithDeveloperProject(shell);
                string revenue = null;
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Edit Report Setup Titles"), f =>
                {
                    if (!(f is EditTitles)) return false;
                    Infragistics.Win.UltraWinTree.UltraTree tree = ProgramSupport.AllControls(f).OfType<Infragistics.Win.UltraWinTree.UltraTree>().Single();
                    // The first node's text is kept to check the heading started as Revenue. The
                    // first node and the first child of the second node are then renamed.
                    revenue = tree.Nodes[0].Text;
                    tree.Nodes[0].Text = "Income";
                    tree.Nodes[1].Nodes[0].Text = "Site costs";
                    return ClickLater(f, "OK");
                });

                Assert.Empty(shown);
                Assert.Equal("Revenue", revenue);
                // Only report styles reported by the Brivero type are searched, and within them
                // the summary and discounted cash flow reports; exactly two must be found.
                List<Report> reports = project.ReportStyles.Cast<ReportStyle>().Where(r => r.ReportBy == Brivero.ReportTypeEnum.Brivero)
                    .SelectMany(r => r.Reports.Cast<Report>()).Where(r => r is SummaryReport || r is DCFReport).ToList();
                Assert.Equal(2, reports.Count);
                // Each report's first item must carry the new top heading and the first child of
                // its second item the new sub-heading, so a rename reaches every report, not just
                // one.
                Assert.All(reports, r => Assert.Equal("Income", r.ReportItems[0].Description));
                Assert.All(reports, r => Assert.Equal("Site costs", r.ReportItems[1].ReportItems[0].Description));
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void WindowMenuListsTheOpenWindowsAndBringsTheChosenOneForward()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell);
                Assert.IsType<ViewProject>(shell.ActiveMdiChild);
                // The Window menu is found by its text with ampersands removed, since mnemonic
                // markers may be part of the text.
                ToolStripMenuItem window = shell.MainMenuStrip.Items.Cast<ToolStripItem>().OfType<ToolStripMenuItem>().Single(i => (i.Text ?? "").Replace("&", "") == "Window");
                window.ShowDropDown();
                Application.DoEvents();
                // Entries whose Tag is an MdiWindowListTool are the open-window items; the master
                // project window and the project window make two.
                List<ToolStripItem> listed = window.DropDownItems.Cast<ToolStripItem>().Where(i => i.Tag is Infragistics.Win.UltraWinToolbars.MdiWindowListTool).ToList();
                Assert.Equal(2, listed.Count);

                // The master project's entry is picked by its text ending with the master
                // project's description.
                listed.Single(i => i.Text.EndsWith(BriveroState.Instance.MasterProject.Description)).PerformClick();
                Application.DoEvents();

                Assert.IsType<ViewMasterProject>(shell.ActiveMdiChild);
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void ViewTradeListsTheProjectsTradesAndTheChosenTradesTransactions()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell);
                // The transaction's description holds the trade before the tilde and the item
                // after it, which the grid's first two columns show.
                Transaction transaction = project.NewTransaction();
                transaction.Description = "Earthworks~Bulk excavation";
                ((CostDollar)transaction.Cost).Dollar = 25000;
                List<string> trades = null;
                List<string> rows = null;
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "View Trade"), f =>
                {
                    if (!(f is ViewTrade)) return false;
                    ListBox list = ProgramSupport.AllControls(f).OfType<ListBox>().Single();
                    trades = list.Items.Cast<object>().Select(i => i.ToString()).ToList();
                    // Selecting the transaction's account in the trade list fills the grid with
                    // that trade's transactions; columns 0, 1 and 4 hold item, trade and cost.
                    list.SelectedItem = transaction.Account;
                    rows = ProgramSupport.AllControls(f).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
                        .Select(r => string.Join("|", r.Cells[0].Value, r.Cells[1].Value, r.Cells[4].Value)).ToList();
                    return ProgramSupport.ClickButton(f, "Close");
                });

                Assert.Empty(shown);
                Assert.Contains(transaction.Account.ToString(), trades);
                Assert.Contains("Bulk excavation|Earthworks|25000", rows);
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void ExportGridToExcelWritesTheChosenGridWithoutItsTitles()
        {
            string path = Path.Combine(Path.GetTempPath(), "mirenix-export-" + Guid.NewGuid().ToString("N") + ".xls");
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithDeveloperProject(shell);
                Transaction transaction = AddEarthworks(project);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                Controls.DiscountedCashFlowReport dcf = ProgramSupport.AllControls(view).OfType<Controls.DiscountedCashFlowReport>().First();
                dcf.RefreshData();
                ClickOn(dcf);
                // The titles in row 0, columns 1 and 2, are kept so the test can check that the
                // export leaves the grid's own titles as they were.
                object[] titles = { dcf[0, 1], dcf[0, 2] };
                Assert.NotNull(titles[0]);

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Tools", "Export Grid to Excel"), SaveFileAnswer(path));

                Assert.Empty(shown);
                Assert.Equal(titles, new[] { dcf[0, 1], dcf[0, 2] });
                using (FileStream file = File.OpenRead(path))
                {
                    // The workbook's sheet is named after the project, Tower, as set in the
                    // wizard.
                    NPOI.SS.UserModel.ISheet sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(file).GetSheet("Tower");
                    Assert.NotNull(sheet);
                    NPOI.SS.UserModel.IRow top = sheet.GetRow(0);
                    // Either the first row is missing or it has no cells in columns 1 and 2, which
                    // is where the grid's titles would be.
                    Assert.True(top == null || (top.GetCell(1) == null && top.GetCell(2) == null));
                    // The sheet's first column is read row by row, with a missing row or cell read
                    // as empty, and padded with empty strings to the grid's row count before
                    // comparing. For example, a sheet with 8 rows against a grid with 10 gets two
                    // empty entries added.
                    List<string> firstColumn = Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r))
                        .Select(r => r == null || r.GetCell(0) == null ? "" : r.GetCell(0).ToString()).ToList();
                    List<string> gridColumn = Enumerable.Range(0, dcf.Rows.Count).Select(r => dcf[r, 0] == null ? "" : dcf[r, 0].ToString()).ToList();
                    Assert.Equal(gridColumn, firstColumn.Concat(Enumerable.Repeat("", Math.Max(0, gridColumn.Count - firstColumn.Count))).Take(gridColumn.Count));
                    Assert.Contains("Bulk excavation", firstColumn.Select(c => c.Trim()));
                }
            }
            finally
            {
                CloseMainWindow(shell);
                File.Delete(path);
            }
        }

        [Fact]
        public void PrintPrintsTheChosenGridWithTheProjectsHeaderToThePrinter()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithDeveloperProject(shell);
                // The header text set here must appear in the printed PDF next to the grid's Bulk
                // excavation row.
                project.HeaderFooter.HeaderLeft = "Tower feasibility";
                AddEarthworks(project);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                Controls.DiscountedCashFlowReport dcf = ProgramSupport.AllControls(view).OfType<Controls.DiscountedCashFlowReport>().First();
                ClickOn(dcf);

                string printed = System.Text.Encoding.UTF8.GetString(Print(shell, "pdftotext", "-"));

                Assert.Contains("Tower feasibility", printed);
                Assert.Contains("Bulk excavation", printed);

                // Two copies chosen in the printer dialog print everything twice.
                string twice = System.Text.Encoding.UTF8.GetString(Print(shell, "pdftotext", "-", f => ProgramSupport.AllControls(f).OfType<NumericUpDown>().First().Value = 2));
                Assert.Equal(2 * printed.Split('\n').Count(l => l.Contains("Bulk excavation")), twice.Split('\n').Count(l => l.Contains("Bulk excavation")));
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void PrintPrintsTheGanttWithTheTransactionsAndTheDatesOfItsScale()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithDeveloperProject(shell);
                AddEarthworks(project);
                OpenTab(shell.MdiChildren.OfType<ViewProject>().Single(), "tabPageGantt");
                // The scale shows the year and quarter of the project's middle whole.
                DateTime middle = project.ProjectStarts.AddMonths(6);

                string[] printed = System.Text.Encoding.UTF8.GetString(Print(shell, "pdftotext", "-")).Split('\n');

                // The Gantt prints each transaction as trade, a dash and the item, so the
                // earthworks line starts with Earthworks - Bulk.
                Assert.Contains(printed, l => l.StartsWith("Earthworks - Bulk"));
                // A label may share its line with the one beside it, as a year begun days before the end.
                Assert.Contains(printed, l => l.Split(' ').Contains(middle.Year.ToString()));
                Assert.Contains(printed, l => l.Split(' ').Contains("Q" + ((middle.Month + 2) / 3)));
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void PrintPrintsTheProjectEntryPageWithItsFields()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                NewMasterProjectWithDeveloperProject(shell);
                OpenTab(shell.MdiChildren.OfType<ViewProject>().Single(), "ultraTabPageProjectEntry");

                // pdftoppm renders the page in grey at 50 dots per inch and writes it to standard
                // output, so each pixel is one byte.
                byte[] page = Print(shell, "pdftoppm", "-gray -r 50");

                // A grey picture, a byte a pixel: the panel alone prints light with one dark edge
                // line (under 400 dark pixels); its labels and fields print dark.
                Assert.True(page.Count(b => b < 128) > 2000, "the page's labels and fields are printed");
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void PageSetupKeepsOrientationAndMarginsForThePreviewOfTheWorksheet()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithDeveloperProject(shell);
                AddEarthworks(project);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Page Setup..."), f =>
                {
                    List<Control> controls = ProgramSupport.AllControls(f).ToList();
                    // The page setup form is recognised by its landscape radio button, since any
                    // other form lacks that control.
                    if (!controls.Any(c => c.Name == "radio_landscape")) return false;
                    ((RadioButton)controls.Single(c => c.Name == "radio_landscape")).Checked = true;
                    // A left margin of 30 is typed into the page setup form.
                    controls.Single(c => c.Name == "textbox_left").Text = "30";
                    return ProgramSupport.ClickButton(f, "OK");
                });
                // The data input tab is opened so Print Preview acts on the worksheet grid.
                OpenTab(view, "tabPageDataInput");
                System.Drawing.Printing.PageSettings previewed = null;
                int pages = 0;
                shown.AddRange(ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Print Preview"), f =>
                {
                    if (!(f is PrintPreviewDialog)) return false;
                    // DoEvents lets the preview lay out its pages before they are counted.
                    Application.DoEvents();
                    PrintPreviewDialog preview = (PrintPreviewDialog)f;
                    previewed = preview.Document.DefaultPageSettings;
                    // page_infos is a private field of Mono's PrintPreviewControl holding one
                    // entry per laid-out page; a null field counts as no pages.
                    Array pageInfos = (Array)typeof(PrintPreviewControl).GetField("page_infos", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(preview.PrintPreviewControl);
                    pages = pageInfos == null ? 0 : pageInfos.Length;
                    f.Close();
                    return true;
                }));

                Assert.Empty(shown);
                Assert.True(previewed.Landscape);
                // Margins are in hundredths of an inch; 30 millimetres is 30 / 25.4 × 100 ≈ 118.1,
                // so 117 to 119 allows for rounding.
                Assert.InRange(previewed.Margins.Left, 117, 119);
                Assert.True(pages > 0, "the preview shows the worksheet's pages");
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void ExportFeasibilityWritesTheHeaderAndTheEstimateLinesForTheERP()
        {
            string path = Path.Combine(Path.GetTempPath(), "mirenix-erp-" + Guid.NewGuid().ToString("N") + ".txt");
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithDeveloperProject(shell);
                Transaction transaction = AddEarthworks(project);
                // Sixteen values fill column 1 of the first sixteen ERP rows in order. Values 0 to
                // 8 form the first file line; values 4, 5 and 6 (EST, STG, PRJ) are reused as
                // codes, and 9 to 15 give the estate, stage and project names and types.
                string[] header = { "H1", "H2", "P", "H4", "EST", "STG", "PRJ", "H8", "H9", "Harbour estate", "Estate", "Stage one", "Stage", "Tower", "Project", "P3" };
                Func<Form, bool> save = SaveFileAnswer(path);

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Export Feasibility"), f =>
                {
                    // Forms other than the ERP cost-centre form go to the save file answer, so one
                    // handler covers both the ERP form and the file dialog it opens.
                    if (!(f is ViewERPCostCentre)) return save(f);
                    DataGridView grid = ProgramSupport.AllControls(f).OfType<DataGridView>().Single();
                    for (int i = 0; i < header.Length; i++) grid.Rows[i].Cells[1].Value = header[i];
                    // The form's single text box takes 77, which appears after ESHDR and in each
                    // ESDET line.
                    ProgramSupport.AllControls(f).OfType<TextBox>().Single().Text = "77";
                    return ProgramSupport.ClickButton(f, "OK");
                });

                Assert.Equal(new[] { "MireNix: File successfully export." }, shown);
                string[] lines = File.ReadAllLines(path);
                Assert.Equal(new[] { "H1\tH2\tP\tH4\tEST\tSTG\tPRJ\tH8\tH9", "ESTATE\tEST\tHarbour estate\tEstate", "STAGE\tEST\tSTG\tStage one\tStage",
                    "PROJECT\tEST\tSTG\tPRJ\tTower\tProject\tP3", "ESHDR\t77" }, lines.Take(5));
                // One detail line after the header must carry 77, 100 and 1, the cost 25000, and
                // the transaction's start date in yyyy-MM-dd form.
                Assert.Contains(lines.Skip(5), l => l.StartsWith("ESDET\t77\t100\t1\t25000\t" + transaction.TaskStart.ToString("yyyy-MM-dd")));
            }
            finally
            {
                CloseMainWindow(shell);
                File.Delete(path);
            }
        }

        [Fact]
        public void SensitivityTableVariesTheChosenCostAcrossTheGrid()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithDeveloperProject(shell);
                Transaction transaction = AddEarthworks(project);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                Controls.Sensitivity.ControlSensitivityTable table = ProgramSupport.AllControls(view).OfType<Controls.Sensitivity.ControlSensitivityTable>().Single();

                OpenTab(view, "ultraTabPageSensitivityTable");
                List<Control> controls = ProgramSupport.AllControls(table).ToList();
                List<string> shown = ProgramSupport.Answering(() =>
                {
                    // The horizontal axis varies the earthworks transaction by 10 per cent steps
                    // and the vertical axis its account by 5 per cent steps.
                    ChooseAxis(controls, "uddHorAxis", transaction, 10);
                    ChooseAxis(controls, "uddVerAxis", transaction.Account, 5);
                    ProgramSupport.AllControls(table).OfType<Infragistics.Win.Misc.UltraButton>().Single(b => b.Name == "calculate").PerformClick();
                });

                Assert.Empty(shown);
                // The grid has 12 rows: the steps of the vertical axis take rows 1 to 7 and
                // further rows hold other output, such as the chosen item in row 9.
                Assert.Equal(12, table.grid.Rows.Count);
                // Seven horizontal steps of 10 per cent run from -30% in column 1 through 0% in
                // column 4 to 30% in column 7; the vertical axis runs the same way in 5 per cent
                // steps from -15% to 15%.
                Assert.Equal(new[] { "-30%", "0%", "30%" }, new[] { table.grid[0, 1], table.grid[0, 4], table.grid[0, 7] });
                Assert.Equal(new[] { "-15%", "0%", "15%" }, new[] { table.grid[1, 0], table.grid[4, 0], table.grid[7, 0] });
                // The first output line is the net present value after finance: the cost alone, less or more by the steps.
                Func<int, int, string> npv = (r, c) => ((string)table.grid[r, c]).Split('\r')[0];
                // Along row 4, where the vertical change is 0%, the 25,000 cost goes to 25,000 ×
                // 0.7 = 17,500 at -30% and to 25,000 × 1.3 = 32,500 at 30%.
                Assert.Contains("17,500", npv(4, 1));
                Assert.Contains("25,000", npv(4, 4));
                Assert.Contains("32,500", npv(4, 7));
                // The vertical axis's account holds the same transaction, whose change the horizontal step replaces.
                Assert.Contains("25,000", npv(1, 4));
                Assert.Contains("Earthworks~Bulk excavation", (string)table.grid[9, 2]);

                // Reset puts the deviation spans back to none.
                controls.OfType<Infragistics.Win.Misc.UltraButton>().Single(b => b.Name == "reset").PerformClick();
                // After Reset both axes hold a change of 0.
                Assert.Equal(0, project.SensitivityTable.AxisHorizontal.Changed);
                Assert.Equal(0, project.SensitivityTable.AxisVertical.Changed);
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void OpeningTheHorizontalAxisAgainKeepsTheVerticalAxisSpan()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithDeveloperProject(shell);
                Transaction transaction = AddEarthworks(project);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                Controls.Sensitivity.ControlSensitivityTable table = ProgramSupport.AllControls(view).OfType<Controls.Sensitivity.ControlSensitivityTable>().Single();

                OpenTab(view, "ultraTabPageSensitivityTable");
                List<Control> controls = ProgramSupport.AllControls(table).ToList();
                List<string> shown = ProgramSupport.Answering(() =>
                {
                    // Both axes are set as in the table test, so the spans to keep are 0.1 and
                    // 0.05.
                    ChooseAxis(controls, "uddHorAxis", transaction, 10);
                    ChooseAxis(controls, "uddVerAxis", transaction.Account, 5);
                    // The horizontal axis is looked at again and closed unchanged.
                    Infragistics.Win.Misc.UltraDropDownButton horizontal = controls.OfType<Infragistics.Win.Misc.UltraDropDownButton>().Single(b => b.Name == "uddHorAxis");
                    // Opening and closing the horizontal popup without a change must not reset the
                    // vertical span, which shares the same span editor.
                    horizontal.DropDown();
                    Application.DoEvents();
                    horizontal.CloseUp();
                    Application.DoEvents();
                });

                Assert.Empty(shown);
                // The spans are compared to ten decimal places, as 10 and 5 per cent are held as
                // fractions.
                Assert.Equal(0.1, project.SensitivityTable.AxisHorizontal.Changed, 10);
                Assert.Equal(0.05, project.SensitivityTable.AxisVertical.Changed, 10);
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void SensitivityGraphsDrawALinePerStepOfTheChosenItem()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithDeveloperProject(shell);
                Transaction transaction = AddEarthworks(project);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                Controls.Sensitivity.ControlSensitivityGraphs graphs = ProgramSupport.AllControls(view).OfType<Controls.Sensitivity.ControlSensitivityGraphs>().First();

                OpenTab(view, "ultraTabPageSensitivityGraphs");
                List<Control> controls = ProgramSupport.AllControls(graphs).ToList();
                Infragistics.Win.Misc.UltraDropDownButton graph = controls.OfType<Infragistics.Win.Misc.UltraDropDownButton>().Single(b => b.Name == "ultraDropDownButton1");
                List<string> shown = ProgramSupport.Answering(() =>
                {
                    // The axes and Calculate sit in the popup of the Graph button.
                    graph.DropDown();
                    Application.DoEvents();
                    ChooseAxis(controls, "ultraDropDownButton2", transaction, 10);
                    ChooseAxis(controls, "ultraDropDownButton3", transaction.Account, 5);
                    controls.OfType<Infragistics.Win.Misc.UltraButton>().Single(b => b.Name == "calculate").PerformClick();
                    graph.CloseUp();
                    Application.DoEvents();
                });

                Assert.Empty(shown);
                Dundas.Charting.WinControl.Chart chart = ProgramSupport.AllControls(graphs).OfType<Dundas.Charting.WinControl.Chart>().Single();
                // Three series are expected, and each is checked the same way below.
                Assert.Equal(3, chart.Series.Count);
                foreach (Dundas.Charting.WinControl.Series line in chart.Series)
                {
                    List<Dundas.Charting.WinControl.DataPoint> points = line.Points.Cast<Dundas.Charting.WinControl.DataPoint>().ToList();
                    // The seven X values are the steps of the horizontal axis, from -30 to 30 per
                    // cent in 10s.
                    Assert.Equal(new double[] { -30, -20, -10, 0, 10, 20, 30 }, points.Select(pt => Math.Round(pt.XValue)));
                    // The Y values at -30, 0 and 30 per cent are the cost as negative amounts:
                    // -25,000 × 0.7 = -17,500, -25,000, and -25,000 × 1.3 = -32,500.
                    Assert.Equal(new double[] { -17500, -25000, -32500 }, new[] { points[0], points[3], points[6] }.Select(pt => Math.Round(pt.YValues[0])));
                }
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void ExportGridToExcelRefusesWithoutAGrid()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                NewMasterProjectWithDeveloperProject(shell);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                // The graphs tab holds no grid, so the export has nothing to write.
                OpenTab(view, "tabPageGraphs");

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Tools", "Export Grid to Excel"));

                Assert.Single(shown);
                Assert.Contains("To use this feature a grid must be visible.", shown[0]);
            }
            finally
            {
                CloseMainWindow(shell);
            }
        }

        [Fact]
        public void ExportGridToExcelFromTheMasterProjectWindowWritesTheComparison()
        {
            string path = Path.Combine(Path.GetTempPath(), "mirenix-comparison-" + Guid.NewGuid().ToString("N") + ".xls");
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                NewMasterProjectWithDeveloperProject(shell);
                // Activating the master project window makes the export act on its comparison grid
                // instead of the project's.
                shell.MdiChildren.OfType<ViewMasterProject>().Single().Activate();
                Application.DoEvents();

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Tools", "Export Grid to Excel"), SaveFileAnswer(path));

                Assert.Empty(shown);
                using (FileStream file = File.OpenRead(path))
                {
                    // The sheet is named after the master project, and the comparison must list
                    // the project Tower in one of its cells.
                    NPOI.SS.UserModel.ISheet sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(file).GetSheet(BriveroState.Instance.MasterProject.Description);
                    Assert.NotNull(sheet);
                    List<string> cells = Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r)).Where(r => r != null)
                        .SelectMany(r => r.Cells.Select(c => c.ToString())).ToList();
                    Assert.Contains("Tower", cells);
                }
            }
            finally
            {
                CloseMainWindow(shell);
                File.Delete(path);
            }
        }
    }
}
