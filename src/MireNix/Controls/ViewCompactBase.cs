/*
 * Shows a one-line summary control: a caption label on the left and a drop-down button that pops
 * up a panel passed in by the caller. The constructor stores that panel, builds the label and
 * button, then sets the caption. Opening the button widens the panel to the button's width, tags
 * it with the button's name and wraps it in a new popup container. Closing clears the popup and
 * rewrites the button text from the panel's ToString, with the inherited loading flag raised only
 * during that rewrite.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;

namespace MireNix.Controls {
    #region ViewCompact 
    // *********************************** Compact DisplayControl
    public class ViewCompactBase : ViewDisplayBase {
        #region Built in members
        /// <summary>
        /// Supplied by the constructor and never created here; it is both the popup content and the
        /// source of the button's summary text.
        /// </summary>
        internal System.Windows.Forms.Panel assumptionDisplay;
        internal Infragistics.Win.Misc.UltraDropDownButton dropDownEntry;
        internal System.Windows.Forms.Label recurrenceLabel;
        /// <summary>
        /// Appearance given to the button so its text is left-aligned.
        /// </summary>
        private Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
        #endregion
        // ****************************************** Procedures *****************
        #region Windows Generated
        public ViewCompactBase(System.Windows.Forms.Panel panelToDisplay, string labelText) {
            this.assumptionDisplay = panelToDisplay;            
            // Must run before the label text is set, because the label is created inside this
            // method.
            InitaliseViewCompactBase();
            this.recurrenceLabel.Text = labelText;
        }
        /// <summary>
        /// Creates new controls on each call, so each call adds another label and button to this
        /// control.
        /// </summary>
        public void InitaliseViewCompactBase() {
            this.recurrenceLabel = new System.Windows.Forms.Label();            
            this.dropDownEntry = new Infragistics.Win.Misc.UltraDropDownButton();
            // recurrenceLabel
            this.recurrenceLabel.Location = new System.Drawing.Point(10, 2);
            this.recurrenceLabel.Size = new System.Drawing.Size(140, 22);
            this.recurrenceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // dropDownEntry
            this.dropDownEntry.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.appearance3.TextHAlign = Infragistics.Win.HAlign.Left;
            this.dropDownEntry.Appearance = appearance3;
            // The label spans x 10 to 150, and the 50-pixel button starts at x 150; anchored left
            // and right, it stretches as the control widens.
            this.dropDownEntry.Location = new System.Drawing.Point(150, 0);
            this.dropDownEntry.Name = "dropDownEntry";
            this.dropDownEntry.Size = new System.Drawing.Size(50, 24);
            this.dropDownEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            this.dropDownEntry.TabIndex = 0;
            this.dropDownEntry.Text = "Drop Down Entry...";
            this.dropDownEntry.WrapText = false;
            this.dropDownEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.dropDownEntry_DroppingDown);
            this.dropDownEntry.ClosedUp += new System.EventHandler(this.dropDownEntry_ClosedUp);

            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.recurrenceLabel, this.dropDownEntry});
            this.Height = 24;
        }// InitializeComponent
        #endregion
        // ******************************************************
        // Assumption Pop Up Controls

        #region DropDown loaders
        private Infragistics.Win.Misc.UltraPopupControlContainer UltraPopupControlContainerAssumptionDisplay() {
            // A new container is built on each drop-down, while the panel itself is reused and
            // keeps its state between openings.
            Infragistics.Win.Misc.UltraPopupControlContainer assumptionContainer =
                new Infragistics.Win.Misc.UltraPopupControlContainer();
            assumptionContainer.PopupControl = assumptionDisplay;
            return assumptionContainer;

        }
        /// <summary>
        /// Sizes the assumption display to the button and
        /// shows it as the popup of the drop down button.
        /// </summary>
        private void dropDownEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e) {
            // Sizing and tagging come before the popup item is attached, so the panel already has
            // the button's width when it appears.
            this.LoadAssumptionDisplay(this.dropDownEntry);
            this.dropDownEntry.PopupItemKey = "assumptionDisplay";
            this.dropDownEntry.PopupItem = this.UltraPopupControlContainerAssumptionDisplay();
        }
        private void dropDownEntry_ClosedUp(object sender, System.EventArgs e) {
            this.dropDownEntry.PopupItem = null;
            this.dropDownEntry.PopupItemKey = "";
            // The summary text is refreshed only after the popup closes, so edits made in the
            // panel show on the button at that point.
            this.DisplayAssumptionDetails();
        }
        #endregion

        // ******************************************* Procedures
        public void DisplayAssumptionDetails() {
            // Raised around the text update and lowered in finally, so it is cleared even when
            // ToString throws.
            loading = true;
            try {
                this.dropDownEntry.Text = this.assumptionDisplay.ToString();
            }
            catch (Exception e) {
                // Errors are shown in a message box owned by this control and are not thrown out
                // of the ClosedUp handler.
                System.Windows.Forms.MessageBox.Show(this,
                    "Error displaying details...\r" + e.Message.ToString());
            }
            finally {
                loading = false;
            }
        }
        private void LoadAssumptionDisplay(Infragistics.Win.Misc.UltraDropDownButton button) {
            assumptionDisplay.Width = button.Width;
            // Example: opened from this control's button, Tag becomes "dropDownEntry".
            assumptionDisplay.Tag = button.Name;   // place name here for use later on
        }
    }
    // ******************************** End Generic ViewCompact class
    #endregion
}
