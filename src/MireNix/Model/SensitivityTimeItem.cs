using System;
using System.ComponentModel;
using Brivero.DCF;
using MireNix.Ledger;
using MireNix.Base;

namespace MireNix.Model
{
    /// <summary>
    /// Reuses Changed as a count of ticks rather than a percentage; the inherited dollar and
    /// dimension changes are not used by the timing code shown.
    /// </summary>
    [Serializable()]
    public class SensitivityTimeItem : SensitivityItem
    {
        /// <summary>
        /// Defines what each tick should represent in terms of RatePer - default is per month.
        /// </summary>
        protected int tickRepresentation = 1;

        /// <summary>
        /// Defines what the tickRepresentation value means, i.e. Month, Quarter.
        /// 
        /// The percentChange should equate to the number of times the tickRepresentation occurs.
        /// </summary>
        protected RatePerEnum durationMeaning = RatePerEnum.Month;


        public SensitivityTimeItem()
        {

        }

        [Description("Define what each tick movement should prepresent? From 1 to 999")]
        [Category("General")]
        [DefaultValue(typeof(int), "1")]
        public int TickRepresentation
        {
            // No range check is made here despite the 1 to 999 description; zero or negative
            // values pass straight into ActualTickValue.
            get { return this.tickRepresentation; }
            set { tickRepresentation = value; }
        }

        [Description("Selected what each tick movement should prepresent? Default is Month.")]
        [Category("General")]
        [DefaultValue(RatePerEnum.Month)]
        public RatePerEnum DurationMeaning
        {
            get { return this.durationMeaning; }
            set { this.durationMeaning = value; }
        }

        [Browsable(false)]
        public int ActualTickValue
        {
            get
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to even, so 2.5
                // becomes 2 and 3.5 becomes 4.
                int percentChange = Convert.ToInt32(changed);
                // The number of duration units to move; for example 3 ticks of 2 months each gives
                // 6.
                return tickRepresentation * percentChange;
            }
        }

        /// <summary>
        /// Returns the amount of steps within the change required to reset amount to be unchanged.  Thus
        /// if value is currently 8 then the Reset Value is -8 in order to reset value over an 8 time period.
        /// </summary>
        [Browsable(false)]
        public int ResetTickValue
        {
            get
            {
                // Always the negation of ActualTickValue; applying it after a shift of 6 moves the
                // item back by 6.
                int value = this.ActualTickValue;

                if (value == 0)
                    return 0;
                else if (value < 0)
                    return Math.Abs(value);
                else
                    return -value;
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Returns a general time description when item grid item has been collapsed.
        /// </summary>
        [Browsable(false)]
        public String TimeGridDisplay
        {
            get
            {
                string msg = "";
                string action = "";
                string durationMeaningDisplay = this.durationMeaning.ToString();

                if (item != null)
                {
                    // Singular is kept only for a shift of exactly one unit either way, so -1
                    // gives "Month" and -3 gives "Months".
                    if (this.ActualTickValue < -1)
                        MakePlural(ref durationMeaningDisplay);
                    else if (this.ActualTickValue > 1)
                        MakePlural(ref durationMeaningDisplay);

                    if (this.ActualTickValue == 0)
                        return "No changes made.";
                    else if (this.ActualTickValue < 0)
                        action = "Reduced";
                    else
                        action = "Increased";

                    // The signed value is printed, so a reduction reads "Reduced ... by -3
                    // Months".
                    msg = action + " " + item.Description + " by " + this.ActualTickValue.ToString() + " " + durationMeaningDisplay;
                }
                else
                    msg = "No changes made.";

                return msg;
            }
        }
    }
}
