/*
 * Models the group of lenders and equity partners financing a project and runs their part of each
 * period's finance calculation. The loans collection mixes directly listed Loan entries with
 * Equity groups whose own loans lists hold the partners' loans, and most methods walk both levels,
 * acting only on loans with useLoan set. CalculationFinance draws down in list order and repays in
 * reverse order, RepaymentEquityPartners repays equity members against a given last period, and
 * the Total and Find methods aggregate the results. projectDrawdowns is passed to every drawdown
 * call and is rebuilt rather than serialized, so OnDeserialization recreates it along with the
 * parent link.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;


using Dundas.Charting.WinControl;
using MireNix.Base;
using MireNix.Helper;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brivero.DCF;
using Brivero.DCF.Model;

namespace MireNix.Model
{
	/// <summary>
	/// Summary outlines the syndicate class.
    /// The syndicate is the investing group that wish to finance a project.
	/// </summary>

	[Serializable()]
	[Category ( "Details" )]
	[System.ComponentModel.Description ("Is defined as a group of investors and banking institutions, which will finance the project.  Any number of investors and banking institutions can be created.")]
    [TypeConverter( typeof ( BriveroDCFConverter ) )]
    public class Syndicate : BriveroBaseItemClass 
	{
        #region Private members

        // Loan collection.
		internal LoanCollection               loans;
        internal decimal                      interestGuess;
        internal FundFromEnum                 fundFrom;

        // To display project items only.
		internal FinanceItemCollection        projectDrawdowns;
        internal TransactionPeriodCollection  interest;
        internal TransactionPeriodCollection  financeCosts;
        internal ArrayList                    drawDownOrder;
        internal ArrayList                    repaymentOrder;
        internal FinanceInclusionEnum         financeInclusion = FinanceInclusionEnum.InterestPlusFees;
        #endregion
		
        #region Constructor
		// Constructor
        public Syndicate() : base ()
		{
			loans = new LoanCollection ();
			// Loans need their parent set to this syndicate; OnDeserialization repeats this step
			// because the deserialization constructor does not restore the link.
			loans.Parent = this;
			        
            RegisterCollection(true, loans);

            // Passed to each loan's FinanceDrawDowns and cleared by ResetLoanSetting; event
            // registration is turned off for it, while loans are registered above.
            projectDrawdowns = new FinanceItemCollection();
            projectDrawdowns.CanEventsBeRegistered = false;
            
            interest = new TransactionPeriodCollection();
            financeCosts = new TransactionPeriodCollection ();
            drawDownOrder = new ArrayList();
            repaymentOrder = new ArrayList();
		}

        // Destructor
        ~Syndicate()
		{
           // Undoes the registration made in the constructor and in OnDeserialization.
           RegisterCollection(false, loans);
		}
		#endregion

		#region Properites
        public LoanCollection Loans
		{
			get { return loans; }
		}

        [Category("Details")]
        [DefaultValue(typeof(decimal), "0")]
        [System.ComponentModel.Description("Is expected interest to incur in a given project.  Amount is spread to equity partners and addition loans (increases loan amount slightly).  This effetely make the interest and charges payable incorporated in the amount borrowed.  This is a balance and may take several guess to find the right balance.")]
        public decimal InterestGuess
        {
            get { return interestGuess; }
            // Each assignment through InterestGuess, FinanceFrom or FinanceInclusion triggers
            // Calculate; writing the backing fields directly does not.
            set 
            { 
                interestGuess = value; 
                // Recalculate as value has changed.
                Calculate();
            }
        }

        [Category("Details")]
        [DefaultValue(FundFromEnum.NegativeCashFlow)]
        [System.ComponentModel.Description("Determines how the system calculates interest.")]
        public FundFromEnum FinanceFrom
        {
            get { return fundFrom; }
            set 
            { 
                fundFrom = value;

                // Recalculate as value has changed.
                Calculate();
            }
        }

        [Category("Details")]
        [DefaultValue(FinanceInclusionEnum.InterestPlusFees)]
        [System.ComponentModel.Description("Determines what amount to include when calculation post finance amounts.")]
        public FinanceInclusionEnum FinanceInclusion
        {
            get { return financeInclusion; }
            set
            {
                financeInclusion = value;

                // Recalculate as value has changed.
                Calculate();
            }
        }
       
        [Category("Details")]
        [System.ComponentModel.Description("Displays what the system used to finance items.")]
        public FinanceItemCollection ProjectDrawDowns
        {
            // Exposes the live collection, so the grid can list its items, but the property itself
            // cannot be replaced.
            get { return projectDrawdowns; }
        }
		#endregion
	
		#region Overridden Methods
		public override string ToString()
		{
			// Overidden text
			return description.ToString ();
		}

		public override string ClassName()
		{
			return "Syndicate";
		}

		public override void AfterParentRelationShip(Object rootParent)
		{
			// Failures are logged and shown to the user, not rethrown, which is the pattern the
			// calculation methods below share.
			try
			{
				// Loop though each item and Reset its parent relationships
				loans.ResetParentRelationships (this, rootParent);
			}
			catch ( Exception exception )
			{
				Logger.Error("Syndicate", exception);
				BriveroState.MessageDisplay.ErrorMessageGeneral ( exception );
			}
		
		}
		#endregion

        #region Class Methods

        public void ResetLoanSetting( )
        {
            try
            {
                // Without a root project there is no stop date, so nothing is cleared or reset.
                if (this.rootParent == null)
                    return;
   
                
                // The drawdown record is cleared first so the next finance run starts from an
                // empty list.
                projectDrawdowns.Clear();

                // rootParent must be a Project; any other type throws here and ends in the catch
                // below.
                DateTime  stopTime   = ( ( Project )rootParent ).projectStop;

                // Loans inside an Equity group and directly listed loans both get the project stop
                // time; useLoan is not checked here, so unused loans are reset too.
                foreach(LoanBase objBase in loans)
                {
                    // Cast to an equity
                    if(objBase is Equity )
                    {
                        foreach(Loan loan in ( ( Equity )objBase ).loans )
                        {
                            loan.ResetLoanSettings(stopTime);
                        }
                    }

                    if(objBase is Loan)
                    {
                        ( (Loan)objBase).ResetLoanSettings(stopTime);
                    }
                }
            }
            catch ( Exception exception )
            {
                Logger.Error("Syndicate", exception);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
            }

        }

		public void CalculationFinance(TimePeriod tp, Rate cashRate)
		{
			try
			{
					
				// A null or empty loan list leaves the period untouched.
				if ( loans == null )
					return;

				if ( loans.Count == 0 )
					return;

		
				// Pick up the amount to treat as interest.
				// This should stay constant through the analysis as this is a set amount.
				foreach ( LoanBase objBase in loans )
				{
					// Cast to an equity
					if ( objBase is Equity )
					{
						// Draw down this annual equity partners position.
						foreach ( Loan loan in ( ( Equity )objBase ).loans )
						{
							// Drawdowns run in list order, with a group's members taken in their
							// own order, so loans [A, Equity{e1, e2}, B] draw down as A, e1, e2,
							// B.
							if ( loan.useLoan )
								loan.FinanceDrawDowns( tp, projectDrawdowns, cashRate, fundFrom );  
						}
					}

					// Entries that are not Loan instances give null here and are skipped.
					Loan item = objBase as Loan;
					if ( item != null &&  item.useLoan )
						item.FinanceDrawDowns( tp, projectDrawdowns, cashRate, fundFrom );  
				}

				ArrayList reverseInnerItems = loans.InnerItems;
				// InnerItems is reversed in place so repayments run from the last entry back; for
				// [A, Equity{e1, e2}, B] that is B, e1, e2, A, since members inside a group keep
				// their order.
				reverseInnerItems.Reverse ();

				// Process backwards
				foreach ( LoanBase objBase in reverseInnerItems )
				{
					// Cast to an equity
					if ( objBase is Equity )
					{
						// Re-payment this annual equity partners position.
						foreach ( Loan loan in ( ( Equity )objBase ).loans )
						{
                            if ( loan.useLoan )
                                loan.CalculationRepayments(tp, financeInclusion);
						}
					}
				
					// Re-payment this loan
					Loan item = objBase as Loan;
					if ( item != null && item.useLoan )
						item.CalculationRepayments( tp, financeInclusion);
				}

				// Restores the original order. An exception during repayment jumps to the catch
				// before this line runs.
				reverseInnerItems.Reverse ();
			}
			catch ( Exception exception )
			{
				Logger.Error("Syndicate", exception);
				BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
			}
		}

        public void RepaymentEquityPartners(TimePeriod lastTimePeriod)
        {
            try
            {
                ArrayList reverseInnerItems = loans.InnerItems;
                // Uses the same in-place reversal as CalculationFinance: equity groups are repaid
                // from last to first, and the second Reverse puts the list back.
                reverseInnerItems.Reverse();

                // Process backwards... repay equity holders
                foreach (LoanBase item in reverseInnerItems)
                {
                    // Cast to an equity
                    if (item is Equity)
                    {
                        // Draw down this annual equity partners position.
                        foreach (Loan loan in ((Equity)item).loans)
                        {
                            if (loan.useLoan)
                            {
                                // Only members that are EquityLoan instances repay equity; other
                                // loan types in a group are passed over.
                                EquityLoan eloan = loan as EquityLoan;
                                if (eloan != null)
                                    eloan.RepayEquity(lastTimePeriod);
                            }
                        }
                    }
                }
                reverseInnerItems.Reverse();
            }
            catch (Exception exception)
            {
                Logger.Error("Syndicate", exception);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
            }
        }

        public decimal TotalEquity()
		{
			// Counts only used loans inside Equity groups; directly listed loans are not treated
			// as equity. With no groups the total is 0, and if an item throws, the amount summed
			// before it is returned.
			decimal total = 0;
			
			try
			{
					
				// Pick up the amount to treat as interest.
				// This should stay constant through the analysis as this is a set amount.
				foreach ( LoanBase objBase in loans )
				{
					// Cast to an equity
					if ( objBase is Equity )
					{
						// Draw down this annual equity partners position.
						foreach ( Loan loan in ( ( Equity )objBase ).loans )
						{
							if( loan.useLoan)
								total += loan.TotalLoanAmount;
						}
					}
				}
			}
			catch ( Exception exception )
			{
			    Logger.Error("Syndicate", exception);
			    BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
			}

			return total;
		}

        public decimal TotalMortgagePayments()
        {
            // Unlike TotalEquity, this adds both equity members and directly listed loans, each
            // only when useLoan is set.
            decimal total = 0;

            try
            {
                // Pick up the amount to treat as interest.
                // This should stay constant through the analysis as this is a set amount.
                foreach (LoanBase objBase in loans)
                {
                    // Cast to an equity
                    if (objBase is Equity)
                    {
                        // Draw down this annual equity partners position.
                        foreach (Loan loan in ((Equity)objBase).loans)
                        {
                            if (loan.useLoan)
                                total += loan.TotalMortgagePayments;
                        }
                    }

                    Loan item = objBase as Loan;
                    if (item != null && item.useLoan)
                        total += item.TotalMortgagePayments;
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Syndicate", exception);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
            }

            return total;
        }
        public decimal FindMaximumDebtExposure()
        {
            decimal max = 0;

            try
            {
                // Pick up the amount to treat as interest.
                // This should stay constant through the analysis as this is a set amount.
                foreach (LoanBase objBase in loans)
                {
                    // Looks only at directly listed Loan entries, used or not; equity members are
                    // not checked. Starting from 0 keeps the result non-negative: exposures of -5
                    // and 3 give 3, and an empty list gives 0.
                    Loan item = objBase as Loan;
                    if (item != null)
                    {
                        decimal nameMax = item.MaximumDebtExposure;

                        if (nameMax > max)
                            max = nameMax;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Syndicate", exception);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
            }

            return max;
        }
        
        /// <summary>
        /// Determines is a loan has expenses occuring after the project close date.
        /// </summary>
        /// <param name="lookFrom"></param>
        /// <returns></returns>
        public bool AreFutureExpensesPresent(DateTime lookFrom)
        {
            bool futureDrawdowns = false;
            
            try
            {
                if (this.projectDrawdowns == null)
                    return futureDrawdowns;

                foreach (object objItem in this.projectDrawdowns)
                {
                    // The comparison is inclusive, so a drawdown starting exactly at lookFrom
                    // counts; the loop stops at the first match, and every entry is cast to
                    // FinanceItem.
                    if (((FinanceItem)objItem).start >= lookFrom)
                    {
                        futureDrawdowns = true;
                        break;
                    }
                }

            }
            catch ( Exception exception )
            {
                Logger.Error("Syndicate", exception);
                BriveroState.MessageDisplay.ErrorMessageGeneral( exception );
            }

            return futureDrawdowns;
        }

        /// <summary>
        /// Adds loan finance series to the value chart object passed in.
        /// </summary>
        /// <param name="value"></param>
        public void AddLoanFinanceSeries(Chart value)
        {
            try
            {
                foreach (LoanBase objBase in this.loans)
                {
                    // Only used, directly listed loans contribute a series; equity members are not
                    // charted here.
                    if (objBase is Loan == false)
                        continue;

                    Loan loan = (Loan)objBase;

                    if (loan.useLoan == false)
                        continue;

                    // A series whose name is already on the chart is left alone, so calling this
                    // repeatedly does not add a loan twice.
                    if (value.Series.GetIndex(loan.ExtractFinanceSeriesInformation().Name) >= 0)
                        continue;

                    value.Series.Add(loan.ExtractFinanceSeriesInformation());
                }
            }
            catch ( Exception exception )
            {
                Logger.Error("Syndicate", exception);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
            }
        }

        #region Variance methods
        public string EquityInternalRateOfReturnDisplay()
        {
            // "N.A." doubles as the marker for nothing added yet; with no used equity loans it is
            // returned as is.
            string displayStr = "N.A.";

            try
            {
                foreach (LoanBase objBase in this.loans)
                {
                    if (objBase is Equity)
                    {
                        // Every member of an Equity group is cast to EquityLoan; another loan type
                        // there throws, and the text built so far is returned.
                        foreach (EquityLoan eLoan in ((Equity)objBase).loans)
                        {
                            if (eLoan.useLoan == false)
                                continue;

                            // Entries are joined with CRLF, so two loans showing 12% and 9% give
                            // two lines.
                            if (displayStr == "N.A.")
                                displayStr = eLoan.EquityIRRDisplay;
                            else
                                displayStr = displayStr + "\r\n" + eLoan.EquityIRRDisplay;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Syndicate", exception);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
            }

            return displayStr;
        }
        public double EquityInternalRateOfReturn()
        {
            // Check for feasibility project loaded.
            if (BriveroState.Instance.CurrentProject.Financier == null)
                return 0.0;

            // A plain average of the used equity loans' rates: 0.12 and 0.08 give 0.10, and with
            // none counted the result is 0.0.
            double actualTotal = 0.0;
            int actualCount = 0;
            
            try
            {
                // Reads the current project's financier from BriveroState rather than this
                // instance's loans, so every Syndicate object returns the same figure.
                foreach (LoanBase objBase in MireNix.Base.BriveroState.Instance.CurrentProject.Financier.loans)
                {
                    if (objBase is Equity)
                    {
                        foreach (EquityLoan eLoan in ((Equity)objBase).loans)
                        {
                            if (eLoan.useLoan == false)
                                continue;

                            actualTotal += eLoan.EquityInternalRateOfReturn();
                            actualCount++;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Syndicate", exception);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exception);
            }

            // Average
            if (actualCount != 0)
                return actualTotal / actualCount;

            return 0.0;
        }
        
        #endregion

        #endregion

		#region Serialization
		// Deserialization constructor
		protected Syndicate(SerializationInfo info, StreamingContext context): base(info, context)
		{
			// The runtime type name goes into the console messages so that a derived class's
			// missing fields are reported under its own name.
			string syndicateType = this.GetType().Name.ToString();

			// interestGuess
			try
			{
				// Each field is read in its own try, so a missing entry falls back to a default
				// without losing the others; the keys must match those written in GetObjectData.
				interestGuess = info.GetDecimal("SyndicateInterestGuess");
			}
			catch ( SerializationException sEx )
			{
                this.interestGuess = 0;

				// Keep this out of logging as it will be logged in main catch
				Console.WriteLine ( "Missing parameter : '" +  syndicateType + " - InterestGuess' : " + 
					sEx.Message.ToString () );
			}
			
			// loans
			try
			{
				// Missing loans give a new empty collection; the parent link and registration are
				// applied later in OnDeserialization.
				this.loans = (LoanCollection)info.GetValue ("SyndicateLoans", new LoanCollection().GetType());
			}
			catch ( SerializationException sEx )
			{
                this.loans = new LoanCollection();

				// Keep this out of logging as it will be logged in main catch
				Console.WriteLine ( "Missing parameter : '" + syndicateType + " - InterestGuess' : " + 
					sEx.Message.ToString () );
			}
			
            // fundFrom
			try
			{
                // Enum values are read back as unsigned integers and cast; a missing entry falls
                // back to NegativeCashFlow, which is also the property's DefaultValue.
                fundFrom = (FundFromEnum)info.GetUInt32("SyndicateFundFrom");
			}
			catch ( SerializationException sEx )
			{
                this.fundFrom = FundFromEnum.NegativeCashFlow;

				// Keep this out of logging as it will be logged in main catch
				Console.WriteLine ( "Missing parameter : '" + syndicateType + " - FundFrom' : " + 
					sEx.Message.ToString () );
			}

            // financeInclusion
            try
            {
                financeInclusion = (FinanceInclusionEnum)info.GetUInt32("SyndicateFinanceInclusion");
            }
            catch (SerializationException sEx)
            {
                financeInclusion = FinanceInclusionEnum.InterestPlusFees;

                // Keep this out of logging as it will be logged in main catch
                Console.WriteLine("Missing parameter : '" + syndicateType + " - FinanceInclusion' : " +
                    sEx.Message.ToString());
            }
		}

		// Serialization function.
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			// You can use any custom name for your name-value pair. But make sure you
			// read the values with the same name. For ex:- If you write EmpId as "EmployeeId"
			// then you should read the same with "EmployeeId"

			// Call base class implementation 
            base.GetObjectData(info, context);

			// Each value is added in its own try, so one failure is reported on the console and
			// the remaining values are still written.
			string syndicateType = this.GetType().Name.ToString();

			// Interest Guess
			try
			{
				info.AddValue("SyndicateInterestGuess", this.interestGuess);
			}
			catch ( ArgumentNullException sEx )
			{
				Console.WriteLine ( "Argument null exception : '" +  syndicateType + " - InterestGuess' : " + 
					sEx.Message.ToString () );
			}
			catch ( Exception ex )
			{
				Console.WriteLine ( "Exception : '" + syndicateType + " - InterestGuess' : " + 
					ex.Message.ToString () );
			}
			
			// Loans
			try
			{
				// The loans collection is stored with its runtime type; projectDrawdowns and the
				// period collections are not written and are rebuilt after loading.
				info.AddValue("SyndicateLoans", this.loans, loans.GetType());
			}
			catch ( ArgumentNullException sEx )
			{
				Console.WriteLine ( "Argument null exception : '" +  syndicateType + " - Loans' : " + 
					sEx.Message.ToString () );
			}
			catch ( Exception ex )
			{
				Console.WriteLine ( "Exception : '" + syndicateType + " - Loans' : " + 
					ex.Message.ToString () );
			}

			// Finance From
			try
			{
				info.AddValue("SyndicateFundFrom", this.fundFrom);
			}
			catch ( ArgumentNullException sEx )
			{
				Console.WriteLine ( "Argument null exception : '" + syndicateType + " - FundFrom' : " + 
					sEx.Message.ToString () );
			}
			catch ( Exception ex )
			{
				Console.WriteLine ( "Exception : '" +  syndicateType + " - FundFrom' : " + 
					ex.Message.ToString () );
			}

            // Finance Inclusion
            try
            {
                info.AddValue("SyndicateFinanceInclusion", this.financeInclusion);
            }
            catch (ArgumentNullException sEx)
            {
                Console.WriteLine("Argument null exception : '" + syndicateType + " - FinanceInclusion' : " +
                    sEx.Message.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + syndicateType + " - FinanceInclusion' : " +
                    ex.Message.ToString());
            }
		}

		#endregion

		#region Interface OnDeserialization
		public override void OnDeserialization(Object sender)
		{
			base.OnDeserialization ( sender );
			// The parent link and registration are not part of the serialized data, so they are
			// restored here once the whole object graph has been deserialized.
			loans.Parent = this;
			
			RegisterCollection(true, loans);

            // The drawdown and period collections are not deserialized, so they stay null until
            // this point and start empty after loading.
            projectDrawdowns = new FinanceItemCollection();
            projectDrawdowns.CanEventsBeRegistered = false;

            interest = new TransactionPeriodCollection();
            financeCosts = new TransactionPeriodCollection();
		}
		#endregion
	}
}
