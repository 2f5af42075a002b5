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
    /// Editing the master project, its projects and their transactions.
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
        /// the Construction trade put in Cost 1 and Sales in Other Income of the report setup; the
        /// missing ProjectNormal.qpt is reported and a blank project is built from the report setup.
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
                ((ListBox)controls.First(c => c.Name == "lbAllRevenue")).SelectedItem = "Sales";
                ((Button)controls.First(c => c.Name == "button1")).PerformClick();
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
        /// With the trade's row selected on the Transaction Entry tab, Project >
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

        /// <summary>Adds a transaction to the trade (Construction unless named), as Project > Transaction does.</summary>
        internal static Transaction AddTransaction(ViewBriveroDCF shell, ViewProject view, string trade = "Construction")
        {
            SelectWorksheetRow(view, d => d is WorkBreakDown && ((WorkBreakDown)d).Description == trade);
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Transaction"));
            return BriveroState.Instance.CurrentProject.Transactions.Cast<Transaction>().Last();
        }

        /// <summary>Picks the combo item with the given text as a user does.</summary>
        internal static void Choose(ComboBox combo, string text)
        {
            combo.SelectedIndex = Enumerable.Range(0, combo.Items.Count).First(i => combo.GetItemText(combo.Items[i]) == text);
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Types the value into the editor: it is entered, changed, left and validated.</summary>
        private static void Enter(Control editor, Action type)
        {
            typeof(Control).GetMethod("OnEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { EventArgs.Empty });
            type();
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { EventArgs.Empty });
            typeof(Control).GetMethod("OnValidating", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { new System.ComponentModel.CancelEventArgs() });
            typeof(Control).GetMethod("OnValidated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>The master project has a file of its own, so that saving it asks for none.</summary>
        private static string GiveMasterProjectAFile()
        {
            string file = System.IO.Path.GetTempFileName();
            typeof(MasterProject).GetField("savePath", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(BriveroState.Instance.MasterProject, file);
            return file;
        }

        /// <summary>
        /// Chooses the plain amount ("$") in the Cost combo of the transaction entry panel and
        /// types the amount. The plain amount is captioned with the currency sign of the country
        /// chosen in System Configuration, Australia's for the shipped defaults.
        /// </summary>
        private static void EnterAmount(ViewProject view, decimal value)
        {
            ComboBox costs = (ComboBox)ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == "costDetails");
            Choose(costs, "$");
            Control amount = ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == "dollarDetails");
            Enter(amount, () => ((Infragistics.Win.UltraWinEditors.UltraCurrencyEditor)amount).Value = value);
        }

        /// <summary>
        /// Choosing the plain amount ("$") in the Cost combo and typing an amount into the entry panel puts
        /// the amount in the transaction's periods, the trade's total and the project's cash flow.
        /// </summary>
        [Fact]
        public void CostEnteredInTheEntryPanelReachesPeriodsTradeTotalAndCashFlow()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                Project project = BriveroState.Instance.CurrentProject;
                file = GiveMasterProjectAFile();
                Transaction transaction = AddTransaction(shell, view);

                List<string> shown = ProgramSupport.Answering(() => EnterAmount(view, 12000m));

                foreach (string s in shown) output.WriteLine(s);
                Assert.Empty(shown);
                Assert.IsType<CostDollar>(transaction.Cost);
                Assert.Equal(12000m, transaction.Cost.Total());
                Assert.Equal(12000m, transaction.TransactionPeriods.Total());
                Assert.Equal(12000m, transaction.Account.Total());

                // The Cash Flow tab shows the amount in the trade's row of the DCF.
                UltraTabControl tabs = Field<UltraTabControl>(view, "ultraTabControl1");
                tabs.SelectedTab = tabs.Tabs[4];
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tabs, new object[] { EventArgs.Empty });
                Application.DoEvents();
                DiscountedCashFlowReport dcf = Field<DiscountedCashFlowReport>(view, "dcf");
                int total = Enumerable.Range(0, dcf.Cols.Count).First(c => Convert.ToString(dcf[1, c]) == "Total$");
                int trade = Enumerable.Range(0, dcf.Rows.Count).First(r => Convert.ToString(dcf[r, 0]) == "Construction");
                Assert.Equal(12000m, Convert.ToDecimal(dcf[trade, total]));
                Assert.Equal(12000m, Convert.ToDecimal(dcf[trade, total + 1]));
                Assert.Contains(Enumerable.Range(trade, dcf.Rows.Count - trade), r => Convert.ToString(dcf[r, total]) == "-12000");
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// With a transaction's row selected, Edit > Duplicate adds a copy to the same
        /// trade, described " - Copy", and the trade's total counts both.
        /// </summary>
        [Fact]
        public void EditDuplicateCopiesTheSelectedTransaction()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction original = AddTransaction(shell, view);
                ProgramSupport.Answering(() => EnterAmount(view, 5000m));
                original.Description = "100~Earthworks";
                SelectWorksheetRow(view, d => d == original);

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Edit", "Duplicate"));

                Assert.Empty(shown);
                Transaction copy = BriveroState.Instance.CurrentProject.Transactions.Cast<Transaction>().Single(t => t != original);
                Assert.Equal("100~Earthworks - Copy", copy.Description);
                Assert.Same(original.Account, copy.Account);
                Assert.Equal(10000m, original.Account.Total());
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// With a transaction's row selected, Edit > Delete asks, and Yes takes the
        /// transaction and its amount out of the project and the trade.
        /// </summary>
        [Fact]
        public void EditDeleteRemovesTheSelectedTransactionAndItsAmount()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction transaction = AddTransaction(shell, view);
                ProgramSupport.Answering(() => EnterAmount(view, 5000m));
                transaction.Description = "100~Earthworks";
                SelectWorksheetRow(view, d => d == transaction);
                Account trade = transaction.Account;

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Edit", "Delete"),
                    f => ProgramSupport.ClickButton(f, "Yes"));

                foreach (string s in shown) output.WriteLine(s);
                Assert.Contains(shown, m => m.Contains("Delete item"));
                Assert.Empty(BriveroState.Instance.CurrentProject.Transactions.Cast<Transaction>());
                Assert.Equal(0m, trade.Total());
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// Edit > Find... finds the transaction whose description holds the text typed
        /// and makes it the current transaction; a text that no transaction holds is reported.
        /// </summary>
        [Fact]
        public void EditFindSelectsTheTransactionHoldingTheText()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ViewProject view = OpenProject(shell);
                Transaction first = AddTransaction(shell, view);
                first.Description = "100~Earthworks";
                Transaction second = AddTransaction(shell, view);
                second.Description = "100~Fencing";
                SelectWorksheetRow(view, d => d == first);
                List<string> notFound = null;

                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Edit", "Find..."), f =>
                {
                    if (!(f is ViewFindTransaction)) return false;
                    TextBox what = ProgramSupport.AllControls(f).OfType<TextBox>().First();
                    what.Text = "fenc";
                    ProgramSupport.ClickButton(f, "Find Next");
                    Assert.Same(second, BriveroState.Instance.CurrentTransaction);
                    what.Text = "roofing";
                    notFound = ProgramSupport.Answering(() => ProgramSupport.ClickButton(f, "Find Next"));
                    ProgramSupport.ClickButton(f, "Close");
                    return true;
                });

                Assert.Same(second, BriveroState.Instance.CurrentTransaction);
                Assert.Contains(notFound, m => m.Contains("roofing"));
            }
            finally
            {
                Close(shell);
            }
        }

        /// <summary>
        /// Project > Cash Accounts... lists the current project's expense trades.
        /// </summary>
        [Fact]
        public void ProjectCashAccountsListsTheProjectsTrades()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                OpenProject(shell);
                List<string> listed = new List<string>();

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Cash Accounts..."), f =>
                {
                    if (!(f is ViewCashAccounts)) return false;
                    LedgerCashAccountView expenses = (LedgerCashAccountView)ProgramSupport.AllControls(f).First(c => c.Name == "expenseAccounts");
                    for (int r = 0; r < expenses.Rows.Count; r++)
                        for (int c = 0; c < expenses.Cols.Count; c++)
                            listed.Add(Convert.ToString(expenses[r, c]));
                    ProgramSupport.ClickButton(f, "Close");
                    return true;
                });

                Assert.Empty(shown);
                Assert.Contains("Construction", listed);
            }
            finally
            {
                Close(shell);
            }
        }

        /// <summary>
        /// Project > Trade asks for a trade's name and type; an expense trade is added to
        /// the project's expense accounts and shown in the worksheet.
        /// </summary>
        [Fact]
        public void ProjectTradeAddsAnExpenseTradeToTheWorksheet()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ViewProject view = OpenProject(shell);
                Project project = BriveroState.Instance.CurrentProject;
                SelectWorksheetRow(view, d => d is WorkBreakDown);
                Func<Form, bool> landscaping = f =>
                {
                    if (!(f is ViewAddTradeToProjectEntry)) return false;
                    ProgramSupport.AllControls(f).First(c => c.Name == "tradeDetails").Text = "Landscaping";
                    ComboBox type = (ComboBox)ProgramSupport.AllControls(f).First(c => c.Name == "typeDetails");
                    type.SelectedIndex = type.Items.IndexOf("Expense");
                    ProgramSupport.ClickButton(f, "OK");
                    return true;
                };

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Trade"), landscaping);

                Assert.Empty(shown);
                Assert.Contains(project.Ledger.CashAccounts.Expenses.SubAccounts.Cast<Account>(), a => a.Description == "Landscaping");
                WorkSheetEntry sheet = Field<WorkSheetEntry>(view, "workSheetEntry");
                Assert.Contains(Enumerable.Range(0, sheet.Rows.Count), r => sheet.Rows[r].UserData is WorkBreakDown && ((WorkBreakDown)sheet.Rows[r].UserData).Description == "Landscaping");

                // A name already used is refused with an error, and the project still recalculates.
                SelectWorksheetRow(view, d => d is WorkBreakDown);
                shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Trade"), f =>
                {
                    if (landscaping(f)) return true;
                    f.DialogResult = DialogResult.OK;
                    f.Close();
                    return true;
                });
                Assert.Single(shown);
                Assert.False(project.DisableEvents);
            }
            finally
            {
                Close(shell);
            }
        }

        /// <summary>
        /// The description typed in Transaction Entry is kept as "cost centre~text", and a
        /// duration typed there moves the transaction's stop; a duration past the project's end
        /// is refused and the one before is put back.
        /// </summary>
        [Fact]
        public void TransactionEntryKeepsDescriptionAndDurationAndRefusesADurationPastTheProject()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                Project project = BriveroState.Instance.CurrentProject;
                file = GiveMasterProjectAFile();
                Transaction transaction = AddTransaction(shell, view);
                ProgramSupport.Answering(() => EnterAmount(view, 9000m));
                List<Control> panel = ProgramSupport.AllControls(view.viewTransactionEntry1).ToList();
                ComboBox centre = (ComboBox)panel.First(c => c.Name == "costCentre");
                Control text = panel.First(c => c.Name == "descTransaction");
                Infragistics.Win.UltraWinEditors.UltraNumericEditor duration = (Infragistics.Win.UltraWinEditors.UltraNumericEditor)panel.First(c => c.Name == "durationDetails");

                List<string> shown = ProgramSupport.Answering(() =>
                {
                    Choose(centre, "Earthworks");
                    Enter(text, () => text.Text = "Site cut");
                    Enter(duration, () => duration.Value = 90);
                });

                Assert.Empty(shown);
                Assert.Equal("Earthworks~Site cut", transaction.Description);
                Assert.Equal(90, transaction.TaskDuration);
                Assert.Equal(transaction.TaskStart.AddDays(89).Date, transaction.TaskStop.Date);
                Assert.Equal(9000m, transaction.TransactionPeriods.Total());

                shown = ProgramSupport.Answering(() => Enter(duration, () => duration.Value = 400), ProgramSupport.Expecting("outside the Project Start and Stop dates"));

                Assert.Contains(shown, m => m.Contains("outside the Project Start and Stop dates"));
                Assert.Equal(90, Convert.ToInt32(duration.Value));
                Assert.Equal(90, transaction.TaskDuration);
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// Chooses the cost type in Transaction Entry, types the percentage and clicks the "..."
        /// button, which opens the relationships dialog.
        /// </summary>
        internal static void Relate(ViewProject view, string costType, decimal percentage)
        {
            ComboBox costs = (ComboBox)ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == "costDetails");
            Choose(costs, costType);
            Control rate = ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == "percentageOfDetails");
            Enter(rate, () => ((Infragistics.Win.UltraWinEditors.UltraCurrencyEditor)rate).Value = percentage);
            ((Button)ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == "percentageButton")).PerformClick();
        }

        /// <summary>Answers the relationships dialog: ticks the transaction's Use cell, then OK.</summary>
        internal static Func<Form, bool> RelateTo(Transaction related)
        {
            return f =>
            {
                if (!(f is ViewRelationShip)) return false;
                RelationshipSelector selector = ProgramSupport.AllControls(f).OfType<RelationshipSelector>().First();
                int row = Enumerable.Range(0, selector.Rows.Count).FirstOrDefault(r => selector.Rows[r].UserData == related);
                if (row == 0) return ProgramSupport.ClickButton(f, "Cancel");
                selector.Select(row, 3);
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(selector, new object[] { new KeyEventArgs(Keys.Space) });
                ProgramSupport.ClickButton(f, "OK");
                return true;
            };
        }

        /// <summary>
        /// A "% of" cost whose "..." button relates it to another transaction costs the
        /// typed percentage of that transaction, in its periods and in the trade's total.
        /// </summary>
        [Fact]
        public void PercentOfCostsThePercentageOfTheRelatedTransaction()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction works = AddTransaction(shell, view);
                ProgramSupport.Answering(() => EnterAmount(view, 20000m));
                works.Description = "100~Earthworks";
                Transaction fee = AddTransaction(shell, view);
                fee.Description = "100~Supervision";

                List<string> shown = ProgramSupport.Answering(() => Relate(view, "% of", 10m), RelateTo(works));

                foreach (string m in shown) output.WriteLine(m);
                Assert.Empty(shown);
                CostPercentageOf cost = Assert.IsType<CostPercentageOf>(fee.Cost);
                Assert.Contains(works, cost.Relationships.Cast<object>());
                Assert.Equal(2000m, cost.Total());
                Assert.Equal(2000m, fee.TransactionPeriods.Total());
                Assert.Equal(22000m, fee.Account.Total());

                // A new amount for the related transaction carries through to the percentage.
                SelectWorksheetRow(view, d => d == works);
                shown = ProgramSupport.Answering(() =>
                {
                    Control amount = ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == "dollarDetails");
                    Enter(amount, () => ((Infragistics.Win.UltraWinEditors.UltraCurrencyEditor)amount).Value = 30000m);
                });
                Assert.Empty(shown);
                Assert.Equal(3000m, cost.Total());
                Assert.Equal(3000m, fee.TransactionPeriods.Total());
                Assert.Equal(33000m, fee.Account.Total());
                // Summed over dates, as a loan repayment does, only the related transaction counts,
                // not the rest of its trade.
                Assert.Equal(30000m, cost.PeriodTotal(DateTime.MinValue, DateTime.MaxValue));
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// The description and the stop date typed on the Project Entry tab reach the
        /// project, its window and tree node, and the cash flow's periods.
        /// </summary>
        [Fact]
        public void ProjectEntryTakesTheDescriptionAndStopDate()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ViewProject view = OpenProject(shell);
                Project project = BriveroState.Instance.CurrentProject;
                List<Control> panel = ProgramSupport.AllControls(view.viewProjectEntry1).ToList();
                Control description = panel.First(c => c.Name == "descriptionDetails");
                Infragistics.Win.UltraWinEditors.UltraDateTimeEditor stop = (Infragistics.Win.UltraWinEditors.UltraDateTimeEditor)panel.First(c => c.Name == "stopDetails");
                DateTime newStop = project.ProjectStarts.AddMonths(24);

                List<string> shown = ProgramSupport.Answering(() =>
                {
                    Enter(description, () => description.Text = "Stage 1");
                    Enter(stop, () => stop.Value = newStop);
                });

                Assert.Empty(shown);
                Assert.Equal("Stage 1", project.Description);
                Assert.Equal("Stage 1", view.Text);
                Assert.Equal("Stage 1", Field<TreeNode>(project, "treeNode").Text);
                Assert.Equal(newStop, project.ProjectStops);
            }
            finally
            {
                Close(shell);
            }
        }

        /// <summary>
        /// In the worksheet, leaving a transaction whose description has no text after
        /// its cost centre is refused; ticking the trade's Use cell off sets every transaction of
        /// the trade unused.
        /// </summary>
        [Fact]
        public void WorksheetRefusesAnUndescribedRowAndTicksUseForTheWholeTrade()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction first = AddTransaction(shell, view);
                ProgramSupport.Answering(() => EnterAmount(view, 5000m));
                first.Description = "Earthworks~";
                Transaction second = AddTransaction(shell, view);
                ProgramSupport.Answering(() => EnterAmount(view, 3000m));
                second.Description = "Earthworks~Fill";
                SelectWorksheetRow(view, d => d == first);

                List<string> shown = ProgramSupport.Answering(() => SelectWorksheetRow(view, d => d == second));

                Assert.Contains(shown, m => m.Contains("Please enter Description for this transaction"));
                Assert.Same(first, BriveroState.Instance.CurrentTransaction);

                first.Description = "Earthworks~Cut";
                WorkSheetEntry sheet = SelectWorksheetRow(view, d => d is WorkBreakDown);
                shown = ProgramSupport.Answering(() =>
                {
                    sheet.Select(sheet.Row, 7);
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(sheet, new object[] { new KeyEventArgs(Keys.Space) });
                });

                Assert.Empty(shown);
                Assert.False(first.Use);
                Assert.False(second.Use);
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// The "$/Area" cost: the amount times the area, once in all for "Total Of Costs",
        /// and per month of the transaction for "Monthly", twelve times the "Annually" figure.
        /// </summary>
        [Fact]
        public void AreaCostIsAmountTimesAreaTimesThePeriodsChosen()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction transaction = AddTransaction(shell, view);
                Func<string, Control> control = name => ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == name);
                Infragistics.Win.UltraWinEditors.UltraNumericEditor duration = (Infragistics.Win.UltraWinEditors.UltraNumericEditor)control("durationDetails");
                Dictionary<string, decimal> totals = new Dictionary<string, decimal>();

                List<string> shown = ProgramSupport.Answering(() =>
                {
                    Enter(duration, () => duration.Value = 200);
                    ComboBox costs = (ComboBox)control("costDetails");
                    Choose(costs, "$/Area");
                    Control amount = control("dollarDetails");
                    Enter(amount, () => ((Infragistics.Win.UltraWinEditors.UltraCurrencyEditor)amount).Value = 10m);
                    Control area = control("areaDetails");
                    Enter(area, () => ((Infragistics.Win.UltraWinEditors.UltraNumericEditor)area).Value = 100d);
                    foreach (string period in new[] { "Total Of Costs", "Annually", "Monthly" })
                    {
                        Choose((ComboBox)control("periodArea"), period);
                        totals[period] = transaction.Cost.Total();
                    }
                });

                foreach (string m in shown) output.WriteLine(m);
                Assert.Empty(shown);
                Assert.IsType<CostArea>(transaction.Cost);
                Assert.Equal(1000m, totals["Total Of Costs"]);
                Assert.True(totals["Annually"] > 1000m / 12);
                Assert.Equal(Math.Round(totals["Annually"] * 12, 2), totals["Monthly"]);
                Assert.Equal(totals["Monthly"], transaction.TransactionPeriods.Total());
                Assert.Equal(totals["Monthly"], transaction.Account.Total());
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// The "Capitalisation Rate" cost: the related transaction's amount divided by
        /// the rate typed, with the timing fixed to the first pattern.
        /// </summary>
        [Fact]
        public void CapitalisationRateIsTheRelatedAmountOverTheRate()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction rent = AddTransaction(shell, view, "Sales");
                ProgramSupport.Answering(() => EnterAmount(view, 50000m));
                rent.Description = "100~Rent";
                Transaction value = AddTransaction(shell, view, "Sales");
                value.Description = "100~Value";

                List<string> shown = ProgramSupport.Answering(() => Relate(view, "Capitalisation Rate", 5m), RelateTo(rent));

                Assert.Empty(shown);
                CostCapitalisationRate cost = Assert.IsType<CostCapitalisationRate>(value.Cost);
                Assert.Equal(1000000m, cost.Total());
                Assert.Equal(1000000m, value.TransactionPeriods.Total());
                Assert.False(ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == "recurrenceDetails").Enabled);
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// The "$'s x L x W" cost: a width typed after the width field was cleared is
        /// kept, so the cost is the amount times the length times the width.
        /// </summary>
        [Fact]
        public void WidthTypedAfterTheFieldWasClearedIsKept()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction transaction = AddTransaction(shell, view);
                Func<string, Control> control = name => ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == name);

                List<string> shown = ProgramSupport.Answering(() =>
                {
                    Choose((ComboBox)control("costDetails"), "$'s x L x W");
                    Control amount = control("dollarDetails");
                    Enter(amount, () => ((Infragistics.Win.UltraWinEditors.UltraCurrencyEditor)amount).Value = 10m);
                    Control length = control("lengthDetails");
                    Enter(length, () => ((Infragistics.Win.UltraWinEditors.UltraNumericEditor)length).Value = 5d);
                    Control width = control("widthDetails");
                    Enter(width, () => width.Text = "");
                    Enter(width, () => ((Infragistics.Win.UltraWinEditors.UltraNumericEditor)width).Value = 4d);
                });

                foreach (string m in shown) output.WriteLine(m);
                Assert.Empty(shown);
                Assert.Equal(4d, ((CostLengthWidth)transaction.Cost).Width);
                Assert.Equal(200m, transaction.Cost.Total());
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// With a fixed cost that applies its cost on each recurrence, as a file or the
        /// property grid can hold it: showing the transaction and typing a new amount keeps that
        /// recurrence.
        /// </summary>
        [Fact]
        public void ApplyCostOnEachRecurrenceIsKeptWhenTheTransactionIsShownAndRecalculated()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction transaction = AddTransaction(shell, view);
                transaction.Description = "100~Earthworks";
                Transaction other = AddTransaction(shell, view);
                other.Description = "100~Supervision";
                ((RecurrenceStyleFixed)transaction.Recurrence).CostRecurrence = new CostRecurrenceApplyCostOnRecurrence();

                List<string> shown = ProgramSupport.Answering(() =>
                {
                    SelectWorksheetRow(view, d => d == transaction);
                    Control amount = ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == "dollarDetails");
                    Enter(amount, () => ((Infragistics.Win.UltraWinEditors.UltraCurrencyEditor)amount).Value = 7000m);
                });

                foreach (string m in shown) output.WriteLine(m);
                Assert.Empty(shown);
                Assert.Equal(7000m, transaction.Cost.Total());
                Assert.IsType<CostRecurrenceApplyCostOnRecurrence>(((RecurrenceStyleFixed)transaction.Recurrence).CostRecurrence);
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// An assumption pop-up: unticking "Or project assumption?" on the hurdle rate
        /// makes the project use its own hurdle, and the percent typed is stored divided by 100.
        /// </summary>
        [Fact]
        public void HurdleRatePopupSetsTheProjectsOwnHurdleInPercent()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ViewProject view = OpenProject(shell);
                Project project = BriveroState.Instance.CurrentProject;
                List<Control> panel = ProgramSupport.AllControls(view.viewProjectEntry1).ToList();
                Infragistics.Win.Misc.UltraDropDownButton hurdle = (Infragistics.Win.Misc.UltraDropDownButton)panel.First(c => c.Name == "hurdleRateEntry");

                List<string> shown = ProgramSupport.Answering(() =>
                {
                    hurdle.DropDown();
                    ((CheckBox)panel.First(c => c.Name == "useMasterProjectAssumption")).Checked = false;
                    Control percent = panel.First(c => c.Name == "percentageDetails");
                    percent.Focus();
                    percent.Text = "15";
                    hurdle.CloseUp();
                });

                foreach (string m in shown) output.WriteLine(m);
                Assert.Equal(Brivero.DCF.CommonAssumptionEnum.Project, project.HurdleUsage);
                Assert.Equal(0.15, project.Hurdle, 6);
                Assert.StartsWith((0.15).ToString("P"), hurdle.Text);
            }
            finally
            {
                Close(shell);
            }
        }

        /// <summary>
        /// An assumption pop-up without items: with no goals entered, unticking "Or
        /// project assumption?" on the benchmark is refused, and picking the "not entered" line
        /// of the list leaves the benchmark empty.
        /// </summary>
        [Fact]
        public void BenchmarkPopupWithoutGoalsIgnoresTheNotEnteredLine()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ViewProject view = OpenProject(shell);
                Project project = BriveroState.Instance.CurrentProject;
                List<Control> panel = ProgramSupport.AllControls(view.viewProjectEntry1).ToList();
                Infragistics.Win.Misc.UltraDropDownButton benchMark = (Infragistics.Win.Misc.UltraDropDownButton)panel.First(c => c.Name == "benchMarkEntry");
                ComboBox list = (ComboBox)panel.First(c => c.Name == "dropDownDetails");

                List<string> shown = ProgramSupport.Answering(() =>
                {
                    benchMark.DropDown();
                    ((CheckBox)panel.First(c => c.Name == "useMasterProjectAssumption")).Checked = false;
                    Choose(list, "Goal details have not been entered.");
                    benchMark.CloseUp();
                });

                Assert.Contains(shown, m => m.Contains("You need to first add the required item"));
                Assert.Null(project.BenchMark);
                Assert.Equal(Brivero.DCF.CommonAssumptionEnum.MasterProject, project.BenchMarkUsage);
            }
            finally
            {
                Close(shell);
            }
        }

        /// <summary>
        /// With several worksheet rows selected: the question counts the selected
        /// transactions that a "% of" cost depends on, and Yes removes them all.
        /// </summary>
        [Fact]
        public void DeletingSeveralRowsCountsTheDependenciesAndRemovesThem()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction works = AddTransaction(shell, view);
                ProgramSupport.Answering(() => EnterAmount(view, 20000m));
                works.Description = "100~Earthworks";
                Transaction fee = AddTransaction(shell, view);
                fee.Description = "100~Supervision";
                ProgramSupport.Answering(() => Relate(view, "% of", 10m), RelateTo(works));
                Account trade = works.Account;
                WorkSheetEntry sheet = SelectWorksheetRow(view, d => d == works);
                int other = Enumerable.Range(0, sheet.Rows.Count).First(r => sheet.Rows[r].UserData == fee);
                sheet.Select(sheet.Row, 0, other, 0);
                Application.DoEvents();

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Edit", "Delete"),
                    f => ProgramSupport.ClickButton(f, "Yes"));

                Assert.Contains(shown, m => m.Contains("1/2 selected transaction(s) have a dependency."));
                Assert.Empty(BriveroState.Instance.CurrentProject.Transactions.Cast<Transaction>());
                Assert.Equal(0m, trade.Total());
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// For a "% of" transaction: the copy keeps the relationships and costs the same
        /// percentage of them.
        /// </summary>
        [Fact]
        public void DuplicatingAPercentOfTransactionKeepsItsRelationships()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            string file = null;
            try
            {
                ViewProject view = OpenProject(shell);
                file = GiveMasterProjectAFile();
                Transaction works = AddTransaction(shell, view);
                ProgramSupport.Answering(() => EnterAmount(view, 20000m));
                works.Description = "100~Earthworks";
                Transaction fee = AddTransaction(shell, view);
                fee.Description = "100~Supervision";
                ProgramSupport.Answering(() => Relate(view, "% of", 10m), RelateTo(works));
                SelectWorksheetRow(view, d => d == fee);

                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Edit", "Duplicate"));

                Assert.Empty(shown);
                Transaction copy = BriveroState.Instance.CurrentProject.Transactions.Cast<Transaction>().Last();
                Assert.NotSame(fee, copy);
                CostPercentageOf cost = Assert.IsType<CostPercentageOf>(copy.Cost);
                Assert.NotSame(fee.Cost, cost);
                Assert.Equal(((CostPercentageOf)fee.Cost).Relationships.Cast<object>(), cost.Relationships.Cast<object>());
                Assert.Contains(works, cost.Relationships.Cast<object>());
                Assert.Equal(2000m, cost.Total());
                Assert.Equal(24000m, works.Account.Total());
            }
            finally
            {
                Close(shell);
                if (file != null) System.IO.File.Delete(file);
            }
        }
    }
}
