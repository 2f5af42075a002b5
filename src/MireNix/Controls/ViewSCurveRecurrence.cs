/*
 * Builds a panel that sets whether the current S-curve recurrence uses a pyramid or a distribution
 * curve, edits that curve's power, and shows a chart beside it. Two option items with data values
 * "1" and "2" pick the curve type, and each has its own numeric editor, of which only the one for
 * the selected type is enabled. AfterRecurrenceItem copies the model's curve into the controls
 * while the loading flag is set, so that OnValueChanged returns early for those changes.
 * OnValueChanged does the reverse and replaces the curve object. The editors record their value
 * when editing starts and, on leaving, pass a changed value to the curve's Power before saving the
 * master project.
 */
#pragma warning disable 1591      // Disables "missing XML comment" warning

using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Dundas.Charting.WinControl;

using PlexityHide.GTP;
using MireNix.Base;
using MireNix.Model;
using MireNix.Helper;

namespace MireNix.Controls
{
    /// <summary>
    /// User Control Panel for handling the S Curve recurrence except for the initial grid info
    /// </summary>
    public class ViewSCurveRecurrence : ViewRecurrence
    {
        #region Windows Controls
        internal UltraNumericEditor pyramidDetails;
        internal UltraNumericEditor distributionDetails;
        internal Chart graph;
        internal UltraGroupBox scurveGrouping;
        #endregion

        /// <summary>
        /// Pyramid editor value captured on entering edit mode and compared on exit. It is reset to
        /// null afterwards, so an exit without a matching enter never counts as a change.
        /// </summary>
        private object pyramidOrigCellVal;
        private object distributionOrigCellVal;
        // ----------------------------------------
        // Constructors
        // ----------------------------------------
        #region constructor etc
        public ViewSCurveRecurrence()
        {
            Visible = false;

            // The panel stays hidden while every child control is created and wired, and is shown
            // only once that is complete.
            InitaliseSCurveRecurrence();
            Visible = true;
        }

        private void InitaliseSCurveRecurrence()
        {
            optionSelection = new UltraOptionSet();
            scurveGrouping = new UltraGroupBox();
            pyramidDetails = new UltraNumericEditor();
            distributionDetails = new UltraNumericEditor();
            // The chart comes from a model helper under the given name rather than being
            // constructed here, and is then placed and docked like the other controls.
            graph = Model.Charting.CreateChart("SCurveDisplay");

            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pyramidDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scurveGrouping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.distributionDetails)).BeginInit();
            // Layout is suspended until every control is configured and added, and resumed by the
            // matching ResumeLayout(false) below.
            SuspendLayout();
            #region optionSelection
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            valueListItem1.DisplayText = "Pyramid curve";
            // These data values are the contract with AfterRecurrenceItem, which sets "1" or "2",
            // and with OnValueChanged, which treats "2" as distribution and any other value as
            // pyramid.
            valueListItem1.DataValue = "1";
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            valueListItem2.DisplayText = "Distribution curve";
            valueListItem2.DataValue = "2";
            optionSelection.Items.Add(valueListItem1);
            optionSelection.Items.Add(valueListItem2);
            optionSelection.Dock = DockStyle.Fill;
            optionSelection.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            optionSelection.ItemSpacingVertical = 10;
            optionSelection.ItemOrigin = new System.Drawing.Point(8, 0);
            // The editors are children of the option set, so their locations (x 140, y 0 and 28)
            // are relative to it and place each editor beside its own option item.
            optionSelection.Controls.AddRange(new Control[] { pyramidDetails, distributionDetails });
            #endregion
            #region pyramidDetails
            pyramidDetails.Location = new System.Drawing.Point(140, 0);
            pyramidDetails.Size = new System.Drawing.Size(55, 24);
            pyramidDetails.NumericType = NumericType.Double;
            pyramidDetails.MaskInput = "n.n";
            // Placeholder until AfterRecurrenceItem loads the real power from the curve.
            pyramidDetails.Value = 1d;
            pyramidDetails.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            // The enter/exit pair captures the value before editing so the exit handler can tell
            // whether the user actually changed it.
            this.pyramidDetails.BeforeEnterEditMode += new CancelEventHandler(pyramidDetails_BeforeEnterEditMode);
            this.pyramidDetails.AfterExitEditMode += new EventHandler(pyramidDetails_AfterExitEditMode);
            #endregion
            #region distributionDetails
            distributionDetails.Location = new System.Drawing.Point(140, 28);
            distributionDetails.Size = new System.Drawing.Size(55, 24);
            distributionDetails.NumericType = NumericType.Double;
            distributionDetails.MaskInput = "n.n";
            distributionDetails.Value = 1d;
            distributionDetails.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            this.distributionDetails.BeforeEnterEditMode += new CancelEventHandler(distributionDetails_BeforeEnterEditMode);
            this.distributionDetails.AfterExitEditMode += new EventHandler(distributionDetails_AfterExitEditMode);
            #endregion
            #region scurveDetails
            scurveGrouping.Location = new System.Drawing.Point(0, 0);
            scurveGrouping.Size = new System.Drawing.Size(210, 100);
            // Docked left so the graph, docked Fill, takes the remaining width.
            scurveGrouping.Dock = DockStyle.Left;
            scurveGrouping.Text = "SCurve details";
            scurveGrouping.Controls.Add(optionSelection);
            #endregion
            #region Graph
            graph.Location = new System.Drawing.Point(0, 0);
            graph.Size = new System.Drawing.Size(200, 300);
            graph.Dock = DockStyle.Fill;
            #endregion
            #region this
            // Order matters for docking: WinForms docks the control added last first, so the group
            // box claims the left edge and the graph fills what remains.
            this.Controls.AddRange(new System.Windows.Forms.Control[] { graph, scurveGrouping });
            #endregion this
            #region ViewRecurrences
            this.Name = "fixedCostRecurrencePanel";
            this.Text = "Fixed cost recurrence entry panel";
            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pyramidDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scurveGrouping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.distributionDetails)).EndInit();
            ResumeLayout(false);
            #endregion ViewRecurrences
            // Wired only after every control exists, so the base class's handlers find the option
            // set in place.
            RegisterEvents();
        }

        public override void AfterRecurrenceItem()
        {
            try
            {
                // While this is true, OnValueChanged ignores the option changes made below, so
                // loading an item never replaces its curve.
                loading = true;

                if (recurrenceItem is RecurrenceStyleSCurve)
                {
                    RecurrenceStyleSCurve recurrenceSCurve = (RecurrenceStyleSCurve)recurrenceItem;
                    // Any curve that is not a pyramid, including a null curve, takes the
                    // distribution branch and selects option "2".
                    if (recurrenceSCurve.scurve is SCurvePyramid)
                    {
                        optionSelection.Value = "1";
                        // Non-mathematical curves have no stored power, so a fixed value is shown
                        // instead: 0.8 for pyramid, 1.2 for distribution.
                        if (recurrenceSCurve.scurve is SCurveMathematical)
                            pyramidDetails.Value = ((SCurveMathematical)recurrenceSCurve.scurve).power;
                        else
                            pyramidDetails.Value = 0.8;
                        DisplaySCurveInput(true);
                    }
                    else
                    {
                        optionSelection.Value = "2";
                        if (recurrenceSCurve.scurve is SCurveMathematical)
                            distributionDetails.Value = ((SCurveMathematical)recurrenceSCurve.scurve).power;
                        else
                            distributionDetails.Value = 1.2;
                        DisplaySCurveInput(false);
                    }
                }
                // Called while loading is still true, so anything the base class sets also counts
                // as loading.
                base.AfterRecurrenceItem();

                loading = false;
            }
            catch (Exception err)
            {
                // Errors are logged and reported to the user instead of being rethrown to the
                // caller.
                Logger.Error("ViewSCurveRecurrence", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        #endregion constructor etc

        // ----------------------------------------
        // Event handling routines ...
        // ----------------------------------------
        #region Events
        public override void OnValueChanged(object optionDataValue)
        {
            try
            {
                if (loading) return;

                // SCurve requires a recurrenceItem
                if (recurrenceItem == null) return;

                RecurrenceRangeBase recurrenceRange = null;
                RecurrencePatternBase recurrencePattern = null;
                // Direct cast, so a recurrence item of another style throws here and is reported
                // by the catch below.
                RecurrenceStyleSCurve recurrenceSCurve = (RecurrenceStyleSCurve)recurrenceItem;

                // Events on the item stay disabled from here until after the base handler runs,
                // spanning the curve replacement and the restoring of range and timing.
                recurrenceSCurve.DisableEvents = true;

                // Range and timing are read before the curve is replaced and written back through
                // the Range and Timing setters afterwards.
                if (recurrenceSCurve.costRecurrence is CostRecurrenceRange)
                    recurrenceRange = ((CostRecurrenceRange)recurrenceSCurve.costRecurrence).recurrenceRange;

                if (recurrenceSCurve.costRecurrence != null && recurrenceSCurve.costRecurrence.recurrencePattern != null)
                    recurrencePattern = recurrenceSCurve.costRecurrence.recurrencePattern;

                // Each option change creates a fresh curve object, so any power edited on the
                // previous curve is not carried over.
                if (optionDataValue.ToString() == "2")
                {
                    DisplaySCurveInput(false);
                    recurrenceSCurve.SCurve = new SCurveDistribution();
                    // The editor is refreshed from the new curve's power, so it shows the new
                    // object's starting value rather than the old entry.
                    if (recurrenceSCurve.scurve is SCurveMathematical)
                        distributionDetails.Value = ((SCurveMathematical)recurrenceSCurve.scurve).power;
                }
                else
                {
                    DisplaySCurveInput(true);
                    recurrenceSCurve.SCurve = new SCurvePyramid();
                    if (recurrenceSCurve.scurve is SCurveMathematical)
                        pyramidDetails.Value = ((SCurveMathematical)recurrenceSCurve.scurve).power;
                }

                // Restored only for range-based cost recurrences that had a range before the swap.
                if (recurrenceRange != null && recurrenceSCurve.costRecurrence is CostRecurrenceRange)
                    ((CostRecurrenceRange)recurrenceSCurve.costRecurrence).Range = recurrenceRange;

                if (recurrencePattern != null && recurrenceSCurve.costRecurrence != null)
                    recurrenceSCurve.costRecurrence.Timing = recurrencePattern;

                base.OnValueChanged(optionDataValue);

                recurrenceSCurve.DisableEvents = false;
            }
            catch (Exception err)
            {
                Logger.Error("ViewSCurveRecurrence", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }
        #endregion Events

        // -----------------------------------------------
        // Display control ...
        // -----------------------------------------------
        #region display control
        // -----------------------------------------------
        // Handle the display of the SCurve inputs ...
        // -----------------------------------------------
        #region handle scurve input
        public void DisplaySCurveInput(bool displayPyramid)
        {
            // Exactly one editor is enabled at a time: true enables the pyramid editor, false
            // enables the distribution editor.
            pyramidDetails.Enabled = displayPyramid;
            distributionDetails.Enabled = !displayPyramid;
        }
        #endregion handle scurve input
        /// <summary>
        /// Writes through the Power property rather than the power field read elsewhere. It does
        /// nothing when the item is not an S-curve or its curve is null or not mathematical.
        /// </summary>
        private void ChangePower(double value)
        {
            if (recurrenceItem != null && recurrenceItem is RecurrenceStyleSCurve)
            {
                RecurrenceStyleSCurve recurrenceSCurve = (RecurrenceStyleSCurve)recurrenceItem;
                if (recurrenceSCurve.scurve == null)
                    return;
                if (recurrenceSCurve.scurve is SCurveMathematical)
                    ((SCurveMathematical)recurrenceSCurve.scurve).Power = value;
            }
        }

        private void pyramidDetails_BeforeEnterEditMode(Object sender, CancelEventArgs e)
        {
            pyramidOrigCellVal = pyramidDetails.Value;
        }

        private void pyramidDetails_AfterExitEditMode(Object sender, EventArgs e)
        {
            bool changed = false;
            Object cellVal = pyramidDetails.Value;

            // Both values must be non-null and unequal by Equals. Boxed doubles compare by value,
            // so 1.0 to 1.5 counts as a change, while re-entering 1.0 over 1.0 does not.
            if (cellVal != pyramidOrigCellVal
            && pyramidOrigCellVal != null
            && cellVal != null
            && !pyramidOrigCellVal.Equals(cellVal))
            {
                changed = true;
            }
            if (changed)
            {
                ChangePower(Convert.ToDouble(cellVal));
            }
            // Cleared so the next exit only compares against a value captured by a fresh enter.
            pyramidOrigCellVal = null;
            // Force recalculation
            BriveroState.Instance.MasterProject.Save();
        }

        private void distributionDetails_BeforeEnterEditMode(Object sender, CancelEventArgs e)
        {
            distributionOrigCellVal = distributionDetails.Value;
        }

        private void distributionDetails_AfterExitEditMode(Object sender, EventArgs e)
        {
            // Same flow as the pyramid handler, but exceptions from the power change or the save
            // are logged and shown.
            try
            {
                bool changed = false;
                Object cellVal = distributionDetails.Value;

                // Same change test as the pyramid editor: a null on either side or an equal value
                // means Power is left unchanged.
                if (cellVal != distributionOrigCellVal
                    && distributionOrigCellVal != null
                    && cellVal != null
                    && !distributionOrigCellVal.Equals(cellVal))
                {
                    changed = true;
                }
                if (changed)
                {
                    ChangePower(Convert.ToDouble(cellVal));
                }
                distributionOrigCellVal = null;
                // Force recalculation
                BriveroState.Instance.MasterProject.Save();
            }
            catch (Exception err)
            {
                Logger.Error("ViewSCurveRecurrence", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }
        #endregion display control
    }
}
