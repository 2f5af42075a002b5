/*
 * Tests of the finance and tax features, driven through the main window's menus, dialogs and
 * property grid and checked against the model objects held by BriveroState.Instance. Most tests
 * open the main window and build a blank master project, usually with one project, using menu
 * clicks that ProgramSupport.Answering runs. Responder functions such as FillWizard and
 * ReportSetup answer the forms that appear, and the tests assert on the resulting model and on the
 * list Answering returns. The GST, escalation and repayment tests use model classes directly,
 * without a window. The order of steps matters: master project before project, and syndicate
 * before loan. Every test that opens a window ends with CloseAndDispose in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brivero;
using Brivero.DCF;
using MireNix.Base;
using MireNix.Model;
using MireNix.Views;
using Xunit;

namespace MireNix.Tests
{
    /// <summary>
    /// Finance and taxes: syndicates, loans, the financing dialog, the finance
    /// calculation, rates, goals, GST, stamp duty and cost escalation.
    /// </summary>
    public class FinanceJobsTests
    {
        /// <summary>
        /// File > New > Use Blank Master Project, then File > Add New > Use Blank Project with the
        /// report setup taken as it comes; gives the project made.
        /// </summary>
        private static Project NewMasterProjectWithProject(ViewBriveroDCF shell, string financeCategory = null)
        {
            // The blank master project must exist first, because Add New puts the new project into
            // it; this click needs no responder.
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
            // Only the report setup form is answered here, because ReportSetup returns false for
            // any other form; a null financeCategory leaves the finance costs list as it comes.
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "Use Blank Project"), f => ReportSetup(f, null, financeCategory));
            // Assert.Single fails the test unless the master project holds exactly one project, so
            // the caller always gets the one just added.
            return (Project)Assert.Single(BriveroState.Instance.MasterProject.Projects);
        }

        /// <summary>
        /// Answers the report setup: Construction goes to the costs, and the categories named to
        /// the sales and the finance costs, then OK.
        /// </summary>
        private static bool ReportSetup(Form f, string salesCategory, string financeCategory = null)
        {
            // Returning false marks the form as not handled, which lets a combined responder such
            // as wizard(f) || ReportSetup(f, "Sales") fall through to this method safely.
            if (!(f is MireNix.Reporting.ReportSetup1)) return false;
            // The controls are collected once and looked up by Name; First throws if a name is
            // missing, which fails the test instead of silently skipping a step.
            List<Control> controls = ProgramSupport.AllControls(f).ToList();
            ((ListBox)controls.First(c => c.Name == "lbAllCost")).SelectedItem = "Construction";
            ((Button)controls.First(c => c.Name == "button4")).PerformClick();
            // Each category is moved by selecting it in its list and then clicking the list's
            // button, in that order; a null salesCategory leaves the revenue list untouched.
            if (salesCategory != null)
            {
                ((ListBox)controls.First(c => c.Name == "lbAllRevenue")).SelectedItem = salesCategory;
                ((Button)controls.First(c => c.Name == "button1")).PerformClick();
            }
            // The finance category is chosen from the same lbAllCost list as Construction, so it
            // must already exist as a cost category; the finance tests add a "Finance" row to
            // dtCostCentre before calling this.
            if (financeCategory != null)
            {
                ((ListBox)controls.First(c => c.Name == "lbAllCost")).SelectedItem = financeCategory;
                ((Button)controls.First(c => c.Name == "btnFinanceLeft")).PerformClick();
            }
            // The result of clicking OK is returned as this responder's handled flag.
            return ProgramSupport.ClickButton(f, "OK");
        }

        /// <summary>
        /// Disposes the project windows, then the main window; a question to save the master
        /// project is answered No. Mono's own MDI window manager throws while MDI children go
        /// (a fault of Mono, not of the program): only those errors are passed over here.
        /// </summary>
        private static void CloseAndDispose(ViewBriveroDCF shell)
        {
            // Every exception is rethrown except a NullReferenceException whose stack trace runs
            // through System.Windows.Forms.Mdi, so any other fault raised while the windows close
            // still fails the test.
            System.Threading.ThreadExceptionEventHandler monoMdi = (o, e) =>
            {
                if (!(e.Exception is NullReferenceException) || !e.Exception.StackTrace.Contains("System.Windows.Forms.Mdi"))
                    throw e.Exception;
            };
            // The handler is attached before anything is disposed, so exceptions raised on the UI
            // thread during the DoEvents below reach it.
            Application.ThreadException += monoMdi;
            try
            {
                // The responder clicks No on the form asking to save the master project, so the
                // test never writes a file.
                ProgramSupport.Answering(() =>
                {
                    try
                    {
                        // The project windows go first, one by one, and DoEvents then lets the
                        // messages queued by their closing run while the handler is still
                        // attached.
                        foreach (Form child in shell.MdiChildren.OfType<ViewProject>().ToList()) child.Dispose();
                        Application.DoEvents();
                    }
                    finally
                    {
                        // This sits in a finally block so the main window is disposed even if
                        // disposing a project window throws.
                        shell.Dispose();
                    }
                }, f => ProgramSupport.ClickButton(f, "No"));
            }
            finally
            {
                // Application.ThreadException is a static event, so the handler is always removed
                // here; otherwise it would stay attached into later tests.
                Application.ThreadException -= monoMdi;
            }
        }

        /// <summary>
        /// Answers a wizard: each named row gets its value, as typed in the value column, then OK.
        /// </summary>
        private static Func<Form, bool> FillWizard(Dictionary<string, string> values)
        {
            // A responder is returned rather than acting at once, so it can be passed to Answering
            // or combined with another responder using ||.
            return f =>
            {
                if (!(f is ViewWizard)) return false;

                // The first DataGridView in the wizard is taken to hold the fields, with labels in
                // column 0 and values in column 1.
                DataGridView grid = ProgramSupport.AllControls(f).OfType<DataGridView>().First();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // Trailing spaces and asterisks are stripped, so a label shown as "Description
                    // *" matches the key "Description".
                    string name = row.Cells[0].Value.ToString().TrimEnd(' ', '*');
                    // Rows whose label matches no key keep their defaults, and keys that match no
                    // row are ignored without an error; values are set as strings, as a user would
                    // type them.
                    if (values.ContainsKey(name)) row.Cells[1].Value = values[name];
                }
                return ProgramSupport.ClickButton(f, "OK");
            };
        }

        [Fact]
        public void NewSyndicateAddsASyndicateToTheProjectsFinancing()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell);
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Finance", "New Syndicate..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Bank syndicate" } }));

                // An empty list from Answering means no message was recorded while the syndicate
                // wizard ran.
                Assert.Empty(shown);
                // Single fails if the wizard added no syndicate or more than one.
                Syndicate syndicate = project.Financing.Cast<Syndicate>().Single();
                Assert.Equal("Bank syndicate", syndicate.Description);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void NewLoanAddsALoanToTheChosenSyndicateAndPointsToThePropertiesPanel()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell);
                // The loan wizard adds its loan to a syndicate, so one is made first.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Finance", "New Syndicate..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Bank syndicate" } }));
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Finance", "New Loan..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Construction loan" }, { "Facility Is", "DrawnAsRequired" }, { "Facility Amount", "250000" } }));

                Loan loan = (Loan)Assert.Single(project.Financing.Cast<Syndicate>().Single().Loans);
                Assert.Equal("Construction loan", loan.Description);
                Assert.Equal(LoanTypeEnum.DrawnAsRequired, loan.FacilityIs);
                // The facility amount is read through Total(); the "250000" typed comes back as
                // 250000m.
                Assert.Equal(250000m, loan.FacilityAmount.Total());
                // Unlike the syndicate wizard, the loan wizard leaves a message that mentions the
                // Project Properties Panel.
                Assert.Contains(shown, m => m.Contains("Project Properties Panel"));
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void RatesWizardAddsARateWhosePercentIsReadAsAWholePercent()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                // No project is needed here, because rates belong to the master project.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                MasterProject masterProject = BriveroState.Instance.MasterProject;
                // The date is typed with ToShortDateString, so it is in the current culture's
                // short date format.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Rates...", "Rates Wizard"),
                    FillWizard(new Dictionary<string, string> { { "Description", "Bank Bill" }, { "Effective From", new DateTime(2020, 1, 1).ToShortDateString() }, { "Rate %", "7.5" } }));

                Rate rate = masterProject.Rates.Cast<Rate>().Single(r => r.Description == "Bank Bill");
                // The 7.5 typed is read as 0.075; the second argument is a margin that is added
                // on, so 0.075 + 0.02 gives 0.095 on the next line. The comparisons allow 10
                // decimal places of difference between doubles.
                Assert.Equal(0.075, rate.PercentageRate(new DateTime(2021, 6, 1), 0), 10);
                Assert.Equal(0.095, rate.PercentageRate(new DateTime(2021, 6, 1), 0.02), 10);
                // Before the profile takes effect only the margin counts.
                Assert.Equal(0.02, rate.PercentageRate(new DateTime(2019, 12, 31), 0.02), 10);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void RatesProfileKeepsTypedProfilesAndTheLatestEffectiveOneApplies()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                // A new blank master project already comes with at least one rate, and the first
                // of them is the one edited.
                Rate rate = BriveroState.Instance.MasterProject.Rates.Cast<Rate>().First();
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Rates...", "Rates Profile"), f =>
                {
                    // Returning false leaves every other form to Answering, so only the rates
                    // profile form is filled in.
                    if (!(f is viewRateProfile)) return false;
                    List<Control> controls = ProgramSupport.AllControls(f).ToList();
                    ((ListBox)controls.First(c => c.Name == "lstRates")).SelectedItem = rate;
                    DataGridView grid = (DataGridView)controls.First(c => c.Name == "dgvProfiles");
                    grid.Rows.Clear();
                    // The rows are added later date first, and percentages are typed as whole
                    // numbers (4.0 is read as 0.04); the asserts show that the profile in force is
                    // picked by date, not by row order.
                    grid.Rows.Add(new DateTime(2020, 7, 1), 4.0);
                    grid.Rows.Add(new DateTime(2020, 1, 1), 3.0);
                    return ProgramSupport.ClickButton(f, "OK");
                });

                Assert.Equal(2, rate.RateProfiles.Count);
                // 1 March 2020 falls between the two effective dates, so 3% applies; on 1 July the
                // 4% profile is already in force, and it stays in force for every later date.
                Assert.Equal(0.03, rate.PercentageRate(new DateTime(2020, 3, 1), 0), 10);
                Assert.Equal(0.04, rate.PercentageRate(new DateTime(2020, 7, 1), 0), 10);
                Assert.Equal(0.04, rate.PercentageRate(new DateTime(2025, 1, 1), 0), 10);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void GoalsWizardAddsAGoalToTheMasterProject()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                MasterProject masterProject = BriveroState.Instance.MasterProject;
                // Goals sit directly under the Project menu, so the click path has two parts
                // rather than three.
                List<string> shown = ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Goals..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Target" }, { "Profit Or Loss", "1500000" }, { "Internal Rate Of Return %", "18" } }));

                Assert.Empty(shown);
                Goal goal = masterProject.Goals.Cast<Goal>().Single(g => g.Description == "Target");
                Assert.Equal(1500000m, goal.ProfitAndLoss.ProfitOrLoss.Amount);
                // The 18 typed into the "%" row is stored as the fraction 0.18.
                Assert.Equal(0.18, goal.KeyIndicators.InternalRateOfReturn.PercentageAmount, 10);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void FinancingButtonOfTheProjectEntryOpensTheFinancingDialogThatAddsSyndicatesLoansAndEquity()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                // The button is found by Name among every control of viewProjectEntry1, however
                // deeply it is nested.
                Button financing = (Button)ProgramSupport.AllControls(view.viewProjectEntry1).First(c => c.Name == "financingEntry");
                // The button is on a tab of the project entry, brought to the front as a user would.
                for (Control c = financing; c.Parent != null; c = c.Parent)
                    if (c is TabPage && c.Parent is TabControl) ((TabControl)c.Parent).SelectedTab = (TabPage)c;
                Application.DoEvents();
                Assert.True(financing.CanSelect);
                // The responder presses the three add buttons in order before closing, so the
                // equity becomes the second item of the syndicate made first.
                List<string> shown = ProgramSupport.Answering(() => financing.PerformClick(), f =>
                {
                    if (!(f is ViewFinancing)) return false;
                    ProgramSupport.ClickButton(f, "Add Syndicate");
                    ProgramSupport.ClickButton(f, "Add Loan");
                    ProgramSupport.ClickButton(f, "Add Equity");
                    return ProgramSupport.ClickButton(f, "Close");
                });

                Assert.Empty(shown);
                Syndicate syndicate = project.Financing.Cast<Syndicate>().Single();
                // The items get default descriptions: "Syndicate 1", then "Loan 1" at index 0 of
                // Loans and "Equity 2" at index 1.
                Assert.Equal("Syndicate 1", syndicate.Description);
                Assert.Equal(new[] { "Loan 1", "Equity 2" }, syndicate.Loans.Cast<LoanBase>().Select(l => l.Description).ToArray());
                // Equity is kept in the same Loans list as the loan and is told apart only by its
                // type.
                Assert.IsType<Equity>(syndicate.Loans[1]);
                // After the dialog closes, the button's text shows the financing's ItemsDisplay()
                // summary.
                Assert.Equal(project.Financing.ItemsDisplay(), financing.Text);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void GstIsTheRateInForceOnThePaymentDateOnTaxExclusiveAmountsOnly()
        {
            // No window is opened here: TransactionPeriod is given the tax, date, amount and tax
            // type directly.
            TaxGST gst = new TaxGST();
            // Only a 15% profile from 2025 is added, yet the 10% seen for 2010 and the zero for
            // mid-2000 show that the rates in force at those dates are not taken from this
            // profile.
            gst.TaxRates.Add(new RateProfile(new DateTime(2025, 1, 1), 0.15));

            // 1000 at 10% gives 100.
            Assert.Equal(100m, new TransactionPeriod(gst, new DateTime(2010, 3, 1), 1000m, ConsumptionTypeEnum.Exclusive).TotalConsumptionTax());
            // A refund or credit still gives tax of the same size.
            Assert.Equal(100m, new TransactionPeriod(gst, new DateTime(2010, 3, 1), -1000m, ConsumptionTypeEnum.Exclusive).TotalConsumptionTax());
            // After 1 January 2025 the added profile applies: 1000 at 15% gives 150.
            Assert.Equal(150m, new TransactionPeriod(gst, new DateTime(2025, 6, 1), 1000m, ConsumptionTypeEnum.Exclusive).TotalConsumptionTax());
            // Before the tax began, and on amounts not taxed, there is none.
            Assert.Equal(0m, new TransactionPeriod(gst, new DateTime(2000, 6, 30), 1000m, ConsumptionTypeEnum.Exclusive).TotalConsumptionTax());
            // ConsumptionTypeEnum.None gives no tax even on a date when a rate is in force.
            Assert.Equal(0m, new TransactionPeriod(gst, new DateTime(2010, 3, 1), 1000m, ConsumptionTypeEnum.None).TotalConsumptionTax());
        }

        /// <summary>
        /// Clicks the "..." button of the main window's property grid row with the given label,
        /// the grid showing the object given.
        /// </summary>
        private static void ClickGridRowButton(ViewBriveroDCF shell, object shown, string label)
        {
            // Both grids are reached through private fields: calmeviaPropertyGrid on the main
            // window, and property_grid_view inside the PropertyGrid, which is Mono's own field
            // name.
            System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            PropertyGrid grid = (PropertyGrid)typeof(ViewBriveroDCF).GetField("calmeviaPropertyGrid", hidden).GetValue(shell);
            // Setting SelectedObject rebuilds the grid items; the selected item is then followed
            // up through its parents to the root.
            grid.SelectedObject = shown;
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            // Properties are searched two levels below the root, where the root's children are
            // categories and their children are properties; First throws if no row has the label.
            grid.SelectedGridItem = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).First(i => i.Label == label);
            object view = typeof(PropertyGrid).GetField("property_grid_view", hidden).GetValue(grid);
            // DialogButtonClicked is called with a null sender and empty arguments, as the "..."
            // button would call it, and DoEvents lets the editor that opens run.
            view.GetType().GetMethod("DialogButtonClicked", hidden).Invoke(view, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>
        /// On the Cash Flow tab: a project from the New Project Wizard uses the master
        /// project's consumption tax, whose quarters pay GST paid back and collected GST in their
        /// months; the refund row, named with the tax unit of the country chosen at the start,
        /// adds up to its total.
        /// </summary>
        [Fact]
        public void GstRefundAndPaymentAppearInTheirMonthsOfTheCashFlow()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
                // The project runs through 2027 and uses the Property Manager report template.
                Func<Form, bool> wizard = FillWizard(new Dictionary<string, string> { { "Description", "Site" }, { "Project Starts", new DateTime(2027, 1, 1).ToShortDateString() },
                    { "Project Stops", new DateTime(2027, 12, 31).ToShortDateString() }, { "Report Template", "Property Manager" } });
                // Either responder may handle a given form: the wizard for the project fields, and
                // the report setup with "Sales" as the revenue category.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "New Project Wizard"), f => wizard(f) || ReportSetup(f, "Sales"));
                Project project = (Project)Assert.Single(BriveroState.Instance.MasterProject.Projects);
                // Assert.Same shows that the project refers to the master project's FederalTaxes
                // object itself.
                Assert.Same(BriveroState.Instance.MasterProject.FederalTaxes, project.ConsumptionTax);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                // The edits run inside Answering, so any message they raise is captured instead of
                // blocking the test.
                ProgramSupport.Answering(() =>
                {
                    // A cost of 200,000 excluding GST in February 2027 carries 20,000 of GST at
                    // 10%, which comes back as a refund.
                    Transaction cost = project.NewTransaction();
                    ((CostDollar)cost.Cost).Dollar = 200000;
                    ((CostDollar)cost.Cost).ConsumptionTax = ConsumptionTypeEnum.Exclusive;
                    cost.TaskStart = new DateTime(2027, 2, 1);
                    // The sale is posted to the first income sub-account so it counts as revenue;
                    // 900,000 excluding GST in November carries 90,000 of GST to pay.
                    Transaction sale = project.NewTransaction((MireNix.Ledger.Account)project.Ledger.CashAccounts.Income.SubAccounts[0]);
                    ((CostDollar)sale.Cost).Dollar = 900000;
                    ((CostDollar)sale.Cost).ConsumptionTax = ConsumptionTypeEnum.Exclusive;
                    sale.TaskStart = new DateTime(2027, 11, 1);
                });

                // The Cash Flow tab is clicked, which refreshes its grid.
                Func<string, object> field = name => typeof(ViewProject).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(view);
                // The Infragistics tab control and the C1 grid are private fields of ViewProject,
                // read through the field helper.
                Infragistics.Win.UltraWinTabControl.UltraTabControl tabs = (Infragistics.Win.UltraWinTabControl.UltraTabControl)field("ultraTabControl1");
                tabs.SelectedTab = tabs.Tabs.Cast<Infragistics.Win.UltraWinTabControl.UltraTab>().First(t => t.Text == "Cash Flow");
                // OnClick is protected, so it is invoked by reflection on the tab control to run
                // the refresh that a click would run.
                List<string> shown = ProgramSupport.Answering(() => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(tabs, new object[] { EventArgs.Empty }));

                Assert.Empty(shown);
                C1.Win.C1FlexGrid.C1FlexGrid dcf = (C1.Win.C1FlexGrid.C1FlexGrid)field("dcf");
                // The row is matched by its first cell and by UserData being a ReportGroupTotal,
                // so the group total row is found rather than a detail row.
                C1.Win.C1FlexGrid.Row refund = dcf.Rows.Cast<C1.Win.C1FlexGrid.Row>().First(r => r.UserData is MireNix.Reporting.ReportGroupTotal && r[0].ToString() == "GST Refund");
                // Column 2 is the total, then a column for each month from January 2027.
                List<decimal> months = Enumerable.Range(3, dcf.Cols.Count - 3).Select(c => Convert.ToDecimal(refund[c])).ToList();
                // The total is 20,000 refunded less 90,000 paid, which gives −70,000.
                Assert.Equal(-70000m, Convert.ToDecimal(refund[2]));
                Assert.Equal(-70000m, months.Sum());
                // The first quarter's refund is lodged on 28 April and paid 14 days later, in May;
                // the last quarter's GST is paid on 28 February 2028.
                Assert.Equal(20000m, months[4]);
                // Month index 0 is January 2027, so index 4 is May 2027 and index 13 is February
                // 2028.
                Assert.Equal(-90000m, months[13]);

                // By year too: the months of 2028 after the end date, which hold that payment,
                // get a column, so the refund row still adds up to its total.
                view.Activate();
                // The yearly view rebuilds the grid's rows, so the refund row is looked up again.
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "View", "Cash Flow", "Yearly"));
                refund = dcf.Rows.Cast<C1.Win.C1FlexGrid.Row>().First(r => r.UserData is MireNix.Reporting.ReportGroupTotal && r[0].ToString() == "GST Refund");
                // The year columns must still add up to −70,000, because the 2028 payment falls
                // after the project's stop date.
                Assert.Equal(-70000m, Enumerable.Range(3, dcf.Cols.Count - 3).Sum(c => Convert.ToDecimal(refund[c])));
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void StampDutyFollowsTheRateTableInForceAndItsCalculationType()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                // The duty model is built in code; the main window is needed only for its property
                // grid.
                TaxDutyManager duty = new TaxDutyManager();
                TaxDutyEffectiveness table = new TaxDutyEffectiveness();
                table.EffectiveDate = new DateTime(2000, 1, 1);
                duty.DutyEffectiveness.Add(table);
                // The thresholds are added in the property grid: the row's "..." opens its
                // collection editor, each Add gives a band whose values are typed, then OK.
                List<string> shown = ProgramSupport.Answering(() => ClickGridRowButton(shell, table, "Thresholds"), f =>
                {
                    // The collection editor is recognised by its title ending in "Collection
                    // Editor".
                    if (!f.Text.EndsWith("Collection Editor")) return false;
                    PropertyGrid band = ProgramSupport.AllControls(f).OfType<PropertyGrid>().Single();
                    // Each Add creates a band and shows it in the editor's own property grid, so
                    // the values set next go to that new band.
                    ProgramSupport.ClickButton(f, "Add");
                    ((DutiablePercentage)band.SelectedObject).LimitUpper = 100000;
                    ((DutiablePercentage)band.SelectedObject).Percentage = 0.01;
                    // The second band gets a lower limit of 100,000 and no upper limit, so it
                    // covers every amount above the first band.
                    ProgramSupport.ClickButton(f, "Add");
                    ((DutiablePercentage)band.SelectedObject).LimitLower = 100000;
                    ((DutiablePercentage)band.SelectedObject).Percentage = 3;
                    return ProgramSupport.ClickButton(f, "OK");
                });
                Assert.Empty(shown);
                // Two bands show that both Adds were kept when OK was clicked.
                Assert.Equal(2, table.Thresholds.Count);
                DateTime start = new DateTime(2021, 3, 1);

                // Accumulated: 1% of the first 100,000 and 3% of the 400,000 above it.
                Assert.Equal(13000m, duty.DutyCalculation(500000m, start));
                // 50,000 lies wholly in the first band, so the duty is 1% of it: 500.
                Assert.Equal(500m, duty.DutyCalculation(50000m, start));
                // No table is in force before its effective date.
                Assert.Equal(0m, duty.DutyCalculation(500000m, new DateTime(1999, 12, 1)));

                duty.DutyCalculateType = DutyCalculateTypeEnum.TieredTopRate;
                // Tiered top rate puts the whole 500,000 at the top band's 3%, giving 15,000;
                // 50,000 still stays in the first band at 1%.
                Assert.Equal(15000m, duty.DutyCalculation(500000m, start));
                Assert.Equal(500m, duty.DutyCalculation(50000m, start));

                duty.DutyCalculateType = DutyCalculateTypeEnum.TieredFlatRate;
                // The flat rate gives the same results as the top rate for these two amounts.
                Assert.Equal(15000m, duty.DutyCalculation(500000m, start));
                Assert.Equal(500m, duty.DutyCalculation(50000m, start));
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        /// <summary>
        /// A "Duty Calculation" of 100 % of a land purchase, related to it in the
        /// Relationships dialog, costs the state's stamp duty on the purchase and is paid the
        /// duty's delay after it.
        /// </summary>
        [Fact]
        public void DutyCalculationIsPaidItsDelayAfterTheRelatedPurchase()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell);
                MasterProject master = BriveroState.Instance.MasterProject;
                // The first state region is made current, and the duty is added to its
                // TaxesAndDuties, where the transaction's duty list finds it by its description.
                master.StateRegion = master.StateRegions[0];
                TaxDutyManager duty = new TaxDutyManager();
                duty.Description = "Stamp duty";
                TaxDutyEffectiveness table = new TaxDutyEffectiveness();
                table.EffectiveDate = new DateTime(2000, 1, 1);
                DutiablePercentage band = new DutiablePercentage();
                // A single band with no limits at 0.04 puts 4% on the whole amount.
                band.Percentage = 0.04;
                table.Thresholds.Add(band);
                duty.DutyEffectiveness.Add(table);
                master.StateRegion.TaxesAndDuties.Add(duty);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                Transaction land = project.NewTransaction();
                ((CostDollar)land.Cost).Dollar = 500000;
                // The land purchase falls on the first day of the month two months after the
                // project's start month.
                land.TaskStart = new DateTime(project.ProjectStarts.Year, project.ProjectStarts.Month, 1).AddMonths(2);
                // AddTransaction adds the stamp duty transaction through the view, so it becomes
                // the transaction being edited.
                Transaction stampDuty = EditingJobsTests.AddTransaction(shell, view);

                // RelateTo(land) answers the relationships dialog that Relate opens, and then
                // "Stamp duty" is chosen as the duty to apply.
                List<string> shown = ProgramSupport.Answering(() =>
                {
                    EditingJobsTests.Relate(view, "Duty Calculation", 100m);
                    EditingJobsTests.Choose((ComboBox)ProgramSupport.AllControls(view.viewTransactionEntry1).First(c => c.Name == "dutySelectionDetails"), "Stamp duty");
                }, EditingJobsTests.RelateTo(land));

                Assert.Empty(shown);
                // 100% of a 500,000 purchase at 4% gives 20,000.
                Assert.Equal(20000m, stampDuty.Cost.Total());
                // The due date is the land's start plus the table's PaymentRequired days.
                DateTime due = land.TaskStart.AddDays(table.PaymentRequired);
                TransactionPeriod paid = Assert.Single(stampDuty.TransactionPeriods.Cast<TransactionPeriod>());
                Assert.Equal(20000m, paid.PaymentAmount);
                // Only the year and month are compared, so the exact day of payment within the
                // month is not tested.
                Assert.Equal(new DateTime(due.Year, due.Month, 1), new DateTime(paid.PaymentDate.Year, paid.PaymentDate.Month, 1));
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void EscalationGrowsACostByTheRateDailyCompoundedOverAYear()
        {
            // 5% applies from 2020 and 10% from 2021.
            Rate cpi = new Rate();
            cpi.Description = "CPI";
            cpi.RateProfiles.Add(new RateProfile(new DateTime(2020, 1, 1), 0.05));
            cpi.RateProfiles.Add(new RateProfile(new DateTime(2021, 1, 1), 0.10));
            CostEscalationRate escalation = new CostEscalationRate();

            // Without a rate the cost stays as it is.
            Assert.Equal(1000m, escalation.CalculationEscalculation(new DateTime(2020, 6, 1), 1000m));

            escalation.RateParameter = cpi;
            // Worked figure: (1 + 0.05/365)^365 ≈ 1.051267, so 1000 grows to 1051.27. The later
            // checks compare decimals exactly, so they rely on the code computing the same way.
            decimal fivePercent = 1000m * (decimal)Math.Pow(1 + 0.05 / 365, 365);
            decimal tenPercent = (decimal)Math.Pow(1 + 0.10 / 365, 365);
            Assert.Equal(1051.27m, Math.Round(fivePercent, 2));
            // The rate in force in the month of the date, for one year.
            Assert.Equal(fivePercent, escalation.CalculationEscalculation(new DateTime(2020, 12, 31), 1000m));
            // 15 January 2021 falls in the month when the 10% profile starts, so one year at 10%
            // applies.
            Assert.Equal(1000m * tenPercent, escalation.CalculationEscalculation(new DateTime(2021, 1, 15), 1000m));
            // Index 0 compounds a year for each rate that took effect before the date's month.
            Assert.Equal(fivePercent * tenPercent, escalation.CalculationEscalculation(new DateTime(2021, 2, 1), 1000m, 0));
            // Only the 2020 profile took effect before January 2021, so index 0 gives one year at
            // 5%.
            Assert.Equal(fivePercent, escalation.CalculationEscalculation(new DateTime(2021, 1, 20), 1000m, 0));
            // The date comes before every profile, so the cost stays at 1000.
            Assert.Equal(1000m, escalation.CalculationEscalculation(new DateTime(2019, 6, 1), 1000m));
        }

        [Fact]
        public void FinanceCalculationDrawsTheLoanForCostsAndChargesInterestOnTheBalance()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                // The finance costs go to a cost category of their own, chosen in the report setup.
                BriveroState.Instance.dtCostCentre.Rows.Add("800", "Interest", "Finance", "C");
                // The report setup puts the "Finance" cost category to finance costs.
                Project project = NewMasterProjectWithProject(shell, "Finance");
                // The 120,000 cost is the only expense that the loan draws for.
                Transaction transaction = project.NewTransaction();
                transaction.Description = "Earthworks";
                ((CostDollar)transaction.Cost).Dollar = 120000;
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Finance", "New Syndicate..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Bank" } }));
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Finance", "New Loan..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Construction loan" }, { "Facility Is", "DrawnAsRequired" }, { "Facility Amount", "500000" } }));
                Syndicate syndicate = project.Financing.Cast<Syndicate>().Single();
                // The wizard's loan is the first item in the syndicate's Loans list.
                Loan loan = (Loan)syndicate.Loans[0];
                List<string> shown = ProgramSupport.Answering(() =>
                {
                    // With the margin turned off, only the InterestRate of 12 counts, read as 12%
                    // a year.
                    loan.InterestMarginUse = false;
                    loan.InterestRate = 12;
                    // The syndicate must be set as the project's financier before Calculate, or no
                    // drawdowns are made.
                    project.Financier = syndicate;
                    project.Calculate();
                });

                Assert.Empty(shown);
                List<LoanPeriod> periods = loan.Drawdowns.Cast<LoanPeriod>().ToList();
                // 16 monthly periods: the first, with no interest, followed by 15 periods that
                // accrue interest.
                Assert.Equal(16, periods.Count);
                Assert.Equal(120000m, loan.TotalDrawDowns);
                // The first period bears no interest; each later one is charged on the balance
                // owed so far at the twelfth root of the yearly rate, interest added to the balance.
                Assert.Equal(0m, periods[0].Interest());
                // 120,000 × (1.12^(1/12) − 1) ≈ 1,138.66.
                Assert.Equal(120000 * (Math.Pow(1.12, 1.0 / 12) - 1), (double)periods[1].Interest(), 6);
                // 380,000 equals the 500,000 facility less the 120,000 drawn.
                Assert.Equal(380000m, periods[1].OpeningBalance());
                // Twelve months of that compound to the yearly rate; the loan runs on to the
                // cash flow's end, the last GST quarter's payment.
                Assert.Equal(134400m, Math.Round(periods[12].CummulativeBalance(), 2));
                // 15 compounded months give 120,000 × (1.12^1.25 − 1) ≈ 18,263, checked to 2
                // decimal places.
                Assert.Equal(120000 * (Math.Pow(1.12, 15.0 / 12) - 1), (double)loan.TotalInterest, 2);

                // A nominal rate is a plain twelfth a month.
                ProgramSupport.Answering(() =>
                {
                    // A nominal 12% is 1% a month, so the first period that accrues interest
                    // charges 120,000 × 0.01 = 1,200.
                    loan.InterestRateUse = RateAnualisationEnum.Nominal;
                    project.Calculate();
                });
                Assert.Equal(1200m, loan.Drawdowns.Cast<LoanPeriod>().ElementAt(1).Interest());
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void RepeatedFinanceCalculationsKeepOneFinanceCostsSystemTransaction()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                BriveroState.Instance.dtCostCentre.Rows.Add("800", "Interest", "Finance", "C");
                Project project = NewMasterProjectWithProject(shell, "Finance");
                Transaction transaction = project.NewTransaction();
                transaction.Description = "Earthworks";
                ((CostDollar)transaction.Cost).Dollar = 120000;
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Finance", "New Syndicate..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Bank" } }));
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Finance", "New Loan..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Construction loan" }, { "Facility Is", "DrawnAsRequired" }, { "Facility Amount", "500000" } }));
                Syndicate syndicate = project.Financing.Cast<Syndicate>().Single();
                ProgramSupport.Answering(() =>
                {
                    project.Financier = syndicate;
                    // Calculate runs twice in a row, so the Assert.Single below proves that the
                    // second run does not add another finance transaction.
                    project.Calculate();
                    project.Calculate();
                });

                // The finance costs have one system transaction, found again on each calculation.
                TransactionSystem finance = Assert.Single(project.Transactions.OfType<TransactionSystem>());
                // The system transaction has an account, and so it posts to the ledger.
                Assert.NotNull(finance.Account);
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        /// <summary>
        /// A rate escalation set to escalate every recurrence, but not up to the start, leaves a
        /// fixed cost as it is: the amount is still spread over the transaction's periods.
        /// </summary>
        [Fact]
        public void EscalatingEveryRecurrenceAloneStillSpreadsTheCostOverItsPeriods()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell);
                Transaction transaction = project.NewTransaction();
                ((CostDollar)transaction.Cost).Dollar = 120000;
                CostEscalationRate escalation = new CostEscalationRate();
                // Only EscalateEveryRecurrence is set; no RateParameter is given, so no rate
                // applies.
                escalation.EscalateEveryRecurrence = true;
                // Setting the escalation goes through Answering, so any message raised while the
                // periods are worked out is captured.
                List<string> shown = ProgramSupport.Answering(() => transaction.Recurrence.CostEscalation = escalation);

                Assert.Empty(shown);
                Assert.NotEmpty(transaction.TransactionPeriods);
                // The periods add up to the full 120,000, with no growth added.
                Assert.Equal(120000m, transaction.TransactionPeriods.Total());
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }

        [Fact]
        public void AutomaticRepaymentIsTheAnnuityOfTheMonthsCountedInclusively()
        {
            // One LoanPeriod is reused for every call; each call replaces the repayment that
            // MortgagePayment returns.
            LoanPeriod period = new LoanPeriod();
            // 1% a month over January to March: 1000 / 2.941 = 340.02 a month.
            period.LoanAutoReplayment(new DateTime(2021, 1, 1), new DateTime(2021, 3, 31), 1000m, 0.12);
            // 0.12 a year is 1% a month, and January to March counts as 3 months; the annuity
            // factor (1 − 1.01^−3) / 0.01 ≈ 2.941.
            Assert.Equal(340.02m, Math.Round(period.MortgagePayment(), 2));
            // Over a year the annuity at 1% a month is 8.885 a month per 100.
            period.LoanAutoReplayment(new DateTime(2021, 1, 1), new DateTime(2021, 12, 1), 100m, 0.12);
            // 1 January to 1 December counts as 12 months inclusively: 100 × 0.01 / (1 − 1.01^−12)
            // ≈ 8.8849, which rounds to 8.88.
            Assert.Equal(8.88m, Math.Round(period.MortgagePayment(), 2));
            // Without interest the total is repaid evenly over the months.
            period.LoanAutoReplayment(new DateTime(2021, 1, 1), new DateTime(2021, 3, 31), 1000m, 0);
            // With a zero rate, 1000 over 3 months is 333.33 a month.
            Assert.Equal(333.33m, Math.Round(period.MortgagePayment(), 2));
            // An end date before the start date throws an ArgumentException instead of giving a
            // payment.
            Assert.Throws<ArgumentException>(() => period.LoanAutoReplayment(new DateTime(2021, 4, 1), new DateTime(2021, 3, 31), 1000m, 0.12));
        }

        /// <summary>The context a property grid gives an editor: the object whose property is edited.</summary>
        private class EditedObject : System.ComponentModel.ITypeDescriptorContext
        {
            /// <summary>
            /// Only Instance carries information; the other members return null or do nothing.
            /// </summary>
            private readonly object instance;
            internal EditedObject(object instance) { this.instance = instance; }
            public object Instance { get { return instance; } }
            public System.ComponentModel.IContainer Container { get { return null; } }
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor { get { return null; } }
            public void OnComponentChanged() { }
            /// <summary>
            /// Returning true lets the editor go ahead with the change.
            /// </summary>
            public bool OnComponentChanging() { return true; }
            /// <summary>
            /// No services are offered, so an editor that asks for one gets null.
            /// </summary>
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void LoanExpensesEditorPicksTheExpensesALoanFinancesOnlyWhenTheSyndicateFinancesSelectedExpenses()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Project project = NewMasterProjectWithProject(shell);
                Transaction transaction = project.NewTransaction();
                transaction.Description = "Earthworks";
                ((CostDollar)transaction.Cost).Dollar = 120000;
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Finance", "New Syndicate..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Bank" } }));
                ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "Project", "Finance", "New Loan..."),
                    FillWizard(new Dictionary<string, string> { { "Description", "Construction loan" } }));
                Syndicate syndicate = project.Financing.Cast<Syndicate>().Single();
                Loan loan = (Loan)syndicate.Loans[0];
                // The property grid's editor of the loan's Finance Items.
                System.Drawing.Design.UITypeEditor editor = (System.Drawing.Design.UITypeEditor)System.ComponentModel.TypeDescriptor.GetProperties(loan)["FinanceItems"].GetEditor(typeof(System.Drawing.Design.UITypeEditor));

                // The editor is called with a null service provider; the syndicate's FinanceFrom
                // still has its starting value, so the editor refuses with a message.
                List<string> shown = ProgramSupport.Answering(() => editor.EditValue(new EditedObject(loan), null, loan.FinanceItems));
                Assert.Contains(shown, m => m.Contains("only available when syndicate property 'FinanceFrom' is set to 'Selected Expenses'"));
                // After the refusal, the loan's finance items are still empty.
                Assert.Empty(loan.FinanceItems);

                // Once FinanceFrom is set to SelectedExpenses, the same editor opens the
                // ViewLoanFinancing dialog.
                syndicate.FinanceFrom = FundFromEnum.SelectedExpenses;
                ProgramSupport.Answering(() => editor.EditValue(new EditedObject(loan), null, loan.FinanceItems), f =>
                {
                    if (!(f is ViewLoanFinancing)) return false;
                    MireNix.Controls.RelationshipSelector selector = ProgramSupport.AllControls(f).OfType<MireNix.Controls.RelationshipSelector>().Single();
                    // The expense's row is found by its UserData being the transaction itself, not
                    // by its text.
                    int row = selector.Rows.Cast<C1.Win.C1FlexGrid.Row>().First(r => r.UserData == transaction).Index;
                    // The Use box of the expense is ticked with the space bar, as a user would.
                    selector.Select(row, 3);
                    // OnKeyDown is protected, so it is invoked by reflection to deliver the space
                    // bar to the selector.
                    typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(selector, new object[] { new KeyEventArgs(Keys.Space) });
                    // OK commits the ticked expenses to the loan's FinanceItems.
                    return ProgramSupport.ClickButton(f, "OK");
                });
                // The expense is picked; the groups it fills are ticked with it.
                Assert.Contains(transaction, loan.FinanceItems.Cast<object>());
            }
            finally
            {
                CloseAndDispose(shell);
            }
        }
    }
}
