using System;
using System.ComponentModel;
using System.Drawing.Design;
using Brivero.DCF;
using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Helper;
using System.Runtime.Serialization;
using System.Security.Permissions;


namespace MireNix.Model
{
    /// <summary>
    /// Pools the equity funders of a project.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class Equity : LoanBase
    {
        /// <summary>
        /// Collection of equity loan objects.
        /// </summary>
        internal EquityLoanCollection loans;

        /// <summary>
        /// Creates an instance of the Equity class.
        /// </summary>
        public Equity()
        {
            // The collection is registered so that changes to equity funders reach this object.
            // The finaliser and OnDeserialization keep that registration in step.
            loans = new EquityLoanCollection();

            // Register events
            RegisterCollection(true, loans);
        }

        /// <summary>
        /// Destructor for the Equity class.
        /// </summary>
        ~Equity()
        {
            // UnRegister events
            RegisterCollection(false, loans);
        }

        /// <summary>
        /// List of equity funders.
        /// </summary>
        [Editor(typeof(DerivedCollectionEditor), typeof(UITypeEditor))]
        public EquityLoanCollection EquityFunders
        {
            get { return loans; }
        }

        /// <summary>
        /// Retermine how this equity is repaid.
        /// </summary>
        [Browsable(false)]
        public FundFromEnum FundFrom
        {
            get
            {
                // Only a syndicate parent decides the repayment source; otherwise equity is repaid
                // from negative cash flow.
                if (parent is Syndicate)
                {
                    Syndicate s = (Syndicate)parent;
                    return s.fundFrom;
                }
				return FundFromEnum.NegativeCashFlow;
            }
        }

        #region Public Methods

        /// <summary>
        /// ToString function for object Equity.
        /// </summary>
        /// <returns>Overloaded string to represent Equity</returns>
        public override string ToString()
        {
            return description.ToString();
        }

        /// <summary>
        /// Friendly string ClassName of the collection element
        /// </summary>
        /// <returns></returns>
        public override string ClassName()
        {
            return "Equity";
        }

        /// <summary>
        /// Once a relationship has been established, this message is called to give the loan repayment object an
        /// opportunity to resolve any other relationships it's dependant on.
        /// </summary>
        /// <param name="rootParent"></param>
        public override void AfterParentRelationShip(object rootParent)
        {
            // Apply changes
            loans.ResetParentRelationships(this, rootParent);
        }

        #endregion Public Methods

        #region Serialisation

        /// <summary>
        /// Constructor used when deserialising object
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected Equity(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            String paramName = this.GetType().Name.ToString();

            // If the key is missing, an empty funder list is used so that the object stays usable.
            try { loans = ((EquityLoanCollection)info.GetValue("EquityLoans", new EquityLoanCollection().GetType())); }
            catch (SerializationException ex) { loans = new EquityLoanCollection(); System.Console.WriteLine("Missing parameter : '" + paramName + " - Loans' : " + ex.Message.ToString()); }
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
            try { info.AddValue("EquityLoans", loans, loans.GetType()); }
            catch (ArgumentNullException ex) { System.Console.WriteLine("Argument null exception : '" + paramName + " - Loans' : " + ex.Message.ToString()); }
            catch (Exception ex) { System.Console.WriteLine("Exception : '" + paramName + " - Loans' : " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Serialise constructor
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(Object sender)
        {
            // Initialize base class
            base.OnDeserialization(sender);

            // Register events
            RegisterCollection(true, loans);
        }

        #endregion Serialisation
    }
}
