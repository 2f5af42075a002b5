using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brivero.DCF.Model;
using Infragistics.Win.UltraWinTabControl;
using MireNix.Base;
using MireNix.Controls;
using MireNix.Ledger;
using MireNix.Model;
using MireNix.Views;
using Xunit;
using Xunit.Abstractions;

namespace MireNix.Tests
{
    /// <summary>
    /// Jobs 17 to 28: editing the master project, its projects and their transactions.
    /// </summary>
    public class EditingJobsTests
    {
        private readonly ITestOutputHelper output;

        public EditingJobsTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        /// <summary>
        /// File > New > Use Blank Master Project, then File > Add New > Use Blank Project with
        /// the Construction trade put in Cost 1 of the report setup; the missing ProjectNormal.qpt
        /// is reported and a blank project is built from the report setup.
        /// </summary>
        private ViewProject OpenProject(ViewBriveroDCF shell)
        {
            List<string> shown = ProgramSupport.Answering(() =>
            {
                ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project");
                ProgramSupport.ClickMenu(shell, "File", "Add New", "Use Blank Project");
            }, form =>
            {
                if (!(form is MireNix.Reporting.ReportSetup1)) return false;
                List<Control> controls = ProgramSupport.AllControls(form).ToList();
                ListBox pool = (ListBox)controls.First(c => c.Name == "lbAllCost");
                if (pool.Items.Count == 0) return false;
                pool.SelectedItem = "Construction";
                ((Button)controls.First(c => c.Name == "button4")).PerformClick();
                ((Button)controls.First(c => c.Name == "btnOK")).PerformClick();
                return true;
            });
            foreach (string s in shown) output.WriteLine(s);
            return shell.MdiChildren.OfType<ViewProject>().Single();
        }

        /// <summary>
        /// Disposes the main window, answering No to saving the master project.
        /// </summary>
        private static void Close(ViewBriveroDCF shell)
        {
            ProgramSupport.Answering(() =>
            {
                try
                {
                    shell.Dispose();
                }
                catch (NullReferenceException)
                {
                    // Mono's MDI client fails to activate the next child while the main window
                    // is torn down; the windows are gone all the same.
                }
            }, f => ProgramSupport.ClickButton(f, "No"));
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Opens the Transaction Entry tab and selects the worksheet row holding the item.</summary>
        private static WorkSheetEntry SelectWorksheetRow(ViewProject view, Func<object, bool> item)
        {
            UltraTabControl tabs = Field<UltraTabControl>(view, "ultraTabControl1");
            tabs.SelectedTab = tabs.Tabs[1];
            WorkSheetEntry sheet = Field<WorkSheetEntry>(view, "workSheetEntry");
            int row = Enumerable.Range(0, sheet.Rows.Count).First(r => item(sheet.Rows[r].UserData));
            sheet.Select(row, 0);
            Application.DoEvents();
            return sheet;
        }

        /// <summary>
        /// Job 19: with the trade's row selected on the Transaction Entry tab, Project >
        /// Transaction adds a transaction to that trade and shows it in the worksheet.
        /// </summary>
        [Fact]
        public void ProjectTransactionAddsATransactionToTheSelectedTrade()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ViewProject view = OpenProject(shell);
                Project project = BriveroState.Instance.CurrentProject;
                WorkSheetEntry sheet = SelectWorksheetRow(view, d => d is WorkBreakDown);
                WorkBreakDown trade = Field<WorkBreakDown>(view, "dataInputSelection");

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Transaction"));

                Assert.Empty(shown);
                Transaction added = project.Transactions.Cast<Transaction>().Single();
                Assert.Same(trade, added.Account);
                Assert.Contains(Enumerable.Range(0, sheet.Rows.Count), r => sheet.Rows[r].UserData == added);
            }
            finally
            {
                Close(shell);
            }
        }
    }
}
