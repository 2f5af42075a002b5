/*
 * Both the drop-down list and the text-to-account conversion find the chart of accounts through
 * the grid context's instance, which must be a WorkBreakDown whose root parent is a ProjectLedger.
 * Without that chain, the list comes back null and any text fails to convert.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using MireNix.Model;

namespace MireNix.Ledger
{
    /// <summary>
    /// Fills the drop-down of a work-breakdown account's link with the postable accounts of its
    /// project's chart of accounts.
    /// </summary>
    class AccountLinkDropDownConverter : TypeConverter
    {
        /// <summary>
        /// True tells the grid to offer GetStandardValues as a list; exclusivity is not overridden,
        /// so typed text is still allowed and has to pass ConvertFrom.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            // Strings are accepted because the grid hands back the text of the chosen or typed
            // entry.
            if (t == typeof(string))
                return true;
            return base.CanConvertFrom(context, t);
        }

        /// <summary>
        /// The work-breakdown account's root parent is its project ledger.
        /// </summary>
        private static LedgerAccural ChartOfAccounts(ITypeDescriptorContext context)
        {
            WorkBreakDown wbd = context.Instance as WorkBreakDown;
            // A context with no instance, or one outside a project ledger, yields no chart.
            if (wbd == null || !(wbd.RootParent is ProjectLedger)) return null;
            return ((ProjectLedger)wbd.RootParent).ChartOfAccounts;
        }

        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                LedgerAccural chartOfAccounts = ChartOfAccounts(context);
                if (chartOfAccounts == null) return null;
                return new StandardValuesCollection(chartOfAccounts.PostableAccounts());
            }
            catch (Exception ex)
            {
                // Any failure while building the list is shown in a message box and produces no
                // list rather than an exception.
                MessageBox.Show("Cannot convert: " + ex.Message);
                return null;
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                LedgerAccural chartOfAccounts = ChartOfAccounts(context);
                // The text is matched against the chart's accounts by GetAccount; an unmatched
                // text, or a missing chart, ends in ArgumentException.
                Account account = chartOfAccounts == null ? null : chartOfAccounts.GetAccount((string)value);
                if (account != null) return account;
                throw new ArgumentException(
                    "Can not convert '" + (string)value + "' to type Account");
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
