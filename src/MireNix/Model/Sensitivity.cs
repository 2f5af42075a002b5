using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using Brivero.DCF;
using MireNix.Base;
using MireNix.Ledger;

namespace MireNix.Model
{
    /// <summary>
    /// Performs the calculations to determine the spread of data based on sensitivity variations.
    /// </summary>
    [Serializable()]
    [Description("Defines a 3 way modification table to compare sensitivity changes against.")]
    [Category("Settings")]
    public class Sensitivity : SensitivityBase
    {
        /// <summary>
        /// Selects which variable to report back for each value in the matrix, i.e. taxation.
        /// </summary>
        protected SensitivityDisplay displayLine1;

        /// <summary>
        /// Holds all the variables created based on the item being analysised.
        /// </summary>
        protected ArrayList itemsHor = new ArrayList();
        /// <summary>
        /// Holds the transactions that receive the vertical axis change; it is filled by
        /// ProcessSelectedItem before the grid runs.
        /// </summary>
        protected ArrayList itemsVer = new ArrayList();

        /// <summary>
        /// Defines the general axis which each displayLine is mapped against.
        /// </summary>
        protected SensitivityItem axisHorizontal;
        /// <summary>
        /// Both axes start with no item, and CheckSelectedItem refuses to run until each one has an
        /// item.
        /// </summary>
        protected SensitivityItem axisVertical;
        /// <summary>
        /// Only a getter is exposed, so this instance lives as long as the sensitivity does.
        /// </summary>
        protected SensitivityTimeItem timingVariations;

        /// <summary>
        /// Holds the array values mapped in the following way from top left to bottom right;
        /// 
        /// -3	|	-3	-2	-1   0	  1	  2	  3
        /// -2	|	-3	-2	-1   0	  1	  2	  3
        /// -1	|	-3	-2	-1   0	  1	  2	  3
        ///  0	|	-3	-2	-1   0	  1	  2	  3
        ///  1	|	-3	-2	-1   0	  1	  2	  3
        ///  2	|	-3	-2	-1   0	  1	  2	  3
        ///  3	|	-3	-2	-1   0	  1	  2	  3
        /// 
        /// Each value has only 3 factors {-3,-2,-1,0,1,2,3} tables are created to determine
        /// all possible interactions between each axis item.
        /// </summary>
        protected double[] matrixHorizontal;
        /// <summary>
        /// Has seven entries, each an axis change multiplied by a factor from -3 to 3.
        /// </summary>
        protected double[] matrixVertical;

        /// <summary>
        /// Used to monitor progress of sensitivity analysis.
        /// </summary>
        internal int minProgress = 1;   // Not used; starting point anyway
        /// <summary>
        /// Used only by the project-less path, where it sets the counter so one more tick reaches
        /// maxProgress.
        /// </summary>
        internal int maxProgress = 10;
        protected int progressIndicator = 0;

        /// <summary>
        /// Allows summary data to be more easily shown.
        /// </summary>
        protected String description = "New sensitivity";

        /// <summary>
        /// The progress counter is passed as the sender argument, not this object; handlers must
        /// cast it to int.
        /// </summary>
        public event EventHandler UpdateProgress;
        public event EventHandler CalculationFinished;

        public Sensitivity()
        {
            // All parts are created here so the properties never return null for a new instance.
            displayLine1 = new SensitivityDisplay();
            axisHorizontal = new SensitivityItem();
            axisVertical = new SensitivityItem();
            timingVariations = new SensitivityTimeItem();
        }

        [Description("Short description defining the reason for this sensitivity.")]
        [Category("General")]
        [DefaultValue(typeof(String), "New sensitivity")]
        public virtual String Description
        {
            get { return this.description; }
            set { description = value; }
        }

        public SensitivityDisplay DisplayLine1
        {
            get { return displayLine1; }
        }

        [Browsable(false)]
        public double[] MatrixHorizontal
        {
            get
            {
                return matrixHorizontal;
            }
        }

        [Browsable(false)]
        public double[] MatrixVertical
        {
            get
            {
                return matrixVertical;
            }
        }

        /// <summary>
        /// Represents the displayLine in terms of vertical and horizontal.
        /// </summary>
        public SensitivityItem AxisHorizontal
        {
            get { return this.axisHorizontal; }
            set { this.axisHorizontal = value; }
        }
        public SensitivityItem AxisVertical
        {
            get { return this.axisVertical; }
            set { this.axisVertical = value; }
        }
        public SensitivityTimeItem TimingVariations
        {
            get
            {
                return this.timingVariations;
            }
        }

        /// <summary>
        /// Returns a display friendly name for each element within the sensitivity matrix.
        /// </summary>
        [Browsable(false)]
        public String DisplayText
        {
            get
            {
                return "Output: " + displayLine1.DisplayLine.ToString();
            }
        }

        /// <summary>
        /// Returns the percentage as changed by one of 7 factor changes {-3,-2,-1,0,1,2,3},
        /// which is displayed in position x of the sensitivity matrix.
        /// </summary>
        /// <param name="factor"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        protected double ChangeFactorResult(double factor, int position)
        {
            switch (position)
            {
                case 0:
                    // Positions 0 to 6 map to factors -3 to 3; with a factor of 0.04, position 0
                    // gives -0.12 and position 6 gives 0.12.
                    return -3 * factor;
                case 1:
                    return -2 * factor;
                case 2:
                    return -1 * factor;
                case 3:
                    return 0;
                case 4:
                    return 1 * factor;
                case 5:
                    return 2 * factor;
                case 6:
                    return 3 * factor;
                default:
                    // Any position outside 0 to 6 gives no change rather than an error.
                    return 0;
            }
        }

        /// <summary>
        /// Allowed possibility of calling other functions; which occur as part of a full sensitivity calculation.  
        /// Enables the panel to report back.
        /// </summary>
        public void RaiseUpdateProgress()
        {
            // The counter advances only while someone is subscribed, so with no listener
            // progressIndicator stays where it was.
            if(UpdateProgress != null)
            {
                this.progressIndicator++;
                UpdateProgress(this.progressIndicator, new EventArgs());
            }
        }

        public void RaiseCalculationFinished()
        {
            if(CalculationFinished != null)
            {
                CalculationFinished(this, new EventArgs());
            }
        }

        public override void OnSetProject()
        {
            base.OnSetProject();

            // The timing item is not passed the project here.
            this.axisHorizontal.ProjectData = this.project;
            this.axisVertical.ProjectData = this.project;
        }

        /// <summary>
        /// Extracts a given item found within TransactionRegister or the Accounts within the ledger file.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="item"></param>
        protected void ProcessSelectedItem(ArrayList values, BriveroBaseItemClass item)
        {
            // The list is rebuilt on each run, so a previous axis choice leaves nothing behind.
            values.Clear();

            if(item is Transaction)
            {
                // Looks the transaction up again by description in the current project rather than
                // using the chosen instance.
                Transaction ledgerItem = (Transaction)project.Transactions.GetItem(item.Description);
                values.Add(ledgerItem);
            }
            else if(item is Account)
            {
                // For an account, every transaction in the cash account with that description is
                // varied together.
                foreach (Transaction transaction in project.ledger.CashAccounts.GetAccount(item.Description).transactions)
                    values.Add(transaction);
            }
        }

        /// <summary>
        /// Extracts a given item found within TransactionRegister or the Accounts within the ledger file.
        /// </summary>
        /// <param name="item"></param>
        protected void ProcessTimeItem(BriveroBaseItemClass item)
        {
            // A zero shift skips ModifyDuration entirely.
            if (this.timingVariations.ActualTickValue == 0)             // Nothing required.
                return;

            ModifyTimingDetails(this.timingVariations.DurationMeaning, this.timingVariations.ActualTickValue, item);
        }

        /// <summary>
        /// Recalculations a single transaction based on the duration modification submitted. 
        /// </summary>
        /// <param name="durationMeaning"></param>
        /// <param name="value"></param>
        /// <param name="item"></param>
        protected void ModifyTimingDetails(RatePerEnum durationMeaning, int value, BriveroBaseItemClass item)
        {
            if (item is Transaction)
            {
                Transaction transaction = (Transaction)item;
                // Mutates the live transaction in place; the caller must apply ResetTickValue
                // afterwards to restore it.
                transaction.ModifyDuration(durationMeaning, value);
                transaction.OnCalculate();
            }
        }

        /// <summary>
        /// Recalculations a single transaction; based on the sensitivity change requested.
        /// </summary>
        /// <param name="change"></param>
        /// <param name="items"></param>
        protected void ModifyDetails(double change, ArrayList items)
        {
            // Every element must be a Transaction; anything else in the list throws an
            // InvalidCastException from the foreach.
            foreach (Transaction transaction in items)
            {
                // Only dollar-based costs take the change; other cost types are skipped without
                // notice.
                if (transaction.cost is CostDollar)
                {
                    ((CostDollar)transaction.cost)._sensitivityChange = change;
                    // Each transaction is recalculated straight away so the change takes effect
                    // before the project is recalculated.
                    transaction.OnCalculate();
                }
            }
        }

        public void InitaliseDetails()
        {
            // Resets only the percentages; items, dollar changes and timing are left as they are.
            axisHorizontal.Changed = 0;
            axisVertical.Changed = 0;
        }


        /// <summary>
        /// Validation code to ensure all selections are made within sensitivity prior to running.
        /// </summary>
        /// <returns></returns>
        public Boolean CheckSelectedItem()
        {
            String message = "";

            // A null axis is skipped rather than reported, so only an axis that exists but has no
            // item fails validation.
            if (axisHorizontal != null)
            {
                if (axisHorizontal.Item == null)
                {
                    message = "The horizontal axis has not been set. Please select from the list, which item will apply!";
                    BriveroState.MessageDisplay.ExclamationMessage(message);
                    return false;
                }
            }

            if (axisVertical != null)
            {
                if (axisVertical.Item == null)
                {
                    message = "The vertical axis has not been set. Please select from the list, which item will apply!";
                    BriveroState.MessageDisplay.ExclamationMessage(message);
                    return false;
                }
            }


            return true;
        }
    }
}
