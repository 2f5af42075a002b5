/*
 * A form for one Project that lays report, grid, chart, sensitivity and Gantt controls out on tabs
 * and docked panes, and keeps them in step with the project through its events. The constructor
 * builds the controls, gives each the same Project, and subscribes to project, grid and Gantt
 * events. Project events call the refresh methods. Gantt drag, resize, link and cell-edit handlers
 * write new dates into the tagged Transaction, shift linked tasks, recalculate all transactions
 * and rebuild the chart with InitializeGantt. Each InitializeGantt call clears the Gantt and
 * recreates rows from the ledger and links from project.timeLinks, so links drawn on the chart are
 * first copied into the project with RebuildTransactionTimeLinksFromTimeItemLinks. Fields carry
 * state between handlers: orginStart, orginStop and isResized across the resize events, allowMove
 * from Move to AfterMove, and rowSel and tranValid from the grids' before-selection to
 * after-selection events.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PlexityHide.GTP;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MireNix;
using MireNix.Base;
using MireNix.Model;
using MireNix.Controls;
using MireNix.Ledger;
using Brivero.DCF;
using MireNix.Controls.Sensitivity;
using MireNix.Helper;
using Infragistics.Win.UltraWinTabControl;
using Brivero;

namespace MireNix.Views
{
    /// <summary>
    /// Summary description for ViewProject.
    /// </summary>
    /// 
    public class ViewProject : System.Windows.Forms.Form, IProperties, IRegisterControl
    {
        /// <summary>
        /// Hosts two unpinned panes set up in InitializeComponent: the results explorer bar docked
        /// on the right and panelCostings, which holds dcfCopy, docked along the bottom.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _ViewProjectUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _ViewProjectUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _ViewProjectUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _ViewProjectUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _ViewProjectAutoHideControl;
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar projectExplorerBar;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl5;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ViewProject_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ViewProject_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ViewProject_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _ViewProject_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// The Project this window shows. The constructor hands it to every child control, and
        /// Dispose sets it to null, after which InitializeGantt returns at once.
        /// </summary>
        internal Project project;
        internal KeyResults keyResults;
        internal SummaryFinancialPerformance financialPerformance;
        internal DiscountedCashFlowReport dcf;
        /// <summary>
        /// A second cash-flow report over the same project. AddExternalControl places it in
        /// panelCostings, the bottom "Cash Flow" pane, while dcf sits in panelDCF on the Cash Flow
        /// tab.
        /// </summary>
        internal DiscountedCashFlowReport dcfCopy;
        internal Dundas.Charting.WinControl.Chart graphs;
        internal WorkSheetEntry workSheetEntry;
        internal FinanceReport financeReport;
        /// <summary>
        /// The object the user last made current: a control, a tab page, or for the sensitivity
        /// graphs a list of both graph controls. Tab and grid click handlers overwrite it, and
        /// CurrentSelectedObject returns it.
        /// </summary>
        public object currentSelectedObjectItem = null;
        private System.Windows.Forms.Panel panelCostings;
        private System.Windows.Forms.Panel panelFinance;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        /// <summary>
        /// viewTransactionEntry1 edits the transaction chosen in workSheetEntry or on the Gantt.
        /// viewTransactionEntry2 sits beside the cash-flow grids and is driven by dcf's selection
        /// events.
        /// </summary>
        public ViewTransactionEntry viewTransactionEntry1;
        internal ViewTransactionEntry viewTransactionEntry2;
        private UltraTabPageControl tabPageDataInput;
        private UltraTabPageControl tabPageGantt;
        private UltraTabPageControl tabPageFinancialStatement;
        private UltraTabPageControl tabPageGraphs;
        public ViewProjectEntry viewProjectEntry1;
        /// <summary>
        /// The row object last selected in a transaction grid. WorkSheetEntryRowColChange stores
        /// the grid itself here, and WorkSheetEntryAfterSelChange replaces it with the row's
        /// UserData, so it holds a Transaction only after a transaction row was selected.
        /// </summary>
        internal object dataInputSelection = null;
        private ControlSensitivityTable controlSensitivityTable1;
        private UltraTabPageControl ultraTabPageControl3;
        private ControlSensitivityTable controlSensitivityTable2;
        private UltraTabControl ultraTabControl4;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage4;
        public ControlPrintReports controlPrintReports1;
        internal ControlSensitivityGraphs controlSensitivityGraphs1;
        private System.Windows.Forms.Splitter splitter5;
        private System.Windows.Forms.Panel panelTransactionEntry;
        private System.Windows.Forms.Splitter splitter6;
        private System.Windows.Forms.Panel panelTransactionGrid;
        private WindowDockingArea windowDockingArea1;
        private DockableWindow dockableWindow1;
        private WindowDockingArea windowDockingArea2;
        private DockableWindow dockableWindow2;
        private Gantt gantt1;
        private System.Windows.Forms.Panel panelDCF;
        internal UltraTabControl ultraTabControl1;
        private UltraTabPageControl tabPageDCFFinanceReport;
        private UltraTabPageControl ultraTabPageProjectEntry;
        private UltraTabPageControl ultraTabPageSensitivities;
        private UltraTabPageControl ultraTabPageReports;
        private UltraTabPageControl ultraTabPageSensitivityTable;
        private UltraTabPageControl ultraTabPageSensitivityGraphs;
        internal ControlSensitivityGraphs controlSensitivityGraphs2;
        /// <summary>
        /// Start and stop of the time item as they stood when Gantt_OnTimeItem_BeforeMove ran. The
        /// resize handlers measure the new span against them, and
        /// Gantt_OnTimeItem_AfterStopValueChanged compares the item's stop with orginStop.
        /// </summary>
        internal DateTime orginStart = new DateTime();
        internal DateTime orginStop = new DateTime();
        /// <summary>
        /// Set by Grid_OnAfterEditCell. MyTimer_Tick rebuilds the Gantt on its next tick and clears
        /// the flag, so the rebuild runs outside the grid's edit event.
        /// </summary>
        bool mustReInit = false;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        /// <summary>
        /// Set by the start and stop resize handlers and cleared when the resize is not acceptable.
        /// The StartChange and StopChange handlers write new dates only while it is true, and every
        /// rebuild sequence resets it.
        /// </summary>
        private bool isResized = false;
        /// <summary>
        /// Raised with the selected Transaction as sender when a Gantt item is selected. The
        /// constructor subscribes Project_GanttCellSelected to it.
        /// </summary>
        public event EventHandler GanttCellSelected;
        /// <summary>
        /// Zoom factor, stepped by NextScaleFactor in steps of scaleFactorIncrementor and held
        /// between 0.25 and 8.
        /// </summary>
        internal float scaleFactor = 1.0F;
        internal float scaleFactorIncrementor = 0.25F;
        /// <summary>
        /// Cleared by Gantt_OnTimeItem_Move when a drag to another row is refused. The next
        /// Gantt_OnTimeItem_AfterMove then skips its update once and sets the flag back to true.
        /// </summary>
        bool allowMove = true;
        /// <summary>
        /// Ticks every 300 ms for the life of the form and polls mustReInit.
        /// </summary>
        private readonly System.Windows.Forms.Timer MyTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Text of the Gantt grid cell before editing. Grid_OnAfterEditCell writes it back when a
        /// duration is rejected, uses it to look up the time item under its duration from before
        /// the edit, and clears it afterwards.
        /// </summary>
        internal string strOriginDuration = "";
        /// <summary>
        /// Grid row to which WorkSheetEntryAfterSelChange returns the selection after
        /// WorkSheetEntryBeforeSelChange refused to leave an invalid transaction.
        /// </summary>
        int rowSel;
        /// <summary>
        /// Stays true until the worksheet is clicked. While it is true,
        /// WorkSheetEntryAfterSelChange never pulls the selection back to rowSel.
        /// </summary>
        bool isnotSelect = true;
        /// <summary>
        /// Set false when the selected transaction fails validation in
        /// WorkSheetEntryBeforeSelChange or WorkSheetEntry_BeforeSortColumn. Each BeforeSelChange
        /// starts by setting it true again.
        /// </summary>
        bool tranValid = true;

        /// <summary>
        /// The project is assigned before InitializeComponent, but gantt1 exists only after that
        /// call, so all Gantt setup and the project.Gantt link must follow it. Any exception is
        /// logged and shown instead of being thrown to the caller.
        /// </summary>
        public ViewProject(Project value)
        {
            try
            {
                // The timer starts at once, but MyTimer_Tick does nothing until a grid edit sets
                // mustReInit.
                MyTimer.Interval = 300;
                MyTimer.Tick += new EventHandler(MyTimer_Tick);
                MyTimer.Start();
                this.project = value;
                InitializeComponent();
                gantt1.RegisterRuntimeKey("YOUR_GTP_RUNTIME_KEY", "YOUR_GTP_LICENSE_ID");
                // Replaces the scaler bounds set in InitializeComponent with the narrower range
                // given here.
                gantt1.DateScaler.LowerBound = new DateTime(1990, 1, 1);
                gantt1.DateScaler.UpperBound = new DateTime(2050, 1, 1);
                // Gives the project a reference to this Gantt. Handlers and Dispose reach it again
                // through project.gantt.
                project.Gantt = gantt1;
                InitiateToolBar();
                financialPerformance = new SummaryFinancialPerformance();
                dcf = new DiscountedCashFlowReport(0);
                dcfCopy = new DiscountedCashFlowReport(0);
                financeReport = new FinanceReport();
                keyResults = new KeyResults();
                graphs = MireNix.Model.Charting.CreateChart("Chart1");
                workSheetEntry = new WorkSheetEntry();
                // AddExternalControl places each control according to its type. Adding dcf also
                // places dcfCopy in panelCostings.
                AddExternalControl(financialPerformance);
                AddExternalControl(dcf);
                AddExternalControl(financeReport);
                AddExternalControl(keyResults);
                AddExternalControl(graphs);
                AddExternalControl(workSheetEntry);
                // Every view gets the same Project instance, so a change made through one view
                // reaches the others when they refresh.
                financialPerformance.Project = project;
                dcf.Project = project;
                dcfCopy.Project = project;
                financeReport.Project = project;
                keyResults.Project = project;
                workSheetEntry.Project = project;
                viewTransactionEntry1.ProjectItem = project;
                viewTransactionEntry2.ProjectItem = project;
                viewProjectEntry1.Project = project;
                controlSensitivityTable1.ProjectData = project;
                controlSensitivityGraphs1.ProjectData = project;
                // The two sensitivity graph controls share the project, but each shows its own
                // graph set: SensitivityGraph1 or SensitivityGraph2.
                controlSensitivityGraphs1.SensitivityGraphData = project.SensitivityGraph1;
                controlSensitivityGraphs2.ProjectData = project;
                controlSensitivityGraphs2.SensitivityGraphData = project.SensitivityGraph2;
                Text = project.Description;
                Closing += new System.ComponentModel.CancelEventHandler(ViewProject_Closing);
                // Project events drive the refreshes. Calculation and text changes refresh the
                // reports, date changes update the Gantt, added and removed transactions change
                // Gantt rows, and DisposeEvent disposes this form.
                project.CalculateEvent += new EventHandler(Project_CalculateEvent);
                project.DateEvent += new EventHandler(Project_DateEvent);
                project.TextualEvent += new EventHandler(Project_TextualEvent);
                project.DisposeEvent += new EventHandler(Project_DisposeEvent);
                project.TransactionAdded += new EventHandler(Project_TransactionAdded);
                project.TransactionRemoved += new EventHandler(Project_TransactionRemoved);
                this.GanttCellSelected += new EventHandler(Project_GanttCellSelected);
                project.BeforeSave += new EventHandler(Project_BeforeSave);
                project.RefreshDisplayEvent += new EventHandler(Project_RefreshDisplayEvent);
                ultraTabControl4.Click += new EventHandler(this.UltraTabControl4_Click);
                financialPerformance.Click += new EventHandler(FinancialPerformance_Click);
                // financeReport shares dcf's click and scroll handlers. Dcf_AfterScroll acts only
                // when dcf itself scrolled.
                financeReport.Click += new EventHandler(Dcf_Click);
                financeReport.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(Dcf_AfterScroll);

                keyResults.Click += new EventHandler(KeyResults_Click);
                workSheetEntry.Click += new EventHandler(WorkSheetEntry_Click);
                workSheetEntry.Leave += new EventHandler(WorkSheetEntry_Leave);
                // The worksheet and dcf share the selection logic, and each passes its own
                // transaction entry panel to it.
                workSheetEntry.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(WorkSheetEntry_AfterSelChange);
                workSheetEntry.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(WorkSheetEntry_RowColChange);
                workSheetEntry.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(WorkSheetEntry_BeforeSelChange);
                gantt1.OnTimeItemAreaDoubleClick += new System.EventHandler(Gantt1_OnTimeItemAreaDoubleClick);
                workSheetEntry.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(WorkSheetEntry_BeforeSortColumn);
                dcf.Click += new EventHandler(Dcf_Click);
                dcf.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(Dcf_AfterSelChange);
                dcf.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(Dcf_RowColChange);
                dcf.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(Dcf_BeforeSelChange);
                dcfCopy.Click += new EventHandler(Dcf_Click);
                dcf.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(Dcf_AfterScroll);
                workSheetEntry.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.WorkSheetEntry_AfterEdit);

                // Removing the handlers first keeps the subscriptions below from being attached
                // twice. On a new Gantt the removals have nothing to remove.
                if (gantt1 != null)  // Remove all event handlers if already assigned
                {
                    gantt1.OnTimeItem_AfterMove -= new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_AfterMove);
                    gantt1.OnTimeItem_Move -= new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_Move);
                    gantt1.OnTimeItem_StopValueResize -= new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_StopValueResize);
                    gantt1.OnTimeItem_StartValueResize -= new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_StartValueResize);
                    gantt1.OnTimeItem_SelectionChanged -= new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_SelectionChanged);
                    gantt1.Grid.OnAfterEditCell -= new AfterEditCellHandler(Grid_OnAfterEditCell);
                    gantt1.Grid.OnBeforeEditCell -= new EditCellHandler(Grid_OnBeforeEditCell);
                }
                gantt1.OnTimeItem_StopValueResize += new PlexityHide.GTP.TimeItemEvent(this.Gantt_OnTimeItem_StopValueResize);
                // StopChange and StartChange carry out the update after a resize. The
                // StopValueResize and StartValueResize handlers decide beforehand, through
                // isResized, whether the resize is taken.
                gantt1.OnTimeItem_StopChange += new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_AfterStopValueChanged);
                gantt1.OnTimeItem_StartValueResize += new PlexityHide.GTP.TimeItemEvent(this.Gantt_OnTimeItem_StartValueResize);
                gantt1.OnTimeItem_StartChange += new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_AfterStartValueResize);
                gantt1.OnTimeItem_AfterMove += new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_AfterMove);
                gantt1.OnTimeItem_Move += new PlexityHide.GTP.TimeItemEvent(this.Gantt_OnTimeItem_Move);
                gantt1.OnTimeItem_LinkCreate += new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_AfterItemItemLink);
                gantt1.OnTimeItem_SelectionChanged += new PlexityHide.GTP.TimeItemEvent(Gantt_OnTimeItem_SelectionChanged);
                gantt1.Grid.OnAfterEditCell += new AfterEditCellHandler(this.Grid_OnAfterEditCell);
                gantt1.Grid.OnBeforeEditCell += new EditCellHandler(this.Grid_OnBeforeEditCell);
                // Only one grid row can be selected at a time.
                gantt1.Grid.GridStructure.MultiSelect = false;

                gantt1.OnTimeItem_ChangeRow += new TimeItemEvent(Gantt_OnTimeItem_ChangeRow);
                gantt1.OnTimeItem_BeforeMove += new TimeItemEvent(Gantt_OnTimeItem_BeforeMove);
                orginStart = new DateTime();
                orginStop = new DateTime();
                // The project entry page is the current object until a tab or grid click changes
                // it.
                if (currentSelectedObjectItem == null)
                {
                    currentSelectedObjectItem = viewProjectEntry1.ultraTabPageControl1;
                }
            }
            catch (System.Exception e)
            {
                Logger.Error("ViewProject", e);
                BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
        }

        /// <summary>
        /// Runs before a drag. It refuses a drop onto another row and records the item's start and
        /// stop for the resize handlers that follow.
        /// </summary>
        private void Gantt_OnTimeItem_BeforeMove(Gantt grantt, TimeItemEventArgs e)
        {
            if (e.NewGanttRow != null)
            {
                if (e.NewGanttRow != e.TimeItem.GanttRow)
                {
                    e.Allow = false;
                }
            }
            // These two values are read by both resize handlers and by
            // Gantt_OnTimeItem_AfterStopValueChanged.
            orginStart = e.TimeItem.Start;
            orginStop = e.TimeItem.Stop;
        }

        private void Gantt_OnTimeItem_ChangeRow(Gantt grantt, TimeItemEventArgs e)
        {
            MessageBox.Show("ChangeRow");
        }

        /// <summary>
        /// Attached only while the Remove Link button is checked (see Bt8_ToolClick). Selecting a
        /// link then drops it at once.
        /// </summary>
        private void Gantt_OnTimeItemLink_SelectionChanged(TimeItemLinks aLinks, TimeItemLinkArgs e)
        {
            if (e.TimeItemLink != null)
            {
                e.TimeItemLink.DropLink();
            }
        }

        /// <summary>
        /// Recalculates every transaction, copies the links drawn on the Gantt into the project,
        /// and rebuilds the Gantt. The copy must come before InitializeGantt, which clears the
        /// chart and recreates links only from project.timeLinks, so links not copied first would
        /// be lost.
        /// </summary>
        public void ReInitializeGantt()
        {

            project.Transactions.disableEvents = true;
            project.Transactions.RecalculateAll();
            project.Transactions.disableEvents = false;
            project.Refresh();
            project.RebuildTransactionTimeLinksFromTimeItemLinks();
            Extension.FixGanttLinks(project.gantt);
            isResized = false;
            InitializeGantt();
        }

        /// <summary>
        /// Rebuilds the Gantt at most once per 300 ms tick, and only after a grid edit has asked
        /// for it.
        /// </summary>
        void MyTimer_Tick(object sender, EventArgs e)
        {
            if (mustReInit)
            {
                InitializeGantt();
                mustReInit = false;
            }
        }

        /// <summary>
        /// Rows without a Transaction tag, such as account group and account rows, cannot be
        /// edited. An irregular transaction can be edited only in its Start column. For an allowed
        /// edit, the cell's text is saved so Grid_OnAfterEditCell can restore it.
        /// </summary>
        private void Grid_OnBeforeEditCell(Grid grid, BeforeEditEventArgs beforeEdit)
        {
            Transaction tran = Extension.Tag(PlexityHide.GTP.GanttRow.FromGridNode(beforeEdit.Cell.GridNode), project) as Transaction;
            if (tran == null || tran.recurrenceStyle is RecurrenceStyleIrregular && beforeEdit.Cell.Column.Index != (int)ScheduleCol.Start)
            {
                beforeEdit.editAllowed = false;

                beforeEdit.ShowEditPickValueWindow = false;
                return;
            }
            strOriginDuration = beforeEdit.Cell.Content.Value.ToString();
        }

        /// <summary>
        /// Runs while the stop edge is dragged. It sets isResized, then clears it when the row has
        /// no transaction, the transaction is irregular, the drag rounds to zero days, or the new
        /// stop would not fall after the start. The StopChange handler writes dates only if the
        /// flag is still set.
        /// </summary>
        private void Gantt_OnTimeItem_StopValueResize(Gantt aGantt, TimeItemEventArgs e)
        {
            try
            {
                isResized = true;
                Transaction t = (Transaction)Extension.Tag(e.TimeItem.GanttRow, project);
                if (t == null)
                {
                    e.Allow = false;
                    isResized = false;
                    return;
                }
                if (t.recurrenceStyle is RecurrenceStyleIrregular)
                {
                    e.Allow = false;
                    isResized = false;
                }
                else
                {
                    // Drops hours and smaller units so the item changes by whole days. A drag of 2
                    // days and 7 hours becomes 2 days.
                    e.Diff = new System.TimeSpan(e.Diff.Days, 0, 0, 0);
                }
                if (e.Diff.Equals(System.TimeSpan.Zero))
                {
                    isResized = false;
                }
                // Example: start on day 10, stop on day 20 and a diff of -10 days give a new stop
                // on day 10. That is zero days after the start, so the resize is not taken.
                if (orginStop.AddDays(e.Diff.Days).Subtract(orginStart).Days <= 0)
                {
                    isResized = false;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Attached to OnTimeItem_StopChange. It continues only when the item's Stop is the same
        /// number of whole days from orginStop, the stop resize handler left isResized set, and the
        /// change is allowed. It then writes the new dates into the transaction and moves the tasks
        /// linked after it.
        /// </summary>
        private void Gantt_OnTimeItem_AfterStopValueChanged(Gantt aGantt, TimeItemEventArgs e)
        {
            if (e.TimeItem.Stop.Subtract(orginStop).Days != 0)
            {
                isResized = false;
                return;
            }
            if (!isResized)
            {
                return;
            }

            if (e.Allow)
            {

                try
                {
                    Transaction t = Extension.Tag(e.TimeItem.GanttRow, project) as Transaction;
                    if (t != null)
                    {
                        // Linked tasks shift by as much as the stop moved. Moving a stop from day
                        // 1 to day 4 shifts every linked task by 3 days.
                        System.TimeSpan diff = e.TimeItemPropertyChange_NewValue - t.taskStop;
                        t.disableEvents = true;
                        // Events on the transaction are off while both dates are written, and back
                        // on before the linked items move.
                        t.TaskStart = e.TimeItem.Start;
                        t.TaskStop = e.TimeItemPropertyChange_NewValue;
                        t.disableEvents = false;
                        MoveLinkedTimeItemsOf(e.TimeItem,diff);
                    }
                    // The same refresh sequence as ReInitializeGantt: recalculate, refresh, copy
                    // the Gantt links into the project, then rebuild the Gantt.
                    project.Transactions.disableEvents = true;
                    project.Transactions.RecalculateAll();
                    project.Transactions.disableEvents = false;
                    project.Refresh();
                    project.RebuildTransactionTimeLinksFromTimeItemLinks();
                    Extension.FixGanttLinks(project.gantt);
                    isResized = false;
                    InitializeGantt();
                }
                catch (System.Exception ex)
                {
                    Logger.Error("Project.Gantt", ex);
                    BriveroState.MessageDisplay.ErrorMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Runs during a drag. A move to another row is refused with a message, and allowMove is
        /// cleared for Gantt_OnTimeItem_AfterMove. An irregular transaction cannot move by a whole
        /// day or more. Any other move is cut to whole days.
        /// </summary>
        private void Gantt_OnTimeItem_Move(Gantt aGantt, TimeItemEventArgs e)
        {
            try
            {
                if (e.NewGanttRow != e.TimeItem.GanttRow)
                {
                    MessageBox.Show("You cannot move this task to another row!");
                    e.Allow = false;
                    e.NewGanttRow = e.TimeItem.GanttRow;
                    allowMove = false;
                    return;
                }

                // Only a move of at least one whole day is checked against the irregular rule. A
                // smaller move is cut to zero days below.
                if (e.Diff.Days != 0)
                {
                    Transaction tran = Extension.Tag(e.TimeItem.GanttRow, project) as Transaction;
                    if (tran != null && tran.recurrenceStyle is RecurrenceStyleIrregular)
                    {
                        e.Allow = false;
                        return;
                    }
                }
                e.Diff = new System.TimeSpan(e.Diff.Days, 0, 0, 0);
            }
            catch (System.Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
        }

        /// <summary>
        /// Runs after a drag ends. It skips once after a refused row change, and returns early when
        /// the transaction's dates already match the item. Otherwise it stores the item's dates
        /// without their time of day, shifts the linked tasks by the change in start, and rebuilds.
        /// </summary>
        private void Gantt_OnTimeItem_AfterMove(Gantt aGantt, TimeItemEventArgs e)
        {
            try
            {
                if (!allowMove)
                {
                    allowMove = true;
                    return;
                }

                Transaction t = Extension.Tag(e.TimeItem.GanttRow, project) as Transaction;
                if (t != null)
                {
                    if (t.taskStart.CompareTo(e.TimeItem.Start) == 0 &&
                        t.taskStop.CompareTo(e.TimeItem.Stop) == 0)
                    {
                        return;
                    }

                    t.disableEvents = true;
                    // Example: a task starting on day 5 and dropped on day 8 gives a diff of 3
                    // days for every task linked after it.
                    System.TimeSpan diff = e.TimeItem.Start.Date -t.taskStart;
                    t.TaskStart = e.TimeItem.Start.Date;
                    t.TaskStop = e.TimeItem.Stop.Date;
                    t.disableEvents = false;
                    MoveLinkedTimeItemsOf(e.TimeItem, diff);
                }
                // When the row has no transaction, no dates are stored, but the recalculation and
                // rebuild below still run.
                project.Transactions.disableEvents = true;
                project.Transactions.RecalculateAll();
                project.Transactions.disableEvents = false;
                project.Refresh();
                project.RebuildTransactionTimeLinksFromTimeItemLinks();
                Extension.FixGanttLinks(project.gantt);
                isResized = false;
                InitializeGantt();
            }
            catch (System.Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Shifts every task reached through links that start at parent by duration, depth first.
        /// Each target's dates are moved and written to its Start and Stop cells, and then its own
        /// links are followed. No visited set is kept, so the links must not form a cycle;
        /// Gantt_OnTimeItem_AfterItemItemLink refuses a link that would make one.
        /// </summary>
        public void MoveLinkedTimeItemsOf(TimeItem parent, System.TimeSpan duration)
        {
            int i = 0;
            TimeItem nextParent;
            for (i = 0; i < parent.LinkStartCount; i++)
            {
                nextParent = parent.LinkStart(i).Target;
                Transaction t = Extension.Tag(nextParent.GanttRow, project) as Transaction;

                // Example: with A linked to B and B linked to C, moving A by 2 days moves B and C
                // by 2 days. If B is irregular it is skipped, and so is C, because B's links are
                // never followed.
                if (t != null)
                {
                    // Skip the rest if the transaction is irregular
                    if (t.recurrenceStyle is RecurrenceStyleIrregular)
                    {
                        continue;
                    }

                    t.disableEvents = true;
                    // Writes the fields directly rather than the TaskStart and TaskStop
                    // properties. The grid cells below are then filled from the properties.
                    t.taskStart = t.taskStart.Add(duration);
                    t.taskStop = t.taskStop.Add(duration);
                    t.disableEvents = false;

                    // update gantt display
                    nextParent.GanttRow.GridNode.GetCell((int)ScheduleCol.Start).Content.Value = t.TaskStart;
                    nextParent.GanttRow.GridNode.GetCell((int)ScheduleCol.Stop).Content.Value = t.TaskStop;

                    // Move links
                    MoveLinkedTimeItemsOf(nextParent, duration);                   
                }
            }
        }

        /// <summary>
        /// The start-edge counterpart of the stop resize handler. isResized is cleared for an
        /// irregular transaction, a drag of zero days, or a new start that would not fall before
        /// the stop.
        /// </summary>
        private void Gantt_OnTimeItem_StartValueResize(Gantt aGantt, TimeItemEventArgs e)
        {
            try
            {
                isResized = true;
                Transaction t = (Transaction)Extension.Tag(e.TimeItem.GanttRow, project);
                if (t.recurrenceStyle is RecurrenceStyleIrregular)
                {
                    e.Allow = false;
                    isResized = false;
                }
                else
                {
                    e.Diff = new System.TimeSpan(e.Diff.Days, 0, 0, 0);
                }
                if (e.Diff.Equals(System.TimeSpan.Zero))
                {
                    isResized = false;
                }
                
                // Example: start on day 10, stop on day 20 and a diff of +10 days put the new
                // start on day 20. That is zero days before the stop, so the resize is not taken.
                if (orginStart.AddDays(e.Diff.Days).Subtract(orginStop).Days >= 0)
                {
                    isResized = false;
                }
 
            }
            catch (System.Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Returns true when source can be reached from target by following link start targets
        /// depth first. Example: with links A to B and B to C, IsRecursive(A, C) is false and
        /// IsRecursive(C, A) is true.
        /// </summary>
        private bool IsRecursive(TimeItem source, TimeItem target)
        {
            // check links for TimeItem
            for (int i = 0; i < target.LinkStartCount; i++)
            {
                TimeItem next = target.LinkStart(i).Target;
                if (next == source || IsRecursive(source, next))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the item can reach itself through its links, that is, when it already lies on
        /// a cycle.
        /// </summary>
        private bool IsCircularlyLinked(TimeItem source)
        {
            return IsRecursive(source, source);
        }

        /// <summary>
        /// Runs when the user links two items. The link is refused when either transaction is
        /// irregular, when it already exists, when the target row has subrows, when the target
        /// already lies on a cycle, or when the source can be reached from the target, which would
        /// close a cycle. Otherwise the target is moved to start at the source's stop with its
        /// length kept, its own followers are shifted, the link is added here, and the chart is
        /// rebuilt.
        /// </summary>
        private void Gantt_OnTimeItem_AfterItemItemLink(Gantt aGantt, TimeItemEventArgs e)
        {
            try
            {
                Console.WriteLine(".............................................");
                Console.WriteLine("Project - Start: Method - AfterItemItemLink()");
                TimeItem source = e.TimeItem;

                // The irregular check is made only when both ends of the link are transaction
                // rows.
                if (Extension.Tag(e.TimeItem.GanttRow, project) as Transaction != null)
                {
                    Transaction t1 = Extension.Tag(e.LinkTargetTimeItem.GanttRow, project) as Transaction;
                    if (t1 != null)
                    {
                        if (((Transaction)Extension.Tag(e.TimeItem.GanttRow, project)).recurrenceStyle is RecurrenceStyleIrregular
                           || t1.recurrenceStyle is RecurrenceStyleIrregular)
                        {
                            e.Allow = false;
                            Messages msg = new Messages();
                            msg.ExclamationMessage("This task cannot be linked as it contains an Irregular Pattern");
                            return;
                        }
                    }
                }

                // check whether links is already defined
                for (int i = 0; i < source.LinkStartCount; i++)
                {
                    // A second link from the source to the same target is refused.
                    if (source.LinkStart(i).Target == e.LinkTargetTimeItem)
                    {
                        e.Allow = false;
                        return;
                    }
                }

                // The target keeps its current length when it is moved, so a 5-day task stays 5
                // days long.
                System.TimeSpan dur = e.LinkTargetTimeItem.Duration();

                // Make sure that this link is not recursive and the sibling are not subtasks.
                if (e.LinkTargetTimeItem.GanttRow.GridNode.SubNodes.Count == 0 &&
                    !IsCircularlyLinked(e.LinkTargetTimeItem) && !IsRecursive(source, e.LinkTargetTimeItem))
                {                    
                    // Move the TimeItem only after double checking that recursive links and subtasks
                    // are not involved.
                    Transaction t = (Transaction)Extension.Tag(e.LinkTargetTimeItem.GanttRow, project);
                    if (!(t.recurrenceStyle is RecurrenceStyleIrregular))
                    {
                        // Example: the source stops on day 10 and the target runs from day 1 to
                        // day 6. The target moves to days 10 to 15, so diff is 15 minus 6, or 9
                        // days, for the tasks linked after the target.
                        System.TimeSpan diff = source.Stop.Add(dur) - t.taskStop;
                        t.disableEvents = true;
                        t.TaskStart = source.Stop;
                        t.TaskStop = source.Stop.Add(dur);
                        t.disableEvents = false;
                        this.MoveLinkedTimeItemsOf(e.LinkTargetTimeItem, diff);
                    }
                    else
                    {
                        e.Allow = false;
                        return;
                    }
                }
                else
                {
                    e.Allow = false;
                    return;
                }
                // The link is added through TimeItemLinks and copied into the project at once. The
                // rebuild below recreates links from project.timeLinks, so the new link survives
                // it.
                Extension.FixGanttLinks(this.project.gantt);
                {
                    this.project.gantt.TimeItemLinks.AddLink(e.TimeItem, e.LinkTargetTimeItem);
                    this.project.RebuildTransactionTimeLinksFromTimeItemLinks();
                }
                project.Transactions.disableEvents = true;
                project.Transactions.RecalculateAll();
                project.Transactions.disableEvents = false;
                project.Refresh();
                project.RebuildTransactionTimeLinksFromTimeItemLinks();
                Extension.FixGanttLinks(project.gantt);
                isResized = false;
                InitializeGantt();
                // The link already exists through the AddLink call above when the event is refused
                // here.
                e.Allow = false;
                Console.WriteLine("Project - Stop: -----------------------------");
            }
            catch (System.Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
        }

        private void Gantt_OnTimeItem_AfterStopValueResize(Gantt aGantt, TimeItemEventArgs e)
        {
            if (e.Allow)
            {
                try
                {
                    e.Diff = new System.TimeSpan(e.Diff.Days, 0, 0, 0);
                    if (e.Diff.Equals(System.TimeSpan.Zero))
                    {
                        e.Allow = false;
                    }
                }
                catch (System.Exception ex)
                {
                    Logger.Error("Project.Gantt", ex);
                    BriveroState.MessageDisplay.ErrorMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Attached to OnTimeItem_StartChange. When the start resize handler left isResized set and
        /// the change is allowed, it stores the new start and the item's current stop, then runs
        /// the full recalculation and rebuild. Linked tasks are not moved here.
        /// </summary>
        private void Gantt_OnTimeItem_AfterStartValueResize(Gantt aGantt, TimeItemEventArgs e)
        {
            if (e.Allow)
            {
                if (!isResized)
                {
                    return;
                }

                try
                {
                    Transaction t = Extension.Tag(e.TimeItem.GanttRow, project) as Transaction;
                    if (t != null)
                    {
                        t.disableEvents = true;
                        t.TaskStart = e.TimeItemPropertyChange_NewValue;                        
                        t.TaskStop = e.TimeItem.Stop;
                        t.disableEvents = false;
                    }
                    project.Transactions.disableEvents = true;
                    project.Transactions.RecalculateAll();
                    project.Transactions.disableEvents = false;
                    project.Refresh();
                    project.RebuildTransactionTimeLinksFromTimeItemLinks();
                    Extension.FixGanttLinks(project.gantt);
                    isResized = false;
                    InitializeGantt();
                }
                catch (System.Exception ex)
                {
                    Logger.Error("Project.Gantt", ex);
                    BriveroState.MessageDisplay.ErrorMessage(ex.Message);
                }
            }
        }

        private void Gantt_OnGridCellSelectChanged(Cell cell, CellSelectChangedEventArgs cellSelectChanged)
        {
            try
            {

                if (cellSelectChanged.nowSelected && Extension.Tag(PlexityHide.GTP.GanttRow.FromGridNode(cell.Node), project) is Transaction)
                {
                    if (this.GanttCellSelected != null)
                    {
                        this.GanttCellSelected(Extension.Tag(PlexityHide.GTP.GanttRow.FromGridNode(cell.Node), project), new EventArgs());
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Raises GanttCellSelected with the row's Transaction as sender. Rows of account groups
        /// and accounts raise nothing.
        /// </summary>
        private void Gantt_OnTimeItem_SelectionChanged(Gantt aGantt, TimeItemEventArgs e)
        {
            try
            {            
                if (Extension.Tag(e.TimeItem.GanttRow, project) as Transaction != null)
                {
                    if (this.GanttCellSelected != null)
                    {
                        this.GanttCellSelected(Extension.Tag(e.TimeItem.GanttRow, project), new EventArgs());
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
        }

        private void Grid_OnAfterEditCell(Grid grid, AfterEditEventArgs afterEndEdit)
        {
            // Rows not tagged with a transaction are ignored. t.disableEvents stays on for the
            // whole edit and is turned off after the switch, or when the edit ends early.
            Transaction t = Extension.Tag(PlexityHide.GTP.GanttRow.FromGridNode(afterEndEdit.Cell.Node), project) as Transaction;
            if (t != null)
            {
                try
                {
                    t.disableEvents = true;
                    System.TimeSpan diff;
                    System.DateTime orgStop;
                    // The time item is found by a user reference built from the row's Category and
                    // Duration cell texts as they read after the edit. For a duration edit it is
                    // looked up again below with the duration text from before the edit.
                    TimeItem tiOrg = PlexityHide.GTP.GanttRow.FromGridNode(afterEndEdit.Cell.Node).FindTimeItemUserReference(afterEndEdit.Cell.Node.GetCell((int)ScheduleCol.Category).Content.Value.ToString() + afterEndEdit.Cell.Node.GetCell((int)ScheduleCol.Duration).Content.Value.ToString());
                    switch (afterEndEdit.Cell.Column.Index)
                    {
                        case (int)ScheduleCol.Category:
                            //******** Activity
                            t.Description = Convert.ToString(afterEndEdit.Cell.Content.Value);
                            break;
                        // Accepts a duration from 1 to 36,500 days. Zero, a negative value, a
                        // larger value or non-numeric text shows a message, restores the cell to
                        // strOriginDuration and ends the edit.
                        case (int)ScheduleCol.Duration:
                            try
                            {
                                int itemp = Convert.ToInt32(afterEndEdit.Cell.Content.Value);
                                if (itemp <= 0)
                                {
                                    MessageBox.Show("Duration must be greater than zero");
                                    afterEndEdit.Cell.Content.Value = strOriginDuration;
                                    return;
                                }
                                else if (itemp > 36500)
                                {
                                    MessageBox.Show("Please enter a duration value less than 36,500 days");
                                    afterEndEdit.Cell.Content.Value = strOriginDuration;
                                    return;
                                }
                            }
                            catch (System.Exception)
                            {
                                MessageBox.Show("Please enter a duration value less than 36,500 days");
                                afterEndEdit.Cell.Content.Value = strOriginDuration;
                                return;
                            }

                            //******** Duration
                            project.Transactions.disableEvents = true;
                            orgStop = t.taskStop;
                            // Example: an old duration of 10 and a new one of 15 give a diff of 5
                            // days, so a stop on day 20 becomes day 25. The stop is written only
                            // when that day lies within the current project's start and stop.
                            diff = new System.TimeSpan(Convert.ToInt32(afterEndEdit.Cell.Content.Value) - t.taskDuration, 0, 0, 0);
                            t.TaskDuration = Convert.ToInt32(afterEndEdit.Cell.Content.Value);
                            if (BriveroState.Instance.CurrentProject.projectStart <= orgStop.Add(diff) 
                                && orgStop.Add(diff) <= BriveroState.Instance.CurrentProject.projectStop)
                            {
                                t.taskStop = orgStop.Add(diff);
                            }
                            // Looked up again with the duration text from before the edit, which
                            // strOriginDuration still holds here.
                            tiOrg = PlexityHide.GTP.GanttRow.FromGridNode(afterEndEdit.Cell.Node).FindTimeItemUserReference(afterEndEdit.Cell.Node.GetCell((int)ScheduleCol.Category).Content.Value.ToString() + strOriginDuration);
                            project.Transactions.disableEvents = false;
                            if (tiOrg != null)
                            {
                                tiOrg.Start = t.TaskStart;
                                tiOrg.Stop = t.TaskStop;
                            }

                            MoveLinkedTimeItemsOf(tiOrg, diff);
                            break;
                        case (int)ScheduleCol.Start:
                            //******** Start
                            project.Transactions.disableEvents = true;
                            // diff is the distance from the stored start to the new start. The
                            // same diff shifts the linked tasks.
                            diff = Convert.ToDateTime(afterEndEdit.Cell.Node.GetCell((int)ScheduleCol.Start).Content.Value) - t.taskStart;
                            double pixel = (Convert.ToDateTime(afterEndEdit.Cell.Node.GetCell((int)ScheduleCol.Start).Content.Value) - t.taskStart).TotalDays;
                            t.TaskStart = Convert.ToDateTime(afterEndEdit.Cell.Content.Value);
                            project.Transactions.disableEvents = false;
                            if (tiOrg != null)
                            {
                                tiOrg.Start = t.TaskStart;
                                tiOrg.Stop = t.TaskStop;
                            }

                            MoveLinkedTimeItemsOf(tiOrg, diff);
                            break;
                        case (int)ScheduleCol.Stop:
                            //******** Stop
                            project.Transactions.disableEvents = true;

                            // The new stop must lie within the current project's start and stop.
                            // Otherwise the cell is set back to the stored stop and the edit ends.
                            diff = Convert.ToDateTime(afterEndEdit.Cell.Node.GetCell((int)ScheduleCol.Stop).Content.Value) - t.taskStop;
                            if (BriveroState.Instance.CurrentProject.projectStart > Convert.ToDateTime(afterEndEdit.Cell.Node.GetCell((int)ScheduleCol.Stop).Content.Value)
                                || Convert.ToDateTime(afterEndEdit.Cell.Node.GetCell((int)ScheduleCol.Stop).Content.Value) > BriveroState.Instance.CurrentProject.projectStop)
                            {
                                BriveroState.MessageDisplay.ErrorMessage("The transaction date is outside the Project Start and Stop dates");
                                afterEndEdit.Cell.Node.GetCell((int)ScheduleCol.Stop).Content.Value = t.taskStop;
                                return;
                            }
                            // A stop edit writes the start moved by the same diff. The stop field
                            // itself is not written here.
                            t.TaskStart = t.taskStart.Add(diff);
                            project.Transactions.disableEvents = false;

                            if (tiOrg != null)
                            {
                                tiOrg.Start = t.TaskStart;
                                tiOrg.Stop = t.TaskStop;
                            }
                            MoveLinkedTimeItemsOf(tiOrg, diff);
                            break;
                    }
                    t.disableEvents = false;
                    project.Transactions.disableEvents = true;
                    project.Transactions.RecalculateAll();
                    project.Transactions.disableEvents = false;
                    project.Refresh();
                    project.RebuildTransactionTimeLinksFromTimeItemLinks();
                    Extension.FixGanttLinks(project.gantt);
                    isResized = false;
                    // The Gantt rebuild is left to MyTimer_Tick instead of running inside this
                    // grid event.
                    mustReInit = true;
                    strOriginDuration = "";
                }
                catch (System.Exception ex)
                {
                    Logger.Error("Project.Gantt", ex);
                    BriveroState.MessageDisplay.ErrorMessage(ex.Message);
                }
                finally
                {
                    t.disableEvents = false;
                    project.Transactions.disableEvents = false;
                }
            }
        }

        /// <summary>
        /// Returns currentSelectedObjectItem, which may be a control, a tab page or a list of the
        /// two sensitivity graph controls.
        /// </summary>
        public object CurrentSelectedObject
        {
            get { return currentSelectedObjectItem; }
        }

        /// <summary>
        /// Cuts the ties between this view and its project. The project's tree node, Gantt and
        /// entry in the master project's list are removed, and the child views are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Mono disposes a closed MDI child once while closing it and once after; the second
            // time there is nothing left to release.
            if (disposing && !IsDisposed)
            {
                project.CalculateEvent -= new EventHandler(Project_CalculateEvent);
                project.DateEvent -= new EventHandler(Project_DateEvent);
                project.TextualEvent -= new EventHandler(Project_TextualEvent);
                // The reports lose their project before they are disposed further down.
                financialPerformance.Project = null;
                dcf.Project = null;
                keyResults.Project = null;
                // Remove Reference To My Parent
                project.treeNode.Tag = null;
                // The node's tag is cleared before the node leaves its tree.
                project.treeNode.Remove();
                project.gantt.Dispose();
                project.gantt = null;
                // After this the master project no longer lists the project.
                project.MasterProject.projects.Remove(project);
                this.project = null;
                financialPerformance.Dispose();
                financialPerformance = null;
                dcf.Dispose();
                dcf = null;
                keyResults.Dispose();
                keyResults = null;
                viewTransactionEntry1.Dispose();
                viewTransactionEntry1 = null;
                viewProjectEntry1.Dispose();
                viewProjectEntry1 = null;
                viewTransactionEntry2.Dispose();
                viewTransactionEntry2 = null;
                splitContainer1.Dispose();
                splitContainer2.Dispose();

                currentSelectedObjectItem = null;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates four buttons on ganttToolbar: Zoom In (Ctrl+Z), Zoom Out (Ctrl+X), and the Link
        /// Task and Remove Link toggles. Each button is registered with ultraToolbarsManager1
        /// before an instance of it is put on the toolbar.
        /// </summary>
        private void InitiateToolBar()
        {
            UltraToolbar ut = ultraToolbarsManager1.Toolbars["ganttToolbar"];

            //***Zoom in
            ButtonTool bt5 = new ButtonTool("ZoomIn");
            bt5.SharedProps.Caption = "&Zoom In";
            bt5.SharedProps.Shortcut = Shortcut.CtrlZ;
            // Image numbers index imageList1, which InitializeComponent sets as the manager's
            // small image list.
            bt5.SharedProps.AppearancesSmall.Appearance.Image = 6;
            bt5.ToolClick += new ToolClickEventHandler(Bt5_ToolClick);
            ultraToolbarsManager1.Tools.Add(bt5);

            //***Zoom out
            ButtonTool bt6 = new ButtonTool("ZoomOut");
            bt6.SharedProps.Caption = "&Zoom Out";
            bt6.SharedProps.Shortcut = Shortcut.CtrlX;
            bt6.SharedProps.AppearancesSmall.Appearance.Image = 7;
            bt6.ToolClick += new ToolClickEventHandler(Bt6_ToolClick);
            ultraToolbarsManager1.Tools.Add(bt6);

            //***Create link
            StateButtonTool bt7 = new StateButtonTool("LinkTasks");
            bt7.SharedProps.Caption = "&Link Task";
            bt7.MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayToolImage;
            bt7.SharedProps.AppearancesSmall.Appearance.Image = 2;
            bt7.ToolClick += new ToolClickEventHandler(Bt7_ToolClick);
            ultraToolbarsManager1.Tools.Add(bt7);

            //***Remove link
            StateButtonTool bt8 = new StateButtonTool("RemoveLink");
            bt8.SharedProps.Caption = "&Remove Link";
            bt8.SharedProps.AppearancesSmall.Appearance.Image = 3;
            bt8.ToolClick += new ToolClickEventHandler(Bt8_ToolClick);
            ultraToolbarsManager1.Tools.Add(bt8);

            // The toolbar order is Link Task, Remove Link, Zoom In, Zoom Out. The zoom pair starts
            // a new group.
            ut.Tools.Add(ultraToolbarsManager1.Tools["LinkTasks"]);
            ut.Tools.Add(ultraToolbarsManager1.Tools["RemoveLink"]);
            ut.Tools.Add(ultraToolbarsManager1.Tools["ZoomIn"]);
            ut.Tools.Add(ultraToolbarsManager1.Tools["ZoomOut"]);
            ut.Tools["ZoomIn"].InstanceProps.IsFirstInGroup = true;
        }

        /// <summary>
        /// Full refresh of every view, called from Project_RefreshDisplayEvent. The GST refund
        /// lists are emptied, the transaction panels and reports are refreshed, the worksheet is
        /// laid out again with layout suspended, the chart is set up and fed, and the Gantt is
        /// rebuilt.
        /// </summary>
        internal void InitiateDisplay()
        {
            try
            {
                project.ListGSTRefundMonthly.Clear();
                project.ListGSTRefundQuarterly.Clear();
                project.ListGSTRefundUserdefined.Clear();
                project.ListGSTRefundYearly.Clear();
                viewTransactionEntry1.RefreshDetails();
                viewTransactionEntry2.RefreshDetails();
                // Layout stays suspended until all of the worksheet setup below is done.
                workSheetEntry.SuspendLayout();
                financialPerformance.RefreshData();
                dcf.RefreshData();
                dcfCopy.RefreshData();
                financeReport.RefreshData();
                keyResults.InitiateLayout();
                workSheetEntry.InitiateLayout();
                workSheetEntry.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
                dcf.RefreshDCFColumns();
                dcfCopy.RefreshDCFColumns();
                keyResults.RefreshData();
                workSheetEntry.InitaliseDetails();
                workSheetEntry.ResumeLayout();
                // The title and chart area are added only while the chart has none, so repeated
                // calls add them once.
                if (graphs.ChartAreas.Count == 0)
                {
                    MireNix.Model.Charting.ChartTitle(graphs, "After Finance Net Cash Flow", 12);
                    graphs.ChartAreas.Add(MireNix.Model.Charting.SetChartArea("AfterFinancing"));
                }
                project.timePeriods.RefreshGraphData(graphs);
                InitializeGantt();
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// A lighter refresh that updates only the chart data and the Gantt.
        /// </summary>
        internal void RefressData()
        {
            try
            {
                project.timePeriods.RefreshGraphData(graphs);
                InitializeGantt();
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        internal void RecreateReportStyles()
        {
            project.RecreateReportStyles();
        }

        /// <summary>
        /// Steps the zoom factor up or down by scaleFactorIncrementor, clamps it to the range 0.25
        /// to 8, then stores and returns it. Example: at 8.0, zooming in gives 8.25, which is
        /// clamped to 8.0. At 0.25, zooming out gives 0, which is raised to 0.25.
        /// </summary>
        internal float NextScaleFactor(bool zoomIn)
        {
            float result = 0F;
            if (zoomIn)
            {
                result = scaleFactor + scaleFactorIncrementor;
            }
            else
            {
                result = scaleFactor - scaleFactorIncrementor;
            }
            if (result < 0.25F)
            {
                result = 0.25F;
            }
            if (result > 8.0F)
            {
                result = 8.0F;
            }
            scaleFactor = result;
            return result;
        }

        /// <summary>
        /// Builds the layout. The main tab control holds Project Entry, Transaction Entry, Gantt,
        /// Graph, Cash Flow, Sensitivities, Financial Statement and a hidden Reports tab. A results
        /// explorer bar is docked on the right and a Cash Flow pane at the bottom, both unpinned.
        /// Tab positions matter elsewhere: Cash Flow is index 4, which the calculate and text
        /// handlers check, and Transaction Entry is index 1, which is selected when a transaction
        /// is added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewProject));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab9 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab10 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("975dcd01-a705-4f65-813c-46e3e0de0cdd"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("b5691081-fab3-49b3-b831-71d289a011ee"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("975dcd01-a705-4f65-813c-46e3e0de0cdd"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("c4d2b55b-36f2-4f53-910b-bb1ece8b47ed"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0a5cb1ab-d0b9-4fb3-b7de-d40a860a0903"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("c4d2b55b-36f2-4f53-910b-bb1ece8b47ed"), -1);
            Infragistics.Win.UltraWinToolbars.UltraToolbar ganttToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("ganttToolbar");
            this.ultraTabPageSensitivityTable = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.controlSensitivityTable1 = new MireNix.Controls.Sensitivity.ControlSensitivityTable();
            this.ultraTabPageSensitivityGraphs = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.controlSensitivityGraphs2 = new MireNix.Controls.Sensitivity.ControlSensitivityGraphs();
            this.splitter5 = new System.Windows.Forms.Splitter();
            this.controlSensitivityGraphs1 = new MireNix.Controls.Sensitivity.ControlSensitivityGraphs();
            this.ultraExplorerBarContainerControl5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.ultraTabPageProjectEntry = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.viewProjectEntry1 = new MireNix.Controls.ViewProjectEntry();
            this.tabPageDataInput = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelTransactionGrid = new System.Windows.Forms.Panel();
            this.splitter6 = new System.Windows.Forms.Splitter();
            this.panelTransactionEntry = new System.Windows.Forms.Panel();
            this.viewTransactionEntry1 = new MireNix.Controls.ViewTransactionEntry();
            this.tabPageGantt = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gantt1 = new PlexityHide.GTP.Gantt(this.components);
            this.tabPageGraphs = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabPageDCFFinanceReport = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panelDCF = new System.Windows.Forms.Panel();
            this.panelFinance = new System.Windows.Forms.Panel();
            this.viewTransactionEntry2 = new MireNix.Controls.ViewTransactionEntry();
            this.ultraTabPageSensitivities = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage4 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tabPageFinancialStatement = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageReports = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.controlPrintReports1 = new MireNix.Controls.ControlPrintReports();
            this.projectExplorerBar = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.panelCostings = new System.Windows.Forms.Panel();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._ViewProjectUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._ViewProjectUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._ViewProjectUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._ViewProjectUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._ViewProjectAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this._ViewProject_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ViewProject_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ViewProject_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._ViewProject_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.controlSensitivityTable2 = new MireNix.Controls.Sensitivity.ControlSensitivityTable();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.ultraTabPageSensitivityTable.SuspendLayout();
            this.ultraTabPageSensitivityGraphs.SuspendLayout();
            this.ultraTabPageProjectEntry.SuspendLayout();
            this.tabPageDataInput.SuspendLayout();
            this.panelTransactionEntry.SuspendLayout();
            this.tabPageGantt.SuspendLayout();
            this.tabPageDCFFinanceReport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.ultraTabPageSensitivities.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl4)).BeginInit();
            this.ultraTabControl4.SuspendLayout();
            this.ultraTabPageReports.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.projectExplorerBar)).BeginInit();
            this.projectExplorerBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            this._ViewProjectAutoHideControl.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageSensitivityTable
            // 
            this.ultraTabPageSensitivityTable.Controls.Add(this.controlSensitivityTable1);
            this.ultraTabPageSensitivityTable.Location = new System.Drawing.Point(2, 21);
            this.ultraTabPageSensitivityTable.Name = "ultraTabPageSensitivityTable";
            this.ultraTabPageSensitivityTable.Size = new System.Drawing.Size(1051, 596);
            // 
            // controlSensitivityTable1
            // 
            this.controlSensitivityTable1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlSensitivityTable1.Location = new System.Drawing.Point(0, 0);
            this.controlSensitivityTable1.Name = "controlSensitivityTable1";
            this.controlSensitivityTable1.Size = new System.Drawing.Size(1051, 596);
            this.controlSensitivityTable1.TabIndex = 0;
            // 
            // ultraTabPageSensitivityGraphs
            // 
            this.ultraTabPageSensitivityGraphs.Controls.Add(this.controlSensitivityGraphs2);
            this.ultraTabPageSensitivityGraphs.Controls.Add(this.splitter5);
            this.ultraTabPageSensitivityGraphs.Controls.Add(this.controlSensitivityGraphs1);
            this.ultraTabPageSensitivityGraphs.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageSensitivityGraphs.Name = "ultraTabPageSensitivityGraphs";
            this.ultraTabPageSensitivityGraphs.Size = new System.Drawing.Size(1051, 596);
            // 
            // controlSensitivityGraphs2
            // 
            this.controlSensitivityGraphs2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlSensitivityGraphs2.Location = new System.Drawing.Point(0, 292);
            this.controlSensitivityGraphs2.Name = "controlSensitivityGraphs2";
            this.controlSensitivityGraphs2.Size = new System.Drawing.Size(1051, 304);
            this.controlSensitivityGraphs2.TabIndex = 2;
            // 
            // splitter5
            // 
            this.splitter5.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter5.Location = new System.Drawing.Point(0, 288);
            this.splitter5.Name = "splitter5";
            this.splitter5.Size = new System.Drawing.Size(1051, 4);
            this.splitter5.TabIndex = 1;
            this.splitter5.TabStop = false;
            // 
            // controlSensitivityGraphs1
            // 
            this.controlSensitivityGraphs1.Dock = System.Windows.Forms.DockStyle.Top;
            this.controlSensitivityGraphs1.Location = new System.Drawing.Point(0, 0);
            this.controlSensitivityGraphs1.Name = "controlSensitivityGraphs1";
            this.controlSensitivityGraphs1.Size = new System.Drawing.Size(1051, 288);
            this.controlSensitivityGraphs1.TabIndex = 0;
            // 
            // ultraExplorerBarContainerControl5
            // 
            this.ultraExplorerBarContainerControl5.Location = new System.Drawing.Point(3, 30);
            this.ultraExplorerBarContainerControl5.Name = "ultraExplorerBarContainerControl5";
            this.ultraExplorerBarContainerControl5.Size = new System.Drawing.Size(297, 587);
            this.ultraExplorerBarContainerControl5.TabIndex = 1;
            // 
            // ultraTabPageProjectEntry
            // 
            this.ultraTabPageProjectEntry.Controls.Add(this.viewProjectEntry1);
            this.ultraTabPageProjectEntry.Location = new System.Drawing.Point(2, 21);
            this.ultraTabPageProjectEntry.Name = "ultraTabPageProjectEntry";
            this.ultraTabPageProjectEntry.Size = new System.Drawing.Size(1055, 619);
            // 
            // viewProjectEntry1
            // 
            this.viewProjectEntry1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.viewProjectEntry1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewProjectEntry1.Location = new System.Drawing.Point(0, 0);
            this.viewProjectEntry1.Name = "viewProjectEntry1";
            this.viewProjectEntry1.Size = new System.Drawing.Size(1055, 619);
            this.viewProjectEntry1.TabIndex = 0;
            this.viewProjectEntry1.Load += new System.EventHandler(this.ViewProjectEntry1_Load);
            // 
            // tabPageDataInput
            // 
            this.tabPageDataInput.Controls.Add(this.panelTransactionGrid);
            this.tabPageDataInput.Controls.Add(this.splitter6);
            this.tabPageDataInput.Controls.Add(this.panelTransactionEntry);
            this.tabPageDataInput.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageDataInput.Name = "tabPageDataInput";
            this.tabPageDataInput.Size = new System.Drawing.Size(1055, 619);
            // 
            // panelTransactionGrid
            // 
            this.panelTransactionGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTransactionGrid.Location = new System.Drawing.Point(0, 0);
            this.panelTransactionGrid.Name = "panelTransactionGrid";
            this.panelTransactionGrid.Size = new System.Drawing.Size(586, 619);
            this.panelTransactionGrid.TabIndex = 2;
            // 
            // splitter6
            // 
            this.splitter6.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter6.Location = new System.Drawing.Point(586, 0);
            this.splitter6.Name = "splitter6";
            this.splitter6.Size = new System.Drawing.Size(5, 619);
            this.splitter6.TabIndex = 1;
            this.splitter6.TabStop = false;
            // 
            // panelTransactionEntry
            // 
            this.panelTransactionEntry.Controls.Add(this.viewTransactionEntry1);
            this.panelTransactionEntry.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelTransactionEntry.Location = new System.Drawing.Point(591, 0);
            this.panelTransactionEntry.Name = "panelTransactionEntry";
            this.panelTransactionEntry.Size = new System.Drawing.Size(464, 619);
            this.panelTransactionEntry.TabIndex = 0;
            // 
            // viewTransactionEntry1
            // 
            this.viewTransactionEntry1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewTransactionEntry1.Location = new System.Drawing.Point(0, 0);
            this.viewTransactionEntry1.Name = "viewTransactionEntry1";
            this.viewTransactionEntry1.ProjectItem = null;
            this.viewTransactionEntry1.Size = new System.Drawing.Size(464, 619);
            this.viewTransactionEntry1.TabIndex = 1;
            this.viewTransactionEntry1.TransactionItem = null;
            // 
            // tabPageGantt
            // 
            this.tabPageGantt.Controls.Add(this.gantt1);
            this.tabPageGantt.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageGantt.Name = "tabPageGantt";
            this.tabPageGantt.Size = new System.Drawing.Size(1055, 619);
            // 
            // gantt1
            // 
            this.gantt1.AutoScrollGridEnable = true;
            this.gantt1.AutoScrollTimeEnable = true;
            this.gantt1.BackColor = System.Drawing.Color.White;
            this.gantt1.CollisionDetectionSyncron = false;
            this.gantt1.ContextMenuStripTimeItemArea = null;
            this.gantt1.DateScalerHeight = 26;
            this.gantt1.DateScalerProperties.ContextMenuStrip = null;
            this.gantt1.DateScalerProperties.FishEyeColor = System.Drawing.Color.AliceBlue;
            this.gantt1.DateScalerProperties.FishEyeenabled = false;
            this.gantt1.DateScalerProperties.FishEyeMagnification = PlexityHide.GTP.FishEyeMagnification.Max;
            this.gantt1.DateScalerProperties.LowerBound = new System.DateTime(1000, 1, 1, 0, 0, 0, 0);
            this.gantt1.DateScalerProperties.MarkerTextColor = System.Drawing.Color.Black;
            this.gantt1.DateScalerProperties.ResizeType = PlexityHide.GTP.ResizingType.Conservative;
            this.gantt1.DateScalerProperties.ScaleMarkerColor = System.Drawing.Color.Black;
            this.gantt1.DateScalerProperties.ShowWeekNumbers = false;
            this.gantt1.DateScalerProperties.SpanTextColor = System.Drawing.Color.SlateGray;
            this.gantt1.DateScalerProperties.StartOfWeek = System.DayOfWeek.Sunday;
            this.gantt1.DateScalerProperties.StartTime = new System.DateTime(2003, 8, 5, 4, 40, 33, 773);
            this.gantt1.DateScalerProperties.StopTime = new System.DateTime(2003, 9, 5, 7, 13, 44, 862);
            this.gantt1.DateScalerProperties.UpperBound = new System.DateTime(8000, 1, 1, 0, 0, 0, 0);
            this.gantt1.DateScalerProperties.UseDayNumbersNotWeeks = true;
            this.gantt1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gantt1.DrawPyjamas = true;
            this.gantt1.FocusedTimeItem = null;
            this.gantt1.GridProperties.AutoCreateColumnsFromDataset = false;
            this.gantt1.GridProperties.BackColor = System.Drawing.Color.White;
            this.gantt1.GridProperties.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gantt1.GridProperties.BottomColor = System.Drawing.Color.White;
            this.gantt1.GridProperties.ContextMenuStrip = null;
            this.gantt1.GridProperties.DrawPyjamas = true;
            this.gantt1.GridProperties.HasHeader = true;
            this.gantt1.GridProperties.ImageList = null;
            this.gantt1.GridProperties.PyjamasColor = System.Drawing.SystemColors.ControlLight;
            this.gantt1.GridProperties.PyjamasGradientColor = System.Drawing.SystemColors.ControlLightLight;
            this.gantt1.GridProperties.RootNodes_DataMember = null;
            this.gantt1.GridProperties.RootNodes_DataSource = null;
            this.gantt1.GridWidth = 300;
            this.gantt1.ImageList = null;
            this.gantt1.Location = new System.Drawing.Point(0, 0);
            this.gantt1.Name = "gantt1";
            this.gantt1.PyjamasColor = System.Drawing.SystemColors.ControlLightLight;
            this.gantt1.PyjamasGradientColor = System.Drawing.SystemColors.ControlLight;
            this.gantt1.ScheduleMode = false;
            this.gantt1.Size = new System.Drawing.Size(1055, 619);
            this.gantt1.TabIndex = 10;
            this.gantt1.Text = "gantt1";
            this.gantt1.TimeMoveMarkerDate = true;
            this.gantt1.TimeMoveMarkerRow = true;
            this.gantt1.TodayLine = true;
            this.gantt1.TodayLineColor = System.Drawing.Color.Black;
            this.gantt1.TurnOffAllCollisionDetect = false;
            this.gantt1.VerticalDayStripes = false;
            this.gantt1.VerticalDayStripes_Days = new bool[] {
        true,
        false,
        false,
        false,
        false,
        false,
        true};
            this.gantt1.VerticalDayStripesColor = System.Drawing.Color.LightGray;
            this.gantt1.VerticalDayStripesHighestResolution = PlexityHide.GTP.NonLinearTime.TimeResolution.Week;
            this.gantt1.VerticalDayStripesLowestResolution = PlexityHide.GTP.NonLinearTime.TimeResolution.Week;
            this.gantt1.VerticalLines = true;
            this.gantt1.VerticalLinesColor = System.Drawing.Color.Black;
            // 
            // tabPageGraphs
            // 
            this.tabPageGraphs.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageGraphs.Name = "tabPageGraphs";
            this.tabPageGraphs.Size = new System.Drawing.Size(1055, 619);
            // 
            // tabPageDCFFinanceReport
            // 
            this.tabPageDCFFinanceReport.Controls.Add(this.splitContainer1);
            this.tabPageDCFFinanceReport.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageDCFFinanceReport.Name = "tabPageDCFFinanceReport";
            this.tabPageDCFFinanceReport.Size = new System.Drawing.Size(1055, 619);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.viewTransactionEntry2);
            this.splitContainer1.Size = new System.Drawing.Size(1055, 619);
            this.splitContainer1.SplitterDistance = 680;
            this.splitContainer1.TabIndex = 6;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.panelDCF);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.panelFinance);
            this.splitContainer2.Size = new System.Drawing.Size(680, 619);
            this.splitContainer2.SplitterDistance = 392;
            this.splitContainer2.TabIndex = 0;
            // 
            // panelDCF
            // 
            this.panelDCF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDCF.Location = new System.Drawing.Point(0, 0);
            this.panelDCF.Name = "panelDCF";
            this.panelDCF.Size = new System.Drawing.Size(680, 392);
            this.panelDCF.TabIndex = 5;
            // 
            // panelFinance
            // 
            this.panelFinance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFinance.Location = new System.Drawing.Point(0, 0);
            this.panelFinance.Name = "panelFinance";
            this.panelFinance.Size = new System.Drawing.Size(680, 223);
            this.panelFinance.TabIndex = 2;
            // 
            // viewTransactionEntry2
            // 
            this.viewTransactionEntry2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewTransactionEntry2.Location = new System.Drawing.Point(0, 0);
            this.viewTransactionEntry2.Name = "viewTransactionEntry2";
            this.viewTransactionEntry2.ProjectItem = null;
            this.viewTransactionEntry2.Size = new System.Drawing.Size(371, 619);
            this.viewTransactionEntry2.TabIndex = 0;
            this.viewTransactionEntry2.TransactionItem = null;
            // 
            // ultraTabPageSensitivities
            // 
            this.ultraTabPageSensitivities.Controls.Add(this.ultraTabControl4);
            this.ultraTabPageSensitivities.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageSensitivities.Name = "ultraTabPageSensitivities";
            this.ultraTabPageSensitivities.Size = new System.Drawing.Size(1055, 619);
            // 
            // ultraTabControl4
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColorDisabled = System.Drawing.Color.White;
            this.ultraTabControl4.ActiveTabAppearance = appearance1;
            appearance2.BackColor = System.Drawing.Color.White;
            appearance2.BackColor2 = System.Drawing.Color.Lavender;
            appearance2.BackColorDisabled = System.Drawing.Color.White;
            appearance2.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance2.BorderColor = System.Drawing.Color.Silver;
            this.ultraTabControl4.Appearance = appearance2;
            this.ultraTabControl4.Controls.Add(this.ultraTabSharedControlsPage4);
            this.ultraTabControl4.Controls.Add(this.ultraTabPageSensitivityGraphs);
            this.ultraTabControl4.Controls.Add(this.ultraTabPageSensitivityTable);
            this.ultraTabControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl4.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl4.Name = "ultraTabControl4";
            appearance3.BackColor2 = System.Drawing.Color.White;
            this.ultraTabControl4.SelectedTabAppearance = appearance3;
            this.ultraTabControl4.SharedControlsPage = this.ultraTabSharedControlsPage4;
            this.ultraTabControl4.Size = new System.Drawing.Size(1055, 619);
            this.ultraTabControl4.TabIndex = 1;
            this.ultraTabControl4.TabLayoutStyle = Infragistics.Win.UltraWinTabs.TabLayoutStyle.MultiRowSizeToFit;
            ultraTab1.TabPage = this.ultraTabPageSensitivityTable;
            ultraTab1.Text = "Sensitivity Table";
            ultraTab2.TabPage = this.ultraTabPageSensitivityGraphs;
            ultraTab2.Text = "Sensitivity Graphs";
            this.ultraTabControl4.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            this.ultraTabControl4.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2007;
            // 
            // ultraTabSharedControlsPage4
            // 
            this.ultraTabSharedControlsPage4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage4.Name = "ultraTabSharedControlsPage4";
            this.ultraTabSharedControlsPage4.Size = new System.Drawing.Size(1051, 596);
            // 
            // tabPageFinancialStatement
            // 
            this.tabPageFinancialStatement.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageFinancialStatement.Name = "tabPageFinancialStatement";
            this.tabPageFinancialStatement.Size = new System.Drawing.Size(1055, 619);
            // 
            // ultraTabPageReports
            // 
            this.ultraTabPageReports.Controls.Add(this.controlPrintReports1);
            this.ultraTabPageReports.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageReports.Name = "ultraTabPageReports";
            this.ultraTabPageReports.Size = new System.Drawing.Size(1055, 619);
            // 
            // controlPrintReports1
            // 
            this.controlPrintReports1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlPrintReports1.Location = new System.Drawing.Point(0, 0);
            this.controlPrintReports1.Name = "controlPrintReports1";
            this.controlPrintReports1.Size = new System.Drawing.Size(1055, 619);
            this.controlPrintReports1.TabIndex = 0;
            // 
            // projectExplorerBar
            // 
            appearance4.FontData.SizeInPoints = 10F;
            this.projectExplorerBar.Appearance = appearance4;
            this.projectExplorerBar.ColumnSpacing = 10;
            this.projectExplorerBar.Controls.Add(this.ultraExplorerBarContainerControl5);
            ultraExplorerBarGroup1.Container = this.ultraExplorerBarContainerControl5;
            appearance5.FontData.SizeInPoints = 10F;
            ultraExplorerBarGroup1.Settings.AppearancesSmall.HeaderAppearance = appearance5;
            ultraExplorerBarGroup1.Settings.ContainerHeight = 122;
            ultraExplorerBarGroup1.Text = "Results";
            this.projectExplorerBar.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1});
            this.projectExplorerBar.GroupSettings.ContainerHeight = 400;
            this.projectExplorerBar.GroupSettings.ItemAreaInnerMargins.Bottom = 2;
            this.projectExplorerBar.GroupSettings.ItemAreaInnerMargins.Left = 0;
            this.projectExplorerBar.GroupSettings.ItemAreaInnerMargins.Right = 0;
            this.projectExplorerBar.GroupSettings.ItemAreaInnerMargins.Top = 2;
            this.projectExplorerBar.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.SoftBorder2000;
            this.projectExplorerBar.GroupSpacing = 5;
            this.projectExplorerBar.Location = new System.Drawing.Point(0, 18);
            this.projectExplorerBar.Margins.Bottom = 2;
            this.projectExplorerBar.Margins.Left = 2;
            this.projectExplorerBar.Margins.Right = 2;
            this.projectExplorerBar.Margins.Top = 2;
            this.projectExplorerBar.Name = "projectExplorerBar";
            this.projectExplorerBar.Size = new System.Drawing.Size(303, 624);
            this.projectExplorerBar.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.Listbar;
            this.projectExplorerBar.TabIndex = 15;
            this.projectExplorerBar.ViewStyle = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarViewStyle.XP;
            // 
            // panelCostings
            // 
            this.panelCostings.BackColor = System.Drawing.Color.Honeydew;
            this.panelCostings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCostings.Location = new System.Drawing.Point(0, 18);
            this.panelCostings.Name = "panelCostings";
            this.panelCostings.Size = new System.Drawing.Size(1059, 263);
            this.panelCostings.TabIndex = 0;
            // 
            // ultraTabControl1
            // 
            appearance6.BackColor = System.Drawing.Color.White;
            appearance6.BackColorDisabled = System.Drawing.Color.White;
            this.ultraTabControl1.ActiveTabAppearance = appearance6;
            appearance7.BackColor = System.Drawing.Color.White;
            appearance7.BackColor2 = System.Drawing.Color.Lavender;
            appearance7.BackColorDisabled = System.Drawing.Color.White;
            appearance7.BorderAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            appearance7.BorderColor = System.Drawing.Color.Silver;
            this.ultraTabControl1.Appearance = appearance7;
            this.ultraTabControl1.BackColorInternal = System.Drawing.Color.LightSteelBlue;
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage2);
            this.ultraTabControl1.Controls.Add(this.tabPageDataInput);
            this.ultraTabControl1.Controls.Add(this.tabPageGantt);
            this.ultraTabControl1.Controls.Add(this.tabPageFinancialStatement);
            this.ultraTabControl1.Controls.Add(this.tabPageGraphs);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageProjectEntry);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageSensitivities);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageReports);
            this.ultraTabControl1.Controls.Add(this.tabPageDCFFinanceReport);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 23);
            this.ultraTabControl1.Name = "ultraTabControl1";
            appearance8.BackColor2 = System.Drawing.Color.White;
            this.ultraTabControl1.SelectedTabAppearance = appearance8;
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.ultraTabControl1.Size = new System.Drawing.Size(1059, 642);
            this.ultraTabControl1.TabIndex = 0;
            this.ultraTabControl1.TabLayoutStyle = Infragistics.Win.UltraWinTabs.TabLayoutStyle.MultiRowSizeToFit;
            ultraTab3.TabPage = this.ultraTabPageProjectEntry;
            ultraTab3.Text = "Project Entry";
            ultraTab4.TabPage = this.tabPageDataInput;
            ultraTab4.Text = "Transaction Entry";
            ultraTab5.TabPage = this.tabPageGantt;
            ultraTab5.Text = "Gantt";
            ultraTab6.TabPage = this.tabPageGraphs;
            ultraTab6.Text = "Graph";
            ultraTab7.TabPage = this.tabPageDCFFinanceReport;
            ultraTab7.Text = "Cash Flow";
            ultraTab8.TabPage = this.ultraTabPageSensitivities;
            ultraTab8.Text = "Sensitivities";
            ultraTab9.TabPage = this.tabPageFinancialStatement;
            ultraTab9.Text = "Financial Statement";
            ultraTab10.TabPage = this.ultraTabPageReports;
            ultraTab10.Text = "Reports";
            ultraTab10.Visible = false;
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6,
            ultraTab7,
            ultraTab8,
            ultraTab9,
            ultraTab10});
            this.ultraTabControl1.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2007;
            this.ultraTabControl1.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.UltraTabControl1_SelectedTabChanged);
            this.ultraTabControl1.Click += new System.EventHandler(this.UltraTabControl1_Click);
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(1055, 619);
            // 
            // ultraDockManager1
            // 
            dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockAreaPane1.DockedBefore = new System.Guid("c4d2b55b-36f2-4f53-910b-bb1ece8b47ed");
            dockableControlPane1.Control = this.projectExplorerBar;
            dockableControlPane1.FlyoutSize = new System.Drawing.Size(303, -1);
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(952, 16, 152, 544);
            dockableControlPane1.Pinned = false;
            dockableControlPane1.Size = new System.Drawing.Size(305, 801);
            dockableControlPane1.Text = "Project Results";
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(305, 801);
            dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
            dockableControlPane2.Control = this.panelCostings;
            dockableControlPane2.FlyoutSize = new System.Drawing.Size(-1, 281);
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(0, 591, 1072, 208);
            dockableControlPane2.Pinned = false;
            dockableControlPane2.Size = new System.Drawing.Size(1355, 213);
            dockableControlPane2.Text = "Cash Flow";
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockAreaPane2.Size = new System.Drawing.Size(1355, 213);
            this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2});
            this.ultraDockManager1.HostControl = this;
            this.ultraDockManager1.ShowCloseButton = false;
            // 
            // _ViewProjectUnpinnedTabAreaLeft
            // 
            this._ViewProjectUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._ViewProjectUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._ViewProjectUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 23);
            this._ViewProjectUnpinnedTabAreaLeft.Name = "_ViewProjectUnpinnedTabAreaLeft";
            this._ViewProjectUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this._ViewProjectUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 663);
            this._ViewProjectUnpinnedTabAreaLeft.TabIndex = 0;
            // 
            // _ViewProjectUnpinnedTabAreaRight
            // 
            this._ViewProjectUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._ViewProjectUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._ViewProjectUnpinnedTabAreaRight.Location = new System.Drawing.Point(1059, 23);
            this._ViewProjectUnpinnedTabAreaRight.Name = "_ViewProjectUnpinnedTabAreaRight";
            this._ViewProjectUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this._ViewProjectUnpinnedTabAreaRight.Size = new System.Drawing.Size(21, 663);
            this._ViewProjectUnpinnedTabAreaRight.TabIndex = 1;
            // 
            // _ViewProjectUnpinnedTabAreaTop
            // 
            this._ViewProjectUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._ViewProjectUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._ViewProjectUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 23);
            this._ViewProjectUnpinnedTabAreaTop.Name = "_ViewProjectUnpinnedTabAreaTop";
            this._ViewProjectUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this._ViewProjectUnpinnedTabAreaTop.Size = new System.Drawing.Size(1059, 0);
            this._ViewProjectUnpinnedTabAreaTop.TabIndex = 2;
            // 
            // _ViewProjectUnpinnedTabAreaBottom
            // 
            this._ViewProjectUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._ViewProjectUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._ViewProjectUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 665);
            this._ViewProjectUnpinnedTabAreaBottom.Name = "_ViewProjectUnpinnedTabAreaBottom";
            this._ViewProjectUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this._ViewProjectUnpinnedTabAreaBottom.Size = new System.Drawing.Size(1059, 21);
            this._ViewProjectUnpinnedTabAreaBottom.TabIndex = 3;
            // 
            // _ViewProjectAutoHideControl
            // 
            this._ViewProjectAutoHideControl.Controls.Add(this.dockableWindow1);
            this._ViewProjectAutoHideControl.Controls.Add(this.dockableWindow2);
            this._ViewProjectAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._ViewProjectAutoHideControl.Location = new System.Drawing.Point(1041, 23);
            this._ViewProjectAutoHideControl.Name = "_ViewProjectAutoHideControl";
            this._ViewProjectAutoHideControl.Owner = this.ultraDockManager1;
            this._ViewProjectAutoHideControl.Size = new System.Drawing.Size(18, 642);
            this._ViewProjectAutoHideControl.TabIndex = 4;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.projectExplorerBar);
            this.dockableWindow1.Location = new System.Drawing.Point(5, 0);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager1;
            this.dockableWindow1.Size = new System.Drawing.Size(303, 642);
            this.dockableWindow1.TabIndex = 35;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.panelCostings);
            this.dockableWindow2.Location = new System.Drawing.Point(5, 0);
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.ultraDockManager1;
            this.dockableWindow2.Size = new System.Drawing.Size(1059, 281);
            this.dockableWindow2.TabIndex = 36;
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            this.ultraToolbarsManager1.ImageListSmall = this.imageList1;
            this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
            ganttToolbar.DockedColumn = 0;
            ganttToolbar.DockedRow = 0;
            ganttToolbar.Text = "Gantt";
            this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ganttToolbar});
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "");
            this.imageList1.Images.SetKeyName(6, "");
            this.imageList1.Images.SetKeyName(7, "");
            this.imageList1.Images.SetKeyName(8, "");
            this.imageList1.Images.SetKeyName(9, "");
            this.imageList1.Images.SetKeyName(10, "");
            this.imageList1.Images.SetKeyName(11, "");
            // 
            // _ViewProject_Toolbars_Dock_Area_Left
            // 
            this._ViewProject_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ViewProject_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._ViewProject_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._ViewProject_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ViewProject_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._ViewProject_Toolbars_Dock_Area_Left.Name = "_ViewProject_Toolbars_Dock_Area_Left";
            this._ViewProject_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 663);
            this._ViewProject_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _ViewProject_Toolbars_Dock_Area_Right
            // 
            this._ViewProject_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ViewProject_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._ViewProject_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._ViewProject_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ViewProject_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1080, 23);
            this._ViewProject_Toolbars_Dock_Area_Right.Name = "_ViewProject_Toolbars_Dock_Area_Right";
            this._ViewProject_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 663);
            this._ViewProject_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _ViewProject_Toolbars_Dock_Area_Top
            // 
            this._ViewProject_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ViewProject_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._ViewProject_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._ViewProject_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ViewProject_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._ViewProject_Toolbars_Dock_Area_Top.Name = "_ViewProject_Toolbars_Dock_Area_Top";
            this._ViewProject_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1080, 23);
            this._ViewProject_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _ViewProject_Toolbars_Dock_Area_Bottom
            // 
            this._ViewProject_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._ViewProject_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._ViewProject_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._ViewProject_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._ViewProject_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 686);
            this._ViewProject_Toolbars_Dock_Area_Bottom.Name = "_ViewProject_Toolbars_Dock_Area_Bottom";
            this._ViewProject_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1080, 0);
            this._ViewProject_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.controlSensitivityTable2);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(536, 520);
            // 
            // controlSensitivityTable2
            // 
            this.controlSensitivityTable2.Location = new System.Drawing.Point(16, 48);
            this.controlSensitivityTable2.Name = "controlSensitivityTable2";
            this.controlSensitivityTable2.Size = new System.Drawing.Size(488, 472);
            this.controlSensitivityTable2.TabIndex = 0;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Right;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.windowDockingArea1.Location = new System.Drawing.Point(1066, 24);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager1;
            this.windowDockingArea1.Size = new System.Drawing.Size(310, 801);
            this.windowDockingArea1.TabIndex = 29;
            // 
            // windowDockingArea2
            // 
            this.windowDockingArea2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.windowDockingArea2.Location = new System.Drawing.Point(0, 628);
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.ultraDockManager1;
            this.windowDockingArea2.Size = new System.Drawing.Size(1355, 218);
            this.windowDockingArea2.TabIndex = 30;
            // 
            // ViewProject
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1080, 686);
            this.ControlBox = false;
            this.Controls.Add(this._ViewProjectAutoHideControl);
            this.Controls.Add(this.ultraTabControl1);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this._ViewProjectUnpinnedTabAreaTop);
            this.Controls.Add(this._ViewProjectUnpinnedTabAreaBottom);
            this.Controls.Add(this._ViewProjectUnpinnedTabAreaLeft);
            this.Controls.Add(this._ViewProjectUnpinnedTabAreaRight);
            this.Controls.Add(this._ViewProject_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._ViewProject_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._ViewProject_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._ViewProject_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewProject";
            this.Text = "Project";
            this.ultraTabPageSensitivityTable.ResumeLayout(false);
            this.ultraTabPageSensitivityGraphs.ResumeLayout(false);
            this.ultraTabPageProjectEntry.ResumeLayout(false);
            this.tabPageDataInput.ResumeLayout(false);
            this.panelTransactionEntry.ResumeLayout(false);
            this.tabPageGantt.ResumeLayout(false);
            this.tabPageDCFFinanceReport.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ultraTabPageSensitivities.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl4)).EndInit();
            this.ultraTabControl4.ResumeLayout(false);
            this.ultraTabPageReports.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.projectExplorerBar)).EndInit();
            this.projectExplorerBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            this._ViewProjectAutoHideControl.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Refreshes the results and the worksheet on each calculation. The cash-flow grids and
        /// finance report are rebuilt only when the Cash Flow tab is showing or the project itself
        /// raised the event. When a transaction's account has changed, the worksheet is laid out
        /// again.
        /// </summary>
        private void Project_CalculateEvent(object sender, EventArgs e)
        {
            try
            {
                keyResults.RefreshData();
                workSheetEntry.RefreshData();
                financialPerformance.RefreshData();
                if (ultraTabControl1.SelectedTab.Index == 4 || sender is Project)
                {
                    // The three selection handlers are removed while dcf refreshes and put back
                    // afterwards, so the refresh does not run the row validation in
                    // WorkSheetEntryBeforeSelChange.
                    this.dcf.AfterSelChange -= new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_AfterSelChange);
                    this.dcf.AfterRowColChange -= new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_RowColChange);
                    this.dcf.BeforeSelChange -= new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_BeforeSelChange);
                    dcf.RefreshData();
                    dcf.RefreshDCFColumns();
                    this.dcf.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_AfterSelChange);
                    this.dcf.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_RowColChange);
                    this.dcf.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_BeforeSelChange);
                    dcfCopy.RefreshData();
                    dcfCopy.RefreshDCFColumns();
                    financeReport.RefreshData();
                }
                project.timePeriods.RefreshGraphData(graphs);
                Transaction t = sender as Transaction;
                if (t != null)
                {
                    // accountChanged is read and reset here, so the worksheet is laid out again
                    // once per account change.
                    if (t.accountChanged)
                    {
                        workSheetEntry.InitiateLayout();
                        workSheetEntry.InitaliseDetails();
                        workSheetEntry.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
                        t.accountChanged = false;
                    }
                }
                gantt1.Refresh();
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// A project date change refreshes the finance report and sets the Gantt's visible span to
        /// the project dates. A transaction date change updates only that transaction's row.
        /// </summary>
        private void Project_DateEvent(object sender, EventArgs e)
        {
            try
            {
                if (sender is Project)
                {
                    financeReport.RefreshData();
                    gantt1.DateScaler.StartTime = project.projectStart;
                    gantt1.DateScaler.StopTime = project.projectStop;
                }
                Transaction t = sender as Transaction;
                if (t != null)
                {
                    UpdateGanttDisplay(t);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// On a text change, the window title follows the project description, and the grids
        /// refresh under the same Cash Flow rule as in Project_CalculateEvent.
        /// </summary>
        private void Project_TextualEvent(object sender, EventArgs e)
        {
            try
            {
                if (sender is Project)
                {
                    this.Text = project.Description;
                }
                workSheetEntry.RefreshData();
                if (ultraTabControl1.SelectedTab.Index == 4 || sender is Project)
                {
                    dcfCopy.RefreshData();
                    dcfCopy.RefreshDCFColumns();
                    this.dcf.AfterSelChange -= new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_AfterSelChange);
                    this.dcf.AfterRowColChange -= new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_RowColChange);
                    this.dcf.BeforeSelChange -= new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_BeforeSelChange);
                    dcf.RefreshData();
                    dcf.RefreshDCFColumns();
                    this.dcf.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_AfterSelChange);
                    this.dcf.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_RowColChange);
                    this.dcf.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.Dcf_BeforeSelChange);
                    financeReport.RefreshData();
                }
                Transaction t = sender as Transaction;
                if (t != null)
                {
                    UpdateGanttDisplay(t);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Disposing this form when the project is disposed also runs the clean-up in Dispose,
        /// which removes the project from its master.
        /// </summary>
        private void Project_DisposeEvent(object sender, EventArgs e)
        {
            this.Dispose(true);
        }

        private void Project_BeforeSave(object sender, EventArgs e)
        {
        }

        private void Project_RefreshDisplayEvent(object sender, EventArgs e)
        {
            InitiateDisplay();
        }

        /// <summary>
        /// Hides the window while it closes. The close itself is not cancelled.
        /// </summary>
        private void ViewProject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Visible = false;
        }

        /// <summary>
        /// The Zoom In button acts only on the Gantt tab and passes false to
        /// Extension.ZoomInAndOut; the Zoom Out button passes true.
        /// </summary>
        private void Bt5_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                if (ultraTabControl1.ActiveTab.TabPage == tabPageGantt)
                {
                    Extension.ZoomInAndOut(gantt1.DateScaler, false);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        private void Bt6_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                if (ultraTabControl1.ActiveTab.TabPage == tabPageGantt)
                {
                    Extension.ZoomInAndOut(gantt1.DateScaler, true);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// The Link Task toggle turns the Gantt's link-creation mode on or off to match the
        /// button's checked state. Links made in that mode go through
        /// Gantt_OnTimeItem_AfterItemItemLink.
        /// </summary>
        private void Bt7_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                StateButtonTool but = (StateButtonTool)e.Tool;
                gantt1.EnterLinkCreateMode(but.Checked);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// The Remove Link toggle attaches the handler that drops a selected link while the button
        /// is checked, and detaches it when the button is unchecked.
        /// </summary>
        private void Bt8_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                if (((StateButtonTool)e.Tool).Checked)
                {
                    this.gantt1.OnTimeItemLink_SelectionChanged += new PlexityHide.GTP.TimeItemLinkHandler(Gantt_OnTimeItemLink_SelectionChanged);
                }
                else
                {
                    this.gantt1.OnTimeItemLink_SelectionChanged -= new PlexityHide.GTP.TimeItemLinkHandler(Gantt_OnTimeItemLink_SelectionChanged);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Docks value to fill referenceControl and adds it while referenceControl's layout is
        /// suspended. For tab pages, explorer containers and charts it first sets a starting
        /// location and size.
        /// </summary>
        public void AddControl(System.Windows.Forms.Control value, System.Windows.Forms.Control referenceControl)
        {
            try
            {
                referenceControl.SuspendLayout();
                if (referenceControl is UltraTabPageControl)
                {
                    value.Location = new System.Drawing.Point(0, 0);
                    value.Size = new System.Drawing.Size(456, 267);
                }
                if (referenceControl is Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl)
                {
                    value.Location = new System.Drawing.Point(0, 0);
                    value.Size = new System.Drawing.Size(456, 267);
                }
                if (referenceControl is Dundas.Charting.WinControl.Chart)
                {
                    value.Location = new System.Drawing.Point(0, 0);
                    value.Size = new System.Drawing.Size(456, 267);
                }
                value.Dock = System.Windows.Forms.DockStyle.Fill;
                referenceControl.Controls.Add(value);
                referenceControl.ResumeLayout(false);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Places a control by its type: on the financial statement tab, in the cash-flow or
        /// finance panels, in the results explorer bar, on the graph tab or in the transaction grid
        /// panel. A control of any other type is not added.
        /// </summary>
        public void AddExternalControl(System.Windows.Forms.Control value)
        {
            try
            {
                if (value is SummaryFinancialPerformance)
                {
                    AddControl(value, tabPageFinancialStatement);
                }
                if (value is DiscountedCashFlowReport)
                {
                    // Adding the cash-flow report also adds dcfCopy, which goes into the bottom
                    // Cash Flow pane.
                    AddControl(dcfCopy, panelCostings);
                    AddControl(value, panelDCF);
                }
                if (value is FinanceReport)
                {
                    AddControl(value, panelFinance);
                }
                if (value is KeyResults)
                {
                    AddControl(value, ultraExplorerBarContainerControl5);
                }
                if (value is Dundas.Charting.WinControl.Chart)
                {
                    AddControl(value, tabPageGraphs);
                }
                // The worksheet is added straight to panelTransactionGrid, without AddControl's
                // layout suspension.
                if (value is WorkSheetEntry)
                {
                    value.Location = new System.Drawing.Point(0, 0);
                    value.Size = new System.Drawing.Size(528, 772);
                    value.Dock = System.Windows.Forms.DockStyle.Fill;
                    panelTransactionGrid.Controls.Add(value);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Removes value only when referenceControl contains it; otherwise nothing happens.
        /// </summary>
        public void RemoveControl(System.Windows.Forms.Control value, System.Windows.Forms.Control referenceControl)
        {
            try
            {
                if (referenceControl.Contains(value))
                {
                    referenceControl.Controls.Remove(value);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Undoes AddExternalControl's placement for the financial statement, cash-flow report, key
        /// results and chart.
        /// </summary>
        public void RemoveExternalControl(System.Windows.Forms.Control value)
        {
            try
            {
                if (value is SummaryFinancialPerformance)
                {
                    RemoveControl(value, tabPageFinancialStatement);
                }
                if (value is DiscountedCashFlowReport)
                {
                    RemoveControl(value, panelDCF);
                }
                if (value is KeyResults)
                {
                    RemoveControl(value, ultraExplorerBarContainerControl5);
                }
                if (value is Dundas.Charting.WinControl.Chart)
                {
                    RemoveControl(value, tabPageGraphs);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Returns the Project for IProperties.
        /// </summary>
        public object Properties()
        {
            return project;
        }

        /// <summary>
        /// Sets the current object for the chosen main tab. The Cash Flow tab's Tag holds the
        /// change counter seen at its last refresh, and the grid is rebuilt only when the master
        /// project's counter has moved and is above zero. Example: an empty Tag counts as 0, so a
        /// counter of 5 rebuilds and stores 5; a later click with the counter still at 5 does
        /// nothing.
        /// </summary>
        private void UltraTabControl1_Click(object sender, EventArgs e)
        {
            try
            {
                UltraTabPageControl ltb = ultraTabControl1.ActiveTab.TabPage;
                if (ltb == tabPageDCFFinanceReport
                   && ((Convert.ToInt32(this.tabPageDCFFinanceReport.Tag) != BriveroState.Instance.MasterProject.numberChangeData) && (BriveroState.Instance.MasterProject.numberChangeData > 0)))
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.currentSelectedObjectItem = this.dcf;
                    project.Refresh();
                    project.ListGSTRefundMonthly.Clear();
                    project.ListGSTRefundQuarterly.Clear();
                    project.ListGSTRefundUserdefined.Clear();
                    project.ListGSTRefundYearly.Clear();
                    dcf.RefreshData();
                    dcf.RefreshDCFColumns();
                    tabPageDCFFinanceReport.Tag = BriveroState.Instance.MasterProject.numberChangeData;
                    Cursor.Current = Cursors.Default;
                }
                else if (ltb == tabPageDataInput)
                {
                    this.currentSelectedObjectItem = this.workSheetEntry;
                }
                else if (ltb == tabPageGantt)
                {
                    this.currentSelectedObjectItem = gantt1;
                    // The Gantt tab copies the links drawn on the chart into the project before
                    // the rebuild recreates them.
                    project.RebuildTransactionTimeLinksFromTimeItemLinks();
                    Extension.FixGanttLinks(project.gantt);
                    InitializeGantt();
                }
                else if (ltb == tabPageFinancialStatement)
                {
                    this.currentSelectedObjectItem = financialPerformance;
                }
                else if (ltb == tabPageGraphs)
                {
                    this.currentSelectedObjectItem = graphs;
                }
                else if (ltb == ultraTabPageSensitivities)
                {
                    UltraTabPageControl tb = ultraTabControl4.ActiveTab.TabPage;
                    if (tb.Name == "ultraTabPageSensitivityTable")
                    {
                        currentSelectedObjectItem = controlSensitivityTable1;
                    }
                    else if (tb.Name == "ultraTabPageSensitivityGraphs")
                    {
                        // On the graphs page the current object is a new list of both graph
                        // controls rather than a single control.
                        List<ControlSensitivityGraphs> l = new List<ControlSensitivityGraphs>
                        {
                             controlSensitivityGraphs1,
                             controlSensitivityGraphs2
                        };
                        currentSelectedObjectItem = l;
                    }
                }
                else if (ltb == ultraTabPageProjectEntry)
                {
                    // Chooses ultraTabPageControl1 when it can take focus, and
                    // ultraTabPageControl2 otherwise.
                    if (viewProjectEntry1.ultraTabPageControl1.CanFocus)
                    {
                        currentSelectedObjectItem = viewProjectEntry1.ultraTabPageControl1;
                    }
                    else
                    {
                        currentSelectedObjectItem = viewProjectEntry1.ultraTabPageControl2;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Makes the same sensitivity sub-tab choice as UltraTabControl1_Click, for clicks on the
        /// inner tab control.
        /// </summary>
        private void UltraTabControl4_Click(object sender, EventArgs e)
        {
            try
            {
                UltraTabPageControl tb = ultraTabControl4.ActiveTab.TabPage;
                if (tb.Name == "ultraTabPageSensitivityTable")
                {
                    currentSelectedObjectItem = controlSensitivityTable1;
                }
                else if (tb.Name == "ultraTabPageSensitivityGraphs")
                {
                    List<ControlSensitivityGraphs> l = new List<ControlSensitivityGraphs>
                {
                     controlSensitivityGraphs1,
                     controlSensitivityGraphs2
                };
                    currentSelectedObjectItem = l;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        private void KeyResults_Click(object sender, EventArgs e)
        {
            this.currentSelectedObjectItem = keyResults;
        }

        private void FinancialPerformance_Click(object sender, EventArgs e)
        {
            this.currentSelectedObjectItem = financialPerformance;
        }

        private void ProjectSummary_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared by dcf, dcfCopy and financeReport. The clicked grid becomes the current object.
        /// </summary>
        private void Dcf_Click(object sender, EventArgs e)
        {
            this.currentSelectedObjectItem = sender;
        }

        /// <summary>
        /// Guards leaving a row in a transaction grid. The move is cancelled when the previous
        /// selection is a transaction that fails the irregular-amount check, or one in the current
        /// project with nothing after its first '~'. In that case the row is kept in rowSel and the
        /// entry panel is enabled. Example: "Rent" and "Rent~" are refused, "Rent~Office" passes.
        /// </summary>
        private void WorkSheetEntryBeforeSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e, ViewTransactionEntry viewTransactionEntry)
        {
            BaseGridLayouts bgl = (BaseGridLayouts)sender;
            tranValid = true;

            if (this.dataInputSelection is Transaction)
            {
                Transaction tran = (Transaction)this.dataInputSelection;
                if (tran != null && !IsValidInregularTransaction(tran))
                {
                    tranValid = false;
                    MessageBox.Show("Total amount of irregular entries does not equal to the transaction amount. Please correct it!", "Invalid data", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    rowSel = bgl.RowSel;
                    this.currentSelectedObjectItem = sender;
                    viewTransactionEntry.EnablePanel(true);
                    e.Cancel = true;
                    return;
                }
                if (tran != null && BriveroState.Instance.CurrentProject.Transactions.Count > 0
                    && BriveroState.Instance.CurrentProject.Transactions.InnerItems.IndexOf(tran) != -1
                    && (tran.Description.Split(new char[] { '~' }).Length == 1 || tran.Description.Split(new char[] { '~' })[1].Trim() == ""))
                {
                    tranValid = false;
                    MessageBox.Show("Please enter Description for this transaction", "Invalid data", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    rowSel = bgl.RowSel;
                    this.currentSelectedObjectItem = sender;
                    viewTransactionEntry.EnablePanel(true);
                    e.Cancel = true;
                    return;
                }
            }
            else if (bgl.Rows.Count > 1 && viewTransactionEntry.TransactionItem != null)
            {
                // When the stored selection is not a transaction, the transaction in the entry
                // panel is checked instead. If any row holds a transaction with the same Notes and
                // the panel's transaction fails the irregular-amount check, the move is cancelled.
                // rowSel and tranValid are left unchanged in this branch.
                Transaction selTran = viewTransactionEntry.TransactionItem;
                for (int row = 0; row < bgl.Rows.Count; row++)
                {
                    if (bgl.Rows[row].UserData is Transaction
                        && ((Transaction)bgl.Rows[row].UserData).Notes == selTran.Notes
                        && !IsValidInregularTransaction(selTran))
                    {
                        MessageBox.Show("Total amount of irregular entries does not equal to the transaction amount. Please correct it!", "Invalid data", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        viewTransactionEntry.EnablePanel(true);
                        e.Cancel = true;
                        return;
                    }
                }
            }

        }

        /// <summary>
        /// Stores the grid itself as the selection. WorkSheetEntryAfterSelChange replaces it with
        /// the row's data when the row changes.
        /// </summary>
        private void WorkSheetEntryRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            dataInputSelection = sender;
        }

        /// <summary>
        /// After the selection moves, the new row's transaction is shown in the entry panel and
        /// made the current transaction; a row without one makes its data the current item. Every
        /// selected transaction or work breakdown row is then listed as the items a delete would
        /// act on.
        /// </summary>
        private void WorkSheetEntryAfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e, ViewTransactionEntry viewTransactionEntry)
        {
            BaseGridLayouts bgl = (BaseGridLayouts)sender;
            // After a refused move, once the worksheet has been clicked, the selection is put back
            // on the remembered row.
            if (rowSel > 0 && isnotSelect == false && tranValid == false)
            {
                bgl.RowSel = rowSel;
                return;
            }

            System.Console.WriteLine("workSheetEntry_AfterSelChange");
            // Runs only for a data row, with an index above 0, that differs from the first row of
            // the old range.
            if (bgl.RowSel > 0 && bgl.RowSel != e.OldRange.r1)
            {
                // The master project's change counter is saved here and restored below, so
                // selecting a row does not count as a change to the data.
                int nChangeNumber = BriveroState.Instance.MasterProject.numberChangeData;
                dataInputSelection = bgl.Rows[e.NewRange.r1].UserData;
                Transaction tran = dataInputSelection as Transaction;
                if (tran != null)
                {
                    viewTransactionEntry.TransactionItem = tran;

                    viewTransactionEntry.UpdateUI();
                    BriveroState.Instance.CurrentTransaction = tran;
                }
                else
                {
                    BriveroState.Instance.CurrentSelectedItem = dataInputSelection;
                }
                BriveroState.Instance.MasterProject.numberChangeData = nChangeNumber;

                // Every selected row is collected, not only the current one.
                Collection<Object> listTransactionAndWBD = new Collection<object>();
                foreach (C1.Win.C1FlexGrid.Row r in bgl.Rows)
                {
                    if (r.Selected)
                    {
                        if ((r.UserData is Transaction) || (r.UserData is MireNix.Ledger.WorkBreakDown))
                        {
                            listTransactionAndWBD.Add(r.UserData);
                        }
                    }
                }

                if (BriveroState.Instance.DeletingItems != null)
                {
                    GC.SuppressFinalize(BriveroState.Instance.DeletingItems);
                }

                BriveroState.Instance.DeletingItems = listTransactionAndWBD;
            }
        }

        private void WorkSheetEntry_BeforeSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            WorkSheetEntryBeforeSelChange(sender, e, this.viewTransactionEntry1);
        }

        private void WorkSheetEntry_RowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            WorkSheetEntryRowColChange(sender, e);
        }

        private void WorkSheetEntry_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            WorkSheetEntryAfterSelChange(sender, e, this.viewTransactionEntry1);
        }

        private void Dcf_BeforeSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            WorkSheetEntryBeforeSelChange(sender, e, this.viewTransactionEntry2);
        }

        private void Dcf_RowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            WorkSheetEntryRowColChange(sender, e);
        }

        private void Dcf_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            WorkSheetEntryAfterSelChange(sender, e, this.viewTransactionEntry2);
        }

        /// <summary>
        /// Returns false only for an irregular transaction without a balance payment whose entries
        /// do not add up to the cost total. Dollar entries count as their amount, percentage
        /// entries as percentage times total, and rate entries as rate times total divided by the
        /// unit count, with 0 units treated as 1. Example: a total of 1000 with 300 dollars, a
        /// percentage of 0.5 (500) and a rate of 2 over 10 units (200) sums to 1000 and passes.
        /// </summary>
        private bool IsValidInregularTransaction(Transaction tran)
        {
            decimal totalIrreguasr;
            if (tran.Recurrence is RecurrenceStyleIrregular)
            {
                RecurrenceStyleIrregular irregualStyle = tran.Recurrence as RecurrenceStyleIrregular;
                // With a balance payment, the entries are not summed at all.
                if (irregualStyle.BalancePayment == true)
                {
                    return true;
                }
                totalIrreguasr = 0;
                foreach (Object o in irregualStyle.IrregularItems)
                {
                    if (o is IrregularDollar)
                    {
                        IrregularDollar x = o as IrregularDollar;
                        totalIrreguasr = totalIrreguasr + x.Amount;
                    }
                    else if (o is IrregularPercentage)
                    {
                        IrregularPercentage y = o as IrregularPercentage;
                        totalIrreguasr = totalIrreguasr + decimal.Parse(y.Percentage.ToString()) * tran.Cost.Total();
                    }
                    else if (o is IrregularRate)
                    {
                        IrregularRate z = o as IrregularRate;
                        totalIrreguasr = totalIrreguasr + (Decimal)z.Rate * tran.cost.Total() / ((tran.Cost.TotalUnitNumber() == 0) ? 1 : tran.Cost.TotalUnitNumber());
                    }
                }
                if (totalIrreguasr != tran.cost.Total())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clicking the worksheet allows the return to rowSel after a refused move, selects the
        /// shell tree's first node, and makes the current row's data the selected item.
        /// </summary>
        private void WorkSheetEntry_Click(object sender, EventArgs e)
        {
            isnotSelect = false;
            this.currentSelectedObjectItem = workSheetEntry;
            BriveroState.Shell.treeView.SelectedNode = BriveroState.Shell.treeView.Nodes[0];
            BriveroState.Instance.CurrentSelectedItem = workSheetEntry.Rows[workSheetEntry.Row].UserData;
        }
        /// <summary>
        /// Leaving the worksheet copies the Gantt links into the project and rebuilds the Gantt
        /// from the ledger.
        /// </summary>
        private void WorkSheetEntry_Leave(object sender, EventArgs e)
        {
            if (project != null)
            {
                project.RebuildTransactionTimeLinksFromTimeItemLinks();
                Extension.FixGanttLinks(project.gantt);
            }
            InitializeGantt();
        }



        /// <summary>
        /// Tells whether the selected tabpage is Work Entry. If it is not,
        /// the data entry tabpage is selected.
        /// </summary>
        /// <returns></returns>
        public bool IsWorkEntrySelected()
        {
            if (ultraTabControl1.ActiveTab.TabPage == tabPageDataInput)
            {
                return true;
            }
            else
            {
                // A false result means the tab has just been switched to Transaction Entry.
                ultraTabControl1.SelectedTab = tabPageDataInput.Tab;
                return false;
            }
        }

        /// <summary>
        /// Tells whether the selected tabpage is CashFlow. 
        /// </summary>
        /// <returns></returns>
        public bool IsCashFlowSelected()
        {
            bool result = false;
            if (ultraTabControl1.ActiveTab.TabPage == tabPageDCFFinanceReport)
            {
                return true;
            }
            return result;
        }

        /// <summary>
        /// Keeps the finance report's horizontal scroll in step with dcf. Scrolls of financeReport
        /// also reach this handler but change nothing, since only dcf is checked.
        /// </summary>
        private void Dcf_AfterScroll(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            try
            {

                C1.Win.C1FlexGrid.C1FlexGrid flexGrid = (C1.Win.C1FlexGrid.C1FlexGrid)sender;
                int xVal = flexGrid.ScrollPosition.X;
                if (flexGrid == this.dcf)
                {
                    if (this.financeReport.Rows.Count > 2)
                    {
                        this.financeReport.ScrollPosition = new Point(xVal, this.financeReport.ScrollPosition.Y);
                    }
                    else
                    {
                        this.dcf.ScrollPosition = new Point(xVal, this.dcf.ScrollPosition.Y);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// A new transaction is shown in the first entry panel, the Transaction Entry tab (index 1)
        /// is selected, and a Gantt row is added for it.
        /// </summary>
        private void Project_TransactionAdded(object sender, EventArgs e)
        {
            try
            {
                viewTransactionEntry1.TransactionItem = (Transaction)sender;
                ultraTabControl1.SelectedTab = ultraTabControl1.Tabs[1];
                viewTransactionEntry1.TransactionAdd();
                GanttTransactionAdd((Transaction)sender);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Any removal rebuilds the whole Gantt through GanttTransactionRemoved.
        /// </summary>
        private void Project_TransactionRemoved(object sender, EventArgs e)
        {
            try
            {
                if (sender is Transaction)
                {
                    GanttTransactionRemoved((Transaction)sender);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Rebuilds the Gantt from scratch. After the row-to-tag list and all rows are cleared, the
        /// expense group is added first and the income group second, so root node 0 holds expenses
        /// and root node 1 income, as GanttTransactionAdd expects. Links are then recreated from
        /// project.timeLinks.
        /// </summary>
        private void InitializeGantt()
        {
            try
            {
                if (project == null)
                {
                    return;
                }


                if (gantt1 == null)
                {
                    return;
                }
                project.ListGanttRowAndTag.Clear();
                Extension.RemoveAll(gantt1);
                LedgerCash ledCash = project.ledger.CashAccounts;
                AddAccountGroup(ledCash.Expenses);
                AddAccountGroup(ledCash.Income);
                FixTimeLinks();
                Extension.FixGanttLinks(gantt1);
                Extension.ZoomInAndOut(gantt1.DateScaler, true);
                // The view starts one month before the project start and ends at the project stop.
                gantt1.DateScaler.TimeSpanSet(project.projectStart.AddMonths(-1), project.projectStop);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Adds a top row for an account group, then a row for each account that has transactions.
        /// The group row spans from the earliest transaction start to the latest stop, and falls
        /// back to the project start when there are no transactions.
        /// </summary>
        private void AddAccountGroup(AccountGroup accGrp)
        {
            try
            {
                GanttRow gr = Extension.NewTask(gantt1, project.projectStart, 0);
                Extension.Tag(gr, project, accGrp);
                RefreshGanttRow(gr);

                // min and max start out reversed, at the project's stop and start, so each
                // transaction can only widen the span. Example: a project from day 1 to day 365
                // with transactions on days 60 to 120 and 30 to 75 gives a group span of days 30
                // to 120.
                DateTime min = project.ProjectStops;
                DateTime max = project.ProjectStarts;
                if (accGrp.SubAccounts.Count > 0)
                {
                    foreach (Account acc in accGrp.SubAccounts)
                    {
                        AddAccount(acc, gr);
                        if (acc.Transactions.Count > 0)
                        {
                            foreach (Transaction tran in acc.Transactions)
                            {
                                if (tran.TaskStart < min)
                                {
                                    min = tran.TaskStart;
                                }
                                if (tran.TaskStop > max)
                                {
                                    max = tran.TaskStop;
                                }
                            }
                        }
                    }
                }
                // With no transactions, min is still later than max, so both become the project
                // start.
                if (min > max)
                {
                    max = min = project.ProjectStarts;
                }
                Extension.AddStartStop(gr.GridNode, min, max);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Fills a row's cells from its tag. The description is split at the first '~': when
        /// nothing follows it, or the same text follows ignoring case, only the left part shows;
        /// otherwise the row shows "left - right". Example: "Rent~Office" shows "Rent - Office" and
        /// "Rent~rent" shows "Rent". Transaction rows get their duration, start and stop; other
        /// rows are bold, and account rows span their transactions.
        /// </summary>
        private void RefreshGanttRow(GanttRow ganttRow)
        {
            string desc = "";
            string rightDesc = "";
            int dur = 0;
            // ts and tstop start at the extreme DateTime values, so the first transaction of an
            // account sets both.
            DateTime ts = DateTime.MaxValue;
            DateTime tstop = DateTime.MinValue;
            try
            {
                BriveroBaseItemClass ds = Extension.Tag(ganttRow, project) as BriveroBaseItemClass;

                if (ds != null)
                {
                    if (ds.Description.Contains("~"))
                    {
                        desc = ds.Description.Substring(0, ds.Description.IndexOf('~'));
                        rightDesc = ds.Description.Substring(ds.Description.IndexOf('~') + 1);
                    }
                    else
                    {
                        desc = ds.Description;
                    }
                }
                GridNode gn = ganttRow.GridNode;
                if (string.IsNullOrEmpty(rightDesc))
                {
                    gn.GetCell((int)ScheduleCol.Category).Content.Value = desc;
                }
                else if (string.Equals(desc, rightDesc, StringComparison.OrdinalIgnoreCase))
                {
                    gn.GetCell((int)ScheduleCol.Category).Content.Value = desc;
                }
                else
                {
                    gn.GetCell((int)ScheduleCol.Category).Content.Value = desc + " - " +  rightDesc;
                }

                if (Extension.Tag(ganttRow, project) is Transaction)
                {
                    Transaction tx = (Transaction)Extension.Tag(ganttRow, project);
                    dur = tx.taskDuration;
                    ts = tx.taskStart;
                    tstop = tx.taskStop;
                    Extension.AddStartStopTransaction(gn, ts, tstop, dur);
                    ganttRow.GridNode.GetCell((int)ScheduleCol.Duration).Content.Value = dur;
                    ganttRow.GridNode.GetCell((int)ScheduleCol.Start).Content.Value = ts;
                    ganttRow.GridNode.GetCell((int)ScheduleCol.Stop).Content.Value = tstop;
                    // The first time item of a zero-day transaction takes the third layout in the
                    // Gantt's TimeItemLayouts.
                    if (tx.taskDuration == 0)
                    {
                        // Set TimeLayout for TimeItem to Milestone
                        TimeItem ti = Extension.ExtractTimeItem(ganttRow.GridNode, 0, 0);
                        if (ti != null)
                        {
                            ti.TimeItemLayout = ganttRow.Gantt.TimeItemLayouts[2];
                        }
                    }
                }
                else
                {
                    //set bold
                    CellLayout cl = new CellLayout();
                    cl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    gn.GetCell((int)ScheduleCol.Category).Layout = cl;
                    if (Extension.Tag(ganttRow, project) is Account)
                    {
                        Account at = Extension.Tag(ganttRow, project) as Account;
                        // An account with no transactions keeps its bold label but gets no span.
                        // The finally block still resets the cursor.
                        if (at.Transactions.Count == 0)
                        {
                            return;
                        }
                        foreach (Transaction tx in at.Transactions)
                        {
                            if (tx.TaskStart < ts)
                            {
                                ts = tx.TaskStart;
                            }
                            if (tx.TaskStop > tstop)
                            {
                                tstop = tx.TaskStop;
                            }
                        }
                        Extension.AddStartStop(gn, ts, tstop);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds an account row only when the account has transactions. The row is created at
        /// today's date, RefreshGanttRow then gives it the span of its transactions, and each
        /// transaction is added under it.
        /// </summary>
        private void AddAccount(Account acc, GanttRow parentGanttRow)
        {
            try
            {
                if (acc.transactions.Count > 0)
                {
                    GanttRow gr = Extension.NewTask(gantt1, parentGanttRow, System.DateTime.Today, 1);
                    Extension.Tag(gr, project, acc);
                    RefreshGanttRow(gr);
                    foreach (Transaction tran in acc.Transactions)
                    {
                        AddTransaction(tran, gr);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// An irregular transaction gets one row with an item per payment; any other gets one task
        /// from its start for its duration. A row is tagged and filled only if one was created.
        /// </summary>
        private void AddTransaction(Transaction tran, GanttRow parentGanttRow)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                GanttRow gr = null;

                if (tran.recurrenceStyle is RecurrenceStyleIrregular)
                {
                    gr = AddIrregularGanttPattern(tran, parentGanttRow);
                }
                else
                {
                    gr = Extension.NewTask(gantt1, parentGanttRow, tran.TaskStart, tran.TaskDuration);
                }

                if (gr == null)
                {
                    return;
                }
                Extension.Tag(gr, project, tran);
                RefreshGanttRow(gr);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The first payment creates the row, and each later payment adds a one-day item to it; a
        /// balance payment is added last. Example: three payments and a balance give one row with
        /// four items. Returns null when there are no payments and no balance.
        /// </summary>
        private GanttRow AddIrregularGanttPattern(Transaction tran, GanttRow parentGanttRow)
        {
            int i = 0;
            GanttRow gr = null;
            try
            {
                RecurrenceStyleIrregular recIrreg = (RecurrenceStyleIrregular)tran.recurrenceStyle;
                foreach (IrregularBase rec in recIrreg.irregulars)
                {
                    if (i == 0)
                    {
                        gr = Extension.NewTask(gantt1, parentGanttRow, rec.paymentDate, 1);
                    }
                    else
                    {
                        Extension.AddTimeItemIrregular(gantt1, gr, rec.paymentDate, 1);
                    }
                    i++;
                }

                if (recIrreg.BalancePayment)
                {
                    if (i == 0)
                    {
                        gr = Extension.NewTask(gantt1, parentGanttRow, recIrreg.BalancePaymentDate, 1);
                    }
                    else
                    {
                        Extension.AddTimeItemIrregular(gantt1, gr, recIrreg.BalancePaymentDate, 1);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return gr;
        }

        /// <summary>
        /// Replaces every link on the Gantt with the project's stored links. A link whose master or
        /// client has no time item is skipped. The style is set from the link type's name, and any
        /// other name keeps the style AddLink gave. When project.timeLinks is null, the Gantt's
        /// links stay as they are.
        /// </summary>
        public void FixTimeLinks()
        {
            try
            {
                if (project.timeLinks == null)
                {
                    return;
                }

                gantt1.TimeItemLinks.Clear();
                TimeItemLink tiLink = null;

                TimeItem master;
                TimeItem client;
                foreach (TransactionTimeLink ttl in project.timeLinks)
                {
                    master = FindItem(ttl.Master);
                    client = FindItem(ttl.Client);
                    if ((master != null) & (client != null))
                    {
                        tiLink = gantt1.TimeItemLinks.AddLink(master, client);

                        switch (ttl.Linking.ToString())
                        {
                            case "StartToStart":
                                tiLink.TimeItemLinkStyle = PlexityHide.GTP.TimeItemLinkStyle.StartToStart;
                                break;
                            case "StartToStop":
                                tiLink.TimeItemLinkStyle = PlexityHide.GTP.TimeItemLinkStyle.StartToStop;
                                break;
                            case "StopToStart":
                                tiLink.TimeItemLinkStyle = PlexityHide.GTP.TimeItemLinkStyle.StopToStart;
                                break;
                            case "StopToStop":
                                tiLink.TimeItemLinkStyle = PlexityHide.GTP.TimeItemLinkStyle.StopToStop;
                                break;
                        }
                    }
                }
                gantt1.Refresh();
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Searches three levels of the grid: the root rows, their account subrows, and the rows
        /// under those, for a node whose tag matches item. Returns the match only when it is a
        /// TimeItem, and null otherwise.
        /// </summary>
        public PlexityHide.GTP.TimeItem FindItem(object item)
        {
            try
            {
                object gn;
                foreach (GridNode root in gantt1.Grid.RootNodes)
                {
                    foreach (GridNode accgrp in root.SubNodes)
                    {
                        gn = Extension.MatchTag(accgrp.SubNodes, item);
                        if (gn is TimeItem)
                        {
                            return (PlexityHide.GTP.TimeItem)gn;
                        }
                    }
                }
                return null;
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return null;
        }
        /// <summary>
        /// Shows a transaction selected on the Gantt in the first entry panel.
        /// </summary>
        private void Project_GanttCellSelected(object sender, EventArgs e)
        {
            if (sender is Transaction)
            {
                viewTransactionEntry1.TransactionItem = (Transaction)sender;
            }
        }

        /// <summary>
        /// Adds a new transaction to the Gantt. If its account already has a row, a transaction row
        /// is added under it. If not, the whole account row is added under root 0 for an expense
        /// account or root 1 otherwise, and AddAccount adds the account's transactions along with
        /// it.
        /// </summary>
        private void GanttTransactionAdd(Transaction tran)
        {
            try
            {
                object parentNode = LocateParentNode(tran);
                if (parentNode == null)
                {
                    if (tran.account.AccountClassification == AccountClasificationEnum.Expense)
                    {
                        parentNode = gantt1.Grid.RootNodes[0];
                    }
                    else
                    {
                        parentNode = gantt1.Grid.RootNodes[1];
                    }
                    if (parentNode == null)
                    {
                        return;
                    }
                    GridNode gn = parentNode as GridNode;
                    if (gn != null)
                    {
                        AddAccount(tran.account, PlexityHide.GTP.GanttRow.FromGridNode(gn));
                    }
                }
                else if ((parentNode != null) &
                    (parentNode is PlexityHide.GTP.GanttRow))
                {
                    PlexityHide.GTP.GanttRow ganttRow = (PlexityHide.GTP.GanttRow)parentNode;
                    AddTransaction(tran, ganttRow);
                }

            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                System.Windows.Forms.MessageBox.Show("Error creating gantt node... error: " + ex.Message.ToString());
            }
        }

        private void GanttTransactionRemoved(Transaction tran)
        {
            try
            {
                InitializeGantt();
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Looks among the root nodes for the row tagged with the transaction's account, turning a
        /// matching time item into its row. Returns the row, the raw match, or null.
        /// </summary>
        private object LocateParentNode(Transaction tran)
        {
            object result = null;
            try
            {
                result = Extension.MatchTag(gantt1.Grid.RootNodes, tran.account);
                if (result is PlexityHide.GTP.TimeItem)
                {
                    result = ((PlexityHide.GTP.TimeItem)result).GanttRow;
                }
                if (result is PlexityHide.GTP.GanttRow)
                {
                    return (PlexityHide.GTP.GanttRow)result;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return result;
        }


        /// <summary>
        /// Updates a transaction's Gantt cells with the part of its description before the first
        /// '~'.
        /// </summary>
        private void UpdateGanttDisplay(Transaction tran)
        {
            try
            {
                string desc = tran.Description.Contains("~") ? tran.Description.Substring(0, tran.Description.IndexOf('~')) : tran.Description;
                Extension.UpdateCellDisplay(gantt1, tran, desc, tran.TaskStart, tran.TaskDuration);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Opened by double-clicking the time area while a link is selected. On OK the link's style
        /// is set from the chosen link type by its integer value, so the two enums' numbers must
        /// line up, and the project's transactions are rebuilt from the Gantt links. Errors are
        /// only logged.
        /// </summary>
        public void DisplayTransactionLink()
        {
            TimeItemLink ttl = Extension.SelectedItem(gantt1) as TimeItemLink;
            if (ttl != null)
            {
                try
                {
                    ViewTaskLink vtl = new ViewTaskLink();
                    vtl.RootNodes = gantt1.Grid.RootNodes;
                    vtl.TimeLink = ttl;
                    if (vtl.ShowDialog(this) == DialogResult.OK)
                    {
                        TransactionTimeLink tl = vtl.ttl;
                        ttl.TimeItemLinkStyle = (TimeItemLinkStyle)Convert.ToInt32(tl.Linking);
                        Extension.FixGanttLinks(gantt1);
                        project.RebuildTransactionsFromTimeItemLinks();
                    }
                }
                catch (System.Exception ex)
                {
                    Logger.Error("ViewProject", ex);
                }
            }
        }

        private void Gantt1_OnTimeItemAreaDoubleClick(object sender, EventArgs e)
        {
            DisplayTransactionLink();
        }

        private void ViewProjectEntry1_Load(object sender, EventArgs e)
        {

        }

        private void UltraTabControl1_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {

        }

        /// <summary>
        /// Resizes the chart to fit a PDF image size given in points, saves it as a JPEG, restores
        /// the size, and puts the image on the clipboard. Example: 360 points wide on a 96 dpi
        /// screen gives 360 / 72 × 96 = 480 pixels.
        /// </summary>
        internal void CopyGraphToClipBoard(Dundas.Charting.WinControl.Chart chart, System.Drawing.Size pdfImageSize)
        {
            System.IO.MemoryStream mStream = null;
            System.Drawing.Bitmap aBitmap = null;
            // dpi of the PDF is always 72
            // calculate the DPI of the screen
            float dpiX = CreateGraphics().DpiX;
            // calculate the width and height of the required image
            int width = Convert.ToInt32(Convert.ToSingle(pdfImageSize.Width) / 72F * dpiX);
            int height = Convert.ToInt32(Convert.ToSingle(pdfImageSize.Height) / 72F * dpiX);
            try
            {
                // set the size of the chart
                System.Drawing.Size sOrg = new System.Drawing.Size(chart.Width, chart.Height);
                chart.Size = new System.Drawing.Size(width, height);
                // save the chart in a memory stream
                mStream = new MemoryStream();
                // The serializer writes to a stream of its own, so this stream holds only the JPEG,
                // read from its start. The chart is set back to its earlier size before the bitmap
                // is made.
                chart.Serializer.Save(new MemoryStream());
                chart.SaveAsImage(mStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                mStream.Position = 0;
                // reset the original chart
                chart.Size = sOrg;
                // create the bitmap
                aBitmap = new System.Drawing.Bitmap(mStream);
                // add a copy of it to the clipboard, as the bitmap is disposed below
                Clipboard.SetDataObject(aBitmap, true);
            }
            catch (System.Exception ex)
            {
                Logger.Error("ViewProject", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                if (aBitmap != null)
                {
                    aBitmap.Dispose();

                }
                mStream.Close();
                mStream.Dispose();
            }
        }

        /// <summary>
        /// Refuses to sort while the current transaction fails the irregular-amount check. For
        /// columns 0 to 4 it calls SortColumn with 1 for ascending and 2 otherwise; other columns
        /// get no call.
        /// </summary>
        private void WorkSheetEntry_BeforeSortColumn(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
        {
            if (this.dataInputSelection is Transaction)
            {
                Transaction tran = (Transaction)this.dataInputSelection;
                if (tran != null && !IsValidInregularTransaction(tran))
                {
                    tranValid = false;
                    MessageBox.Show("Total amount of irregular entries does not equal to the transaction amount. Please correct it!", "Invalid data", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                    return;
                }
            }
            switch (e.Col)
            {
                case 0:
                    if (e.Order == C1.Win.C1FlexGrid.SortFlags.Ascending)
                    {
                        this.workSheetEntry.SortColumn(0, 1);
                    }
                    else
                    {
                        this.workSheetEntry.SortColumn(0, 2);
                    }
                    break;
                case 1:
                    if (e.Order == C1.Win.C1FlexGrid.SortFlags.Ascending)
                    {
                        this.workSheetEntry.SortColumn(1, 1);
                    }
                    else
                    {
                        this.workSheetEntry.SortColumn(1, 2);
                    }
                    break;
                case 2:
                    if (e.Order == C1.Win.C1FlexGrid.SortFlags.Ascending)
                    {
                        this.workSheetEntry.SortColumn(2, 1);
                    }
                    else
                    {
                        this.workSheetEntry.SortColumn(2, 2);
                    }
                    break;
                case 3:
                    if (e.Order == C1.Win.C1FlexGrid.SortFlags.Ascending)
                    {
                        this.workSheetEntry.SortColumn(3, 1);
                    }
                    else
                    {
                        this.workSheetEntry.SortColumn(3, 2);
                    }
                    break;
                case 4:
                    if (e.Order == C1.Win.C1FlexGrid.SortFlags.Ascending)
                    {
                        this.workSheetEntry.SortColumn(4, 1);
                    }
                    else
                    {
                        this.workSheetEntry.SortColumn(4, 2);
                    }
                    break;

            }
        }

        /// <summary>
        /// Column 7 holds a check box on an account row. Its value is copied to the Use flag of
        /// every transaction in that account.
        /// </summary>
        private void WorkSheetEntry_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Col == 7)
            {
                this.Cursor = Cursors.WaitCursor;
                bool colVal = (bool)this.workSheetEntry.Rows[e.Row][e.Col];
                foreach (object objT in ((AccountBase)this.workSheetEntry.Rows[e.Row].UserData).Transactions)
                {
                    ((Transaction)objT).Use = colVal;
                }
                this.Cursor = Cursors.Default;
            }
        }
    }
}
