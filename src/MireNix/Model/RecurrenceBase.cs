/*
 * Defines the recurrence styles that turn a transaction's dollar total into entries in a
 * TransactionPeriodCollection: a fixed pattern, a take-up rate, irregular payments, an S-curve and
 * a lease. Each style holds strategy objects. The cost escalation comes from the base class, and
 * each subclass adds a recurrence, take-up rate, irregular list, S-curve or lease. A style
 * attaches these objects with Register(true, ...), and whenever a property replaces one it
 * detaches the old one with Register(false, ...) and then calls Calculate. Callers pass the week,
 * dates, tax and the collection to fill into a Calculate... method. Most styles let a strategy
 * create the periods and then pass them to the escalation, cast to CostEscalationCalculations, to
 * place the dollars. Every style serializes its strategies under fixed keys, falls back to
 * defaults when a key is missing, and re-attaches them in OnDeserialization.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Runtime.Serialization;
using MireNix.Base;
using MireNix.Helper;
using Brivero.DCF;
using Brivero.DCF.Model;
using DCF = Brivero.DCF;

namespace MireNix.Model
{
    /// <summary>
    /// Base of all recurrence styles; it owns the cost escalation every style shares, and each
    /// subclass adds the object that shapes how the total is spread.
    /// </summary>
    [TypeConverter(typeof(RecurrenceStyleDropDownConverter))]
    [Serializable]

    public class RecurrenceStyleBase : MireNix.Base.BriveroBaseClass {

        /// <summary>
        /// The Calculate... methods in this file cast this field to CostEscalationCalculations
        /// before applying dollars, so any value stored here must support that cast or those calls
        /// throw InvalidCastException.
        /// </summary>
        internal CostEscalationBase costEscalation;
        
        /// <summary>
        /// New styles start with no escalation; the parent link and registration are made here
        /// because otherwise only the setter and OnDeserialization set them.
        /// </summary>
        public RecurrenceStyleBase() {

            costEscalation = new CostEscalationNotRequired();
            costEscalation.parent = this;
            Register(true, costEscalation);
        }
        [Category("Details")]
        [Description("Specifies if dollar amount	should be escalated	when recurrence	takes place.")]
        public CostEscalationBase  CostEscalation {

            get { return costEscalation; }
            set {

                // Detaches the old escalation (clears its parent and unregisters it) before
                // attaching the new one, then Calculate rebuilds results with the new strategy;
                // any exception is logged and shown to the user instead of reaching the caller.
                try {

                    if (costEscalation != null) {
                        costEscalation.parent = null;
                        Register(false, costEscalation);
                    }
                    costEscalation = value;
                    costEscalation.parent = this;
                    Register(true, costEscalation);
                    Calculate();

                }
                catch (Exception e) {

                    Logger.Error("RecurrenceStyleBase", e);
                    BriveroState.MessageDisplay.ErrorMessageGeneral(e);
                }
            }
        }
        /// <summary>
        /// Returns the parent transaction's cost total; only for a CostEscalationRate with
        /// escalateUpToStart set and escalatEveryRecurrence cleared is that total escalated to the
        /// task start. It returns 0 when there is no parent or the parent is not a Transaction, and
        /// on a caught exception it returns whatever ec held at that point.
        /// RecurrenceStyleTakeUpRate.CalculateTakeupRate relies on it.
        /// </summary>
        internal decimal CalculateEscalculation() {

            decimal ec = 0;

            try {
                if (parent == null) {
                    return ec;
                }
                if (parent is Transaction) {

                    Transaction trans = (Transaction)parent;
                    ec = trans.cost.Total();

                    if (costEscalation is CostEscalationRate) {

                        CostEscalationRate temp = (CostEscalationRate)costEscalation;
                        if (temp.escalateUpToStart && !temp.escalatEveryRecurrence) {
                            // Escalation to trans.taskStart is applied to the total once here;
                            // when escalatEveryRecurrence is set the plain total is returned.
                            ec = temp.CalculationEscalculation(trans.taskStart, ec, 1);
                        }
                    }
                }
            }
            catch (Exception e) {

                Logger.Error("RecurrenceStyleBase", e);
                BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
            return ec;
        }

        /// <summary>
        /// The base report text is empty; each subclass overrides it to name its style and append
        /// the text of its strategy objects.
        /// </summary>
        public virtual string ReportProjectDisplay() {

            return ("");
        }

        /// <summary>
        /// Gives the escalation's report text, or an empty string when none is set, so subclasses
        /// can concatenate it without a null check.
        /// </summary>
        protected string CostEscalationReportProjectDisplay {

            get {
                if (costEscalation != null) {
                    return costEscalation.ReportProjectDisplay();
                }
                return ("");
            }
        }

        #region Serialization
         // ISerializable
         protected RecurrenceStyleBase(SerializationInfo info, StreamingContext context) : base(info, context)
         {
         // Restores the escalation saved under the key written by GetObjectData; the two key
         // strings must stay identical. A missing key falls back to no escalation and is only
         // written to the console. The object is not parented here; OnDeserialization does that
         // once the graph is complete.
         string type = GetType().Name.ToString();
             try
             {
                 costEscalation = (CostEscalationBase) info.GetValue("RecurrenceStructureCostEscalationBase", new CostEscalationBase().GetType());
             }
             catch (SerializationException sex)
             {
                 costEscalation = new CostEscalationNotRequired();
                 Console.WriteLine("Missing parameter : '" + type + " -	CostEscalationBase'	: " + sex.Message.ToString());
             }
         
         }

         /// <summary>
         /// Writes the escalation after the base data under the key the deserialization constructor
         /// reads; failures go to the console and are not rethrown, so the stream is produced
         /// without this value.
         /// </summary>
         [SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
         public override void GetObjectData ( SerializationInfo info, StreamingContext context)
         {
            base.GetObjectData(info, context);
        
            string type = GetType().Name.ToString();
            try{
               info.AddValue("RecurrenceStructureCostEscalationBase", costEscalation);
            }
            catch(ArgumentNullException argNull){
               Console.WriteLine("Argument	null exception : '" + type + "	- CostEscalationBase' :	" + argNull.Message.ToString());
            }
            catch(Exception ex){
               Console.WriteLine("Exception : '" + type + " -	CostEscalationBase'	: " + ex.Message.ToString());
            }
         }

         public override void OnDeserialization(Object sender)
         {
             // After the whole graph is deserialized, restores the parent link and registration
             // that the constructor leaves out, for the escalation it read or defaulted.
             base.OnDeserialization(sender);
             costEscalation.parent = this;
             Register(true, costEscalation);
          }
     
         #endregion
    }

    /// <summary>
    /// Fixed pattern style: a cost recurrence object decides which periods are generated and how
    /// the total is divided among them, then the escalation places the dollars.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BriveroDCFConverter))]
	
	public class RecurrenceStyleFixed : RecurrenceStyleBase {
        
		/// <summary>
		/// Defaults to spread-evenly; the CalculateRecurrenceFixed overloads branch on its runtime
		/// type (rate per unit, spread evenly, apply cost on recurrence).
		/// </summary>
		internal CostRecurrenceBase costRecurrence;
		
        public RecurrenceStyleFixed() {

            costRecurrence = new CostRecurrenceSpreadEvenly();
            costRecurrence.parent = this;
            Register(true, costRecurrence);
        }
        [Category("Details")]
        [Description("Specifies how dollar amount should	be spread.")]
        public CostRecurrenceBase CostRecurrence {

            get { return costRecurrence; }
            set {

                // Same detach-then-attach order as the escalation setter, followed by a
                // recalculation; exceptions are logged and shown, not thrown.
                try {
                    if (costRecurrence != null) {
                        costRecurrence.parent = null;
                        Register(false, costRecurrence);
                    }
                    costRecurrence = value;
                    // As in the escalation setter, this sets the new recurrence's parent to this.
                    costRecurrence.parent = this;
                    Register(true, costRecurrence);
                    Calculate();
                }
                catch (Exception e) {

                    Logger.Error("RecurrenceStyleFixed", e);
                    BriveroState.MessageDisplay.ErrorMessageGeneral(e);
                }
            }
        }

        public override string ToString()
        {
            return "Fixed Pattern";
        }

        public override string ReportProjectDisplay() {

            // Builds "Fixed Pattern, ", then the escalation text, then ", " and the recurrence
            // text when a recurrence exists; if a part throws, the text built so far is still
            // returned.
            string temp = "Fixed Pattern, ";
            try {

                temp += CostEscalationReportProjectDisplay;
                if (costRecurrence != null) {

                    temp = temp + ", " + costRecurrence.ReportProjectDisplay();
                }
            }
            catch (Exception e) {

                Logger.Error("RecurrenceStyleFixed", e);
                BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
            return (temp);
        }

        #region Serialization
        //	ISerializable
        protected RecurrenceStyleFixed(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        // The base constructor has already restored the escalation; a missing recurrence key falls
        // back to spread-evenly.
        string type = GetType().Name.ToString();
            try
            {
                costRecurrence = (CostRecurrenceBase)info.GetValue("RecurrenceStructureCostRecurrenceBase", new CostRecurrenceBase().GetType());
            }
            catch (SerializationException sex)
            {
                costRecurrence = new CostRecurrenceSpreadEvenly();
                Console.WriteLine("Missing parameter : '" + type + " -	CostRecurrenceBase'	: " + sex.Message.ToString());
            }
        
        }

        [SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
        public override void GetObjectData ( SerializationInfo info, StreamingContext context)
        {
            // The base data is written first, then the recurrence under the key the constructor
            // reads.
            base.GetObjectData(info, context);
        
            string type = GetType().Name.ToString();
            try{
                info.AddValue("RecurrenceStructureCostRecurrenceBase", costRecurrence);
            }
            catch(ArgumentNullException argNull){
               Console.WriteLine("Argument	null exception : '" + type + "	- CostRecurrenceBase' :	" + argNull.Message.ToString());
            }
            catch(Exception ex){
               Console.WriteLine("Exception : '" + type + " -	CostRecurrenceBase'	: " + ex.Message.ToString());
            }
        }

        public override void OnDeserialization(Object sender)
        {
            // The base re-attaches the escalation first, then the recurrence is parented and
            // registered.
            base.OnDeserialization(sender);
            costRecurrence.parent = this;
            Register(true, costRecurrence);
        }

        #endregion

        /// <summary>
        /// Fills tpc for a fixed pattern. With a rate-per-unit recurrence, the recurrence fills the
        /// periods and escalation is applied only for a CostEscalationRate. Otherwise the
        /// recurrence must be a CostRecurrenceRange, or the cast throws InvalidCastException; it
        /// generates periods between the start and stop dates, and the total is then divided by
        /// ApportionDollar and handed to the escalation.
        /// </summary>
        public void CalculateRecurrenceFixed(Week week, decimal totalDollars, DateTime transactionStart, DateTime transactionStop, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay) {

            decimal ec = 0;
            int spreadEvenly = 0;

            //	Do our recurrence calculations
            if (costRecurrence is CostRecurrenceRatePerUnit) {

                ((CostRecurrenceRatePerUnit)costRecurrence).CalculateRatePerUnitRecurrence(totalDollars, transactionStart, week, tpc, taxGST, conType, startingDay, 0);
                if (costEscalation is CostEscalationRate) {
                    ((CostEscalationCalculations)costEscalation).ApplyDollarsToTransactionPeriods(tpc, (costEscalation is CostEscalationNotRequired) ? ec : totalDollars);
                }
            }
            else {

                ((CostRecurrenceRange)costRecurrence).CalculateSpreadEvenRecurrence(week, transactionStart, transactionStop, projectStop, tpc, taxGST, conType, startingDay, 0);
                // spreadEvenly is the divisor given to ApportionDollar: the number of periods just
                // generated for spread-evenly (12 when twelve periods were added), and 0 for
                // apply-cost-on-recurrence.
                if (costRecurrence is CostRecurrenceSpreadEvenly) {
                    spreadEvenly = tpc.Count;
                }
                else if (costRecurrence is CostRecurrenceApplyCostOnRecurrence) {
                    spreadEvenly = 0;
                }
                // ec is the apportioned amount; the escalation receives it only when no escalation
                // is required, and otherwise it receives the full totalDollars undivided.
                ec = costRecurrence.ApportionDollar(totalDollars, spreadEvenly);

                //	Apply escalated to our transaction periods
                ((CostEscalationCalculations)costEscalation).ApplyDollarsToTransactionPeriods(tpc, (costEscalation is CostEscalationNotRequired) ? ec : totalDollars);
            }
        }
 
        /// <summary>
        /// Variant driven by relationships and a percentage rather than a dollar total. Only a
        /// CostRecurrenceRange recurrence produces periods; any other type leaves tpc untouched. ec
        /// stays 0 and is passed with the relationships, percentage and transaction to
        /// ApplyDollarsToTransactionPeriodsRelationship.
        /// </summary>
        public void CalculateRecurrenceFixed(Week week, DateTime transactionStart, DateTime transactionStop, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay, ArrayList relationships, decimal percentage, Transaction trans) {

            decimal ec = 0;

            //	Do our recurrence calculations
            if (costRecurrence is CostRecurrenceRange) {

                int paymentRequired = 0;  // the # of days from the trigger to the payment
                // When the transaction's cost is a duty calculation, paymentRequired is the
                // PaymentRequired of its first DutyEffectiveness entry, or 0 when there is no duty
                // calculation or no entry; other cost types keep 0. If that entry holds 30, a stop
                // of 1 March becomes 31 March, and 30 is also passed as the last argument.
                if (trans.Cost is CostDutyCalculation){
                    if (((CostDutyCalculation)trans.Cost).DutyCalculation == null){
                        paymentRequired = 0;
                    } else {
                        paymentRequired = (((CostDutyCalculation)trans.Cost).DutyCalculation.DutyEffectiveness.Count > 0 ? ((CostDutyCalculation)trans.Cost).DutyCalculation.DutyEffectiveness[0].PaymentRequired : 0);
                    }
                }
                
                ((CostRecurrenceRange)costRecurrence).CalculateSpreadEvenRecurrence(week, transactionStart, transactionStop.AddDays((double)paymentRequired), projectStop, tpc, taxGST, conType, startingDay, paymentRequired);
                                                                        					// extend the transaction stop date to account
                                                                        					// for the delay in payment of duties
                ((CostEscalationCalculations)costEscalation).ApplyDollarsToTransactionPeriodsRelationship(tpc, ec, relationships, percentage, trans);
            } 
        }

        /// <summary>
        /// Unit-aware variant in which MyUnits is the unit count. The rate-per-unit branch divides
        /// totalDollars by it, so a MyUnits of 0 throws DivideByZeroException there, which this
        /// method does not catch.
        /// </summary>
        public void CalculateRecurrenceFixed(Week week, decimal totalDollars, DateTime transactionStart, DateTime transactionStop, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay, decimal MyUnits) {

            decimal ec = 0;
            int spreadEvenly = 0;

            //	Do our recurrence calculations
            if (costRecurrence is CostRecurrenceRatePerUnit) {

                decimal units = MyUnits;
                // this.Parent must be a Transaction, or the cast throws; only area costs go on to
                // handle a fractional unit count.
                bool isArea = ((Transaction)this.Parent).cost is CostArea;
                Decimal area = 0;
                if (isArea) {
                    // Convert.ToInt32 rounds, so any fraction makes this test true. For MyUnits
                    // 3.4, area = 3.4 - 3 = 0.4 and MyUnits becomes 4, so four periods are
                    // requested while the rate stays totalDollars / 3.4 because units keeps the
                    // original value; for 340 dollars that rate is 100.
                    if (MyUnits != Convert.ToInt32(MyUnits)) {
                        area = units - Math.Floor(MyUnits);
                        MyUnits = Math.Ceiling(MyUnits);
                    }
                }

                ((CostRecurrenceRatePerUnit)costRecurrence).CalculateRatePerUnitRecurrence(totalDollars / 
                                                                                           units, transactionStart,
                                                                                           week, tpc, taxGST, conType,
                                                                                           startingDay, (int)MyUnits);
                // The last period keeps only the fractional share: continuing the example, 100 ×
                // 0.4 = 40, so four periods that each hold the rate sum to 340.
                if (isArea && (tpc.Count > 0) && (area > 0)) {
                    //	With area we have a remainder which we will have to apply to the last unit
                    tpc[tpc.Count - 1].paymentAmount = tpc[tpc.Count - 1].paymentAmount * area;
                }

                // Rate-per-unit periods are escalated only for a CostEscalationRate; with any
                // other escalation the amounts stay as calculated.
                if (costEscalation is CostEscalationRate) {
                    ((CostEscalationCalculations)costEscalation).ApplyRatePerUnitTransactionPeriods(tpc);
                }
            }
            else {

                // Any recurrence that is not rate per unit must be a CostRecurrenceRange here, or
                // the cast throws.
                CostRecurrenceRange recurrence = (CostRecurrenceRange)costRecurrence;

                if (costRecurrence is CostRecurrenceSpreadEvenly) {

                    recurrence.CalculateSpreadEvenRecurrence(week, transactionStart, transactionStop, projectStop, tpc, taxGST, conType, startingDay, 0);

                    spreadEvenly = tpc.Count;
                }
                else if (costRecurrence is CostRecurrenceApplyCostOnRecurrence) {                    

                    // MyUnits caps the span in months. With a start of 1 January, MyUnits 3 and a
                    // stop of 1 December, 1 April is before the stop, so the stop becomes 1 March,
                    // covering January to March. The project stop is capped the same way, and a
                    // stop earlier than start plus MyUnits months is left alone.
                    if (transactionStart.AddMonths((int)MyUnits) < transactionStop) {
                        transactionStop = transactionStart.AddMonths((int)MyUnits - 1);
                    }
                    if (transactionStart.AddMonths((int)MyUnits) < projectStop) {
                        projectStop = transactionStart.AddMonths((int)MyUnits - 1);
                    }


                    recurrence.CalculateSpreadEvenRecurrence(week, transactionStart, transactionStop, projectStop, tpc, taxGST, conType, startingDay, 0);

                    // Here the divisor is the unit count, not the number of periods generated: 3
                    // in the example above.
                    spreadEvenly = (int)MyUnits;
                }

                // Stock items that spread evenly with IsSpreadApplyUnit equal to 1 use the cost's
                // unit Dollar as the amount instead of dividing the total; this requires the
                // transaction's Cost to be a CostUnit, or the cast throws.
                if (((Transaction)this.Parent).IsStockItem && (this.CostRecurrence is CostRecurrenceSpreadEvenly)
                    && (((CostRecurrenceSpreadEvenly)this.CostRecurrence).IsSpreadApplyUnit == 1)){
                    ec = (decimal)((CostUnit)((Transaction)this.Parent).Cost).Dollar;
                   
                }else{
                    ec = costRecurrence.ApportionDollar(totalDollars, spreadEvenly);
                }

                //	Apply escalated to our transaction periods
                ((CostEscalationCalculations)costEscalation).ApplyDollarsToTransactionPeriods(tpc, (costEscalation is CostEscalationNotRequired) ? ec : totalDollars);
            }
        }
    }   


    /// <summary>
    /// Take-up rate style: the total, escalated to the task start when that applies, is given with
    /// the take-up rate strategy to the escalation object together with the dates, tax and tpc.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BriveroDCFConverter))]
	
	public class RecurrenceStyleTakeUpRate : RecurrenceStyleBase {
		
        /// <summary>
        /// Defaults to an incremental take-up rate; it is registered but never given a parent link
        /// in this class.
        /// </summary>
        internal TakeUpRateBase takeupRate;
		
        public RecurrenceStyleTakeUpRate() {

            takeupRate = new TakeUpRateIncremental();
            Register(true, takeupRate);
        }

        public override string ToString() {
            return "Take-up Rate";
        }
        /// <summary>
        /// Unlike the other setters, this sets no parent.
        /// </summary>
        public TakeUpRateBase TakeUpRate {

            get { return takeupRate; }
            // Moves the registration from the old rate to the new one and recalculates; unlike the
            // escalation and recurrence setters there is no try/catch, so exceptions reach the
            // caller.
            set {

                if (takeupRate != null) {

                    Register(false, takeupRate);
                }
                takeupRate = value;
                Register(true, takeupRate);
                Calculate();
            }
        }

        public override string ReportProjectDisplay() {

            string temp = "Take-up Rate, ";
            try {
                
                temp += CostEscalationReportProjectDisplay;
                if (takeupRate != null) {

                    temp = temp + ", " + takeupRate.ReportProjectDisplay();
                }
            }
            catch (Exception e) {

                Logger.Error("RecurrenceStyleTakeUpRate", e);
                BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
            return (temp);
        }

        #region Serialization
        // ISerializable
        protected RecurrenceStyleTakeUpRate(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        // A missing take-up rate key falls back to an incremental rate; the base constructor has
        // already handled the escalation.
        string type = GetType().Name.ToString();
            try
            {
                takeupRate = (TakeUpRateBase)info.GetValue("RecurrenceTakeUpRateTakeUpRateBase", new TakeUpRateBase().GetType());
            }
            catch (SerializationException sex)
            {
                takeupRate = new TakeUpRateIncremental();
                Console.WriteLine("Missing parameter : '" + type + " -	TakeupRate'	: " + sex.Message.ToString());
            }
        
        }

        [SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
        public override void GetObjectData ( SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        
            string type = GetType().Name.ToString();
            try{
                info.AddValue("RecurrenceTakeUpRateTakeUpRateBase", takeupRate);
            }
            catch(ArgumentNullException argNull){
               Console.WriteLine("Argument	null exception : '" + type + "	- TakeupRate' :	" + argNull.Message.ToString());
            }
            catch(Exception ex){
               Console.WriteLine("Exception : '" + type + " -	TakeupRate'	: " + ex.Message.ToString());
            }
        }

        public override void OnDeserialization(Object sender)
        {
            // Only the registration is restored for the take-up rate, because no parent link is
            // kept for it.
            base.OnDeserialization(sender);
            Register(true, takeupRate);
        }

        #endregion

        /// <summary>
        /// For a CostEscalationRate, the totalDollars argument is replaced by
        /// CalculateEscalculation, which is the parent transaction's cost total, possibly escalated
        /// to the task start, or 0 when the parent is not a Transaction. For any other escalation
        /// the caller's total is used.
        /// </summary>
        public void CalculateTakeupRate(decimal totalDollars, DateTime transactionStart, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay) {

            if (costEscalation is CostEscalationRate) {
                totalDollars = CalculateEscalculation();
            }
            ((CostEscalationCalculations)costEscalation).ApplyTakeupToTransactionPeriods(transactionStart, projectStop, totalDollars, takeupRate, tpc, taxGST, conType, startingDay);
        }
    }

    /// <summary>
    /// Irregular style: each entry in irregulars becomes one transaction period, and an optional
    /// balancing payment on paymentDate makes the periods add up to the total.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BriveroDCFConverter))]
	
	public class RecurrenceStyleIrregular : RecurrenceStyleBase {
		
        internal IrregularCollection irregulars;
        /// <summary>
        /// When true, CalculateRecurrenceIrregular adds one more period holding whatever the
        /// entries leave of the total.
        /// </summary>
        internal bool                useBalancePayment;
        /// <summary>
        /// Date of that balancing period; it defaults to today both for new objects and when the
        /// value is missing from a stream.
        /// </summary>
        internal DateTime            paymentDate;
		
        /// <summary>
        /// The collection is registered as a whole through RegisterCollection rather than Register.
        /// </summary>
        public RecurrenceStyleIrregular() {

            irregulars = new IrregularCollection();
            RegisterCollection(true, irregulars);
            paymentDate = DateTime.Today;
        }

        public override string ToString() {
            return "Irregular Pattern";
        }

        public override string ReportProjectDisplay() {

            try {

                // With no collection, a fixed marker text is returned instead of a list; a caught
                // exception later yields an empty string.
                if (irregulars == null) {
                    return "Irregular array null!";
                }

                string temp = "Irregular Payments, ";

                int irregularCount = irregulars.Count;

                temp = temp + CostEscalationReportProjectDisplay + ", ";

                if (irregularCount > 0) {

                    foreach (IrregularBase irr in irregulars) {

                        temp += irr.ReportProjectDisplay();

                        if (irregularCount > 1) {
                            temp += ", ";
                        }
                    }
                }
                return temp;
            }
            catch (Exception e) {
               
                Logger.Error("RecurrenceStyleIrregular", e);
                BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }

            return String.Empty;
        }
        /// <summary>
        /// Exposes the live collection and has no setter, so edits through the collection editor
        /// change this style's entries directly.
        /// </summary>
        [Editor(typeof(MireNix.Base.DerivedCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public DCF.Model.IrregularCollection IrregularItems {
            get { return irregulars; }            
        }
        [Category("Details")]
        [Description("Should	the	system balance the payment?")]
        public bool BalancePayment {

            get { return useBalancePayment; }
            set {

                // Both balance settings recalculate immediately after the value is stored.
                useBalancePayment = value;
                Calculate();
            }
        }
        [Category("Details")]
        [Description("On	what date should the system	balance	the	payment?")]
        public DateTime BalancePaymentDate {
            get { return paymentDate; }
            set {
                paymentDate = value;
                Calculate();
            }
        }
        #region Serialization
        // ISerializable
        protected RecurrenceStyleIrregular(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        // Each of the three values is read in its own try, so a missing one falls back to its
        // default (an empty collection, false, today) without affecting the others.
        string type = GetType().Name.ToString();
            try
            {
                irregulars = (IrregularCollection)info.GetValue("RecurrenceIrregularIrregulars", new IrregularCollection().GetType());
            }
            catch (SerializationException sex)
            {
                irregulars = new IrregularCollection();
                Console.WriteLine("Missing parameter : '" + type + " -	Irregulars'	: " + sex.Message.ToString());
            }
        
            try
            {
                useBalancePayment = info.GetBoolean("RecurrenceIrregularUseBalancePayment");
            }
            catch (SerializationException sex)
            {
                useBalancePayment = false;
                Console.WriteLine("Missing parameter : '" + type + " -	Use	Balance	Payment' : " + sex.Message.ToString());
            }
        
            try
            {
                paymentDate = info.GetDateTime("RecurrenceIrregularPaymentDate");
            }
            catch (SerializationException sex)
            {
                paymentDate = DateTime.Today;
                Console.WriteLine("Missing parameter : '" + type + " -	Payment	Date' :	" + sex.Message.ToString());
            }
        
        }

        [SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
        public override void GetObjectData ( SerializationInfo info, StreamingContext context)
        {
            // The three values are written under the keys the constructor reads, and each failure
            // is logged separately so the others are still written.
            base.GetObjectData(info, context);
        
            string type = GetType().Name.ToString();
            try{
                info.AddValue("RecurrenceIrregularIrregulars", irregulars);
            }
            catch(ArgumentNullException argNull){
                Console.WriteLine("Argument	null exception : '" + type + "	- Irregulars' :	" + argNull.Message.ToString());
            }
            catch(Exception ex){
                Console.WriteLine("Exception : '" + type + " -	Irregulars'	: " + ex.Message.ToString());
            }
        
            try{
                info.AddValue("RecurrenceIrregularUseBalancePayment", useBalancePayment);
            }
            catch(ArgumentNullException argNull){
                Console.WriteLine("Argument	null exception : '" + type + "	- Use Balance Payment' : " + argNull.Message.ToString());
            }
            catch(Exception ex){
                Console.WriteLine("Exception : '" + type + " -	Use	Balance	Payment' : " + ex.Message.ToString());
            }
        
            try{
                info.AddValue("RecurrenceIrregularPaymentDate", paymentDate);
            }
            catch(ArgumentNullException argNull){
                Console.WriteLine("Argument	null exception : '" + type + "	- Payment Date'	: " + argNull.Message.ToString());
            }
            catch(Exception ex){
                Console.WriteLine("Exception : '" + type + " -	Payment	Date' :	" + ex.Message.ToString());
            }
        }

        public override void OnDeserialization(Object sender)
        {
            // Re-registers the collection once the graph is complete; the entries get no parent
            // link here.
            base.OnDeserialization(sender);
            RegisterCollection(true, irregulars);
        }

        #endregion

        /// <summary>
        /// Builds one period per irregular entry in collection order, then an optional balancing
        /// period, then lets the escalation adjust them. The amount passed to each entry depends on
        /// its type: the whole total for a percentage, the total per unit for a rate, its own
        /// Amount for a dollar entry, and 0 for any other type.
        /// </summary>
        public void CalculateRecurrenceIrregular(Week week, decimal totalDollars, DateTime transactionStart, DateTime transactionStop, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay, decimal totalUnit) {

            decimal balance = 0;
            
            //	Move our payments into our transaction periods
            foreach (IrregularBase irr in irregulars) {
                decimal working = 0;
                if (irr is IrregularPercentage) {
                    working = totalDollars;
                }
                else if(irr is IrregularRate) {                    
                    // A totalUnit of 0 is treated as 1, so the rate then gets the whole total;
                    // otherwise, for example, 1000 over 4 units gives 250.
                    working = totalDollars / (totalUnit==0?1:totalUnit);
                }
                else if(irr is IrregularDollar) {
                    working = ((IrregularDollar)irr).Amount;
                }
                // irr.Total produces the period from the working amount, tax and consumption type.
                TransactionPeriod tp = irr.Total(working, taxGST, conType);

                // balance accumulates what the entries produced. With a total of 1000 and entries
                // producing 300 and 400, balance is 700 and the balancing period holds 1000 - 700
                // = 300; if the entries exceed the total, that amount is negative.
                balance += tp.paymentAmount;
                tpc.Add(tp);
            }

            //	Check if we should balance our payment
            if (useBalancePayment) {

                //	Subtract what we have left
                balance = totalDollars - balance;

                //	Move payment into our balancer
                tpc.AddTransaction(taxGST, paymentDate, balance, conType);
            }

            //	Apply escalated to our transaction periods
            ((CostEscalationCalculations)costEscalation).ApplyIrregularTransactionPeriods(tpc);
        }    
    }

    /// <summary>
    /// S-curve style: a CostRecurrenceSCurve generates the periods, and the S-curve profile,
    /// applied through the escalation object, shapes the dollars among them.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BriveroDCFConverter))]
	
	public class RecurrenceStyleSCurve : RecurrenceStyleBase {
		
        internal SCurveBase scurve;
		/// <summary>
		/// Has no public setter and starts as a CostRecurrenceSCurve; CalculateRecurrenceSCurve
		/// casts it to that type.
		/// </summary>
		internal CostRecurrenceBase costRecurrence;
		
        public RecurrenceStyleSCurve() {

            scurve = new SCurveDistribution();
            Register(true, scurve);

            costRecurrence = new CostRecurrenceSCurve();
            costRecurrence.parent = this;
            Register(true, costRecurrence);
        }

        public override string ToString() {
            return "S-Curve";
        }

        public override string ReportProjectDisplay() {

            try {

                if (scurve == null & costRecurrence == null) {
                    return "Missing objects S-Curve or Cost Recurrence!";
                }

                string temp = "";
                if (scurve != null) {
                    // The text joins the S-curve text, the escalation text and the recurrence text
                    // with ", ".
                    temp = scurve.ReportProjectDisplay();
                }

                temp = temp + ", " + CostEscalationReportProjectDisplay;

                if (costRecurrence != null) {

                    temp = temp + ", " + costRecurrence.ReportProjectDisplay();
                }
                
                return temp;
            }
            catch (Exception e) {

                Logger.Error("RecurrenceStyleSCurve", e);
                BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
            return String.Empty;
        }

        [Category("Details")]
        [Description("Select	required s-curve profile to	spread dollar amount by?")]
        public SCurveBase SCurve {

            get { return scurve; }
            set {

                // Moves the registration and recalculates; like the take-up rate setter, it has no
                // try/catch and gives the S-curve no parent link.
                if (scurve != null) {
                    Register(false, scurve);
                }
                scurve = value;
                Register(true, scurve);
                Calculate();
            }
        }

        [Category("Details")]
        [Description("Specifies how dollar amount should	be spread.")]
        [TypeConverter(typeof(BriveroDCFConverter))]
        public CostRecurrenceBase CostRecurrence {
            
            get { return costRecurrence; }
        }

        #region Serialization

        // ISerializable
         protected RecurrenceStyleSCurve(SerializationInfo info, StreamingContext context) : base(info, context)
         {
             // Each strategy is read separately; a missing S-curve falls back to
             // SCurveDistribution and a missing recurrence to CostRecurrenceSCurve.
             string type = GetType().Name.ToString();
             try
             {
                 scurve = (SCurveBase)info.GetValue("RecurrenceStyleSCurveScurve", new SCurveBase().GetType());
             }
             catch (SerializationException	sex)
             {
                 scurve = new SCurveDistribution();
                 Console.WriteLine("Missing parameter : '" + type + " -	S-Curve' : " + sex.Message.ToString());
             }
         
             try
             {
                 costRecurrence = (CostRecurrenceBase)info.GetValue("RecurrenceStyleSCurveCostRecurrenceBase", new CostRecurrenceBase().GetType());
             }
             catch (SerializationException sex)
             {
                 costRecurrence = new CostRecurrenceSCurve();
                 Console.WriteLine("Missing parameter : '" + type + " -	CostRecurrenceBase'	: " + sex.Message.ToString());
             }
         
         }

         [SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
         public override void GetObjectData ( SerializationInfo info, StreamingContext context)
         {
             base.GetObjectData(info, context);
         
             string type = GetType().Name.ToString();

             try{
                 info.AddValue("RecurrenceStyleSCurveScurve", scurve);
             }
             catch(ArgumentNullException argNull){
                 Console.WriteLine("Argument	null exception : '" + type + "	- SCurve' :	" + argNull.Message.ToString());
             }
             catch(Exception ex){
                 Console.WriteLine("Exception : '" + type + " -	SCurve'	: " + ex.Message.ToString());
             }
         
             try{
                 info.AddValue("RecurrenceStyleSCurveCostRecurrenceBase", costRecurrence);
             }
             catch(ArgumentNullException argNull){
                 Console.WriteLine("Argument	null exception : '" + type + "	- CostRecurrenceBase' :	" + argNull.Message.ToString());
             }
             catch(Exception ex){
                 Console.WriteLine("Exception : '" + type + " -	CostRecurrenceBase'	: " + ex.Message.ToString());
             }
         }

         public override void OnDeserialization(Object sender)
         {
             // Re-registers both strategies, but only the recurrence gets its parent link back.
             base.OnDeserialization(sender);
             Register(true, scurve);
             costRecurrence.parent = this;
             Register(true, costRecurrence);
         }
         
         #endregion
         
         /// <summary>
         /// Generates the periods with the stop extended by paymentRequired days, then passes the
         /// escalation an equal weight per period together with the S-curve, which must be an
         /// SCurveMathematical or the cast throws. Exceptions are logged and shown, and tpc keeps
         /// whatever was filled before the failure.
         /// </summary>
         public void CalculateRecurrenceSCurve(Week week, decimal totalDollars, DateTime transactionStart, DateTime transactionStop, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay, int paymentRequired) {

             try {
                 double multiplier = 0;

                 //	Do our recurrence calculations
                 ((CostRecurrenceSCurve)costRecurrence).CalculateSCurveRecurrence(week, transactionStart, transactionStop.AddDays(paymentRequired), projectStop, tpc, taxGST, conType, startingDay,paymentRequired);
                 // add the # of days to which payment is due in order
                 // to account for the delay in payments

                 //	Get our multiplier
                 if (tpc.Count != 0) {
                     // multiplier is each period's equal share, so 4 periods give 0.25; with no
                     // periods it is set to 1 so that no division by zero occurs.
                     multiplier = 1d / tpc.Count;
                 }
                 else {
                     multiplier = 1;
                 }

                 //	Apply escalated to our transaction periods
                 ((CostEscalationCalculations)costEscalation).ApplySCurveToTransactionPeriods(multiplier, (SCurveMathematical)scurve, tpc, totalDollars);
             }
             catch (Exception e) {

                 Logger.Error("RecurrenceStyleSCurve", e);
                 BriveroState.MessageDisplay.ErrorMessageGeneral(e);
             }
         }  
    }


    /// <summary>
    /// Lease style: the lease strategy does the whole calculation; this class neither applies nor
    /// reports the inherited escalation.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BriveroDCFConverter))]

	public class RecurrenceStyleLease : RecurrenceStyleBase {
		
        internal LeaseBase leaseBase;
		
        public RecurrenceStyleLease() {
            
            leaseBase = new LeaseSimple();
            Register(true, leaseBase);
        }

        public override string ToString() {
            return "Lease";
        }

        /// <summary>
        /// Gives "Lease, " followed by the lease text; unlike the other styles, no escalation text
        /// is included.
        /// </summary>
        public override string ReportProjectDisplay() {

            string temp = "Lease, ";
            if (leaseBase != null) {
                temp += leaseBase.ReportProjectDisplay();
            }
            
            return (temp);
        }

        [Category("Details")]
        [Description("Select	required lease profile?")]
        [DefaultValue(typeof(LeaseSimple), "Simple")]
        public LeaseBase Lease {

            get { return leaseBase; }
            set {

                // Moves the registration from the old lease to the new one and recalculates, with
                // no try/catch and no parent link.
                if (leaseBase != null) {
                    Register(false, leaseBase);
                }
                leaseBase = value;
                Register(true, leaseBase);
                Calculate();
            }
        }

        #region Serialization
        //  ISerializable
        protected RecurrenceStyleLease(SerializationInfo  info,  StreamingContext context) : base(info, context)
        {
            string type = GetType().Name.ToString();
            try
            {
                // Reads the lease using typeof(LeaseBase) directly; a missing key falls back to a
                // simple lease.
                leaseBase = (LeaseBase)info.GetValue("RecurrenceStyleLeaseLeaseBase", typeof(LeaseBase));
            }
            catch (SerializationException sex)
            {
                leaseBase = new LeaseSimple();
                Console.WriteLine("Missing parameter : '" + type + " -	Lease Base' : " + sex.Message.ToString());
            }
        
        }

        [SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        
            string type = GetType().Name.ToString();
            try{
               info.AddValue("RecurrenceStyleLeaseLeaseBase", leaseBase);
            }
            catch(ArgumentNullException argNull) {
               Console.WriteLine("Argument	null exception : '" + type + "	- Lease Base' :	" + argNull.Message.ToString());
            }
            catch(Exception ex) {
               Console.WriteLine("Exception : '" + type + " -	Lease Base'	: " + ex.Message.ToString());
            }
        }

         public override void OnDeserialization(Object sender)
         {
             base.OnDeserialization(sender);
             // Only the registration is restored, because no parent link is kept for the lease.
             Register(true, leaseBase);
         }
         
         #endregion
         
         /// <summary>
         /// Every argument goes straight to the lease strategy, which fills tpc by itself.
         /// </summary>
         public void CalculateRecurrenceLease(Week week, decimal totalDollars, DateTime transactionStart, DateTime transactionStop, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay) {

            //	Do our recurrence calculations
             leaseBase.CalculateLeaseRecurrence(totalDollars, week, transactionStart, transactionStop, projectStop, tpc, taxGST, conType, startingDay);
         }
    }
}
