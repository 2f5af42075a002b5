/*
 * Binds the take-up rate editors to the take-up rate held by the current recurrence item. When an
 * item arrives, AfterRecurrenceItem selects the option from the model's type and SetDefaults
 * copies model values into the editors while the shared loading flag blocks write-back. Switching
 * the option replaces the model's take-up rate with a fresh variable or incremental object. Each
 * numeric editor snapshots its value on entering edit mode and, on leaving, writes the new value
 * to the incremental model only if it changed. Percentages are shown as 0–100 and stored as
 * fractions.
 */
using System;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using MireNix.Base;
using MireNix.Model;
using MireNix.Helper;

using C1.Win.C1FlexGrid;
using DCF = Brivero.DCF;


namespace MireNix.Controls
{
    /// <summary>
    /// This control is a child of ViewRecurrence it should not be placed on its own
    /// </summary>
    ///

    public partial class ViewTakeupRate : ViewRecurrence
    {
        /// <summary>
        /// Original values before editing.
        /// </summary>
        private object unitOfOrigCellVal;
        /// <summary>
        /// Each snapshot is set on entering edit mode and reset to null on leaving, so a null
        /// snapshot means the next exit writes nothing to the model.
        /// </summary>
        private object initalTakeUpOrigCellVal;
        private object rateOfOrigCellVal;
        private object ofEveryOrigCellVal;
        private object untilRateOfOrigCellVal;

        /// <summary>
        /// Loads and sets defaults
        /// </summary>
        private void LoadAndSetDefaults()
        {
            // Only the per combo is filled here; editor values are filled later by SetDefaults,
            // which AfterRecurrenceItem calls once a recurrence item is set.
            LoadComboBoxes();
        }

        private void LoadComboBoxes()
        {
            // The data value is the name's position in GetNames, and the display text is the name.
            // The third name gets data value 2. SetDefaults and
            // perDetails_SelectionChangeCommitted convert between that position and the enum
            // value, so the round trip holds only while the enum's values run 0, 1, 2 in order.
            int pos = 0;
            foreach (string x in System.Enum.GetNames(typeof(DCF.RatePerEnum)))
            {
                perDetails.Items.Add(pos++, x);
            }
        }

        /// <summary>
        /// Sets defaults.
        /// </summary>
        private void SetDefaults()
        {
            try
            {
                // Set so that value changes made below are not treated as user edits by
                // OnValueChanged, which returns early while loading is true.
                loading = true;

                if (this.recurrenceItem is RecurrenceStyleTakeUpRate)
                {
                    var tur = (RecurrenceStyleTakeUpRate)recurrenceItem;
                    if (tur.takeupRate is TakeUpRateIncremental)
                    {
                        var ti = (TakeUpRateIncremental)tur.takeupRate;
                        // The model stores fractions and the editors show percentages, so 0.25 is
                        // shown as 25. The handlers divide by 100 on the way back.
                        initalTakeUpDetails.Value = ti.initialTakeUp * 100;
                        rateOfDetails.Value = ti.rateOfTakeup * 100;
                        // Uses the enum's integer value, which matches the position data value
                        // given to each item by LoadComboBoxes.
                        perDetails.Value = Convert.ToInt32(ti.ratePer);
                        ofEveryDetails.Value = ti.ratePerEvery;
                        untilRateOfDetails.Value = ti.maintainableRate * 100;
                        unitDetails.Value = ti.noUnits;
                        ControlVisability(true);
                    }
                    // The two type checks are independent. If the take-up rate is neither type,
                    // every editor keeps whatever it showed before.
                    if (tur.takeupRate is TakeupRateVariable)
                    {
                        var tv = (TakeupRateVariable)tur.takeupRate;
                        unitDetails.Value = tv.noUnits;
                        escalationBasedOn.Value = tv.VariableRate;
                        ControlVisability(false);
                    }
                }

                loading = false;
            }
            catch (Exception exc)
            {
                Logger.Error("ViewTakeupRate", exc);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exc);
            }
        }

        /// <summary>
        /// Enables one set of editors and disables the other. unitDetails belongs to the
        /// incremental set, so for the variable style the unit count is shown but cannot be edited.
        /// </summary>
        private void ControlVisability(bool displayIncremental)
        {
            this.escalationBasedOn.Enabled = !displayIncremental;

            this.initalTakeUpDetails.Enabled = displayIncremental;
            this.rateOfDetails.Enabled = displayIncremental;
            this.perDetails.Enabled = displayIncremental;
            this.ofEveryDetails.Enabled = displayIncremental;
            this.untilRateOfDetails.Enabled = displayIncremental;
            this.unitDetails.Enabled = displayIncremental;
        }

        public override void AfterRecurrenceItem()
        {
            // loading stays true across the option change and SetDefaults, so selecting the option
            // here does not make OnValueChanged replace the existing take-up rate.
            this.loading = true;
            if (this.recurrenceItem is RecurrenceStyleTakeUpRate)
            {
                // Only a variable rate selects option "1". Any other take-up rate, including none,
                // selects "2".
                if (((RecurrenceStyleTakeUpRate)this.recurrenceItem).takeupRate is TakeupRateVariable)
                    this.optionSelection.Value = "1";
                else this.optionSelection.Value = "2";
            }
            base.AfterRecurrenceItem();
            SetDefaults();
            this.loading = false;


        }

        /// <summary>
        /// Loads the project's rates into the variable take-up's rate combo, as the cost
        /// escalation panel loads its own.
        /// </summary>
        public override void AfterTransaction()
        {
            base.AfterTransaction();
            // Rates are loaded only when the transaction's parent is a Project. Otherwise the
            // escalation combo is left as it is.
            if (this.transaction != null && this.transaction.parent is Project)
            {
                ((Project)this.transaction.parent).LoadCollectionDetails(new Rate(), this.escalationBasedOn);
            }
        }

        /// <summary>
        /// A user option change discards the current take-up rate and its values for a new object.
        /// SetDefaults then refills the editors from that new object.
        /// </summary>
        public override void OnValueChanged(object optionDataValue)
        {
            if (this.loading) return;

            if (this.recurrenceItem is RecurrenceStyleTakeUpRate)
            {
                var tr = (RecurrenceStyleTakeUpRate)this.recurrenceItem;

                // Any option value other than "1" is treated as the incremental style.
                if (optionDataValue.ToString() == "1")
                {
                    tr.TakeUpRate = new TakeupRateVariable();
                    SetDefaults();
                }
                else
                {
                    tr.TakeUpRate = new TakeUpRateIncremental();
                    SetDefaults();
                }
            }
            base.OnValueChanged(optionDataValue);
        }

        private void escalationBasedOn_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The selected rate is stored only when the model already holds a variable take-up
            // rate. Otherwise the selection is ignored.
            var value = escalationBasedOn.SelectedItem.DataValue;
            if (this.recurrenceItem is RecurrenceStyleTakeUpRate)
            {
                var ri = (RecurrenceStyleTakeUpRate)this.recurrenceItem;
                if (ri.takeupRate is TakeupRateVariable)
                {
                    ((TakeupRateVariable)ri.takeupRate).VariableRate = (Model.Rate)value;
                }
            }

        }

        private void perDetails_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The data value is the position assigned in LoadComboBoxes, cast back to the enum.
            int value = System.Convert.ToInt32(perDetails.SelectedItem.DataValue);
            if (this.recurrenceItem is RecurrenceStyleTakeUpRate)
            {
                var ri = (RecurrenceStyleTakeUpRate)this.recurrenceItem;
                if (ri.takeupRate is TakeUpRateIncremental)
                {
                    ((TakeUpRateIncremental)ri.takeupRate).RatePer = (DCF.RatePerEnum)value;
                }
            }
        }

        #region unitDetails Events

        private void unitDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            // Snapshot compared against the value found on exit.
            unitOfOrigCellVal = unitDetails.Value;
        }

        private void unitDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            bool valueChanged = false;
            object currentValue = unitDetails.Value;

            // The != on two object references is a reference test, so boxed values that are equal
            // still pass it, and Equals decides. Leaving 5 as 5 gives Equals true and no write. A
            // null on either side also means no write.
            if (currentValue != unitOfOrigCellVal
                && unitOfOrigCellVal != null
                && currentValue != null
                && !unitOfOrigCellVal.Equals(currentValue))
                valueChanged = true;

            // The unit count is written only to an incremental rate. The variable rate's unit
            // count is never set from this view.
            if (valueChanged && this.recurrenceItem is RecurrenceStyleTakeUpRate)
            {
                var ri = (RecurrenceStyleTakeUpRate)this.recurrenceItem;
                if (ri.takeupRate is TakeUpRateIncremental)
                {
                    ((TakeUpRateIncremental)ri.takeupRate).NoUnits = System.Convert.ToInt32(currentValue);
                }
            }
            // Clearing the snapshot means a later exit without a matching enter cannot write a
            // stale comparison.
            unitOfOrigCellVal = null;
        }

        #endregion

        #region initalTakeUpDetails Events

        private void initalTakeUpDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            initalTakeUpOrigCellVal = initalTakeUpDetails.Value;
        }

        private void initalTakeUpDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                bool valueChanged = false;
                object currentValue = initalTakeUpDetails.Value;

                // Same change test as unitDetails_AfterExitEditMode: a write needs both values
                // non-null and not Equal.
                if (currentValue != initalTakeUpOrigCellVal
                    && initalTakeUpOrigCellVal != null
                    && currentValue != null
                    && !initalTakeUpOrigCellVal.Equals(currentValue))
                    valueChanged = true;

                if (valueChanged && this.recurrenceItem is RecurrenceStyleTakeUpRate)
                {
                    var ri = (RecurrenceStyleTakeUpRate)this.recurrenceItem;
                    if (ri.takeupRate is TakeUpRateIncremental)
                    {
                        // The percent is converted to a fraction, so 35 becomes 0.35. An entry of
                        // 0 is not written, so the model keeps its earlier value.
                        double val = System.Convert.ToDouble(currentValue);
                        if (val != 0)
                        {
                            ((TakeUpRateIncremental)ri.takeupRate).InitialTakeUp = val / 100;
                        }
                    }
                }
                initalTakeUpOrigCellVal = null;
            }
            catch (Exception exc)
            {
                Logger.Error("ViewTakeupRate", exc);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exc);
            }
        }

        #endregion

        #region rateOfDetails Events

        private void rateOfDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            rateOfOrigCellVal = rateOfDetails.Value;
        }

        private void rateOfDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                bool valueChanged = false;
                object currentValue = rateOfDetails.Value;

                if (currentValue != rateOfOrigCellVal
                    && rateOfOrigCellVal != null
                    && currentValue != null
                    && !rateOfOrigCellVal.Equals(currentValue))
                    valueChanged = true;

                if (valueChanged && this.recurrenceItem is RecurrenceStyleTakeUpRate)
                {
                    var ri = (RecurrenceStyleTakeUpRate)this.recurrenceItem;
                    if (ri.takeupRate is TakeUpRateIncremental)
                    {
                        // Same percent-to-fraction step as the initial take-up, so 12.5 becomes
                        // 0.125. An entry of 0 is skipped.
                        double val = System.Convert.ToDouble(currentValue);
                        if (val != 0)
                        {
                            ((TakeUpRateIncremental)ri.takeupRate).RateOfTakeup = val / 100;
                        }
                    }
                }
                rateOfOrigCellVal = null;
            }
            catch (Exception exc)
            {
                Logger.Error("ViewTakeupRate", exc);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exc);
            }
        }

        #endregion

        #region ofEveryDetails Events

        private void ofEveryDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            ofEveryOrigCellVal = ofEveryDetails.Value;
        }

        private void ofEveryDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                bool valueChanged = false;
                object currentValue = ofEveryDetails.Value;

                if (currentValue != ofEveryOrigCellVal
                    && ofEveryOrigCellVal != null
                    && currentValue != null
                    && !ofEveryOrigCellVal.Equals(currentValue))
                    valueChanged = true;

                if (valueChanged && this.recurrenceItem is RecurrenceStyleTakeUpRate)
                {
                    var ri = (RecurrenceStyleTakeUpRate)this.recurrenceItem;
                    // Unlike the percentage editors, this month count is stored as a whole number
                    // without division, and 0 is written.
                    if (ri.takeupRate is TakeUpRateIncremental)
                    {
                        ((TakeUpRateIncremental)ri.takeupRate).RatePerEvery = System.Convert.ToInt32(currentValue);
                    }
                }
                ofEveryOrigCellVal = null;
            }
            catch (Exception exc)
            {
                Logger.Error("ViewTakeupRate", exc);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exc);
            }
        }

        #endregion

        #region untilRateOfDetails Events

        private void untilRateOfDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            untilRateOfOrigCellVal = untilRateOfDetails.Value;
        }

        private void untilRateOfDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                bool valueChanged = false;
                object currentValue = untilRateOfDetails.Value;

                if (currentValue != untilRateOfOrigCellVal
                    && untilRateOfOrigCellVal != null
                    && currentValue != null
                    && !untilRateOfOrigCellVal.Equals(currentValue))
                    valueChanged = true;

                if (valueChanged && this.recurrenceItem is RecurrenceStyleTakeUpRate)
                {
                    var ri = (RecurrenceStyleTakeUpRate)this.recurrenceItem;
                    if (ri.takeupRate is TakeUpRateIncremental)
                    {
                        // The target rate is stored as a fraction, so 80 becomes 0.8. As with the
                        // other percentages, 0 leaves the model unchanged.
                        double val = System.Convert.ToDouble(currentValue);
                        if (val != 0)
                        {
                            ((TakeUpRateIncremental)ri.takeupRate).MaintainableRate = val / 100;
                        }
                    }
                }
                untilRateOfOrigCellVal = null;
            }
            catch (Exception exc)
            {
                Logger.Error("ViewTakeupRate", exc);
                BriveroState.MessageDisplay.ErrorMessageGeneral(exc);
            }
        }

        #endregion
    }
}
