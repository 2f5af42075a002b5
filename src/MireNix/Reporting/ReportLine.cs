using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Security.Permissions;
using System.ComponentModel;

using Brivero.DCF;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Ledger;
using Brivero;

namespace MireNix.Reporting
{
    /// <summary>
    /// A ReportLine class, that holds details on a report line, contains a reference to a specific
    /// account, which is used for the reporting process within a report group
    /// </summary>
    [Serializable()]
    [Description("Contains account details to report on screen, holding a total for that item.")]
    [Category("Details")]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class ReportLine : ReportItem
    {
        #region " Declaration "

        /// <summary>
        /// reference to a specific account in the project
        /// </summary>
        protected Account account = null;

        #endregion

        #region " Constructors "

        /// <summary>
        /// constructor, to invoke a new instance of ReportLine
        /// </summary>
        public ReportLine() : base() {}

        #endregion

        #region " Public properties "

        /// <summary>
        /// get/set method for references back to teh account
        /// </summary>
        [TypeConverter(typeof(AccountDropDownConverter))]
        public Account Account
        {
            set 
            {
                this.account = value;
            }
            get
            {
                return this.account;
            }
        }

        #endregion

        #region " Base class implementation methods "

        /// <summary>
        /// overridden method to return the name of the account, or a holder name
        /// </summary>
        /// <returns>string, representing the account name</returns>
        public override string ToString()
        {
            // The text shown when no account is set doubles as a prompt for the user to choose
            // one.
            if (this.account != null)
                return account.Description;
            else
                return "No account present - please set.";
        }

        /// <summary>
        /// overridden method to get the account total for the specific period
        /// </summary>
        /// <returns>decimal, representing the account total</returns>
        public override decimal Total()
        {
            // An account takes priority over child items; the children are summed only when no
            // account is set, and an empty line totals 0.
            try
            {
                // check if account present
                if (this.account != null)
                {
                    // check treatment
                    if (this.accountTreatment == AccountTreatmentEnum.Positive)
                        return this.account.Total();
                    else
                        return -this.account.Total();
                }
                else if (this.reportItems != null && this.reportItems.Count > 0)
                {
                    // check treatment
                    if (this.accountTreatment == AccountTreatmentEnum.Positive)
                        return this.reportItems.Total();
                    else
                        return (0 - this.reportItems.Total());
                }
                else
                    return 0;
            }
            catch (Exception err)
            {
                Logger.Error("ReportLine", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
                return 0;
            }
        }

        /// <summary>
        /// overridden method to get the account total for the specific period between these dates
        /// </summary>
        /// <returns>decimal, representing the account total between the two dates</returns>
        public override decimal Total(DateTime start, DateTime end)
        {
            // Same priority and sign rule as Total(), limited to the given date range; any error
            // is shown and yields 0.
            try
            {
                // check if account present
                if (this.account != null)
                {
                    // check treatment
                    if (this.accountTreatment == AccountTreatmentEnum.Positive)
                        return this.account.Total(start, end);
                    else
                        return -this.account.Total(start, end);
                }
                else if (this.reportItems != null && this.reportItems.Count > 0)
                {
                    // check treatment
                    if (this.accountTreatment == AccountTreatmentEnum.Positive)
                        return this.reportItems.Total(start, end);
                    else
                        return (0 - this.reportItems.Total(start, end));
                }
                else
                    return 0;
            }
            catch (Exception err)
            {
                Logger.Error("ReportLine", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
                return 0;
            }
        }
        #endregion

        #region " Serialization implementation "
        /// <summary>
        /// Serialization Constructor for ReportLine.  
        /// Since we have inherited from ReportItem we also call base()
        /// </summary>
        /// <param name="info">The data that was serialized earlier</param>
        /// <param name="context">Streaming context.  Options are ignored here</param>
        protected ReportLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Lines saved without an account leave it null, since GetObjectData skips the key when
            // the account is null.
            try
            {
                // call standard constructor
                account = (Account)info.GetValue("ReportLineAccount", new Account().GetType());
            }
            catch (SerializationException err)
            {
                Console.WriteLine("Missing parameter : 'ReportLine - Account' : " + err.Message.ToString());
            }
        }

        /// <summary>
        /// Serialization Function
        /// </summary>
        /// <param name="info">The data to be serialized</param>
        /// <param name="context">Streaming context.  Options are ignored here</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // Add properties to serialization object
            try
            {
                // Skipping a null account keeps AddValue from calling GetType on null; the reading
                // constructor then reports the key as missing.
                if (this.account != null)
                    info.AddValue("ReportLineAccount", this.account, this.account.GetType());
            }
            catch (ArgumentNullException err)
            {
                Console.WriteLine("Argument null exception : 'ReportLine - Account' : " + err.Message.ToString());
            }
            catch (Exception err)
            {
                Console.WriteLine("Exception : 'ReportLine - Account' : " + err.Message.ToString());
            }
        }
        #endregion

        #region " OnDeserialization implementation "
        /// <summary>
        /// OnDeserialization Function
        /// We need to do this so that we can initialize non-serialized members
        /// </summary>
        /// <param name="sender">Who called this function - not implemented in this version of the .NET framework</param>
        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion

    }
}
