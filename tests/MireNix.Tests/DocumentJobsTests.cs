/*
 * Drives the main window's File menu from end to end. Each test opens the main window through
 * ProgramSupport, clicks menu items inside ProgramSupport.Answering, which hands each form that
 * appears to the given answer function, and then checks the shared state in BriveroState.Instance,
 * the MDI child windows and files written under a temporary folder. An answer is a function from a
 * form to bool that returns true when it handled that form, so several answers can be joined with
 * || to meet a run of dialogs. Private model fields and Mono dialog internals are reached by
 * reflection. Each test closes its window in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Model;
using MireNix.Reporting;
using MireNix.Views;
using Xunit;

namespace MireNix.Tests
{
    /// <summary>
    /// Documents: master projects and projects made, opened, saved and closed through the main
    /// window's File menu.
    /// </summary>
    public class DocumentJobsTests
    {
        /// <summary>
        /// All tests share this folder. NewPath clears a single file name inside it, never the
        /// whole folder.
        /// </summary>
        private static readonly string folder = Path.Combine(Path.GetTempPath(), "mirenix-documents");

        /// <summary>
        /// Deletes any file left by an earlier run, so File.Exists after a save proves this run
        /// wrote it. File.Delete does nothing when the file is missing.
        /// </summary>
        private static string NewPath(string name)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.Delete(path);
            return path;
        }

        /// <summary>An internal field of the program's model, read as the program reads it.</summary>
        private static T Field<T>(object owner, string name)
        {
            // Walks up from the runtime type through its base types, because GetField with these
            // flags does not return private fields declared on a base class. If no type declares
            // the name, field stays null and GetValue throws, which fails the test.
            Type type = owner.GetType();
            FieldInfo field = null;
            while (field == null && type != null)
            {
                field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                type = type.BaseType;
            }
            // The cast throws when T does not match the field's type; a bool field read as bool is
            // simply unboxed.
            return (T)field.GetValue(owner);
        }

        /// <summary>
        /// Answers Mono's open or save file dialog (a form owned by the dialog) by typing the
        /// file name and pressing its Open/Save button.
        /// </summary>
        private static Func<Form, bool> FileDialogAnswer(string path)
        {
            // A file dialog form keeps its FileDialog in a private field named owner. Forms
            // without that field, such as message boxes, make this answer return false so another
            // answer can take them.
            return form =>
            {
                FieldInfo owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                FileDialog dialog = owner == null ? null : owner.GetValue(form) as FileDialog;
                if (dialog == null) return false;
                // The full path is typed into the dialog's own name box and its button is clicked,
                // so the dialog's own accept handling runs instead of FileName being set directly.
                ComboBox name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                Button accept = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                name.Text = path;
                accept.PerformClick();
                return true;
            };
        }

        /// <summary>
        /// Answers the Property Manager report setup by moving the first cost group into Costs 1
        /// and pressing OK.
        /// </summary>
        private static bool ReportSetupAnswer(Form form)
        {
            // Any form not of this type name is left for other answers by returning false.
            if (form.GetType().Name != "ReportSetup1") return false;
            ListBox pool = ProgramSupport.AllControls(form).OfType<ListBox>().First(l => l.Name == "lbAllCost");
            // Selecting entry 0 and clicking button4 moves the first cost group out of lbAllCost.
            // Without a chosen trade, OK is refused with a message, as the report setup cancel
            // test shows.
            pool.SelectedIndex = 0;
            ProgramSupport.AllControls(form).OfType<Button>().First(b => b.Name == "button4").PerformClick();
            ProgramSupport.ClickButton(form, "OK");
            return true;
        }

        /// <summary>
        /// Closes the master project without saving, as File > Close Master Project does, then
        /// disposes the main window: Mono cannot take project windows away from a main window
        /// that is being disposed.
        /// </summary>
        private static void CloseAndDispose(ViewBriveroDCF shell)
        {
            try
            {
                // The close asks whether to save changes, and answering No discards them. The
                // finally disposes the main window even when closing throws.
                ProgramSupport.Answering(() => shell.CloseMasterProject(), f => ProgramSupport.ClickButton(f, "No"));
            }
            finally
            {
                shell.Dispose();
            }
        }

        /// <summary>Reads a file with the program's own open code (BinaryFormatter and the binder).</summary>
        private static T OpenFile<T>(string path)
        {
            // Finds a static Open(string), public or not, on T. The file's content is thus checked
            // through the program's reader rather than through the open windows. Exceptions from
            // Open arrive wrapped in a TargetInvocationException.
            MethodInfo open = typeof(T).GetMethod("Open", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(string) }, null);
            return (T)open.Invoke(null, new object[] { path });
        }

        /// <summary>Fails the test when a file dialog opens where none should.</summary>
        private static bool NoFileDialog(Form form)
        {
            // File dialog forms carry the owner field that FileDialogAnswer reads, so finding it
            // means a dialog opened. Any other form gets false and is left to other handling.
            Assert.Null(form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic));
            return false;
        }

        /// <summary>The captions of the main window's File menu.</summary>
        private static string[] FileMenuCaptions(ViewBriveroDCF shell)
        {
            // Ampersands mark access keys in menu text and are removed before comparing, and a
            // null Text counts as empty. The captions returned still contain their ampersands.
            ToolStripMenuItem file = (ToolStripMenuItem)shell.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => (i.Text ?? "").Replace("&", "") == "File");
            return file.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>Clicks the tab of the given window in the main window's tab strip.</summary>
        private static void SelectTab(ViewBriveroDCF shell, Form window)
        {
            // The main window holds exactly one TabControl. A tab is matched by text equal to the
            // window's caption, so two windows with the same caption make Single throw. DoEvents
            // lets the messages queued by the tab change run before the test checks the state.
            TabControl strip = shell.Controls.OfType<TabControl>().Single();
            strip.SelectedTab = strip.TabPages.Cast<TabPage>().Single(p => p.Text == window.Text);
            Application.DoEvents();
        }

        /// <summary>Right-clicks the node in the project explorer and picks the context menu item.</summary>
        private static void TreeMenu(ViewBriveroDCF shell, TreeNode node, string caption)
        {
            // The node is selected first so the context menu acts on it. The menu is shown at the
            // tree's top-left, its item is clicked, and the menu is closed again. DoEvents then
            // runs what the click queued.
            TreeView tree = Field<TreeView>(shell, "treeView");
            tree.SelectedNode = node;
            tree.ContextMenuStrip.Show(tree, System.Drawing.Point.Empty);
            ToolStripItem item = tree.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text.Replace("&", "") == caption);
            item.PerformClick();
            tree.ContextMenuStrip.Close();
            Application.DoEvents();
        }

        /// <summary>
        /// Answers a wizard of the given title: each named row gets its value, as typed in the
        /// value column, then OK.
        /// </summary>
        private static Func<Form, bool> WizardAnswer(string title, Dictionary<string, string> values)
        {
            return form =>
            {
                // Only a ViewWizard with exactly this title is answered, so several wizard answers
                // can be joined with || in one Answering call, as the master project wizard test
                // does.
                if (!(form is ViewWizard) || form.Text != title) return false;
                DataGridView grid = ProgramSupport.AllControls(form).OfType<DataGridView>().First();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // Labels are trimmed of trailing spaces and asterisks, so a row shown as
                    // "Description *" matches the key "Description". Rows whose label is not among
                    // the values keep what they had.
                    string name = row.Cells[0].Value.ToString().TrimEnd(' ', '*');
                    if (values.ContainsKey(name)) row.Cells[1].Value = values[name];
                }
                // The answer's result is whatever ClickButton reports for the OK button.
                return ProgramSupport.ClickButton(form, "OK");
            };
        }

        /// <summary>
        /// Types a value into the property grid's row of the given label, as the grid commits
        /// an edited row.
        /// </summary>
        private static void EditGridRow(PropertyGrid grid, string label, object value)
        {
            // Climbs from the selected item to the root so that rows under any category can be
            // found.
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            Func<GridItem, IEnumerable<GridItem>> all = null;
            // all is declared before it is assigned so the lambda can call itself. It yields an
            // item, then its children depth-first.
            all = item => new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(i => all(i)));
            // Only property rows match, so a category header with the same label is skipped. First
            // throws when no row has the label.
            GridItem row = all(root).First(i => i.GridItemType == GridItemType.Property && i.Label == label);
            object[] arguments = { value, null };
            // The row's runtime type has a SetValue(object, out string) method that GridItem does
            // not declare, so it is called through reflection. Its bool result is asserted, and
            // the out text read back from arguments[1] becomes the failure message.
            Assert.True((bool)row.GetType().GetMethod("SetValue", new[] { typeof(object), typeof(string).MakeByRefType() }).Invoke(row, arguments), (string)arguments[1]);
            Application.DoEvents();
        }

        /// <summary>A new master project with one blank project whose transaction costs the given amount.</summary>
        private static Project NewMasterProjectWithProject(ViewBriveroDCF shell, double amount)
        {
            // The blank master project comes first. Adding a blank project then opens the report
            // setup, which ReportSetupAnswer fills in.
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "Use Blank Project"), ReportSetupAnswer);
            // Single holds because a blank master project starts with no projects, as the report
            // setup cancel test also checks.
            Project project = BriveroState.Instance.MasterProject.Projects.Cast<Project>().Single();
            Transaction transaction = project.NewTransaction();
            transaction.Description = "Earthworks";
            ((CostDollar)transaction.Cost).Dollar = amount;
            return project;
        }

        /// <summary>
        /// The totals of the project's cash flow reports (GST, net profit before and after
        /// finance and their cumulatives), as the reports compute them.
        /// </summary>
        private static decimal[] CashFlowTotals(Project project)
        {
            // Report items nest, so all flattens each item and its children depth-first through a
            // self-calling lambda.
            Func<ReportItemCollection, IEnumerable<ReportItem>> all = null;
            all = items => items.Cast<ReportItem>().SelectMany(i => new[] { i }.Concat(all(i.ReportItems)));
            // Every ReportGroupTotal in every report of every style gives one Total, in traversal
            // order. Two runs over equal projects can therefore be compared element by element.
            return project.ReportStyles.Cast<ReportStyle>().SelectMany(s => s.Reports.Cast<Report>())
                .SelectMany(r => all(r.ReportItems)).OfType<ReportGroupTotal>().Select(t => t.Total()).ToArray();
        }

        [Fact]
        public void AddBlankProjectBuildsAProjectFromTheReportSetupAndShowsIt()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "Use Blank Project"), ReportSetupAnswer);

                Project project = BriveroState.Instance.MasterProject.Projects.Cast<Project>().Single();
                // Adding the project makes it the current project, and exactly one ViewProject
                // window opens for it.
                Assert.Same(project, BriveroState.Instance.CurrentProject);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                // isDirty is private on the master project; adding a project sets it.
                Assert.True(Field<bool>(BriveroState.Instance.MasterProject, "isDirty"));
                // Among the tool strips that are not menus, exactly one item is captioned
                // Recalculate, and it must be enabled once a project exists.
                Assert.True(ProgramSupport.AllControls(shell).OfType<ToolStrip>().Where(s => !(s is MenuStrip)).SelectMany(s => s.Items.Cast<ToolStripItem>())
                    .Single(i => i.Text == "Recalculate").Enabled);

                // The grids show the Property Manager group names, and the escalation panel
                // lists the master project's rates.
                C1.Win.C1FlexGrid.C1FlexGrid dcf = Field<MireNix.Controls.DiscountedCashFlowReport>(view, "dcf");
                // Column 0 of each row holds its caption. Convert.ToString turns null cells into
                // empty strings before Trim.
                List<string> captions = Enumerable.Range(0, dcf.Rows.Count).Select(r => Convert.ToString(dcf[r, 0]).Trim()).ToList();
                Assert.Contains("Revenue", captions);
                Assert.DoesNotContain("new item", captions);
                // Each transaction gets its own ViewTransactionEntry. After DoEvents, the entry
                // for this transaction is found by its TransactionItem.
                Transaction transaction = project.NewTransaction();
                Application.DoEvents();
                MireNix.Controls.ViewTransactionEntry entry = ProgramSupport.AllControls(view).OfType<MireNix.Controls.ViewTransactionEntry>().First(v => v.TransactionItem == transaction);
                Infragistics.Win.UltraWinEditors.UltraComboEditor rates = ProgramSupport.AllControls(entry).OfType<MireNix.Controls.ViewCostEscalation>()
                    .SelectMany(ProgramSupport.AllControls).OfType<Infragistics.Win.UltraWinEditors.UltraComboEditor>().Single();
                // The rate combo's items must be the master project's rates in the same order. The
                // NotEmpty check keeps this from passing with two empty lists.
                Assert.Equal(BriveroState.Instance.MasterProject.Rates.Cast<Rate>(), rates.Items.Cast<Infragistics.Win.ValueListItem>().Select(i => i.DataValue).OfType<Rate>());
                Assert.NotEmpty(BriveroState.Instance.MasterProject.Rates.Cast<Rate>());
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void SaveAsThenOpenBringsBackProjectsTransactionsAndFigures()
        {
            string path = NewPath("roundtrip.qmp");
            decimal[] totals;
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell, 12345);
                // The totals are taken before saving so the reopened project can be compared with
                // them.
                totals = CashFlowTotals(project);
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Save As..."), FileDialogAnswer(path));
                Assert.True(File.Exists(path));
                // A successful Save As clears isDirty.
                Assert.False(Field<bool>(BriveroState.Instance.MasterProject, "isDirty"));
            }
            finally
            {
                CloseAndDispose(shell);
            }

            // The first window closed the master project, so this second window can only get it
            // back from the file.
            shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Open Master Project..."), FileDialogAnswer(path));

                MasterProject opened = BriveroState.Instance.MasterProject;
                // savePath holds the path the master project was opened from.
                Assert.Equal(path, Field<string>(opened, "savePath"));
                Project project = opened.Projects.Cast<Project>().Single();
                Transaction transaction = project.Transactions.Cast<Transaction>().Single(t => t.Description == "Earthworks");
                Assert.Equal(12345, ((CostDollar)transaction.Cost).Dollar);
                Assert.Contains(shell.MdiChildren, f => f is ViewProject);
                // Shows the totals are not trivial: the 12345 transaction appears among them as
                // -12345.
                Assert.Contains(-12345m, totals);
                // The reopened totals are computed inside Answering, so any form shown while the
                // reports compute is handled there too.
                ProgramSupport.Answering(() => Assert.Equal(totals, CashFlowTotals(project)));
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void SaveAsksForAFileOnceThenWritesToItWithoutAsking()
        {
            string path = NewPath("save.qmp");
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell, 100);
                // The first Save of a master project that was never saved opens the save dialog.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Save"), FileDialogAnswer(path));
                Assert.True(File.Exists(path));
                // Once saved, the window caption starts with the file name.
                Assert.StartsWith("save.qmp - ", shell.Text);

                ((CostDollar)project.Transactions.Cast<Transaction>().Single(t => t.Description == "Earthworks").Cost).Dollar = 250;
                // NoFileDialog fails the test if a dialog opens, so this proves the second Save
                // writes to the remembered path.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Save"), NoFileDialog);

                // The file is read back with the program's own Open, and the 250 set after the
                // first save must be in it.
                Project saved = OpenFile<MasterProject>(path).Projects.Cast<Project>().Single();
                Assert.Equal(250, ((CostDollar)saved.Transactions.Cast<Transaction>().Single(t => t.Description == "Earthworks").Cost).Dollar);

                // Save As again starts in the saved file's folder.
                string copy = NewPath("save-copy.qmp");
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Save As..."), FileDialogAnswer(copy));
                Assert.True(File.Exists(copy));
                // The caption follows the new file name.
                Assert.StartsWith("save-copy.qmp - ", shell.Text);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void CloseMasterProjectSavesWhenAskedAndClearsTheWindowsAndTree()
        {
            string path = NewPath("close.qmp");
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                NewMasterProjectWithProject(shell, 100);
                // The master project's tab shows the consolidated cash flow of its projects.
                SelectTab(shell, shell.MdiChildren.OfType<ViewMasterProject>().Single());
                // One answer meets both prompts. It presses Yes on the save question, and for the
                // file dialog that follows, where no Yes button is found, the || falls through to
                // FileDialogAnswer.
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Close Master Project"),
                    f => ProgramSupport.ClickButton(f, "Yes") || FileDialogAnswer(path)(f));

                // Answering returns the texts of the messages shown. The prompt names the master
                // project by its description.
                Assert.Contains(shown, m => m.Contains("Save changes to 'New Master Project'?"));
                Assert.Single(OpenFile<MasterProject>(path).Projects.Cast<Project>());
                Assert.Null(BriveroState.Instance.MasterProject);
                Assert.Empty(shell.MdiChildren);
                // The project explorer's root node loses all its children.
                Assert.Empty(Field<TreeNode>(shell, "rootNode").Nodes);

                // The next master project's comparison and consolidated cash flow start empty.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                // After a new blank master project, the comparison grid has one column and the
                // consolidated cash flow two rows. This is the empty state being checked.
                Assert.Equal(1, Field<C1.Win.C1FlexGrid.C1FlexGrid>(shell, "viewComparision").Cols.Count);
                Assert.Equal(2, Field<C1.Win.C1FlexGrid.C1FlexGrid>(shell, "consolidateCashFlowInMasterProject").Rows.Count);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void ProjectSavedAsAFileIsSavedAgainWithoutAskingAndAddsBackAsAnExistingProject()
        {
            string path = NewPath("site.qpj");
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell, 100);
                SelectTab(shell, shell.MdiChildren.OfType<ViewProject>().Single());
                // With a project tab active, the File menu's project save items name the project's
                // file, which is "New Project.qpj" by default.
                Assert.Contains("Save 'New Project.qpj' As...", FileMenuCaptions(shell));
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Save 'New Project.qpj' As..."), FileDialogAnswer(path));
                Assert.True(File.Exists(path));

                ((CostDollar)project.Transactions.Cast<Transaction>().Single(t => t.Description == "Earthworks").Cost).Dollar = 300;
                // The project's file is remembered, so saving it again opens no dialog.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Save 'New Project.qpj'"), NoFileDialog);

                // Adding the saved file back loads a second, separate Project from disk. Its 300
                // proves the second save reached the file.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add Existing Project..."), FileDialogAnswer(path));
                Project added = BriveroState.Instance.MasterProject.Projects.Cast<Project>().Last();
                Assert.NotSame(project, added);
                Assert.Equal(2, BriveroState.Instance.MasterProject.Projects.Count);
                Assert.Equal(300, ((CostDollar)added.Transactions.Cast<Transaction>().Single(t => t.Description == "Earthworks").Cost).Dollar);
                // Each of the two projects has its own ViewProject window.
                Assert.Equal(2, shell.MdiChildren.OfType<ViewProject>().Count());
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void TabsSwitchTheCurrentDocumentAndAHiddenWindowOpensAgainFromTheTree()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell, 100);
                ViewMasterProject master = shell.MdiChildren.OfType<ViewMasterProject>().Single();
                ViewProject display = shell.MdiChildren.OfType<ViewProject>().Single();
                // This property grid shows the object behind the active tab, as the next asserts
                // check.
                PropertyGrid grid = Field<PropertyGrid>(shell, "calmeviaPropertyGrid");

                SelectTab(shell, master);
                Assert.Same(BriveroState.Instance.MasterProject, grid.SelectedObject);
                // With the master project's tab active, the File menu offers Save All Projects.
                Assert.Contains("Save All Projects", FileMenuCaptions(shell));

                SelectTab(shell, display);
                Assert.Same(project, grid.SelectedObject);
                Assert.Same(project, BriveroState.Instance.CurrentProject);

                // File > Close on a project window hides it but keeps it among the MDI children,
                // so it can be shown again.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Close"));
                Assert.False(display.Visible);
                Assert.Contains(display, shell.MdiChildren);

                // The project's treeNode field is its node in the explorer. Open Display shows the
                // same window object again and makes it active.
                TreeMenu(shell, Field<TreeNode>(project, "treeNode"), "Open Display");
                Assert.True(display.Visible);
                Assert.Same(display, shell.ActiveMdiChild);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void MasterProjectPropertiesEditsTheOpenMasterProjectInADialog()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                NewMasterProjectWithProject(shell, 100);
                string title = null;
                List<string> seen = new List<string>();
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Master Project Properties..."), f =>
                {
                    // Only the properties dialog is a CalmeviaFormBase here; other forms get
                    // false.
                    if (!(f is CalmeviaFormBase)) return false;
                    title = f.Text;
                    List<Control> panel = ProgramSupport.AllControls(f).ToList();
                    // Each field shows where its page puts it: inside every control around it.
                    foreach (string name in new[] { "descriptionDetails", "companyDetails", "hurdleRateDetails", "weekRuleDetails" })
                        for (Control c = panel.First(x => x.Name == name); c != f; c = c.Parent)
                            if (!c.Parent.ClientRectangle.Contains(c.Bounds)) seen.Add(name + " outside " + c.Parent.Name);
                    seen.Add(panel.First(c => c.Name == "descriptionDetails").Text);
                    // The tab captions follow the description's text in seen, giving the order the
                    // final assertion expects.
                    seen.AddRange(panel.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text));
                    Control company = panel.First(c => c.Name == "companyDetails");
                    // The company text is set between two focus changes, as a user would type and
                    // move to another field. The last assertion checks the master project took the
                    // value.
                    company.Focus();
                    company.Text = "Harbour Pty Ltd";
                    panel.First(c => c.Name == "descriptionDetails").Focus();
                    f.Close();
                    return true;
                });

                Assert.Equal("New Master Project", title);
                Assert.Equal(new[] { "New Master Project", "Details", "Settings" }, seen);
                Assert.Equal("Harbour Pty Ltd", BriveroState.Instance.MasterProject.Company);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        /// <summary>
        /// A blank master project has no benchmark: opening and closing the Goals pop-up of
        /// Master Project Properties reloads the benchmark list without an error.
        /// </summary>
        [Fact]
        public void GoalsPopupOfAMasterProjectWithoutABenchmarkClosesWithoutError()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                Assert.Null(BriveroState.Instance.MasterProject.BenchMark);
                Exception thrown = null;
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Master Project Properties..."), f =>
                {
                    if (!(f is CalmeviaFormBase)) return false;
                    Infragistics.Win.Misc.UltraDropDownButton goals = (Infragistics.Win.Misc.UltraDropDownButton)ProgramSupport.AllControls(f).First(c => c.Name == "goalsEntry");
                    // Any exception from opening or closing the pop-up is caught and kept. The
                    // dialog is still closed, and the failure is reported by the assertion after
                    // Answering returns.
                    try
                    {
                        goals.DropDown();
                        goals.CloseUp();
                    }
                    catch (Exception ex)
                    {
                        thrown = ex;
                    }
                    f.Close();
                    return true;
                });

                Assert.Null(thrown);
                // Closing the pop-up leaves the benchmark null rather than creating one.
                Assert.Null(BriveroState.Instance.MasterProject.BenchMark);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void MasterProjectWizardMakesAMasterProjectWithStatesABenchmarkAndRates()
        {
            CSVCheckingExistent.CheckAndCreateCSV();
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Func<Form, bool> details = WizardAnswer("Master Project Wizard", new Dictionary<string, string> { { "Description", "Harbour Estate" }, { "Company", "Harbour Pty Ltd" } });
                Func<Form, bool> goal = WizardAnswer("Goals Wizard", new Dictionary<string, string> { { "Description", "Target" } });
                Func<Form, bool> rate = WizardAnswer("Rates Wizard", new Dictionary<string, string> { { "Description", "Land Tax" } });
                // The goals and rates wizards follow the master project wizard. Each answer
                // matches only its own title, so the joined answer handles whichever wizard shows.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Master Project Wizard"), f => details(f) || goal(f) || rate(f));

                MasterProject master = BriveroState.Instance.MasterProject;
                Assert.Equal("Harbour Estate", master.Description);
                Assert.Equal("Harbour Pty Ltd", master.Company);
                Assert.NotEmpty(master.StateRegions.Cast<State>());
                // The chosen state region is the first in the list.
                Assert.Same(master.StateRegions[0], master.StateRegion);
                Assert.Equal("Target", master.BenchMark.Description);
                Assert.Contains(master.Rates.Cast<Rate>(), r => r.Description == "Land Tax");
                Assert.Contains(shell.MdiChildren, f => f is ViewMasterProject);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void NewProjectWizardMakesAPropertyManagerProjectWithItsDates()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));

                // Cancel with nothing entered adds no project, and the wizard does not come back.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "New Project Wizard"), f => f is ViewWizard && ProgramSupport.ClickButton(f, "Cancel"));
                Assert.Empty(BriveroState.Instance.MasterProject.Projects.Cast<Project>());
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is ViewWizard && f.Visible);

                // The dates are typed in the current culture's short date format, and the later
                // assertion compares the start date exactly.
                DateTime starts = new DateTime(2027, 3, 1), stops = new DateTime(2029, 6, 30);
                Func<Form, bool> wizard = WizardAnswer("New Project Wizard", new Dictionary<string, string> {
                    { "Description", "Site B" }, { "Project Starts", starts.ToShortDateString() }, { "Project Stops", stops.ToShortDateString() }, { "Report Template", "Property Manager" } });
                // After the wizard, the report setup for the Property Manager template opens and
                // is answered too.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "New Project Wizard"), f => wizard(f) || ReportSetupAnswer(f));

                Project project = BriveroState.Instance.MasterProject.Projects.Cast<Project>().Single();
                Assert.Equal("Site B", project.Description);
                Assert.Equal(starts, project.ProjectStarts);
                // The new project shares the master project's rates collection itself, not an
                // equal one.
                Assert.Same(BriveroState.Instance.MasterProject.Rates, project.Rates);
                // The project window takes the project's description as its caption.
                Assert.Contains(shell.MdiChildren, f => f is ViewProject && f.Text == "Site B");
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void EditingInThePropertyGridChangesTheMasterProjectAndRenamesTheProjectWindow()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell, 100);
                PropertyGrid grid = Field<PropertyGrid>(shell, "calmeviaPropertyGrid");

                SelectTab(shell, shell.MdiChildren.OfType<ViewMasterProject>().Single());
                // The grid edits whichever object the active tab shows; here that is the master
                // project's Company.
                EditGridRow(grid, "Company", "Harbour Pty Ltd");
                Assert.Equal("Harbour Pty Ltd", BriveroState.Instance.MasterProject.Company);

                ViewProject display = shell.MdiChildren.OfType<ViewProject>().Single();
                SelectTab(shell, display);
                EditGridRow(grid, "Description", "Site C");
                Assert.Equal("Site C", project.Description);
                // Changing the project's Description also renames its window.
                Assert.Equal("Site C", display.Text);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void OpeningAFileThatIsNoMasterProjectShowsTheErrorAndOpensNothing()
        {
            string path = NewPath("notes.qmp");
            // Plain text is not a master project file, so opening it must fail.
            File.WriteAllText(path, "not a master project");
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Open Master Project..."), FileDialogAnswer(path));

                // Both texts must appear among the messages shown, and nothing may be opened.
                Assert.Contains(shown, m => m.Contains("Error importing data"));
                Assert.Contains(shown, m => m.Contains("Unexpected file format"));
                Assert.Null(BriveroState.Instance.MasterProject);
                Assert.Empty(shell.MdiChildren);

                // A file that another program saved an object of its own in is refused by the type it
                // names, before such an object is made.
                using (FileStream stream = File.Create(path))
                {
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new System.Text.StringBuilder("not a master project"));
                }
                shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Open Master Project..."), FileDialogAnswer(path));

                // The message names the type found in the file.
                Assert.Contains(shown, m => m.Contains("error with System.Text.StringBuilder"));
                Assert.Null(BriveroState.Instance.MasterProject);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void WithoutTheNormalTemplateANewMasterProjectTakesTheBlankDefaults()
        {
            // The program folder is prepared first so that MasterNormal.qmt exists. Its bytes are
            // kept and written back in the finally, even when the test fails.
            ProgramSupport.PrepareProgramFolder();
            string template = Path.Combine(Application.StartupPath, "MasterNormal.qmt");
            byte[] saved = File.ReadAllBytes(template);
            File.Delete(template);
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));

                MasterProject master = BriveroState.Instance.MasterProject;
                Assert.Equal("New Master Project", master.Description);
                // Without the template, the blank master project still lists New South Wales among
                // its states and has rates.
                Assert.Contains(master.StateRegions.Cast<State>(), st => st.Description == "New South Wales");
                Assert.NotEmpty(master.Rates.Cast<Rate>());
                Assert.Contains(shell.MdiChildren, f => f is ViewMasterProject);
            }
            finally
            {
                File.WriteAllBytes(template, saved);
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void ReportSetupWithNoTradeChosenIsRefusedAndCancelAddsNoProject()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                bool pressedOk = false;
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "Use Blank Project"), f =>
                {
                    // Any other form must be the message with this text; Expecting builds the
                    // answer for it.
                    if (f.GetType().Name != "ReportSetup1") return ProgramSupport.Expecting("Please select at least one Trade")(f);
                    // OK is pressed after this answer returns, so that the message box it
                    // shows gets answered too.
                    if (!pressedOk) { pressedOk = true; f.BeginInvoke((Action)(() => ProgramSupport.ClickButton(f, "OK"))); return false; }
                    // While the message box opened by OK is still up, the report setup is left
                    // alone. Once it is gone, Cancel closes the setup without adding a project.
                    if (Application.OpenForms.Cast<Form>().Any(o => o != f && o.Modal && o.Visible)) return false;
                    return ProgramSupport.ClickButton(f, "Cancel");
                });

                Assert.Contains(shown, m => m.Contains("Please select at least one Trade"));
                Assert.Empty(BriveroState.Instance.MasterProject.Projects.Cast<Project>());
                Assert.DoesNotContain(shell.MdiChildren, f => f is ViewProject);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        /// <summary>
        /// File > Exit in the main window run as Program.Main runs it: the master project is
        /// closed, Application.Run returns, and LogOff then writes the options (feso.ino).
        /// </summary>
        [Fact]
        public void ExitClosesTheMasterProjectAndEndsTheProgramWhichWritesTheOptions()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string options = Path.Combine(Application.StartupPath, "feso.ino");
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                // Backdates the options file so a fresh write shows in the timestamp check at the
                // end. SetLastWriteTimeUtc throws if the file is missing, so feso.ino must already
                // exist.
                File.SetLastWriteTimeUtc(options, new DateTime(2000, 1, 1));
                ToolStripItem exit = ((ToolStripMenuItem)shell.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => (i.Text ?? "").Replace("&", "") == "File"))
                    .DropDownItems.Cast<ToolStripItem>().First(i => (i.Text ?? "").Replace("&", "") == "Exit");
                // The timer checks this deadline once a second. Throwing from its Tick makes a
                // loop that never ends fail the test rather than hang.
                DateTime deadline = DateTime.Now.AddSeconds(60);
                List<string> shown = ProgramSupport.Answering(() =>
                {
                    // The user's click, once the loop runs; a loop that outlives the window fails.
                    shell.BeginInvoke((MethodInvoker)exit.PerformClick);
                    using (Timer guard = new Timer { Interval = 1000, Enabled = true })
                    {
                        guard.Tick += delegate { if (DateTime.Now > deadline) throw new TimeoutException("Application.Run did not return"); };
                        // Application.Run returns only when the main window closes, which here
                        // comes from the Exit click.
                        Application.Run(shell);
                    }
                    BriveroState.LogOff();
                }, f => ProgramSupport.ClickButton(f, "No"));

                Assert.Contains(shown, m => m.Contains("Save changes to 'New Master Project'?"));
                // Leaving through Exit disposes the main window.
                Assert.True(shell.IsDisposed);
                Assert.True(File.GetLastWriteTimeUtc(options) > new DateTime(2000, 1, 1));
            }
            finally
            {
                // Disposes again in case Run never closed the window; disposing a form that is
                // already disposed has no further effect.
                shell.Dispose();
            }
        }
    }
}
