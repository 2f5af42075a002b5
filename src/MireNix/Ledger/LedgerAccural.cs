/// ------------------------------------------------------------------------------------
/// Purpose     : Is a list of ledger account titles set out in an organised manner.
///               It may be as simple as being in alphabetic order but the most
///               common form is one where the accounts are in a functional order.
///               The accounts are numbered to facilitate access.
/// ------------------------------------------------------------------------------------
/// 
using System;
using System.Data;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;

using Brivero.Financial;
using Brivero.Financial.Ledger;
using MireNix.Base;
using MireNix.Helper;
using System.Windows.Forms;
using System.ComponentModel;

namespace MireNix.Ledger
{
    /// <summary>
    /// Adds asset, liability and owner's equity categories to the income and expense categories
    /// inherited from LedgerCash. PropertyOrder values 1 to 3 here and 4 and 5 in LedgerCash form
    /// one ordering across both classes for PropertyOrderConvert.
    /// </summary>
    [Serializable]
    [Description("Is a list of ledger account titles set out in an organised manner.  " +
                  "It may be as simple as being in alphabetic order but the most " +
                  "common form is one where the accounts are in a functional order.  " +
                  "The accounts are numbered to facilitate access."),
     TypeConverter(typeof(PropertyOrderConvert))]    
    public class LedgerAccural : LedgerCash,  IAccural
    {                
        #region Field Member               
        /// <summary>
        /// These may be null when unset or when their entry was missing from serialized data. The
        /// serialization and parent-link code checks or catches for that.
        /// </summary>
        private AccountType asset;
        private AccountType liabilities;
        private AccountType ownersEquity;
        #endregion

        #region Constructor/Destructor
	        public LedgerAccural()
	        {
	        } 
        #endregion

        #region Public Member Function
        /// <summary>
        /// The setter stores the category as given. Parent is reassigned only in OnDeserialization,
        /// not here.
        /// </summary>
        [ PropertyOrder(1)  ]
        public AccountType Assets
        {
            get { return asset; }
            set
            {
                asset = value;
            }
        }

        /// <summary>
        /// Shown as "Liabilities" in property views, but stored under the key
        /// "LedgerAccuralLiability".
        /// </summary>
        [PropertyOrder(2),
         DisplayName("Liabilities")]          
        public AccountType Liability
        {
            get { return liabilities; }
            set
            {
                liabilities = value;
            }
        }
        
        [PropertyOrder(3),
        DisplayName("Owner's Equity")]          
        public AccountType OwnersEquity
        {
            get { return ownersEquity; }
            set
            {
                ownersEquity = value;
            }
        }
        
        /// <summary>
        /// Rebuilds the inherited postableAccounts list in place and returns that same instance, so
        /// a list returned earlier also changes. Sub-accounts are appended in the order income,
        /// expense, asset, liabilities, owner's equity.
        /// </summary>
        public override ArrayList PostableAccounts()
        {
            postableAccounts.Clear();

           // A failure is logged and shown but not rethrown. The list is returned as far as it was
           // filled: if adding the asset sub-accounts throws, only the income and expense entries
           // remain.
           try{
              AddSubAccounts(postableAccounts, income);
              AddSubAccounts(postableAccounts, expense);
              AddSubAccounts(postableAccounts, asset);
              AddSubAccounts(postableAccounts, liabilities);
              AddSubAccounts(postableAccounts, ownersEquity);
           }
           catch (Exception ex)
           {
               Logger.Error("LedgerAccural", ex);
               BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
           }

            return postableAccounts;
        }




        /* below is the serialization & deserialization function */

        protected LedgerAccural(SerializationInfo info, StreamingContext context) : base(info, context)
        {
           // Set the class type as the type of value should retrieve from serialized data
            Type t = new AccountType().GetType();
            // Set the fields to retrieve value from the serialized data

            try
            {
                // GetValue throws SerializationException for a missing name. Catching it per entry
                // leaves just that field null and lets the others load.
                asset = (AccountType)info.GetValue("LedgerAccuralAssets", t);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Missing parameter : 'LedgerAccural - Asset' : " + e.Message.ToString());
            }

            try
            {
                // The key names carry a "LedgerAccural" prefix so they do not clash with the
                // "LedgerCash" entries the base constructor reads from the same SerializationInfo.
                liabilities = (AccountType)info.GetValue("LedgerAccuralLiability", t);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Missing parameter : 'LedgerAccural - Liabilities' : " + e.Message.ToString());
            }

            try
            {
                ownersEquity = (AccountType)info.GetValue("LedgerAccuralOwnersEquity", t);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Missing parameter : 'LedgerAccural - Owners Equity' : " + e.Message.ToString());
            }
        }        


        /// <summary>
        /// The base entries are written first, then the three categories under the names the
        /// deserialization constructor reads.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)  
		{
            base.GetObjectData(info, context);

            try
            {
                // If asset is null, asset.GetType() throws NullReferenceException and the general
                // catch logs it. The entry is left out, so on reload the catch in the constructor
                // leaves asset null.
                info.AddValue("LedgerAccuralAssets", asset, asset.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : 'LedgerAccural - Assets' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : 'LedgerAccural - Assets' : " + e.Message.ToString());
            }

            try
            {
                // Same rule as assets: a null liabilities field is skipped here and comes back
                // null.
                info.AddValue("LedgerAccuralLiability", liabilities, liabilities.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : 'LedgerAccural - Liability' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : 'LedgerAccural - Liability' : " + e.Message.ToString());
            }

            try
            {
                // A null owner's equity is skipped in the same way, and the other entries are
                // still written.
                info.AddValue("LedgerAccuralOwnersEquity", ownersEquity, ownersEquity.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : 'LedgerAccural - OwnersEquity' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : 'LedgerAccural - OwnersEquity' : " + e.Message.ToString());
            }
        }        

        /// <summary>
        /// Runs after the whole object graph is deserialized. Base categories are re-linked first,
        /// then each non-null accrual category has Parent pointed back at this ledger.
        /// </summary>
        public override void OnDeserialization(Object sender)
        {
            // Call the parent OnDeserialization 
            base.OnDeserialization(sender);
            // make sure parent is this class
            if (asset != null)
                asset.Parent = this;
            // Null categories are skipped, so a missing entry never causes a null dereference
            // here.
            if (liabilities != null)
                liabilities.Parent = this;
            if (ownersEquity != null)
                ownersEquity.Parent = this;
        }
        #endregion
    }
}
