/*
 * Gathers helpers for the property grids. SettingData reads feaso_location.csv from the startup
 * folder on each call and returns either column 2 of every row, or columns 0 and 1 of the rows
 * whose column 2 equals a country. BriveroBasePropertyDescriptor presents one element of a
 * BriveroBaseCollection by index. It builds the display name from ClassName plus a zero-padded
 * index, and the description from the element's runtime type. Two editors change how a Loan's
 * properties can be edited, based on its AutomateRepayment setting and facility type.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Collections.Specialized;

using C1.Win.C1FlexGrid;

using MireNix.Ledger;
using MireNix.Model;
using Brivero;

namespace MireNix.Base
{
	public class SettingData
	{

        public static List<string> GetCountries()
        {
            // The CSV file is looked up in the application's startup folder and read with the
            // system default encoding.
            StringBuilder fileName = new StringBuilder(System.Windows.Forms.Application.StartupPath);
            fileName.Append("\\feaso_location.csv");
            List<string> list = new List<string>();
            string data;
            // The using block disposes the reader, which closes the file even when reading throws.
            using (CsvReader reader = new CsvReader(fileName.ToString(), Encoding.Default))
            {
                while (reader.ReadNextRecord())
                {
                    // Column 2 of every record is added, so a value appears once per row and
                    // repeats are kept.
                    data = reader.Fields[2];
                    list.Add(data);
                }
            }
            return list;
        }

        /// <summary>
        /// Reads every row and collects column 0 from the rows whose column 2 equals the
        /// country.
        /// </summary>
        public static List<string> GetStatesByCountry(string strCountry)
        {
            StringBuilder fileName = new StringBuilder(System.Windows.Forms.Application.StartupPath);
            fileName.Append("\\feaso_location.csv");
            List<string> list = new List<string>();
            string data;
            using (CsvReader reader = new CsvReader(fileName.ToString(), Encoding.Default))
            {
                while (reader.ReadNextRecord())
                {
                    data = reader.Fields[2];
                    // Rows of any other country are skipped. A null country throws here.
                    if (!strCountry.Equals(data))
                        continue;
                    // Column 0 of each matching row is collected in file order, and a value found
                    // on two matching rows is listed twice.
                    data = reader.Fields[0];
                    list.Add(data);
                }
            }
            return list;
        }

        public static NameValueCollection GetStatesAndAbbrByCountry(string strCountry)
        {
            StringBuilder fileName = new StringBuilder(System.Windows.Forms.Application.StartupPath);
            fileName.Append("\\feaso_location.csv");
            NameValueCollection list = new NameValueCollection();
            string data;
            using (CsvReader reader = new CsvReader(fileName.ToString(), Encoding.Default))
            {
                while (reader.ReadNextRecord())
                {
                    data = reader.Fields[2];
                    // Rows of any other country are skipped, exactly as in
                    // GetStatesByCountry.
                    if (!strCountry.Equals(data))
                        continue;
                    // Column 0 is the key and column 1 the value. A repeated key keeps a single
                    // entry, and Get on it returns both values joined by a comma.
                    list.Add(reader.Fields[0], reader.Fields[1]);
                }
            }
            return list;


        }
    }


    #region BriveroBaseClass
    /// <summary>
    /// Presents one element of a BriveroBaseCollection as a grid row named "#index"; the value is
    /// read straight from the collection and never written back.
    /// </summary>
    [Serializable]
    public class BriveroBasePropertyDescriptor : PropertyDescriptor
    {

        /// <summary>
        /// The collection is read on every call, so the count and element checked are those current
        /// at that moment.
        /// </summary>
        protected BriveroBaseCollection collection = null;
        /// <summary>
        /// Position of the element shown, which stays -1 only until the constructor sets it.
        /// </summary>
        protected int index = -1;

        /// <summary>
        /// The base name is '#' plus the index, so index 3 gives '#3', which matches what Name
        /// returns.
        /// </summary>
        public BriveroBasePropertyDescriptor(
            BriveroBaseCollection briveroBaseCol,
            int idx) :
            base("#" + idx.ToString(), null)
        {
            this.collection = briveroBaseCol;
            this.index = idx;
        }

        public override AttributeCollection Attributes
        {
            get
            {
                // Returns an empty set, so the row carries no attributes of its own.
                return new AttributeCollection(null);
            }
        }

        /// <summary>
        /// Reports that a reset is possible, though ResetValue does nothing.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get { return this.collection.GetType(); }
        }

        public override string DisplayName
        {
            get
            {
                return GetDisplayName;
            }
        }

        public override string Description
        {
            get
            {
                return GetDescription;
            }
        }

        public override object GetValue(object component)
        {
            // Both checks guard the indexer: an empty collection, or an index at or past Count,
            // gives null instead of an exception.
            if (collection.Count > 0)
                if (index < collection.Count)
                    return collection[index];
            return null;
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override string Name
        {
            get { return "#" + this.index.ToString(); }
        }

        public override Type PropertyType
        {
            // The type is taken from the element itself, so a subclass element reports its own
            // type.
            get { return collection[index].GetType(); }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public override void SetValue(object component, object value)
        {
        }

        protected virtual string GetDescription
        {
            // Map names to descriptions	
            get
            {
                // Builds a sentence from the element, chosen by its runtime type. The first
                // matching test wins, so AccountBase is checked before the model types. An empty
                // collection or an out-of-range index gives an empty string.
                if (collection.Count > 0)
                    if (index < collection.Count)
                    {
                        object item = collection[index];

                        if (item is AccountBase)
                        {
                            AccountBase account = (AccountBase)item;

                            StringBuilder sb = new StringBuilder();

                            // When Definition is set it supplies the text. Otherwise the text is
                            // the description followed by the number in brackets, so Rent with
                            // number 4100 gives 'Rent (4100)'.
                            if (account.Definition != null)
                                sb.Append(account.Definition.ToString());
                            else
                            {
                                sb.Append(account.Description);
                                sb.Append(" (");
                                sb.Append(account.Number);
                                sb.Append(")");
                            }

                            return sb.ToString();
                        }
                        else if (item is MireNix.Model.Fee)
                        {
                            MireNix.Model.Fee fee =
                                (MireNix.Model.Fee)collection[index];

                            StringBuilder sb = new StringBuilder();
                            sb.Append(fee.Description.ToString());

                            // A one-off fee reads 'is effective on' a single date, and any other
                            // frequency reads 'is effective from' that date.
                            if (fee.Period.FrequencyPeriod == Brivero.DCF.FrequencyPeriodTypeEnum.OneOff)
                                sb.Append(", is effective on the '");
                            else
                                sb.Append(", is effective from the '");

                            sb.Append(fee.Effective.ToShortDateString());
                            sb.Append("', for the amount of ");
                            sb.Append(fee.FeeAmount.TotalDisplay());

                            return sb.ToString();
                        }
                        else if (item is MireNix.Model.Goal)
                        {
                            MireNix.Model.Goal goal =
                            (MireNix.Model.Goal)collection[index];

                            StringBuilder sb = new StringBuilder();
                            sb.Append(goal.Description);

                            return sb.ToString();
                        }

                        else if (item is MireNix.Model.Rate)
                        {
                            MireNix.Model.Rate rate =
                                (MireNix.Model.Rate)collection[index];
                            StringBuilder sb = new StringBuilder();
                            // This text begins with a space, as do the rate profile and syndicate
                            // texts below.
                            sb.Append(" Defines current items for ");
                            sb.Append(rate.Description.ToString());

                            return sb.ToString();
                        }
                        else if (item is MireNix.Model.RateProfile)
                        {
                            MireNix.Model.RateProfile rateProfile =
                                (MireNix.Model.RateProfile)collection[index];
                            StringBuilder sb = new StringBuilder();
                            sb.Append(" The rate of ");
                            // The 'P' format multiplies the value by 100 and adds the culture's
                            // percent sign, so 0.05 shows as 5.00 with that sign.
                            sb.Append(rateProfile.Percentage.ToString("P"));
                            sb.Append(" is effective from the ");
                            sb.Append(rateProfile.EffectiveDate.ToShortDateString());
                            sb.Append(" and beyond until the next effective date.");

                            return sb.ToString();
                        }
                        else if (item is MireNix.Model.Syndicate)
                        {
                            MireNix.Model.Syndicate syndicate =
                                (MireNix.Model.Syndicate)collection[index];

                            StringBuilder sb = new StringBuilder();
                            sb.Append(" A syndicate outlines possible finance syndicates capable of financing this project. ");
                            sb.Append(syndicate.Description);

                            return sb.ToString();

                        }
                        else if (item is TaxPeriod)
                        {
                            TaxPeriod taxPeriod = (TaxPeriod)item;

                            StringBuilder sb = new StringBuilder();
                            sb.Append(taxPeriod.Description + " starts in period " + taxPeriod.Start.ToShortDateString() + " and ends in period " + taxPeriod.Stop.ToShortDateString() + ".");
                            sb.Append(" Lodgement is due on the " + taxPeriod.LodgementDate.ToShortDateString() + " and if a payment is due this must be paid by the " + taxPeriod.PaymentDate.ToShortDateString() + ".");
                            // The 'N' format gives grouped digits with two decimals by default, so
                            // in a culture such as en-US 30 days shows as '30.00'.
                            sb.Append(" Expected refund is due after " + taxPeriod.RefundPayment.ToString("N") + " days from the lodgement date");
                            sb.Append(" and is expected no later than the " + taxPeriod.RefundPaymentDate.ToShortDateString() + ".");


                            return sb.ToString();


                        }
                        else if (item is MireNix.Model.Transaction)
                        {
                            Transaction transaction =
                                (Transaction)collection[index];

                            StringBuilder sb = new StringBuilder();
                            sb.Append("Total of ");
                            sb.Append(transaction.Cost.TotalDisplay());
                            sb.Append(" for transaction ");

                            // Only the text before the first '~' is shown, so 'Fitout~2' gives
                            // 'Total of <cost> for transaction Fitout'.
                            if (transaction.Description.Contains("~"))
                                sb.Append(transaction.Description.Substring(0, transaction.Description.IndexOf('~')));
                            else
                                sb.Append(transaction.Description);

                            return sb.ToString();
                        }

                        // Any other element type falls back to the collection's ToString followed
                        // by ': GetDescription'.
                        return collection.ToString() + ": GetDescription";

                    }
                return "";
            }
        }

        protected virtual string GetDisplayName
        {
            get
            {

                if (collection.Count > 0)
                    if (index < collection.Count)
                    {
                        // The cast throws if the element does not derive from BriveroBaseClass.
                        BriveroBaseClass briveroBaseItem =
                            (BriveroBaseClass)collection[index];

                        // Account rows pad the index to two digits and other rows to four: account
                        // 5 shows '[05]', and other rows show 5 as '[0005]', 42 as '[0042]' and
                        // 123 as '[0123]'. Indices wider than the padding are printed in full, so
                        // account 100 gives '[100]'.
                        if ((object)briveroBaseItem is AccountBase)
                        {
                            if (index > 9)
                                return briveroBaseItem.ClassName() + " [" + index.ToString() + "]";
                            else
                                return briveroBaseItem.ClassName() + " [0" + index.ToString() + "]";
                        }
                        else
                        {
                            if (index > 999)
                                return briveroBaseItem.ClassName() + " [" + index.ToString() + "]";
                            else if (index > 99)
                                return briveroBaseItem.ClassName() + " [0" + index.ToString() + "]";
                            else if (index > 9)
                                return briveroBaseItem.ClassName() + " [00" + index.ToString() + "]";
                            else
                                return briveroBaseItem.ClassName() + " [000" + index.ToString() + "]";
                        }


                    }
                return "";
            }
        }
    }
    #endregion

    #region Editors
    /// <summary>
    /// Collection editor that removes its edit button for some loans.
    /// </summary>
    public class BriveroRepaymentsEditor : System.ComponentModel.Design.CollectionEditor
    {

        public BriveroRepaymentsEditor(Type type)
            : base(type)
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            Loan loan = context.Instance as Loan;
            if (loan != null)
            {
                // Automated repayments on a fully-drawn-in-advance loan get no edit button (None).
                // Every other loan, and any instance that is not a Loan, gets the modal collection
                // dialog.
                if (loan.AutomateRepayment && loan.FacilityIs == Brivero.DCF.LoanTypeEnum.FullyDrawnInAdvance)
                    return UITypeEditorEditStyle.None;
                else return UITypeEditorEditStyle.Modal;
            }
            else
                return UITypeEditorEditStyle.Modal;
        }
    }

    public class BriveroAutoRepaymentEditor : System.Drawing.Design.UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a context or a property descriptor nothing is changed, and only the base
            // style is returned.
            if (context != null && context.PropertyDescriptor != null)
            {
                Loan loan = context.Instance as Loan;
                if (loan != null)
                {
                    // Any facility type other than fully drawn in advance counts as a build loan
                    // here and makes the property read-only.
                    bool isBuildLoan = loan.FacilityIs != Brivero.DCF.LoanTypeEnum.FullyDrawnInAdvance;
                    foreach (Attribute a in context.PropertyDescriptor.Attributes)
                    {
                        if (a is ReadOnlyAttribute)
                        {
                            // ReadOnlyAttribute has no public setter, so its private isReadOnly
                            // field is written by reflection on the attribute instance the
                            // descriptor returns. Only the first ReadOnlyAttribute is changed, and
                            // if the field is not found nothing changes.
                            System.Reflection.FieldInfo isReadOnly =
                                typeof(ReadOnlyAttribute).GetField("isReadOnly",
                                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                            if (isReadOnly != null)
                                isReadOnly.SetValue(a, isBuildLoan);
                            break;
                        }
                    }
                }
            }
            // The edit style itself is left to the base editor, so the only change made here is to
            // the read-only flag.
            return base.GetEditStyle(context);
        }
    }
    #endregion
}
