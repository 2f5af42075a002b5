using System;
using System.ComponentModel;
using Brivero.DCF;
using MireNix.Base;

namespace MireNix.Model
{
    /// <summary>
    /// Keeps track of the item to be changed, including how much.  Then automatically
    /// creates the changes to the Transactions to be sensitised.
    /// </summary>
    [Serializable()]
    [Description("Defines a single sensitivity item.")]
    [Category("General")]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class SensitivityItem : SensitivityBase
    {
        /// <summary>
        /// Relates to an item within the Ledger file, or Transaction Register.
        /// </summary>
        protected BriveroBaseItemClass item;

        /// <summary>
        /// Percentage to be changed by.
        /// </summary>
        protected double changed = 0;
        /// <summary>
        /// Never read or written by the shown members; Changed holds the percentage that is
        /// actually used.
        /// </summary>
        protected double percentageChange = 0;

        /// <summary>
        /// Dollar amount to be changed by.
        /// </summary>
        protected decimal dollarChange = 0.0m;

        /// <summary>
        /// Unit / Area amount to be changed by.
        /// </summary>
        protected double unitAreaChange = 0;

        /// <summary>
        /// Length amount to be changed by.
        /// </summary>
        protected double lengthChange = 0;

        /// <summary>
        /// Width amount to be changed by.
        /// </summary>
        protected double widthChange = 0;

        /// <summary>
        /// Height amount to be changed by.
        /// </summary>
        protected double heightChange = 0;

        public SensitivityItem()
        {

        }
        [Description("Selected which account to be sensitised.")]
        [Category("General")]
        [TypeConverter(typeof(AccountDropDownConverter))]
        public BriveroBaseItemClass Item
        {
            get { return item; }
            set { item = value; }
        }

        [Description("Enter percentage amount, to either increase or decrease value by.")]
        [Category("Change")]
        [DefaultValue(typeof(double), "0.0")]
        public double Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        [Description("Enter dollar amount, to either increase or decrease value by.")]
        [Category("Change")]
        [DefaultValue(typeof(decimal), "0.0")]
        public decimal ChangeDollar
        {
            get { return dollarChange; }
            set { dollarChange = value; }
        }

        [Description("Enter area or unit amount, to either increase or decrease value by.")]
        [Category("Change")]
        [DefaultValue(typeof(double), "0.0")]
        public double ChangeUnitOrArea
        {
            get { return unitAreaChange; }
            set { unitAreaChange = value; }
        }

        [Description("Enter length amount, to either increase or decrease value by.")]
        [Category("Change")]
        [DefaultValue(typeof(double), "0.0")]
        public double ChangeLength
        {
            get { return lengthChange; }
            set { lengthChange = value; }
        }

        [Description("Enter width amount, to either increase or decrease value by.")]
        [Category("Change")]
        [DefaultValue(typeof(double), "0.0")]
        public double ChangeWidth
        {
            get { return widthChange; }
            set { widthChange = value; }
        }

        [Description("Enter height amount, to either increase or decrease value by.")]
        [Category("Change")]
        [DefaultValue(typeof(double), "0.0")]
        public double ChangeHeight
        {
            get { return heightChange; }
            set { heightChange = value; }
        }




        /// <summary>
        /// Always returns 0 whatever the change fields hold.
        /// </summary>
        public double ChangedItem
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns a string value, which can then be presented as a display value.
        /// </summary>
        [Browsable(false)]
        public String ChangeDisplay
        {
            get
            {
                // The "p" format multiplies by 100, so a stored 0.04 displays as "±4.00%" in a
                // typical culture; the ± appears even when the change is zero or negative.
                return "±" + changed.ToString("p");
            }
        }

        /// <summary>
        /// Formats either the account description, or just the change required - based on whether that the display
        /// has been set to something other than the just the change display; i.e. if the item doesn't exist; then
        /// just display the current change required.
        /// </summary>
        [Browsable(false)]
        public String GridDisplay
        {
            get
            {
                // With no account chosen only the change is shown, so the grid still has text.
                if (item != null)
                    return item.Description + " " + this.ChangeDisplay;
                else
                    return ChangeDisplay;
            }
        }

        [Browsable(false)]
        public String AxisDisplayText
        {
            get
            {
                if (item != null)
                    return "Variations in " + item.Description;
                else
                    return "Selection required.";
            }
        }

        [Browsable(false)]
        public String LegendDisplayText
        {
            get
            {
                if (item != null)
                    return item.Description + " " + this.GetLegendDisplayText;
                else
                    return "Selection required.";
            }
        }

        /// <summary>
        /// Returns text to be used as legend display based upon the percentage changed.
        /// </summary>
        [Browsable(false)]
        public String GetLegendDisplayText
        {
            get
            {
                // NaN fails all three comparisons and falls through to the final branch.
                if (changed == 0)
                    return "No change.";
                else if (changed < 0)
                    return "down by " + changed.ToString("p");
                else if (changed > 0)
                    return "up by " + changed.ToString("p");
                else
                    return "Out of range!";
            }
        }


        public override string ToString()
        {
            string changeValue = this.ChangeDisplay;

            // Both branches reuse ChangeDisplay so the wording of the change stays consistent.
            if (item == null)
                return "Item not selected - changed by " + changeValue;
            else
                return item.Description + " will be changed by " + changeValue;
        }
    }
}
