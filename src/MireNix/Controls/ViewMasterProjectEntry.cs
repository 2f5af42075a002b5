/*
 * Shows a master project in a two-tab user control and writes the user's edits back into the same
 * object. Assigning MasterProject stores the project and fills every editor through
 * DisplayMasterProjectDetails. The drop-down buttons share one hidden PropertyGrid. When a button
 * drops down, the grid is pointed at a sub-object of the project and shown in a popup. When it
 * closes up, the button text is refreshed and, for the collection buttons, the dependent combo
 * lists are reloaded. The text editors and the hurdle editor save their value on entering edit
 * mode and write back on exit only if it changed. The combos write back on
 * SelectionChangeCommitted, either as the selected item object or as an enum cast from the
 * selected index.
 */
#region Directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;

using MireNix.Base;
using MireNix.Views;
using Brivero;
#endregion

namespace MireNix.Controls
{
    /// <summary>
    /// Fills its whole area with a tab control: "Details" holds the text fields, the person and
    /// address buttons and the "Defaults" group, and "Settings" holds the goals, rates, regions and
    /// week options.
    /// </summary>
    public class ViewMasterProjectEntry : ControlBase
    {
		#region Designer Generated Components
		private Infragistics.Win.Misc.UltraGroupBox groupSettings;

		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label statesRegionsLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label goalLabel;
        private Infragistics.Win.Misc.UltraDropDownButton addressEntry;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label addressLabel;
		private System.Windows.Forms.Label companyLabel;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor companyDetails;
		private System.Windows.Forms.Label descriptionLabel;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor producedForDetails;
		private System.Windows.Forms.Label label3;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor subjectDetails;
		private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private Infragistics.Win.Misc.UltraDropDownButton authorEntry;
        private System.Windows.Forms.Label label6;
		private Infragistics.Win.Misc.UltraDropDownButton managerEntry;
        #endregion

		private Infragistics.Win.UltraWinEditors.UltraTextEditor descriptionDetails;

		/// <summary>
		/// The project being edited, null until the MasterProject setter runs. The drop-down and
		/// combo handlers read it without a null check, so it must be set before the user can use
		/// those controls.
		/// </summary>
		private MireNix.Base.MasterProject masterProject = null;
		/// <summary>
		/// Value of descriptionDetails saved by BeforeEnterEditMode and reset to null by
		/// AfterExitEditMode. It is the baseline that decides whether Description is written back.
		/// </summary>
		private object descOrigCellVal = null;
		/// <summary>
		/// Baseline for producedForDetails, with the same enter and exit cycle as descOrigCellVal.
		/// </summary>
		private object producedForOrigCellVal = null;
		/// <summary>
		/// Baseline for companyDetails, with the same enter and exit cycle as descOrigCellVal.
		/// </summary>
		private object companyOrigCellVal = null;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor reportingStyleDetails;
		private System.Windows.Forms.Label reportingStyleLabel;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor stateRegionDetails;
		private System.Windows.Forms.Label stateRegionLabel;
		private System.Windows.Forms.Label hurdleRateLabel;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor hurdleAnnulisationDetails;
		private System.Windows.Forms.Label hurdleAnnulisationLabel;
		private System.Windows.Forms.Label cpiLabel;
		private System.Windows.Forms.Label consumptionTaxLabel;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cashRateDetails;
		private System.Windows.Forms.Label cashRateLabel;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor benchMarkDetails;
		private System.Windows.Forms.Label benchMarkLabel;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cpiDetails;
		private Infragistics.Win.Misc.UltraDropDownButton federalTaxesEntry;
		private Infragistics.Win.Misc.UltraDropDownButton goalsEntry;
		private Infragistics.Win.Misc.UltraDropDownButton ratesEntry;
		private Infragistics.Win.Misc.UltraDropDownButton statesRegionsEntry;
		private Infragistics.Win.Misc.UltraDropDownButton workingWeekEntry;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor hurdleRateDetails;
		/// <summary>
		/// Baseline for subjectDetails, with the same enter and exit cycle as descOrigCellVal.
		/// </summary>
		private object subjectOrigCellVal = null;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor weekRuleDetails;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor startingWeekDayDetails;
		private System.Windows.Forms.Label weekRuleLabel;
		private System.Windows.Forms.Label startingWeekDayLabel;
		/// <summary>
		/// Baseline for hurdleRateDetails, holding the percent value shown in the editor rather
		/// than the stored fraction.
		/// </summary>
		private object hurdleRateOrigCellVal = null;  

        /// <summary>
        /// The tabs take their appearance objects from ViewBriveroDCF, so both views share the same
        /// tab styling.
        /// </summary>
        public ViewMasterProjectEntry()
        {
			InitializeComponent();

			// Must follow InitializeComponent, which creates ultraTabControl1; before that call
			// the field is null.
			this.ultraTabControl1.Appearance = ViewBriveroDCF.Appearance;
			this.ultraTabControl1.ActiveTabAppearance = ViewBriveroDCF.ActiveTabAppearance;
			this.ultraTabControl1.SelectedTabAppearance = ViewBriveroDCF.SelectedTabAppearance;
        }
        #region Public Properties
        /// <summary>
        /// Write-only. Each assignment reloads every editor from the new project.
        /// </summary>
        public MireNix.Base.MasterProject MasterProject
        {
            set
            {
                this.masterProject = value;
                this.DisplayMasterProjectDetails();
            }
        }
            #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // components is never assigned by InitializeComponent, so this branch does not run and
            // only the base disposal applies.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#endregion
		#region Windows Designer Generated Code
		/// <summary>
		/// Builds the layout and wires each editor event to the handlers below. propertyGrid1
		/// starts hidden and is registered as a shared control of the tab control, so the popups
		/// can host it. hurdleRateDetails is limited to 0–100 with a percent mask, so it works in
		/// percent.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.authorEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.companyDetails = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.label6 = new System.Windows.Forms.Label();
			this.producedForDetails = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.label3 = new System.Windows.Forms.Label();
			this.managerEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.label4 = new System.Windows.Forms.Label();
			this.subjectDetails = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.companyLabel = new System.Windows.Forms.Label();
			this.addressEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.descriptionDetails = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.addressLabel = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.groupSettings = new Infragistics.Win.Misc.UltraGroupBox();
			this.hurdleRateDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.federalTaxesEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.reportingStyleDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.reportingStyleLabel = new System.Windows.Forms.Label();
			this.stateRegionDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.stateRegionLabel = new System.Windows.Forms.Label();
			this.hurdleRateLabel = new System.Windows.Forms.Label();
			this.hurdleAnnulisationDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.hurdleAnnulisationLabel = new System.Windows.Forms.Label();
			this.cpiDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.cpiLabel = new System.Windows.Forms.Label();
			this.consumptionTaxLabel = new System.Windows.Forms.Label();
			this.cashRateDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.cashRateLabel = new System.Windows.Forms.Label();
			this.benchMarkDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.benchMarkLabel = new System.Windows.Forms.Label();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.weekRuleDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.startingWeekDayDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.weekRuleLabel = new System.Windows.Forms.Label();
			this.startingWeekDayLabel = new System.Windows.Forms.Label();
			this.workingWeekEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.statesRegionsEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.ratesEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.goalsEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.statesRegionsLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.goalLabel = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.companyDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.producedForDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.subjectDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.descriptionDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupSettings)).BeginInit();
			this.groupSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.hurdleRateDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.reportingStyleDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stateRegionDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.hurdleAnnulisationDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cpiDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cashRateDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.benchMarkDetails)).BeginInit();
			this.ultraTabPageControl2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.weekRuleDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startingWeekDayDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
			this.ultraTabControl1.SuspendLayout();
			this.ultraTabSharedControlsPage1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.authorEntry);
			this.ultraTabPageControl1.Controls.Add(this.companyDetails);
			this.ultraTabPageControl1.Controls.Add(this.label6);
			this.ultraTabPageControl1.Controls.Add(this.producedForDetails);
			this.ultraTabPageControl1.Controls.Add(this.label3);
			this.ultraTabPageControl1.Controls.Add(this.managerEntry);
			this.ultraTabPageControl1.Controls.Add(this.label4);
			this.ultraTabPageControl1.Controls.Add(this.subjectDetails);
			this.ultraTabPageControl1.Controls.Add(this.companyLabel);
			this.ultraTabPageControl1.Controls.Add(this.addressEntry);
			this.ultraTabPageControl1.Controls.Add(this.descriptionDetails);
			this.ultraTabPageControl1.Controls.Add(this.descriptionLabel);
			this.ultraTabPageControl1.Controls.Add(this.addressLabel);
			this.ultraTabPageControl1.Controls.Add(this.label5);
			this.ultraTabPageControl1.Controls.Add(this.groupSettings);
			this.ultraTabPageControl1.Controls.Add(this.propertyGrid1);
			this.ultraTabPageControl1.Location = new System.Drawing.Point(2, 21);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(438, 433);
			// 
			// authorEntry
			// 
			appearance13.TextHAlign = Infragistics.Win.HAlign.Left;
			this.authorEntry.Appearance = appearance13;
			this.authorEntry.Location = new System.Drawing.Point(105, 145);
			this.authorEntry.Name = "authorEntry";
			this.authorEntry.Size = new System.Drawing.Size(325, 25);
			this.authorEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.authorEntry.TabIndex = 5;
			this.authorEntry.Text = "Author";
			this.authorEntry.WrapText = false;
			this.authorEntry.ClosedUp += new System.EventHandler(this.authorEntry_ClosedUp);
			this.authorEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.authorEntry_DroppingDown);
			// 
			// companyDetails
			// 
			this.companyDetails.Location = new System.Drawing.Point(105, 90);
			this.companyDetails.Name = "companyDetails";
			this.companyDetails.Size = new System.Drawing.Size(325, 21);
			this.companyDetails.TabIndex = 3;
			this.companyDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.companyDetails_BeforeEnterEditMode);
			this.companyDetails.AfterExitEditMode += new System.EventHandler(this.companyDetails_AfterExitEditMode);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(5, 175);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(100, 25);
			this.label6.TabIndex = 42;
			this.label6.Text = "Manager:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// producedForDetails
			// 
			this.producedForDetails.Location = new System.Drawing.Point(105, 65);
			this.producedForDetails.Name = "producedForDetails";
			this.producedForDetails.Size = new System.Drawing.Size(325, 21);
			this.producedForDetails.TabIndex = 2;
			this.producedForDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.producedForDetails_BeforeEnterEditMode);
			this.producedForDetails.AfterExitEditMode += new System.EventHandler(this.producedForDetails_AfterExitEditMode);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(5, 65);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 25);
			this.label3.TabIndex = 35;
			this.label3.Text = "Produced For:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// managerEntry
			// 
			appearance2.TextHAlign = Infragistics.Win.HAlign.Left;
			this.managerEntry.Appearance = appearance2;
			this.managerEntry.Location = new System.Drawing.Point(105, 175);
			this.managerEntry.Name = "managerEntry";
			this.managerEntry.Size = new System.Drawing.Size(325, 25);
			this.managerEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.managerEntry.TabIndex = 6;
			this.managerEntry.Text = "Address";
			this.managerEntry.WrapText = false;
			this.managerEntry.ClosedUp += new System.EventHandler(this.managerEntry_ClosedUp);
			this.managerEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.managerEntry_DroppingDown);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(5, 115);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 25);
			this.label4.TabIndex = 37;
			this.label4.Text = "Subject:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// subjectDetails
			// 
			this.subjectDetails.Location = new System.Drawing.Point(105, 115);
			this.subjectDetails.Name = "subjectDetails";
			this.subjectDetails.Size = new System.Drawing.Size(325, 21);
			this.subjectDetails.TabIndex = 4;
			this.subjectDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.subjectDetails_BeforeEnterEditMode);
			this.subjectDetails.AfterExitEditMode += new System.EventHandler(this.subjectDetails_AfterExitEditMode);
			// 
			// companyLabel
			// 
			this.companyLabel.Location = new System.Drawing.Point(5, 90);
			this.companyLabel.Name = "companyLabel";
			this.companyLabel.Size = new System.Drawing.Size(100, 25);
			this.companyLabel.TabIndex = 31;
			this.companyLabel.Text = "Company:";
			this.companyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// addressEntry
			// 
			appearance4.TextHAlign = Infragistics.Win.HAlign.Left;
			this.addressEntry.Appearance = appearance4;
			this.addressEntry.Location = new System.Drawing.Point(105, 35);
			this.addressEntry.Name = "addressEntry";
			this.addressEntry.Size = new System.Drawing.Size(325, 25);
			this.addressEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.addressEntry.TabIndex = 1;
			this.addressEntry.Text = "Address";
			this.addressEntry.WrapText = false;
			this.addressEntry.ClosedUp += new System.EventHandler(this.addressEntry_ClosedUp);
			this.addressEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.addressEntry_DroppingDown);
			// 
			// descriptionDetails
			// 
			this.descriptionDetails.Location = new System.Drawing.Point(105, 5);
			this.descriptionDetails.Name = "descriptionDetails";
			this.descriptionDetails.Size = new System.Drawing.Size(325, 21);
			this.descriptionDetails.TabIndex = 0;
			this.descriptionDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.descriptionDetails_BeforeEnterEditMode);
			this.descriptionDetails.AfterExitEditMode += new System.EventHandler(this.descriptionDetails_AfterExitEditMode);
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Location = new System.Drawing.Point(5, 5);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(100, 25);
			this.descriptionLabel.TabIndex = 33;
			this.descriptionLabel.Text = "Description:";
			this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// addressLabel
			// 
			this.addressLabel.Location = new System.Drawing.Point(5, 35);
			this.addressLabel.Name = "addressLabel";
			this.addressLabel.Size = new System.Drawing.Size(100, 25);
			this.addressLabel.TabIndex = 30;
			this.addressLabel.Text = "Address:";
			this.addressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(5, 145);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 25);
			this.label5.TabIndex = 40;
			this.label5.Text = "Author:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupSettings
			// 
			this.groupSettings.Controls.Add(this.hurdleRateDetails);
			this.groupSettings.Controls.Add(this.federalTaxesEntry);
			this.groupSettings.Controls.Add(this.reportingStyleDetails);
			this.groupSettings.Controls.Add(this.reportingStyleLabel);
			this.groupSettings.Controls.Add(this.stateRegionDetails);
			this.groupSettings.Controls.Add(this.stateRegionLabel);
			this.groupSettings.Controls.Add(this.hurdleRateLabel);
			this.groupSettings.Controls.Add(this.hurdleAnnulisationDetails);
			this.groupSettings.Controls.Add(this.hurdleAnnulisationLabel);
			this.groupSettings.Controls.Add(this.cpiDetails);
			this.groupSettings.Controls.Add(this.cpiLabel);
			this.groupSettings.Controls.Add(this.consumptionTaxLabel);
			this.groupSettings.Controls.Add(this.cashRateDetails);
			this.groupSettings.Controls.Add(this.cashRateLabel);
			this.groupSettings.Controls.Add(this.benchMarkDetails);
			this.groupSettings.Controls.Add(this.benchMarkLabel);
			this.groupSettings.Location = new System.Drawing.Point(0, 205);
			this.groupSettings.Name = "groupSettings";
			this.groupSettings.Size = new System.Drawing.Size(435, 225);
			this.groupSettings.SupportThemes = false;
			this.groupSettings.TabIndex = 7;
			this.groupSettings.Text = "Defaults";
			// 
			// hurdleRateDetails
			// 
			this.hurdleRateDetails.Location = new System.Drawing.Point(140, 145);
			this.hurdleRateDetails.MaskInput = "nnn.nn%";
			this.hurdleRateDetails.MaxValue = 100;
			this.hurdleRateDetails.MinValue = 0;
			this.hurdleRateDetails.Name = "hurdleRateDetails";
			this.hurdleRateDetails.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.hurdleRateDetails.Size = new System.Drawing.Size(75, 21);
			this.hurdleRateDetails.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
			this.hurdleRateDetails.TabIndex = 13;
			this.hurdleRateDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.hurdleRateDetails_BeforeEnterEditMode);
			this.hurdleRateDetails.AfterExitEditMode += new System.EventHandler(this.hurdleRateDetails_AfterExitEditMode);
			// 
			// federalTaxesEntry
			// 
			appearance5.TextHAlign = Infragistics.Win.HAlign.Left;
			this.federalTaxesEntry.Appearance = appearance5;
			this.federalTaxesEntry.Location = new System.Drawing.Point(140, 70);
			this.federalTaxesEntry.Name = "federalTaxesEntry";
			this.federalTaxesEntry.Size = new System.Drawing.Size(285, 25);
			this.federalTaxesEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.federalTaxesEntry.TabIndex = 10;
			this.federalTaxesEntry.Text = "Federal Taxes";
			this.federalTaxesEntry.WrapText = false;
			this.federalTaxesEntry.ClosedUp += new System.EventHandler(this.federalTaxesEntry_ClosedUp);
			this.federalTaxesEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.federalTaxesEntry_DroppingDown);
			// 
			// reportingStyleDetails
			// 
			this.reportingStyleDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.reportingStyleDetails.Location = new System.Drawing.Point(140, 170);
			this.reportingStyleDetails.Name = "reportingStyleDetails";
			this.reportingStyleDetails.Size = new System.Drawing.Size(285, 21);
			this.reportingStyleDetails.TabIndex = 14;
			this.reportingStyleDetails.SelectionChangeCommitted += new System.EventHandler(this.reportingStyleDetails_SelectionChangeCommitted);
			// 
			// reportingStyleLabel
			// 
			this.reportingStyleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.reportingStyleLabel.Location = new System.Drawing.Point(5, 170);
			this.reportingStyleLabel.Name = "reportingStyleLabel";
			this.reportingStyleLabel.Size = new System.Drawing.Size(128, 25);
			this.reportingStyleLabel.TabIndex = 75;
			this.reportingStyleLabel.Text = "Reporting Style:";
			this.reportingStyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// stateRegionDetails
			// 
			this.stateRegionDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.stateRegionDetails.Location = new System.Drawing.Point(140, 195);
			this.stateRegionDetails.Name = "stateRegionDetails";
			this.stateRegionDetails.Size = new System.Drawing.Size(285, 21);
			this.stateRegionDetails.TabIndex = 15;
			this.stateRegionDetails.SelectionChangeCommitted += new System.EventHandler(this.stateRegionDetails_SelectionChangeCommitted);
			// 
			// stateRegionLabel
			// 
			this.stateRegionLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.stateRegionLabel.Location = new System.Drawing.Point(5, 195);
			this.stateRegionLabel.Name = "stateRegionLabel";
			this.stateRegionLabel.Size = new System.Drawing.Size(130, 25);
			this.stateRegionLabel.TabIndex = 73;
			this.stateRegionLabel.Text = "State / Region:";
			this.stateRegionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// hurdleRateLabel
			// 
			this.hurdleRateLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.hurdleRateLabel.Location = new System.Drawing.Point(5, 145);
			this.hurdleRateLabel.Name = "hurdleRateLabel";
			this.hurdleRateLabel.Size = new System.Drawing.Size(128, 25);
			this.hurdleRateLabel.TabIndex = 71;
			this.hurdleRateLabel.Text = "Hurdle Rate:";
			this.hurdleRateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// hurdleAnnulisationDetails
			// 
			this.hurdleAnnulisationDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.hurdleAnnulisationDetails.Location = new System.Drawing.Point(140, 120);
			this.hurdleAnnulisationDetails.Name = "hurdleAnnulisationDetails";
			this.hurdleAnnulisationDetails.Size = new System.Drawing.Size(285, 21);
			this.hurdleAnnulisationDetails.TabIndex = 12;
			this.hurdleAnnulisationDetails.SelectionChangeCommitted += new System.EventHandler(this.hurdleAnnulisationDetails_SelectionChangeCommitted);
			// 
			// hurdleAnnulisationLabel
			// 
			this.hurdleAnnulisationLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.hurdleAnnulisationLabel.Location = new System.Drawing.Point(5, 120);
			this.hurdleAnnulisationLabel.Name = "hurdleAnnulisationLabel";
			this.hurdleAnnulisationLabel.Size = new System.Drawing.Size(128, 24);
			this.hurdleAnnulisationLabel.TabIndex = 69;
			this.hurdleAnnulisationLabel.Text = "Hurdle Annualization:";
			this.hurdleAnnulisationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cpiDetails
			// 
			this.cpiDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.cpiDetails.Location = new System.Drawing.Point(140, 95);
			this.cpiDetails.Name = "cpiDetails";
			this.cpiDetails.Size = new System.Drawing.Size(285, 21);
			this.cpiDetails.TabIndex = 11;
			this.cpiDetails.SelectionChangeCommitted += new System.EventHandler(this.cpiDetails_SelectionChangeCommitted);
			// 
			// cpiLabel
			// 
			this.cpiLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cpiLabel.Location = new System.Drawing.Point(5, 95);
			this.cpiLabel.Name = "cpiLabel";
			this.cpiLabel.Size = new System.Drawing.Size(128, 25);
			this.cpiLabel.TabIndex = 67;
			this.cpiLabel.Text = "CPI:";
			this.cpiLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// consumptionTaxLabel
			// 
			this.consumptionTaxLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.consumptionTaxLabel.Location = new System.Drawing.Point(5, 70);
			this.consumptionTaxLabel.Name = "consumptionTaxLabel";
			this.consumptionTaxLabel.Size = new System.Drawing.Size(128, 24);
			this.consumptionTaxLabel.TabIndex = 66;
			this.consumptionTaxLabel.Text = "Consumption Tax:";
			this.consumptionTaxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cashRateDetails
			// 
			this.cashRateDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.cashRateDetails.Location = new System.Drawing.Point(140, 45);
			this.cashRateDetails.Name = "cashRateDetails";
			this.cashRateDetails.Size = new System.Drawing.Size(285, 21);
			this.cashRateDetails.TabIndex = 9;
			this.cashRateDetails.SelectionChangeCommitted += new System.EventHandler(this.cashRateDetails_SelectionChangeCommitted);
			// 
			// cashRateLabel
			// 
			this.cashRateLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cashRateLabel.Location = new System.Drawing.Point(5, 45);
			this.cashRateLabel.Name = "cashRateLabel";
			this.cashRateLabel.Size = new System.Drawing.Size(128, 25);
			this.cashRateLabel.TabIndex = 64;
			this.cashRateLabel.Text = "Cash Rate:";
			this.cashRateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// benchMarkDetails
			// 
			this.benchMarkDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.benchMarkDetails.Location = new System.Drawing.Point(140, 20);
			this.benchMarkDetails.Name = "benchMarkDetails";
			this.benchMarkDetails.Size = new System.Drawing.Size(285, 21);
			this.benchMarkDetails.TabIndex = 8;
			this.benchMarkDetails.SelectionChangeCommitted += new System.EventHandler(this.benchMarkDetails_SelectionChangeCommitted);
			// 
			// benchMarkLabel
			// 
			this.benchMarkLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.benchMarkLabel.Location = new System.Drawing.Point(5, 20);
			this.benchMarkLabel.Name = "benchMarkLabel";
			this.benchMarkLabel.Size = new System.Drawing.Size(128, 25);
			this.benchMarkLabel.TabIndex = 62;
			this.benchMarkLabel.Text = "Bench Mark:";
			this.benchMarkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.Add(this.weekRuleDetails);
			this.ultraTabPageControl2.Controls.Add(this.startingWeekDayDetails);
			this.ultraTabPageControl2.Controls.Add(this.weekRuleLabel);
			this.ultraTabPageControl2.Controls.Add(this.startingWeekDayLabel);
			this.ultraTabPageControl2.Controls.Add(this.workingWeekEntry);
			this.ultraTabPageControl2.Controls.Add(this.statesRegionsEntry);
			this.ultraTabPageControl2.Controls.Add(this.ratesEntry);
			this.ultraTabPageControl2.Controls.Add(this.goalsEntry);
			this.ultraTabPageControl2.Controls.Add(this.statesRegionsLabel);
			this.ultraTabPageControl2.Controls.Add(this.label1);
			this.ultraTabPageControl2.Controls.Add(this.goalLabel);
			this.ultraTabPageControl2.Controls.Add(this.label2);
			this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(438, 433);
			// 
			// weekRuleDetails
			// 
			this.weekRuleDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.weekRuleDetails.Location = new System.Drawing.Point(130, 155);
			this.weekRuleDetails.Name = "weekRuleDetails";
			this.weekRuleDetails.Size = new System.Drawing.Size(132, 21);
			this.weekRuleDetails.TabIndex = 44;
			this.weekRuleDetails.SelectionChangeCommitted += new System.EventHandler(this.weekRuleDetails_SelectionChangeCommitted);
			// 
			// startingWeekDayDetails
			// 
			this.startingWeekDayDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.startingWeekDayDetails.Location = new System.Drawing.Point(130, 125);
			this.startingWeekDayDetails.Name = "startingWeekDayDetails";
			this.startingWeekDayDetails.Size = new System.Drawing.Size(132, 21);
			this.startingWeekDayDetails.TabIndex = 43;
			this.startingWeekDayDetails.SelectionChangeCommitted += new System.EventHandler(this.startingWeekDayDetails_SelectionChangeCommitted);
			// 
			// weekRuleLabel
			// 
			this.weekRuleLabel.Location = new System.Drawing.Point(5, 155);
			this.weekRuleLabel.Name = "weekRuleLabel";
			this.weekRuleLabel.Size = new System.Drawing.Size(120, 24);
			this.weekRuleLabel.TabIndex = 42;
			this.weekRuleLabel.Text = "Week Rule:";
			this.weekRuleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// startingWeekDayLabel
			// 
			this.startingWeekDayLabel.Location = new System.Drawing.Point(5, 125);
			this.startingWeekDayLabel.Name = "startingWeekDayLabel";
			this.startingWeekDayLabel.Size = new System.Drawing.Size(120, 24);
			this.startingWeekDayLabel.TabIndex = 41;
			this.startingWeekDayLabel.Text = "Starting Week Day:";
			this.startingWeekDayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// workingWeekEntry
			// 
			appearance7.TextHAlign = Infragistics.Win.HAlign.Left;
			this.workingWeekEntry.Appearance = appearance7;
			this.workingWeekEntry.Location = new System.Drawing.Point(130, 95);
			this.workingWeekEntry.Name = "workingWeekEntry";
			this.workingWeekEntry.Size = new System.Drawing.Size(305, 25);
			this.workingWeekEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.workingWeekEntry.TabIndex = 40;
			this.workingWeekEntry.Text = "Working Week";
			this.workingWeekEntry.WrapText = false;
			this.workingWeekEntry.ClosedUp += new System.EventHandler(this.workingWeekEntry_ClosedUp);
			this.workingWeekEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.workingWeekEntry_DroppingDown);
			// 
			// statesRegionsEntry
			// 
			appearance8.TextHAlign = Infragistics.Win.HAlign.Left;
			this.statesRegionsEntry.Appearance = appearance8;
			this.statesRegionsEntry.Location = new System.Drawing.Point(130, 65);
			this.statesRegionsEntry.Name = "statesRegionsEntry";
			this.statesRegionsEntry.Size = new System.Drawing.Size(305, 25);
			this.statesRegionsEntry.TabIndex = 39;
			this.statesRegionsEntry.Text = "States or Regions";
			this.statesRegionsEntry.WrapText = false;
			this.statesRegionsEntry.Click += new System.EventHandler(this.statesRegionsEntry_Click);
			this.statesRegionsEntry.ClosedUp += new System.EventHandler(this.statesRegionsEntry_ClosedUp);
			this.statesRegionsEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.statesRegionsEntry_DroppingDown);
			// 
			// ratesEntry
			// 
			appearance11.TextHAlign = Infragistics.Win.HAlign.Left;
			this.ratesEntry.Appearance = appearance11;
			this.ratesEntry.Location = new System.Drawing.Point(130, 35);
			this.ratesEntry.Name = "ratesEntry";
			this.ratesEntry.Size = new System.Drawing.Size(305, 25);
			this.ratesEntry.TabIndex = 38;
			this.ratesEntry.Text = "Rates";
			this.ratesEntry.WrapText = false;
			this.ratesEntry.Click += new System.EventHandler(this.ratesEntry_Click);
			this.ratesEntry.ClosedUp += new System.EventHandler(this.ratesEntry_ClosedUp);
			this.ratesEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.ratesEntry_DroppingDown);
			// 
			// goalsEntry
			// 
			appearance6.TextHAlign = Infragistics.Win.HAlign.Left;
			this.goalsEntry.Appearance = appearance6;
			this.goalsEntry.Location = new System.Drawing.Point(130, 5);
			this.goalsEntry.Name = "goalsEntry";
			this.goalsEntry.Size = new System.Drawing.Size(305, 25);
			this.goalsEntry.TabIndex = 37;
			this.goalsEntry.Text = "Goals";
			this.goalsEntry.WrapText = false;
			this.goalsEntry.Click += new System.EventHandler(this.goalsEntry_Click);
			this.goalsEntry.ClosedUp += new System.EventHandler(this.goalsEntry_ClosedUp);
			this.goalsEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.goalsEntry_DroppingDown);
			// 
			// statesRegionsLabel
			// 
			this.statesRegionsLabel.Location = new System.Drawing.Point(5, 65);
			this.statesRegionsLabel.Name = "statesRegionsLabel";
			this.statesRegionsLabel.Size = new System.Drawing.Size(120, 25);
			this.statesRegionsLabel.TabIndex = 33;
			this.statesRegionsLabel.Text = "States or Regions:";
			this.statesRegionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 25);
			this.label1.TabIndex = 31;
			this.label1.Text = "Rates:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// goalLabel
			// 
			this.goalLabel.Location = new System.Drawing.Point(5, 5);
			this.goalLabel.Name = "goalLabel";
			this.goalLabel.Size = new System.Drawing.Size(120, 25);
			this.goalLabel.TabIndex = 29;
			this.goalLabel.Text = "Goals:";
			this.goalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(5, 95);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 25);
			this.label2.TabIndex = 35;
			this.label2.Text = "Working Week:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.propertyGrid1.HelpBackColor = System.Drawing.Color.Khaki;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(260, 230);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid1.Size = new System.Drawing.Size(170, 190);
			this.propertyGrid1.TabIndex = 7;
			this.propertyGrid1.Text = "propertyGrid";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid1.Visible = false;
			// 
			// ultraTabControl1
			// 
			this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
			this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
			this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
			this.ultraTabControl1.Name = "ultraTabControl1";
			this.ultraTabControl1.SharedControls.AddRange(new System.Windows.Forms.Control[] {
																								 this.propertyGrid1});
			this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.ultraTabControl1.Size = new System.Drawing.Size(442, 456);
			this.ultraTabControl1.TabIndex = 0;
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "Details";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			ultraTab2.Text = "Settings";
			this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
																									  ultraTab1,
																									  ultraTab2});
			this.ultraTabControl1.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2003;
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Controls.Add(this.propertyGrid1);
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(438, 433);
			// 
			// ViewMasterProjectEntry
			// 
			this.Controls.Add(this.ultraTabControl1);
			this.Name = "ViewMasterProjectEntry";
			this.Size = new System.Drawing.Size(442, 456);
			this.ultraTabPageControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.companyDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.producedForDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.subjectDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.descriptionDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupSettings)).EndInit();
			this.groupSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.hurdleRateDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.reportingStyleDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stateRegionDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.hurdleAnnulisationDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cpiDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cashRateDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.benchMarkDetails)).EndInit();
			this.ultraTabPageControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.weekRuleDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.startingWeekDayDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
			this.ultraTabControl1.ResumeLayout(false);
			this.ultraTabSharedControlsPage1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Every display string comes from ToString, ItemsDisplay or WeekDisplay on the project's
        /// members. Address, Author, Manager and FederalTaxes are used unchecked and must be
        /// non-null.
        /// </summary>
        private void DisplayMasterProjectDetails()
        {
            this.addressEntry.Text = masterProject.Address.ToString();
            this.descriptionDetails.Text = masterProject.Description;
			this.companyDetails.Text = masterProject.Company;
			this.producedForDetails.Text = masterProject.ProducedFor;
			this.subjectDetails.Text = masterProject.Subject;
            this.authorEntry.Text = masterProject.Author.ToString();
            this.managerEntry.Text = masterProject.Manager.ToString();
            this.federalTaxesEntry.Text = masterProject.FederalTaxes.ToString();
			// Hurdle is stored as a fraction and shown as a percent. For example, 0.075 becomes
			// 7.5 in the editor.
			hurdleRateDetails.Value = Convert.ToDecimal(masterProject.Hurdle * 100.0);

            // With no benchmark set, LoadBenchMarkDetails is skipped entirely, so the benchmark
            // list and the goals button text stay as they were.
            if (masterProject.BenchMark != null)
            {
                this.LoadBenchMarkDetails();
            }
            if (masterProject.Rates != null)
            {
                this.LoadRateDetails();
            }

            // These two run unconditionally because they list enum names, not project collections.
            this.LoadHurdleAnnulisation();
            this.LoadReportStyles();

            if (masterProject.states != null)
            {
                this.LoadStateRegions();
            }

            // With no working week, the button keeps its previous text.
            if (masterProject.WorkingWeek != null)
            {
                workingWeekEntry.Text = masterProject.WorkingWeek.WeekDisplay();
            }

            this.LoadWeekDayStartingDetails();
            this.LoadWeekRuleDetails();
        }
        /// <summary>
        /// Edits made in the grid apply directly to the selected Address object, so no write-back
        /// step is needed. The grid takes the button's width and a third of this control's height.
        /// </summary>
        private void addressEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.propertyGrid1.SelectedObject = this.masterProject.Address;
            this.propertyGrid1.Size = new Size(this.addressEntry.Width, this.Height / 3);
            this.addressEntry.PopupItemKey = "propertyGrid1";
            this.addressEntry.PopupItem = this.UltraPopupControlContainerPropertyGrid();
        }
        /// <summary>
        /// Shows the edited address, then detaches the popup so the next drop-down installs a fresh
        /// container.
        /// </summary>
        private void addressEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.addressEntry.Text = masterProject.Address.ToString();
            this.addressEntry.PopupItem = null;
            this.addressEntry.PopupItemKey = "";
        }		
        /// <summary>
        /// Each call creates a new container, but all of them host the same propertyGrid1 instance.
        /// </summary>
        private Infragistics.Win.Misc.UltraPopupControlContainer UltraPopupControlContainerPropertyGrid()
        {
            return new Infragistics.Win.Misc.UltraPopupControlContainer
            {
                PopupControl = this.propertyGrid1
            };
        }

        /// <summary>
        /// Same popup cycle as the address button, applied to the Author object.
        /// </summary>
        private void authorEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.propertyGrid1.SelectedObject = this.masterProject.Author;
            this.propertyGrid1.Size = new Size(this.authorEntry.Width, this.Height / 3);
            this.authorEntry.PopupItemKey = "propertyGrid1";
            this.authorEntry.PopupItem = this.UltraPopupControlContainerPropertyGrid();
        }
        /// <summary>
        /// Refreshes the author text after grid edits and detaches the popup.
        /// </summary>
        private void authorEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.authorEntry.Text = masterProject.Author.ToString();
            this.authorEntry.PopupItem = null;
            this.authorEntry.PopupItemKey = "";
        }
        /// <summary>
        /// Same popup cycle as the address button, applied to the Manager object.
        /// </summary>
        private void managerEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.propertyGrid1.SelectedObject = this.masterProject.Manager;
            this.propertyGrid1.Size = new Size(this.managerEntry.Width, this.Height / 3);
            this.managerEntry.PopupItemKey = "propertyGrid1";
            this.managerEntry.PopupItem = this.UltraPopupControlContainerPropertyGrid();
        }
        /// <summary>
        /// Refreshes the manager text after grid edits and detaches the popup.
        /// </summary>
        private void managerEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.managerEntry.Text = masterProject.Manager.ToString();
            this.managerEntry.PopupItem = null;
            this.managerEntry.PopupItemKey = "";
        }
		/// <summary>
		/// Saves the baseline that the exit handler compares against.
		/// </summary>
		private void descriptionDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.descOrigCellVal = descriptionDetails.Value;
		}

		/// <summary>
		/// Writes back only when the value changed. For example, "Alpha" edited to "Beta" is
		/// written as the editor's Text. If the baseline or the new value is null, nothing is
		/// written.
		/// </summary>
		private void descriptionDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool valueChanged = false;

			object val = this.descriptionDetails.Value;
			// Reference inequality alone would treat equal but separate string instances as
			// changed, so Equals makes the final decision.
			if ((val != this.descOrigCellVal) &&
				(null != this.descOrigCellVal) &&
				(null != val) &&
				(!this.descOrigCellVal.Equals(val)))
			{
				valueChanged = true;
			}

			if (valueChanged && (this.masterProject != null))
			{
				this.masterProject.Description = this.descriptionDetails.Text;
			}
			// Clearing the baseline keeps a later exit without a matching enter from comparing
			// against a stale value.
			this.descOrigCellVal = null;
		}
		/// <summary>
		/// Saves the baseline for the "Produced For" field.
		/// </summary>
		private void producedForDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.producedForOrigCellVal = this.producedForDetails.Value;
		}

		/// <summary>
		/// Same change test as the description field, writing ProducedFor.
		/// </summary>
		private void producedForDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool valueChanged = false;

			object val = this.producedForDetails.Value;
			if ((val != this.producedForOrigCellVal) &&
			   (null != this.producedForOrigCellVal) &&
			   (null != val) &&
			   (!this.producedForOrigCellVal.Equals(val)))
			{
				valueChanged = true;
			}

			if (valueChanged && (this.masterProject != null))
			{
				this.masterProject.ProducedFor = this.producedForDetails.Text;
			}
			this.producedForOrigCellVal = null;
		}

		/// <summary>
		/// Saves the baseline for the company field.
		/// </summary>
		private void companyDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.companyOrigCellVal = this.companyDetails.Value;
		}

		/// <summary>
		/// Same change test as the description field, writing Company.
		/// </summary>
		private void companyDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool valueChanged = false;

			object val = this.companyDetails.Value;
			if ((val != this.companyOrigCellVal) &&
				(null != this.companyOrigCellVal) &&
				(null != val) &&
				(!this.companyOrigCellVal.Equals(val)))
			{
				valueChanged = true;
			}

			if (valueChanged && (this.masterProject != null))
			{
				this.masterProject.Company = this.companyDetails.Text;
			}
			this.companyOrigCellVal = null;
		}

		/// <summary>
		/// Saves the baseline for the subject field.
		/// </summary>
		private void subjectDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.subjectOrigCellVal = this.subjectDetails.Value;
		}

		/// <summary>
		/// Same change test as the description field, writing Subject.
		/// </summary>
		private void subjectDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool valueChanged = false;

			object val = this.subjectDetails.Value;
			if ((val != this.subjectOrigCellVal) &&
				(null != this.subjectOrigCellVal) &&
				(null != val) &&
				(!this.subjectOrigCellVal.Equals(val)))
			{
				valueChanged = true;
			}

			if (valueChanged && (this.masterProject != null))
			{
				this.masterProject.Subject = this.subjectDetails.Text;
			}
			this.subjectOrigCellVal = null;
		}

        #region Settings
        /// <summary>
        /// Same popup cycle as the address button, but the grid uses half this control's height
        /// instead of a third.
        /// </summary>
        private void federalTaxesEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.propertyGrid1.SelectedObject = this.masterProject.FederalTaxes;
            this.propertyGrid1.Size = new Size(this.federalTaxesEntry.Width, this.Height / 2);
            this.federalTaxesEntry.PopupItemKey = "propertyGrid1";
            this.federalTaxesEntry.PopupItem = this.UltraPopupControlContainerPropertyGrid();
        }
        /// <summary>
        /// Refreshes the federal taxes text after grid edits and detaches the popup.
        /// </summary>
        private void federalTaxesEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.federalTaxesEntry.Text = masterProject.FederalTaxes.ToString();
            this.federalTaxesEntry.PopupItem = null;
            this.federalTaxesEntry.PopupItemKey = "";
        }

        /// <summary>
        /// Fills the benchmark combo with the Goal objects themselves, so a committed selection's
        /// Value is a Goal. The text is cleared before the items are replaced, and then set to the
        /// current benchmark's string to show it.
        /// </summary>
        private void LoadBenchMarkDetails()
        {
            this.benchMarkDetails.Text = "";
            this.benchMarkDetails.Items.Clear();
            foreach (MireNix.Model.Goal goal in masterProject.goals)
            {
                this.benchMarkDetails.Items.Add(goal);
            }
            this.benchMarkDetails.Text = masterProject.BenchMark == null ? "" : masterProject.BenchMark.ToString();

            // The goals button summary is refreshed here too, because goalsEntry_ClosedUp also
            // calls this method.
            this.goalsEntry.Text = masterProject.goals.ItemsDisplay();
        }

        /// <summary>
        /// Both combos receive the same rate objects, so CPI and the cash rate choose from one
        /// list. Runs at load and again after the rates popup closes.
        /// </summary>
        private void LoadRateDetails()
        {
            this.cpiDetails.Text = "";
            this.cashRateDetails.Text = "";
            this.cpiDetails.Items.Clear();
            this.cashRateDetails.Items.Clear();
            foreach (MireNix.Model.Rate rate in masterProject.rates)
            {
                this.cpiDetails.Items.Add(rate);
                this.cashRateDetails.Items.Add(rate);
            }
            this.cpiDetails.Text = masterProject.CPI == null ? "" : masterProject.CPI.ToString();
            this.cashRateDetails.Text = masterProject.CashRate.ToString();
            this.ratesEntry.Text = masterProject.Rates.ItemsDisplay();
        }

        private void LoadHurdleAnnulisation()
        {
            // Enum.GetNames returns names in order of underlying value. Position i therefore
            // matches value i only when the enum's values run 0, 1, 2 and so on. The commit
            // handler relies on this when it casts SelectedIndex.
            foreach (var option in Enum.GetNames(typeof(Brivero.DCF.RateAnualisationEnum)))
            {
                this.hurdleAnnulisationDetails.Items.Add(option);
            }

            this.hurdleAnnulisationDetails.Text = masterProject.HurdleAnnualisation.ToString();
        }
		/// <summary>
		/// DayOfWeek runs from Sunday = 0 to Saturday = 6. Choosing "Monday" gives index 1, which
		/// casts back to DayOfWeek.Monday.
		/// </summary>
		private void LoadWeekDayStartingDetails()
		{
			foreach (var option in Enum.GetNames(typeof(System.DayOfWeek)))
			{
				this.startingWeekDayDetails.Items.Add(option);
			}

			this.startingWeekDayDetails.Text = masterProject.WeekDayStarting.ToString();
		}
		/// <summary>
		/// CalendarWeekRule has FirstDay = 0, FirstFullWeek = 1 and FirstFourDayWeek = 2. Index 2
		/// therefore maps back to FirstFourDayWeek.
		/// </summary>
		private void LoadWeekRuleDetails()
		{
			foreach (var option in Enum.GetNames(typeof(System.Globalization.CalendarWeekRule)))
			{
				this.weekRuleDetails.Items.Add(option);
			}

			this.weekRuleDetails.Text = masterProject.WeekRule.ToString();
		}

        /// <summary>
        /// Lists report style names in value order, for the index cast in
        /// reportingStyleDetails_SelectionChangeCommitted.
        /// </summary>
        private void LoadReportStyles()
        {
            foreach (var option in Enum.GetNames(typeof(ReportTypeEnum)))
            {
                this.reportingStyleDetails.Items.Add(option);
            }

            this.reportingStyleDetails.Text = masterProject.ReportStyle.ToString();
        }

        /// <summary>
        /// Refills the combo with State objects so a committed Value can be assigned directly. Also
        /// runs after the regions popup closes.
        /// </summary>
        private void LoadStateRegions()
        {
            this.stateRegionDetails.Text = "";
            this.stateRegionDetails.Items.Clear();
            foreach (MireNix.Model.State state in masterProject.states)
            {
                this.stateRegionDetails.Items.Add(state);
            }
            stateRegionDetails.Text = masterProject.StateRegion.ToString();
            this.statesRegionsEntry.Text = masterProject.states.ItemsDisplay();
        }
        /// <summary>
        /// The type test skips the assignment when Value is null or not a Goal.
        /// </summary>
        private void benchMarkDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (benchMarkDetails.Value is MireNix.Model.Goal)
            {
                masterProject.BenchMark = (MireNix.Model.Goal)benchMarkDetails.Value;
            }
        }

        /// <summary>
        /// Opens the grid on the goals collection at half this control's height.
        /// </summary>
        private void goalsEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.propertyGrid1.SelectedObject = this.masterProject.Goals;
            this.propertyGrid1.Size = new Size(this.goalsEntry.Width, this.Height / 2);
            this.goalsEntry.PopupItemKey = "propertyGrid1";
            this.goalsEntry.PopupItem = this.UltraPopupControlContainerPropertyGrid();
        }
        /// <summary>
        /// Reloads the benchmark list so the combo offers any goals added or changed in the grid.
        /// </summary>
        private void goalsEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.goalsEntry.Text = masterProject.Goals.ItemsDisplay();
            this.goalsEntry.PopupItem = null;
            this.goalsEntry.PopupItemKey = "";
            this.LoadBenchMarkDetails();
        }
        private void goalsEntry_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Opens the grid on the working week object at half this control's height.
        /// </summary>
        private void workingWeekEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.propertyGrid1.SelectedObject = this.masterProject.WorkingWeek;
            this.propertyGrid1.Size = new Size(this.workingWeekEntry.Width, this.Height / 2);
            this.workingWeekEntry.PopupItemKey = "propertyGrid1";
            this.workingWeekEntry.PopupItem = this.UltraPopupControlContainerPropertyGrid();
        }
        /// <summary>
        /// Refreshes the working week text from WeekDisplay after grid edits and detaches the
        /// popup.
        /// </summary>
        private void workingWeekEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.workingWeekEntry.Text = masterProject.WorkingWeek.WeekDisplay();
            this.workingWeekEntry.PopupItem = null;
            this.workingWeekEntry.PopupItemKey = "";
        }

        /// <summary>
        /// The type test skips the assignment when Value is null or not a Rate.
        /// </summary>
        private void cashRateDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (cashRateDetails.Value is MireNix.Model.Rate)
            {
                masterProject.CashRate = (MireNix.Model.Rate)cashRateDetails.Value;
            }
        }

        /// <summary>
        /// Opens the grid on the rates collection at half this control's height.
        /// </summary>
        private void ratesEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.propertyGrid1.SelectedObject = this.masterProject.Rates;
            this.propertyGrid1.Size = new Size(this.ratesEntry.Width, this.Height / 2);
            this.ratesEntry.PopupItemKey = "propertyGrid1";
            this.ratesEntry.PopupItem = this.UltraPopupControlContainerPropertyGrid();
        }
        /// <summary>
        /// Reloads the CPI and cash rate combos so they list the edited rates.
        /// </summary>
        private void ratesEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.ratesEntry.Text = masterProject.Rates.ItemsDisplay();
            this.ratesEntry.PopupItem = null;
            this.ratesEntry.PopupItemKey = "";
            this.LoadRateDetails();
        }
        /// <summary>
        /// Opens a modal collection dialog. Disposal is explicit because a form shown with
        /// ShowDialog is not disposed when it closes.
        /// </summary>
        private void ratesEntry_Click(object sender, System.EventArgs e)
        {
            ViewCollectionDetails pge = new ViewCollectionDetails();
            pge.ShowDialog();
            pge.Dispose();
        }

        /// <summary>
        /// Opens the grid on StateRegions at half this control's height.
        /// </summary>
        private void statesRegionsEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.propertyGrid1.SelectedObject = this.masterProject.StateRegions;
            this.propertyGrid1.Size = new Size(this.statesRegionsEntry.Width, this.Height / 2);
            this.statesRegionsEntry.PopupItemKey = "propertyGrid1";
            this.statesRegionsEntry.PopupItem = this.UltraPopupControlContainerPropertyGrid();
        }
        /// <summary>
        /// Reloads the region combo so it lists the edited regions.
        /// </summary>
        private void statesRegionsEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.statesRegionsEntry.Text = masterProject.StateRegions.ItemsDisplay();
            this.statesRegionsEntry.PopupItem = null;
            this.statesRegionsEntry.PopupItemKey = "";
            this.LoadStateRegions();
        }
        /// <summary>
        /// Opens the same modal collection dialog as the rates button and disposes it after it
        /// closes.
        /// </summary>
        private void statesRegionsEntry_Click(object sender, System.EventArgs e)
        {
            ViewCollectionDetails pge = new ViewCollectionDetails();
            pge.ShowDialog();
            pge.Dispose();
        }
        #endregion

        /// <summary>
        /// Casts the list position straight to the enum, relying on the value-ordered names added
        /// in LoadHurdleAnnulisation.
        /// </summary>
        private void hurdleAnnulisationDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            int val = this.hurdleAnnulisationDetails.SelectedIndex;
            masterProject.HurdleAnnualisation = (Brivero.DCF.RateAnualisationEnum)val;
        }
        /// <summary>
        /// Casts the list position straight to ReportTypeEnum, relying on the value-ordered names
        /// added in LoadReportStyles.
        /// </summary>
        private void reportingStyleDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            int val = this.reportingStyleDetails.SelectedIndex;
            masterProject.ReportStyle = (ReportTypeEnum)val;
        }
        /// <summary>
        /// The type test skips the assignment when Value is null or not a State.
        /// </summary>
        private void stateRegionDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (stateRegionDetails.Value is MireNix.Model.State)
            {
                masterProject.StateRegion = (MireNix.Model.State)stateRegionDetails.Value;
            }
        }

        /// <summary>
        /// Same typed write-back as the cash rate, setting CPI.
        /// </summary>
        private void cpiDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            if (cpiDetails.Value is MireNix.Model.Rate)
            {
                masterProject.CPI = (MireNix.Model.Rate)cpiDetails.Value;
            }
        }

		/// <summary>
		/// Saves the percent value before editing.
		/// </summary>
		private void hurdleRateDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.hurdleRateOrigCellVal = hurdleRateDetails.Value;
		}

		/// <summary>
		/// Uses the same change test as the text fields, then converts percent to fraction. For
		/// example, 12.5 is stored as 0.125. The editor's 0–100 range keeps Hurdle between 0 and 1.
		/// </summary>
		private void hurdleRateDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool valueChanged = false;

			object val = this.hurdleRateDetails.Value;
			if ((val != this.hurdleRateOrigCellVal) &&
				(null != this.hurdleRateOrigCellVal) &&
				(null != val) &&
				(!this.hurdleRateOrigCellVal.Equals(val)))
			{
				valueChanged = true;
			}

			if (valueChanged)
			{
				double hurdRate = Convert.ToDouble(val);
				hurdRate = hurdRate / 100.0;
				if ((this.masterProject != null))
				{
					this.masterProject.Hurdle = hurdRate;
				}
			}
			this.hurdleRateOrigCellVal = null;
		}

		/// <summary>
		/// The index maps to DayOfWeek because LoadWeekDayStartingDetails added the names in value
		/// order.
		/// </summary>
		private void startingWeekDayDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			int val = this.startingWeekDayDetails.SelectedIndex;
			masterProject.WeekDayStarting = (System.DayOfWeek)val;
		}
		/// <summary>
		/// The index maps to CalendarWeekRule for the same value-order reason as the starting day.
		/// </summary>
		private void weekRuleDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			int val = this.weekRuleDetails.SelectedIndex;
			masterProject.WeekRule = (System.Globalization.CalendarWeekRule)val;
		}
    }
}
