/*
 * Holds the settings shared by projects and master projects: the week rule and start day, the
 * rate, state and goal collections, a tax object, a working week, and default assumptions such as
 * cash rate, CPI, benchmark, state region, report style and a hurdle rate with its annualisation.
 * The public constructor builds and registers the owned objects. The serialization constructor
 * instead restores them key by key with fallbacks, and OnDeserialization then repeats the
 * registrations and rebuilds what is not stored. For a Project whose matching useMasterProject
 * flag is MasterProject, each assumption getter returns the parent MasterProject's field rather
 * than its own, while setters always write the object's own field. Change notifications set
 * isDirty and increment the change counter on the MasterProject held in static state.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Brivero.DCF.Model;
using MireNix.Model;
using Brivero.DCF;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.ComponentModel;
using System.Globalization;
using Brivero;

namespace MireNix.Base
{
	/// <summary>
	/// Several members test "this is Project" to switch behaviour, so the same code serves a
	/// Project and other subclasses.
	/// </summary>
	public abstract class CommonSettings : BriveroBaseItemClass, ICommonAssumptions
	{
		#region Internal Declerations of properties and Variants

		/// <summary>
		/// Filter strings use the FileDialog.Filter format of description and pattern pairs
		/// separated by '|'. Each extension field holds the matching extension with its leading
		/// dot, such as ".qmp" for the first pair here.
		/// </summary>
		internal static string masterProjectDialogFileTypes = "Master Project File (*.qmp)|*.qmp|Master Project Template File (*.qmt)|*.qmt";
		internal static string masterProjectDefaultExtension = ".qmp";
		internal static string masterProjectDefaultTempateExtension = ".qmt";

		/// <summary>
		/// Same layout for single projects: the first pair is the project file and the second the
		/// template, mirroring the master project strings above.
		/// </summary>
		internal static string projectDialogFileTypes = "Project File (*.qpj)|*.qpj|Project Template File (*.qpt)|*.qpt";
		internal static string projectDefaultExtension = ".qpj";
		internal static string projectDefaultTempateExtension = ".qpt";

		internal static string summaryReportDialogFileTypes = "Summary Report (*.qsr)|*.qsr";
		internal static string summaryReportDefaultTempateExtension = ".qsr";

		internal static string exportExcelDialogFileTypes = "Excel File (*.xls)|*.xls";
		internal static string exportExcelDefaultTempateExtension = ".xls";

		/// <summary>
		/// These are static, so every instance shares them. The constructor compares strWEEKSTART
		/// with day names as each object is built, so a value assigned later affects only objects
		/// created afterwards.
		/// </summary>
		internal static string strWEEKSTART = "";
		internal static string strDOLLAR = "";
		internal static string strTAXUNIT = "";

		/// <summary>
		/// Backing fields for WeekRule and WeekDayStarting; assigning them directly skips the
		/// Calculate call that the property setters make.
		/// </summary>
		internal CalendarWeekRule calenderWeekRule;
		internal DayOfWeek dayOfTheWeek;
		
		/// <summary>
		/// Owned objects are created by the constructor or restored by the serialization
		/// constructor. In either case they are registered with the base class through Register or
		/// RegisterCollection, and the finalizer unregisters the same five.
		/// </summary>
		internal RateCollection rates;
		internal StateCollection states;
		internal GoalCollection goals;
		internal TaxGST taxGST;
		internal Model.Week workingWeek;
		/// <summary>
		/// Assumption values are null until set. cashRate and cpi are serialized only when
		/// non-null; a missing cashRate reads back as a new Rate, while a missing cpi stays null.
		/// </summary>
		internal Model.Rate cashRate = null;
		internal Model.Rate cpi = null;		
		internal Model.Syndicate financier = null;
		internal Model.Goal benchMark = null;
		internal Model.State stateRegion = null;
        /// <summary>
        /// These flags are stored only for a Project, in both GetObjectData and the serialization
        /// constructor. When a flag equals MasterProject, the matching getter below reads the
        /// parent MasterProject's value instead of this object's.
        /// </summary>
        internal ReportTypeEnum reportStyle;
		internal CommonAssumptionEnum useMasterProjectCashRate;
		internal CommonAssumptionEnum useMasterProjectConsumptionTax;
		internal CommonAssumptionEnum useMasterProjectCPI;
		internal CommonAssumptionEnum useMasterProjectBenchMark;
		internal CommonAssumptionEnum useMasterProjectStateRegion;
		internal CommonAssumptionEnum useMasterProjectReportStyle;
		internal CommonAssumptionEnum useMasterProjectHurdleRate;
		internal CommonAssumptionEnum useMasterProjectHurdleAnnualisation;
		
		//Costing details
		internal const string CostDetailsUnit = "/Unit";
		internal const string CostDetailsArea = "/Area";
		internal const string CostDetailsPercentOf = "% of";
		internal const string CostDetailsPercentArea = "%/Area";
		internal const string CostDetailsDutyCalculation = "Duty Calculation";
		internal const string CostDetailsSXL = "'s x L";
		internal const string CostDetailsSXLXW = "'s x L x W";
		internal const string CostDetailsSXLXWXH = "'s x L x W x H";
		internal const string CostDetailsCapitalisationRate = "Capitalisation Rate";
        
		/// <summary>
		/// Set by OnEventRaised and AfterCalculate; nothing in this class clears it.
		/// </summary>
		internal bool					isDirty = false;
		/// <summary>
		/// Assigned through the TreeNode property and written by OnTextItemChanged, which needs it
		/// to be set first.
		/// </summary>
		internal System.Windows.Forms.TreeNode		treeNode;
        internal Model.HeaderAndFooters _headerAndFooters;
		/// <summary>
		/// Created in the constructor. OnDeserialization creates it only if it is still null,
		/// because the serialization constructor does not run the public constructor.
		/// </summary>
		internal System.Globalization.Calendar calender = null;
		internal bool					isTemplate;
		/// <summary>
		/// Incremented through the static state's MasterProject by every OnEventRaised and
		/// AfterCalculate of any CommonSettings, so on that master project it counts changes made
		/// to any settings object while it is current.
		/// </summary>
		internal int numberChangeData = 0;
        /// <summary>
        /// Uses the same 0.1 as the DefaultValue on Hurdle and as the fallback when the key is
        /// missing during deserialization. The Hurdle getter of an inheriting project reads this
        /// field on the parent.
        /// </summary>
        protected double hurdleRate = 0.1;

		/// <summary>
		/// Effective is also the fallback when the serialized value is missing and when an
		/// inheriting project has no MasterProject parent.
		/// </summary>
		internal RateAnualisationEnum hurdleAnnualisation = RateAnualisationEnum.Effective;

		/// <summary>
		/// Full path of the saved file, empty until set; the three path helpers below all work from
		/// it.
		/// </summary>
		internal string savePath = "";

		#endregion

		#region Constructor and De-constructor

		/// <summary>
		/// If any step throws, the message is shown in a MessageBox and construction goes on.
		/// Fields not yet assigned keep their defaults, which for the collections, the tax object
		/// and the week object is null.
		/// </summary>
		public CommonSettings()
		{
			try
			{
                _headerAndFooters = new HeaderAndFooters();

				this.calenderWeekRule = System.Globalization.CalendarWeekRule.FirstFullWeek;
				// The string comparison is ordinal and case-sensitive. "Wednesday" selects
				// Wednesday, while "" (the initial value), "wednesday" or any other text falls
				// through to Sunday. Monday is not the fallback here, unlike in the serialization
				// constructor.
				if (strWEEKSTART == DayOfWeek.Monday.ToString())
				{
					this.dayOfTheWeek = System.DayOfWeek.Monday;
				}
				else if (strWEEKSTART == DayOfWeek.Tuesday.ToString())
				{
					this.dayOfTheWeek = System.DayOfWeek.Tuesday;
				}
				else if (strWEEKSTART == DayOfWeek.Wednesday.ToString())
				{
					this.dayOfTheWeek = System.DayOfWeek.Wednesday;
				}
				else if (strWEEKSTART == DayOfWeek.Thursday.ToString())
				{
					this.dayOfTheWeek = System.DayOfWeek.Thursday;
				}
				else if (strWEEKSTART == DayOfWeek.Friday.ToString())
				{
					this.dayOfTheWeek = System.DayOfWeek.Friday;
				}
				else if (strWEEKSTART == DayOfWeek.Saturday.ToString())
				{
					this.dayOfTheWeek = System.DayOfWeek.Saturday;
				}
				else
				{
					this.dayOfTheWeek = System.DayOfWeek.Sunday;
				}
				// Always Gregorian; the week rule and start day are held separately in the fields
				// above.
				this.calender = new System.Globalization.GregorianCalendar();

				// Initialise rates and states

				rates = new RateCollection();
				states = new StateCollection();
				goals = new GoalCollection();
				this.taxGST = new TaxGST();
				this.workingWeek = new Model.Week();
				
				// Parent is set before registration. OnDeserialization sets it again, because a
				// restored tax object does not pass through here.
				this.taxGST.Parent = this;

				// Register and RegisterCollection with true are paired with the false calls in the
				// finalizer, and the same five registrations are repeated in OnDeserialization.
				this.Register(true, this.workingWeek);
				this.Register(true, this.taxGST);
				RegisterCollection(true, this.rates);
				RegisterCollection(true, this.states);
				RegisterCollection(true, this.goals);
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show(exc.Message);
			}
		}

		/// <summary>
		/// Runs when the garbage collector finalizes the object, at no set time and on the
		/// finalizer thread. It undoes the five registrations made by the constructor or by
		/// OnDeserialization.
		/// </summary>
		~CommonSettings()
		{
			this.Register(false, this.workingWeek);
			this.Register(false, this.taxGST);
			RegisterCollection(false, this.rates);
			RegisterCollection(false, this.states);
			RegisterCollection(false, this.goals);
		}
		#endregion

		#region Properties

		/// <summary>
		/// The setter stores the new rule and then calls the base Calculate, so each assignment
		/// triggers a recalculation even when the value is unchanged.
		/// </summary>
		[
		System.ComponentModel.Description("Rules for calculating the starting period for the year."),
		System.ComponentModel.Category("Settings"),
		System.ComponentModel.DefaultValue(CalendarWeekRule.FirstFullWeek)
		]
		public CalendarWeekRule WeekRule
		{
			get{return this.calenderWeekRule;}
			set{this.calenderWeekRule = value; Calculate();}
		}


		/// <summary>
		/// As with WeekRule, each assignment calls Calculate. The initial value comes from
		/// strWEEKSTART in the constructor, or from the stored number when deserialized, with
		/// Monday if that number is missing.
		/// </summary>
		[
		System.ComponentModel.Description("Selected which day is the beginning of the week."),
		System.ComponentModel.Category("Settings")
		]
		public DayOfWeek WeekDayStarting
		{
			get{return this.dayOfTheWeek;}
			set{this.dayOfTheWeek = value; Calculate();}
		}
		#endregion
		
		#region Collections

		/// <summary>
		/// The collection getters hand out the owned instances themselves, so callers change
		/// contents in place. There are no setters, and the references change only during
		/// deserialization.
		/// </summary>
		public Brivero.DCF.Model.GoalCollection Goals
		{
			get{return this.goals;}
		}
		
		public Brivero.DCF.Model.RateCollection Rates
		{
			get{return this.rates;}
		}

		public Brivero.DCF.Model.StateCollection StateRegions
		{
			get{return this.states;}
		}

		/// <summary>
		/// Returns the taxGST field directly, with no master project lookup, unlike ConsumptionTax,
		/// which can return the parent's tax object for a Project.
		/// </summary>
		public MireNix.Model.TaxGST FederalTaxes
		{
			get{return this.taxGST;}			
		}

		public MireNix.Model.Week WorkingWeek
		{
			get{return this.workingWeek;}
		}
		#endregion

		#region Common Assumptions
		
		/// <summary>
		/// For a Project whose useMasterProjectHurdleRate is MasterProject, the getter returns the
		/// parent's hurdleRate field, or 0.0 when the parent is not a MasterProject; every other
		/// object returns its own field. For example, with its own 0.1 and the parent's 0.08 it
		/// returns 0.08, and setting 0.12 changes only its own field, so the getter still returns
		/// 0.08 until the flag changes.
		/// </summary>
		[
        System.ComponentModel.Description("Enter current rate of return required this could be a 'Hurdle rate' or 'Discount rate'."),
		System.ComponentModel.Category("Specify Defaults"),
		System.ComponentModel.DefaultValue(typeof(double),"0.1")
		]
		public double Hurdle
		{
			get
			{
				if (this is Project && this.useMasterProjectHurdleRate == CommonAssumptionEnum.MasterProject)
				{
					if (this.parent is MasterProject)
					{
						return ((MasterProject) this.parent).hurdleRate;
					}
					else
					{
						return 0.0;
					}
				}
				else
				{
					return this.hurdleRate;
				}
			}

			set{this.hurdleRate = value;}
		}
		
		/// <summary>
		/// This property has only a setter. The node must already belong to a TreeView, since the
		/// setter subscribes to that view's AfterLabelEdit. Each assignment adds another
		/// subscription, and the handler ignores edits to any node other than the current one.
		/// </summary>
		internal TreeNode TreeNode
		{
			set
			{
				this.treeNode = value;
				this.treeNode.TreeView.AfterLabelEdit += new NodeLabelEditEventHandler(TreeView_AfterLabelEdit);				
			}
		}
        /// <summary>
        /// This class's GetObjectData does not write this value, and OnDeserialization replaces it
        /// with a new HeaderAndFooters, so a reloaded object starts with fresh headers and footers.
        /// </summary>
        public HeaderAndFooters HeaderFooter
        {
            get
            {
                return this._headerAndFooters;
            }
            set
            {
                this._headerAndFooters = value;
            }
        }
		/// <summary>
		/// Returns the text after the last backslash (or slash, as paths read under Mono), or the
		/// whole path if there is none. For example, "C:\Jobs\Site.qpj" gives "Site.qpj".
		/// </summary>
		public string GetFileNameAndExt()
		{
			// Both separators split the path. An empty savePath yields one empty element, so the
			// result is "", and a path ending in a separator also returns "".
			string separatorStrings = "\\/";
			string[] splitStrings;
			splitStrings = this.savePath.Split(separatorStrings.ToCharArray());
			return splitStrings[splitStrings.Length-1];
		}

		/// <summary>
		/// Keeps only the text before the first dot of the file name. "Site.v2.qpj" gives "Site", a
		/// name without a dot comes back whole, and an empty savePath gives "".
		/// </summary>
		public string GetFileName()
		{
			string separatorStrings = ".";
			return this.GetFileNameAndExt().Split(separatorStrings.ToCharArray())[0];
		}

		
		/// <summary>
		/// Strips the file name and the one separator before it. For example, "C:\Jobs\Site.qpj"
		/// has length 16 and "Site.qpj" length 8, so 9 characters are removed from index 7, leaving
		/// "C:\Jobs"; a trailing separator alone is removed the same way. A non-empty savePath with
		/// no separator makes the start index negative, and String.Remove then throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public string GetDirectoryPath()
		{
			int savePathLength = this.savePath.Length;
			//nothing to do
			if (savePathLength == 0) return "";
			int fileAndExtLength = this.GetFileNameAndExt().Length + 1;
			return this.savePath.Remove(savePathLength - fileAndExtLength , fileAndExtLength );
		}

		/// <summary>
		/// Delegates to this object's own taxGST field, not to ConsumptionTax, so a Project that
		/// inherits its tax from the master project still builds periods on its own tax object.
		/// </summary>
		internal void InitaliseReportingPeriods()
		{
			this.taxGST.CreateQuarterlyReportingPeriods();
			
		}

		#endregion 

		#region Delegate and EventHandler
		
		/// <summary>
		/// Base handling runs first, then the dirty flag and change counter are updated. The
		/// counter lives on the static state's current MasterProject, which need not be this
		/// object's parent, and is skipped when none is set.
		/// </summary>
		public override void OnEventRaised()
		{
			base.OnEventRaised ();
			this.isDirty = true;
			if (BriveroState.Instance.MasterProject != null)
				BriveroState.Instance.MasterProject.numberChangeData++;
		}

		/// <summary>
		/// Here the flag and counter are updated before the base AfterCalculate runs, the reverse
		/// of the order in OnEventRaised.
		/// </summary>
		public override void AfterCalculate()
		{
			this.isDirty = true;
			if (BriveroState.Instance.MasterProject != null)
				BriveroState.Instance.MasterProject.numberChangeData++;
			base.AfterCalculate ();
		}

		/// <summary>
		/// Copies the description onto the tree node after the base handling; treeNode must already
		/// have been assigned through TreeNode.
		/// </summary>
		public override void OnTextItemChanged()
		{
			base.OnTextItemChanged ();
			this.treeNode.Text = this.description;
		}

		/// <summary>
		/// Calls FixDutyItems on each state in this object's own collection, not on the inherited
		/// StateRegion; an empty collection does nothing.
		/// </summary>
		public void FixStatethresholds()
		{
			foreach(Model.State state in this.states)
			{
				state.FixDutyItems();
			}
		}

		/// <summary>
		/// Empty virtual hook that does nothing here; derived classes may override it.
		/// </summary>
		public virtual void TimePeriodRecalculation()
		{
		}

		#endregion
		
		#region Serialization

		/// <summary>
		/// Each value is read in its own try block, and only SerializationException, raised when a
		/// key is absent, is caught. The exception is logged to the console with the class name,
		/// and a fallback follows. Fields without an explicit fallback keep their initial values:
		/// calenderWeekRule has no initializer, so a missing rule becomes CalendarWeekRule.FirstDay
		/// (zero), not the FirstFullWeek set by the public constructor.
		/// </summary>
		protected CommonSettings(SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			string className = this.GetType().Name;
			try
			{
				this.hurdleRate = info.GetDouble("CommonSettingsHurdleRate");
			}
			catch (SerializationException exc)
			{
				this.hurdleRate = 0.1;
				System.Console.WriteLine("Missing parameter : '" + className + " - HurdleRate' : " + exc.Message);
			}
			try
			{
				// The enum was stored as a boxed value. GetInt32 converts it to its number and the
				// cast turns that back into the enum, so the numeric values of the enum members
				// must stay the same for stored data to read back unchanged.
				this.calenderWeekRule = (CalendarWeekRule) info.GetInt32("CommonSettingsCalenderWeekRule");
			}
			catch (SerializationException exc)
			{
				System.Console.WriteLine("Missing parameter : '" + className + " - CalendarWeekRule' : " + exc.Message);
			}
			try
			{
				this.dayOfTheWeek = (DayOfWeek) info.GetInt32("CommonSettingsDayOfTheWeek");
			}
			catch (SerializationException exc)
			{
				this.dayOfTheWeek = DayOfWeek.Monday;
				System.Console.WriteLine("Missing parameter : '" + className + " - DayOfTheWeek' : " + exc.Message);
			}
			try
			{
				this.rates = (RateCollection)info.GetValue("CommonSettingsRates", new RateCollection().GetType());
			}
			catch (SerializationException exc)
			{
				this.rates = new RateCollection();
				System.Console.WriteLine("Missing parameter : '" + className + " - Rates' : " + exc.Message);
			}
			try
			{
				this.states = (StateCollection)info.GetValue("CommonSettingsStates", new StateCollection().GetType());
			}
			catch (SerializationException exc)
			{
				this.states = new StateCollection();
				System.Console.WriteLine("Missing parameter : '" + className + " - States' : " + exc.Message);
			}
			try
			{
				this.goals = (GoalCollection)info.GetValue("CommonSettingsGoals", new GoalCollection().GetType());
			}
			catch (SerializationException exc)
			{
				this.goals = new GoalCollection();
				System.Console.WriteLine("Missing parameter : '" + className + " - Goals' : " + exc.Message);
			}
			try
			{
				// The TaxGST(1) instance only supplies the type and is then discarded. When the
				// key is missing, the fallback uses the parameterless constructor, and in either
				// case Parent is set later in OnDeserialization.
				this.taxGST = (TaxGST)info.GetValue("CommonSettingsTaxGST", new TaxGST(1).GetType());
			}
			catch (SerializationException exc)
			{
				this.taxGST = new TaxGST();
				System.Console.WriteLine("Missing parameter : '" + className + " - TaxGST' : " + exc.Message);
			}
			try
			{
				this.workingWeek = (Model.Week)info.GetValue("CommonSettingsWorkingWeek", new Model.Week().GetType());
			}
			catch (SerializationException exc)
			{
				this.workingWeek = new Model.Week();
				System.Console.WriteLine("Missing parameter : '" + className + " - workingWeek' : " + exc.Message);
			}
			try
			{
                // Unlike cpi and the fields after it, a missing cash rate becomes a new Rate
                // rather than null. An object saved with a null cashRate, which GetObjectData
                // omits, therefore reloads with a new Rate.
                this.cashRate = (Model.Rate)info.GetValue("CommonSettingsCashRate", new Model.Rate().GetType());
			}
			catch (SerializationException exc)
			{
				this.cashRate = new Model.Rate();
				System.Console.WriteLine("Missing parameter : '" + className + " - CashRate' : " + exc.Message);
			}
			try
			{
				this.cpi = (Model.Rate)info.GetValue("CommonSettingsCPI", new Model.Rate().GetType());
			}
			catch (SerializationException exc)
			{
				System.Console.WriteLine("Missing parameter : '" + className + " - CPI' : " + exc.Message);
			}
			try
			{
				this.financier = (Model.Syndicate)info.GetValue("CommonSettingsFinancier", new Model.Syndicate().GetType());
			}
			catch (SerializationException exc)
			{
				System.Console.WriteLine("Missing parameter : '" + className + " - Financier' : " + exc.Message);
			}
			try
			{
				this.benchMark = (Model.Goal)info.GetValue("CommonSettingsBenchMark", new Model.Goal().GetType());
			}
			catch (SerializationException exc)
			{
				System.Console.WriteLine("Missing parameter : '" + className + " - BenchMark' : " + exc.Message);
			}
			try
			{
				this.stateRegion = (Model.State)info.GetValue("CommonSettingsStateRegion", new Model.State().GetType());
			}
			catch (SerializationException exc)
			{
				System.Console.WriteLine("Missing parameter : '" + className + " - StateRegion' : " + exc.Message);
			}
			try
			{
                this.reportStyle = (ReportTypeEnum)info.GetInt32("CommonSettingsReportingStyle");
			}
			catch (SerializationException exc)
			{
				System.Console.WriteLine("Missing parameter : '" + className + " - ReportingStyle' : " + exc.Message);
			}
			try
			{
                this.hurdleAnnualisation = (RateAnualisationEnum)info.GetInt32("CommonSettingsHurdleAnnualisation");
			}
			catch (SerializationException exc)
			{
				this.hurdleAnnualisation = RateAnualisationEnum.Effective;
				System.Console.WriteLine("Missing parameter : '" + className + " - HurdleAnnualisation' : " + exc.Message);
			}
			// The eight flags are read only for a Project, matching GetObjectData, which writes
			// them only in that case; for other types they keep their zero values.
			if (this is Project)
			{
				try
				{
					this.useMasterProjectCashRate = (CommonAssumptionEnum)info.GetValue("CommonSettingsuseMPCashRate", this.useMasterProjectCashRate.GetType());
				}
				catch (SerializationException exc)
				{
					System.Console.WriteLine("Missing parameter : '" + className + " - useMasterProjectCashRate' : " + exc.Message);
				}
				try
				{
					this.useMasterProjectConsumptionTax = (CommonAssumptionEnum)info.GetValue("CommonSettingsuseMPConsumptionTax", this.useMasterProjectConsumptionTax.GetType());
				}
				catch (SerializationException exc)
				{
					System.Console.WriteLine("Missing parameter : '" + className + " - useMasterProjectConsumptionTax' : " + exc.Message);
				}
				try
				{
					this.useMasterProjectCPI = (CommonAssumptionEnum)info.GetValue("CommonSettingsuseMPCPI", this.useMasterProjectCPI.GetType());
				}
				catch (SerializationException exc)
				{
					System.Console.WriteLine("Missing parameter : '" + className + " - useMasterProjectCPI' : " + exc.Message);
				}
				try
				{
					this.useMasterProjectBenchMark = (CommonAssumptionEnum)info.GetValue("CommonSettingsuseMPBenchMark", this.useMasterProjectBenchMark.GetType());
				}
				catch (SerializationException exc)
				{
					System.Console.WriteLine("Missing parameter : '" + className + " - useMasterProjectBenchMark' : " + exc.Message);
				}
				try
				{
					this.useMasterProjectStateRegion = (CommonAssumptionEnum)info.GetValue("CommonSettingsuseMPStateRegion", this.useMasterProjectStateRegion.GetType());
				}
				catch (SerializationException exc)
				{
					System.Console.WriteLine("Missing parameter : '" + className + " - useMasterProjectStateRegion' : " + exc.Message);
				}
				try
				{
					this.useMasterProjectReportStyle = (CommonAssumptionEnum)info.GetValue("CommonSettingsuseMPReportStyle", this.useMasterProjectReportStyle.GetType());
				}
				catch (SerializationException exc)
				{
					System.Console.WriteLine("Missing parameter : '" + className + " - useMasterProjectReportStyle' : " + exc.Message);
				}
				try
				{
					this.useMasterProjectHurdleRate = (CommonAssumptionEnum)info.GetValue("CommonSettingsuseMPHurdleRate", this.useMasterProjectHurdleRate.GetType());
				}
				catch (SerializationException exc)
				{
					System.Console.WriteLine("Missing parameter : '" + className + " - useMasterProjectHurdleRate' : " + exc.Message);
				}
				try
				{
					this.useMasterProjectHurdleAnnualisation = (CommonAssumptionEnum)info.GetValue("CommonSettingsuseMPHurdleAnnualisation", this.useMasterProjectHurdleAnnualisation.GetType());
				}
				catch (SerializationException exc)
				{
					System.Console.WriteLine("Missing parameter : '" + className + " - useMasterProjectHurdleAnnualisation' : " + exc.Message);
				}
			}
		}

		/// <summary>
		/// The attribute requires callers to hold SerializationFormatter permission. Base data is
		/// added first, then each value under a key that must match the one read in the
		/// serialization constructor. Each add sits in its own try block, so an exception is logged
		/// and that value is left out, which the reader then treats as missing.
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData (info, context);
			string className = this.GetType().Name;
			try
			{
				info.AddValue("CommonSettingsHurdleRate", this.hurdleRate);
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - HurdleRate' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - HurdleRate' : " + exc.Message);
			}
			try
            {
                info.AddValue("CommonSettingsCalenderWeekRule", this.calenderWeekRule);
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - CalenderWeekRule' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - CalenderWeekRule' : " + exc.Message);
			}
			try
            {
                info.AddValue("CommonSettingsDayOfTheWeek", this.dayOfTheWeek);
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - DayOfTheWeek' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - DayOfTheWeek' : " + exc.Message);
			}
			try
			{
				info.AddValue("CommonSettingsRates", this.rates, rates.GetType());
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - Rates' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - Rates' : " + exc.Message);
			}
			try
			{
				info.AddValue("CommonSettingsStates", this.states, states.GetType());
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '{0} - States' : {1}", className, exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - States' : " + exc.Message);
			}
			try
			{
				info.AddValue("CommonSettingsGoals", this.goals, goals.GetType());
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - Goals' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - Goals' : " + exc.Message);
			}
			try
			{
				info.AddValue("CommonSettingsTaxGST", this.taxGST, this.taxGST.GetType());
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - TaxGST' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - TaxGST' : " + exc.Message);
			}
			try
			{
				info.AddValue("CommonSettingsWorkingWeek", this.workingWeek, this.workingWeek.GetType());
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - WorkingWeek' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - WorkingWeek : " + exc.Message);
			}
			try
			{
				// When cashRate is null no key is written and the reader substitutes a new Rate.
				// For cpi in the next block, the same omission reads back as null.
				if(this.cashRate != null)
				{
					info.AddValue("CommonSettingsCashRate", this.cashRate, this.cashRate.GetType());
				}
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - CashRate' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - CashRate' : " + exc.Message);
			}
			try
			{
				if(this.cpi != null)
				{
									
					info.AddValue("CommonSettingsCPI", this.cpi, this.cpi.GetType());
				}
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - CPI' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - CPI' : " + exc.Message);
			}
			try
			{
				// Financier, benchmark and state region are written even when null, and GetValue
				// then returns null for them on reading.
				info.AddValue("CommonSettingsFinancier", this.financier);
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - Financier' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - Financier' : " + exc.Message);
			}
			try
			{
				info.AddValue("CommonSettingsBenchMark", this.benchMark);
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - BenchMark' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - BenchMark' : " + exc.Message);
			}
			try
			{
				info.AddValue("CommonSettingsStateRegion", this.stateRegion);
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - StateRegion' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - StateRegion' : " + exc.Message);
			}
			try
			{
                info.AddValue("CommonSettingsReportingStyle", this.reportStyle);
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - ReportStyle' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - ReportStyle' : " + exc.Message);
			}
			try
			{
                info.AddValue("CommonSettingsHurdleAnnualisation", this.hurdleAnnualisation);
			}
			catch (ArgumentNullException exc)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - HurdleAnnualisation' : " + exc.Message);
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception : '" + className + " - HurdleAnnualisation' : " + exc.Message);
			}
			// The useMasterProject flags are written only for a Project, as the serialization
			// constructor expects.
			if (this is Project)
			{
				try
				{
					info.AddValue("CommonSettingsuseMPCashRate", this.useMasterProjectCashRate, this.useMasterProjectCashRate.GetType());
				}
				catch (ArgumentNullException exc)
				{
					System.Console.WriteLine("Argument null exception : '" + className + " - useMasterProjectCashRate' : " + exc.Message);
				}
				catch (Exception exc)
				{
					System.Console.WriteLine("Exception : '" + className + " - useMasterProjectCashRate' : " + exc.Message);
				}
				try
				{
					info.AddValue("CommonSettingsuseMPConsumptionTax", this.useMasterProjectConsumptionTax, this.useMasterProjectConsumptionTax.GetType());
				}
				catch (ArgumentNullException exc)
				{
					System.Console.WriteLine("Argument null exception : '" + className + " - useMasterProjectConsumptionTax' : " + exc.Message);
				}
				catch (Exception exc)
				{
					System.Console.WriteLine("Exception : '" + className + " - useMasterProjectConsumptionTax' : " + exc.Message);
				}
				try
				{
					info.AddValue("CommonSettingsuseMPCPI", this.useMasterProjectCPI, this.useMasterProjectCPI.GetType());
				}
				catch (ArgumentNullException exc)
				{
					System.Console.WriteLine("Argument null exception : '" + className + " - useMasterProjectCPI' : " + exc.Message);
				}
				catch (Exception exc)
				{
					System.Console.WriteLine("Exception : '" + className + " - useMasterProjectCPI' : " + exc.Message);
				}
				try
				{
					info.AddValue("CommonSettingsuseMPBenchMark", this.useMasterProjectBenchMark, this.useMasterProjectBenchMark.GetType());
				}
				catch (ArgumentNullException exc)
				{
					System.Console.WriteLine("Argument null exception : '" + className + " - useMasterProjectBenchMark' : " + exc.Message);
				}
				catch (Exception exc)
				{
					System.Console.WriteLine("Exception : '" + className + " - useMasterProjectBenchMark' : " + exc.Message);
				}
				try
				{
					info.AddValue("CommonSettingsuseMPStateRegion", this.useMasterProjectStateRegion, this.useMasterProjectStateRegion.GetType());
				}
				catch (ArgumentNullException exc)
				{
					System.Console.WriteLine("Argument null exception : '" + className + " - useMasterProjectStateRegion' : " + exc.Message);
				}
				catch (Exception exc)
				{
					System.Console.WriteLine("Exception : '" + className + " - useMasterProjectStateRegion' : " + exc.Message);
				}
				try
				{
					info.AddValue("CommonSettingsuseMPReportStyle", this.useMasterProjectReportStyle, this.useMasterProjectReportStyle.GetType());
				}
				catch (ArgumentNullException exc)
				{
					System.Console.WriteLine("Argument null exception : '" + className + " - useMasterProjectReportStyle' : " + exc.Message);
				}
				catch (Exception exc)
				{
					System.Console.WriteLine("Exception : '" + className + " - useMasterProjectReportStyle' : " + exc.Message);
				}
				try
				{
					info.AddValue("CommonSettingsuseMPHurdleRate", this.useMasterProjectHurdleRate, this.useMasterProjectHurdleRate.GetType());
				}
				catch (ArgumentNullException exc)
				{
					System.Console.WriteLine("Argument null exception : '" + className + " - useMasterProjectHurdleRate' : " + exc.Message);
				}
				catch (Exception exc)
				{
					System.Console.WriteLine("Exception : '" + className + " - useMasterProjectHurdleRate' : " + exc.Message);
				}
				try
				{
					info.AddValue("CommonSettingsuseMPHurdleAnnualisation", this.useMasterProjectHurdleAnnualisation, this.useMasterProjectHurdleAnnualisation.GetType());
				}
				catch (ArgumentNullException exc)
				{
					System.Console.WriteLine("Argument null exception : '" + className + " - useMasterProjectHurdleAnnualisation' : " + exc.Message);
				}
				catch (Exception exc)
				{
					System.Console.WriteLine("Exception : '" + className + " - useMasterProjectHurdleAnnualisation' : " + exc.Message);
				}
			}
		}

		/// <summary>
		/// Completes the restore left by the serialization constructor. It supplies the calendar if
		/// absent, reattaches the restored tax object to this object, and repeats the registrations
		/// that the public constructor performs.
		/// </summary>
		public override void OnDeserialization(Object sender) 
		{
			base.OnDeserialization (sender);

            // Needed because the items created at this level are not initialised
            this._headerAndFooters = new HeaderAndFooters();

			if(this.calender == null)
				this.calender = new System.Globalization.GregorianCalendar();			

			// Parent is set before any registration, as in the public constructor, because taxGST
			// here comes from stored data or from the fallback.
			this.taxGST.Parent = this;
			RegisterCollection(true, this.rates);
			RegisterCollection(true, this.states);
			RegisterCollection(true, this.goals);
			this.Register(true, this.taxGST);
			this.Register(true, this.workingWeek);
		}
	#endregion
		
		#region Default CommonSetting

		[
		System.ComponentModel.Description("Select appropriate finanicer that corresponds with this project?"),
		System.ComponentModel.Category("Specify Defaults"),
		TypeConverter(typeof(RateDropDownConverter))
		]
		public MireNix.Model.Rate CashRate
		{
			// For a Project with useMasterProjectCashRate equal to MasterProject, returns the
			// parent's cashRate field, or null when the parent is not a MasterProject. In every
			// other case, including non-Project objects, it returns its own field. The setter
			// always writes the own field, so a value set while inheriting stays hidden until the
			// flag changes.
			get
			{
				if (this is Project)
				{
					if (this.useMasterProjectCashRate == CommonAssumptionEnum.MasterProject)
					{
						if (this.parent is MasterProject)
						{
							return ((MasterProject) this.parent).cashRate;
						}
						else
						{
							return null;
						}
					}
				}
				return this.cashRate;
			}
			set{this.cashRate = value;}
		}
		[
		System.ComponentModel.Category("Specify Defaults")
		]
		public MireNix.Model.TaxGST ConsumptionTax
		{
			// Same inheritance rule as CashRate, with null when there is no MasterProject parent.
			// The setter replaces the taxGST field that FederalTaxes and InitaliseReportingPeriods
			// also use.
			get
			{
				if (this is Project)
				{
					if (this.useMasterProjectConsumptionTax == CommonAssumptionEnum.MasterProject)
					{
						if (this.parent is MasterProject)
						{
							return ((MasterProject) this.parent).taxGST;
						}
						else
						{
							return null;
						}
					}
				}
				return this.taxGST;
			}
			set{this.taxGST = value;}
		}
		[
		System.ComponentModel.Description("Select appropriate finanicer that corresponds with this project?"),
		System.ComponentModel.Category("Specify Defaults"),
		TypeConverter(typeof(RateDropDownConverter))
		]
		public MireNix.Model.Rate CPI
		{
			// Same inheritance rule as CashRate, applied to cpi through useMasterProjectCPI.
			get
			{
				if (this is Project)
				{
					if (this.useMasterProjectCPI == CommonAssumptionEnum.MasterProject)
					{
						if (this.parent is MasterProject)
						{
							return ((MasterProject) this.parent).cpi;
						}
						else
						{
							return null;
						}
					}
				}
				return this.cpi;
			}
			set{this.cpi = value;}
		}
		[
		System.ComponentModel.Description("Select appropriate goal that corresponds with this project?"),
		System.ComponentModel.Category("Specify Defaults"),
		TypeConverter(typeof(GoalDropDownConverter))
		]
		public MireNix.Model.Goal BenchMark
		{
			// Same inheritance rule through useMasterProjectBenchMark, returning null without a
			// MasterProject parent.
			get
			{
				if (this is Project)
                {
					if (this.useMasterProjectBenchMark == CommonAssumptionEnum.MasterProject)
					{
						if (this.parent is MasterProject)
						{
							return ((MasterProject) this.parent).benchMark;
						}
						else
						{
							return null;
						}
					}
				}
				return this.benchMark;
			}
			set{this.benchMark = value;}
		}
		[
		System.ComponentModel.Category("Specify Defaults"),
		TypeConverter(typeof(StateDropDownConverter))
		]
		public MireNix.Model.State StateRegion
		{
			// Same inheritance rule through useMasterProjectStateRegion. When inherited, the
			// result is the parent's selection, read from the parent's field rather than through
			// its property.
			get
			{
				if (this is Project)
				{
					if (this.useMasterProjectStateRegion == CommonAssumptionEnum.MasterProject)
					{
						if (this.parent is MasterProject)
						{
							return ((MasterProject) this.parent).stateRegion;
						}
						else
						{
							return null;
						}
					}
				}
				return this.stateRegion;
			}
			set{this.stateRegion = value;}
		}
		[
		System.ComponentModel.Description("Determines how the system will display reports."),
		System.ComponentModel.Category("Specify Defaults"),
		System.ComponentModel.DefaultValue(ReportTypeEnum.Brivero)
		]
        public ReportTypeEnum ReportStyle
        {
            get
            {
                // Without a MasterProject parent, an inheriting project falls back to Brivero, the
                // declared default.
                if (this is Project && this.useMasterProjectReportStyle == CommonAssumptionEnum.MasterProject)
                {
                    if (this.parent is MasterProject)
                    {
                        return ((MasterProject)this.parent).reportStyle;
                    }
                    else
                    {
                        return ReportTypeEnum.Brivero;
                    }
                }
                else
                {
                    return this.reportStyle;
                }
            }
            // Like the other assumption setters, this writes only the own field, even while the
            // getter is reading the parent's value.
            set { this.reportStyle = value; }
		}
		[
		System.ComponentModel.Description("Defines how interest is annualised by the system.  Either by taking the 12 root or dividing interest rate by 12 (months in a year)."),
		System.ComponentModel.Category("Specify Defaults"),
		System.ComponentModel.DefaultValue(RateAnualisationEnum.Effective)
		]
		public RateAnualisationEnum HurdleAnnualisation
		{
			// Same inheritance rule through useMasterProjectHurdleAnnualisation, with Effective
			// returned when there is no MasterProject parent.
			get
			{
				if (this is Project && this.useMasterProjectHurdleAnnualisation == CommonAssumptionEnum.MasterProject)
				{
					if (this.parent is MasterProject)
					{
						return ((MasterProject) this.parent).hurdleAnnualisation;
					}
					else
					{
						return RateAnualisationEnum.Effective;
					}
				}
				else
				{
					return this.hurdleAnnualisation;
				}
			}
			set{this.hurdleAnnualisation = value;}
		}
		#endregion
		
		#region Private functions

		/// <summary>
		/// e.Label is null when the user cancels the edit, so nothing is stored then. Because the
		/// handler is attached to the whole TreeView, edits to other nodes are ignored. The new
		/// label becomes the description, and TextItemChanged is then called.
		/// </summary>
		private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			if ( e.Label == null ) return;
			if ( e.Node != this.treeNode) return;
			this.description = e.Label;
			this.TextItemChanged();
		}

		#endregion
		
		#region Public functions

		/// <summary>
		/// Builds a filter in DataView.RowFilter expression syntax; the caller supplies both the
		/// operator and the value. The key is upper-cased with the current culture and every
		/// backslash-T pair is removed, so a backslash-t is removed as well. For example, "like
		/// 'fee%'" gives "class_code&lt;&gt;'BLANK' AND cost_type LIKE 'FEE%'". A null key throws
		/// NullReferenceException.
		/// </summary>
		public static string GetFilterExpression(string strSelectKey)
		{
			return string.Format("class_code<>'BLANK' AND cost_type {0}", strSelectKey.ToUpper().Replace("\\T",""));
		}

		#endregion
	}
}
