/*
 * Holds six lending bounds as a serialisable model object: the minimum and maximum client margin,
 * loan amount and loan term. Every property setter stores its value and then calls the inherited
 * Calculate, so changing any one bound triggers a recalculation. Each bound is written and read
 * under its own key, inside its own try. One missing or failing entry is therefore logged to the
 * console without stopping the others. Margins are held as doubles, amounts as decimals and terms
 * as longs.
 */
using System;
using System.ComponentModel;
using MireNix.Base;
using MireNix.Helper;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing.Design;

namespace MireNix.Model
{
    #region Loan parameters class

    /// <summary>
    /// Class LoanParameters
    /// The LoanParameters class hold all the loan constraints that will be used through out 
    /// the framework.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class LoanParameters : BriveroBaseClass
    {
        #region LoanParameters members

        /// <summary>
        /// Minimum client margin allowed.
        /// </summary>
        protected double minMargin;
        /// <summary>
        /// Maximum client margin allowed.
        /// </summary>
        protected double maxMargin;
        /// <summary>
        /// Minimum loan amount allowed.
        /// </summary>
        protected decimal minLoanAmount;
        /// <summary>
        /// Maximum loan amount allowed.
        /// </summary>
        protected decimal maxLoanAmount;
        /// <summary>
        /// Minimum loan term allowed.
        /// </summary>
        protected long minLoanTerm;
        /// <summary>
        /// Maximum loan term allowed.
        /// </summary>
        protected long maxLoanTerm;

        #endregion LoanParameters members

        #region Constructors

        /// <summary>
        /// Creates an instance of the LoanParamaters class.
        /// </summary>
        public LoanParameters()
        {
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Minimum client margin allowed.
        /// </summary>
        public double MarginMinimum
        {
            // The getter returns the stored field unchanged; nothing is derived on read.
            get { return minMargin; }
            // No range check is made, so a minimum above MarginMaxium is accepted as given, as are
            // negative values.
            set
            {
                // The field is assigned before Calculate runs, so anything Calculate reads from
                // this object already sees the new margin.
                minMargin = value;
                Calculate();
            }
        }

        /// <summary>
        /// Maximum client margin allowed.
        /// </summary>
        public double MarginMaxium
        {
            // The getter returns the stored maximum margin unchanged.
            get { return maxMargin; }
            set
            {
                // The maximum is stored without comparing it to MarginMinimum; keeping the pair
                // ordered is up to the caller.
                maxMargin = value;
                Calculate();
            }
        }

        /// <summary>
        /// Minimum loan amount allowed.
        /// </summary>
        public decimal LoanAmountMinimum
        {
            // Amounts are decimals, so a bound such as 250000.50 keeps its cents exactly.
            get { return minLoanAmount; }
            set
            {
                // As with the margins, the value is stored first and then Calculate is called.
                minLoanAmount = value;
                Calculate();
            }
        }

        /// <summary>
        /// Maximum loan amount allowed.
        /// </summary>
        public decimal LoanAmountMaximum
        {
            get { return maxLoanAmount; }
            set
            {
                // No check against LoanAmountMinimum is made here.
                maxLoanAmount = value;
                Calculate();
            }
        }

        /// <summary>
        /// Minimum loan term allowed.
        /// </summary>
        public long LoanTermMinimum
        {
            // Terms are whole numbers; the unit is not fixed by this class.
            get { return minLoanTerm; }
            set
            {
                minLoanTerm = value;
                Calculate();
            }
        }

        /// <summary>
        /// Maximum loan term allowed.
        /// </summary>
        public long LoanTermMaximum
        {
            get { return maxLoanTerm; }
            set
            {
                // The new maximum term is stored before the recalculation, like every other setter
                // here.
                maxLoanTerm = value;
                Calculate();
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Friendly string ClassName of the collection element
        /// </summary>
        /// <returns></returns>
        public override string ClassName()
        {
            // The fixed label returned for this element type, in the manner of the other model
            // classes.
            return "Loan parameters";
        }

        #endregion Public Methods

        #region Serialisation

        /// <summary>
        /// Constructor used when deserialising object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected LoanParameters(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // GetType returns the runtime type, so a derived class reports its own name in the
            // console messages.
            String paramName = this.GetType().Name.ToString();

            // A missing key raises SerializationException, which is caught and logged; the field
            // then keeps its default of zero and the next key is still read. For example, a stream
            // holding only the two margin keys yields loan amounts and terms of 0.
            try { minMargin = info.GetDouble("LoanParametersMinMargin"); }
            catch (SerializationException ex) { System.Console.WriteLine("Missing parameter : '" + paramName + " - MinMargin' : " + ex.Message.ToString()); }

            try { maxMargin = info.GetDouble("LoanParametersMaxMargin"); }
            catch (SerializationException ex) { System.Console.WriteLine("Missing parameter : '" + paramName + " - MaxMargin' : " + ex.Message.ToString()); }

            // The amount bounds are read back as decimals, matching the decimal values written in
            // GetObjectData.
            try { minLoanAmount = info.GetDecimal("LoanParametersMinLoanAmount"); }
            catch (SerializationException ex) { System.Console.WriteLine("Missing parameter : '" + paramName + " - MinLoanAmount' : " + ex.Message.ToString()); }

            try { maxLoanAmount = info.GetDecimal("LoanParametersMaxLoanAmount"); }
            catch (SerializationException ex) { System.Console.WriteLine("Missing parameter : '" + paramName + " - MaxLoanAmount' : " + ex.Message.ToString()); }

            // The term keys are read as 32-bit integers and widened into the long fields.
            try { minLoanTerm = info.GetInt32("LoanParametersMinLoanTerm"); }
            catch (SerializationException ex) { System.Console.WriteLine("Missing parameter : '" + paramName + " - MinLoanTerm' : " + ex.Message.ToString()); }

            // This is the last key read. Any later keys written by a derived class are handled in
            // that class's own constructor.
            try { maxLoanTerm = info.GetInt32("LoanParametersMaxLoanTerm"); }
            catch (SerializationException ex) { System.Console.WriteLine("Missing parameter : '" + paramName + " - MaxLoanTerm' : " + ex.Message.ToString()); }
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

            // The base values have already been added to this same SerializationInfo, so the six
            // keys below sit alongside them in one store.
            String paramName = this.GetType().Name.ToString();

            // Serialize current object
            try { info.AddValue("LoanParametersMinMargin", minMargin); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - LoanType' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - LoanType' : " + ex.Message.ToString()); }

            // Key names here must match those read in the deserialising constructor exactly; a
            // renamed key is read back as missing and becomes zero.
            try { info.AddValue("LoanParametersMaxMargin", maxMargin); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - MaxMargin' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - MaxMargin' : " + ex.Message.ToString()); }

            // The decimal bounds are stored as decimals, so no precision is lost on the round
            // trip.
            try { info.AddValue("LoanParametersMinLoanAmount", minLoanAmount); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - MinLoanAmount' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - MinLoanAmount' : " + ex.Message.ToString()); }

            try { info.AddValue("LoanParametersMaxLoanAmount", maxLoanAmount); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - MaxLoanAmount' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - MaxLoanAmount' : " + ex.Message.ToString()); }

            // The long term values are stored as 64-bit entries.
            try { info.AddValue("LoanParametersMinLoanTerm", minLoanTerm); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - MinLoanTerm' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - MinLoanTerm' : " + ex.Message.ToString()); }

            // Each write sits in its own try, so a failure on one key is logged and the remaining
            // keys are still added.
            try { info.AddValue("LoanParametersMaxLoanTerm", maxLoanTerm); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - MaxLoanTerm' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - MaxLoanTerm' : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Serialise constructor
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(Object sender)
        {
            // Initialize base class
            base.OnDeserialization(sender);
        }
        #endregion Serialisation
    }

    #endregion Loan parameters class
}
