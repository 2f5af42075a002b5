/*
 * Holds one project: its start and stop dates, ledger, transactions, financiers, report styles,
 * sensitivity objects and Gantt links, and builds its monthly discounted cash flow from them. The
 * constructors or deserialization point the child collections back at the project. InitiateProject
 * then creates the transaction collection if needed, a template time period and the period range,
 * which SetDiscountedCashFlow fills with one period per calendar month. OnCalculate works out
 * percentage-based costs, then financing drawdowns and repayment, then period results. Open and
 * Save move the object graph through binary serialization, with GetObjectData and the
 * serialization constructor sharing fixed keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Data;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.Windows.Forms;
using Brivero.DCF;
using Brivero.DCF.Model;
using Infragistics.Win.UltraWinEditors;
using MireNix.Model;
using PlexityHide.GTP;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Views;
using MireNix.Ledger;
using MireNix.Reporting;
using Brivero.Financial.Ledger;
using Brivero;

namespace MireNix.Base
{
    /// <summary>
    /// The type converter attribute controls how a property grid shows a project. Serializable,
    /// together with GetObjectData and the serialization constructor below, lets BinaryFormatter
    /// save and restore the whole object graph, including the base-class settings written by
    /// base.GetObjectData.
    /// </summary>
    [Serializable]
    [System.ComponentModel.TypeConverter(typeof(BriveroDCFConverter))]
    public class Project : MireNix.Base.CommonSettings
    {
        #region Construction
        /// <summary>
        /// Builds an empty project. Dates run from midnight today to the same day twelve months
        /// later, the ledger is created and its accounts initialised, and report styles, financiers
        /// and unit numbers are given this project as parent. The transaction collection is not
        /// created here; InitiateProject or deserialization supplies it.
        /// </summary>
        public Project()
        {
            // Define default start and stop dates
            projectStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            // AddMonths clamps to the end of the month when the day does not exist, so a start on
            // 29 February stops on 28 February of the next year.
            projectStop = projectStart.AddMonths(12);

            // Load Project ledger
            ledger = new ProjectLedger();
            // Open runs this same step on a ledger it has just read from a file.
            ledger.ReInitaliseAccountsAfterDeserialization();

            // Setup Report styles
            reportStyles = new ReportStyleCollection();
            // Points each report style back to this project as its root parent; InitiateProject
            // and RecreateReportStyles repeat the call after creating standard styles.
            reportStyles.ReInitiateRootParent(this);

            // Setup Syndicates
            syndicates = new SyndicateCollection() { Parent = this, rootParent = this };
            // Registers the collection with the base class (true adds it); the finalizer makes the
            // matching call with false.
            RegisterCollection(true, syndicates);
            // The sensitivity table and both graphs are not written to the file; OnDeserialization
            // rebuilds them the same way, each pointing back to this project through ProjectData.
            senTable = new MireNix.Model.SensitivityTable() { ProjectData = this };
            senGraph1 = new MireNix.Model.SensitivityGraph() { ProjectData = this };
            senGraph2 = new MireNix.Model.SensitivityGraph() { ProjectData = this };

            // Set unit numbers
            _unitNumbers = new UnitNumberCollection() { Parent = this };
            RegisterCollection(true, _unitNumbers);
        }

        /// <summary>
        /// Same setup as the parameterless constructor, except that the ledger is built from map
        /// and the given account order dictionary is kept as passed and later serialized under the
        /// AccountOrderCollection key.
        /// </summary>
        public Project(string map, Dictionary<string, string> accountOrderCollection)
        {
            _accountOrderCollection = new Dictionary<string, string>();
            _accountOrderCollection = accountOrderCollection;
            // Define default start and stop dates
            projectStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            projectStop = projectStart.AddMonths(12);

            // Load Project ledger
            ledger = new ProjectLedger(map);
            ledger.ReInitaliseAccountsAfterDeserialization();

            // Setup Report styles
            reportStyles = new ReportStyleCollection();
            reportStyles.ReInitiateRootParent(this);

            // Setup Syndicates
            syndicates = new SyndicateCollection() { Parent = this, rootParent = this };
            RegisterCollection(true, syndicates);
            senTable = new MireNix.Model.SensitivityTable() { ProjectData = this };
            senGraph1 = new MireNix.Model.SensitivityGraph() { ProjectData = this };
            senGraph2 = new MireNix.Model.SensitivityGraph() { ProjectData = this };

            // Set unit numbers
            _unitNumbers = new UnitNumberCollection() { Parent = this };
            RegisterCollection(true, _unitNumbers);
        } 

        /// <summary>
        /// Passes false to the same registration methods for the unit numbers, financiers,
        /// transactions and working week.
        /// </summary>
        ~Project()
        {
            RegisterCollection(false, _unitNumbers);
            RegisterCollection(false, syndicates);
            RegisterCollection(false, transactions);
            Register(false, workingWeek);
        }
        #endregion

        #region Deprecated Objects
        /// <summary>
        /// Only the second constructor or deserialization sets this, so a project built with the
        /// parameterless constructor leaves it null.
        /// </summary>
        internal Dictionary<string, string> _accountOrderCollection;

        #endregion

        #region Objects - Core
        /// <summary>
        /// projectStart and projectStop bound the project; the ProjectStarts and ProjectStops
        /// setters keep start strictly before stop, and both are written to the file as
        /// ProjectProjectStart and ProjectProjectStop.
        /// </summary>
        internal DateTime projectStart;
        internal DateTime projectStop;
        /// <summary>
        /// Supplies the cash accounts and cash relationships that every time period is given, and
        /// the FinanceCosts accounts used to find the finance-cost system transaction.
        /// </summary>
        internal ProjectLedger ledger;
        internal ReportStyleCollection reportStyles;
        internal SyndicateCollection syndicates;
        /// <summary>
        /// Null until InitiateProject creates it or the serialization constructor loads it; code
        /// here that reads the field directly relies on one of those having run.
        /// </summary>
        protected Brivero.DCF.Model.TransactionCollection transactions;
        /// <summary>
        /// A single template period that InitiateProject gives the consumption tax and cash
        /// accounts; the report master builds standard layouts from it, while timePeriods holds the
        /// real per-month periods made by SetDiscountedCashFlow.
        /// </summary>
        internal TimePeriod timePeriod;
        internal TimePeriods timePeriods;
        #endregion

        #region Objects - Specific to Forecasting
        /// <summary>
        /// Per-frequency lists of GST refund results. Each property creates its list on first read,
        /// and assigning null through a setter only makes the next read create a fresh empty list.
        /// </summary>
        internal List<GSTRefundModel> listGSTRefundMonthly;
        internal List<GSTRefundModel> listGSTRefundQuarterly;
        internal List<GSTRefundModel> listGSTRefundYearly;
        internal List<GSTRefundModel> listGSTRefundUserdefined;
        internal List<GanttRowAndTag> listGanttRowAndTag;

        public List<GSTRefundModel> ListGSTRefundMonthly
        {
            get { return listGSTRefundMonthly ?? (listGSTRefundMonthly = new List<GSTRefundModel>()); }
            set { listGSTRefundMonthly = value; }
        }

        public List<GSTRefundModel> ListGSTRefundQuarterly
        {
            get { return listGSTRefundQuarterly ?? (listGSTRefundQuarterly = new List<GSTRefundModel>()); }
            set { listGSTRefundQuarterly = value; }
        }

        public List<GSTRefundModel> ListGSTRefundYearly
        {
            get { return listGSTRefundYearly ?? (listGSTRefundYearly = new List<GSTRefundModel>()); }
            set { listGSTRefundYearly = value; }
        }

        public List<GSTRefundModel> ListGSTRefundUserdefined
        {
            get { return listGSTRefundUserdefined ?? (listGSTRefundUserdefined = new List<GSTRefundModel>()); }
            set { listGSTRefundUserdefined = value; }
        }

        public List<GanttRowAndTag> ListGanttRowAndTag
        {
            get { return listGanttRowAndTag ?? (listGanttRowAndTag = new List<GanttRowAndTag>()); }
            set { listGanttRowAndTag = value; }
        }
        #endregion

        #region Objects - Specific to GTP.ItemLinks
        /// <summary>
        /// Serialized copy of the Gantt control's links, keyed by each transaction's Notes. Save
        /// rebuilds it from the control and ExtractLinkedToItem reads it. The initializer also runs
        /// before the serialization constructor, so every project starts with an empty collection.
        /// </summary>
        internal TransactionTimeLinks timeLinks = new TransactionTimeLinks();

        [Description("Defines links between two gantt row items")]
        [Category("Settings")]
        public TransactionTimeLinks TimeLinks
        {
            get { return timeLinks; }
            set { timeLinks = value; }
        }

        /// <summary>
        /// Casts the base-class parent; with no parent this returns null.
        /// </summary>
        [Browsable(false)]
        public MasterProject MasterProject
        {
            get { return (MasterProject)this.parent; }
        }
        #endregion

        #region Objects - Specific to External Classes / Interface
        /// <summary>
        /// Stays null until the Gantt property is set; the link rebuild methods check for that
        /// before touching the control.
        /// </summary>
        internal PlexityHide.GTP.Gantt gantt;

        [Browsable(false)]
        public PlexityHide.GTP.Gantt Gantt
        {
            get { return gantt; }
            // Assigning a control expands every row and replaces its grid columns with the four
            // project columns. A failure is logged and shown to the user instead of thrown, so
            // gantt may already be assigned when setup stops part way.
            set
            {
                try
                {
                    gantt = value;
                    gantt.Grid.GridStructure.ExpandAll(true);
                    InitializeGridColumns();
                }
                catch (Exception ex)
                {
                    Logger.Error("Project.Gantt", ex);
                    BriveroState.MessageDisplay.ErrorMessage(ex.Message);
                }
            }
        }
        #endregion

        #region Methods - Gantt Grid
        /// <summary>
        /// Clears the existing columns first, so assigning the same control again does not add
        /// duplicates. The order of the Add calls at the end sets the on-screen order: Task Name,
        /// Duration, Start, End.
        /// </summary>
        private void InitializeGridColumns()
        {
            gantt.GridProperties.Columns.Clear();
            
            GridColumn colTitle = new GridColumn();
            GridColumn colDuration = new GridColumn();
            GridColumn colStart = new GridColumn();
            GridColumn colEnd = new GridColumn();

            // Column properties
            colTitle.AllowMove = true;
            colTitle.AllowResize = true;
            colTitle.ColumnDerivedFromDS = false;
            colTitle.CurrentSortState = 0;
            colTitle.DesiredSize = 0;
            colTitle.Hide = false;
            colTitle.LayoutName = "Default";
            colTitle.ReadOnly = false;
            colTitle.SortEnable = false;
            colTitle.Title = "Task Name";
            // Only the title column has Tree set, so it carries the row hierarchy. It has no
            // DataSourceColumn, while the other three bind by field name.
            colTitle.Tree = true;
            colTitle.Type = CellType.Default;
            colTitle.Width = 150;
            colTitle.WrapHeaderText = false;

            colDuration.AllowMove = true;
            colDuration.AllowResize = true;
            colDuration.ColumnDerivedFromDS = false;
            colDuration.CurrentSortState = 0;
            // The Duration, Start and End strings must match the field names of the grid's data
            // source for the cells to fill.
            colDuration.DataSourceColumn = "Duration";
            colDuration.DataSourceColumnType = null;
            colDuration.DesiredSize = 0;
            colDuration.Hide = false;
            colDuration.LayoutName = "Default";
            colDuration.ReadOnly = false;
            colDuration.SortEnable = false;
            colDuration.Title = "Duration";
            colDuration.Tree = false;
            colDuration.Width = 50;
            colDuration.WrapHeaderText = false;

            colStart.AllowMove = true;
            colStart.AllowResize = true;
            colStart.ColumnDerivedFromDS = false;
            colStart.CurrentSortState = 0;
            colStart.DataSourceColumn = "Start";
            colStart.DataSourceColumnType = null;
            colStart.DesiredSize = 0;
            colStart.Hide = false;
            colStart.LayoutName = "Default";
            colStart.ReadOnly = false;
            colStart.SortEnable = false;
            colStart.Title = "Start";
            colStart.Tree = false;
            // Start and End use the date cell type; Duration keeps the default type.
            colStart.Type = CellType.Date;
            colStart.Width = 100;
            colStart.WrapHeaderText = false;

            colEnd.AllowMove = true;
            colEnd.AllowResize = true;
            colEnd.ColumnDerivedFromDS = false;
            colEnd.CurrentSortState = 0;
            colEnd.DataSourceColumn = "End";
            colEnd.DataSourceColumnType = null;
            colEnd.DesiredSize = 0;
            colEnd.Hide = false;
            colEnd.LayoutName = "Default";
            colEnd.ReadOnly = false;
            colEnd.SortEnable = false;
            colEnd.Title = "End";
            colEnd.Tree = false;
            colEnd.Type = CellType.Date;
            colEnd.Width = 100;
            colEnd.WrapHeaderText = false;

            // Add columns to the grid
            gantt.GridProperties.Columns.Add(colTitle);
            gantt.GridProperties.Columns.Add(colDuration);
            gantt.GridProperties.Columns.Add(colStart);
            gantt.GridProperties.Columns.Add(colEnd);
        }
        #endregion

        #region Properties - Project

        /// <summary>
        /// Whole days between projectStart and projectStop, truncated. The default twelve-month
        /// span gives 365, or 366 when it includes 29 February.
        /// </summary>
        [Description("Expected project life in years"), Category("Results - Timing")]
        public long ProjectDays
        {
            get
            {
                return (projectStop.Subtract(projectStart)).Days;
            }
        }

        /// <summary>
        /// Working months come from the working week, using the master project's calendar, week
        /// rule and first day of the week. With no parent it returns 0, and SetDiscountedCashFlow
        /// then builds a single period.
        /// </summary>
        [Description("Expected project duration in months"), Category("Results - Timing")]
        public long ProjectMonths
        {
            get
            {
                // To retrieve working months we need details from the calender, we can find that at the master
                MasterProject masterProject = (MasterProject)this.parent;

                if (masterProject == null)
                    return 0;

                return workingWeek.GetWorkingMonths(projectStart, projectStop, masterProject.calender, masterProject.calenderWeekRule, masterProject.dayOfTheWeek);
            }
        }

        /// <summary>
        /// Weeks and working days come from the working week alone and do not need the master
        /// project.
        /// </summary>
        [Description("Expected project life in weeks"), Category("Results - Timing")]
        public long ProjectWeeks
        {
            get
            {
                return workingWeek.GetWorkingWeeks(projectStart, projectStop);
            }
        }

        [Description("Expected number of working days"), Category("Results - Timing")]
        public long ProjectWorkingDays
        {
            get
            {
                return (workingWeek.GetWorkingDays(ProjectStarts, projectStop));
            }
        }

        [Description("Expected project start date"), Category("Details")]
        public DateTime ProjectStarts
        {
            get
            {
                return projectStart;
            }

            // A new start is accepted only when it is strictly before projectStop; otherwise the
            // old value stays and a message names the current end date. For example, with a stop
            // on the 10th, a start on the 10th is refused.
            set
            {
                try
                {
                    if (value < projectStop)
                    {
                        projectStart = value;

                        // The period rebuild and change notice run only when IsDateRegistered is
                        // true, so dates set before that leave timePeriods unchanged.
                        if (IsDateRegistered)
                        {
                            SetDiscountedCashFlow();
                            DateItemChanged();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please enter a date that is less than the project end date i.e. " + projectStop.ToString("dd/MM/yyyy"));
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [Description("Expected project end date"), Category("Details")]
        public DateTime ProjectStops
        {
            get
            {
                return projectStop;
            }

            set
            {
                try
                {
                    // Mirrors ProjectStarts: the stop must be strictly after projectStart, and
                    // periods are rebuilt only when IsDateRegistered is true.
                    if (value > projectStart)
                    {
                        projectStop = value;

                        if (IsDateRegistered)
                        {
                            SetDiscountedCashFlow();
                            DateItemChanged();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please enter a date that is greater than the project start date i.e. " + projectStart.ToString("dd/MM/yyyy"));
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Every read refreshes the collection before returning it, so loops such as the one in
        /// RemoveTransaction see refreshed contents; code that uses the field skips that refresh.
        /// </summary>
        public Brivero.DCF.Model.TransactionCollection Transactions
        {
            get
            {
                transactions.Refresh();
                return transactions;
            }
        }

        public ProjectLedger Ledger
        {
            get
            {
                return this.ledger;
            }
        }

        public ReportStyleCollection ReportStyles
        {
            get
            {
                return reportStyles;
            }
        }

        public SyndicateCollection Financing
        {
            get
            {
                return this.syndicates;
            }
        }

        public Dictionary<string, string> AccountOrderCollection
        {
            get
            {
                return _accountOrderCollection;
            }
        }

        /// <summary>
        /// Setting a financier rebuilds the periods, because each TimePeriod captures Financier
        /// when SetDiscountedCashFlow creates it. It then recalculates so the new financier's
        /// drawdowns and costs are applied.
        /// </summary>
        [Description("Select appropriate finanicer that corresponds with this project?"), Category("Specify Defaults"), TypeConverter(typeof(FinanicerDropDownConverter))]
        public Syndicate Financier
        {
            get
            {
                return this.financier;
            }

            set
            {
                try
                {
                    financier = value;
                    SetDiscountedCashFlow();
                    Calculate();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        #endregion
        
        #region Properties - DCF Table
        // Object
        internal MireNix.Model.SensitivityTable senTable;
        internal MireNix.Model.SensitivityGraph senGraph1;
        internal MireNix.Model.SensitivityGraph senGraph2;

        public MireNix.Model.SensitivityTable SensitivityTable
        {
            get
            {
                return senTable;
            }
        }

        public MireNix.Model.SensitivityGraph SensitivityGraph1
        {
            get
            {
                return senGraph1;
            }
        }

        public MireNix.Model.SensitivityGraph SensitivityGraph2
        {
            get
            {
                return senGraph2;
            }
        }

        // Variables
        internal bool graphInComparison;

        /// <summary>
        /// A new project leaves this false, while an opened file that lacks the value sets it to
        /// true.
        /// </summary>
        [DescriptionAttribute("Should cumulative cash flow be displayed in comparison graph")]
        [CategoryAttribute("Settings")]
        public bool GraphInComparison
        {
            get
            {
                return this.graphInComparison;
            }
            set
            {
                this.graphInComparison = value;
            }
        }

        #region Override specified project settings
        /// <summary>
        /// Each of these usage properties stores an enum value held by the base class. Only
        /// ConsumptionTaxUsage does more than store, also rebuilding the periods.
        /// </summary>
        [Category("Specify Settings"), DefaultValue(CommonAssumptionEnum.MasterProject), DescriptionAttribute("You have the ability to override specified default settings set in master project.  You do this by defining from within this project, your new requirement.  In 'Settings' add your new item, in 'Specify Defaults' defined the item, and change this property to read 'Project'.")]
        public CommonAssumptionEnum CashRateUsage
        {
            get
            {
                return useMasterProjectCashRate;
            }
            set
            {
                try
                {
                    useMasterProjectCashRate = value;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [Category("Specify Settings"), DefaultValue(CommonAssumptionEnum.MasterProject), DescriptionAttribute("You have the ability to override specified default settings set in master project.  You do this by defining from within this project, your new requirement.  In 'Settings' add your new item, in 'Specify Defaults' defined the item, and change this property to read 'Project'.")]
        public CommonAssumptionEnum ConsumptionTaxUsage
        {
            get
            {
                return useMasterProjectConsumptionTax;
            }
            // The rebuild is needed because SetDiscountedCashFlow reads ConsumptionTax both for
            // each period's tax calculations and for the tax periods that can lengthen the
            // cash-flow range.
            set
            {
                try
                {
                    useMasterProjectConsumptionTax = value;
                    SetDiscountedCashFlow();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [Category("Specify Settings"), DefaultValue(CommonAssumptionEnum.MasterProject), DescriptionAttribute("You have the ability to override specified default settings set in master project.  You do this by defining from within this project, your new requirement.  In 'Settings' add your new item, in 'Specify Defaults' defined the item, and change this property to read 'Project'.")]
        public CommonAssumptionEnum CPIUsage
        {
            get
            {
                return useMasterProjectCPI;
            }
            set
            {
                try
                {
                    useMasterProjectCPI = value;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [Category("Specify Settings"), DefaultValue(CommonAssumptionEnum.MasterProject), DescriptionAttribute("You have the ability to override specified default settings set in master project.  You do this by defining from within this project, your new requirement.  In 'Settings' add your new item, in 'Specify Defaults' defined the item, and change this property to read 'Project'.")]
        public CommonAssumptionEnum BenchMarkUsage
        {
            get
            {
                return useMasterProjectBenchMark;
            }
            set
            {
                try
                {
                    useMasterProjectBenchMark = value;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [Category("Specify Settings"), DefaultValue(CommonAssumptionEnum.MasterProject), DescriptionAttribute("You have the ability to override specified default settings set in master project.  You do this by defining from within this project, your new requirement.  In 'Settings' add your new item, in 'Specify Defaults' defined the item, and change this property to read 'Project'.")]
        public CommonAssumptionEnum StateRegionUsage
        {
            get
            {
                return useMasterProjectStateRegion;
            }
            set
            {
                try
                {
                    useMasterProjectStateRegion = value;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [Category("Specify Settings"), DefaultValue(CommonAssumptionEnum.MasterProject), DescriptionAttribute("You have the ability to override specified default settings set in master project.  In 'Specify Defaults' define new setting and change this property to read 'Project'.")]
        public CommonAssumptionEnum ReportStyleUsage
        {
            get
            {
                return useMasterProjectReportStyle;
            }
            set
            {
                try
                {
                    useMasterProjectReportStyle = value;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [Category("Specify Settings"), DefaultValue(CommonAssumptionEnum.MasterProject), DescriptionAttribute("You have the ability to override specified default settings set in master project.  In 'Specify Defaults' define new setting and change this property to read 'Project'.")]
        public CommonAssumptionEnum HurdleUsage
        {
            get
            {
                return useMasterProjectHurdleRate;
            }
            set
            {
                try
                {
                    useMasterProjectHurdleRate = value;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        [Category("Specify Settings"), DefaultValue(CommonAssumptionEnum.MasterProject), DescriptionAttribute("You have the ability to override specified default settings set in master project.  In 'Specify Defaults' define new setting and change this property to read 'Project'.")]
        public CommonAssumptionEnum HurdleAnnualisationUsage
        {
            get
            {
                return useMasterProjectHurdleAnnualisation;
            }
            set
            {
                try
                {
                    useMasterProjectHurdleAnnualisation = value;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        #endregion
        #endregion
        
        #region Properties - Unit Numbers
        /// <summary>
        /// Created and registered in both constructors; on open it is read from ProjectUnitNumbers,
        /// or replaced by an empty collection when that key is missing.
        /// </summary>
        internal UnitNumberCollection _unitNumbers;

        public Brivero.DCF.Model.UnitNumberCollection UnitNumbers
        {
            get
            {
                return this._unitNumbers;
            }
        }
        #endregion

        #region Properties - Report template
        /// <summary>
        /// Passed to the report master when standard layouts are built; it stays null when an
        /// opened file lacks the value.
        /// </summary>
        internal string reportTemplate;

        [Description("Describes the Report template to be used in the project"), Category("Specify Defaults")]
        [Browsable(false)]
        public string ReportTemplate
        {
            get
            {
                return this.reportTemplate;
            }
            set
            {
                this.reportTemplate = value;
            }
        }

        [Description("Describes the periods that will be displayed in the DCF Report"), Category("Specify Defaults")]
        [Browsable(false)]
        public int EveryDCF
        {
            get
            {
                return this.everyDCF;
            }
            set
            {
                this.everyDCF = value;
            }
        }
        /// <summary>
        /// The initializer also runs before the serialization constructor, so a file without an
        /// everyDCF value keeps 1.
        /// </summary>
        internal int everyDCF = 1;
        #endregion

        #region Methods - DCF
        /// <summary>
        /// Converts the base-class Hurdle rate with AnulaisedRate, so the choice between simple and
        /// compound conversion follows HurdleAnnualisation.
        /// </summary>
        public double HurdleAnualised()
        {
            return AnulaisedRate(this.Hurdle);
        }
        
        /// <summary>
        /// Turns a yearly rate into a per-month rate, using the number of months the calendar gives
        /// for the year of projectStart. With 12 months and a rate of 0.12, the simple branch gives
        /// 0.01 and the compound branch gives 1.12 raised to 1/12, minus 1, about 0.00949. Any
        /// error shows a message and returns 0.
        /// </summary>
        public double AnulaisedRate(double rateToConvert)
        {
            try
            {
                int year = calender.GetYear(projectStart);
                int months = calender.GetMonthsInYear(year);
                double months2 = Convert.ToDouble(months);
                double annualisedRate = 0;

                // A HurdleAnnualisation of 0 selects simple division; any other value selects
                // compounding.
                if (HurdleAnnualisation == 0)
                {
                    // Simple annualisation
                    annualisedRate = rateToConvert / months;
                }
                else
                {
                    // Compound annualisation
                    double p1 = 1.0 / months2;
                    // The compound result is the monthly rate r for which (1 + r) raised to the
                    // number of months equals 1 plus the yearly rate.
                    annualisedRate = (Math.Pow(1 + rateToConvert, p1)) - 1;
                }

                return annualisedRate;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return 0;
            }
        }
        #endregion

        #region Methods - DCF generator
        /// <summary>
        /// Initiates the project calculations, rates and time periods
        /// </summary>
        /// <param name="map"></param>
        public void InitiateProject(string map)
        {
            try
            {
                // Events stay off while the collections are rebuilt, so the intermediate changes
                // do not start recalculation. They are turned back on just before the financier
                // calculates.
                disableEvents = true;
                // Check to see if transaction need to be initialised
                if (transactions == null)
                {
                    // Created and registered only once; later calls reuse the existing collection
                    // and its contents.
                    transactions = new Brivero.DCF.Model.TransactionCollection() { Parent = this };
                    RegisterCollection(true, transactions);
                }

                if (transactions.Count > 0)
                {
                    // Collection events are suppressed only around RecalculateAll.
                    // Percentage-based costs are then worked out from the recalculated
                    // transactions.
                    transactions.disableEvents = true;
                    transactions.RecalculateAll();
                    transactions.disableEvents = false;
                    CalculateTransactionPercentages();
                }

                // Initialise a time period
                timePeriod = new TimePeriod() { gstCals = ConsumptionTax };
                // The template period gets the project's consumption tax and cash accounts;
                // existing report styles and new standard layouts are built against it.
                timePeriod.AddCashAccounts(ledger.CashRelationships, ledger.CashAccounts);

                // Initialise the range of time periods
                timePeriods = new TimePeriods() { Parent = this };

                // Check that report styles already contain default calculations
                if (reportStyles.Count > 0)
                {
                    // Styles that already exist, such as those loaded from a file, are pointed at
                    // the new template period and period range because both objects have just been
                    // replaced.
                    reportStyles.ReInitiateTimePeiod(this.timePeriod, this.timePeriods);
                }

                // Create the periods
                SetDiscountedCashFlow();

                // Now we need to initialise some report styles
                if (reportStyles.Count == 0)
                {
                    // Standard styles are built only when none exist, after SetDiscountedCashFlow
                    // has run. Unlike RecreateReportStyles, this passes the map string to the
                    // report master.
                    ReportMaster reportMaster = new ReportMaster(reportStyles, timePeriod, ledger.CashAccounts, map);
                    reportMaster.InitaliseStandardReportLayouts(this.ReportTemplate);
                    reportStyles.ReInitiateRootParent(this);
                }

                // To pass on project details to the financier, we need to do this to calculate on DCF
                syndicates.ResetParentRelationships(this, this);

                // Calculate things again
                disableEvents = false;
                // The financier calculates only after events are back on. With no financier
                // selected, the project is set up without any financing calculation.
                if (financier != null)
                {
                    financier.Calculate();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// Reinitiate report styles
        /// </summary>
        public void RecreateReportStyles()
        {
            // Discards all styles and rebuilds the standard layouts from the template period
            // created by InitiateProject and from ReportTemplate, then re-links them to this
            // project.
            try
            {
                reportStyles.Clear();
                ReportMaster reportMaster = new ReportMaster(reportStyles, timePeriod, ledger.CashAccounts);
                reportMaster.InitaliseStandardReportLayouts(this.ReportTemplate);
                reportStyles.ReInitiateRootParent(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// Removes a transaction from the collection
        /// </summary>
        /// <param name="tran">Transaction to be removed</param>
        /// <returns>Indicator - True for successfull removal, otherwise False</returns>
        public bool RemoveTransaction(Transaction tran)
        {
            try
            {
                // Starts by dropping tran from the relationship list of every percentage-based
                // cost, so no remaining cost is computed from it. The loop goes through the
                // Transactions property, which refreshes the collection first.
                foreach (Transaction trantotest in Transactions)
                {
                    if (trantotest.Cost is CostPercentageOf)
                    {
                        // Find 'CostPercentageOf' relationships
                        ArrayList toRemove = ((CostPercentageOf)trantotest.Cost).Relationships;
                        foreach (object check in toRemove)
                        {
                            if (check is Transaction)
                            {
                                if ((Transaction)check == tran)
                                {
                                    // Remove relatioship to soon to be dereferenced transaction because of percentages
                                    toRemove.Remove(check);
                                    // Breaking right after Remove is required because changing an
                                    // ArrayList while a foreach walks it throws; it also means at
                                    // most one entry for tran is removed from each list.
                                    break;
                                }
                            }
                        }
                    }
                }

                // Remove reference to transaction from the account that knows about it
                if (tran.account != null)
                {
                    // The account keeps its own list of transactions, so the reference is removed
                    // there as well as from the project collection.
                    tran.account.transactions.Remove(tran);
                }

                // Remove the item from the transaction collection
                transactions.Remove(tran);

                // Raise transaction removed event for others to know
                RaiseTransactionRemoved(tran);

                // Indicate that item has been successfully removed
                return true;
            }
            catch (Exception ex)
            {
                // Failures go to the console only; callers learn of them from the false return.
                Console.WriteLine("Error deleting transaction: " + tran.ToString() + " : " + ex.Message.ToString());

                // Indicate that item could not be removed, maintaining previous state
                return false;
            }
        }

        /// <summary>
        /// Rebuilds timePeriods as one period per calendar month, starting in the month of
        /// projectStart. It does nothing until InitiateProject has created timePeriods. The month
        /// count is ProjectMonths, or a longer span when the last consumption-tax refund falls
        /// after projectStop. The loop includes both ends, so periods + 1 periods are made.
        /// </summary>
        public void SetDiscountedCashFlow()
        {
            try
            {
                if (timePeriods != null)
                {
                    // Clear the project periods
                    timePeriods.Clear();

                    // Determine how many points to add, periods cannont be less than 1
                    DateTime newStart;
                    int periods = 0;

                    // With no tax periods, the span is the working-month count taken from the
                    // master project.
                    if (ConsumptionTax.taxPeriods.Count == 0)
                    {
                        periods = (int)this.ProjectMonths;
                    }
                    else
                    {
                        // Get the last Refund payper date, and use that date to determine the span of the DCF, when this is more than the project dates
                        DateTime lastGSTRefundDate = ConsumptionTax.taxPeriods.Cast<TaxPeriod>().Select(c => c.RefundPaymentDate).Max();
                        // Only a refund date after projectStop lengthens the range, so that refund
                        // still falls inside a period. Example: a start in March of year Y and a
                        // last refund in February of year Y + 1 give (1 × 12) + (2 − 3) = 11, so
                        // the periods run from March through February.
                        if (lastGSTRefundDate > projectStop)
                        {
                            // GST refund is due after the project end date
                            periods = ((lastGSTRefundDate.Year - projectStart.Year) * 12) + (lastGSTRefundDate.Month - projectStart.Month);
                        }
                        else
                        {
                            // GST refund is due before the project end date
                            periods = (int)this.ProjectMonths;
                        }
                    }

                    newStart = projectStart;

                    // Example: periods = 2 with a start in January gives January, February and
                    // March. Each period begins on day 1 even when projectStart is mid-month, and
                    // ends on the month's last day as the calendar gives it.
                    for (int months = 0; months <= periods; months++)
                    {
                        if (months != 0)
                        {
                            // Each offset is taken from projectStart rather than from the previous
                            // date; only the resulting year and month are used below.
                            newStart = projectStart.AddMonths(months);
                        }
                        
                        // Each period captures the current Financier and ConsumptionTax when it is
                        // created, which is why changing the financier or the consumption tax
                        // usage rebuilds the periods.
                        TimePeriod period = new TimePeriod()
                        {
                            Project = this,
                            syndicate = this.Financier,
                            gstCals = this.ConsumptionTax
                        };
                        period.AddCashAccounts(this.Ledger.CashRelationships, this.Ledger.CashAccounts);
                        // Period holds the calendar month number, 1 to 12, so the same number
                        // repeats across years.
                        period.Period = newStart.Month;
                        period.StartPeriod = new DateTime(newStart.Year, newStart.Month,1);
                        period.EndPeriod = new DateTime(newStart.Year, newStart.Month, calender.GetDaysInMonth(newStart.Year, newStart.Month));
                        timePeriods.Add(period);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Methods - Misc
        /// <summary>
        /// Returns Description, the same value SaveAs uses to suggest a file name.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
        
        /// <summary>
        /// Gives the cost object, name.
        /// </summary>
        /// <returns>a cost object</returns>
        public override string ClassName()
        {
            return "Project";
        }

        /// <summary>
        /// The order matters. Percentage-based costs are worked out first, then financing, which
        /// reads transaction and period totals, then each period loads its results. An error stops
        /// the rest of the chain and is shown in a message box.
        /// </summary>
        public override void OnCalculate()
        {
            try
            {
                base.OnCalculate();

                // Calculate everything at the project level
                CalculateTransactionPercentages();

                // Now Calculate the investment DCF
                CalculateFinancing();

                timePeriods.LoadTimeResults();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Calculates the cost of every transaction that is a percentage of other transactions
        /// </summary>
        public void CalculateTransactionPercentages()
        {
            try
            {

                // ToList takes a snapshot of the matching transactions before any CalculateCost
                // runs, so the loop does not walk the live collection.
                foreach (Transaction pool in transactions.Cast<Transaction>().Where(c => c.cost is CostPercentageOf).ToList())
                {
                    pool.CalculateCost();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// Calculates the project finance requirements
        /// </summary>
        internal void CalculateFinancing()
        {
            try
            {
                // Each early return leaves the financier's drawdowns untouched. With no financier,
                // no loans or no finance-cost transaction, nothing is financed.
                if (financier == null)
                {
                    return;
                }

                if (financier.loans == null)
                {
                    return;
                }

                if (financier.loans.Count == 0)
                {
                    return;
                }

                // There needs to be at least on loan account with transctions

                // Look for a transaction that represents 'Finance Costs'
                if (FinanceSystemTransaction() == null)
                {
                    // The call in the condition above has side effects: it finds or creates the
                    // finance-cost system transaction and clears its transaction periods. It
                    // returns null only without a ledger or FinanceCosts accounts, because its
                    // error path returns a new TransactionSystem.
                    return;
                }

                // Need to reinitialise the finanicals
                financier.ResetLoanSetting();

                // Get how the funds are to be sourced
                FundFromEnum sourcing = financier.fundFrom;

                // Should we even be here?
                {
                    // Without periods nothing is drawn and repayment is not evaluated.
                    if (timePeriods == null)
                    {
                        return;
                    }

                    // For each period, drawdowns are added to the financier's projectDrawdowns and
                    // CalculationFinance then runs for that period with CashRate. The drawdown
                    // list grows across periods rather than being reset per period.
                    foreach (TimePeriod tp in timePeriods)
                    {
                        // Calculate project drawdowns per period
                        // Attributes: Start date, Span of time, Where to source - expenses, income

                        // We need to initiate this value first off as -1, this is so that we can ignore periods which we cannot do negative expenses
                        // because of the DCF, what if we have an initial investment period
                        tp.totalCashFlowDrawn = -1;
                        
                        // Are we sourcing funds from on account?
                        if (sourcing == FundFromEnum.SelectedExpenses)
                        {
                            // Identify each of the accounts
                            foreach (Transaction tran in transactions)
                            {
                                // SelectedExpenses: each transaction on an expense account that
                                // has periods adds its own drawdown, equal to its total between
                                // this period's start and end dates.
                                if (tran.account != null)
                                {
                                    // Transaction names are cut at the first '~', so a description
                                    // of 'Fit out~2' is recorded as 'Fit out'; the account name is
                                    // recorded alongside it.
                                    if ((tran.account.AccountClassification == AccountClasificationEnum.Expense) && (tran.transactionPeriods.Count > 0))
                                    {
                                        // Has this period got some costs attached to it
                                        decimal acctCost = 0;
                                        acctCost = tran.transactionPeriods.Total(tp.startPeriod, tp.endPeriod);
                                        // Zero totals pass this check, so an expense transaction
                                        // with no cost in the period still adds a zero drawdown;
                                        // only negative totals are skipped.
                                        if (acctCost >= 0)
                                        {
                                            // Add the account cost details to the loan collection
                                            FinanceItem fi = new FinanceItem()
                                            {
                                                start = tp.startPeriod,
                                                stop = tp.endPeriod,
                                                amount = acctCost,
                                                transactionName = tran.Description.Contains("~") ? tran.Description.Substring(0, tran.Description.IndexOf('~')) : tran.Description,
                                                accountName = tran.account.Description.ToString()
                                            };

                                            // So the syndicate is the important bit, the other bits are here for future reference in case we want to know what track this particular finance was used
                                            financier.projectDrawdowns.Add(fi);
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            // We need to get more details on where this loan has to be sourced
                            FinanceItem first = new FinanceItem()
                            {
                                start = tp.startPeriod,
                                stop = tp.endPeriod
                            };

                            // So the syndicate is the important bit, the other bits are here for future reference in case we want to know what track this particular finance was used
                            if (sourcing == FundFromEnum.Expenses)
                            {
                                // Expenses: the drawdown is the period's total expenses from
                                // TotalExpenses(0).
                                first.amount = tp.TotalExpenses(0);
                            }
                            else
                            {
                                decimal netProfit = 0;
                                // Any other sourcing funds only a loss. A net profit before
                                // finance of -5000 gives a drawdown of 5000, while a profit leaves
                                // the amount unset.
                                netProfit = tp.NetProfitBeforeFinance();

                                if (netProfit < 0)
                                {
                                    // Add the account cost details to the loan collection
                                    first.amount = Math.Abs(netProfit);
                                }
                            }

                            // This branch adds exactly one drawdown per period, including periods
                            // with nothing to fund.
                            financier.projectDrawdowns.Add(first);
                        }

                        // We need to ensure that the drawdowns are correctly adjusted prior to running the calcuation against the period
                        // Calcuate the project funding costs
                        financier.CalculationFinance(tp, CashRate);

                        // Assign the syndicate to the time period
                        timePeriod.syndicate = financier;
                    }
                }

                // Evaluate Project - Repayment, this needs to be done from the final period first.
                // Using equity in the first instance and then debt
                if (timePeriods.Count > 0)
                {
                    // Repayment is evaluated once, from the last period, after drawdowns for every
                    // period have been added.
                    financier.RepaymentEquityPartners(timePeriods[timePeriods.Count - 1]);
                }

                // Are there any funds remaining from the project after completion, they need to be baked into the system.
                // Useful for taxation calculations

                // We need to find _again_ the transaction system - thats 'Finance Costs' _could_ of been dereferenced
                MireNix.Ledger.Account current;
                // The finance-cost transaction is looked up again rather than reused; when one is
                // found, correcting its finance dates is the last step.
                TransactionSystem financeCost = GetCurrentTransactionSystem(this.ledger.CashRelationships.FinanceCosts, out current);
                if (financeCost != null)
                {
                    financeCost.CorrectFinanceDates();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// A special instance of transaction that derives from transaction system - system level transaction details
        /// </summary>
        /// <returns></returns>
        internal TransactionSystem FinanceSystemTransaction()
        {
            // Returns null only when there is no ledger or no FinanceCosts accounts. Otherwise
            // SystemTransaction hands back either the existing system transaction with its periods
            // cleared or a newly added one.
            try
            {
                if (ledger == null)
                {
                    return null;
                }

                if (ledger.CashRelationships.FinanceCosts == null)
                {
                    return null;
                }

                AccountCollection accounts = this.ledger.CashRelationships.FinanceCosts;
                return SystemTransaction(accounts);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // On error a new, unattached TransactionSystem is returned, which
                // CalculateFinancing treats as present.
                return new TransactionSystem();
            }

        }
        #endregion

        #region Methods - file control
        /// <summary>
        /// Deserializes a project from a file and returns it, or returns null after showing a
        /// message when the file is missing or cannot be read. The binder is a custom
        /// SerializationBinder that resolves the type names recorded in the file. After loading,
        /// the ledger's accounts are re-initialised and savePath is set so that Save writes back to
        /// the same file.
        /// </summary>
        internal static Project Open(string fileName)
        {
            Project proj = null;
            try
            {
                Console.WriteLine("* Starting opening file on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
                using (Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
                {
                    BinaryFormatter binFormatter = new BinaryFormatter { Binder = new CalmeviaVersionToBriveroVersionDeserializationBinder() };
                    proj = (Project)binFormatter.Deserialize(stream);
                }
                proj.ledger.ReInitaliseAccountsAfterDeserialization();
                proj.savePath = fileName;
                Console.WriteLine("*** Open finised on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
            }
            catch (FileNotFoundException ex)
            {
                Console.WriteLine("** Error opening on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
                MessageBox.Show(ex.Message + "\r\rSince an error occurred creating a new project file, Feasibility will create a blank project file instead.", "MireNix - File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                Console.WriteLine("** Error opening on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
                MessageBox.Show("Error importing data" + "\r\r" + ex.ToString() + (13).ToString() + "\r" + ex.StackTrace.ToString(), "General Exception", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                Console.WriteLine("**-** Stream closed on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
            }

            return proj;
        }

        /// <summary>
        /// Asks for a file, starting in the configured projects folder; it returns null if the
        /// dialog is cancelled or opening fails.
        /// </summary>
        public static Project Open()
        {
            Project proj = null;
            try
            {
                using (OpenFileDialog open = new OpenFileDialog())
                {
                    open.Filter = projectDialogFileTypes;
                    open.FileName = "";
                    open.DefaultExt = projectDefaultTempateExtension;
                    open.CheckFileExists = true;
                    open.CheckPathExists = true;
                    open.RestoreDirectory = true;
                    open.InitialDirectory = BriveroState.Instance.ApplicationSettings.projects;

                    if (open.ShowDialog() == DialogResult.OK)
                    {
                        proj = Open(open.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Messages message = new Messages();
                message.ErrorMessageGeneral(ex);
            }

            return proj;
        }

        /// <summary>
        /// Loads the normal project file kept in the application's startup folder, so this starting
        /// project comes from that saved file rather than from the constructor defaults.
        /// </summary>
        internal static Project NewProjectNormal()
        {
            return Open(System.Windows.Forms.Application.StartupPath.ToString() + "\\" + MainApplication.projectNormal);
        }

        /// <summary>
        /// BeforeSave listeners run first. Then the Gantt links are copied into timeLinks, because
        /// only timeLinks is serialized. FileMode.Create replaces any existing file. The method
        /// returns true only when serialization completes; otherwise the error is shown and false
        /// is returned.
        /// </summary>
        internal bool Save(string fileName)
        {
            bool fileSaved = false;
            try
            {
                // OnBeforeSave - Raise event to all registered event listeners
                if (BeforeSave != null)
                {
                    BeforeSave(this, new EventArgs());
                }

                // Rebuild Transaction Time Links
                RebuildTransactionTimeLinksFromTimeItemLinks();

                Console.WriteLine("# Starting save project on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());

                using (Stream stream = File.Open(fileName, FileMode.Create))
                {
                BinaryFormatter binFormatter = new BinaryFormatter();
                binFormatter.Serialize(stream, this);
                }

                fileSaved = true;

                Console.WriteLine("### Project save finised on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("## Project - error saving file on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
                MessageBox.Show("Error while saving data: " + "\r\r" + ex.ToString());
            }
            finally
            {
                Console.WriteLine("##-## Stream closed on the " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
            }

            return fileSaved;
        }

        /// <summary>
        /// Writes to the path the project was opened from or last saved to; with no path it falls
        /// back to SaveAs.
        /// </summary>
        public bool Save()
        {
            if (savePath != "")
            {
                return Save(savePath.ToString());
            }
            else
            {
                return SaveAs();
            }
        }

        /// <summary>
        /// Templates start in the user templates folder and use filter 2 and the template
        /// extension. Projects start in the projects folder and use filter 1 and the project
        /// extension. A project that already has a path starts in that path's directory. The
        /// suggested name is Description plus the chosen extension.
        /// </summary>
        public bool SaveAs()
        {
            bool fileSaved = false;
            string newPath = "";

            try
            {
                using (SaveFileDialog sfd = new SaveFileDialog())
                {
                    sfd.Filter = CommonSettings.projectDialogFileTypes;
                    
                    if (savePath == "")
                    {
                        if (isTemplate == true)
                        {
                            sfd.InitialDirectory = BriveroState.Instance.ApplicationSettings.userTemplates;
                        }
                        else
                        {
                            sfd.InitialDirectory = BriveroState.Instance.ApplicationSettings.projects;
                        }
                    }
                    else
                    {
                        sfd.InitialDirectory = GetDirectoryPath();
                    }

                    if (isTemplate == true)
                    {
                        sfd.FilterIndex = 2;
                        sfd.DefaultExt = CommonSettings.projectDefaultTempateExtension;
                    }
                    else
                    {
                        sfd.FilterIndex = 1;
                        sfd.DefaultExt = CommonSettings.projectDefaultExtension;
                    }

                    sfd.FileName = description.ToString() + "." + sfd.DefaultExt;
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        newPath = sfd.FileName;
                        if (newPath != "")
                        {
                            fileSaved = Save(newPath);
                            // savePath takes the chosen file so later Save calls write there
                            // without asking.
                            savePath = newPath;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messages message = new Messages();
                message.ErrorMessageGeneral(ex);
            }

            return fileSaved;
        }
        #endregion

        #region Event Methods

        /// <summary>
        /// Something in the chain has changed, action a refresh .. well result of re-jiggling the calculations
        /// </summary>
        public void Refresh()
        {
            // Runs the base Calculate, the same recalculation the Financier setter triggers.
            Console.WriteLine("Project - Refresh called");
            this.Calculate();
        }
        #endregion

        #region Methods - Transactions
        #region Transaction

        public override void AfterCalculate()
        {
            base.AfterCalculate();
        }

        /// <summary>
        /// Creates a new transaction and associates it with the project
        /// </summary>
        /// <returns>New transaction</returns>
        public Transaction NewTransaction(MireNix.Ledger.Account accountAssociation)
        {
            // Creates a transaction starting and stopping at projectStart with duration 1 and adds
            // it with collection events off. It then assigns the account through the Account
            // property and raises TransactionAdded. Errors are shown, but the transaction is still
            // returned.
            Transaction tran = new Transaction();
            try
            {
                tran.disableEvents = true;

                // This needs to be above the account addition to generate (dummy children) inside the transaction
                tran.parent = this;
                tran.taskStart = projectStart;
                tran.taskStop = projectStart;
                tran.taskDuration = 1;

                // Add the transaction
                transactions.disableEvents = true;
                transactions.Add(tran);
                transactions.disableEvents = false;

                // We need to get the details of the _Brivero.Account from _BriveroAccount, the transaction has reference to the _Brivero.Account
                tran.Account = accountAssociation;

                // Need to see what else might be registered with transaction additions
                RaiseTransactionAdded(tran);

                tran.disableEvents = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return tran;
        }

        public Transaction NewTransaction()
        {
            // Uses the first sub-account under the expense accounts as the default account.
            return NewTransaction((MireNix.Ledger.Account)ledger.CashAccounts.Expenses.SubAccounts[0]);
        }

        /// <summary>
        /// Clones itemToCopy and points the copy, its cost and its recurrence at this project and
        /// at each other. It appends ' - Copy' to the description, adds the copy to the collection
        /// and to the original's account list, and raises TransactionAdded. There is no catch, so
        /// errors reach the caller, while the finally block still turns the copy's events back on.
        /// </summary>
        public void DuplicateTransaction(Transaction itemToCopy)
        {
            Transaction tran = null;
            try
            {
                tran = (Transaction)itemToCopy.Clone();
                tran.DisableEvents = true;
                tran.parent = this;
                tran.cost.parent = tran;
                tran.cost.rootParent = this;

                // Clone doesn't copy the percentage costs relationships
                if (tran.cost is CostPercentageOf)
                {
                    // The copy's relationship list is replaced with the original's entries, so
                    // both costs point at the same source transactions; the recalculation below
                    // then runs whether or not any were copied.
                    if ((((CostPercentageOf)tran.cost).Relationships != null) && (((CostPercentageOf)tran.cost).Relationships.Count > 0))
                    {
                        ((CostPercentageOf)tran.cost).Relationships.Clear();
                        ((CostPercentageOf)tran.cost).Relationships.AddRange(((CostPercentageOf)itemToCopy.cost).Relationships);
                    }

                    // Needed, no matter what because the cost amount for the transaction needs to be re-calculated
                    ((CostPercentageOf)tran.cost).RecalculateTransactions(this);
                }

                tran.Recurrence.parent = tran;
                tran.Description += " - Copy";

                // Add to the project and then calculate, sigh now, using project to add a transaction causes all this to blow sky high
                transactions.disableEvents = true;
                transactions.Add(tran);
                transactions.disableEvents = false;

                // Account is allocated at the project level
                tran.account = itemToCopy.account;

                // Then we need to put the transaction reference in the appropriate account accrual list
                tran.account.transactions.Add(tran);

                // Fire account changed event
                tran.accountChanged = true;

                // Fire the transaction added event
                RaiseTransactionAdded(tran);
            }
            finally
            {
                if (tran != null)
                {
                    tran.DisableEvents = false;
                }
            }
        }

        /// <summary>
        /// Creates a new system level transaction, adding and associating it with the project
        /// 
        /// We need to go through the list of accounts to find whether or not there exists a transaction that matches the selection based on the 
        /// accountAssociation collection passed.  To find a match we simple take the account index, and check the transaction collection at that index
        /// to determine whether or not a transaction, not its derivatives, exist
        /// </summary>
        /// <returns>New transaction</returns>
        public TransactionSystem SystemTransaction(Brivero.Financial.Ledger.AccountCollection accountAssociation)
        {
            // Looks for an existing system transaction on any of the given accounts; a match has
            // its transaction periods cleared and is returned. Otherwise a new one spanning
            // projectStart to projectStop with duration 0 is added to the collection and assigned
            // to the first account in the collection; for an empty collection the account stays
            // null.
            try
            {
                // Search exiting collection to see whether or not one exist, if it does then return it as is, otherwise create it.
                MireNix.Ledger.Account accountoutput;
                TransactionSystem tran = GetCurrentTransactionSystem(accountAssociation, out accountoutput);
                if (tran != null)
                {
                    // Clear any previous defaults, so that the system accounts can be recalculated
                    tran.transactionPeriods.Clear();

                    // Return the system transaction.
                    return tran;
                }

                // if we are here then not transaction exists for any of the accounts
                tran = new TransactionSystem() { parent = this, taskStart = projectStart, taskStop = projectStop, taskDuration = 0 };
                transactions.Add(tran);

                // accountoutput is still null here, because the search sets it only together with
                // a found transaction, so the first account in the collection is used.
                if (accountoutput == null)
                {
                    foreach (MireNix.Ledger.Account acc in accountAssociation)
                    {
                        accountoutput = acc;
                        break;
                    }
                }

                tran.Account = accountoutput;
                return tran;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return new TransactionSystem();
            }
        }

        /// <summary>
        /// Search through the collection of transactions to find the associated account and get the exisiting transaction
        /// </summary>
        /// <param name="accountAssociation"></param>
        /// <param name="account"></param>
        /// <returns></returns>
        public TransactionSystem GetCurrentTransactionSystem(AccountCollection accountAssociation, out MireNix.Ledger.Account account)
        {
            // Scans every account's transaction list for a TransactionSystem. The break leaves
            // only the inner loop, so later accounts are still scanned, and when several accounts
            // hold one, the last found is returned. With none found, both the result and account
            // are null.
            TransactionSystem system = null;
            account = null;

            try
            {
                if (accountAssociation == null)
                {
                    return null;
                }
                
                // Now find the account that is associated with the transaction passed
                foreach (MireNix.Ledger.Account acc in accountAssociation)
                {
                    if (acc.transactions.Count > 0)
                    {
                        // Take the first transaction, see we can only have one accrual per account
                        foreach (var tran in acc.transactions)
                        {
                            var transaction = tran as TransactionSystem;
                            if (transaction != null)
                            {
                                system = transaction;
                                account = acc;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return system;
        }

        /// <summary>
        /// Called to fire transaction added event
        /// </summary>
        /// <param name="tran">Transaction to add</param>
        public void RaiseTransactionAdded(Transaction tran)
        {
            // The transaction, not the project, is passed as the sender, so handlers take the
            // transaction from sender.
            try
            {
                if (TransactionAdded != null)
                {
                    TransactionAdded(tran, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Called to fire transaction removed event
        /// </summary>
        /// <param name="tran">Transaction to remove</param>
        public void RaiseTransactionRemoved(Transaction tran)
        {
            try
            {
                if (TransactionRemoved != null)
                {
                    TransactionRemoved(tran, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Refills a combo editor for the given kind of item. Only Rate is handled, so any other
        /// item leaves the combo empty. When there are no rates, or adding them left the combo
        /// empty, a placeholder message is added and shown.
        /// </summary>
        public void LoadCollectionDetails(object itemToLoadFrom, UltraComboEditor comboItem)
        {
            try
            {
                comboItem.Items.Clear();

                if (itemToLoadFrom is Rate)
                {
                    if (rates.Count > 0)
                    {
                        LoadRateDetails(rates, comboItem);
                    }
                    LoadNothingEntered("Rates not entered.", comboItem);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void LoadRateDetails(CollectionBase values, UltraComboEditor comboItem)
        {
            try
            {
                foreach (Rate item in values)
                {
                    comboItem.Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void LoadNothingEntered(string message, UltraComboEditor comboItem)
        {
            try
            {
                // The placeholder is added only to an empty combo, so after LoadRateDetails has
                // added rates this does nothing.
                if (comboItem.Items.Count == 0)
                {
                    comboItem.Items.Add(message);
                    comboItem.Text = message;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Microsoft Office dll integration
        /// <summary>
        /// Builds a one-line summary such as 'Days: 365, Working: 261, approximately weeks: 52,
        /// months: 12'; the months figure is 0 without a master project.
        /// </summary>
        public string GetTimeStats()
        {
            return "Days: " + ProjectDays.ToString() +
                   ", Working: " + ProjectWorkingDays.ToString() +
                   ", approximately weeks: " + ProjectWeeks.ToString() +
                   ", months: " + ProjectMonths.ToString();
        }

        /// <summary>
        /// Same four figures as GetTimeStats, laid out over three lines separated by CR LF.
        /// </summary>
        public string GetTimingDetails()
        {
            return "Project:" +
                    "\r\n" +
                    "Days " + ProjectDays.ToString() +
                    " , Working " + ProjectWorkingDays.ToString() +
                    "\r\n" +
                    "Approx weeks " + ProjectWeeks.ToString() +
                    ", months " + ProjectMonths.ToString();
        }

        /// <summary>
        /// Lists the Master of every stored time link whose Client equals the transaction's Notes,
        /// joined with ', ' in stored order, or 'None' when no link matches. For links A to C and B
        /// to C, asking for C gives 'A, B'. It reads timeLinks, so it reflects the links as of the
        /// last save or load.
        /// </summary>
        public string ExtractLinkedToItem(Transaction tran)
        {
            string results = "None";
            string extract = "";

            try
            {
                if (tran == null)
                {
                    results = "Empty transaction item passed!";
                }

                foreach (TransactionTimeLink item in timeLinks)
                {
                    extract = item.Master.ToString();
                    
                    if (item.Client.ToString() == tran.Notes)
                    {
                        if (results == "None")
                        {
                            results = extract;
                        }
                        else
                        {
                            results = results + ", " + extract;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return results;
        }
        #endregion
        #endregion

        #region Serialization
        /// <summary>
        /// Reads each value under its own try, so a key missing from a file only logs a message and
        /// leaves a default. Collections get new empty instances, graphInComparison becomes true,
        /// and the dates, reportTemplate and everyDCF keep their initial values. Every key here
        /// must match the one written in GetObjectData.
        /// </summary>
        protected Project(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Attributes for Project class
            Person person = new Person();
            string objectName = this.GetType().Name.ToString();

            try
            {
                projectStart = info.GetDateTime("ProjectProjectStart");
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : '" + objectName + " - ProjectStart' : " + ex.Message.ToString());
            }

            try
            {
                projectStop = info.GetDateTime("ProjectProjectStop");
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : '" + objectName + " - ProjectStop' : " + ex.Message.ToString());
            }

            try
            {
                // The ledger, report styles and financiers use CommonSettings-prefixed keys;
                // renaming any key stops existing files from loading that value.
                ledger = (ProjectLedger)info.GetValue("CommonSettingsLedger", typeof(ProjectLedger));
            }
            catch (SerializationException ex)
            {
                ledger = new ProjectLedger();
                Console.WriteLine("Missing parameter : '" + objectName + " - Ledger' : " + ex.Message.ToString());
            }

            try
            {
                reportStyles = (ReportStyleCollection)info.GetValue("CommonSettingsReportStyleCollection", typeof(ReportStyleCollection));
            }
            catch (SerializationException ex)
            {
                reportStyles = new ReportStyleCollection();
                Console.WriteLine("Missing parameter : '" + objectName + " - ReportStyles' : " + ex.Message.ToString());
            }

            try
            {
                transactions = (Brivero.DCF.Model.TransactionCollection)info.GetValue("ProjectTransactions", typeof(Brivero.DCF.Model.TransactionCollection));
            }
            catch (SerializationException ex)
            {
                transactions = new Brivero.DCF.Model.TransactionCollection();
                Console.WriteLine("Missing parameter : '" + objectName + " - Transactions' : " + ex.Message.ToString());
            }

            try
            {
                syndicates = (SyndicateCollection)info.GetValue("CommonSettingsSyndicates", typeof(SyndicateCollection));
            }
            catch (SerializationException ex)
            {
                syndicates = new SyndicateCollection();
                Console.WriteLine("Missing parameter : '" + objectName + " - Syndicate' : " + ex.Message.ToString());
            }

            try
            {
                _accountOrderCollection = (Dictionary<string, string>)info.GetValue("AccountOrderCollection", typeof(Dictionary<string, string>));
            }
            catch (SerializationException ex)
            {
                _accountOrderCollection = new Dictionary<string, string>();
                Console.WriteLine("Missing parameter : '" + objectName + " - Syndicate' : " + ex.Message.ToString());
            }

            try
            {
                timeLinks = (MireNix.Model.TransactionTimeLinks)info.GetValue("ProjectTimeLinks", typeof(MireNix.Model.TransactionTimeLinks));
            }
            catch (SerializationException ex)
            {
                timeLinks = new MireNix.Model.TransactionTimeLinks();
                Console.WriteLine("Missing parameter : '" + objectName + " - Time Links' : " + ex.Message.ToString());
            }

            try
            {
                graphInComparison = info.GetBoolean("ProjectGraphInComparison");
            }
            catch (SerializationException ex)
            {
                graphInComparison = true;
                Console.WriteLine("Missing parameter : '" + objectName + " - graph in comparison' : " + ex.Message.ToString());
            }

            try
            {
                _unitNumbers = (UnitNumberCollection)info.GetValue("ProjectUnitNumbers", typeof(UnitNumberCollection));
            }
            catch (SerializationException ex)
            {
                _unitNumbers = new UnitNumberCollection();
                Console.WriteLine("Missing parameter : '" + objectName + " - unit numbers' : " + ex.Message.ToString());
            }

            try
            {
                reportTemplate = info.GetString("reportTemplate");
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : '" + objectName + " - reportTemplate' : " + ex.Message.ToString());
            }

            try
            {
                // everyDCF is written as an int and read back through GetInt16; a missing key
                // leaves the initializer's value of 1.
                everyDCF = info.GetInt16("everyDCF");
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : '" + objectName + " - everyDCF' : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes the base-class data first, then each project value under the keys the
        /// serialization constructor reads. Each write has its own try, so when a collection is
        /// null its GetType call throws, the key is left out with a console message, and loading
        /// later puts an empty collection in its place.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // First call base class to get base class information
            base.GetObjectData(info, context);

            // Now add easy naming convention
            string objectName = this.GetType().Name.ToString();

            try
            {
                info.AddValue("ProjectProjectStart", projectStart);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - ProjectStart' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - ProjectStart' : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("ProjectProjectStop", projectStop);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - ProjectStop' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - ProjectStop : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("ProjectTransactions", transactions, transactions.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - Transactions' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - Transactions : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("CommonSettingsLedger", ledger, ledger.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - Ledger' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - Ledger' : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("CommonSettingsReportStyleCollection", reportStyles, reportStyles.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - ReportStyleCollection' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - ReportStyleCollection : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("CommonSettingsSyndicates", syndicates, syndicates.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - Syndicates' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - Syndicates' : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("AccountOrderCollection", _accountOrderCollection, _accountOrderCollection.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - Account order collection' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - Account order collection' : " + ex.Message.ToString());
            }

            try
            {
                // Save rebuilds timeLinks from the Gantt control just before serializing, so the
                // file holds the links current at save time.
                info.AddValue("ProjectTimeLinks", timeLinks);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - Time Links' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - Time Links' : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("ProjectGraphInComparison", graphInComparison);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - graph in comparison' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - graph in comparison' : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("ProjectUnitNumbers", _unitNumbers, _unitNumbers.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - Unit Numbers' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - Unit Numbers' : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("reportTemplate", reportTemplate);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - reportTemplate' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - reportTemplate' : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("everyDCF", everyDCF);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + objectName + " - everyDCF' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + objectName + " - everyDCF' : " + ex.Message.ToString());
            }
        }

        // This method is called when the object has been completely deserialzed
        // and can be used by the application. It re-creates the on demand items
        // and re-associates the collections with the project
        public override void OnDeserialization(object sender)
        {
            // Need to disable events so that all the changes in parentage etcc 
            // do not conflict with setting changes in calculations prior to load
            this.disableEvents = true;

            // Get base class first
            base.OnDeserialization(sender);

            // Now for after load & on demand items
            senTable = new MireNix.Model.SensitivityTable();
            // The sensitivity table and graphs are not part of the file, so new ones pointing at
            // this project are made after every load.
            senTable.ProjectData = this;

            senGraph1 = new MireNix.Model.SensitivityGraph();
            senGraph1.ProjectData = this;
            
            senGraph2 = new MireNix.Model.SensitivityGraph();
            senGraph2.ProjectData = this;

            // Ensure the loaded transactions are assigned to the project transaction list, this is used to calculate the DCF
            transactions.Parent = this;

            // Assign syndicates to transaction
            syndicates.Parent = this;
            // The loaded transactions and financiers get this project as parent, and the
            // financiers also as root parent, before both collections are registered.
            syndicates.rootParent = this;

            // Re-register project collections
            RegisterCollection(true, transactions);
            // Events were switched off above so the re-parenting and registration do not start
            // calculations; they come back on once all links are restored.
            RegisterCollection(true, syndicates);

            // Back on so system events can now initiate a chain reaction
            this.disableEvents = false;
        }
        #endregion
        
        #region Methods - Gantt and GTP

        #region Link Handling Code
        /// <summary>
        /// Finds the presense of a GanttLink based upon a itemname string, or adds all of them
        /// </summary>
        /// <param name="target">Timeitem</param>
        /// <param name="fromStart">Presence of Start or Target</param>
        /// <returns></returns>
        internal bool LinkPresent(TimeItem target, bool fromStart)
        {
            // Asks the Gantt control for the links that start at, or end at, target; an empty list
            // gives false, and any links give true.
            ArrayList linksPresent = null;
            try
            {
                if (fromStart)
                {
                    linksPresent = this.gantt.TimeItemLinks.GetLinksFromStart(target);
                }
                else
                {
                    linksPresent = this.gantt.TimeItemLinks.GetLinksFromTarget(target);
                }

                if (linksPresent.Count == 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }

            return true;
        }

        internal bool LinkPresent(Transaction tran, bool fromStart)
        {
            return false;
        }

        /// <summary>
        /// Rebuilds the transcation objects from GanttLink collection:items and GanttRow:tags
        /// </summary>
        internal void RebuildTransactionsFromTimeItemLinks()
        {
            // Copies the dates of every linked Gantt item back into its transaction, then
            // recalculates all transactions and calls Refresh once. Events are off while the dates
            // are copied so each change does not start its own recalculation. Without timeLinks or
            // a Gantt control it does nothing.
            try
            {
                if (this.timeLinks == null)
                {
                    return;
                }

                if (this.gantt == null)
                {
                    return;
                }

                Console.WriteLine("Project - Start: Refresh Links");

                // Rebuild all the transactions in question
                disableEvents = true;

                // Need to loop through all the transactions, so that the load/dateconverter is not broken down.
                if (this.gantt.TimeItemLinks.Count > 0)
                {
                    // Both ends of every link are updated, so a transaction that takes part in
                    // several links gets the same dates written several times.
                    for (int x = 0; x < this.gantt.TimeItemLinks.Count; x++)
                    {
                        UpdateTransaction(this.gantt.TimeItemLinks[x].Start);
                        UpdateTransaction(this.gantt.TimeItemLinks[x].Target);
                    }
                }

                // Turn the events back on after they have been raise so that the side events (ie recalcuations are triggered as a whole)
                disableEvents = false;

                // Recalcuation of transactions is done on the transaction collection
                transactions.disableEvents = true;
                transactions.RecalculateAll();
                transactions.disableEvents = false;

                // Calculate
                Refresh();

                Console.WriteLine("Project - Stop: --------------");
            }
            catch (Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Updates a transaction based upon the timeitem information
        /// </summary>
        /// <param name="ti"></param>
        internal void UpdateTransaction(TimeItem ti)
        {
            try
            {
                // Only rows tagged with a Transaction are used; rows with any other tag are
                // ignored. The console lines trace the dates before and after the change.
                object tag = ti.GanttRow.Tag(this);
                if (tag is Transaction)
                {
                    Console.WriteLine("-----------------------");
                    Transaction tran = (Transaction)tag;
                    Console.WriteLine("Before: TimeItem Name =" + ti.GanttRow.GridNode.GetCell((int)ScheduleCol.Category).Content.Value.ToString());
                    Console.WriteLine("Before: TimeItem Start=" + ti.Start.ToShortDateString() + " & Stop=" + ti.Stop.ToShortDateString());
                    Console.WriteLine("Before: Tran     Start=" + tran.taskStart.ToShortDateString() + " & Stop=" + tran.taskStop.ToShortDateString());
                    
                    // Turn off events going to project so that it does not cause a project level refresh (3 calcs!) of the project, it will be done at the end
                    tran.disableEvents = true;
                    // The new dates go through the TaskStart and TaskStop properties, while the
                    // trace lines read the taskStart and taskStop fields.
                    tran.TaskStart = ti.Start;
                    tran.TaskStop = ti.Stop;
                    tran.disableEvents = false;
                    
                    Console.WriteLine("After : Tran     Start=" + tran.taskStart.ToShortDateString() + " & Stop=" + tran.taskStop.ToShortDateString());
                    Console.WriteLine("-----------------------");
                 }
            }
            catch (Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the time links object from the gantt items for serialization purposes
        /// </summary>
        internal void RebuildTransactionTimeLinksFromTimeItemLinks()
        {
            // Replaces timeLinks with one entry per Gantt link, storing the Notes of the start and
            // target transactions as Master and Client and the link style as text. Without a Gantt
            // control it returns early and keeps the existing timeLinks, so a project saved before
            // a control is assigned still writes the links it was loaded with.
            try
            {
                // Ensure that the linkage code has been initialised
                if (this.timeLinks == null)
                {
                    this.timeLinks = new TransactionTimeLinks();
                }

                if (this.gantt == null)
                {
                    return;
                }

                // Destroy any pre-existing links
                this.timeLinks.Clear();

                // Rebuild links, based upon the itemtlinks that I have already built
                for (int x = 0; x < this.gantt.TimeItemLinks.Count; x++)
                {
                    TransactionTimeLink tl = new TransactionTimeLink();
                    // Row tags are cast straight to Transaction; a row tagged with anything else
                    // throws, which ends the loop and keeps the links added so far.
                    tl.Master = ((Transaction)this.gantt.TimeItemLinks[x].Start.GanttRow.Tag(this)).Notes;
                    tl.Client = ((Transaction)this.gantt.TimeItemLinks[x].Target.GanttRow.Tag(this)).Notes;

                    // What type of master child relationship is this?
                    tl.Linking = this.gantt.TimeItemLinks[x].TimeItemLinkStyle.ToString();

                    this.timeLinks.Add(tl);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Project.Gantt", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
        }
        #endregion
        
        #region PDF Processing
        /// <summary>
        /// Reads the file line by line and writes each line to the console, then raises
        /// PDFSummaryReportProcessed. If reading fails, the event is not raised and the error goes
        /// only to the console.
        /// </summary>
        internal void ProcessSummaryReportPDF(string fileName)
        {
            StreamReader sr = null;

            try
            {
                Console.WriteLine("**** Processing PDF file ***** - " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());

                using (sr = new StreamReader(fileName))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        Console.WriteLine(line);
                    }
                }

                if (PDFSummaryReportProcessed != null)
                {
                    PDFSummaryReportProcessed(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
                sr = null;
                
                Console.WriteLine("**** Finished processing PDF file ***** - " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// TransactionAdded and TransactionRemoved pass the transaction as sender; BeforeSave and
        /// PDFSummaryReportProcessed pass the project.
        /// </summary>
        public event EventHandler TransactionAdded;
        public event EventHandler TransactionRemoved;
        public event EventHandler BeforeSave;
        public event EventHandler PDFSummaryReportProcessed;
        #endregion
        #endregion
    }
}
