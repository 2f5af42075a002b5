/*
 * Models one loan facility in a project's finance and runs its drawdown and repayment calculation
 * one time period at a time. FinanceDrawDowns funds eligible FinanceItem expenses into a
 * LoanPeriod up to the balance still available. When an item does not fit, it splits off the
 * unfunded remainder as a new FinanceItem, and it queues the period's interest and fees as further
 * items for other instruments. CalculationRepayments then applies manual or automatic repayments
 * to the period FinanceDrawDowns left in repaymentLoanPeriod, hands that period to the time
 * period's finance transactions and clears it. ResetLoanSettings clears the run flags, balances
 * and drawdowns list that these two calls share. Every public setter calls Calculate after storing
 * its value, some getters adjust property-grid attributes through reflection, and the settings are
 * serialized under keyed names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Reflection;
using System.Windows.Forms;

using Dundas.Charting.WinControl;

using MireNix;
using MireNix.Base;
using MireNix.Ledger;
using MireNix.Helper;
using Brivero.DCF;
using Brivero.DCF.Model;

namespace MireNix.Model
{
	/// <summary>
	/// Holds both the loan terms the user sets and the working state of a calculation run;
	/// GetObjectData writes the terms, while the run flags, drawdowns and chart series are rebuilt
	/// rather than stored.
	/// </summary>
	[Serializable(), Description("Is defined as a group of banking institutions and there details to finance this project."), Category("Details"),
	 TypeConverter(typeof(MireNix.Base.BriveroDCFConverter))]
	public class Loan : LoanBase
	{
		#region Declarations

		/// <summary>
		/// Set through FacilityIs; it fixes interestCal, decides whether a zero facility means no
		/// limit during drawdowns, how TotalLoanAmount is measured and whether automatic repayment
		/// can apply.
		/// </summary>
		internal LoanTypeEnum loanType;
		internal RepaymentTypeEnum repaymentType = RepaymentTypeEnum.InterestOnly;
		/// <summary>
		/// Fixed makes startOn a gate on drawdowns; Floating lets the loan start with the first
		/// item it finances.
		/// </summary>
		internal LoanTimingEnum timing;
		internal InterestCalculationEnum interestCal;
		/// <summary>
		/// Copied into every LoanPeriod that CreateLoanPeriod builds.
		/// </summary>
		internal RateAnualisationEnum interestRateCal = RateAnualisationEnum.Effective;
		/// <summary>
		/// Selects which of a period's fees and interest TransferOtherAmounts re-queues as extra
		/// FinanceItems.
		/// </summary>
		internal LoanWillFinanceEnum loanWillFinance = LoanWillFinanceEnum.InterestAndFees;

		/// <summary>
		/// When true, terminateOn both stops drawdowns after its month and triggers
		/// LoanTerminationRequiredNew.
		/// </summary>
		internal bool termination;
		internal DateTime startOn = DateTime.Today;
		internal DateTime terminateOn = DateTime.Today;

		/// <summary>
		/// Within this class it is only stored, exposed and serialized.
		/// </summary>
		internal double loanToValueRatio;
		/// <summary>
		/// Applied to the cash rate in GetCurrentInterestRate while useInterestMargin is true.
		/// </summary>
		internal double loanInterestMargin;
		internal bool useInterestMargin = true;
		/// <summary>
		/// Held as a fraction such as 0.075; the InterestRate setter converts percentage input.
		/// </summary>
		internal double interestRate;
		internal int amortisedLoanDuration = 12;
		internal bool redrawFacility;

		/// <summary>
		/// Cost object giving the facility total; it is null on a new Loan, which drawdowns treat
		/// as a facility of 0. Inside FinanceDrawDowns a local decimal of the same name hides this
		/// field.
		/// </summary>
		internal Cost facilityAmount;
		internal LoanParameters loanParameters;
		internal Brivero.DCF.Model.FeeCollection fees;
		internal Brivero.DCF.Model.LoanRepaymentCollection loanRepayments;
		/// <summary>
		/// Mixed list of WorkBreakDown, Transaction and AccountBase objects picked in the editor;
		/// it supplies the keys used under SelectedExpenses and the matches used by
		/// CanAmountBeFinanced.
		/// </summary>
		internal ArrayList whatToFinance;

		internal bool useLoan = true;
		/// <summary>
		/// One LoanPeriod per CreateLoanPeriod call, in creation order, each linked to the previous
		/// one through neighbour; ResetLoanSettings clears it and it is not serialized.
		/// </summary>
		internal Brivero.DCF.Model.LoanPeriodCollection drawdowns;

		/// <summary>
		/// Set once the balance is repaid or the loan is terminated; while true FinanceDrawDowns
		/// returns without drawing.
		/// </summary>
		internal bool loanRepaided;
		/// <summary>
		/// False until the first item is financed in a run; that first financing also sets
		/// loanStartDate and builds the fee schedule.
		/// </summary>
		internal bool loanStarted;
		/// <summary>
		/// Drawable amount carried from one FinanceDrawDowns call to the next; it drops to 0 when
		/// the loan becomes fully drawn and CalculationRepayments can restore it when redrawing is
		/// allowed.
		/// </summary>
		internal decimal loanBalanceAvailable;
		/// <summary>
		/// Facility total captured on the first call of a run; for DrawnAsRequired a value of 0
		/// means no upper limit.
		/// </summary>
		internal decimal loanFacilityAmount;
		/// <summary>
		/// End date handed to the fee schedule when the loan starts.
		/// </summary>
		internal DateTime projectStopDate;
		internal DateTime loanStartDate;
		/// <summary>
		/// Period under construction for the current time period. FinanceDrawDowns or
		/// LoanFullDrawnTransfer sets it, and CalculationRepayments uses it and sets it back to
		/// null so that the next period starts fresh.
		/// </summary>
		internal LoanPeriod repaymentLoanPeriod;

		internal bool loanTerminated;
		/// <summary>
		/// When true, FinanceDrawDowns only passes the period's interest and fees on through
		/// LoanFullDrawnTransfer.
		/// </summary>
		internal bool loanFullyDrawn;

		/// <summary>
		/// Chart series reused and refilled by ExtractFinanceSeriesInformation.
		/// </summary>
		internal Series seriesFinance;
		#endregion

		#region Initialisation

		/// <summary>
		/// Creates the child collections and registers parameters, fees and repayments;
		/// facilityAmount stays null until assigned.
		/// </summary>
		public Loan()
		{
			loanParameters = new LoanParameters();
			fees = new FeeCollection();
			loanRepayments = new LoanRepaymentCollection();
			// drawdowns is created with event registration off and is not registered like fees and
			// repayments.
			drawdowns = new LoanPeriodCollection() { CanEventsBeRegistered = false };
			whatToFinance = new ArrayList();
			seriesFinance = new Series();
			Register(true, this.loanParameters);
			RegisterCollection(true, this.fees);
			RegisterCollection(true, this.loanRepayments);
		}

		/// <summary>
		/// Unregisters the same children as the constructor, plus drawdowns.
		/// </summary>
		~Loan()
		{
			Register(false, this.loanParameters);
			RegisterCollection(false, this.fees);
			RegisterCollection(false, this.loanRepayments);
			RegisterCollection(false, this.drawdowns);
		}

		#endregion

		#region External Interface

		[Description("Does this facility need to be closed early and another financing option takes over."), Category("Details"), DefaultValue(typeof(bool), "false")]
		public bool Terminate
		{
			get { return this.termination; }
			set { this.termination = value; Calculate(); }
		}

		/// <summary>
		/// Counts only when Terminate is true, both for drawdown gating and for the end date of
		/// automatic repayments.
		/// </summary>
		[Description("What date should this facility be terminated or shut down?"), Category("Details")]
		public DateTime TerminateOn
		{
			get { return this.terminateOn; }
			set { this.terminateOn = value; Calculate(); }
		}

		/// <summary>
		/// Fixed makes FinanceDrawDowns skip every period ending in a month before StartOn, and
		/// skip the loan entirely if StartOn precedes the project start; Floating ignores StartOn
		/// for drawdowns and makes automatic repayments begin at the earliest time period.
		/// </summary>
		[Description("When should this loan have a fixed starting point or floating start based on position in finance selection."), Category("Details"), DefaultValue(LoanTimingEnum.Floating)]
		public LoanTimingEnum Start
		{
			get { return this.timing; }
			set { this.timing = value; Calculate(); }
		}
		[Description("When should this facility start financing from?"), Category("Details")]
		public DateTime StartOn
		{
			get { return this.startOn; }
			set { this.startOn = value; Calculate(); }
		}

		[Description("Facility amount can be calculated be either specifing the amount the loan will use, or let the system determine the facility amount."), Category("Details"), DefaultValue(LoanTypeEnum.FullyDrawnInAdvance), RefreshProperties(RefreshProperties.All), DisplayName("Facility Is")]
		public LoanTypeEnum FacilityIs
		{
			get 
			{ 
				// Reading the value refreshes AutomateRepayment's read-only flag, so the grid
				// reflects the current type.
				EnabledAutoReplayment();
				return this.loanType; 
			}
			set 
			{ 
				this.loanType = value;
				// interestCal follows the type: running balance for DrawnAsRequired, facility
				// amount for any other type. This setter and the deserialization constructor are
				// the only places it is assigned, as InterestCalculation has no setter.
				if (this.loanType == LoanTypeEnum.DrawnAsRequired)
				{
					this.interestCal = InterestCalculationEnum.RunningBalance;
				}
				else
				{
					this.interestCal = InterestCalculationEnum.FacilityAmount;
				}
				// Repayments visibility and AutomateRepayment's read-only state are updated before
				// Calculate, and RefreshProperties.All makes the grid re-read them.
				ShowHideReplayments();
				EnabledAutoReplayment();
				Calculate(); 
			}
		}

		[Description("How should the system treat repayments"), Category("Details"), DefaultValue(RepaymentTypeEnum.InterestOnly)]
		public RepaymentTypeEnum CalculationType
		{
			get { return this.repaymentType; }
			set { this.repaymentType = value; Calculate(); }
		}
		[Description("How should the system treat repayments"), Category("Details"), DefaultValue(typeof(CostDollar)),
		 TypeConverter(typeof(MireNix.Base.FacilityDropDownConverter))]
		public Cost FacilityAmount
		{
			get { return this.facilityAmount; }
			set
			{
				// Unregisters the old Cost and clears its parent links before the replacement is
				// attached.
				if (this.facilityAmount != null)
				{
					Register(false, facilityAmount);
					this.facilityAmount.parent = null;
					this.facilityAmount.rootParent = null;
				}

				// Set up parents of items passed to helper routine
				this.facilityAmount = value;
				// value must not be null: UpdateParentRelationships is called on it directly, so
				// null throws before registration or Calculate.
				this.facilityAmount.UpdateParentRelationships(this, this.rootParent);

				Register(true, facilityAmount);
				Calculate();
			}
		}
		[Description("Loan value to be held over the life of the loan."), Category("Details"), DefaultValue(typeof(double), "0.0")]
		public double LoanToValueRatio
		{
			get { return this.loanToValueRatio; }
			set { this.loanToValueRatio = value; Calculate(); }
		}
		/// <summary>
		/// Read-only here; the value comes from the loan type.
		/// </summary>
		[Description("Defines how interest is calculated, should the system calculate on current balance drawn or use the facility amount."), Category("Details"), DefaultValue(InterestCalculationEnum.RunningBalance)]
		public InterestCalculationEnum InterestCalculation
		{
			get { return this.interestCal; }
		}
		[Description("Enter loan margin applied above cash rate rate as specified in settings."), Category("Details"), DefaultValue(typeof(double), "0.0")]
		public double InterestMargin
		{
			get { return this.loanInterestMargin; }
			set { this.loanInterestMargin = value; Calculate(); }
		}
		/// <summary>
		/// When true, drawdowns take the cash rate plus InterestMargin and InterestRate is ignored
		/// for them; automatic repayments then take InterestMargin alone as their rate.
		/// </summary>
		[Description("Select true if interest marging and cash rate should be used or false for set interest rate."), Category("Details"), DefaultValue(typeof(bool), "true")]
		public bool InterestMarginUse
		{
			get { return this.useInterestMargin; }
			set { this.useInterestMargin = value; Calculate(); }
		}
		[Description("Enter a set interest rate to be used over the life of the loan."), Category("Details"), DefaultValue(typeof(double), "0.0"), DisplayName("Interest Rate")]
		public double InterestRate
		{
			get { return this.interestRate; }
			// Values from 0 to 1 inclusive are kept as fractions and anything else is divided by
			// 100: 7.5 becomes 0.075, 0.075 stays 0.075, 1 stays 1 (100%), and -5 becomes -0.05.
			set
			{
				// Convert to a real, decimalised, fraction.
				if ((0.0 <= value) && (value <= 1))
				{
					this.interestRate = value;
				}
				else
				{
					this.interestRate = value / 100.0;
				}
				Calculate();
			}
		}

		[DisplayName("Loan Parameters")]
		public LoanParameters LoanParameters
		{
			get { return this.loanParameters; }
		}
		public FeeCollection Fees
		{
			get { return this.fees; }
		}
		[Editor(typeof(BriveroRepaymentsEditor), typeof(System.Drawing.Design.UITypeEditor)), Browsable(true)]
		public LoanRepaymentCollection Repayments
		{
			get { return this.loanRepayments; }
		}
		/// <summary>
		/// The plain TypeConverter replaces whatever converter the collection type declares.
		/// </summary>
		[TypeConverter(typeof(TypeConverter))]
		public LoanPeriodCollection Drawdowns
		{
			get { return this.drawdowns; }
		}
		/// <summary>
		/// Returns the live list, so editor changes apply directly to the list CanAmountBeFinanced
		/// and FinanceDrawDowns read.
		/// </summary>
		[Description("Select which relationships determine selected cost."), Category("Details"), Editor(typeof(LoanExpensesEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ArrayList FinanceItems
		{
			get { return this.whatToFinance; }
		}
		/// <summary>
		/// Copied into each new LoanPeriod; periods already created keep the value they were given.
		/// </summary>
		[Description("Defines how the system will calculate the interest rate for a given month. The monthly interest rate is calculated by either by dividing effective interest rate by 12 or taking the 12 root."), Category("Details"), DefaultValue(RateAnualisationEnum.Effective)]
		public RateAnualisationEnum InterestRateUse
		{
			get { return this.interestRateCal; }
			set { this.interestRateCal = value; Calculate(); }
		}
		/// <summary>
		/// Copied into each new LoanPeriod and read by TransferOtherAmounts to decide which charges
		/// become extra FinanceItems.
		/// </summary>
		[Description("Controls balance available in drawdowns.  Will balance available included interest, fees or interest and fees make loan finance these charges."), Category("Details"), DefaultValue(LoanWillFinanceEnum.InterestAndFees)]
		public LoanWillFinanceEnum BalanceAvailableIncludes
		{
			get { return this.loanWillFinance; }
			set { this.loanWillFinance = value; Calculate(); }
		}
		[Description("Enter duration in months.  Set 'CalculationType' to 'PrincipleAndInterest' to use this setting."), Category("Details"), DefaultValue(typeof(int), "12")]
		public int AmortisedLoanDuration
		{
			get { return this.amortisedLoanDuration; }
			set { this.amortisedLoanDuration = value; Calculate(); }
		}

		#region Calculated

		/// <summary>
		/// For DrawnAsRequired the loan's size is its peak drawn balance, not the facility; other
		/// types report the facility total, or 0 while no Cost is set.
		/// </summary>
		[Browsable(false)]
		public decimal TotalLoanAmount
		{
			get
			{
				decimal toReturn = 0;
				if (loanType == LoanTypeEnum.DrawnAsRequired)
				{
					toReturn = MaximumDebtExposure;
				}
				else if (facilityAmount != null)
				{
					toReturn = facilityAmount.Total();
				}
				return toReturn;
			}
		}
		/// <summary>
		/// Sums MortgagePayment over every calculated period; 0 before any run.
		/// </summary>
		[Browsable(false)]
		public decimal TotalMortgagePayments
		{
			get
			{
				decimal toReturn = 0;

				if (drawdowns != null)
				{
					foreach (LoanPeriod lp in drawdowns)
					{
						toReturn += lp.MortgagePayment();
					}
				}
				return toReturn;
			}
		}

		/// <summary>
		/// Peak CummulativeBalance across the periods, floored at 0 because the search starts from
		/// 0: balances 100, 250 and 180 give 250, and all-negative balances give 0.
		/// </summary>
		[Browsable(false)]
		public decimal MaximumDebtExposure
		{
			get
			{
				decimal toReturn = 0;

				if (drawdowns != null)
				{
					foreach (LoanPeriod lp in drawdowns)
					{
						decimal lpTotal = lp.CummulativeBalance();
						if (lpTotal > toReturn)
						{
							toReturn = lpTotal;
						}
					}
				}
				return toReturn;
			}
		}
		#endregion
		
		/// <summary>
		/// Lets CalculationRepayments reopen a fully drawn or zero-balance loan when repayments
		/// free up balance.
		/// </summary>
		[Description("Allows the system to exceed facility amount specified, when repayments are made in the system."), Category("Details"), DefaultValue(typeof(bool), "false")]
		public bool RedrawFacility
		{
			get { return redrawFacility; }
			set { redrawFacility = value; Calculate(); }
		}
		/// <summary>
		/// Within this class it is only stored and serialized.
		/// </summary>
		[Description("Should this loan be used by the system?"), Category("Details"), DefaultValue(typeof(bool), "true")]
		public bool Use
		{
			get { return this.useLoan; }
			set { this.useLoan = value; Calculate(); }
		}
		[Browsable(false)]
		public decimal TotalInterest
		{
			get { return TotalFor(LoanTotalEnum.Interest); }
		}
		[Browsable(false)]
		public decimal TotalFees
		{
			get { return TotalFor(LoanTotalEnum.Fees); }
		}
		[Browsable(false)]
		public decimal TotalRepayments
		{
			get { return TotalFor(LoanTotalEnum.Repayments); }
		}
		[Browsable(false)]
		public decimal TotalDrawDowns
		{
			get { return TotalFor(LoanTotalEnum.DrawDown); }
		}
		/// <summary>
		/// Sums one stored field across all periods, counting only positive values. For interest it
		/// recomputes Interest() when the stored interestAmount is positive and otherwise keeps the
		/// stored value, which the positive filter then drops; so stored interest of 0, 40 and -5
		/// adds only the second period's Interest(). On an exception the sum reached so far is
		/// returned after logging.
		/// </summary>
		public decimal TotalFor(LoanTotalEnum calculateUsing)
		{
			decimal toReturn = 0;
			try
			{
				int t = 1;
				foreach (LoanPeriod lp in drawdowns)
				{
					decimal x = 0;

					if (calculateUsing == LoanTotalEnum.Repayments)
					{
						x = lp.repaymentAmount;
					}
					else if (calculateUsing == LoanTotalEnum.Fees)
					{
						x = lp.feesOtherAmount;
					}
					else if (calculateUsing == LoanTotalEnum.DrawDown)
					{
						x = lp.financedAmount;
					}
					else
					{
						x = (lp.interestAmount > 0) ? lp.Interest() : lp.interestAmount;
					}

					if (x > 0)
					{
						toReturn = toReturn + x;
					}
					t=t+1;
				}
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
			return toReturn;
		}
		[Description("Automate Repayment Schedule"), Category("Details"), DefaultValue(typeof(bool), "false"), DisplayName("Automate Repayment"), RefreshProperties(RefreshProperties.All), ReadOnly(false)]
		public bool AutomateRepayment 
		{
			// Reading it re-applies Repayments' visibility; the stored flag takes effect only when
			// IsAutoReplayment also sees FullyDrawnInAdvance.
			get { ShowHideReplayments(); return automateRepayment; }
			set { automateRepayment = value ; ShowHideReplayments(); Calculate(); }
		}
		private bool automateRepayment = false;
		public override string ToString()
		{
			return this.description.ToString();
		}

		public override string ClassName()
		{
			return "Loan";
		}

		/// <summary>
		/// Re-points fees, repayments, drawdowns and, when set, the facility Cost at this loan and
		/// the given root.
		/// </summary>
		public override void AfterParentRelationShip(object rootParent)
		{
			this.fees.ResetParentRelationships(this, rootParent);
			this.loanRepayments.ResetParentRelationships(this, rootParent);
			this.drawdowns.ResetParentRelationships(this, rootParent);

			if (this.facilityAmount != null)
			{
				this.facilityAmount.UpdateParentRelationships(this, rootParent);
			}
		}
		#endregion

		#region Internals

		/// <summary>
		/// Starts a new run: clears the run flags, balances and periods and keeps the stop date
		/// used for the fee schedule. repaymentLoanPeriod is not touched here;
		/// CalculationRepayments is what returns it to null.
		/// </summary>
		public void ResetLoanSettings(DateTime projectStopDate)
		{
			this.loanRepaided = false;
			this.loanStarted = false;
			this.loanTerminated = false;
			this.loanFullyDrawn = false;
			this.loanBalanceAvailable = 0;
			this.loanFacilityAmount = 0;
			this.drawdowns.Clear();
			this.projectStopDate = projectStopDate;
		}
		/// <summary>
		/// Draws this loan against one time period's FinanceItems. It gates on start, termination
		/// and run flags, works out the balance still lendable, funds each eligible item in turn
		/// through CanFinanceItem, and stops at the first item that exhausts the facility,
		/// appending that item's unfunded remainder to financeItems. Interest and fees for the
		/// period reach financeItems only after the loop. Errors are logged and shown, and the call
		/// ends with whatever state it had reached.
		/// </summary>
		public void FinanceDrawDowns(TimePeriod tp, FinanceItemCollection financeItems, Rate cashRate, FundFromEnum fundFrom)
		{
			try
			{
				if (this.timing == LoanTimingEnum.Fixed)
				{
					// A fixed start before the project start means no period can ever qualify.
					if (this.startOn < BriveroState.Instance.CurrentProject.projectStart)
					{	// drawdown will never take place
						return;
					}
					// Only year and month are compared: with StartOn on 20 Jun, a period ending 31
					// May is skipped and one ending 30 Jun goes ahead.
					if (new DateTime(tp.endPeriod.Year,tp.endPeriod.Month,1)  < new DateTime(this.startOn.Year,this.startOn.Month,1))
					{	// drawdown will not take place at this point in time
						return;
					}
				}
				if (this.termination)
				{
					// Same month truncation: with TerminateOn on 15 Mar, the period ending 31 Mar
					// still runs, where TerminateLoan then fires, and every period from April on
					// returns here.
					if (new DateTime(tp.endPeriod.Year,tp.endPeriod.Month,1) > new DateTime(this.terminateOn.Year,this.terminateOn.Month,1))
					{	// no drawdowns required as loan has terminated.
						return;
					}
				}

				// Is item being used in calculation processing
				if (this.loanTerminated)
				{
					return;
				}

				if (this.loanRepaided)
				{
					return;
				}

				if (this.loanFullyDrawn)
				{
					// A fully drawn loan funds nothing more, yet LoanFullDrawnTransfer still
					// creates this period and passes its interest and fees to other instruments.
					LoanFullDrawnTransfer(tp, financeItems, cashRate);
					return;
				}

				double interestRate = 0.0;
				decimal facilityAmount = 0;
				decimal balanceAvailable = 0;
				LoanPeriod newLoanPeriod = null;
				System.Collections.ArrayList toBeTransfered = new System.Collections.ArrayList();

				// If loan was never started then initialise balance held.
				if (!this.loanStarted)
				{
					// Both loan types start from the facility total, or 0 when no Cost is set; the
					// local facilityAmount is a decimal copy, not the Cost field.
					if (this.loanType == LoanTypeEnum.DrawnAsRequired)
					{
						facilityAmount = (this.facilityAmount == null) ? 0 : this.facilityAmount.Total();
					}
					else
					{
						facilityAmount = (this.facilityAmount == null) ? 0 : this.facilityAmount.Total();
					}
					this.loanFacilityAmount = facilityAmount;
					this.loanBalanceAvailable = facilityAmount;
				}
				else
				{
					// Later calls continue from the balance saved on the previous call; for
					// DrawnAsRequired a captured facility of 0 stays 0, which later steps read as
					// no limit.
					if(this.loanType == LoanTypeEnum.DrawnAsRequired)
					{
						// This indicates nothing has been drawn, so use full amount as backstop.
						if (this.loanFacilityAmount == 0)
						{
							facilityAmount = 0;
						}
						else
						{
							facilityAmount = this.loanBalanceAvailable;
						}
					}
					else
					{
						facilityAmount = this.loanBalanceAvailable;
					}
				}
				// Use balanceAvailable for future drawdowns.
				balanceAvailable = facilityAmount;

				// Test up front to stop this facility while people are using it and 
				// meeting its full requirements or drawing balances is over.
				if (this.loanType != LoanTypeEnum.DrawnAsRequired)
				{	// Test will not work if drawn as required
					// Other types stop once the carried balance is negative; a balance of exactly
					// 0 still goes on.
					if (facilityAmount < 0)
					{
						return;	// fully used no more drawdown requests can be processed
					}
				}

				// need to create a period of interest payment so that series can 
				// move to next value.
				System.Collections.Generic.List<string> transactions = new System.Collections.Generic.List<string>();
				// Builds keys of the form owner + "|||" + name, where owner is a WorkBreakDown's
				// description or a Transaction's account and name is the transaction description
				// up to any '~'; a transaction "Rent~2" on account "A" gives "A|||Rent".
				// FinanceItems are matched on accountName and transactionName in the same form.
				if (fundFrom == FundFromEnum.SelectedExpenses)
				{
					foreach (object checkOneElement in this.FinanceItems)
					{
						WorkBreakDown wbd = checkOneElement as WorkBreakDown;
						if (wbd != null)
						{
							foreach (Transaction t in wbd.transactions)
							{
								string tFullName = wbd.Description + "|||" + ((t.Description.Contains("~")) ? t.Description.Substring(0, t.Description.IndexOf('~')) : t.Description);
								if (!transactions.Contains(tFullName))
								{
									transactions.Add(tFullName);
								}
							}
						}
						else
						{
							Transaction t = checkOneElement as Transaction;
							if (t != null)
							{
								string tFullName = t.account.ToString() + "|||" + ((t.Description.Contains("~")) ? t.Description.Substring(0, t.Description.IndexOf('~')) : t.Description);
								if (!transactions.Contains(tFullName))
								{
									transactions.Add(tFullName);
								}
							}
						}
					}
				}

				foreach (FinanceItem fp in financeItems)
				{
					// Under SelectedExpenses only items whose key was collected above qualify;
					// under any other fundFrom every item passes this test.
					if ((fundFrom != FundFromEnum.SelectedExpenses) || (transactions.Contains(fp.accountName + "|||" + fp.transactionName)))
					{
						// Items already financed by this or an earlier instrument, or that
						// CanItemBeFinanced rejects for this period, are passed over.
						if ((!fp.financed) && (fp.CanItemBeFinanced(tp.startPeriod, tp.endPeriod)))
						{
							// When there is an existing loanperiod record
							// proceed with our finance calculations. 
							if (this.repaymentLoanPeriod != null)
							{
								// A rate of 0 is passed because CanFinanceItem reuses
								// repaymentLoanPeriod here and reads the rate only when it creates
								// a new period.
								newLoanPeriod = CanFinanceItem(fp, 0, fundFrom);
								// add items to be financed to a newly created holding collection.
								// They will be added once the double loop is completed.
								TransferOtherAmounts(toBeTransfered, newLoanPeriod, tp);
							}
							else
							{
								if (!this.loanStarted)
								{
									this.loanStarted = true;
									this.loanStartDate = tp.startPeriod;
									// Drawdown fees apply from when the loan starts
									this.fees.CalculateFeeStructures(tp.startPeriod, this.projectStopDate);
								}

								// Set initial starting point for the loan
								interestRate = GetCurrentInterestRate(cashRate, tp.endPeriod);
								newLoanPeriod = CanFinanceItem(fp, interestRate, fundFrom);
								// Stored at once so later items in this loop, and
								// CalculationRepayments, work on the same period.
								this.repaymentLoanPeriod = newLoanPeriod;
								// add items to be financed to a newly created holding collection.
								// They will be added once the double loop is completed.
								TransferOtherAmounts(toBeTransfered, newLoanPeriod, tp);
							}

							// If facility is drawn as required calculations involving the 
							// facility amount held need handling else we use the standard amount
							// available.
							if (loanType == LoanTypeEnum.DrawnAsRequired)
							{
								// facility amount not specified so use the largest value available.
								if (loanFacilityAmount == 0)
								{
									// No facility was given, so the balance is made unlimited and
									// the zero-balance stop below cannot fire.
									balanceAvailable = decimal.MaxValue;
								}
								else
								{
									balanceAvailable = newLoanPeriod.BalanceAvailable();
								}
							}
							else
							{
								balanceAvailable = newLoanPeriod.BalanceAvailable();
							}

							// If finance item transfered because loan does not have sufficent funds to finance
							// include transfer cost item and flag as not being able to perorm any more
							// finance transactions for this Loan Instrument.
							if (newLoanPeriod.transferedCost != null)
							{
								// Balance available will have been set when transfer check takes place.
								this.loanBalanceAvailable = 0;
								// The remainder goes to the end of financeItems for later checks,
								// and the loop ends at this item.
								financeItems.Add(newLoanPeriod.transferedCost);
								this.loanFullyDrawn = true;
								break;
							}
							else if (balanceAvailable == 0)
							{
								// Should not get to here getting transfercost should take 
								// care of the problem.  This is a fall back position in 
								// case item being financed would have reduced available 
								// to 0 - zilch nothing.
								this.loanBalanceAvailable = 0;
								this.loanFullyDrawn = true;
								break;
							}
							else
							{
								// save off current calculated amount.
								this.loanBalanceAvailable = balanceAvailable;
							}
						}
					}
				}

				if (this.loanStarted)
				{
					// Do we need to terminate the loan - then none of the other calculated 
					// amounts will matter, as loan will need to use all amounts rather than
					// calculate, so do the termination straight away
					if (TerminateLoan(tp))
					{
						LoanTerminationRequiredNew(newLoanPeriod, tp, toBeTransfered);
					}

					// if there is no record hanging around then there must have been no 
					// expenses to finance in this period, so create one
					if (repaymentLoanPeriod == null)
					{
						// Here the rate is taken at the period start, unlike the period end used
						// when an item opens the period.
						LoanPeriod lp = CreateLoanPeriod(tp.startPeriod, tp.endPeriod, GetCurrentInterestRate(cashRate, tp.startPeriod));
						this.repaymentLoanPeriod = lp;
					}
				}

				// Adding only now, after the loop over financeItems has finished, leaves that
				// collection unchanged while it is being enumerated.
				if (toBeTransfered.Count > 0)
				{	// Add additional items to the financeItems collection 
					// for further checks and transfers.
					foreach (FinanceItem fi in toBeTransfered)
					{
						financeItems.Add(fi);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
		/// <summary>
		/// Adds one item to the period in progress, or starts a new period spanning the item's own
		/// start and stop. When CheckFinanceAmount asks for a transfer, PaymentTransferRequired
		/// trims the item and records its remainder on the period; otherwise the funded amount is
		/// added to financedAmount, or becomes it for a new period. Returns null after logging if
		/// anything throws.
		/// </summary>
		private LoanPeriod CanFinanceItem(FinanceItem financeItem, double interestRate, FundFromEnum fundFrom)
		{
			try
			{
				decimal financeAmount = 0;

				// Balance available to finance the item
				bool transferRequired = false;

				// If we are to reuse an existing period
				if (repaymentLoanPeriod != null)
				{
					// Can we finance with the availbe balances held.
					financeAmount = CheckFinanceAmount(repaymentLoanPeriod, financeItem, fundFrom, out transferRequired);

					// When facility limit has been reached
					// or when another loanperiod needs to be
					// introduced into finance transactions
					if (transferRequired)
					{
						// Item has been transfered we need to
						// remove the transfered amount from 
						// financing requirements.
						PaymentTransferRequired(repaymentLoanPeriod, financeItem);
					}
					else
					{
						// add additional finance required
						// to exising financedAmount.
						repaymentLoanPeriod.financedAmount = repaymentLoanPeriod.financedAmount + financeAmount;
					}

					return repaymentLoanPeriod;
				}
				else	// Otherwise we need to create a new one
				{
					// The new period takes the item's dates, not the time period's.
					LoanPeriod newlp = CreateLoanPeriod(financeItem.start, financeItem.stop, interestRate);
					newlp.financedAmount = CheckFinanceAmount(newlp, financeItem, fundFrom, out transferRequired);
					if (transferRequired)
					{
						PaymentTransferRequired(newlp, financeItem);
					}
					return newlp;
				}
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
				return null;
			}
		}
		/// <summary>
		/// Builds a LoanPeriod from the loan's current settings, the fees payable between start and
		/// stop and the facility captured for this run, appends it to drawdowns and stores its
		/// Interest(). If setup throws part way, the period is still returned with whatever fields
		/// were set.
		/// </summary>
		private LoanPeriod CreateLoanPeriod(DateTime start, DateTime stop, double interestRate)
		{
			LoanPeriod lp = new LoanPeriod();
			try
			{
				lp.start = start;
				lp.stop = stop;
				lp.interestRateCal = this.interestRateCal;
				lp.interestCalculation = this.interestCal;
				lp.interestRate = interestRate;
				lp.repaymentType = this.repaymentType;
				lp.loanWillFinance = this.loanWillFinance;
				lp.feesOtherAmount = AreFinanceFeesPayable(start, stop);
				// Both branches assign loanFacilityAmount, so a DrawnAsRequired period with no
				// facility gets 0.
				if (this.loanType == LoanTypeEnum.DrawnAsRequired)
				{
					if (loanFacilityAmount == 0)
					{
						lp.facilityAmount = 0;
					}
					else
					{
						lp.facilityAmount = loanFacilityAmount;
					}
				}
				else
				{
					lp.facilityAmount = this.loanFacilityAmount;
				}
				// The period is linked to its predecessor and appended before Interest() is
				// evaluated.
				AddLoanPeriod(lp);
				lp.interestAmount = lp.Interest();
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
			return lp;
		}
		/// <summary>
		/// Compares the room left on the period (financeAmount, from FinanceAvailable) with the
		/// amount the item asks for (balanceAvailable, from CheckLoanType) and returns what to
		/// fund. A request within the room is funded in full and the item is marked financed. A
		/// larger request returns the room and asks for a transfer. With no room it returns 0, asks
		/// for a transfer and caps fees, then interest, at loanBalanceAvailable.
		/// </summary>
		private decimal CheckFinanceAmount(LoanPeriod lp, FinanceItem financeItem, FundFromEnum fundFrom, out bool transferRequired)
		{
			try
			{
				// Do we need to transfer a payment to the next period
				transferRequired = false;

				// Balance available to finance the item
				decimal financeAmount = lp.FinanceAvailable();
				decimal balanceAvailable = 0;
				decimal change = 0;

				// Balance available has been increased due to more
				// repayments being made than drawdowns taking place.
				// Reset balance available 
				balanceAvailable = CheckLoanType(financeItem, fundFrom);
				if (this.loanType == LoanTypeEnum.DrawnAsRequired)
				{
					// DrawnAsRequired with no facility has no limit: the whole request is funded
					// whatever the room.
					if (this.loanFacilityAmount == 0)
					{
						// Need to calculate as expenses occur so set 
						// balanceAvailable to expenses requested,
						// which will in turn set the drawdown
						// facility amount.
						financeAmount = balanceAvailable;
						financeItem.financed = true;
						financeItem.financeBy = this.description.ToString();
					}
					else if (financeAmount <= 0)
					{	// we need to subtract loanBalanceAvailable from whatever is left in the 
						// fees, interest or drawdowns as next facility finance item needs
						// to take the transfered amount into account and decrease accordingly.
						transferRequired = true;
						financeAmount = 0;

						// Fees take the carried balance first and interest takes what is left: a
						// balance of 100 with fees 30 and interest 200 leaves fees 30 and interest
						// 70, while a balance of 20 with fees 30 leaves fees 20 and interest 0.
						change = this.loanBalanceAvailable;
						if (lp.feesOtherAmount >= change)
						{
							lp.feesOtherAmount = change; change = 0;
						}
						else
						{
							change = change - lp.feesOtherAmount;
						}
						if (lp.interestAmount >= change)
						{
							lp.interestAmount = change; change = 0;
						}
						else
						{
							change = change - lp.interestAmount;
						}
					}
					else if (balanceAvailable <= financeAmount)
					{
						// Equal amounts count as fitting: a request of 300 against a room of 300
						// is funded in full.
						financeAmount = balanceAvailable;
						financeItem.financed = true;
						financeItem.financeBy = this.description.ToString();
					}
					else
					{
						// The request exceeds the room, so financeAmount stays at the room, for
						// example 300 of a 500 request, and the caller splits the item.
						transferRequired = true;
					}
				}
				else if (financeAmount <= 0)
				{	// we need to subtract loanBalanceAvailable from whatever is left in the 
					// fees, interest or drawdowns as next facility finance item needs
					// to take the transfered amount into account and decrease accordingly.
					transferRequired = true;
					financeAmount = 0;

					// Same capping of fees, then interest, as in the DrawnAsRequired branch.
					change = this.loanBalanceAvailable;
					if (lp.feesOtherAmount >= change)
					{
						lp.feesOtherAmount = change; change = 0;
					}
					else
					{
						change = change - lp.feesOtherAmount;
					}
					if (lp.interestAmount >= change)
					{
						lp.interestAmount = change; change = 0;
					}
					else
					{
						change = change - lp.interestAmount;
					}
				}
				// check to see if this item will take finaceAmount over the limit
				else if (balanceAvailable <= financeAmount)
				{
					financeAmount = balanceAvailable;
					financeItem.financed = true;
					financeItem.financeBy = this.description.ToString();
				}
				else
				{
					transferRequired = true;
				}

				return financeAmount;
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
				// On failure the item is treated as needing a transfer and nothing is funded.
				transferRequired = true;
			}
			return 0;
		}
		/// <summary>
		/// Returns what the item asks this loan to fund: all of it under NegativeCashFlow or
		/// Expenses; under other modes, all of it only when CanAmountBeFinanced matches the item
		/// against whatToFinance, and 0 otherwise.
		/// </summary>
		private decimal CheckLoanType(FinanceItem financeItem, FundFromEnum fundFrom)
		{
			decimal financeAmount = 0;
			try
			{
				// Balance available to finance the item
				if ((fundFrom == FundFromEnum.NegativeCashFlow) || (fundFrom == FundFromEnum.Expenses))
				{	// Any expenses will automatically be finanaced up to the amount available
					financeAmount = financeItem.amount;
				}
				else if (CanAmountBeFinanced(financeItem))
				{
					financeAmount = financeItem.amount;
				}
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
			return financeAmount;
		}
		/// <summary>
		/// Turns the period's current fees and interest into FinanceItems dated to tp, according to
		/// loanWillFinance, and records them in both the caller's pending list and the period. Both
		/// lists are cleared first because repaymentLoanPeriod is already set on each call from
		/// FinanceDrawDowns, so only the latest figures remain as financedAmount grows. Interest
		/// queues the fees, Fees queues the interest, and InterestAndFees queues both.
		/// </summary>
		private void TransferOtherAmounts(System.Collections.ArrayList toBeTransfered, LoanPeriod lp, TimePeriod tp)
		{
			try
			{
				decimal interest  = lp.Interest();
				decimal fees = lp.feesOtherAmount;

				if (repaymentLoanPeriod != null)
				{
					toBeTransfered.Clear();
					lp.transferedOthers.Clear();
				}

				// Do we need to finance interest or fees or both?
				if (loanWillFinance == LoanWillFinanceEnum.Interest)
				{
					if (fees > 0)
					{
						FinanceItem fi = CreateFinanceItem(fees, tp);
						toBeTransfered.Add(fi);
						lp.transferedOthers.Add(fi);
					}
				}
				else if (loanWillFinance == LoanWillFinanceEnum.Fees)
				{
					if (interest > 0)
					{
						FinanceItem fi = CreateFinanceItem(interest, tp);
						toBeTransfered.Add(fi);
						lp.transferedOthers.Add(fi);
					}
				}
				else if (loanWillFinance == LoanWillFinanceEnum.InterestAndFees)
				{
					if (fees > 0)
					{
						FinanceItem fi = CreateFinanceItem(fees, tp);
						toBeTransfered.Add(fi);
						lp.transferedOthers.Add(fi);
					}
					if (interest > 0)
					{
						FinanceItem fi = CreateFinanceItem(interest, tp);
						toBeTransfered.Add(fi);
						lp.transferedOthers.Add(fi);
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
		/// <summary>
		/// Splits an item that does not fit. The period's financedAmount becomes
		/// lp.TransferPayment(), floored at 0, the item shrinks to that amount and is marked
		/// financed by this loan, and the rest becomes lp.transferedCost. An item of 500 with
		/// TransferPayment 300 leaves 300 funded and a 200 remainder; a negative TransferPayment
		/// leaves 0 funded and all 500 as remainder.
		/// </summary>
		private void PaymentTransferRequired(LoanPeriod lp, FinanceItem financeItem)
		{
			try
			{
				decimal newFinanceAmount = 0;
				decimal changeTransfer = 0;

				newFinanceAmount = lp.TransferPayment();
				if (newFinanceAmount >= 0)
				{
					lp.financedAmount = newFinanceAmount;
				}
				else
				{
					newFinanceAmount = 0;
					lp.financedAmount = 0;
				}

				changeTransfer = financeItem.amount - newFinanceAmount;
				financeItem.amount = newFinanceAmount;
				financeItem.financed = true;
				financeItem.financeBy = this.description.ToString();
				lp.transferedCost = CreateFinanceItem(changeTransfer, financeItem);
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
		/// <summary>
		/// The first match wins. A Transaction matches on its description up to any '~' against
		/// transactionName, and an AccountBase matches on its description against accountName;
		/// entries of any other type are skipped.
		/// </summary>
		private bool CanAmountBeFinanced(FinanceItem financeItem)
		{
			try
			{
				foreach (object ao in whatToFinance)
				{
					Transaction t = ao as Transaction;
					if (t != null)
					{
						string[] transactionName = t.Description.ToString().Split(new Char[]{'~'});
						// The part before any "~", or the whole description when there is none,
						// is compared with the item's transaction name.
						if (transactionName.Length > 0)
						{	// will always have at least one split value, and that is the one we want
							if (financeItem.transactionName.ToString() == transactionName[0])
							{
								return true;
							}
						}
					}
					else
					{
						AccountBase ab = ao as AccountBase;
						if (ab != null)
						{
							if (financeItem.accountName.ToString() == ab.Description.ToString())
							{
								return true;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
			return false;
		}
		/// <summary>
		/// Links the new period to the last one already held, so the first period of a run has no
		/// neighbour.
		/// </summary>
		private void AddLoanPeriod(LoanPeriod lp)
		{
			try
			{
				int pos = drawdowns.Count;
				if (pos > 0)
				{
					lp.neighbour = drawdowns[(pos - 1)];
				}
				drawdowns.Add(lp);
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
		/// <summary>
		/// True for Floating; for Fixed only when StartOn is on or after the period start.
		/// </summary>
		private bool CanFinanceStart(TimePeriod tp)
		{
			if (this.timing == LoanTimingEnum.Fixed)
			{
				if (this.startOn >= tp.startPeriod) return true;
				else return false;
			}
			else return true;
		}
		/// <summary>
		/// Unlike the month test in FinanceDrawDowns, this compares full dates: it is true once
		/// termination is on and the period end is on or after TerminateOn.
		/// </summary>
		private bool TerminateLoan(TimePeriod tp)
		{
			if (this.termination == false)
			{
				return false;
			}
			else if (tp.endPeriod >= this.terminateOn)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Sums the scheduled fee amounts that IsFeePayable accepts for start and stop; returns 0
		/// when there are no fees or the schedule is empty.
		/// </summary>
		private decimal AreFinanceFeesPayable(DateTime start, DateTime stop)
		{
			decimal finance = 0;
			try
			{
				if (this.fees == null) { return 0; }
				if (this.fees.Count == 0) { return 0; }
				if (this.fees.paymentSchedule.Count == 0) { return 0; }

				foreach (LoanPaymentSchedule lps in this.fees.paymentSchedule)
				{
					if (lps.IsFeePayable(start, stop))
					{
						finance += lps.amount;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
			return finance;
		}
		/// <summary>
		/// Builds the remainder item with the same dates and names as its source, so under
		/// SelectedExpenses it still matches the same key.
		/// </summary>
		private FinanceItem CreateFinanceItem(decimal amount, FinanceItem fi)
		{
			return new FinanceItem
			{
				amount = amount,
				start = fi.start,
				stop = fi.stop,
				transactionName = fi.transactionName,
				accountName = fi.accountName
			};
		}
		/// <summary>
		/// Builds an interest or fee item with only the amount and the period's dates set; account
		/// and transaction names stay unset.
		/// </summary>
		private FinanceItem CreateFinanceItem(decimal amount, TimePeriod tp)
		{
			return new FinanceItem
			{
				amount = amount,
				start = tp.startPeriod,
				stop = tp.endPeriod
			};
		}
		/// <summary>
		/// Applies repayments to the period FinanceDrawDowns left in repaymentLoanPeriod, updates
		/// the repaid and redraw state, passes the period to tp.FinanceSystemTransaction when one
		/// is present, and clears repaymentLoanPeriod. Does nothing while no period is pending.
		/// </summary>
		public void CalculationRepayments(TimePeriod tp, FinanceInclusionEnum financeInclusion)
		{
			try
			{
				if (this.repaymentLoanPeriod == null)
				{
					return;
				}

				// Without automation and without any manual repayments, the period is dropped
				// without creating finance transactions.
				if (!IsAutoReplayment() && (this.loanRepayments == null))
				{
					this.repaymentLoanPeriod = null;
					return;
				}
				else if (!IsAutoReplayment() && (this.loanRepayments.Count == 0))
				{
					this.repaymentLoanPeriod = null;
					return;
				}

				if (IsAutoReplayment())
				{
					DateTime start = this.StartOn;
					DateTime stop = this.TerminateOn;
					double repaymentRate = this.InterestRate;

					// Automatic mode spans StartOn to TerminateOn, replaced by the earliest and
					// latest time-period starts when the loan floats or never terminates, and
					// passes the full facility total.
					if (Start == LoanTimingEnum.Floating)
					{
						start = MireNix.Base.BriveroState.Instance.CurrentProject.timePeriods.GetEnumerable()
							.Min(x => x.StartPeriod);
					}

					if (!Terminate)
					{
						stop = MireNix.Base.BriveroState.Instance.CurrentProject.timePeriods.GetEnumerable()
							.Max(x => x.StartPeriod);
					}

					// With the margin in use, automatic repayments take InterestMargin alone as
					// their rate, without the cash rate.
					if (InterestMarginUse)
					{
						repaymentRate = InterestMargin;
					}

					this.repaymentLoanPeriod.LoanAutoReplayment(start, stop, FacilityAmount.Total(), repaymentRate);
				}
				else
				{
					// Each manual repayment works on the same period, with loanStartDate as its
					// reference.
					foreach (LoanRepayment lr in this.loanRepayments)
					{
						lr.CalculateLoanRepayment(this.repaymentLoanPeriod, tp, this.loanStartDate);
					}
				}

				decimal balance = this.repaymentLoanPeriod.BalanceAvailable();
				// A zero cumulative balance means nothing is owed. Without redraw the loan is
				// marked repaid except under SelectedExpenses, and is left unchanged when no
				// financier is set. With redraw it reopens the period's full facility only if the
				// syndicate still has expenses from this period on.
				if (this.repaymentLoanPeriod.CummulativeBalance() == 0)
				{
					if (this.redrawFacility == false)
					{
						// Note we need to do it this way so as to stop a null reference exception
						// when the loan is a complex top level of the syndicate.
						if (BriveroState.Instance.CurrentProject.financier != null)
						{
							this.loanRepaided = (BriveroState.Instance.CurrentProject.financier.fundFrom == FundFromEnum.SelectedExpenses) ? false : true;
						}
					}
					else
					{
						// Loan can be redrawn but only if more funding is needed 
						// not because loan needs to be drawdown until the end.
						if ((this.parent as Syndicate).AreFutureExpensesPresent(tp.startPeriod))
						{
							this.loanBalanceAvailable = this.repaymentLoanPeriod.facilityAmount;
							this.loanFullyDrawn = false;
						}
						else
						{
							this.loanRepaided = true;
						}
					}
				}

				// A fully drawn loan that allows redraw and still shows available balance reopens
				// with that balance for the next FinanceDrawDowns call.
				if ((this.loanFullyDrawn == true) && (balance != 0) && (this.redrawFacility == true))
				{
					// If repayments have occured and loan needs to be redrawn
					// then capture what is left balance available to finance next
					// loan requirement.
					this.loanBalanceAvailable = balance;
					this.loanFullyDrawn = false;
				}

				tp.FinanceSystemTransaction?.CreateFinanceTransactionPeriods(this.repaymentLoanPeriod, financeInclusion);

				// Cleared so the next FinanceDrawDowns starts a new period instead of adding to
				// this one.
				this.repaymentLoanPeriod = null;
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
		/// <summary>
		/// Closes the loan. After lp.Terminate(), any nonzero repaymentAmount becomes a FinanceItem
		/// in the caller's pending list, and both loanTerminated and loanRepaided are set so that
		/// later periods draw nothing.
		/// </summary>
		private void LoanTerminationRequiredNew(LoanPeriod lp, TimePeriod tp, System.Collections.ArrayList toBeTransfered)
		{
			try
			{
				if (lp == null)
				{
					return;
				}

				// Calculated remaining amout still to be paid back
				lp.Terminate();

				if (lp.repaymentAmount != 0)
				{	// The remaining amount will now have to be refinanced 
					// through another financing instrument.
					lp.transferedCost = CreateFinanceItem(lp.repaymentAmount, tp);
					toBeTransfered.Add(lp.transferedCost);
				}
				this.loanTerminated = true;
				this.loanRepaided = true;
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
		/// <summary>
		/// Runs once the loan is fully drawn. The period is still created and added to drawdowns,
		/// but its fees and interest are added straight to financeItems, which no loop is
		/// enumerating at this point, and are then zeroed on the period. The period becomes
		/// repaymentLoanPeriod so repayments still apply to it.
		/// </summary>
		private void LoanFullDrawnTransfer(TimePeriod tp, FinanceItemCollection financeItems, Rate cashRate)
		{
			try
			{
				//Create a mock period to take into account interest which will not be financed
				LoanPeriod tmpLoanPeriod = CreateLoanPeriod(tp.startPeriod, tp.endPeriod, GetCurrentInterestRate(cashRate, tp.startPeriod));

				// Creates its own transactions to run through loan as normal
				decimal customFinanceAmount = 0;

				if (tmpLoanPeriod.feesOtherAmount > 0)
				{
					FinanceItem fi = CreateFinanceItem(tmpLoanPeriod.feesOtherAmount, tp);
					financeItems.Add(fi);
					tmpLoanPeriod.transferedOthers.Add(fi);
				}

				customFinanceAmount = tmpLoanPeriod.Interest();
				if (customFinanceAmount > 0)
				{
					FinanceItem fi = CreateFinanceItem(customFinanceAmount, tp);
					financeItems.Add(fi);
					tmpLoanPeriod.transferedOthers.Add(fi);
				}

				// reset amounts back to 0 as the item has been transfered
				tmpLoanPeriod.interestAmount = 0;
				tmpLoanPeriod.feesOtherAmount = 0;

				this.repaymentLoanPeriod = tmpLoanPeriod;
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
		/// <summary>
		/// Margin mode asks the cash rate for its rate at start with the margin applied; otherwise
		/// the fixed fractional interestRate is returned.
		/// </summary>
		private double GetCurrentInterestRate(Rate cashRate, DateTime start)
		{
			if (useInterestMargin)
			{
				return cashRate.PercentageRate(start, loanInterestMargin);
			}
			else
			{
				return interestRate;
			}
		}

		/// <summary>
		/// Refills the single reused series with one point per period from PointJ for the loan
		/// type; the name appends the period count, so "Senior" with three periods becomes
		/// "Senior3".
		/// </summary>
		public Series ExtractFinanceSeriesInformation()
		{
			Series series = this.seriesFinance;
			series.Name = description + this.drawdowns.Count.ToString();
			series.LegendText = description;

			series.Type = SeriesChartType.Line;
			series.XValueType = ChartValueTypes.DateTime;

			series.BorderWidth = 2;
			series.BorderStyle = ChartDashStyle.Dash;
			series.ShadowOffset = 0;

			series.MarkerStyle = MarkerStyle.Cross;
			// The marker colour copies whatever colour the series holds at this point.
			series.MarkerColor = series.Color;
			series.MarkerBorderColor = Color.White;
			series.MarkerSize = 10;
			
			series.Points.Clear();
			try
			{
				if (this.drawdowns != null)
				{
					foreach(LoanPeriod lp in this.drawdowns)
					{
						series.Points.Add(lp.PointJ(loanType));
					}
				}
			}
			catch (Exception e)
			{
				Logger.Error("Loan", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
			return series;
		}
		/// <summary>
		/// Hides Repayments in the grid while automatic repayment applies.
		/// </summary>
		private void ShowHideReplayments()
		{
			ShowHideField("Repayments", !IsAutoReplayment());
		}
		/// <summary>
		/// Writes the private browsable field of the BrowsableAttribute on the named property. The
		/// attribute comes from the type's descriptors, not from this instance. If the property,
		/// attribute or field is absent, nothing changes.
		/// </summary>
		private void ShowHideField(string fieldName, bool isShow)
		{
			///Get object type using Reflection
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(this.GetType()).Find(fieldName, true);

			if (propertyDescriptor == null)
				return;

			foreach (var attr in propertyDescriptor.Attributes)
			{
				if (attr is BrowsableAttribute)
				{
					FieldInfo att = typeof(BrowsableAttribute).GetField("browsable", BindingFlags.NonPublic |
																					 BindingFlags.Instance);
					if (att != null)
					{
						att.SetValue(attr, isShow);
						break;
					}
				}
			}
		}
		/// <summary>
		/// AutomateRepayment is read-only for every type except FullyDrawnInAdvance, which matches
		/// IsAutoReplayment.
		/// </summary>
		private void EnabledAutoReplayment()
		{
			EnableField("AutomateRepayment", (this.loanType != LoanTypeEnum.FullyDrawnInAdvance));
		}
		/// <summary>
		/// Uses the same reflection approach on ReadOnlyAttribute's private isReadOnly field; the
		/// value passed becomes isReadOnly, so true locks the property.
		/// </summary>
		private void EnableField(string fieldName, bool enabled)
		{
			///Get object type using Reflection
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(this.GetType()).Find(fieldName, true);

			if (propertyDescriptor == null)
				return;

			foreach (var attr in propertyDescriptor.Attributes)
			{
				if (attr is ReadOnlyAttribute)
				{
					FieldInfo att = typeof(ReadOnlyAttribute).GetField("isReadOnly", BindingFlags.NonPublic |
																					 BindingFlags.Instance);
					if (att != null)
					{
						att.SetValue(attr, enabled);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Automation counts only for FullyDrawnInAdvance loans; the stored flag alone is not
		/// enough.
		/// </summary>
		public bool IsAutoReplayment()
		{
			return (this.automateRepayment && (this.loanType == LoanTypeEnum.FullyDrawnInAdvance));
		}
		#endregion

		#region Serialisation

		/// <summary>
		/// Reads each setting under its key separately, so a missing key resets only that field to
		/// its default and writes a console note. interestCal is derived from loanType rather than
		/// read. drawdowns and the chart series are left to OnDeserialization. A missing
		/// RedrawFacility loads as true, while a newly constructed Loan starts with false.
		/// </summary>
		protected Loan
			(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			string typeName = GetType().Name.ToString();

			try { this.loanType = (LoanTypeEnum)info.GetInt32("LoanLoanType"); }
			catch (System.Runtime.Serialization.SerializationException se)
			{ this.loanType = LoanTypeEnum.FullyDrawnInAdvance; Console.WriteLine("Missing parameter : '" + typeName + " - LoanType' : " + se.Message.ToString()); }
			try { this.repaymentType = (RepaymentTypeEnum)info.GetInt32("LoanRepaymentType"); }
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.repaymentType = RepaymentTypeEnum.InterestOnly; Console.WriteLine("Missing parameter : '" + typeName + " - RepaymentType' : " + se.Message.ToString()); }
			try { this.timing = (LoanTimingEnum)info.GetInt32("LoanTiming"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.timing = LoanTimingEnum.Floating; Console.WriteLine("Missing parameter : '" + typeName + " - Timing' : " + se.Message.ToString()); }
			try { this.interestCal = (this.loanType == LoanTypeEnum.DrawnAsRequired) 
				? 
				InterestCalculationEnum.RunningBalance 
				: 
				InterestCalculationEnum.FacilityAmount; }
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.interestCal = InterestCalculationEnum.RunningBalance; Console.WriteLine("Missing parameter : '" + typeName + " - InterestCalculation' : " + se.Message.ToString()); }
			try { this.interestRateCal = (RateAnualisationEnum)info.GetInt32("LoanInterestRateCalculation"); } 
			catch (System.Runtime.Serialization.SerializationException se)
			{ this.interestRateCal = RateAnualisationEnum.Effective; Console.WriteLine("Missing parameter : '" + typeName + " - InterestRateCalculation' : " + se.Message.ToString()); }
			try { this.loanWillFinance = (LoanWillFinanceEnum)info.GetInt32("LoanLoanWillFinance"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.loanWillFinance = LoanWillFinanceEnum.InterestAndFees; Console.WriteLine("Missing parameter : '" + typeName + " - LoanWillFinance' : " + se.Message.ToString()); }
			try { this.termination = info.GetBoolean("LoanTermination"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.termination = false; Console.WriteLine("Missing parameter : '" + typeName + " - Termination' : " + se.Message.ToString()); }
			try { this.startOn = info.GetDateTime("LoanStartOn"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.startOn = DateTime.Today;
			Console.WriteLine("Missing parameter : '" + typeName + " - StartOn' : " + se.Message.ToString()); }
			try { this.terminateOn = info.GetDateTime("LoanTerminateOn"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.terminateOn = DateTime.Today; Console.WriteLine("Missing parameter : '" + typeName + " - StartOn' : " + se.Message.ToString()); }
			try { this.loanToValueRatio = info.GetDouble("LoanLoanToValueRatio"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.loanToValueRatio = 0.0; Console.WriteLine("Missing parameter : '" + typeName + " - LoanToValueRatio' : " + se.Message.ToString()); }
			try { this.loanInterestMargin = info.GetDouble("LoanInterestMargin"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.loanInterestMargin = 0.0; Console.WriteLine("Missing parameter : '" + typeName + " - InterestMargin' : " + se.Message.ToString()); }
			try { this.interestRate = info.GetDouble("LoanInterestRate"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.interestRate = 0.0; Console.WriteLine("Missing parameter : '" + typeName + " - InterestRate' : " + se.Message.ToString()); }
			try { this.useInterestMargin = info.GetBoolean("LoanUseInterestMargin"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.useInterestMargin = true; Console.WriteLine("Missing parameter : '" + typeName + " - UseInterestMargin' : " + se.Message.ToString()); }
			try { this.amortisedLoanDuration = info.GetInt32("LoanAmortisedLoanDuration"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.amortisedLoanDuration = 12; Console.WriteLine("Missing parameter : '" + typeName + " - AmortisedLoanDuration' : " + se.Message.ToString()); }
			try { this.redrawFacility = info.GetBoolean("LoanRedrawFacility"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.redrawFacility = true; Console.WriteLine("Missing parameter : '" + typeName + " - RedrawFacility' : " + se.Message.ToString()); }
			// A missing facility loads as a new CostDollar.
			try { this.facilityAmount = (Cost)info.GetValue("LoanFacilityAmount", new Cost().GetType()); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.facilityAmount = new CostDollar(); Console.WriteLine("Missing parameter : '" + typeName + " - FacilityAmount' : " + se.Message.ToString()); }
			try { this.loanParameters = (LoanParameters)info.GetValue("LoanLoanParameters", new LoanParameters().GetType()); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.loanParameters = new LoanParameters(); Console.WriteLine("Missing parameter : '" + typeName + " - LoanParameters' : " + se.Message.ToString()); }
			try { this.fees = (FeeCollection)info.GetValue("LoanFees", new FeeCollection().GetType()); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.fees = new FeeCollection(); Console.WriteLine("Missing parameter : '" + typeName + " - Fees' : " + se.Message.ToString()); }
			try { this.loanRepayments = (LoanRepaymentCollection)info.GetValue("LoanLoanRepayment", new LoanRepaymentCollection().GetType()); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.loanRepayments = new LoanRepaymentCollection(); Console.WriteLine("Missing parameter : '" + typeName + " - LoanRepayment' : " + se.Message.ToString()); }
			try { this.whatToFinance = (ArrayList)info.GetValue("LoanWhatToFinance", new ArrayList().GetType()); }
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.whatToFinance = new ArrayList(); Console.WriteLine("Missing parameter : '" + typeName + " - WhatToFinance' : " + se.Message.ToString()); }
			try { this.useLoan = info.GetBoolean("LoanUseLoan"); } 
			catch (System.Runtime.Serialization.SerializationException se) 
			{ this.useLoan = true; Console.WriteLine("Missing parameter : '" + typeName + " - UseLoan' : " + se.Message.ToString()); }
			try { this.automateRepayment = info.GetBoolean("LoanAutomateRepayment"); }
			catch (System.Runtime.Serialization.SerializationException se)
			{ this.automateRepayment = false; Console.WriteLine("Missing parameter : '" + typeName + " - UseLoan' : " + se.Message.ToString()); }
		}

		/// <summary>
		/// Writes each setting under the key the constructor reads, each in its own try so one
		/// failure drops only that key. A null facilityAmount throws on GetType and the general
		/// handler logs it; on load that missing key then becomes a new CostDollar.
		/// LoanInterestCalculation is written, but the constructor derives interestCal instead of
		/// reading it.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData
		(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			string typeName = GetType().Name.ToString();

			try { info.AddValue("LoanLoanType", this.loanType); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - LoanType' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - LoanType' : " + se.Message.ToString()); }
			try { info.AddValue("LoanRepaymentType", this.repaymentType); }
			catch (System.ArgumentNullException ae)
			{ Console.WriteLine("Argument null exception : '" + typeName + " - RepaymentType' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - RepaymentType' : " + se.Message.ToString()); }
			try { info.AddValue("LoanTiming", this.timing); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - LoanTiming' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - LoanTiming' : " + se.Message.ToString()); }
			try { info.AddValue("LoanInterestCalculation", this.interestCal); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - InterestCalculation' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - InterestCalculation' : " + se.Message.ToString()); }
			try { info.AddValue("LoanInterestRateCalculation", this.interestRateCal); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - InterestRateCalculation' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - InterestRateCalculation' : " + se.Message.ToString()); }
			try { info.AddValue("LoanLoanWillFinance", this.loanWillFinance); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - LoanWillFinance' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - LoanWillFinance' : " + se.Message.ToString()); }
			try { info.AddValue("LoanTermination", this.termination); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - LoanTermination' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - LoanTermination' : " + se.Message.ToString()); }
			try { info.AddValue("LoanStartOn", this.startOn); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - StartOn' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - StartOn' : " + se.Message.ToString()); }
			try { info.AddValue("LoanTerminateOn", this.terminateOn); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - terminateOn' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - terminateOn' : " + se.Message.ToString()); }
			try { info.AddValue("LoanLoanToValueRatio", this.loanToValueRatio); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - LoanToValueRatio' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - LoanToValueRatio' : " + se.Message.ToString()); }
			try { info.AddValue("LoanInterestMargin", this.loanInterestMargin); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - InterestMargin' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - InterestMargin' : " + se.Message.ToString()); }
			try { info.AddValue("LoanInterestRate", this.interestRate); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - InterestRate' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - InterestRate' : " + se.Message.ToString()); }
			try { info.AddValue("LoanUseInterestMargin", this.useInterestMargin); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - UseInterestMargin' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - UseInterestMargin' : " + se.Message.ToString()); }
			try { info.AddValue("LoanAmortisedLoanDuration", this.amortisedLoanDuration); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - AmortisedLoanDuration' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - AmortisedLoanDuration' : " + se.Message.ToString()); }
			try { info.AddValue("LoanRedrawFacility", this.redrawFacility); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - RedrawFacility' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - RedrawFacility' : " + se.Message.ToString()); }
			try { info.AddValue("LoanFacilityAmount", this.facilityAmount, this.facilityAmount.GetType()); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - FacilityAmount' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - FacilityAmount' : " + se.Message.ToString()); }
			try { info.AddValue("LoanLoanParameters", this.loanParameters, this.loanParameters.GetType()); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - LoanParameters' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - LoanParameters' : " + se.Message.ToString()); }
			try { info.AddValue("LoanFees", this.fees, this.fees.GetType()); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - Fees' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - Fees' : " + se.Message.ToString()); }
			try { info.AddValue("LoanLoanRepayment", this.loanRepayments, this.loanRepayments.GetType()); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - LoanRepayment' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - LoanRepayment' : " + se.Message.ToString()); }
			try { info.AddValue("LoanWhatToFinance", this.whatToFinance); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - WhatToFinance' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - WhatToFinance' : " + se.Message.ToString()); }
			try { info.AddValue("LoanUseLoan", this.useLoan); } 
			catch (System.ArgumentNullException ae) 
            { Console.WriteLine("Argument null exception : '" + typeName + " - UseLoan' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - UseLoan' : " + se.Message.ToString()); }
			try { info.AddValue("LoanAutomateRepayment", this.automateRepayment); }
			catch (System.ArgumentNullException ae)
			{ Console.WriteLine("Argument null exception : '" + typeName + " - UseLoan' : " + ae.Message.ToString()); }
			catch (System.Exception se) { Console.WriteLine("Exception : '" + typeName + " - UseLoan' : " + se.Message.ToString()); }
		}

		/// <summary>
		/// Finishes loading once the object graph is complete: registers the loaded children and
		/// supplies the drawdowns list and a fresh chart series, which the constructor did not
		/// read.
		/// </summary>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);

			Register(true, this.facilityAmount);
			Register(true, this.loanParameters);
			RegisterCollection(true, this.fees);
			RegisterCollection(true, this.loanRepayments);

			if (this.drawdowns == null)
			{
				this.drawdowns = new Brivero.DCF.Model.LoanPeriodCollection() { CanEventsBeRegistered = false };
			}
			this.seriesFinance = new Series();
		}

		#endregion
	}
}
