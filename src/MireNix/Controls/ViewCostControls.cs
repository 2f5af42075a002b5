/*
 * Provides panels that show and edit one cost item: a base panel holds the Cost, a dollar panel
 * adds a currency row, and area and unit panels stack further rows under that dollar row.
 * Assigning CostItem runs BeforeCostItem, stores the item, then runs AfterCostItem. Each level
 * overrides AfterCostItem to cast the item to its own subtype and copy fields into its editors. It
 * calls the base first, so the dollar row fills before the rows below it. Each editor records its
 * value on entering edit mode, compares it on leaving, writes the model back only on a real
 * change, and then saves the master project.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;

using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;

namespace MireNix.Controls
{
    /// <summary>
    /// Base panel that holds the current cost item and exposes Before/After hooks that subclasses
    /// override to refresh their editors.
    /// </summary>
    public class ViewCostDetails : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Read directly and cast by subclasses; assign through CostItem so the refresh hooks run.
        /// </summary>
        internal Cost costItem;
        #region protected data member

        /// <summary>
        /// Fixed pixel layout shared by all rows: labels start at x=2 and are 50 wide, editors
        /// start at x=52 and are the panel width minus 62 wide, and rows are 2 pixels apart.
        /// </summary>
        protected int labelWidth = 50;
        protected int labelLeft = 2;
        protected int entryLeft = 52;
        protected int entryOffset = 62;
        protected int rowSpacing = 2;

        #endregion

        public ViewCostDetails()
        {
            // This runs before any subclass initialiser, so subclasses size their editors from
            // this width: 220 - 62 gives 158-pixel editors.
            this.Size = new System.Drawing.Size(220, 145);
        }

        private System.ComponentModel.Container components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The cost item reference is dropped only on the disposing path, not when called from
            // a finalizer.
            if (disposing)
            {
                costItem = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hook run before the new item is stored; costItem still holds the previous item here.
        /// </summary>
        public virtual void BeforeCostItem()
        {
        }

        /// <summary>
        /// Hook run after the new item is stored; overrides read costItem to fill their editors.
        /// </summary>
        public virtual void AfterCostItem()
        {
        }

        /// <summary>
        /// The setter order matters: overrides of AfterCostItem rely on costItem already holding
        /// the new value.
        /// </summary>
        public Cost CostItem
        {
            get
            {
                return this.costItem;
            }
            set
            {
                BeforeCostItem();
                costItem = value;
                AfterCostItem();
            }
        }
    }

    /// <summary>
    /// Adds a labelled currency editor as the first row and writes edits back to a CostDollar item.
    /// </summary>
    public class ViewCostDollar : ViewCostDetails
    {
        /// <summary>
        /// Required field for designer support
        /// </summary>
        internal Label dollarLabel;
        internal UltraCurrencyEditor dollarDetails;

        /// <summary>
        /// Value captured when the editor enters edit mode; it is cleared again when edit mode
        /// ends, so each edit session compares against its own start value.
        /// </summary>
        private object dolsOrigCellVal = null;

        /// <summary>
        /// When true, clicking or entering the editor selects all of its text, so typing replaces
        /// the whole amount.
        /// </summary>
        public virtual bool IsSelectedAllTextBox { get; set; }

        public ViewCostDollar()
        {
            InitialiseCostDollar();
            IsSelectedAllTextBox = true;
        }

        private void InitialiseCostDollar()
        {
            this.dollarLabel = new System.Windows.Forms.Label();
            this.dollarDetails = new Infragistics.Win.UltraWinEditors.UltraCurrencyEditor();

            ((System.ComponentModel.ISupportInitialize)(this.dollarDetails)).BeginInit();
            this.dollarDetails.SuspendLayout();

            this.dollarLabel.Location = new System.Drawing.Point(labelLeft, rowSpacing);
            // The label takes the editor's height so the label text is vertically centred against
            // the editor on the same row.
            this.dollarLabel.Size = new System.Drawing.Size(labelWidth, dollarDetails.Height);
            this.dollarLabel.Text = "Amounts";
            this.dollarLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.dollarLabel.TabIndex = 0;
            this.dollarLabel.Name = "dollarLabel";

            this.dollarDetails.Location = new System.Drawing.Point(entryLeft, rowSpacing);
            // Width comes from the base panel size: 220 - 62 = 158 pixels at the default size.
            this.dollarDetails.Size = new System.Drawing.Size(this.Size.Width - entryOffset, dollarDetails.Height);
            this.dollarDetails.TabIndex = 1;
            this.dollarDetails.Name = "dollarDetails";
            this.dollarDetails.MaskInput = "$n,nnn,nnn,nnn.nn";
            this.dollarDetails.MinValue = -922337203685478;
            this.dollarDetails.MaxValue = 922337203685478;
            // Entering edit mode snapshots the value and leaving it compares and saves, so both
            // handlers must stay wired as a pair.
            this.dollarDetails.AfterExitEditMode += new System.EventHandler(this.dollarDetails_AfterExitEditMode);
            this.dollarDetails.BeforeEnterEditMode += new CancelEventHandler(this.dollarDetails_BeforeEnterEditMode);
            this.dollarDetails.Click += new EventHandler(this.dollarDetails_Click);

            this.Controls.AddRange(new System.Windows.Forms.Control[] {this.dollarLabel, this.dollarDetails});
            this.Name = "dollarPanel";
            this.Text = CommonSettings.strDOLLAR + " entry panel";

            ((System.ComponentModel.ISupportInitialize)(this.dollarDetails)).EndInit();
            this.dollarDetails.ResumeLayout(false);
        }

        private void dollarDetails_Click(object sender, EventArgs e)
        {
            if (IsSelectedAllTextBox)
            {
                dollarDetails.SelectAll();
            }
        }

        /// <summary>
        /// A null item leaves the editors showing their previous values. A non-null item that is
        /// not a CostDollar makes the cast throw. Subclasses call this through base, so their item
        /// types must also be CostDollar.
        /// </summary>
        public override void AfterCostItem()
        {
            if (costItem != null)
            {
                base.AfterCostItem();
                CostDollar c = (CostDollar) costItem;

                // The model amount is cast to decimal because the currency editor holds a decimal
                // value.
                this.dollarDetails.Value = (decimal) c.Dollar;
            }
        }

        /// <summary>
        /// Y position for the next row down, found from the dollar editor's bottom edge plus the
        /// row gap. For example, with a top of 2 and a height of 21 it returns 2 + 21 + 2 = 25.
        /// </summary>
        protected int NextEntryPositionUnderDollar
        {
            get
            {
                return rowSpacing + this.dollarDetails.Height + this.dollarDetails.Top;
            }
        }
        
        /// <summary>
        /// Keeps the pre-edit value so that AfterExitEditMode can tell whether the user changed
        /// anything.
        /// </summary>
        private void dollarDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            dolsOrigCellVal = this.dollarDetails.Value;
            if (IsSelectedAllTextBox)
            {
                dollarDetails.SelectAll();
            }
        }

        /// <summary>
        /// The model changes only when both the old and new values are non-null and Equals reports
        /// them different; a null on either side leaves the item unchanged. The project is saved on
        /// every exit from edit mode, whatever the comparison found.
        /// </summary>
        private void dollarDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            bool saveIt = false;
            object curValue = this.dollarDetails.Value;

            if (curValue != this.dolsOrigCellVal)
            {
                if (this.dolsOrigCellVal != null && curValue != null)
                {
                    if (!this.dolsOrigCellVal.Equals(curValue))
                    {
                        saveIt = true;
                    }
                }
            }

            // The type test keeps a cost item of another kind from being written through this
            // editor.
            if (saveIt && this.costItem is CostDollar)
            {
                ((CostDollar)this.costItem).Dollar = Convert.ToDouble(this.dollarDetails.Value);
            }

            this.dolsOrigCellVal = null;

            BriveroState.Instance.MasterProject.Save();
        }
    }

    /// <summary>
    /// Adds an area editor and a period choice under the dollar row and writes both back to a
    /// CostArea item.
    /// </summary>
    public class ViewCostArea : ViewCostDollar
    {
        /// <summary>
        /// Required field for designer support
        /// </summary>
        internal System.Windows.Forms.Label areaLabel;
        internal Infragistics.Win.UltraWinEditors.UltraNumericEditor areaDetails;
        internal System.Windows.Forms.Label periodLabel;
        internal Infragistics.Win.UltraWinEditors.UltraComboEditor periodArea;

        private object areaOrigCellVal = null;

        /// <summary>
        /// The base constructor has already built the dollar row, so NextEntryPositionUnderDollar
        /// is valid inside InitialiseCostArea. The item data values 1, 2 and 3 are matched against
        /// CostArea.TypePeriod, and index 0 stays selected until a cost item is assigned.
        /// </summary>
        public ViewCostArea()
        {
            InitialiseCostArea();
            this.periodArea.Items.Add(new Infragistics.Win.ValueListItem((object)1, "Monthly"));
            this.periodArea.Items.Add(new Infragistics.Win.ValueListItem((object)2, "Annually"));
            this.periodArea.Items.Add(new Infragistics.Win.ValueListItem((object)3, "Total Of Costs"));
            this.periodArea.SelectedIndex = 0;
        }

        private void InitialiseCostArea()
        {
            this.areaLabel = new System.Windows.Forms.Label();
            this.areaDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();

            this.periodLabel = new System.Windows.Forms.Label();
            this.periodArea = new Infragistics.Win.UltraWinEditors.UltraComboEditor();

            ((System.ComponentModel.ISupportInitialize)(this.areaDetails)).BeginInit();
            this.areaDetails.SuspendLayout();

            // Area row sits directly under the dollar row.
            this.areaLabel.Location = new System.Drawing.Point(labelLeft, this.NextEntryPositionUnderDollar);
            this.areaLabel.Size = new System.Drawing.Size(labelWidth, areaDetails.Height);
            this.areaLabel.Text = "Area";
            this.areaLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.areaLabel.TabIndex = 0;
            this.areaLabel.Name = "areaLabel";

            this.areaDetails.Location = new System.Drawing.Point(entryLeft, this.NextEntryPositionUnderDollar);
            this.areaDetails.Size = new System.Drawing.Size(this.Size.Width - entryOffset, areaDetails.Height);
            this.areaDetails.TabIndex = 1;
            this.areaDetails.Name = "areaDetails";
            this.areaDetails.PromptChar = ' ';
            this.areaDetails.NumericType = NumericType.Double;
            this.areaDetails.MaskInput = "n,nnn,nnn,nnn.nn";
            this.areaDetails.AfterExitEditMode += new System.EventHandler(this.areaDetails_AfterExitEditMode);
            this.areaDetails.BeforeEnterEditMode += new CancelEventHandler(this.areaDetails_BeforeEnterEditMode);
            this.areaDetails.Click  += new EventHandler(this.areaDetails_Click);

            this.periodLabel.Location = new System.Drawing.Point(labelLeft, this.NextEntryPositionUnderDollar);
            this.periodLabel.Size = new System.Drawing.Size(labelWidth, (areaLabel.Height + 20 + areaLabel.Top + rowSpacing));
            this.periodLabel.Text = "Period";
            this.periodLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.periodLabel.TabIndex = 0;
            this.periodLabel.Name = "periodLabel";

            this.periodArea.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.periodArea.MaxDropDownItems = 8;
            this.periodArea.DropDownListWidth = -1;
            // Period combo is placed one row below the area editor: the area editor's top, plus
            // its height, plus the row gap.
            this.periodArea.Location = new System.Drawing.Point(entryLeft, this.areaDetails.Height + this.areaDetails.Top + rowSpacing);
            this.periodArea.Size = new System.Drawing.Size(this.Size.Width - entryOffset, areaDetails.Height);
            this.periodArea.TabIndex = 20;
            this.periodArea.Name = "periodArea";
            // A committed period choice is written to the item at once, without waiting for an
            // edit session to end.
            this.periodArea.SelectionChangeCommitted += new System.EventHandler(this.periodArea_SelectionChangeCommitted);

            this.Controls.AddRange(new System.Windows.Forms.Control[] {this.areaLabel, this.areaDetails, this.periodLabel, this.periodArea});
            this.Name = "areaPanel";
            this.Text = CommonSettings.strDOLLAR + "/Area entry panel";
            ((System.ComponentModel.ISupportInitialize)(this.areaDetails)).EndInit();
            this.areaDetails.ResumeLayout(false);
        }

        private void areaDetails_Click(object sender, EventArgs e)
        {
            if (IsSelectedAllTextBox)
            {
                areaDetails.SelectAll();
            }
        }

        /// <summary>
        /// The base runs first and fills the dollar row. Assigning TypePeriod to the combo's Value
        /// selects the item whose data value matches, so only 1, 2 or 3 selects an entry.
        /// </summary>
        public override void AfterCostItem()
        {
            if (costItem != null)
            {
                base.AfterCostItem();
                CostArea c = (CostArea) costItem;

                this.areaDetails.Value = c.Area;
                this.periodArea.Value = c.TypePeriod;
            }
        }

        private void areaDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            areaOrigCellVal = this.areaDetails.Value;
            if (IsSelectedAllTextBox)
            {
                areaDetails.SelectAll();
            }
        }

        /// <summary>
        /// Writes the area and the current period together, using the same change test as the
        /// dollar editor, then saves the project whether or not anything changed.
        /// </summary>
        private void areaDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            bool saveIt = false;
            object curValue = this.areaDetails.Value;

            if (curValue != this.areaOrigCellVal)
            {
                if (areaOrigCellVal != null && curValue != null)
                {
                    if (!this.areaOrigCellVal.Equals(curValue))
                    {
                        saveIt = true;
                    }
                }
            }

            if (saveIt && this.costItem is CostArea)
            {
                CostArea c = (CostArea) (this.costItem);
                c.Area = Convert.ToDouble(this.areaDetails.Value);
                c.TypePeriod = Convert.ToInt32(this.periodArea.Value);
            }

            this.areaOrigCellVal = null;

            BriveroState.Instance.MasterProject.Save();
        }

        /// <summary>
        /// Copies both the area editor and the period combo into the item. A conversion or model
        /// exception here is logged and shown to the user instead of escaping the event handler.
        /// This handler does not save the project.
        /// </summary>
        private void periodArea_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try 
            { 
                if (this.costItem is CostArea)
                {
                    CostArea c = (CostArea) this.costItem;
                    c.Area = Convert.ToDouble(this.areaDetails.Value);
                    c.TypePeriod = Convert.ToInt32(this.periodArea.Value);
                }
            }
            catch (Exception err)
            {
                Logger.Error("ViewDutyCalculation", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        protected int NextEntryPositionUnderArea
        {
            get
            {
                return rowSpacing + this.areaDetails.Height + this.areaDetails.Top + NextEntryPositionUnderDollar;
            }
        }
    }

    /// <summary>
    /// Adds a unit-count editor under the dollar row and writes edits back to a CostUnit item.
    /// </summary>
    public class ViewCostUnit : ViewCostDollar
    {
        internal Label unitLabel;
        internal Infragistics.Win.UltraWinEditors.UltraNumericEditor unitDetails;
        private object unitOrigCellVal = null;

        public ViewCostUnit()
        {
            // The dollar row already exists from the base constructor, so the unit row can be
            // placed beneath it.
            InitialiseCostUnit();
        }

        private void InitialiseCostUnit()
        {
            this.unitLabel = new System.Windows.Forms.Label();
            this.unitDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();

            ((System.ComponentModel.ISupportInitialize)(this.unitDetails)).BeginInit();
            this.unitDetails.SuspendLayout();

            this.unitLabel.Location = new System.Drawing.Point(labelLeft, this.NextEntryPositionUnderDollar);
            this.unitLabel.Size = new System.Drawing.Size(labelWidth, unitDetails.Height);
            this.unitLabel.Text = "Unit";
            this.unitLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.unitLabel.TabIndex = 0;
            this.unitLabel.Name = "unitLabel";

            this.unitDetails.Location = new System.Drawing.Point(entryLeft, this.NextEntryPositionUnderDollar);
            this.unitDetails.Size = new System.Drawing.Size(this.Size.Width - entryOffset, unitDetails.Height);
            this.unitDetails.TabIndex = 1;
            this.unitDetails.Name = "unitDetails";
            this.unitDetails.NumericType = NumericType.Double;
            // The mask has no decimal places, so only whole numbers can be typed, although the
            // stored type is double.
            this.unitDetails.MaskInput = "nn,nnn,nnn";
            this.unitDetails.AfterExitEditMode += new System.EventHandler(this.unitDetails_AfterExitEditMode);
            this.unitDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.unitDetails_BeforeEnterEditMode);
            this.unitDetails.Click  += new EventHandler(this.unitDetails_Click);

            this.Controls.AddRange(new System.Windows.Forms.Control[] {this.unitLabel, this.unitDetails});
            this.Name = "unitPanel";
            this.Text = CommonSettings.strDOLLAR + "/Unit entry panel";
            ((System.ComponentModel.ISupportInitialize)(this.unitDetails)).EndInit();
            this.unitDetails.ResumeLayout(false);
        }

        private void unitDetails_Click(object sender, EventArgs e)
        {
            if (IsSelectedAllTextBox)
            {
                unitDetails.SelectAll();
            }
        }

        /// <summary>
        /// The base fills the dollar row first, so the item must be both a CostDollar and a
        /// CostUnit for both casts to pass.
        /// </summary>
        public override void AfterCostItem()
        {
            if (costItem != null)
            {
                base.AfterCostItem();
                CostUnit c = (CostUnit) costItem;

                this.unitDetails.Value = c.Unit;
            }
        }
        
        private void unitDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            // Snapshot used by unitDetails_AfterExitEditMode to decide whether the unit count
            // changed.
            unitOrigCellVal = this.unitDetails.Value;
            if (IsSelectedAllTextBox)
            {
                unitDetails.SelectAll();
            }
        }

        /// <summary>
        /// Uses the same rule as the other editors: the model changes only on a non-null, unequal
        /// value, and the project is saved on every exit.
        /// </summary>
        private void unitDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            bool saveIt = false;
            object curValue = this.unitDetails.Value;

            if (curValue != this.unitOrigCellVal)
            {
                if (unitOrigCellVal != null && curValue != null)
                {
                    if (!this.unitOrigCellVal.Equals(curValue))
                    {
                        saveIt = true;
                    }
                }
            }

            if (saveIt && this.costItem is CostUnit)
            {
                ((CostUnit) (this.costItem)).Unit = Convert.ToDouble(this.unitDetails.Value);
            }

            // Cleared so that the next edit session starts with a fresh snapshot.
            this.unitOrigCellVal = null;

            BriveroState.Instance.MasterProject.Save();
        }

        protected int NextEntryPositionUnderUnit
        {
            get
            {
                return rowSpacing + this.unitDetails.Height + this.unitDetails.Top + NextEntryPositionUnderDollar;
            }
        }
    }
}
