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
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

using Brivero.Financial;
using Brivero.Financial.Ledger;
using MireNix.Base;
using MireNix.Helper;
using System.ComponentModel;

namespace MireNix.Ledger
{
    /// <summary>
    /// Ledger that holds only the income and expense categories. PostableAccounts returns the
    /// sub-accounts of both, and LedgerAccural extends it with three more categories.
    /// </summary>
    [Serializable]
    [Description("List of accounts for cash purposed only.  They can be organised to faciliate any order of development work undertaken to develop this project." ),
     TypeConverter(typeof(PropertyOrderConvert)) ]    
    public class LedgerCash : LedgerBase, ICash
    {
       #region Field Member
        /// <summary>
        /// Protected so LedgerAccural can pass these straight to AddSubAccounts in its own
        /// PostableAccounts.
        /// </summary>
        protected AccountType income;
        protected AccountType expense;
        #endregion

        #region Constructor/Destructor
	        public LedgerCash()
	        {
	        } 
        #endregion

        #region Public Member Function

        /// <summary>
        /// PropertyOrder 4 places this after the three LedgerAccural categories when a derived
        /// ledger is shown.
        /// </summary>
        [ Description("Earnings from the business.  Note: Income is always a Credit."),
          PropertyOrder(4)    ]
        public AccountType Income
        {
            get { return income; }
            set
            {
                income = value;
            }
        }

        /// <summary>
        /// The setter stores the category as given. Parent is set only in OnDeserialization.
        /// </summary>
        [Description("Costs incurred in earning income.  Note: Expenses are always Debits"),
          PropertyOrder(5)]        
        public AccountType Expenses
        {
            get { return expense; }
            set
            {
                expense = value;
            }
        }
        
        /// <summary>
        /// Clears and refills the shared postableAccounts list, first income then expense, and
        /// returns the same instance each call. Unlike LedgerAccural, exceptions here are not
        /// caught and reach the caller.
        /// </summary>
        public override ArrayList PostableAccounts()
        {
            postableAccounts.Clear();

            AddSubAccounts(postableAccounts, income);
            AddSubAccounts(postableAccounts, expense);

            return postableAccounts;
        }

        /* below is the serialization & deserialization function */

        protected LedgerCash(SerializationInfo info, StreamingContext context) : base(info, context)
        {
           // Set the class type as the type of value should retrieve from serialized data
            Type t = new AccountType().GetType();
            // Set the fields to retrieve value from the serialized data

            try
            {
                // A missing "LedgerCashIncome" entry throws SerializationException, which is
                // caught, so income stays null and loading continues.
                income = (AccountType)info.GetValue("LedgerCashIncome", t);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Missing parameter : 'LedgerCash - Income' : " + e.Message.ToString());
            }

            try
            {
                // Same rule for "LedgerCashExpenses": a missing entry leaves expense null.
                expense = (AccountType)info.GetValue("LedgerCashExpenses", t);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Console.WriteLine("Missing parameter : 'LedgerCash - Expense' : " + e.Message.ToString());
            }
        }        


        /// <summary>
        /// The base entries are written first, then this class's two entries under the names its
        /// constructor reads.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            try
            {
                // A null income makes income.GetType() throw NullReferenceException, and the
                // general catch logs it. The entry is left out, so after reload income is null.
                info.AddValue("LedgerCashIncome", income, income.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : 'LedgerCash - Income' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : 'LedgerCash - Income' : " + e.Message.ToString());
            }

            try
            {
                // Same for expense: a null value is skipped and comes back null.
                info.AddValue("LedgerCashExpenses", expense, expense.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : 'LedgerCash - Expense' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : 'LedgerCash - Expense' : " + e.Message.ToString());
            }
        }        

        /// <summary>
        /// Restores each non-null category's Parent link to this ledger after deserialization.
        /// LedgerAccural calls this first and then links its own categories.
        /// </summary>
        public override void OnDeserialization(Object sender)
        {
            // Call the parent OnDeserialization 
            base.OnDeserialization(sender);
            // make sure parent is this class
            if (income != null)
                income.Parent = this;
            if (expense != null)
                expense.Parent = this;
        }
        #endregion
    }
}
