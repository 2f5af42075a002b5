/*
 * Holds the shared state of a chart-of-accounts entry (classification, sign, treatment,
 * deletability, definition, level, number and a transaction collection) and exposes it as
 * properties for a property grid. Setting Definition or Number calls TextItemChanged so the base
 * item learns of text edits, while the other setters assign without notifying. Custom
 * serialization pairs GetObjectData, which writes each field under an "AccountBase"-prefixed key,
 * with a protected constructor that reads the same keys back. Both sides must therefore keep
 * identical key names and value types.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brivero.Financial;
using Brivero.DCF.Model;
using MireNix.Base;
using Brivero;

namespace MireNix.Ledger
{
	/// <summary>
	/// Base class for all account structures
	/// </summary>
	[Serializable]
	[Category("Chart Of Accounts")]
    [Description("Allows the posting of transactions to an account structure.")]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public abstract class AccountBase : BriveroBaseItemClass
	{
		#region Member variables
		/// <summary>
		/// Fields are protected so derived account classes can read and assign them directly;
		/// assigning a field this way does not call TextItemChanged.
		/// </summary>
		protected AccountClasificationEnum accountClasification;
		protected AccountSignEnum accountSign;
		protected AccountSignEnum accountTreatment;
		protected bool canDelete = false;
		protected string definition;
        /// <summary>
        /// The parameterless constructor creates this empty. The deserialization constructor does
        /// not chain to that constructor, so it sets this field only when the stored data has an
        /// AccountBaseReportTransactions entry.
        /// </summary>
        internal TransactionCollection transactions;
		/// <summary>
		/// Starts at -1 for an account whose level has not been assigned; the value is persisted as
		/// AccountBaseLevel.
		/// </summary>
		protected int level = -1;
		protected string number = "0";
		#endregion
        
        #region constructor

        public AccountBase()
        {

            // Gives a newly built account an empty collection, so Transactions does not return
            // null before anything is posted.
            this.transactions = new TransactionCollection();
        }
		#endregion

		#region Properties

        /// <summary>
        /// Gets or sets the type of the particular account.  This type is user defined
        /// and is used to help subtotal a required amount
        /// </summary>
        [Browsable(false)]
        public AccountClasificationEnum AccountClassification
        {
            get { return accountClasification; }
            set { accountClasification = value; }
        }

        /// <summary>
        /// Returns the the account with a positive or negative value
        /// </summary>
        [Browsable(false)]
        public AccountSignEnum AccountSignEnum
        {
            get { return accountSign; }
            set { accountSign = value; }
        }

        [Description("Some accounts may be treated differently from where they are assigned.  Select how the system will treat such accounts.")]
        [Category("Settings")]
        [Browsable(false)]
        public AccountSignEnum AccountTreatment
        {
            get {return accountTreatment;}
            set { accountTreatment = value; }
        }

        [Description("Enter account number if known")]
        [Category("Details")]
        [DefaultValue(typeof(bool), "false")]
        [Browsable(false)]
        public bool CanDelete
        {
            get { return canDelete; }
            set {canDelete = value;}
        }

		[Description("Enter a short description outlining what it will be used for.")]
		[Category("Details")]
		public virtual string Definition
		{
			get{return definition;} 
            set 
			{
				// The new value is stored before TextItemChanged runs, so any handler reacting to
				// the change reads the updated definition.
				definition = value;
				TextItemChanged();
            }
		}

        [Browsable(false)]
        public virtual int Level
        {
            get 
            {
                if (this is AccountType && level == -1)
                    return -1;
                return level;
            }
            set { level = value; }
        }

        [Description("Enter account number if known")]
        [Category("Details")]
        [DefaultValue(typeof(string), "0")]
        public string Number
        {
            get { return number; }
            set 
            { 
                number = value;
                TextItemChanged();
				
            }
        }
		#endregion


        [Browsable(true)]
        public TransactionCollection Transactions
        {
            get { return this.transactions; }
        }

		#region Methods
        /// <summary>
		/// Same as Description property
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Display lists show the inherited Description, not Definition or Number, because
			// ToString returns it.
			return Description;
		}

        public override string ClassName()
        {
            return "Account base";
        }

		#endregion

		#region constructing / De-constructing / Serialisation

        /// <summary>
        /// Walks every stored entry and matches on exact name; names it does not recognise are
        /// skipped. Fields with no entry keep their initializer values (canDelete false, level -1,
        /// number "0"). Each value is cast to the field's type, so a stored value of a different
        /// type throws InvalidCastException.
        /// </summary>
        protected AccountBase(SerializationInfo info, StreamingContext context)
            :
            base(info, context)
        {
            SerializationInfoEnumerator SIeum = info.GetEnumerator();
            while (SIeum.MoveNext())
            {
                SerializationEntry se = SIeum.Current;
                if (string.Equals(se.Name, "AccountBaseAccountClasificationEnum"))
                {
                    accountClasification = (AccountClasificationEnum)se.Value;
                }
                if (string.Equals(se.Name, "AccountBaseAccountSignEnum"))
                {
                    accountSign = (AccountSignEnum)se.Value;
                }
                if (string.Equals(se.Name, "AccountBaseAccountTreatmentEnum"))
                {
                    accountTreatment = (AccountSignEnum)se.Value;
                }
                if (string.Equals(se.Name, "AccountBaseCanDelete"))
                {
                    canDelete = (bool)se.Value;
                }
                if (string.Equals(se.Name, "AccountBaseDefinition"))
                {
                    definition = (string)se.Value;
                }
                if (string.Equals(se.Name, "AccountBaseLevel"))
                {
                    level = (int)se.Value;
                }
                if (string.Equals(se.Name, "AccountBaseNumber"))
                {
                    number = (string)se.Value;
                }

              
                if (string.Equals(se.Name, "AccountBaseReportTransactions"))
                {
                    // Two stored forms of the transactions entry are accepted: a plain ArrayList
                    // or a TransactionCollection.
                    if (se.ObjectType == typeof(ArrayList))
                    {
                        // Each ArrayList element is added, in order, to a fresh collection through
                        // Add(object).
                        ArrayList ar = (ArrayList)se.Value;
                        transactions = new TransactionCollection();
                        foreach (object o in ar)
                        {
                            transactions.Add(o);
                        }
                    }
                    else
                    {
                        transactions = (TransactionCollection)se.Value;
                    }

                }
            }
        }

		[SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base writes its own entries first, so one SerializationInfo carries both base
            // and account data.
            base.GetObjectData(info, context);
            info.AddValue("AccountBaseAccountClasificationEnum", this.accountClasification);
            info.AddValue("AccountBaseAccountSignEnum", this.accountSign);
            info.AddValue("AccountBaseAccountTreatmentEnum", this.accountTreatment);
            info.AddValue("AccountBaseCanDelete", this.canDelete);
            info.AddValue("AccountBaseDefinition", this.definition);
            info.AddValue("AccountBaseLevel", this.level);
            info.AddValue("AccountBaseNumber", this.number);
            // The collection's runtime type is recorded, so a derived collection type comes back
            // as that type. GetType needs transactions to be non-null here.
            info.AddValue("AccountBaseReportTransactions", this.transactions, transactions.GetType());
        }

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
