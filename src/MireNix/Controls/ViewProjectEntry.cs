/*
 * Shows one project's fields on a two-tab editor and writes the user's edits straight back to that
 * project object. Assigning Project stores it and calls DisplayProjectDetails, which fills the
 * editors while the loading flag holds back the handlers that would write values back. Each
 * assumption button opens the shared assumptionDisplay panel: LoadAssumptionDisplay stores the
 * button's Name in the panel's Tag, and the checkbox and drop-down handlers switch on that Tag to
 * choose which project property to set. Collection buttons instead open the shared property grid
 * on a project member, and every ClosedUp handler detaches its popup and refreshes the displayed
 * text. Text and date editors snapshot their value on entering edit mode and push a change only
 * when the value on exit differs.
 */
namespace MireNix.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Globalization;
	using System.Threading;
	using Infragistics.Win.UltraWinTabControl;
	using MireNix.Views;
	using MireNix.Base;
	using MireNix.Model;
	using MireNix.Helper;
	using Brivero.DCF;
	using Brivero;

	/// <summary>
	/// Project editor - which displays the current project details - via the details ViewProjectEntry page.
	/// </summary>
	public class ViewProjectEntry : MireNix.Controls.ControlBase
	{
		#region fields
		private System.Windows.Forms.Label stopLabel;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor stopDetails;
		private System.Windows.Forms.Label startLabel;
		private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor startDetails;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor descriptionDetails;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Label ledgerLabel;
		/// <summary>
		/// The project being edited; set only through the Project setter and released on dispose.
		/// Handlers that read it without a null check rely on a project having been assigned first.
		/// </summary>
		Base.Project project;
		/// <summary>
		/// Description value captured when editing starts; compared on exit to tell whether the
		/// text really changed, then reset to null.
		/// </summary>
		private object descOrigCellVal;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		/// <summary>
		/// ultraTabControl1_Click hands one of these two pages to the active ViewProject to record
		/// which tab is in use.
		/// </summary>
		public Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		public Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor weekRuleDetails;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor startingWeekDayDetails;
		private System.Windows.Forms.Label weekRuleLabel;
		private System.Windows.Forms.Label startingWeekDayLabel;
		private Infragistics.Win.Misc.UltraDropDownButton workingWeekEntry;
		private Infragistics.Win.Misc.UltraDropDownButton statesRegionsEntry;
		private Infragistics.Win.Misc.UltraDropDownButton ratesEntry;
		private Infragistics.Win.Misc.UltraDropDownButton goalsEntry;
		private System.Windows.Forms.Label statesRegionsLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label goalLabel;
		private System.Windows.Forms.Label label2;
		private Infragistics.Win.Misc.UltraGroupBox groupSettings;
		private Infragistics.Win.Misc.UltraDropDownButton federalTaxesEntry;
		private System.Windows.Forms.Label reportingStyleLabel;
		private System.Windows.Forms.Label stateRegionLabel;
		private System.Windows.Forms.Label hurdleRateLabel;
		private System.Windows.Forms.Label hurdleAnnulisationLabel;
		private System.Windows.Forms.Label cpiLabel;
		private System.Windows.Forms.Label consumptionTaxLabel;
		private System.Windows.Forms.Label cashRateLabel;
		private System.Windows.Forms.Label benchMarkLabel;
		private Infragistics.Win.Misc.UltraDropDownButton ledgerEntry;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Sits in the tab control's shared controls and is reused as the popup body for the ledger
		/// and collection buttons; its SelectedObject and Size are replaced on each drop-down.
		/// </summary>
		public System.Windows.Forms.PropertyGrid propertyGrid1;
		private Infragistics.Win.Misc.UltraDropDownButton benchMarkEntry;
		private Infragistics.Win.Misc.UltraDropDownButton cashRateEntry;
		private Infragistics.Win.Misc.UltraDropDownButton cpiEntry;
		private Infragistics.Win.Misc.UltraDropDownButton hurdleAnnulisationEntry;
		private Infragistics.Win.Misc.UltraDropDownButton reportingStyleEntry;
		private Infragistics.Win.Misc.UltraDropDownButton stateRegionEntry;
		/// <summary>
		/// Panel reused as the popup for every assumption button; its Tag holds the Name of the
		/// button that opened it, which the checkbox and drop-down handlers switch on.
		/// </summary>
		private System.Windows.Forms.Panel assumptionDisplay;
		/// <summary>
		/// Only one of dropDownDetails and percentageDetails is visible at a time: the numeric
		/// editor for the hurdle rate, the list for the other list-based assumptions.
		/// dropDownDetails.Tag is "empty" when its only item is a placeholder message.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraComboEditor dropDownDetails;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor percentageDetails;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor useMasterProjectAssumption;
		private Infragistics.Win.Misc.UltraDropDownButton hurdleRateEntry;
		private Infragistics.Win.Misc.UltraDropDownButton consumptionTaxEntry;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private Infragistics.Win.Misc.UltraDropDownButton financingEntry;
		private System.Windows.Forms.Label label6;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor financierDetails;
		private System.ComponentModel.Container components;
		/// <summary>
		/// Snapshots of the start date, stop date and percentage editors taken when each enters
		/// edit mode; the matching AfterExitEditMode handler compares against them and then resets
		/// them to null.
		/// </summary>
		private object startOrigCellVal;
		private object stopOrigCellVal;
		private object percentageOrigCellVal;
		private System.Windows.Forms.Label timingLabel;
		/// <summary>
		/// True while editors are being filled from the project;
		/// useMasterProjectAssumption_CheckedChanged skips its write-back and
		/// dropDownDetails_SelectionChangeCommitted returns early while it is set.
		/// </summary>
		private bool loading = false;
		/// <summary>
		/// Suffixes appended to each assumption button's text to show where the value comes from,
		/// e.g. a cash rate shown as its ToString() followed by " (project assumption)".
		/// </summary>
		string displayMasterProject = " (master project assumption)";
		string displayProject = " (project assumption)";
		#endregion

		#region constructors
		/// <summary>
		/// Initializes a new instance of the project editor.
		/// </summary>
		public ViewProjectEntry()
		{
			// InitializeComponent must run first because it creates ultraTabControl1, whose
			// appearances are then replaced with shared ones from ViewBriveroDCF; the selected-tab
			// style uses SelectedTabAppearanceInProject.
			InitializeComponent();
			this.ultraTabControl1.Appearance = MireNix.Views.ViewBriveroDCF.Appearance;
			this.ultraTabControl1.ActiveTabAppearance = MireNix.Views.ViewBriveroDCF.ActiveTabAppearance;
			this.ultraTabControl1.SelectedTabAppearance = MireNix.Views.ViewBriveroDCF.SelectedTabAppearanceInProject;
		}

		/// <summary>
		/// Disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup only runs when disposing is true; the base class Dispose always
			// runs.
			if (disposing)
			{
				// Only the reference is released; the project object itself is not disposed by
				// this control.
				project = null;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance70 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance71 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance73 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.timingLabel = new System.Windows.Forms.Label();
			this.ledgerEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.groupSettings = new Infragistics.Win.Misc.UltraGroupBox();
			this.financierDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.label5 = new System.Windows.Forms.Label();
			this.stateRegionEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.reportingStyleEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.hurdleRateEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.hurdleAnnulisationEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.cpiEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.cashRateEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.benchMarkEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.federalTaxesEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.reportingStyleLabel = new System.Windows.Forms.Label();
			this.stateRegionLabel = new System.Windows.Forms.Label();
			this.hurdleRateLabel = new System.Windows.Forms.Label();
			this.hurdleAnnulisationLabel = new System.Windows.Forms.Label();
			this.cpiLabel = new System.Windows.Forms.Label();
			this.consumptionTaxLabel = new System.Windows.Forms.Label();
			this.cashRateLabel = new System.Windows.Forms.Label();
			this.benchMarkLabel = new System.Windows.Forms.Label();
			this.descriptionDetails = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.startDetails = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.stopLabel = new System.Windows.Forms.Label();
			this.stopDetails = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.startLabel = new System.Windows.Forms.Label();
			this.ledgerLabel = new System.Windows.Forms.Label();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.assumptionDisplay = new System.Windows.Forms.Panel();
			this.useMasterProjectAssumption = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.label4 = new System.Windows.Forms.Label();
			this.dropDownDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.percentageDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.financingEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.label6 = new System.Windows.Forms.Label();
			this.consumptionTaxEntry = new Infragistics.Win.Misc.UltraDropDownButton();
			this.label3 = new System.Windows.Forms.Label();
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
			this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupSettings)).BeginInit();
			this.groupSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.financierDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.descriptionDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stopDetails)).BeginInit();
			this.assumptionDisplay.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dropDownDetails)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.percentageDetails)).BeginInit();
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
			this.ultraTabPageControl1.Controls.Add(this.timingLabel);
			this.ultraTabPageControl1.Controls.Add(this.ledgerEntry);
			this.ultraTabPageControl1.Controls.Add(this.groupSettings);
			this.ultraTabPageControl1.Controls.Add(this.descriptionDetails);
			this.ultraTabPageControl1.Controls.Add(this.descriptionLabel);
			this.ultraTabPageControl1.Controls.Add(this.startDetails);
			this.ultraTabPageControl1.Controls.Add(this.stopLabel);
			this.ultraTabPageControl1.Controls.Add(this.stopDetails);
			this.ultraTabPageControl1.Controls.Add(this.startLabel);
			this.ultraTabPageControl1.Controls.Add(this.ledgerLabel);
			this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(441, 362);
			// 
			// timingLabel
			// 
			this.timingLabel.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.timingLabel.BackColor = System.Drawing.Color.LemonChiffon;
			this.timingLabel.Location = new System.Drawing.Point(245, 30);
			this.timingLabel.Name = "timingLabel";
			this.timingLabel.Size = new System.Drawing.Size(190, 49);
			this.timingLabel.TabIndex = 45;
			this.timingLabel.Text = "timing details";
			this.timingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ledgerEntry
			// 
			this.ledgerEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance38.TextHAlign = Infragistics.Win.HAlign.Left;
			this.ledgerEntry.Appearance = appearance38;
			this.ledgerEntry.BackColor = System.Drawing.Color.White;
			this.ledgerEntry.Location = new System.Drawing.Point(140, 80);
			this.ledgerEntry.Name = "ledgerEntry";
			this.ledgerEntry.Size = new System.Drawing.Size(295, 25);
			this.ledgerEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.ledgerEntry.TabIndex = 4;
			this.ledgerEntry.Text = "Ledger Details";
			this.ledgerEntry.WrapText = false;
			this.ledgerEntry.ClosedUp += new System.EventHandler(this.ledgerEntry_ClosedUp);
			this.ledgerEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.ledgerEntry_DroppingDown);
			// 
			// groupSettings
			// 
			this.groupSettings.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupSettings.BackColor = System.Drawing.Color.White;
			this.groupSettings.Controls.Add(this.financierDetails);
			this.groupSettings.Controls.Add(this.label5);
			this.groupSettings.Controls.Add(this.stateRegionEntry);
			this.groupSettings.Controls.Add(this.reportingStyleEntry);
			this.groupSettings.Controls.Add(this.hurdleRateEntry);
			this.groupSettings.Controls.Add(this.hurdleAnnulisationEntry);
			this.groupSettings.Controls.Add(this.cpiEntry);
			this.groupSettings.Controls.Add(this.cashRateEntry);
			this.groupSettings.Controls.Add(this.benchMarkEntry);
			this.groupSettings.Controls.Add(this.federalTaxesEntry);
			this.groupSettings.Controls.Add(this.reportingStyleLabel);
			this.groupSettings.Controls.Add(this.stateRegionLabel);
			this.groupSettings.Controls.Add(this.hurdleRateLabel);
			this.groupSettings.Controls.Add(this.hurdleAnnulisationLabel);
			this.groupSettings.Controls.Add(this.cpiLabel);
			this.groupSettings.Controls.Add(this.consumptionTaxLabel);
			this.groupSettings.Controls.Add(this.cashRateLabel);
			this.groupSettings.Controls.Add(this.benchMarkLabel);
			this.groupSettings.Location = new System.Drawing.Point(0, 110);
			this.groupSettings.Name = "groupSettings";
			this.groupSettings.Size = new System.Drawing.Size(440, 252);
			this.groupSettings.SupportThemes = false;
			this.groupSettings.TabIndex = 43;
			this.groupSettings.Text = "Defaults";
			// 
			// financierDetails
			// 
			this.financierDetails.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.financierDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.financierDetails.Location = new System.Drawing.Point(140, 120);
			this.financierDetails.Name = "financierDetails";
			this.financierDetails.Size = new System.Drawing.Size(295, 21);
			this.financierDetails.TabIndex = 81;
			this.financierDetails.SelectionChangeCommitted += new System.EventHandler(this.financierDetails_SelectionChangeCommitted);
			// 
			// label5
			// 
			this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label5.Location = new System.Drawing.Point(5, 120);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(128, 25);
			this.label5.TabIndex = 80;
			this.label5.Text = "Financier:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// stateRegionEntry
			// 
			this.stateRegionEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance43.TextHAlign = Infragistics.Win.HAlign.Left;
			this.stateRegionEntry.Appearance = appearance43;
			this.stateRegionEntry.Location = new System.Drawing.Point(140, 220);
			this.stateRegionEntry.Name = "stateRegionEntry";
			this.stateRegionEntry.Size = new System.Drawing.Size(295, 24);
			this.stateRegionEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.stateRegionEntry.TabIndex = 13;
			this.stateRegionEntry.Text = "State or Region";
			this.stateRegionEntry.WrapText = false;
			this.stateRegionEntry.ClosedUp += new System.EventHandler(this.stateRegionEntry_ClosedUp);
			this.stateRegionEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.stateRegionEntry_DroppingDown);
			// 
			// reportingStyleEntry
			// 
			this.reportingStyleEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance44.TextHAlign = Infragistics.Win.HAlign.Left;
			this.reportingStyleEntry.Appearance = appearance44;
			this.reportingStyleEntry.Location = new System.Drawing.Point(140, 195);
			this.reportingStyleEntry.Name = "reportingStyleEntry";
			this.reportingStyleEntry.Size = new System.Drawing.Size(295, 24);
			this.reportingStyleEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.reportingStyleEntry.TabIndex = 12;
			this.reportingStyleEntry.Text = "Reporting Style";
			this.reportingStyleEntry.WrapText = false;
			this.reportingStyleEntry.ClosedUp += new System.EventHandler(this.reportingStyleEntry_ClosedUp);
			this.reportingStyleEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.reportingStyleEntry_DroppingDown);
			// 
			// hurdleRateEntry
			// 
			this.hurdleRateEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance45.TextHAlign = Infragistics.Win.HAlign.Left;
			this.hurdleRateEntry.Appearance = appearance45;
			this.hurdleRateEntry.Location = new System.Drawing.Point(140, 170);
			this.hurdleRateEntry.Name = "hurdleRateEntry";
			this.hurdleRateEntry.Size = new System.Drawing.Size(295, 24);
			this.hurdleRateEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.hurdleRateEntry.TabIndex = 11;
			this.hurdleRateEntry.Text = "Hurdle Rate";
			this.hurdleRateEntry.WrapText = false;
			this.hurdleRateEntry.ClosedUp += new System.EventHandler(this.hurdleRateEntry_ClosedUp);
			this.hurdleRateEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.hurdleRateEntry_DroppingDown);
			// 
			// hurdleAnnulisationEntry
			// 
			this.hurdleAnnulisationEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance49.TextHAlign = Infragistics.Win.HAlign.Left;
			this.hurdleAnnulisationEntry.Appearance = appearance49;
			this.hurdleAnnulisationEntry.Location = new System.Drawing.Point(140, 145);
			this.hurdleAnnulisationEntry.Name = "hurdleAnnulisationEntry";
			this.hurdleAnnulisationEntry.Size = new System.Drawing.Size(295, 24);
			this.hurdleAnnulisationEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.hurdleAnnulisationEntry.TabIndex = 10;
			this.hurdleAnnulisationEntry.Text = "Hurdle Annulisation";
			this.hurdleAnnulisationEntry.WrapText = false;
			this.hurdleAnnulisationEntry.ClosedUp += new System.EventHandler(this.hurdleAnnulisationEntry_ClosedUp);
			this.hurdleAnnulisationEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.hurdleAnnulisationEntry_DroppingDown);
			// 
			// cpiEntry
			// 
			this.cpiEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance50.TextHAlign = Infragistics.Win.HAlign.Left;
			this.cpiEntry.Appearance = appearance50;
			this.cpiEntry.Location = new System.Drawing.Point(140, 95);
			this.cpiEntry.Name = "cpiEntry";
			this.cpiEntry.Size = new System.Drawing.Size(295, 24);
			this.cpiEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.cpiEntry.TabIndex = 8;
			this.cpiEntry.Text = "CPI";
			this.cpiEntry.WrapText = false;
			this.cpiEntry.ClosedUp += new System.EventHandler(this.cpiEntry_ClosedUp);
			this.cpiEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.cpiEntry_DroppingDown);
			// 
			// cashRateEntry
			// 
			this.cashRateEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance54.TextHAlign = Infragistics.Win.HAlign.Left;
			this.cashRateEntry.Appearance = appearance54;
			this.cashRateEntry.Location = new System.Drawing.Point(140, 45);
			this.cashRateEntry.Name = "cashRateEntry";
			this.cashRateEntry.Size = new System.Drawing.Size(295, 24);
			this.cashRateEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.cashRateEntry.TabIndex = 6;
			this.cashRateEntry.Text = "Cash Rate";
			this.cashRateEntry.WrapText = false;
			this.cashRateEntry.ClosedUp += new System.EventHandler(this.cashRateEntry_ClosedUp);
			this.cashRateEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.cashRateEntry_DroppingDown);
			// 
			// benchMarkEntry
			// 
			this.benchMarkEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance60.TextHAlign = Infragistics.Win.HAlign.Left;
			this.benchMarkEntry.Appearance = appearance60;
			this.benchMarkEntry.Location = new System.Drawing.Point(140, 20);
			this.benchMarkEntry.Name = "benchMarkEntry";
			this.benchMarkEntry.Size = new System.Drawing.Size(295, 24);
			this.benchMarkEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.benchMarkEntry.TabIndex = 5;
			this.benchMarkEntry.Text = "Bench Mark";
			this.benchMarkEntry.WrapText = false;
			this.benchMarkEntry.ClosedUp += new System.EventHandler(this.benchMarkEntry_ClosedUp);
			this.benchMarkEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.benchMarkEntry_DroppingDown);
			// 
			// federalTaxesEntry
			// 
			this.federalTaxesEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance63.TextHAlign = Infragistics.Win.HAlign.Left;
			this.federalTaxesEntry.Appearance = appearance63;
			this.federalTaxesEntry.Location = new System.Drawing.Point(140, 70);
			this.federalTaxesEntry.Name = "federalTaxesEntry";
			this.federalTaxesEntry.Size = new System.Drawing.Size(295, 24);
			this.federalTaxesEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.federalTaxesEntry.TabIndex = 7;
			this.federalTaxesEntry.Text = "Federal Taxes";
			this.federalTaxesEntry.WrapText = false;
			this.federalTaxesEntry.ClosedUp += new System.EventHandler(this.federalTaxesEntry_ClosedUp);
			this.federalTaxesEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.federalTaxesEntry_DroppingDown);
			// 
			// reportingStyleLabel
			// 
			this.reportingStyleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.reportingStyleLabel.Location = new System.Drawing.Point(5, 195);
			this.reportingStyleLabel.Name = "reportingStyleLabel";
			this.reportingStyleLabel.Size = new System.Drawing.Size(128, 25);
			this.reportingStyleLabel.TabIndex = 75;
			this.reportingStyleLabel.Text = "Reporting Style:";
			this.reportingStyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// stateRegionLabel
			// 
			this.stateRegionLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.stateRegionLabel.Location = new System.Drawing.Point(5, 220);
			this.stateRegionLabel.Name = "stateRegionLabel";
			this.stateRegionLabel.Size = new System.Drawing.Size(130, 25);
			this.stateRegionLabel.TabIndex = 73;
			this.stateRegionLabel.Text = "State / Region:";
			this.stateRegionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// hurdleRateLabel
			// 
			this.hurdleRateLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.hurdleRateLabel.Location = new System.Drawing.Point(5, 170);
			this.hurdleRateLabel.Name = "hurdleRateLabel";
			this.hurdleRateLabel.Size = new System.Drawing.Size(128, 25);
			this.hurdleRateLabel.TabIndex = 71;
			this.hurdleRateLabel.Text = "Hurdle Rate:";
			this.hurdleRateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// hurdleAnnulisationLabel
			// 
			this.hurdleAnnulisationLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.hurdleAnnulisationLabel.Location = new System.Drawing.Point(5, 145);
			this.hurdleAnnulisationLabel.Name = "hurdleAnnulisationLabel";
			this.hurdleAnnulisationLabel.Size = new System.Drawing.Size(128, 25);
			this.hurdleAnnulisationLabel.TabIndex = 69;
			this.hurdleAnnulisationLabel.Text = "Hurdle Annulisation:";
			this.hurdleAnnulisationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cpiLabel
			// 
			this.cpiLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cpiLabel.Location = new System.Drawing.Point(5, 95);
			this.cpiLabel.Name = "cpiLabel";
			this.cpiLabel.Size = new System.Drawing.Size(128, 25);
			this.cpiLabel.TabIndex = 67;
			this.cpiLabel.Text = "CPI: ";
			this.cpiLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// consumptionTaxLabel
			// 
			this.consumptionTaxLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.consumptionTaxLabel.Location = new System.Drawing.Point(5, 70);
			this.consumptionTaxLabel.Name = "consumptionTaxLabel";
			this.consumptionTaxLabel.Size = new System.Drawing.Size(128, 25);
			this.consumptionTaxLabel.TabIndex = 66;
			this.consumptionTaxLabel.Text = "Consumption Tax:";
			this.consumptionTaxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
			// descriptionDetails
			// 
			this.descriptionDetails.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.descriptionDetails.Location = new System.Drawing.Point(140, 5);
			this.descriptionDetails.Name = "descriptionDetails";
			this.descriptionDetails.Size = new System.Drawing.Size(295, 21);
			this.descriptionDetails.TabIndex = 1;
			this.descriptionDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.descriptionDetails_BeforeEnterEditMode);
			this.descriptionDetails.AfterExitEditMode += new System.EventHandler(this.descriptionDetails_AfterExitEditMode);
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.BackColor = System.Drawing.Color.White;
			this.descriptionLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.descriptionLabel.Location = new System.Drawing.Point(5, 5);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(130, 24);
			this.descriptionLabel.TabIndex = 17;
			this.descriptionLabel.Text = "Description:";
			this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// startDetails
			// 
			this.startDetails.DateTime = new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
			this.startDetails.DateTime = System.DateTime.Today;
			this.startDetails.Location = new System.Drawing.Point(140, 30);
			this.startDetails.Name = "startDetails";
			this.startDetails.Size = new System.Drawing.Size(100, 21);
			this.startDetails.TabIndex = 2;
			this.startDetails.Value = new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
			this.startDetails.Value = System.DateTime.Today;
			this.startDetails.AfterExitEditMode += new System.EventHandler(this.startDetails_AfterExitEditMode);
			this.startDetails.AfterCloseUp += new System.EventHandler(this.startDetails_AfterCloseUp);
			this.startDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.startDetails_BeforeEnterEditMode);
			// 
			// stopLabel
			// 
			this.stopLabel.BackColor = System.Drawing.Color.White;
			this.stopLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.stopLabel.Location = new System.Drawing.Point(5, 55);
			this.stopLabel.Name = "stopLabel";
			this.stopLabel.Size = new System.Drawing.Size(130, 24);
			this.stopLabel.TabIndex = 23;
			this.stopLabel.Text = "Project Stops on:";
			this.stopLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// stopDetails
			// 
			this.stopDetails.DateTime = new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
			this.stopDetails.DateTime = System.DateTime.Today;
			this.stopDetails.Location = new System.Drawing.Point(140, 55);
			this.stopDetails.Name = "stopDetails";
			this.stopDetails.Size = new System.Drawing.Size(100, 21);
			this.stopDetails.TabIndex = 3;
			this.stopDetails.Value = new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
			this.stopDetails.Value = System.DateTime.Today;
			this.stopDetails.AfterExitEditMode += new System.EventHandler(this.stopDetails_AfterExitEditMode);
			this.stopDetails.AfterCloseUp += new System.EventHandler(this.stopDetails_AfterCloseUp);
			this.stopDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.stopDetails_BeforeEnterEditMode);
			// 
			// startLabel
			// 
			this.startLabel.BackColor = System.Drawing.Color.White;
			this.startLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.startLabel.Location = new System.Drawing.Point(5, 30);
			this.startLabel.Name = "startLabel";
			this.startLabel.Size = new System.Drawing.Size(130, 24);
			this.startLabel.TabIndex = 22;
			this.startLabel.Text = "Project Starts on:";
			this.startLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ledgerLabel
			// 
			this.ledgerLabel.BackColor = System.Drawing.Color.White;
			this.ledgerLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ledgerLabel.Location = new System.Drawing.Point(5, 80);
			this.ledgerLabel.Name = "ledgerLabel";
			this.ledgerLabel.Size = new System.Drawing.Size(130, 25);
			this.ledgerLabel.TabIndex = 21;
			this.ledgerLabel.Text = "Ledger:";
			this.ledgerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.CommandsBackColor = System.Drawing.Color.White;
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.propertyGrid1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.propertyGrid1.HelpBackColor = System.Drawing.Color.Khaki;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(265, 170);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(170, 185);
			this.propertyGrid1.TabIndex = 44;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid1.Visible = false;
			// 
			// assumptionDisplay
			// 
			this.assumptionDisplay.BackColor = System.Drawing.Color.White;
			this.assumptionDisplay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.assumptionDisplay.Controls.Add(this.useMasterProjectAssumption);
			this.assumptionDisplay.Controls.Add(this.label4);
			this.assumptionDisplay.Controls.Add(this.dropDownDetails);
			this.assumptionDisplay.Controls.Add(this.percentageDetails);
			this.assumptionDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.assumptionDisplay.Location = new System.Drawing.Point(5, 295);
			this.assumptionDisplay.Name = "assumptionDisplay";
			this.assumptionDisplay.Size = new System.Drawing.Size(255, 60);
			this.assumptionDisplay.TabIndex = 43;
			this.assumptionDisplay.Visible = false;
			// 
			// useMasterProjectAssumption
			// 
			this.useMasterProjectAssumption.Location = new System.Drawing.Point(5, 5);
			this.useMasterProjectAssumption.Name = "useMasterProjectAssumption";
			this.useMasterProjectAssumption.Size = new System.Drawing.Size(245, 24);
			this.useMasterProjectAssumption.TabIndex = 0;
			this.useMasterProjectAssumption.Text = "Use master project assumption?";
			this.useMasterProjectAssumption.CheckedChanged += new System.EventHandler(this.useMasterProjectAssumption_CheckedChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(5, 30);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(145, 24);
			this.label4.TabIndex = 28;
			this.label4.Text = "Or project assumption?";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dropDownDetails
			// 
			this.dropDownDetails.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dropDownDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.dropDownDetails.Location = new System.Drawing.Point(155, 30);
			this.dropDownDetails.Name = "dropDownDetails";
			this.dropDownDetails.Size = new System.Drawing.Size(95, 24);
			this.dropDownDetails.TabIndex = 2;
			this.dropDownDetails.SelectionChangeCommitted += new System.EventHandler(this.dropDownDetails_SelectionChangeCommitted);
			// 
			// percentageDetails
			// 
			this.percentageDetails.Location = new System.Drawing.Point(155, 30);
			this.percentageDetails.MaskInput = "nnn.nn%";
			this.percentageDetails.MaxValue = 100;
			this.percentageDetails.MinValue = 0;
			this.percentageDetails.Name = "percentageDetails";
			this.percentageDetails.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.percentageDetails.Size = new System.Drawing.Size(65, 24);
			this.percentageDetails.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
			this.percentageDetails.TabIndex = 1;
			this.percentageDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.percentageDetails_BeforeEnterEditMode);
			this.percentageDetails.AfterExitEditMode += new System.EventHandler(this.percentageDetails_AfterExitEditMode);
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Controls.Add(this.financingEntry);
			this.ultraTabPageControl2.Controls.Add(this.label6);
			this.ultraTabPageControl2.Controls.Add(this.consumptionTaxEntry);
			this.ultraTabPageControl2.Controls.Add(this.label3);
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
			this.ultraTabPageControl2.Controls.Add(this.propertyGrid1);
			this.ultraTabPageControl2.Controls.Add(this.assumptionDisplay);
			this.ultraTabPageControl2.Location = new System.Drawing.Point(2, 21);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(441, 362);
			// 
			// financingEntry
			// 
			this.financingEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance64.TextHAlign = Infragistics.Win.HAlign.Left;
			this.financingEntry.Appearance = appearance64;
			this.financingEntry.BackColor = System.Drawing.Color.White;
			this.financingEntry.Location = new System.Drawing.Point(130, 35);
			this.financingEntry.Name = "financingEntry";
			this.financingEntry.Size = new System.Drawing.Size(305, 25);
			this.financingEntry.TabIndex = 51;
			this.financingEntry.Text = "Financing";
			this.financingEntry.WrapText = false;
			this.financingEntry.Click += new System.EventHandler(this.financingEntry_Click);
			this.financingEntry.ClosedUp += new System.EventHandler(this.financingEntry_ClosedUp);
			this.financingEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.financingEntry_DroppingDown);
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.White;
			this.label6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label6.Location = new System.Drawing.Point(5, 35);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(120, 25);
			this.label6.TabIndex = 69;
			this.label6.Text = "Financing:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// consumptionTaxEntry
			// 
			this.consumptionTaxEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance67.TextHAlign = Infragistics.Win.HAlign.Left;
			this.consumptionTaxEntry.Appearance = appearance67;
			this.consumptionTaxEntry.BackColor = System.Drawing.Color.White;
			this.consumptionTaxEntry.Location = new System.Drawing.Point(130, 5);
			this.consumptionTaxEntry.Name = "consumptionTaxEntry";
			this.consumptionTaxEntry.Size = new System.Drawing.Size(305, 25);
			this.consumptionTaxEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.consumptionTaxEntry.TabIndex = 50;
			this.consumptionTaxEntry.Text = "Federal Taxes";
			this.consumptionTaxEntry.WrapText = false;
			this.consumptionTaxEntry.ClosedUp += new System.EventHandler(this.consumptionTaxEntry_ClosedUp);
			this.consumptionTaxEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.consumptionTaxEntry_DroppingDown);
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.White;
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(5, 5);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 24);
			this.label3.TabIndex = 68;
			this.label3.Text = "Consumption Tax:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// weekRuleDetails
			// 
			this.weekRuleDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.weekRuleDetails.Location = new System.Drawing.Point(130, 215);
			this.weekRuleDetails.Name = "weekRuleDetails";
			this.weekRuleDetails.Size = new System.Drawing.Size(132, 21);
			this.weekRuleDetails.TabIndex = 60;
			this.weekRuleDetails.SelectionChangeCommitted += new System.EventHandler(this.weekRuleDetails_SelectionChangeCommitted);
			// 
			// startingWeekDayDetails
			// 
			this.startingWeekDayDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.startingWeekDayDetails.Location = new System.Drawing.Point(130, 185);
			this.startingWeekDayDetails.Name = "startingWeekDayDetails";
			this.startingWeekDayDetails.Size = new System.Drawing.Size(132, 21);
			this.startingWeekDayDetails.TabIndex = 59;
			this.startingWeekDayDetails.SelectionChangeCommitted += new System.EventHandler(this.startingWeekDayDetails_SelectionChangeCommitted);
			// 
			// weekRuleLabel
			// 
			this.weekRuleLabel.BackColor = System.Drawing.Color.White;
			this.weekRuleLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.weekRuleLabel.Location = new System.Drawing.Point(5, 215);
			this.weekRuleLabel.Name = "weekRuleLabel";
			this.weekRuleLabel.Size = new System.Drawing.Size(120, 24);
			this.weekRuleLabel.TabIndex = 54;
			this.weekRuleLabel.Text = "Week Rule:";
			this.weekRuleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// startingWeekDayLabel
			// 
			this.startingWeekDayLabel.BackColor = System.Drawing.Color.White;
			this.startingWeekDayLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.startingWeekDayLabel.Location = new System.Drawing.Point(5, 185);
			this.startingWeekDayLabel.Name = "startingWeekDayLabel";
			this.startingWeekDayLabel.Size = new System.Drawing.Size(120, 24);
			this.startingWeekDayLabel.TabIndex = 53;
			this.startingWeekDayLabel.Text = "Starting Week Day:";
			this.startingWeekDayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// workingWeekEntry
			// 
			this.workingWeekEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance68.TextHAlign = Infragistics.Win.HAlign.Left;
			this.workingWeekEntry.Appearance = appearance68;
			this.workingWeekEntry.BackColor = System.Drawing.Color.White;
			this.workingWeekEntry.Location = new System.Drawing.Point(130, 155);
			this.workingWeekEntry.Name = "workingWeekEntry";
			this.workingWeekEntry.Size = new System.Drawing.Size(305, 25);
			this.workingWeekEntry.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
			this.workingWeekEntry.TabIndex = 58;
			this.workingWeekEntry.Text = "Working Week";
			this.workingWeekEntry.WrapText = false;
			this.workingWeekEntry.ClosedUp += new System.EventHandler(this.workingWeekEntry_ClosedUp);
			this.workingWeekEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.workingWeekEntry_DroppingDown);
			// 
			// statesRegionsEntry
			// 
			this.statesRegionsEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance70.TextHAlign = Infragistics.Win.HAlign.Left;
			this.statesRegionsEntry.Appearance = appearance70;
			this.statesRegionsEntry.BackColor = System.Drawing.Color.White;
			this.statesRegionsEntry.Location = new System.Drawing.Point(130, 125);
			this.statesRegionsEntry.Name = "statesRegionsEntry";
			this.statesRegionsEntry.Size = new System.Drawing.Size(305, 25);
			this.statesRegionsEntry.TabIndex = 57;
			this.statesRegionsEntry.Text = "States or Regions";
			this.statesRegionsEntry.WrapText = false;
			this.statesRegionsEntry.ClosedUp += new System.EventHandler(this.statesRegionsEntry_ClosedUp);
			this.statesRegionsEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.statesRegionsEntry_DroppingDown);
			// 
			// ratesEntry
			// 
			this.ratesEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance71.TextHAlign = Infragistics.Win.HAlign.Left;
			this.ratesEntry.Appearance = appearance71;
			this.ratesEntry.BackColor = System.Drawing.Color.White;
			this.ratesEntry.Location = new System.Drawing.Point(130, 95);
			this.ratesEntry.Name = "ratesEntry";
			this.ratesEntry.Size = new System.Drawing.Size(305, 25);
			this.ratesEntry.TabIndex = 56;
			this.ratesEntry.Text = "Rates";
			this.ratesEntry.WrapText = false;
			this.ratesEntry.ClosedUp += new System.EventHandler(this.ratesEntry_ClosedUp);
			this.ratesEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.ratesEntry_DroppingDown);
			// 
			// goalsEntry
			// 
			this.goalsEntry.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance73.TextHAlign = Infragistics.Win.HAlign.Left;
			this.goalsEntry.Appearance = appearance73;
			this.goalsEntry.BackColor = System.Drawing.Color.White;
			this.goalsEntry.Location = new System.Drawing.Point(130, 65);
			this.goalsEntry.Name = "goalsEntry";
			this.goalsEntry.Size = new System.Drawing.Size(305, 25);
			this.goalsEntry.TabIndex = 55;
			this.goalsEntry.Text = "Goals";
			this.goalsEntry.WrapText = false;
			this.goalsEntry.ClosedUp += new System.EventHandler(this.goalsEntry_ClosedUp);
			this.goalsEntry.DroppingDown += new System.ComponentModel.CancelEventHandler(this.goalsEntry_DroppingDown);
			// 
			// statesRegionsLabel
			// 
			this.statesRegionsLabel.BackColor = System.Drawing.Color.White;
			this.statesRegionsLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.statesRegionsLabel.Location = new System.Drawing.Point(5, 125);
			this.statesRegionsLabel.Name = "statesRegionsLabel";
			this.statesRegionsLabel.Size = new System.Drawing.Size(120, 25);
			this.statesRegionsLabel.TabIndex = 47;
			this.statesRegionsLabel.Text = "States or Regions:";
			this.statesRegionsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.White;
			this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label1.Location = new System.Drawing.Point(5, 95);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(120, 25);
			this.label1.TabIndex = 46;
			this.label1.Text = "Rates:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// goalLabel
			// 
			this.goalLabel.BackColor = System.Drawing.Color.White;
			this.goalLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.goalLabel.Location = new System.Drawing.Point(5, 65);
			this.goalLabel.Name = "goalLabel";
			this.goalLabel.Size = new System.Drawing.Size(120, 25);
			this.goalLabel.TabIndex = 45;
			this.goalLabel.Text = "Goals:";
			this.goalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.White;
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(5, 155);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 25);
			this.label2.TabIndex = 48;
			this.label2.Text = "Working Week:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.propertyGrid1,
            this.assumptionDisplay});
			this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.ultraTabControl1.Size = new System.Drawing.Size(445, 385);
			this.ultraTabControl1.TabIndex = 0;
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "Details";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			ultraTab2.Text = "Settings";
			this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
			this.ultraTabControl1.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2003;
			this.ultraTabControl1.Click += new System.EventHandler(this.ultraTabControl1_Click);
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Controls.Add(this.propertyGrid1);
			this.ultraTabSharedControlsPage1.Controls.Add(this.assumptionDisplay);
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(441, 362);
			// 
			// ViewProjectEntry
			// 
			this.BackColor = System.Drawing.Color.LightSteelBlue;
			this.Controls.Add(this.ultraTabControl1);
			this.Name = "ViewProjectEntry";
			this.Size = new System.Drawing.Size(445, 385);
			this.ultraTabPageControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupSettings)).EndInit();
			this.groupSettings.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.financierDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.descriptionDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.startDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stopDetails)).EndInit();
			this.assumptionDisplay.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dropDownDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.percentageDetails)).EndInit();
			this.ultraTabPageControl2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.weekRuleDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.startingWeekDayDetails)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
			this.ultraTabControl1.ResumeLayout(false);
			this.ultraTabSharedControlsPage1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region proerties
		/// <summary>
		/// Sets the current project being displayed in the editor.
		/// </summary>
		public MireNix.Base.Project Project
		{
			// Write-only: assigning a project immediately refreshes the editors, so the project
			// should be fully set up, including the MasterProject used to fill missing
			// assumptions, before it is assigned.
			set
			{
				this.project = value;
				DisplayProjectDetails();
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Displays the details of the current project in the editor.
		/// </summary>
		public void DisplayProjectDetails()
		{
			// With no project there is nothing to show and the editors keep their current values.
			if (project == null) return;
			try
			{
				// Set before the first editor is filled so change handlers guarded by loading
				// ignore these programmatic updates; the finally block clears it even if filling
				// fails.
				loading = true;
				this.descriptionDetails.Value = project.Description;
				this.startDetails.Value = project.ProjectStarts;               
                this.stopDetails.Value = project.ProjectStops;
                // The ledger is shown by its ToString(); the same text is refreshed when its
                // property grid popup closes.
                this.ledgerEntry.Text = project.ledger.ToString();

				// RefreshTimingDetails reads its text from the project, not from the editors just
				// filled.
				RefreshTimingDetails();

				// Value is set here before the item lists are filled; LoadWeekDayStartingDetails
				// and LoadWeekRuleDetails at the end fill the lists and set Text to the same enum
				// names again.
				startingWeekDayDetails.Value = project.WeekDayStarting.ToString();
				weekRuleDetails.Value = project.WeekRule.ToString();
				
				this.federalTaxesEntry.Text = project.FederalTaxes.ToString(); 			
                
				// DisplayAssumptionDetails sets loading itself and clears it in its own finally
				// block, so the steps after this call run with loading already false. It also
				// calls LoadFinancingDetails, which runs again below.
				DisplayAssumptionDetails();
                // Goals, Rates and StateRegions buttons show a summary built by
                // Tools.ItemsDisplay; the same calls rebuild them when their popups close.
                this.goalsEntry.Text = Tools.ItemsDisplay(project.Goals);
                this.ratesEntry.Text = Tools.ItemsDisplay(project.Rates);
                this.statesRegionsEntry.Text = Tools.ItemsDisplay(project.StateRegions);
                // A null WorkingWeek leaves the working-week button's existing text unchanged.
                if (project.WorkingWeek != null)
                    this.workingWeekEntry.Text = Tools.WeekDisplay(project.WorkingWeek);
                LoadFinancingDetails();
				LoadWeekDayStartingDetails();			
				LoadWeekRuleDetails();
			}
			catch (Exception e) // Display error...
			{
                // Any failure is logged and shown; editors filled before the failure keep their
                // new values and the rest keep their old ones.
                Logger.Error("ViewProjectEntry", e);
                System.Windows.Forms.MessageBox.Show(this, "Error loading details..." + e.Message.ToString());
			}
			finally
			{
				loading= false;
			}		
		}

        /// <summary>
        /// Keep track of which tab the user is currently using.
        /// </summary>
		private void ultraTabControl1_Click(object sender, System.EventArgs e)
		{
            // ActiveTab is the tab selected after the click. The active MDI child is cast to
            // ViewProject, so this control must be hosted in a ViewProject window for the cast to
            // succeed.
            UltraTabPageControl currentTabPage = ultraTabControl1.ActiveTab.TabPage;
            Views.ViewProject vp = (Views.ViewProject)BriveroState.Shell.ActiveMdiChild;
            if(currentTabPage == ultraTabPageControl1)
                vp.currentSelectedObjectItem = ultraTabPageControl1;
            else
                vp.currentSelectedObjectItem = ultraTabPageControl2;
		}

        /// <summary>
        /// LoadFinancingDetails of the master project. Which has the list of financiers that have been entered into the model.
        /// This combo box is display in the project editor, ie. Project Details, and on the default DCF page 
        /// of the project.
        /// </summary>
        public void LoadFinancingDetails()
        {
			try
			{
                // The combo is rebuilt from scratch on every call, so repeated calls never
                // duplicate financiers; project.Financing must be non-null for the Count test.
                financierDetails.Text = "";
                financierDetails.Items.Clear();
                if (project.Financing.Count > 0)
                {
                    foreach (MireNix.Model.Syndicate s in project.Financing)
                    {
                        financierDetails.Items.Add(s);
                    }
                    // The Syndicate objects themselves are the items, so a later selection yields
                    // the object; the current financier is shown by its ToString(), or blank when
                    // none is set.
                    this.financierDetails.Text = project.Financier != null ? project.Financier.ToString() : "";
                    
                }
                else
                {
                    // With no financing the only item is this message string;
                    // financierDetails_SelectionChangeCommitted ignores it because it is not a
                    // Syndicate.
                    financierDetails.Items.Add("Financier details not entered.");
                    financierDetails.Text = "Financier details not entered.";
                }
                // The Financing button summary uses the same Tools.ItemsDisplay helper as the
                // goals, rates and states buttons.
                this.financingEntry.Text = Tools.ItemsDisplay(project.Financing);
			}
			catch (Exception e)
			{
                Logger.Error("ViewProjectEntry", e);
				Base.BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}        
        }
        #endregion

        #region descriptionDetails methods
		/// <summary>
		/// descriptionDetails is rest, so we can save the original value for testing it has been changed later.
		/// </summary>
		private void descriptionDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			descOrigCellVal = this.descriptionDetails.Value;
		}
        /// <summary>
        /// descriptionDetails is being exited test if it has changed and update the project's description.
        /// </summary>
		private void descriptionDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{		
			bool cellRefreshRequired = false;
			object newCellVal = this.descriptionDetails.Value;

			// != on object compares references, which differ for separately boxed values even when
			// equal, so Equals makes the real comparison. An edit that starts or ends with a null
			// value is not saved.
			if(newCellVal != descOrigCellVal && descOrigCellVal != null && newCellVal != null
				&& !descOrigCellVal.Equals(newCellVal) )
			{
				cellRefreshRequired = true;
			}

			if (cellRefreshRequired && project != null)
			{
				// Text, not Value, is what gets written to the project.
				project.Description = this.descriptionDetails.Text;
			}
			// Clearing the snapshot means an exit without a matching BeforeEnterEditMode finds
			// null and saves nothing.
			descOrigCellVal = null;
		}
        #endregion

        #region ledgerEntry events
        /// <summary>
        /// Popup the ledger details allow for changes of colour and font.
        /// </summary>
		Infragistics.Win.Misc.UltraPopupControlContainer UltraPopupControlContainerPropertyGrid()       
		{
			// A new popup container is created on each drop-down, wrapping the one shared
			// propertyGrid1; each ClosedUp handler sets PopupItem back to null.
			Infragistics.Win.Misc.UltraPopupControlContainer popup = new Infragistics.Win.Misc.UltraPopupControlContainer();
			popup.PopupControl = this.propertyGrid1;			
			return popup; 
		}

		/// <summary>
		/// ledger property grid popup.
		/// </summary>
		private void ledgerEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // The grid edits the project's ledger object directly, so changes land in the project
            // while the popup is open; ClosedUp only refreshes the button text.
            propertyGrid1.SelectedObject = project.ledger;

			// Width matches the button and height is half of this control, e.g. a 295-pixel button
			// on a 385-pixel-high control gives a 295 by 192 grid, since 385 / 2 is integer
			// division.
			propertyGrid1.Size = new Size(this.ledgerEntry.Width, this.Height / 2);
			// PopupItem is assigned in DroppingDown, just before the drop-down opens, so the
			// button shows the container created here.
			ledgerEntry.PopupItemKey = "propertyGrid1";
			ledgerEntry.PopupItem = UltraPopupControlContainerPropertyGrid();				
		}

        /// <summary>
        /// Refresh the display of the ledger details - once propertyGrid1 is closed up.
        /// </summary>
		private void ledgerEntry_ClosedUp(object sender, System.EventArgs e)
		{
			ledgerEntry.Text = project.ledger.ToString();
			// Detaching the popup lets the same propertyGrid1 be attached to another button's
			// popup next time.
			ledgerEntry.PopupItem = null;
			ledgerEntry.PopupItemKey = "";
		}
        #endregion

        #region Assumptions methods
        /// <summary>
        /// Display an assumption control to edit a project's detail.
        /// </summary>
		Infragistics.Win.Misc.UltraPopupControlContainer UltraPopupControlContainerAssumptionDisplay()
		{
			// Same pattern as the property grid popup, but wrapping the shared assumptionDisplay
			// panel.
			Infragistics.Win.Misc.UltraPopupControlContainer popup = new Infragistics.Win.Misc.UltraPopupControlContainer();
			popup.PopupControl = assumptionDisplay;			
			return popup; 
		}

        /// <summary>
        /// LoadAssumptionDisplay adjust the panel to accomodate for the new display requirement's which change
        /// depending on the button calling this method.
        /// Main assignments - group the drop down fields to evaluate before saving, enable master project
        /// assumation check box feature.
        /// </summary>
        private void LoadAssumptionDisplay(Infragistics.Win.Misc.UltraDropDownButton button)
        {
            try
			{
                // The panel is as wide as the button that opened it, and its Tag stores that
                // button's Name; the Name strings compared below and in the switch statements must
                // match the control names exactly.
                assumptionDisplay.Width = button.Width;
                assumptionDisplay.Tag = button.Name;

                // Reset to the common layout (label and drop-down visible, percentage editor
                // hidden, empty list and Tag) before each branch changes what it needs, so nothing
                // from a previous button's popup carries over.
                label4.Visible = true;
                percentageDetails.Visible = false;                
                dropDownDetails.Text = "";
                dropDownDetails.Items.Clear();
                dropDownDetails.Visible = true;
                // Tag is reset to "" before the branches set the checkbox, so a CheckedChanged
                // raised by those assignments (loading is false here) passes the "empty" test and
                // writes back the usage just read from the project.
                dropDownDetails.Tag = "";
                
                // depending on the button set the available items to select.
                if (button.Name == "benchMarkEntry")
                {                   
                    // test user assumption type, uselocalassumption is false use project assumption
                    if (project.BenchMarkUsage == CommonAssumptionEnum.MasterProject)
                        useMasterProjectAssumption.Checked = true;
                    else
                        useMasterProjectAssumption.Checked = false;                    

                    // Goals are added as objects so dropDownDetails.Value later yields a Goal for
                    // the BenchMark cast.
                    if (project.goals.Count > 0)
                    {
                        foreach (Goal g in project.goals)
                        {
                            dropDownDetails.Items.Add(g);
                        }
                        // A null benchmark leaves the list text blank instead of throwing.
                        dropDownDetails.Text = project.BenchMark == null ? "" : project.BenchMark.ToString();                      
                    }
                    else
                    {
                        // With no goals the list holds only this message and Tag becomes "empty",
                        // which both the checkbox and selection handlers check before touching the
                        // project.
                        dropDownDetails.Items.Add("Goal details have not been entered.");
                        dropDownDetails.Text = "Goal details have not been entered.";
                        dropDownDetails.Tag = "empty";
                    }
                }
                else if (button.Name == "federalTaxesEntry")
                {
                    // test user assumption type, uselocalassumption is false use project assumption
                    if (project.ConsumptionTaxUsage == CommonAssumptionEnum.MasterProject)
                        useMasterProjectAssumption.Checked = true;
                    else
                        useMasterProjectAssumption.Checked = false;
       
                    // With the drop-down hidden, this button's popup only switches
                    // ConsumptionTaxUsage; the displayed value comes from project.ConsumptionTax
                    // in DisplayAssumptionDetails.
                    label4.Visible = false;
                    dropDownDetails.Visible = false;
                }
                else if (button.Name == "cpiEntry")
                {
                    // test user assumption type, uselocalassumption is false use project assumption
                    if (project.CPIUsage == CommonAssumptionEnum.MasterProject)
                        useMasterProjectAssumption.Checked = true;
                    else
                        useMasterProjectAssumption.Checked = false;

                    // CPI and cash rate both choose from the same project.rates list, added as
                    // Rate objects for the later cast back to Rate.
                    if (project.rates.Count > 0)
                    {
                        foreach (Rate r in project.rates)
                        {
                            dropDownDetails.Items.Add(r);
                        }
                        // The current CPI is shown with ToString(), so project.CPI must be
                        // non-null here; DisplayAssumptionDetails copies the master project's
                        // value into a null CPI.
                        dropDownDetails.Text = project.CPI.ToString();
                    }
                    else
                    {
                        dropDownDetails.Items.Add("CPI details have not been entered.");
                        dropDownDetails.Text = "CPI details have not been entered.";
                        dropDownDetails.Tag = "empty";
                    }
                }
                else if (button.Name == "cashRateEntry")
                {
                    // test user assumption type, uselocalassumption is false use project assumption
                    if (project.CashRateUsage == CommonAssumptionEnum.MasterProject)
                        useMasterProjectAssumption.Checked = true;
                    else
                        useMasterProjectAssumption.Checked = false;

                    if (project.rates.Count > 0)
                    {
                        foreach (Rate r in project.rates)
                        {
                            dropDownDetails.Items.Add(r);                            
                        }
                        // Same requirement as CPI: CashRate must be non-null whenever rates exist.
                        dropDownDetails.Text = project.CashRate.ToString();
                    }
                    else
                    {
                        dropDownDetails.Items.Add("Cash Rate details have not been entered.");
                        dropDownDetails.Text = "Cash Rate details have not been entered.";
                        dropDownDetails.Tag = "empty";
                    }
                }
                else if (button.Name == "hurdleAnnulisationEntry")
                {
                    if (project.HurdleAnnualisationUsage == CommonAssumptionEnum.MasterProject)
                        useMasterProjectAssumption.Checked = true;
                    else
                        useMasterProjectAssumption.Checked = false;

                    // Enum.GetNames returns names ordered by underlying value, so an item's index
                    // equals its enum value only when the values run 0, 1, 2 and so on;
                    // dropDownDetails_SelectionChangeCommitted casts SelectedIndex on that basis.
                    foreach (string t in Enum.GetNames(typeof(RateAnualisationEnum)))
                    {
                        dropDownDetails.Items.Add(t);
                    }
                    dropDownDetails.Text = project.HurdleAnnualisation.ToString();
                }
                else if (button.Name == "hurdleRateEntry")
                {
                    if (project.HurdleUsage == CommonAssumptionEnum.MasterProject)
                        useMasterProjectAssumption.Checked = true;
                    else
                        useMasterProjectAssumption.Checked = false;

                    // The hurdle uses the numeric editor, limited to 0 to 100 with up to two
                    // decimals by its mask, instead of the list.
                    dropDownDetails.Visible = false;
                    percentageDetails.Visible = true;
                    // Hurdle is stored as a fraction and shown as a percentage, so
                    // 0.125 is shown as 12.5.
                    percentageDetails.Value = project.Hurdle * 100;
                }
                else if (button.Name == "reportingStyleEntry")
                {
                    if (project.ReportStyleUsage == CommonAssumptionEnum.MasterProject)
                        useMasterProjectAssumption.Checked = true;
                    else
                        useMasterProjectAssumption.Checked = false;

                    foreach (string t in Enum.GetNames(typeof(ReportTypeEnum)))
                    {
                        dropDownDetails.Items.Add(t);
                    }
                    // Shown by enum name, which matches one of the names added just above.
                    dropDownDetails.Text = project.ReportStyle.ToString();
                }
                else if (button.Name == "stateRegionEntry")
                {
                    if (project.StateRegionUsage == CommonAssumptionEnum.MasterProject)
                        useMasterProjectAssumption.Checked = true;
                    else
                        useMasterProjectAssumption.Checked = false;

                    if (project.states.Count > 0)
                    {
                        foreach (State s in project.states)
                        {
                            dropDownDetails.Items.Add(s);
                        }
                        // States are added as State objects so a later selection can be cast back
                        // to State; StateRegion must be non-null when states exist.
                        dropDownDetails.Text = project.StateRegion.ToString();
                    }
                    else
                    {
                        dropDownDetails.Items.Add("State or region details have not been entered.");
                        dropDownDetails.Text = "State or region details have not been entered.";
                        dropDownDetails.Tag = "empty";
                    }
                }
			}
			catch (Exception e)
			{
                // On failure the popup still opens afterwards with whatever was set before the
                // exception.
                Logger.Error("ViewProjectEntry", e);
				Base.BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}

        }

        /// <summary>
        /// The details for assumptions are being displayed.
        /// </summary>
      	public void DisplayAssumptionDetails()
		{
			// Sets loading itself, so it works both inside DisplayProjectDetails and after each
			// assumption popup closes; either way loading is false when it returns.
			loading = true;

            // special assert test if project has no values yet - common assumption type
            try
            {
                // Missing assumptions are filled from the master project before display, which
                // changes the project itself, not just the button text; if the master value is
                // also null the project value stays null.
                if (project.BenchMark == null)
                    project.BenchMark = project.MasterProject.BenchMark;

                if (project.CashRate == null)
                    project.CashRate = project.MasterProject.CashRate;

                if (project.ConsumptionTax == null)
                    project.ConsumptionTax = project.MasterProject.ConsumptionTax;

                if (project.CPI == null)
                    project.CPI = project.MasterProject.CPI;

                if (project.StateRegion == null)
                    project.StateRegion = project.MasterProject.StateRegion;


            // Each button shows the value plus a suffix naming its source, e.g. the benchmark
            // goal's ToString() then " (master project assumption)" when BenchMarkUsage is
            // MasterProject; a null benchmark shows the suffix alone.
            if (project.BenchMarkUsage == CommonAssumptionEnum.MasterProject)
            benchMarkEntry.Text = (project.BenchMark == null ? "" : project.BenchMark.ToString()) + displayMasterProject;
            else
                benchMarkEntry.Text = (project.BenchMark == null ? "" : project.BenchMark.ToString()) + displayProject;

            // Cash rate and CPI keep their previous button text while still null.
            if (project.CashRate != null)
                if (project.CashRateUsage == CommonAssumptionEnum.MasterProject)
                    cashRateEntry.Text = project.CashRate.ToString() + displayMasterProject;
                else
                    cashRateEntry.Text = project.CashRate.ToString() + displayProject;

            // ConsumptionTax, HurdleAnnualisation, ReportStyle and StateRegion go through
            // ToString() with no null test, so a null ConsumptionTax or StateRegion ends in the
            // catch block and its message box.
            if (project.ConsumptionTaxUsage == CommonAssumptionEnum.MasterProject)
                federalTaxesEntry.Text = project.ConsumptionTax.ToString() + displayMasterProject;
            else
                federalTaxesEntry.Text = project.ConsumptionTax.ToString() + displayProject;

            if (project.CPI != null)
                if (project.CPIUsage == CommonAssumptionEnum.MasterProject)
                    cpiEntry.Text = project.CPI.ToString() + displayMasterProject;
                else
                    cpiEntry.Text = project.CPI.ToString() + displayProject;

            if (project.HurdleAnnualisationUsage == CommonAssumptionEnum.MasterProject)
                hurdleAnnulisationEntry.Text = project.HurdleAnnualisation.ToString() + displayMasterProject;
            else
                hurdleAnnulisationEntry.Text = project.HurdleAnnualisation.ToString() + displayProject;

            // The "P" format multiplies by 100, e.g. a Hurdle of 0.125 becomes 12.50% with the
            // current culture's symbol and spacing.
            if (project.HurdleUsage == CommonAssumptionEnum.MasterProject)
                hurdleRateEntry.Text = project.Hurdle.ToString("P") + displayMasterProject;
            else
                hurdleRateEntry.Text = project.Hurdle.ToString("P") + displayProject;

            if (project.ReportStyleUsage == CommonAssumptionEnum.MasterProject)
                reportingStyleEntry.Text = project.ReportStyle.ToString() + displayMasterProject;
            else
                reportingStyleEntry.Text = project.ReportStyle.ToString() + displayProject;

            if (project.StateRegionUsage == CommonAssumptionEnum.MasterProject)
                stateRegionEntry.Text = project.StateRegion.ToString() + displayMasterProject;
            else
                stateRegionEntry.Text = project.StateRegion.ToString() + displayProject;
                                
			// Refreshes the financier list as well, since this runs after every assumption popup
			// closes.
			LoadFinancingDetails();
            }
            catch (Exception e)
            {
                // Errors are reported in a message box; loading is still cleared by the finally
                // block.
                System.Windows.Forms.MessageBox.Show(this, "Error displaying details...\r" + e.Message.ToString());
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// checkbox has been changed assumption type - master project or project.
        /// </summary>
        private void useMasterProjectAssumption_CheckedChanged(object sender, System.EventArgs e)
        {
            // Editors are disabled while the master project value applies and re-enabled for a
            // project-specific value; this part runs even during loading so the enabled state
            // always follows the checkbox.
            if (this.useMasterProjectAssumption.Checked)
            {
                this.dropDownDetails.Enabled = false;
                this.percentageDetails.Enabled = false;
            }
            else
            {
                this.dropDownDetails.Enabled = true;
                this.percentageDetails.Enabled = true;
            }            
            // Outside loading, the checkbox choice is written to the usage property of whichever
            // assumption opened the panel.
            if(!loading)
            {
                // With only a placeholder item nothing is recorded; the checkbox keeps the user's
                // new state until the popup is reopened and LoadAssumptionDisplay reloads it from
                // the project.
                if (dropDownDetails.Tag.ToString() == "empty")
                {
                    System.Windows.Forms.MessageBox.Show(assumptionDisplay, "You need to first add the required item for the selection to be available.", "Selection item required", System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }

                // The case labels are the control Names stored in assumptionDisplay.Tag by
                // LoadAssumptionDisplay; a Tag matching no case changes nothing.
                switch (assumptionDisplay.Tag.ToString())
                {
                    case "benchMarkEntry":
                        if (this.useMasterProjectAssumption.Checked)
                            this.project.BenchMarkUsage = CommonAssumptionEnum.MasterProject;
                        else
                            this.project.BenchMarkUsage = CommonAssumptionEnum.Project;
                        break;
                    case "federalTaxesEntry":
                        if (this.useMasterProjectAssumption.Checked)
                            this.project.ConsumptionTaxUsage = CommonAssumptionEnum.MasterProject;
                        else
                            this.project.ConsumptionTaxUsage = CommonAssumptionEnum.Project;
                        break;
                    case "cpiEntry":
                        if (this.useMasterProjectAssumption.Checked)
                            this.project.CPIUsage = CommonAssumptionEnum.MasterProject;
                        else
                            this.project.CPIUsage = CommonAssumptionEnum.Project;
                        break;
                    case "cashRateEntry":
                        if (this.useMasterProjectAssumption.Checked)
                            this.project.CashRateUsage = CommonAssumptionEnum.MasterProject;
                        else
                            this.project.CashRateUsage = CommonAssumptionEnum.Project;
                        break;
                    case "hurdleAnnulisationEntry":
                        if (this.useMasterProjectAssumption.Checked)
                            this.project.HurdleAnnualisationUsage = CommonAssumptionEnum.MasterProject;
                        else
                            this.project.HurdleAnnualisationUsage = CommonAssumptionEnum.Project;
                        break;
                    case "hurdleRateEntry":
                         if (this.useMasterProjectAssumption.Checked)
                            this.project.HurdleUsage = CommonAssumptionEnum.MasterProject;
                        else
                            this.project.HurdleUsage = CommonAssumptionEnum.Project;
                        break;
                    case "reportingStyleEntry":
                         if (this.useMasterProjectAssumption.Checked)
                            this.project.ReportStyleUsage = CommonAssumptionEnum.MasterProject;
                        else
                            this.project.ReportStyleUsage = CommonAssumptionEnum.Project;
                        break;
                    case "stateRegionEntry":
                         if (this.useMasterProjectAssumption.Checked)
                            this.project.StateRegionUsage = CommonAssumptionEnum.MasterProject;
                        else
                            this.project.StateRegionUsage = CommonAssumptionEnum.Project;
                        break;                       
                }              
            }
        }

        /// <summary>
        /// Button methods for showing assumption display.
        /// </summary>
        private void benchMarkEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The panel is filled for this button first, then attached under a key with a fresh
            // container on each drop-down; the other assumption buttons below follow the same
            // order.
            LoadAssumptionDisplay(this.benchMarkEntry);
            this.benchMarkEntry.PopupItemKey = "assumptionDisplay";
            this.benchMarkEntry.PopupItem = UltraPopupControlContainerAssumptionDisplay();
        }

        /// <summary>
        /// Each assumption ClosedUp detaches the shared panel and calls DisplayAssumptionDetails,
        /// which refreshes all the assumption buttons, not only this one.
        /// </summary>
        private void benchMarkEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.benchMarkEntry.PopupItem = null;
            this.benchMarkEntry.PopupItemKey = "";
            DisplayAssumptionDetails();
        }

        private void cashRateEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LoadAssumptionDisplay(this.cashRateEntry);
            this.cashRateEntry.PopupItemKey = "assumptionDisplay";
            this.cashRateEntry.PopupItem = UltraPopupControlContainerAssumptionDisplay();
        }

        private void cashRateEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.cashRateEntry.PopupItem = null;
            this.cashRateEntry.PopupItemKey = "";
            DisplayAssumptionDetails();
        }

        /// <summary>
        /// The federal taxes popup shows only the checkbox, as set up in LoadAssumptionDisplay.
        /// </summary>
        private void federalTaxesEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LoadAssumptionDisplay(this.federalTaxesEntry);
            this.federalTaxesEntry.PopupItemKey = "assumptionDisplay";
            this.federalTaxesEntry.PopupItem = UltraPopupControlContainerAssumptionDisplay();
        }

        private void federalTaxesEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.federalTaxesEntry.PopupItem = null;
            this.federalTaxesEntry.PopupItemKey = "";
            DisplayAssumptionDetails();
        }

        private void cpiEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LoadAssumptionDisplay(this.cpiEntry);
            this.cpiEntry.PopupItemKey = "assumptionDisplay";
            this.cpiEntry.PopupItem = UltraPopupControlContainerAssumptionDisplay();
        }

        private void cpiEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.cpiEntry.PopupItem = null;
            this.cpiEntry.PopupItemKey = "";
            DisplayAssumptionDetails();
        }

        private void hurdleAnnulisationEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LoadAssumptionDisplay(this.hurdleAnnulisationEntry);
            this.hurdleAnnulisationEntry.PopupItemKey = "assumptionDisplay";
            this.hurdleAnnulisationEntry.PopupItem = UltraPopupControlContainerAssumptionDisplay();
        }

        private void hurdleAnnulisationEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.hurdleAnnulisationEntry.PopupItem = null;
            this.hurdleAnnulisationEntry.PopupItemKey = "";
            DisplayAssumptionDetails();
        }

        /// <summary>
        /// Shows percentageDetails instead of the list; the new hurdle is saved by
        /// percentageDetails_AfterExitEditMode when that editor is left.
        /// </summary>
        private void hurdleRateEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LoadAssumptionDisplay(this.hurdleRateEntry);
            this.hurdleRateEntry.PopupItemKey = "assumptionDisplay";
            this.hurdleRateEntry.PopupItem = UltraPopupControlContainerAssumptionDisplay();
        }

        private void hurdleRateEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.hurdleRateEntry.PopupItem = null;
            this.hurdleRateEntry.PopupItemKey = "";
            DisplayAssumptionDetails();
        }

        private void reportingStyleEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LoadAssumptionDisplay(this.reportingStyleEntry);
            this.reportingStyleEntry.PopupItemKey = "assumptionDisplay";
            this.reportingStyleEntry.PopupItem = UltraPopupControlContainerAssumptionDisplay();
        }

        private void reportingStyleEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.reportingStyleEntry.PopupItem = null;
            this.reportingStyleEntry.PopupItemKey = "";
            DisplayAssumptionDetails();
        }

        private void stateRegionEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LoadAssumptionDisplay(this.stateRegionEntry);
            this.stateRegionEntry.PopupItemKey = "assumptionDisplay";
            this.stateRegionEntry.PopupItem = UltraPopupControlContainerAssumptionDisplay();
        }

        private void stateRegionEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.stateRegionEntry.PopupItem = null;
            this.stateRegionEntry.PopupItemKey = "";
            DisplayAssumptionDetails();
        }
        #endregion

        #region other settings
        private void LoadWeekDayStartingDetails()
        {
            // Items are cleared first so repeated calls do not duplicate them. DayOfWeek names
            // come out Sunday through Saturday, matching values 0 to 6, so the selected index can
            // be cast straight back.
            startingWeekDayDetails.Items.Clear();
            foreach (string t in Enum.GetNames(typeof(DayOfWeek)))
                startingWeekDayDetails.Items.Add(t);
            startingWeekDayDetails.Text = project.WeekDayStarting.ToString();
        }

        private void LoadWeekRuleDetails()
        {
            // CalendarWeekRule names come out FirstDay, FirstFullWeek, FirstFourDayWeek, matching
            // values 0 to 2, which weekRuleDetails_SelectionChangeCommitted relies on when it
            // casts SelectedIndex.
            weekRuleDetails.Items.Clear();
            foreach (string t in Enum.GetNames(typeof(CalendarWeekRule)))
                weekRuleDetails.Items.Add(t);
            weekRuleDetails.Text = project.WeekRule.ToString();
        }

        private void goalsEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The grid edits the project's Goals collection in place; on close the button summary
            // is rebuilt from it.
            propertyGrid1.SelectedObject = project.Goals;
            propertyGrid1.Size = new Size(this.goalsEntry.Width, this.Height / 2);
            goalsEntry.PopupItemKey = "propertyGrid1";
            goalsEntry.PopupItem = UltraPopupControlContainerPropertyGrid();	
        }

        private void goalsEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.goalsEntry.Text = Tools.ItemsDisplay(project.Goals);
            goalsEntry.PopupItem = null;
            goalsEntry.PopupItemKey = "";
        }

        private void workingWeekEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Same popup pattern as goals, editing the project's WorkingWeek object.
            propertyGrid1.SelectedObject = project.WorkingWeek;
            propertyGrid1.Size = new Size(this.workingWeekEntry.Width, this.Height / 2);
            workingWeekEntry.PopupItemKey = "propertyGrid1";
            workingWeekEntry.PopupItem = UltraPopupControlContainerPropertyGrid();
        }

        private void workingWeekEntry_ClosedUp(object sender, System.EventArgs e)
        {
            // Summary built by Tools.WeekDisplay rather than ItemsDisplay, matching how
            // DisplayProjectDetails shows it.
            this.workingWeekEntry.Text = Tools.WeekDisplay(project.WorkingWeek);
            workingWeekEntry.PopupItem = null;
            workingWeekEntry.PopupItemKey = "";
        }

        private void ratesEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            propertyGrid1.SelectedObject = project.Rates;
            propertyGrid1.Size = new Size(this.ratesEntry.Width, this.Height / 2);
            ratesEntry.PopupItemKey = "propertyGrid1";
            ratesEntry.PopupItem = UltraPopupControlContainerPropertyGrid();	
        }

        private void ratesEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.ratesEntry.Text = Tools.ItemsDisplay(project.Rates);
            ratesEntry.PopupItem = null;
            ratesEntry.PopupItemKey = "";
        }

        private void statesRegionsEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            propertyGrid1.SelectedObject = project.StateRegions;
            propertyGrid1.Size = new Size(this.statesRegionsEntry.Width, this.Height / 2);
            statesRegionsEntry.PopupItemKey = "propertyGrid1";
            statesRegionsEntry.PopupItem = UltraPopupControlContainerPropertyGrid();	
        }

        private void statesRegionsEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.statesRegionsEntry.Text = Tools.ItemsDisplay(project.StateRegions);
            statesRegionsEntry.PopupItem = null;
            statesRegionsEntry.PopupItemKey = "";
        }

        private void consumptionTaxEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The grid edits project.FederalTaxes, whose ToString() is also the first text given
            // to federalTaxesEntry in DisplayProjectDetails before DisplayAssumptionDetails
            // replaces it.
            propertyGrid1.SelectedObject = project.FederalTaxes;
            propertyGrid1.Size = new Size(this.consumptionTaxEntry.Width, this.Height / 2);
            consumptionTaxEntry.PopupItemKey = "propertyGrid1";
            consumptionTaxEntry.PopupItem = UltraPopupControlContainerPropertyGrid();	
        }

        private void consumptionTaxEntry_ClosedUp(object sender, System.EventArgs e)
        {
            this.consumptionTaxEntry.Text = project.FederalTaxes.ToString();
            consumptionTaxEntry.PopupItem = null;
            consumptionTaxEntry.PopupItemKey = "";
        }

        private void financingEntry_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            propertyGrid1.SelectedObject = project.Financing;
            propertyGrid1.Size = new Size(this.financingEntry.Width, this.Height / 2);
            financingEntry.PopupItemKey = "propertyGrid1";
            financingEntry.PopupItem = UltraPopupControlContainerPropertyGrid();
        }

        private void financingEntry_ClosedUp(object sender, System.EventArgs e)
        {
            financingEntry.PopupItem = null;
            financingEntry.PopupItemKey = "";
            // Closing the financing grid rebuilds the financier combo, so added or removed
            // syndicates appear in it at once.
            LoadFinancingDetails();
        }

        private void financierDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // Only a Syndicate selection is stored; the placeholder message string is ignored.
            if (this.financierDetails.Value is MireNix.Model.Syndicate)
            {
                project.Financier = (MireNix.Model.Syndicate)this.financierDetails.Value;
           }
        }

        private void startingWeekDayDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // The index maps straight to the enum value, e.g. index 1 (Monday) gives
            // DayOfWeek.Monday.
            int index = startingWeekDayDetails.SelectedIndex;
            project.WeekDayStarting = (DayOfWeek)index;
        }

        private void weekRuleDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            // Index 2 gives CalendarWeekRule.FirstFourDayWeek, following the order filled by
            // LoadWeekRuleDetails.
            int index = weekRuleDetails.SelectedIndex;
            project.WeekRule = (CalendarWeekRule)index;
        }

        #endregion   

        #region start to stop date displays
		/// <summary>
        /// RefreshTimingDetails are always available to the user in the main model object display.
		/// </summary>
		private void RefreshTimingDetails()
		{
			// The label text comes from the project, so this runs after each date is written to
			// it.
			timingLabel.Text = project.GetTimingDetails();	
		}

        #region user changes start
		private void startDetails_AfterCloseUp(object sender, System.EventArgs e)
		{	
			// Covers a close-up before any project has been assigned.
			if (project == null) return;

		        // Convert.ToDateTime takes the editor's boxed value; the stop editor is then
		        // reloaded from the project so it shows whatever ProjectStops holds after the new
		        // start is stored.
		        project.ProjectStarts = Convert.ToDateTime(this.startDetails.Value);
			this.stopDetails.Value = project.ProjectStops;
			this.stopDetails.Refresh();
			RefreshTimingDetails();
			//remember if project is used in a ForecastYear the MasterProject datachange must occur to set the changeData flag on
			BriveroState.Instance.MasterProject.numberChangeData++;	
		}

		private void startDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Threading.Thread.Sleep (200); // account for any backtrack on user change
			startOrigCellVal = this.startDetails.Value;
		}

		private void startDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{		
			bool cellRefreshRequired = false;
			object newCellVal = this.startDetails.Value;

			// Two equal DateTime values boxed separately are different references but Equals
			// returns true, so the date is only stored when the value really changed and neither
			// end is null.
			if(newCellVal != startOrigCellVal && startOrigCellVal != null && newCellVal != null
				&& !startOrigCellVal.Equals(newCellVal) )
			{
				cellRefreshRequired = true;
			}

			if (cellRefreshRequired)
			{
				// Typed edits reuse the close-up handler, so they store the date, refresh the stop
				// editor and timing label, and raise the master project's change counter just like
				// a calendar pick.
				startDetails_AfterCloseUp(sender, e);
			}
			startOrigCellVal = null;
		}
        #endregion

        #region stop date
		//Stores the stop date each time the user changes it.
		private void stopDetails_AfterCloseUp(object sender, System.EventArgs e)
		{
			if (project == null) return;
			
                // Only the stop date is stored; unlike the start handler, the start editor is not
                // reloaded.
                project.ProjectStops = Convert.ToDateTime(this.stopDetails.Value);

			RefreshTimingDetails();
			// Incremented for every stored stop change, as for start changes.
			BriveroState.Instance.MasterProject.numberChangeData++;		
		}

		// Represents the state of the cell as it entered editmode - so we can test it later
		// and decide if the MasterProject datachange flag should be set....
		private void stopDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			stopOrigCellVal = this.stopDetails.Value;
		}

		//Test the original value and determine if the cell value has been changed, if so
		//update the project's stop date.
		private void stopDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{		
			bool cellRefreshRequired = false;
			object newCellVal = this.stopDetails.Value;

			if(newCellVal != stopOrigCellVal && stopOrigCellVal != null && newCellVal != null
				&& !stopOrigCellVal.Equals(newCellVal) )
			{
				cellRefreshRequired = true;
			}

			if (cellRefreshRequired)
			{
				// Typed stop edits go through the same path as a calendar pick.
				stopDetails_AfterCloseUp(sender, e);
			}
			stopOrigCellVal = null;
		}
        #endregion
        #endregion

        #region dropDownDetails
        /// <summary>
        /// dropDownDetails assumption type changed - cast the selected item back to the enum type. We know
        /// the settings item that has been selected - by the Tag property of the setting button called.
        /// </summary>
		private void dropDownDetails_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
            // Programmatic filling while loading and the placeholder list (Tag "empty") are both
            // ignored, so the project only changes on a real user choice.
            if (loading) return;
            if ("empty".Equals(dropDownDetails.Tag)) return;

            // Goal, Rate and State values are cast back from the item objects added in
            // LoadAssumptionDisplay, while enum settings use the item index.
            string setting = assumptionDisplay.Tag.ToString();
            switch (setting)
            {
                case "benchMarkEntry":
                    project.BenchMark = (Goal)dropDownDetails.Value;
                    break;
                case "federalTaxesEntry":
                    project.ConsumptionTax = (TaxGST)dropDownDetails.Value;
                    break;
                case "cpiEntry":
                    project.CPI = (Rate)dropDownDetails.Value;
                    break;
                case "cashRateEntry":
                    project.CashRate = (Rate)dropDownDetails.Value;
                    break;
                case "hurdleAnnulisationEntry":
                     // The index cast relies on the RateAnualisationEnum names having been added
                     // in value order, as Enum.GetNames returns them.
                     project.HurdleAnnualisation = (RateAnualisationEnum)dropDownDetails.SelectedIndex;
                    break;
                case "hurdleRateEntry":
                    project.Hurdle = (double)dropDownDetails.Value / 100;
                    break;
                case "reportingStyleEntry":
                    // e.g. selecting the first listed name gives index 0 and so the ReportTypeEnum
                    // member with value 0.
                    int indexType = dropDownDetails.SelectedIndex;
                    project.ReportStyle = (ReportTypeEnum)indexType;
                    break;
                case "stateRegionEntry":
                    project.StateRegion = (State)dropDownDetails.Value;
                    break;
            }

			
 
		}
        /// <summary>
        /// percentageDetails is being displayed - so we can save the original value for testing it has been changed later.
        /// </summary>
		private void percentageDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			percentageOrigCellVal = percentageDetails.Value;
		}

		/// <summary>
		/// percentageDetails is being exited test if it has changed and update the project's Hurdle property.
		/// </summary>
		private void percentageDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{		
			bool cellRefreshRequired = false;
			object newCellVal = percentageDetails.Value;

			// Same null and Equals test as the other editors; an unchanged value or a null at
			// either end leaves Hurdle alone.
			if(newCellVal != percentageOrigCellVal && percentageOrigCellVal != null && newCellVal != null
				&& !percentageOrigCellVal.Equals(newCellVal) )
			{
				cellRefreshRequired = true;
			}

			if (cellRefreshRequired)
			{
                // The editor shows percent while the project stores a fraction: 12.5 becomes
                // 0.125.
                double value = Convert.ToDouble(newCellVal);
                value = value / 100;
                if (project != null)
                {
                    project.Hurdle = value;
                }
			}
			percentageOrigCellVal = null;
		}
        #endregion

        /// <summary>
        /// Besides its drop-down, financingEntry has a Click handler that opens ViewFinancing as a
        /// modal dialog owned by this control and, once it closes, refreshes the summary from
        /// project.Financing.
        /// </summary>
        private void financingEntry_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The using block disposes the dialog after ShowDialog returns.
                using (MireNix.Views.ViewFinancing vw = new MireNix.Views.ViewFinancing())
                {
                    vw.ShowDialog(this);
                    this.financingEntry.Text = Tools.ItemsDisplay(project.Financing);
                }
            }
            catch (Exception ex)
            {
                // Errors here are reported through a new Messages instance.
                Messages msg = new Messages();
                msg.ErrorMessageGeneral(ex);
            }
		}
	}    
}
