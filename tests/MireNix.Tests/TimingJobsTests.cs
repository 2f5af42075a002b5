/*
 * UI tests that open the main window, build a blank master project holding one blank project with
 * a $12,000 transaction, then drive the Transaction Entry recurrence panels and the Gantt and
 * check the payment periods and dates that result. Input is simulated by setting control values
 * and invoking protected WinForms handlers through reflection, each followed by
 * Application.DoEvents so queued work finishes before an assertion reads the model. Every action
 * runs inside ProgramSupport.Answering, mostly with Answer as the responder for the forms that
 * open, and the returned list of message texts is expected to be empty or to hold exactly the
 * expected messages. Answer fills in the report setup and the save dialog and records each
 * temporary file in the static saved list. Close disposes the shell and deletes those files, so
 * each test calls it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinEditors;
using PlexityHide.GTP;
using MireNix.Base;
using MireNix.Controls;
using MireNix.Model;
using MireNix.Views;
using Xunit;

namespace MireNix.Tests
{
    /// <summary>
    /// Timing. A transaction of a blank project gets its amount spread over periods by
    /// the recurrence panels of Transaction Entry, and its dates are moved on the Gantt.
    /// </summary>
    public class TimingJobsTests
    {
        /// <summary>
        /// Paths of the master project files that Answer picks for the save dialog; Close deletes
        /// them and empties the list, so files from one test do not carry over to the next.
        /// </summary>
        private static readonly List<string> saved = new List<string>();

        /// <summary>Disposes the main window and removes the master project files the test saved.</summary>
        private static void Close(ViewBriveroDCF shell)
        {
            // The shell is disposed before its saved files are deleted; File.Delete does not throw
            // for a missing file, so a recorded path whose save never happened is harmless.
            shell.Dispose();
            // Deleting in a loop and clearing afterwards means the list is never modified while it
            // is being enumerated.
            foreach (string path in saved) System.IO.File.Delete(path);
            saved.Clear();
        }

        /// <summary>
        /// Answers the report setup (Construction into Costs 1, then OK), and Mono's save file
        /// dialog (a form owned by the dialog) with a file in the temporary folder: each
        /// recurrence edit saves the master project.
        /// </summary>
        private static bool Answer(Form form)
        {
            // The form is matched by its type name, so the report setup class is never referenced
            // directly.
            if (form.GetType().Name == "ReportSetup1")
            {
                // Selects "Construction" in the list of all costs; button4 then moves the
                // selection across, as the summary's "into Costs 1" describes, before OK closes
                // the form.
                ProgramSupport.AllControls(form).OfType<ListBox>().Single(l => l.Name == "lbAllCost").SelectedItems.Add("Construction");
                ProgramSupport.AllControls(form).OfType<Button>().Single(b => b.Name == "button4").PerformClick();
                // The result of clicking OK becomes the answer's result.
                return ProgramSupport.ClickButton(form, "OK");
            }
            // Any other form is treated as a save dialog only if it has a private "owner" field
            // holding a FileDialog; otherwise dialog stays null and the method returns false.
            FieldInfo owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
            FileDialog dialog = owner == null ? null : owner.GetValue(form) as FileDialog;
            if (dialog == null) return false;
            // A Guid in "N" format (32 hex digits without hyphens) makes each name unique, so
            // repeated saves in one test never overwrite each other.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "timing_" + Guid.NewGuid().ToString("N") + ".qmp");
            // The path is recorded before the dialog is submitted, so Close deletes it even if the
            // save fails partway.
            saved.Add(path);
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = path;
            ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
            // Returning true tells Answering this form has been handled.
            return true;
        }

        /// <summary>
        /// File > New > Use Blank Master Project, File > Add New > Use Blank Project, and a
        /// transaction of $12,000 that runs six months from the project start. Returns its
        /// Transaction Entry panel.
        /// </summary>
        private static ViewTransactionEntry NewTransaction(ViewBriveroDCF shell, out Transaction transaction)
        {
            // The first menu command runs without a responder; the second needs Answer because
            // adding a blank project opens the report setup and a save dialog.
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "New", "Use Blank Master Project"));
            ProgramSupport.Answering(() => ProgramSupport.ClickMenu(shell, "File", "Add New", "Use Blank Project"), Answer);
            // Single also asserts that the master project now holds exactly one project.
            Project project = BriveroState.Instance.MasterProject.Projects.Cast<Project>().Single();
            Transaction t = null;
            // The transaction is created and edited inside Answering so that any form opened by
            // the edits is answered; t is assigned through the closure because the lambda cannot
            // return a value.
            ProgramSupport.Answering(() =>
            {
                t = project.NewTransaction();
                ((CostDollar)t.Cost).Dollar = 12000;
                // The stop is one day short of six months after the project start, e.g. a start of
                // 15 March gives a stop of 14 September.
                t.TaskStop = project.ProjectStarts.AddMonths(6).AddDays(-1);
            });
            // Pumps the message queue so the project window builds the entry panel for the new
            // transaction before it is searched for.
            Application.DoEvents();
            transaction = t;
            // The entry panel is picked by reference to the new transaction; First, not Single,
            // because a project window can hold several entry panels.
            return ProgramSupport.AllControls(shell.MdiChildren.OfType<ViewProject>().Single()).OfType<ViewTransactionEntry>().First(v => v.TransactionItem == t);
        }

        /// <summary>Chooses an item of a combo with the mouse.</summary>
        private static void Choose(UltraComboEditor combo, string text)
        {
            // FindStringExact returns -1 for an unknown text, which clears the selection instead
            // of throwing.
            combo.SelectedIndex = combo.FindStringExact(text);
            // In WinForms, SelectionChangeCommitted fires only for user changes, never for a
            // programmatic SelectedIndex change, so it is raised here by hand to run the same
            // handlers a mouse choice would.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Chooses the Transaction Entry panel's Recurrence; returns the message boxes shown.</summary>
        private static List<string> ChooseRecurrence(ViewTransactionEntry entry, string text)
        {
            // The recurrence combo is found by its control name; the result is the list of message
            // texts Answering collected while the choice was committed.
            return ProgramSupport.Answering(() => Choose(ProgramSupport.AllControls(entry).OfType<UltraComboEditor>().Single(c => c.Name == "recurrenceDetails"), text), Answer);
        }

        /// <summary>Enters an editor, types the value and leaves it.</summary>
        private static void Edit(Control editor, object value)
        {
            typeof(Control).GetMethod("OnEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { EventArgs.Empty });
            // OnEnter and OnLeave wrap the value change so that handlers tied to focus run as they
            // would for typing. Value is looked up type by type with DeclaredOnly, because a
            // subclass that hides Value with a new property would make a plain GetProperty call
            // throw AmbiguousMatchException.
            Type type = editor.GetType();
            while (type.GetProperty("Value", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance) == null) type = type.BaseType;
            // The value is set through the most derived type that declares Value, so the caller's
            // boxed value must match that property's type.
            type.GetProperty("Value", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance).SetValue(editor, value);
            typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { EventArgs.Empty });
            // Lets any updates posted by the leave handler finish before the caller asserts.
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks the first radio button in the panel whose text matches exactly, including inner
        /// runs of spaces as in "End after                 occurences"; First throws if none
        /// matches.
        /// </summary>
        private static void Click(Control panel, string radio)
        {
            ProgramSupport.AllControls(panel).OfType<RadioButton>().First(r => r.Text == radio).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Clicks the project window's tab with the given caption.</summary>
        private static void ClickTab(ViewProject view, string caption)
        {
            // Uses the first tab control that has a tab with the caption, since a project window
            // can contain more than one tab control.
            Infragistics.Win.UltraWinTabControl.UltraTabControl tabs = ProgramSupport.AllControls(view).OfType<Infragistics.Win.UltraWinTabControl.UltraTabControl>()
                .First(c => c.Tabs.Cast<Infragistics.Win.UltraWinTabControl.UltraTab>().Any(tab => tab.Text == caption));
            tabs.SelectedTab = tabs.Tabs.Cast<Infragistics.Win.UltraWinTabControl.UltraTab>().First(tab => tab.Text == caption);
            // Click is raised as well as setting SelectedTab, so handlers hooked to either event
            // run.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tabs, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>
        /// Where the transaction's time item lies on the Gantt's time item area: its middle, or
        /// just inside its right edge.
        /// </summary>
        private static Point ItemPoint(Gantt gantt, Control area, Project project, Transaction t, bool stopEdge)
        {
            // Row Y values are measured from the top of the content, and subtracting ScrollY turns
            // them into coordinates inside the visible area.
            int scrollY = (int)typeof(Gantt).GetProperty("ScrollY", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gantt);
            // Rows is a private method; each row object exposes public fields Node, Y and Height,
            // which are read through reflection.
            foreach (object row in (System.Collections.IEnumerable)typeof(Gantt).GetMethod("Rows", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gantt, null))
            {
                GanttRow ganttRow = GanttRow.FromGridNode((GridNode)row.GetType().GetField("Node").GetValue(row));
                // Rows whose tag for this project is not this same transaction object are skipped.
                if (!ReferenceEquals(Extension.Tag(ganttRow, project), t)) continue;
                // Only the row's first time item is used.
                TimeItem item = ((IEnumerable<TimeItem>)typeof(GanttRow).GetMethod("AllItems", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ganttRow, null)).First();
                int top = (int)row.GetType().GetField("Y").GetValue(row) - scrollY;
                int height = (int)row.GetType().GetField("Height").GetValue(row);
                // The item rectangle is computed for an area starting at x 0 and as wide as the
                // time item area, at the row's visible top and height.
                Rectangle rect = (Rectangle)typeof(Gantt).GetMethod("ItemRect", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gantt, new object[] { item, 0, area.Width, top, height });
                // Right - 1 is the last pixel column still inside the item. For a rectangle with
                // Left 100 and Width 50, the middle is x 125 and the right edge x 149; y is always
                // the vertical middle.
                return new Point(stopEdge ? rect.Right - 1 : rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
            }
            // No row for the transaction means nothing can be dragged, so the test fails here
            // instead of clicking blank space.
            throw new InvalidOperationException("no Gantt row for the transaction");
        }

        /// <summary>Presses the left mouse button at from, moves to to in two steps and lets go.</summary>
        private static void Drag(Control area, Point from, Point to)
        {
            // The press, the halfway move and the final move give the control a sequence of
            // positions to drag through. From (100, 20) to (160, 20), the intermediate move lands
            // at (130, 20).
            Mouse(area, "OnMouseDown", from);
            Mouse(area, "OnMouseMove", new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Mouse(area, "OnMouseMove", to);
            Mouse(area, "OnMouseUp", to);
            // Lets the changes made on mouse up reach the model before the caller reads it.
            Application.DoEvents();
        }

        /// <summary>
        /// Drags the transaction's time item by dx pixels, from its middle (a move) or from its
        /// right edge (a resize of the stop). Returns the time the pixels stand for at the Gantt's
        /// scale.
        /// </summary>
        private static TimeSpan Drag(Gantt gantt, Project project, Transaction t, int dx, bool stopEdge)
        {
            // The time item area is found by its type name because that type is not referenced
            // directly here.
            Control area = ProgramSupport.AllControls(gantt).Single(c => c.GetType().Name == "TimeItemArea");
            Point from = ItemPoint(gantt, area, project, t, stopEdge);
            Drag(area, from, new Point(from.X + dx, from.Y));
            // Converts pixels to time by scaling the visible span by dx over the area width. For
            // example, 180 days shown over 900 pixels makes a 60-pixel drag worth 12 days. The
            // callers use only the whole days of the result.
            return TimeSpan.FromSeconds((gantt.DateScaler.StopTime - gantt.DateScaler.StartTime).TotalSeconds * dx / area.Width);
        }

        /// <summary>Clicks the toolbar button of the tool with the given key.</summary>
        private static void ClickTool(Control view, string key)
        {
            // Menu strips are excluded, and only items whose Tag is an Infragistics tool with the
            // given key qualify; First throws if no toolbar item carries that key.
            ToolStripItem item = ProgramSupport.AllControls(view).OfType<ToolStrip>().Where(s => !(s is MenuStrip))
                .SelectMany(s => s.Items.Cast<ToolStripItem>())
                .First(i => !(i is ToolStripSeparator) && i.Tag is Infragistics.Win.UltraWinToolbars.ToolBase && ((Infragistics.Win.UltraWinToolbars.ToolBase)i.Tag).Key == key);
            item.PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Calls the named protected mouse handler with a single left-button click at the point and
        /// no wheel delta.
        /// </summary>
        private static void Mouse(Control area, string handler, Point at)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(area, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
        }

        /// <summary>
        /// ToList takes a snapshot of the periods at the time of the call, so the tests call
        /// Periods again after each change instead of reusing an older list.
        /// </summary>
        private static List<TransactionPeriod> Periods(Transaction t)
        {
            return t.TransactionPeriods.Cast<TransactionPeriod>().ToList();
        }

        /// <summary>
        /// The fixed pattern panel is checked in four settings in a row, each re-reading the
        /// periods: monthly to the transaction stop, weekly, monthly to the project stop, and
        /// monthly ended after four occurrences.
        /// </summary>
        [Fact]
        public void FixedPatternSpreadsTheAmountEvenlyOverTheMonthsOrWeeksUpToTheTransactionOrProjectStop()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                ViewTransactionEntry entry = NewTransaction(shell, out t);
                Panel panel = ProgramSupport.AllControls(entry).OfType<Panel>().Single(p => p.Name == "recurrencePanel");
                // Fixed is the recurrence a new transaction starts with, so its panel is the only
                // child of the recurrence panel.
                Assert.IsType<ViewPatternFixed>(panel.Controls[0]);
                DateTime start = t.TaskStart;

                // Monthly on the 1st, spread evenly to the transaction stop: the months from the
                // start's month to the stop's, whole dollars, the remainder in the last.
                List<TransactionPeriod> periods = Periods(t);
                // Seven periods on the 1st of each month; for example, a start of 15 March and a
                // stop of 14 September span March through September.
                Assert.Equal(Enumerable.Range(0, 7).Select(m => new DateTime(start.Year, start.Month, 1).AddMonths(m)), periods.Select(p => p.PaymentDate));
                Assert.Equal(12000m, periods.Sum(p => p.PaymentAmount));
                // 12,000 / 7 is 1,714.28, so each of the first six months gets 1,714 and the last
                // gets the remaining 12,000 - 6 × 1,714 = 1,716.
                Assert.All(periods.Take(6), p => Assert.Equal(1714m, p.PaymentAmount));

                // Weekly, on Mondays by default.
                List<string> shown = ProgramSupport.Answering(() => Click(panel, "Weekly"), Answer);
                // Switching to weekly must not show any message box.
                Assert.Empty(shown);
                periods = Periods(t);
                // A span of roughly 182 days from the start contains 26 Mondays.
                Assert.Equal(26, periods.Count);
                Assert.All(periods, p => Assert.Equal(DayOfWeek.Monday, p.PaymentDate.DayOfWeek));
                Assert.All(periods, p => Assert.InRange(p.PaymentDate, start, t.TaskStop));
                Assert.Equal(12000m, periods.Sum(p => p.PaymentAmount));

                // Monthly again, now to the project stop.
                ProgramSupport.Answering(() => { Click(panel, "Monthly"); Click(panel, "End at project stop"); }, Answer);
                // Switching back to monthly and ending at the project stop both ran in one
                // Answering call; the periods are read again afterwards.
                periods = Periods(t);
                DateTime projectStop = ((Project)t.Parent).ProjectStops;
                Assert.Equal(new DateTime(projectStop.Year, projectStop.Month, 1), periods.Last().PaymentDate);
                // Thirteen monthly periods now run up to the project stop's month, and the total
                // still comes to 12,000.
                Assert.Equal(13, periods.Count);
                Assert.Equal(12000m, periods.Sum(p => p.PaymentAmount));

                // Ended after four occurrences: four months of $3,000 from the start's month.
                shown = ProgramSupport.Answering(() =>
                {
                    // The radio button text keeps the spacing it has on the control, which leaves
                    // room for the count editor.
                    Click(panel, "End after                 occurences");
                    // The count editor is the only numeric editor whose parent also holds the "End
                    // at project stop" option, that is, the editor in the end options group.
                    Edit(ProgramSupport.AllControls(panel).OfType<UltraNumericEditor>().Single(c => c.Parent.Controls.OfType<RadioButton>().Any(r => r.Text == "End at project stop")), 4);
                }, Answer);
                Assert.Empty(shown);
                periods = Periods(t);
                // Four occurrences override the transaction stop: four months from the start's
                // month, at 12,000 / 4 = 3,000 each.
                Assert.Equal(Enumerable.Range(0, 4).Select(m => new DateTime(start.Year, start.Month, 1).AddMonths(m)), periods.Select(p => p.PaymentDate));
                Assert.All(periods, p => Assert.Equal(3000m, p.PaymentAmount));
            }
            finally
            {
                Close(shell);
            }
        }

        /// <summary>
        /// Weekly on the week's first day, ended after four occurrences: four different weeks,
        /// every week with a period of 1 and every second week with a period of 2.
        /// </summary>
        [Fact]
        public void WeeklyPatternEndedAfterOccurrencesPaysOnceInEachWeekOfThePeriod()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                ViewTransactionEntry entry = NewTransaction(shell, out t);
                Panel panel = ProgramSupport.AllControls(entry).OfType<Panel>().Single(p => p.Name == "recurrencePanel");
                // The project's week is set to begin on the start's weekday, so the start falls on
                // the first day of its week.
                DateTime start = t.TaskStart;
                ((Project)t.Parent).WeekDayStarting = start.DayOfWeek;

                List<string> shown = ProgramSupport.Answering(() =>
                {
                    Click(panel, "Weekly");
                    foreach (UltraCheckEditor day in ProgramSupport.AllControls(ProgramSupport.AllControls(panel).OfType<ViewWeeklyPattern>().Single()).OfType<UltraCheckEditor>())
                    {
                        // The boxes open unticked whatever the pattern holds, so each is ticked
                        // first and then set.
                        day.Checked = true;
                        // Only the box whose text equals the start's DayOfWeek name, such as
                        // "Tuesday", stays ticked.
                        day.Checked = day.Text == start.DayOfWeek.ToString();
                    }
                    Click(panel, "End after                 occurences");
                    Edit(ProgramSupport.AllControls(panel).OfType<UltraNumericEditor>().Single(c => c.Parent.Controls.OfType<RadioButton>().Any(r => r.Text == "End at project stop")), 4);
                }, Answer);
                Assert.Empty(shown);
                // With a period of 1, the four payments fall 0, 7, 14 and 21 days after the start.
                Assert.Equal(new[] { 0, 7, 14, 21 }, Periods(t).Select(p => (int)(p.PaymentDate - start).TotalDays));

                // The weekly pattern has a single numeric editor, the period in weeks; setting it
                // to 2 doubles the spacing of the four payments.
                shown = ProgramSupport.Answering(() => Edit(ProgramSupport.AllControls(ProgramSupport.AllControls(panel).OfType<ViewWeeklyPattern>().Single()).OfType<UltraNumericEditor>().Single(), 2), Answer);
                Assert.Empty(shown);
                Assert.Equal(new[] { 0, 14, 28, 42 }, Periods(t).Select(p => (int)(p.PaymentDate - start).TotalDays));
            }
            finally
            {
                Close(shell);
            }
        }

        [Fact]
        public void SCurveSpreadsTheAmountWithMoreInTheMiddleOnceThePowerIsBelowOne()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                ViewTransactionEntry entry = NewTransaction(shell, out t);

                // Choosing S-Curve must replace the recurrence with an S-curve style without
                // showing a message.
                List<string> shown = ChooseRecurrence(entry, "S-Curve");

                Assert.Empty(shown);
                Assert.IsType<RecurrenceStyleSCurve>(t.Recurrence);
                ViewSCurve panel = ProgramSupport.AllControls(entry).OfType<ViewSCurve>().Single();
                // A power of 1 spreads evenly.
                Assert.Equal(7, t.TransactionPeriods.Count);
                Assert.Equal(12000m, Periods(t).Sum(p => p.PaymentAmount));

                // The distribution curve's power sits beside its option.
                UltraNumericEditor power = ProgramSupport.AllControls(panel).OfType<UltraNumericEditor>()
                    .Single(c => c.Parent.Controls.OfType<RadioButton>().Any(r => r.Text == "Distribution curve") && c.Top == 28);
                // The power editor is chosen by sitting beside the "Distribution curve" option at
                // Top 28, because that group holds more than one numeric editor.
                shown = ProgramSupport.Answering(() => Edit(power, 0.5), Answer);

                Assert.Empty(shown);
                Assert.Equal(0.5, ((SCurveMathematical)((RecurrenceStyleSCurve)t.Recurrence).SCurve).Power);
                List<decimal> amounts = Periods(t).Select(p => p.PaymentAmount).ToList();
                Assert.Equal(7, amounts.Count);
                // The amounts are rounded to cents before comparing, because an uneven spread need
                // not add up to exactly 12,000.
                Assert.Equal(12000m, Math.Round(amounts.Sum(), 2));
                // With seven periods (indices 0 to 6), index 3 is the middle: amounts rise from 0
                // to 1 to 3 and fall from 3 to 5 to 6. The joined amounts become the failure
                // message.
                Assert.True(amounts[3] > amounts[1] && amounts[1] > amounts[0], string.Join(", ", amounts));
                Assert.True(amounts[3] > amounts[5] && amounts[5] > amounts[6], string.Join(", ", amounts));
            }
            finally
            {
                Close(shell);
            }
        }

        [Fact]
        public void YearlyTimingTakesTheThirtyFirstAsItsDay()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                ViewTransactionEntry entry = NewTransaction(shell, out t);
                Panel panel = ProgramSupport.AllControls(entry).OfType<Panel>().Single(p => p.Name == "recurrencePanel");
                ProgramSupport.Answering(() => Click(panel, "Yearly"), Answer);
                // The day editor sits left of the period editor.
                UltraNumericEditor day = ProgramSupport.AllControls(ProgramSupport.AllControls(entry).OfType<ViewYearPattern>().Single())
                    .OfType<UltraNumericEditor>().OrderBy(c => c.Left).First();

                // The day editor is the leftmost numeric editor of the year pattern panel; 31 is
                // entered into it.
                List<string> shown = ProgramSupport.Answering(() => Edit(day, 31), Answer);

                Assert.Empty(shown);
                // The editor must still show 31 after leaving, and the yearly pattern must hold
                // the same day.
                Assert.Equal(31, Convert.ToInt32(day.Value));
                Assert.Equal(31, ((RecurrenceEveryYear)((RecurrenceStyleFixed)t.Recurrence).CostRecurrence.Timing.Pattern).Day);
                Assert.All(Periods(t), p => Assert.Equal(31, p.PaymentDate.Day));
                // A copy, made as Edit > Duplicate makes it, by the round trip a saved file takes, keeps the day.
                Transaction copy = (Transaction)t.Clone();
                Assert.Equal(31, ((RecurrenceEveryYear)((RecurrenceStyleFixed)copy.Recurrence).CostRecurrence.Timing.Pattern).Day);

                // A yearly cycle in its place moves the payments as soon as its month changes.
                RecurrenceCycleYearly cycle = new RecurrenceCycleYearly();
                // The yearly cycle replaces the pattern first; setting its month to March must
                // then move every payment into March.
                ProgramSupport.Answering(() => ((RecurrenceStyleFixed)t.Recurrence).CostRecurrence.Timing.Pattern = cycle, Answer);
                ProgramSupport.Answering(() => cycle.Month = Brivero.DCF.MonthEnum.March, Answer);
                // Assert.All passes on an empty collection, so this check keeps the month
                // assertion from passing with no periods at all.
                Assert.NotEmpty(Periods(t));
                Assert.All(Periods(t), p => Assert.Equal(3, p.PaymentDate.Month));
            }
            finally
            {
                Close(shell);
            }
        }

        [Fact]
        public void SwitchingTheSCurveTypeShowsThePowerTheNewCurveSpreadsWith()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                ViewTransactionEntry entry = NewTransaction(shell, out t);
                ChooseRecurrence(entry, "S-Curve");
                ViewSCurve panel = ProgramSupport.AllControls(entry).OfType<ViewSCurve>().Single();
                // This is the same editor lookup as in the S-curve test: the editor next to
                // "Distribution curve" at Top 28.
                UltraNumericEditor power = ProgramSupport.AllControls(panel).OfType<UltraNumericEditor>()
                    .Single(c => c.Parent.Controls.OfType<RadioButton>().Any(r => r.Text == "Distribution curve") && c.Top == 28);
                ProgramSupport.Answering(() => Edit(power, 0.5), Answer);

                // Pyramid and back: the new distribution curve starts at its own power.
                ProgramSupport.Answering(() => { Click(panel, "Pyramid curve"); Click(panel, "Distribution curve"); }, Answer);

                // After switching to Pyramid and back, the model's power is read back and the
                // editor must show that same value, not the 0.5 typed before.
                double model = ((SCurveMathematical)((RecurrenceStyleSCurve)t.Recurrence).SCurve).Power;
                Assert.Equal(model, Convert.ToDouble(power.Value));
            }
            finally
            {
                Close(shell);
            }
        }
    
        /// <summary>The take-up panel's editor that sits in the given label or on the given line of its options.</summary>
        private static UltraNumericEditor TakeUpFigure(ViewTakeupRate panel, Func<UltraNumericEditor, bool> where)
        {
            // Single throws unless exactly one numeric editor of the panel satisfies the
            // predicate.
            return ProgramSupport.AllControls(panel).OfType<UltraNumericEditor>().Single(where);
        }

        [Fact]
        public void TakeUpRateSpreadsTheAmountToTheProjectStopByTheIncrementalOrVariableRateTakenUpEachDay()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                ViewTransactionEntry entry = NewTransaction(shell, out t);
                Rate rate = new Rate();
                // The rate is added to the project before the take-up panel opens; it is later
                // chosen by this description in the "using" combo.
                rate.Description = "Sales rate";
                ((Project)t.Parent).Rates.Add(rate);
                List<string> shown = ChooseRecurrence(entry, "Take-up Rate");
                ViewTakeupRate panel = ProgramSupport.AllControls(entry).OfType<ViewTakeupRate>().Single();

                // 20% on completion, 20% more every 2 months, until 80%.
                shown.AddRange(ProgramSupport.Answering(() =>
                {
                    // The label text is matched as it is spelt on the control.
                    Edit(TakeUpFigure(panel, c => c.Parent.Text.StartsWith("Inital starting")), 20);
                    // The increment, the month count and the ceiling are told apart only by their
                    // position in the option set: Top 28 at Left 100, Top 28 at Left 320, and Top
                    // 54.
                    Edit(TakeUpFigure(panel, c => c.Parent is UltraOptionSet && c.Top == 28 && c.Left == 100), 20.0);
                    Edit(TakeUpFigure(panel, c => c.Parent is UltraOptionSet && c.Top == 28 && c.Left == 320), 2);
                    Edit(TakeUpFigure(panel, c => c.Parent is UltraOptionSet && c.Top == 54), 80.0);
                }, Answer));

                Assert.Empty(shown);
                Assert.IsType<RecurrenceStyleTakeUpRate>(t.Recurrence);
                DateTime start = t.TaskStart, projectStop = ((Project)t.Parent).ProjectStops;
                List<TransactionPeriod> periods = Periods(t);
                // One period for every day from the start to the project stop, both inclusive,
                // hence the + 1 on the day count.
                Assert.Equal(Enumerable.Range(0, (projectStop - start).Days + 1).Select(d => start.AddDays(d)), periods.Select(p => p.PaymentDate));
                Assert.Equal(12000m, periods.Sum(p => p.PaymentAmount));
                // A day at 20% gets a quarter of a day at 80%, to the dollar.
                decimal first = periods[0].PaymentAmount, full = periods.First(p => p.PaymentDate == start.AddMonths(6)).PaymentAmount;
                // Take-up goes 20% → 40% after 2 months → 60% after 4 → 80% after 6, so the first
                // two months pay the same daily amount.
                Assert.All(periods.TakeWhile(p => p.PaymentDate < start.AddMonths(2)), p => Assert.Equal(first, p.PaymentAmount));
                // From six months on, every day pays the same amount at 80%; the last day is left
                // out because it can carry the rounding remainder.
                Assert.All(periods.Where(p => p.PaymentDate >= start.AddMonths(6)).Reverse().Skip(1), p => Assert.Equal(full, p.PaymentAmount));
                // 80% is four times 20%, allowed to be off by two dollars from rounding to whole
                // amounts.
                Assert.InRange(full, 4 * first - 2, 4 * first + 2);

                // A variable take-up follows the profiles of the project's rate chosen "using" it:
                // nothing before the first, and from the second one a day gets twice as much.
                rate.RateProfiles.Add(new RateProfile(start.AddMonths(1), 0.3));
                // Two rate profiles: 0.3 from one month after the start and 0.6 from four months
                // after it.
                rate.RateProfiles.Add(new RateProfile(start.AddMonths(4), 0.6));
                shown = ProgramSupport.Answering(() =>
                {
                    Click(panel, "using");
                    // The rate combo is the one at Top 2 in the option set; choosing "Sales rate"
                    // links the take-up to the profiles just added.
                    Choose(ProgramSupport.AllControls(panel).OfType<UltraComboEditor>().Single(c => c.Parent is UltraOptionSet && c.Top == 2), "Sales rate");
                }, Answer);

                Assert.Empty(shown);
                periods = Periods(t);
                // Nothing is paid before the first profile, so the periods begin on its date.
                Assert.Equal(start.AddMonths(1), periods[0].PaymentDate);
                Assert.Equal(12000m, periods.Sum(p => p.PaymentAmount));
                decimal low = periods[0].PaymentAmount, high = periods.First(p => p.PaymentDate == start.AddMonths(4)).PaymentAmount;
                // 0.6 is twice 0.3, so a day from the second profile pays about twice a day from
                // the first, within one dollar.
                Assert.InRange(high, 2 * low - 1, 2 * low + 1);
            }
            finally
            {
                Close(shell);
            }
        }

        [Fact]
        public void LeasePaysTheMonthlyOrAnnualFigureEachMonthAndTheCapitalisedSaleOnTheSaleDate()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                ViewTransactionEntry entry = NewTransaction(shell, out t);
                List<string> shown = ChooseRecurrence(entry, "Lease");
                DateTime start = t.TaskStart;

                // $12,000 a year is $1,000 in each of the six months to the transaction stop.
                Assert.IsType<RecurrenceStyleLease>(t.Recurrence);
                // The lease pays on the start's own day of the month, six times up to the
                // transaction stop; 12,000 a year divided by 12 is 1,000 a month.
                Assert.Equal(Enumerable.Range(0, 6).Select(m => start.AddMonths(m)), Periods(t).Select(p => p.PaymentDate));
                Assert.All(Periods(t), p => Assert.Equal(1000m, p.PaymentAmount));

                // $12,000 a month, sold after three months at 6%: 144,000 / 0.06.
                ViewLeaseSimple panel = ProgramSupport.AllControls(entry).OfType<ViewLeaseSimple>().Single();
                // Each new form or message during the edits is added to the messages from choosing
                // Lease, so a single check covers both.
                shown.AddRange(ProgramSupport.Answering(() =>
                {
                    // The two combos are told apart by which one contains each item text.
                    Choose(ProgramSupport.AllControls(panel).OfType<UltraComboEditor>().Single(c => c.FindStringExact("Monthly figure entered.") >= 0), "Monthly figure entered.");
                    Choose(ProgramSupport.AllControls(panel).OfType<UltraComboEditor>().Single(c => c.FindStringExact("Sell on specified date.") >= 0), "Sell on specified date.");
                    // The panel has a single numeric editor, which takes the 6% rate, and a single
                    // date editor, which takes the sale date three months on.
                    Edit(ProgramSupport.AllControls(panel).OfType<UltraNumericEditor>().Single(), 6.0);
                    Edit(ProgramSupport.AllControls(panel).OfType<UltraDateTimeEditor>().Single(), start.AddMonths(3));
                }, Answer));

                Assert.Empty(shown);
                Assert.Equal(Enumerable.Range(0, 4).Select(m => start.AddMonths(m)), Periods(t).Select(p => p.PaymentDate));
                // Payments stop at the sale: three months of 12,000, then on the sale date 144,000
                // (twelve months of 12,000) / 0.06 = 2,400,000.
                Assert.Equal(new[] { 12000m, 12000m, 12000m, 2400000m }, Periods(t).Select(p => p.PaymentAmount));
            }
            finally
            {
                Close(shell);
            }
        }

        [Fact]
        public void MovingOrStretchingTheTimeItemOnTheGanttMovesTheTransactionsStartAndStopByWholeDays()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                NewTransaction(shell, out t);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                Project project = (Project)t.Parent;
                // The Gantt tab is opened first, because the Gantt control is looked up only after
                // the tab has been shown.
                ProgramSupport.Answering(() => ClickTab(view, "Gantt"));
                Gantt gantt = ProgramSupport.AllControls(view).OfType<Gantt>().Single();
                DateTime start = t.TaskStart, stop = t.TaskStop;

                TimeSpan moved = TimeSpan.Zero;
                // A drag of 60 pixels from the middle moves the whole item; moved is assigned
                // through the closure so the time it stands for can be used after Answering
                // returns.
                List<string> shown = ProgramSupport.Answering(() => moved = Drag(gantt, project, t, 60, false), Answer);

                Assert.Empty(shown);
                // At the default scale, 60 pixels must amount to at least a week, otherwise the
                // move is too small to check.
                Assert.True(moved.Days >= 7, moved.ToString());
                // Start and stop both shift by the same whole days, moved.Days, with any part of a
                // day dropped.
                Assert.Equal(start.AddDays(moved.Days), t.TaskStart);
                Assert.Equal(stop.AddDays(moved.Days), t.TaskStop);
                // The first period stays on the 1st of the start's month: a start of 18 April
                // gives 1 April, plus 17 days, which is 18 April again.
                Assert.Equal(t.TaskStart, Periods(t).First().PaymentDate.AddDays(t.TaskStart.Day - 1));
                Assert.Equal(12000m, Periods(t).Sum(p => p.PaymentAmount));

                start = t.TaskStart;
                stop = t.TaskStop;
                // A 40-pixel drag from the right edge resizes the item: only the stop moves.
                shown = ProgramSupport.Answering(() => moved = Drag(gantt, project, t, 40, true), Answer);

                Assert.Empty(shown);
                Assert.Equal(start, t.TaskStart);
                Assert.Equal(stop.AddDays(moved.Days), t.TaskStop);

                // A stop dragged back past the start would collapse the item: refused.
                start = t.TaskStart;
                // A drag of -2,000 pixels from the right edge aims far to the left of the start;
                // the dates must stay as they were.
                stop = t.TaskStop;
                ProgramSupport.Answering(() => Drag(gantt, project, t, -2000, true), Answer);

                Assert.Equal(start, t.TaskStart);
                Assert.Equal(stop, t.TaskStop);

                // A duration of zero typed in the Gantt grid is refused, and the transaction still
                // follows a later change of its amount.
                Control area = ProgramSupport.AllControls(gantt).Single(c => c.GetType().Name == "TimeItemArea");
                // ColumnLeft returns the x of the Duration column; its cell is hit 2 pixels
                // inside.
                int left = (int)typeof(Grid).GetMethod("ColumnLeft", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gantt.Grid, new object[] { (int)ScheduleCol.Duration, 0 });
                // The row's y in the item area is shifted by the date scaler's height to reach the
                // same row in the grid.
                Mouse(gantt.Grid, "OnMouseDoubleClick", new Point(left + 2, ItemPoint(gantt, area, project, t, false).Y + gantt.DateScalerHeight));
                // The double-click must leave exactly one text box in the grid, the cell editor.
                TextBox duration = gantt.Grid.Controls.OfType<TextBox>().Single();
                // Zero is typed, then Enter commits it; Expecting answers the one message this
                // test expects.
                duration.Text = "0";
                // The refusal must show exactly one message.
                shown = ProgramSupport.Answering(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(duration, new object[] { new KeyEventArgs(Keys.Enter) }), ProgramSupport.Expecting("Duration must be greater than zero"));
                Assert.Single(shown);
                // Doubling the amount must be spread again over the periods that remain.
                ProgramSupport.Answering(() => ((CostDollar)t.Cost).Dollar = 24000, Answer);
                Assert.Equal(24000m, Periods(t).Sum(p => p.PaymentAmount));
            }
            finally
            {
                Close(shell);
            }
        }
    
        [Fact]
        public void LinkTaskDrawnFromOneTimeItemToAnotherStartsTheSecondTransactionAtTheFirstsStop()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction first;
                NewTransaction(shell, out first);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                Project project = (Project)first.Parent;
                Transaction second = null;
                ProgramSupport.Answering(() =>
                {
                    // The second transaction is 30 days long, from the project start through 29
                    // days after it.
                    second = project.NewTransaction();
                    ((CostDollar)second.Cost).Dollar = 3000;
                    second.TaskStop = project.ProjectStarts.AddDays(29);
                });
                ProgramSupport.Answering(() => ClickTab(view, "Gantt"));
                Gantt gantt = ProgramSupport.AllControls(view).OfType<Gantt>().Single();
                Control area = ProgramSupport.AllControls(gantt).Single(c => c.GetType().Name == "TimeItemArea");

                // LinkTasks puts the Gantt into link mode, so the following drag from the first
                // item's middle to the second's draws a link instead of moving an item.
                ProgramSupport.Answering(() => ClickTool(view, "LinkTasks"));
                List<string> shown = ProgramSupport.Answering(() => Drag(area, ItemPoint(gantt, area, project, first, false), ItemPoint(gantt, area, project, second, false)), Answer);

                Assert.Empty(shown);
                // The link moves the second transaction to start at the first one's stop, keeps
                // its 29-day span and its 3,000 total, and leaves one link in the project.
                Assert.Equal(first.TaskStop, second.TaskStart);
                Assert.Equal(first.TaskStop.AddDays(29), second.TaskStop);
                Assert.Single(project.TimeLinks.Cast<object>());
                Assert.Equal(3000m, Periods(second).Sum(p => p.PaymentAmount));

                // A double-click on the link's line, just right of the first item, opens the
                // Transaction Link dialog; its link style restyles the link.
                Point onLink = ItemPoint(gantt, area, project, first, true);
                // The click point is 5 pixels right of the first item's right edge, where the link
                // line starts.
                onLink.X += 5;
                shown = ProgramSupport.Answering(() =>
                {
                    // OnDoubleClick has no position, so a mouse down at the same point comes first
                    // to tell the area where the click fell.
                    Mouse(area, "OnMouseDown", onLink);
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(area, new object[] { EventArgs.Empty });
                }, f =>
                {
                    // Only the Transaction Link dialog gets the StartToStart choice; every other
                    // form goes to Answer.
                    if (f.Text != "Transaction Link") return Answer(f);
                    Choose(ProgramSupport.AllControls(f).OfType<UltraComboEditor>().Single(c => c.FindStringExact("StartToStart") >= 0), "StartToStart");
                    return ProgramSupport.ClickButton(f, "OK");
                });

                Assert.Empty(shown);
                // The link style chosen in the dialog must reach the Gantt's first link.
                Assert.Equal(TimeItemLinkStyle.StartToStart, gantt.TimeItemLinks[0].TimeItemLinkStyle);
            }
            finally
            {
                Close(shell);
            }
        }

        [Fact]
        public void ZoomInShowsAShorterSpanOfTheGanttAndZoomOutALongerOne()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                NewTransaction(shell, out t);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                ProgramSupport.Answering(() => ClickTab(view, "Gantt"));
                Gantt gantt = ProgramSupport.AllControls(view).OfType<Gantt>().Single();
                // The visible span of the Gantt is recorded before zooming.
                TimeSpan shown = gantt.DateScaler.StopTime - gantt.DateScaler.StartTime;

                ProgramSupport.Answering(() => ClickTool(view, "ZoomIn"));
                TimeSpan zoomedIn = gantt.DateScaler.StopTime - gantt.DateScaler.StartTime;
                ProgramSupport.Answering(() => ClickTool(view, "ZoomOut"));

                // Zoom In must narrow the span, and Zoom Out right after must bring back exactly
                // the span seen before.
                Assert.True(zoomedIn < shown, zoomedIn + " after Zoom In, " + shown + " before");
                Assert.Equal(shown, gantt.DateScaler.StopTime - gantt.DateScaler.StartTime);
            }
            finally
            {
                Close(shell);
            }
        }
    
        /// <summary>Answers the irregular payment dialog: a payment of amount on date, then OK.</summary>
        private static Func<Form, bool> Payment(decimal amount, DateTime date)
        {
            // Returns a responder for Answering: only the irregular entry form is filled in, and
            // anything else is passed on to Answer.
            return form =>
            {
                if (!(form is ViewIrregularEntry)) return Answer(form);
                Click(form, "Payment of");
                UltraOptionSet options = ProgramSupport.AllControls(form).OfType<UltraOptionSet>().Single();
                // The payment editor sits on the option set's third row.
                Edit(options.Controls.OfType<UltraCurrencyEditor>().OrderBy(c => c.Top).Last(), amount);
                // The form has a single date editor, which takes the payment date; OK then closes
                // the form and its result becomes the answer.
                Edit(ProgramSupport.AllControls(form).OfType<UltraDateTimeEditor>().Single(), date);
                return ProgramSupport.ClickButton(form, "OK");
            };
        }

        [Fact]
        public void IrregularPaymentsAddedWithTheEntryDialogBecomeTheTransactionsPeriodsAndRemoveTakesOneOut()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction t;
                ViewTransactionEntry entry = NewTransaction(shell, out t);
                DateTime start = t.TaskStart;
                ChooseRecurrence(entry, "Irregular Pattern");
                Assert.IsType<RecurrenceStyleIrregular>(t.Recurrence);
                Assert.Empty(t.TransactionPeriods.Cast<object>());
                Button add = ProgramSupport.AllControls(entry).OfType<Button>().Single(b => b.Text == "Add");

                // Payments are entered out of date order (day 100, then 40, then 70); the asserts
                // below expect the periods sorted by date.
                List<string> shown = ProgramSupport.Answering(() => add.PerformClick(), Payment(5000m, start.AddDays(100)));
                shown.AddRange(ProgramSupport.Answering(() => add.PerformClick(), Payment(4000m, start.AddDays(40))));
                shown.AddRange(ProgramSupport.Answering(() => add.PerformClick(), Payment(3000m, start.AddDays(70))));

                Assert.Empty(shown);
                // The periods follow the dates 40, 70 and 100 days on, each carrying the amount
                // entered with it.
                Assert.Equal(new[] { start.AddDays(40), start.AddDays(70), start.AddDays(100) }, Periods(t).Select(p => p.PaymentDate));
                Assert.Equal(new[] { 4000m, 3000m, 5000m }, Periods(t).Select(p => p.PaymentAmount));

                // Remove on the second row, answered Yes, takes that payment out of the periods.
                ProgramSupport.AllControls(entry).OfType<IrregularResult>().Single().Select(2, 0);
                shown = ProgramSupport.Answering(() => ProgramSupport.AllControls(entry).OfType<Button>().Single(b => b.Text == "Remove").PerformClick(),
                    f => ProgramSupport.ClickButton(f, "Yes") || Answer(f));

                // The confirmation text is the one message collected, and afterwards the day-70
                // payment is gone while the other two keep their amounts.
                Assert.Equal(new[] { "MireNix - Irregular pattern: Delete 'New Item'?" }, shown);
                Assert.Equal(new[] { start.AddDays(40), start.AddDays(100) }, Periods(t).Select(p => p.PaymentDate));
                Assert.Equal(new[] { 4000m, 5000m }, Periods(t).Select(p => p.PaymentAmount));
            }
            finally
            {
                Close(shell);
            }
        }
    
        [Fact]
        public void AnIrregularTransactionCanNeitherBeLinkedNorMovedOnTheGantt()
        {
            ViewBriveroDCF shell = ProgramSupport.OpenMainWindow();
            try
            {
                Transaction first;
                NewTransaction(shell, out first);
                ViewProject view = shell.MdiChildren.OfType<ViewProject>().Single();
                Project project = (Project)first.Parent;
                Transaction second = null;
                ProgramSupport.Answering(() =>
                {
                    second = project.NewTransaction();
                    ((CostDollar)second.Cost).Dollar = 3000;
                });
                // The entry panel of the second transaction is picked by reference, since the
                // project window holds one for each transaction.
                ViewTransactionEntry entry = ProgramSupport.AllControls(view).OfType<ViewTransactionEntry>().First(v => v.TransactionItem == second);
                ChooseRecurrence(entry, "Irregular Pattern");
                DateTime paid = second.TaskStart.AddDays(200);
                // The only irregular payment is on day 200; its date is what the move attempt must
                // leave alone.
                ProgramSupport.Answering(() => ProgramSupport.AllControls(entry).OfType<Button>().Single(b => b.Text == "Add").PerformClick(), Payment(3000m, paid));
                DateTime start = second.TaskStart, stop = second.TaskStop;
                ProgramSupport.Answering(() => ClickTab(view, "Gantt"));
                Gantt gantt = ProgramSupport.AllControls(view).OfType<Gantt>().Single();
                Control area = ProgramSupport.AllControls(gantt).Single(c => c.GetType().Name == "TimeItemArea");

                ProgramSupport.Answering(() => ClickTool(view, "LinkTasks"));
                List<string> shown = ProgramSupport.Answering(() => Drag(area, ItemPoint(gantt, area, project, first, false), ItemPoint(gantt, area, project, second, false)), Answer);

                // Linking to an item with an irregular pattern is refused with this single
                // message, and no link is added.
                Assert.Equal(new[] { "MireNix: This task cannot be linked as it contains an Irregular Pattern" }, shown);
                Assert.Empty(project.TimeLinks.Cast<object>());

                ProgramSupport.Answering(() => ClickTool(view, "LinkTasks"));
                // A 60-pixel middle drag on the irregular item must leave its start, its stop and
                // its single payment date unchanged.
                ProgramSupport.Answering(() => Drag(gantt, project, second, 60, false), Answer);

                Assert.Equal(start, second.TaskStart);
                Assert.Equal(stop, second.TaskStop);
                Assert.Equal(new[] { paid }, Periods(second).Select(p => p.PaymentDate));
            }
            finally
            {
                Close(shell);
            }
        }
    }
}
