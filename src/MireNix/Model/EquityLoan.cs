using System;
using System.ComponentModel;
using MireNix.Base;
using MireNix.Helper;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using Brivero.DCF;
using Brivero.DCF.Model;

namespace MireNix.Model
{
    /// <summary>
    /// Holds a single equity loan entry.
    /// </summary>
    [Serializable]
    [Description("Equity is money injected by the owner not a financial institution that contributes towards the financing to a project.")]
    [Category("Details")]
    [TypeConverter(typeof(BriveroDCFConverter))]
	public class EquityLoan : Loan
	{
        #region Loan members

        /// <summary>
        /// What is an acceptable profit for the equity holder.
        /// </summary>
        internal double profitShare;

        /// <summary>
        /// Numerical analysis Bisection algorithm.
        /// </summary>
        internal GuessBisect guessBisect;

        #endregion Loan members

        #region Constructors

        /// <summary>
        /// Create an instance of the Loan class.
        /// </summary>
        public EquityLoan()
        {
            // A profit share of 1 means the whole net profit after finance goes to this funder.
            // Deserialisation falls back to the same value.
            profitShare = 1;
            // The bisection helper is not serialised, so OnDeserialization builds it again.
            guessBisect = new GuessBisect();
        }
        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// What is an acceptable profit for the equity holder.
        /// </summary>
        [Description("Does this facility need to be closed early and another financing option takes over.")]
        [Category("Details")]
        [DefaultValue(typeof(double), "1")]
        public double ProfitShare
        {
            get { return profitShare; }
            set
            {
                // Every model setter stores the value and then calls Calculate, so dependent
                // figures are recomputed straight away.
                profitShare = value;
                Calculate();
            }
        }

        #endregion Public Properties         

        #region Public Methods

        /// <summary>
        /// ToString function for object Loan.
        /// </summary>
        /// <returns>Overloaded string to represent Loan</returns>
        public override string ToString()
        {
            return description.ToString();
        }

        /// <summary>
        /// Friendly string ClassName of the class.
        /// </summary>
        /// <returns></returns>
        public override string ClassName()
        {
            // May be overriden in inherited classes, used for feedback in report
            return "Equity";
        }

        /// <summary>
        /// Calculate the equity holder's share of the net profit after finance.
        /// </summary>
        public decimal CalculateProfitShare(decimal netProfitAfterFinance)
        {
            // Calculate finance change of 'funder'             
            return netProfitAfterFinance * (decimal)profitShare;
        }

        /// <summary>
        /// Only the last drawdown period receives the equity repayment, set to this funder's share
        /// of the cumulative result after finance.
        /// </summary>
        public void RepayEquity(TimePeriod lastTimePeriod)
        {
            try
            {
                // With no drawdowns there is no period to repay into, so nothing is set.
                if (drawdowns.Count > 0)
                {
                    LoanPeriod lp = drawdowns[drawdowns.Count - 1];

                    // If repayment date outside of life of project, report and set to first date
                    if (lastTimePeriod.startPeriod.CompareTo(lp.start) > 0)
                    {
                        // The warning is shown but execution goes on, so the repayment is still
                        // written to the last period.
                        MessageBox.Show("Transaction entry Start and Stop dates are outside the Project Start and Stop dates", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    lp.repaymentAmount = CalculateProfitShare(lastTimePeriod.CululativeAfterFinance());
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user rather than thrown, so callers keep
                // running with whatever was set before the failure.
                Logger.Error("Loan", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        #endregion Public Methods             

        #region Review

        /// <summary>
        /// Calculate IRR for a given period by equity
        /// </summary>
        /// <returns></returns>
        public double EquityInternalRateOfReturn()
        {
            // NetPresentValueByRate is the function handed to the bisection search; its result is
            // the equity internal rate of return.
            return guessBisect.Bisect(new BisecMethodDelegate(this.NetPresentValueByRate), 0, 1.0E-4, 0.1);
        }

        /// <summary>
        /// Net present value of the repayments against the facility amount, at the rate given. It
        /// returns 0 if an error is caught.
        /// </summary>
        public double NetPresentValueByRate(double rateAsPercentage)
        {
            double retval = 0;
            double GrossValue = 0;
            double n = 0;
            double rate = 0;
            try
            {
                // The project converts the rate first; the discount factor is 1 plus that
                // converted rate.
                rate = 1 + ((Project)rootParent).AnulaisedRate(rateAsPercentage);

                foreach (LoanPeriod item in drawdowns)
                {
                    // Index 0 is never discounted or counted, so a repayment in the first drawdown
                    // period is left out of the value. Empty periods add nothing.
                    if (n > 0 && item.repaymentAmount != 0)
                    {
                        retval += Convert.ToDouble(item.repaymentAmount) / Math.Pow(rate, n);
                    }
                    else
                    {
                        retval += 0;
                    }
                    n++;
                }

                // The facility amount is the initial outflow. For example, a facility of 1000 and
                // one repayment of 1100 at n=1 with rate 1.1 gives -1000 + 1000 = 0.
                GrossValue = Convert.ToDouble(-loanFacilityAmount) + retval;
            }
            catch (Exception ex)
            {
                Logger.Error("Loan", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            return GrossValue;
        }

        /// <summary>
        /// This property is used to display detailed information about the 
        /// financing for this entity - used for description.
        /// </summary>
        public string EquityIRRDisplay
        {
            get
            {
                // This getter runs the whole rate search each time it is read.
                return description + " - " + EquityInternalRateOfReturn().ToString("p");
            }
        }

        #endregion Review

        #region Serialise code

        /// <summary>
        /// Constructor used when deserialising object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EquityLoan(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            String paramName = this.GetType().Name.ToString();

            // Older files without this key load with a profit share of 1.
            try { profitShare = info.GetDouble("EquityLoanProfitShare"); }
            catch (SerializationException ex) { profitShare = 1; System.Console.WriteLine("Missing parameter : '" + paramName + " - ProfitShare' : " + ex.Message.ToString()); }

        }

        /// <summary>
        /// Override GetObjectData for serialising base class values
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Serialize base class item
            base.GetObjectData(info, context);

            String paramName = this.GetType().Name.ToString();

            // Serialize current object
            try { info.AddValue("EquityLoanProfitShare", profitShare); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - ProfitShare' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - LoanType' : " + ex.Message.ToString()); }

        }

        /// <summary>
        /// Serialise constructor
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(object sender)
        {
            // Initialize base class
            base.OnDeserialization(sender);

            // Custom initializations
            guessBisect = new GuessBisect();
        }

        #endregion Serialise code
    }
}
