/*
 * Holds tax and duty rules as a list of dated effectiveness periods, each with a set of tiered
 * thresholds. TaxDutyManager finds the period in force for a start date and hands the total and
 * its calculation type to that period's DutyCalculation, which applies the tiers in one of three
 * ways. Each collection is registered through RegisterCollection when created, unregistered in the
 * finalizer, and registered again in OnDeserialization, because the deserialization constructors
 * replace it without registering. Changing a period's effective date refreshes the open project
 * views, and changing its payment delay shifts linked transactions before recalculating.
 * TaxationBase, TaxationRate and TaxationDate are not referenced by the other types here.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using MireNix.Base;
using Brivero.DCF;
using Brivero.DCF.Model;
using MireNix.Helper;
using DCF = Brivero.DCF;

namespace MireNix.Model
{
    public class TaxationBase
    {       
	    public TaxationBase() { }       
    }

    public class TaxationRate
    {
        #region Fields

        protected double taxRate;
        protected string description = "Taxation Rate";
        #endregion

        #region Constructors
	    public TaxationRate(){ }
        #endregion
    }

    public class TaxationDate 
    {
        #region Fields
        /// <summary>
        /// Initialised to the local time at construction, so each new instance starts out effective
        /// from the moment it was created.
        /// </summary>
        protected System.DateTime effectiveDate = System.DateTime.Now;
        #endregion

        #region Constructors
	    public TaxationDate(){}
	    #endregion

	    #region Propeties
	    public System.DateTime EffectiveFrom
	    {
		    get { return effectiveDate; }
		    set { effectiveDate = value; }
	    }
	    #endregion

    }

    /// <summary>
    /// A settings item that owns the list of dated duty periods and the rule that decides how their
    /// tiers combine.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BriveroDCFConverter))]
	[Description("Defines taxes and duties applicable for each state or region to apply to the system.")]
	[Category("Settings")]
    public class TaxDutyManager : BriveroBaseItemClass
    {
        #region Variables
	    /// <summary>
	    /// DutyCalculation searches these periods from the end, so it relies on their position in
	    /// the list rather than on any sorting by date.
	    /// </summary>
	    internal DCF.Model.TaxDutyEffectivenessCollection  dutyEffectiveness;
        internal DutyCalculateTypeEnum dutyCalculateType;
        #endregion        

	    #region Constructors
        /// <summary>
        /// Creates the collection and registers it. The finalizer makes the matching unregister
        /// call.
        /// </summary>
        public TaxDutyManager()
	    {
		    dutyEffectiveness = new DCF.Model.TaxDutyEffectivenessCollection ();
            RegisterCollection(true, dutyEffectiveness);
	    }
        ~TaxDutyManager()
        {
            RegisterCollection(false, dutyEffectiveness);
        }
	    #endregion

	    #region DutyCalculateType
	    [Description("")]
	    [Category("Details")]
	    [DefaultValue(DutyCalculateTypeEnum.TieredAccumulationRate)]
	    public DutyCalculateTypeEnum DutyCalculateType
	    {
		    get { return dutyCalculateType; }
		    set { dutyCalculateType = value; }
	    }       
	    #endregion

	    #region DutyEffectiveness
	    public DCF.Model.TaxDutyEffectivenessCollection DutyEffectiveness
	    {
		    get { return dutyEffectiveness; }
	    }
	    #endregion

	    #region Methods

	    /// <summary>
	    /// Uses the description text, which is not declared in this class, as the item's label.
	    /// </summary>
	    public override string ToString()
	    {
		    return description.ToString();
	    }

        public override string ClassName()
        {
            return "Tax or Duty";
        }

	    /// <summary>
	    /// Scans the periods from last to first and delegates to the first one whose effective date
	    /// is strictly before startDate, so a period starting at exactly startDate is skipped. If
	    /// the periods are stored oldest first, this picks the most recent one already in force.
	    /// With no match or an empty list the result is zero, and an error is logged and shown
	    /// before zero is returned.
	    /// </summary>
	    public decimal DutyCalculation(decimal total, System.DateTime startDate)
	    {
            try {
                int cnt = this.dutyEffectiveness.Count - 1;
            
                if (cnt>-1)
                {
                    for(int i = cnt;i >=0;i--)
                    {
                        TaxDutyEffectiveness dutyManager = this.dutyEffectiveness[i];
                        if (startDate > dutyManager.effectiveDate)
                        {
                            return dutyManager.DutyCalculation(total, DutyCalculateType);
                        }
                    }
                }
                return new decimal();
            }
            catch (Exception DbEx)
            {
                Logger.Error("TaxDutyManager", DbEx);
                BriveroState.MessageDisplay.ErrorMessageGeneral(DbEx);
            }
            return new decimal();
	    }
	    #endregion
	
	    #region Serialization		
	    /// <summary>
	    /// Replaces the collection without registering it, and OnDeserialization registers it once
	    /// loading is complete. A missing calculation type falls back to TieredAccumulationRate.
	    /// </summary>
	    protected TaxDutyManager(SerializationInfo info, StreamingContext context) : base(info, context)
	    {
            try
            {
                dutyEffectiveness = (DCF.Model.TaxDutyEffectivenessCollection)info.GetValue("TaxDutyManagerDutyEffectiveness", new DCF.Model.TaxDutyEffectivenessCollection().GetType());
            }
            catch (SerializationException e)
            {
                dutyEffectiveness = new DCF.Model.TaxDutyEffectivenessCollection(); //default value
                System.Console.WriteLine("Missing parameter : '" + "TaxDutyManager" + " - DutyEffectiveness' : " + e.Message.ToString());
            }
            try
            {
                // The type is saved as the enum, read back here as an unsigned integer and cast.
                dutyCalculateType = (DutyCalculateTypeEnum)info.GetUInt32("TaxDutyManagerDutyCalculateType");
            }
            catch (SerializationException e)
            {
                dutyCalculateType = DutyCalculateTypeEnum.TieredAccumulationRate; //default value
                System.Console.WriteLine("Missing parameter : '" + "TaxDutyManager" + " - DutyCalculateType' : " + e.Message.ToString());
            }
	    }

        public override void GetObjectData(SerializationInfo info,StreamingContext context)
        {
            base.GetObjectData(info,context);
            try
            {				
                info.AddValue("TaxDutyManagerDutyEffectiveness", this.dutyEffectiveness, this.dutyEffectiveness.GetType());
            }
            catch(ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + "TaxDutyManager" + " - DutyEffectiveness' : " + e.Message.ToString());
            }
            catch(Exception e)
            {
                System.Console.WriteLine("Exception : '" + "TaxDutyManager" + " - DutyEffectiveness' : " + e.Message.ToString());
            }
            try
            {				
                info.AddValue("TaxDutyManagerDutyCalculateType", this.dutyCalculateType);
            }
            catch(ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + "TaxDutyManager" + " - DutyEffectiveness' : " + e.Message.ToString());
            }
            catch(Exception e)
            {
                System.Console.WriteLine("Exception : '" + "TaxDutyManager" + " - DutyEffectiveness' : " + e.Message.ToString());
            }
        }
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // Registers the collection loaded by the deserialization constructor, matching what
            // the normal constructor does.
            RegisterCollection(true, dutyEffectiveness);
        }
    }
    #endregion

    #region TaxDutyEffectiveness

    /// <summary>
    /// One dated period of duty rules. Its thresholds are tiers with lower and upper limits, and
    /// paymentRequired is a delay in days applied to linked transactions.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BriveroDCFConverter))]
    [Description("Defines when duties are applicable for.")]
    [Category("Settings")]
    public class TaxDutyEffectiveness : BriveroBaseClass
    {
        #region Variables
        internal System.DateTime effectiveDate;
        internal Brivero.DCF.Model.DutyCollection thresholds;
        /// <summary>
        /// Defaults to 90 days. The default also survives a missing key on load, because field
        /// initializers run before the body of the deserialization constructor.
        /// </summary>
        internal int paymentRequired = 90;
        #endregion        
        #region Constructors
        public TaxDutyEffectiveness()
        {
            thresholds = new DutyCollection();
            RegisterCollection(true, thresholds);
        }
        ~TaxDutyEffectiveness()
        {
            RegisterCollection(false, thresholds);
        }

        public override string ClassName()
        {
            return "Effectiveness";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Computes the duty on total from the thresholds using the given rule. Accumulation, and
        /// top-rate when total does not exceed the last tier's lower limit, add up a slice from
        /// each tier. Flat-rate charges the whole total at the first tier whose upper limit covers
        /// it. Top-rate above the last tier's lower limit charges the whole total at that tier's
        /// percentage. Any other case gives zero, and an exception is logged, shown and turned into
        /// zero.
        /// </summary>
        public decimal DutyCalculation(decimal total, DutyCalculateTypeEnum dutyCalculateType)
        {
            try
            {
                decimal dutyCalc = new decimal();

                // The | operator evaluates both sides, but the inner && stops before indexing
                // thresholds unless the type is TieredTopRate. With that type and no thresholds,
                // the index of -1 throws and the catch returns zero.
                if (dutyCalculateType == DutyCalculateTypeEnum.TieredAccumulationRate
                    |
                    (dutyCalculateType == DutyCalculateTypeEnum.TieredTopRate && total <= ((DutiableValue)thresholds[thresholds.Count - 1]).LimitLower))
                {
                    // Used as the upper bound when a tier's LimitUpper is 0, which means the tier
                    // has no ceiling.
                    long maxLimit = 10000000000;
                    foreach (DutyBase dutyBase in thresholds)
                    {
                        DutiableValue duty = dutyBase as DutiableValue;
                        if (duty != null)
                        {
                            // Only tiers whose runtime type is named exactly DutiablePercentage
                            // add to the sum. A tier of any other DutiableValue type is skipped,
                            // but a zero upper limit on it still stops the loop.
                            if (duty.GetType().Name == "DutiablePercentage")
                            {
                                // Take tiers 0 to 100,000 and 100,000 to open, with a total of
                                // 150,000. The first tier takes the last branch and charges
                                // Calculation(100,000). The second tier takes the middle branch
                                // and charges Calculation(50,000), and the loop then ends at the
                                // open tier.
                                if (total < duty.LimitLower)
                                {
                                    dutyCalc += 0;
                                }
                                else if (total >= duty.LimitLower && total < (duty.LimitUpper == 0 ? maxLimit : duty.LimitUpper))
                                {
                                    {
                                        dutyCalc += duty.Calculation(total - duty.LimitLower);
                                    }
                                }
                                else if (total >= duty.LimitUpper)
                                {
                                    dutyCalc += duty.Calculation(duty.LimitUpper - duty.LimitLower);
                                }
                            }
                            // A tier with no upper limit is treated as the last one, so any tiers
                            // after it are ignored.
                            if (duty.LimitUpper == 0)
                                break;
                        }
                    }
                    return dutyCalc;
                }

                // Flat rate: the first tier whose LimitUpper is at or above total sets a single
                // percentage for the whole total. With tiers ending at 100,000 and 500,000 and a
                // total of 200,000, the second tier is chosen, and a Percentage of 0.02 gives
                // 4,000.
                if (dutyCalculateType == DutyCalculateTypeEnum.TieredFlatRate && thresholds.Count > 0)
                {
                    DutiableValue duty = null;
                    foreach (DutyBase dutyBase in thresholds)
                    {
                        DutiableValue d = dutyBase as DutiableValue;
                        if (d != null)
                        {
                            if (total <= d.LimitUpper)
                            {
                                duty = d;
                                break;
                            }
                        }
                    }
                    // An open tier with LimitUpper 0 matches only a total of zero or less, so for
                    // any larger total not covered by a tier, the last tier is used.
                    if (duty == null)
                    {
                        duty = (DutiableValue)thresholds[thresholds.Count - 1];
                    }

                    // The chosen tier must be a DutiablePercentage, because any other type makes
                    // the cast throw and the catch returns zero.
                    return (decimal)((DutiablePercentage)duty).Percentage * total;
                }

                if (thresholds.Count > 0)
                {
                    // Top rate above the last tier's lower limit: the entire total, not just the
                    // part above the limit, is charged at the last tier's percentage.
                    if (dutyCalculateType == DutyCalculateTypeEnum.TieredTopRate && total > ((DutiableValue)thresholds[thresholds.Count - 1]).LimitLower)
                    {
                        {
                            {
                                return (decimal)((DutiablePercentage)thresholds[thresholds.Count - 1]).Percentage * total;
                            }
                        }
                    }
                }
                return new decimal();
            }
            catch (Exception DbEx)
            {
                Logger.Error("TaxDutyEffectiveness", DbEx);
                BriveroState.MessageDisplay.ErrorMessageGeneral(DbEx);
            }
            return new decimal();
        }

        #endregion

        #region EffectiveDate
        [Description("What is the short abbreviation for this state?")]
        [Category("General")]
        public System.DateTime EffectiveDate
        {
            get { return effectiveDate; }
            set
            {
                effectiveDate = value;
                // The date is stored and DateItemChanged is called before the refresh, so the
                // refreshed views see the new date.
                this.DateItemChanged();

                try
                {
                    // Shows a wait cursor while every open ViewProject child window refreshes its
                    // project. The finally block restores the default cursor even when a refresh
                    // fails.
                    BriveroState.Shell.Cursor = Cursors.WaitCursor;

                    if (BriveroState.Shell.MdiChildren.Length > 0)
                    {
                        // Get access to the child application form.
                        Form[] childArray = BriveroState.Shell.MdiChildren;

                        foreach (Form childForm in childArray)
                        {
                            if (childForm is MireNix.Views.ViewProject)
                            {
                                ((MireNix.Views.ViewProject)childForm).project.Refresh();
                            }
                        }
                    }
                }
                catch (Exception DbEx)
                {
                    Logger.Error("ViewBriveroDCF", DbEx);
                    BriveroState.MessageDisplay.ErrorMessageGeneral(DbEx);
                }
                finally
                {
                    BriveroState.Shell.Cursor = Cursors.Default;
                }
            }
        }
        #endregion

        #region PaymentRequired

        [Description("When should payment take place in days after item is purchased?")]
        [Category("General")]
        [DefaultValue(typeof(Int32), "90")]
        public int PaymentRequired
        {
            get { return this.paymentRequired; }
            set
            {
                // Before the new delay is stored, this loop moves the task window of each
                // current-project transaction whose duty-calculation cost uses this period as its
                // first entry. The shift is the difference from the old delay, so paymentRequired
                // must still hold the old value here. For example, changing 90 to 60 sets
                // TaskStart to the earliest payment date minus 30 days and TaskStop to the latest
                // payment date minus 30 days.
                foreach (object o in BriveroState.Instance.CurrentProject.Transactions)
                {
                    Transaction tran = o as Transaction;
                    if (tran != null)
                    {
                        if (tran.Cost is CostDutyCalculation && ((CostDutyCalculation)tran.Cost).DutyCalculation != null)
                        {
                            // Only the first DutyEffectiveness entry of the cost's manager is
                            // compared, so a transaction that is linked through a later period is
                            // not shifted.
                            if (((CostDutyCalculation)tran.Cost).DutyCalculation.DutyEffectiveness.Count > 0
                                && ((CostDutyCalculation)tran.Cost).DutyCalculation.DutyEffectiveness[0] == this)
                            {
                                var paymentDates =
                                from c in tran.TransactionPeriods.Cast<TransactionPeriod>()
                                select c.PaymentDate;
                                // A transaction with no periods keeps its task dates.
                                if (paymentDates.Count() > 0)
                                {
                                    tran.TaskStart = paymentDates.Min().AddDays(value - this.paymentRequired);
                                    tran.TaskStop = paymentDates.Max().AddDays(value - this.paymentRequired);
                                }
                            }
                        }
                    }
                }
                this.paymentRequired = value;
                this.Calculate();
            }
        }
        #endregion
        /// <summary>
        /// Read-only reference that is edited in place through the collection editor and replaced
        /// only during deserialization.
        /// </summary>
        [System.ComponentModel.Editor(typeof(MireNix.Base.DerivedCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public DCF.Model.DutyCollection Thresholds
        {
            get { return thresholds; }
        }

        #region Serialization		
        /// <summary>
        /// These keys carry the TaxDutyManager prefix and must match the names written in
        /// GetObjectData below. A missing effective date leaves DateTime's default value, missing
        /// thresholds become an empty collection, and a missing payment delay keeps the initializer
        /// value of 90.
        /// </summary>
        protected TaxDutyEffectiveness(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            try
            {
                effectiveDate = info.GetDateTime("TaxDutyManagerEffectiveDate");
            }
            catch (SerializationException e)
            {
                System.Console.WriteLine("Missing parameter : '" + "TaxDutyManager" + " - EffectiveDate' : " + e.Message.ToString());
            }
            try
            {
                thresholds = (DCF.Model.DutyCollection)info.GetValue("TaxDutyManagerThresholds", new DCF.Model.DutyCollection().GetType());
            }
            catch (SerializationException e)
            {
                thresholds = new DCF.Model.DutyCollection(); //default value
                System.Console.WriteLine("Missing parameter : '" + "TaxDutyManager" + " - Thresholds' : " + e.Message.ToString());
            }
            try
            {
                paymentRequired = info.GetInt32("TaxDutyManagerPaymentRequired");
            }
            catch (SerializationException e)
            {
                System.Console.WriteLine("Missing parameter : '" + "TaxDutyManager" + " - PaymentRequired' : " + e.Message.ToString());
            }
        }
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            try
            {
                info.AddValue("TaxDutyManagerEffectiveDate", effectiveDate);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + "TaxDutyManager" + " - EffectiveDate' : " + e.Message.ToString());

            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception : '" + "TaxDutyManager" + " - EffectiveDate' : " + e.Message.ToString());
            }
            try
            {
                info.AddValue("TaxDutyManagerThresholds", thresholds, thresholds.GetType());

            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + "TaxDutyManager" + " - Thresholds' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception : '" + "TaxDutyManager" + " - Thresholds' : " + e.Message.ToString());
            }
            try
            {
                info.AddValue("TaxDutyManagerPaymentRequired", paymentRequired);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + "TaxDutyManager" + " - PaymentRequired' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception : '" + "TaxDutyManager" + " - PaymentRequired' : " + e.Message.ToString());
            }
        }
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // Registers the loaded thresholds, matching the registration that the ordinary
            // constructor makes.
            RegisterCollection(true, thresholds);
        }
        #endregion


   }

#endregion
}
