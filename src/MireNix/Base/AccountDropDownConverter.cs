/*
 * Supplies a property grid drop-down of postable cash accounts and turns a picked name back into
 * an account object. GetStandardValues and ConvertFrom test context.Instance against the same four
 * owner types in the same order. Each reaches that owner's ledger through a cast of its parent or
 * root parent and reads its CashAccounts. The list and the name lookup therefore come from the
 * same ledger, so a name offered in the list is resolved against the collection it came from.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;
using MireNix.Ledger;
using MireNix.Reporting;

namespace MireNix.Base
{
    class AccountDropDownConverter : TypeConverter
    {
        /// <summary>
        /// Returning true tells the grid to offer a list; the entries come from GetStandardValues.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Accepting strings lets the grid pass the text of a picked or typed entry on to
        /// ConvertFrom.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            try
            {
                if (t == typeof(string))
                    return true;
                return base.CanConvertFrom(context, t);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return false;
            }
        }

        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {

                // A transaction reaches its ledger through a parent cast to Project; a parent of
                // another type throws and lands in the catch, which shows a message and returns
                // null.
                if (context.Instance is Transaction)
                {
                    Transaction trans = context.Instance as Transaction;
                    return new StandardValuesCollection(((Project)trans.Parent).Ledger.CashAccounts.PostableAccounts());
                }

                if (context.Instance is CashAccountingRelationship)
                {
                    CashAccountingRelationship cashAccountingRelationship = context.Instance as CashAccountingRelationship;
                    // Here the parent is itself the ProjectLedger, so no Project step is needed.
                    return new StandardValuesCollection(((ProjectLedger)cashAccountingRelationship.Parent).CashAccounts.PostableAccounts());
                }
                if (context.Instance is ReportItem)
                {
                    ReportItem item = context.Instance as ReportItem;
                    // The assignment stays on the item, so the ConvertFrom branch, which reads
                    // RootParent without filling it in, finds the same project once this list has
                    // been built.
                    if (item.RootParent == null) item.RootParent = BriveroState.Instance.CurrentProject;
                    return new StandardValuesCollection(((Project)item.RootParent).ledger.CashAccounts.PostableAccounts());
                }

                if (context.Instance is MireNix.Model.SensitivityItem)
                {
                    MireNix.Model.SensitivityItem item = context.Instance as MireNix.Model.SensitivityItem;
                    // Without project data there is no ledger to list from, so the grid gets null
                    // and shows no values.
                    if (item.ProjectData == null) return null;
                    return new StandardValuesCollection(item.ProjectData.ledger.CashAccounts.PostableAccounts());
                }
                // Any other owner type gets no list.
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return null;
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture, object value)
        {
            // Non-string values are handed to the base converter at the end of the method.
            if (value is string)
            {
                try
                {


                    if (context.Instance is Transaction)
                    {
                        Transaction trans = context.Instance as Transaction;
                        // GetAccount looks the account up by the entry's text.
                        return ((Project)trans.Parent).Ledger.CashAccounts.GetAccount(value.ToString());
                    }
                    if (context.Instance is CashAccountingRelationship)
                    {
                        CashAccountingRelationship cashAccountingRelationship = context.Instance as CashAccountingRelationship;
                        return ((ProjectLedger)cashAccountingRelationship.Parent).CashAccounts.GetAccount(value.ToString());
                    }
                    if (context.Instance is ReportItem)
                    {
                        ReportItem item = context.Instance as ReportItem;
                        return ((Project)item.RootParent).ledger.CashAccounts.GetAccount(value.ToString());
                    }
                    if (context.Instance is MireNix.Model.SensitivityItem)
                    {
                        MireNix.Model.SensitivityItem item = context.Instance as MireNix.Model.SensitivityItem;
                        return item.ProjectData.ledger.CashAccounts.GetAccount(value.ToString());
                    }
                }
                catch
                {
                }
                // Reached when the owner is none of the four types, or when a cast or lookup
                // throws and the empty catch above swallows it; the caller then gets this
                // exception instead of a value.
                throw new ArgumentException(
                    "Can not convert '" + (string)value + "' to type Account");
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
