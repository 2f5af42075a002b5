/*
 * Edits one ledger transaction of a project in a WinForms user control. It covers the trade
 * account, a cost centre and description packed into one "centre~text" string, the cost type,
 * taxability, stock status, duration, start and stop dates, and the recurrence pattern. Setting
 * ProjectItem fills the trade list, and setting TransactionItem pushes the transaction into the
 * editors through DisplayTransactionDetails while the loading flag marks those changes as
 * programmatic. Choosing a cost type or recurrence builds a matching ViewCostDetails or
 * ViewPattern sub-view and swaps it into place, disposing the one it replaces. Date and duration
 * editors remember their value on entering edit mode and compare it on exit; real changes go to
 * the transaction, to capitalisation-rate relationships and to linked Gantt items in open
 * ViewProject windows.
 */
namespace MireNix.Controls
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinEditors;
    using PlexityHide.GTP;
    using Brivero.DCF;
    using MireNix.Base;
    using MireNix.Helper;
    using MireNix.Ledger;
    using MireNix.Model;
    using MireNix.Views;
    using Brivero;

    /// <summary>
    /// Two stacked areas make up the control. transactionPanel is docked at the top and holds the
    /// fixed editors. recurrencePanel fills the rest with whichever pattern view is current. The
    /// cost group inside the top panel hosts the current cost view.
    /// </summary>
    public class ViewTransactionEntry : ControlBase
    {
        private Label accountLinkLabel;
        private Label costLabel;
        private Label durationLabel;
        public UltraDateTimeEditor startDetails;
        private Label startLabel;
        private Label stopLabel;
        public UltraDateTimeEditor stopDetails;
        private Label recurrenceLabel;
        private Infragistics.Win.Misc.UltraGroupBox costGrouping;
        private Panel transactionPanel;
        private Panel recurrencePanel;
        private UltraComboEditor costDetails;
        private UltraComboEditor durationCalDetails;
        private UltraComboEditor recurrenceDetails;
        private UltraComboEditor accountLinkDetails;
        /// <summary>
        /// Backing field of TransactionItem; handlers that can run before a transaction is assigned
        /// return early when it is null.
        /// </summary>
        internal Transaction transaction;
        private UltraCheckEditor useDetails;
        public UltraNumericEditor durationDetails;

        /// <summary>
        /// Set through ProjectItem; it supplies the ledger for the trade list and the timeLinks
        /// list used when moving or unlinking Gantt items.
        /// </summary>
        internal Project project = null;
        /// <summary>
        /// Each of these fields holds an editor's value captured when it enters edit mode, so its
        /// exit handler can tell whether the user changed it and can restore it when an entry is
        /// refused; exit handlers reset it to null once the change is handled.
        /// </summary>
        private object stopOrigCellVal;
        private object startOrigCellVal;
        private object durOrigCellVal;
        private object descOrigCellVal;
        private object costCentreOrigCellVal;

        private UltraTextEditor costCentreCode;
        private Label lblCCCode;
        private Label descriptionLabel;
        private UltraComboEditor costCentre;
        private UltraTextEditor descTransaction;
        private Label label1;
        private Label label2;
        private CheckBox cbTaxable;
        private CheckBox cbIsStockItem;
        private Label label3;
        private Label lbLotArea;
        private UltraNumericEditor lotArea;
        /// <summary>
        /// True only while DisplayTransactionDetails copies the transaction into the editors;
        /// handlers check it to avoid writing values back or unlinking time links during that copy.
        /// </summary>
        bool loading = false;

        /// <summary>
        /// The cost-centre, cost-type and recurrence combos are filled once here, while the trade
        /// list waits until ProjectItem is set. The stock check box starts hidden; CostGroupDisplay
        /// shows it only for income accounts.
        /// </summary>
        public ViewTransactionEntry()
        {
            this.InitializeComponent();
            this.cbIsStockItem.Visible = false;
            this.LoadCostCombo();
            this.LoadRecurrenceCombo();
            this.LoadDescTransCombo();
        }

        /// <summary>
        /// Assigning null only disables the two panels and leaves the previous values on screen.
        /// </summary>
        public Transaction TransactionItem
        {
            get
            {
                return this.transaction;
            }

            set
            {
                this.transaction = value;
                if (this.transaction != null)
                {
                    this.EnablePanel(true);
                    // The cost group and recurrence panel stay hidden while
                    // DisplayTransactionDetails swaps in new sub-views, then are shown again.
                    this.costGrouping.Visible = false;
                    this.recurrencePanel.Visible = false;
                    this.DisplayTransactionDetails();
                    this.costGrouping.Visible = true;
                    this.recurrencePanel.Visible = true;
                    return;
                }

                this.EnablePanel(false);
            }
        }

        /// <summary>
        /// Enables or disables both panels together; TransactionItem uses it to lock the editors
        /// when there is no transaction.
        /// </summary>
        public void EnablePanel(bool enable)
        {
            this.transactionPanel.Enabled = enable;
            this.recurrencePanel.Enabled = enable;
        }

        /// <summary>
        /// Copies the part after the first '~' into the description box, so "Site Works~Drainage"
        /// gives "Drainage". A value without '~' leaves the box unchanged, and the transaction
        /// itself is not touched here.
        /// </summary>
        public void SettingDescriptionForDuplicate(string value)
        {
            if (value.Contains("~"))
            {
                this.descTransaction.Text = value.Substring(value.IndexOf('~') + 1);
            }
        }

        /// <summary>
        /// Setting the project reloads the trade list from its ledger.
        /// </summary>
        public Project ProjectItem
        {
            get
            {
                return this.project;
            }

            set
            {
                this.project = value;
                this.RefreshDetails();
            }
        }

        /// <summary>
        /// Does nothing when no project is set; otherwise fills the trade combo with the ledger's
        /// postable cash accounts.
        /// </summary>
        public void RefreshDetails()
        {
            if (this.project != null)
            {
                this.LoadAccountCombo(this.project.ledger.CashAccounts.PostableAccounts());
            }
        }

        /// <summary>
        /// On explicit disposal the project reference is dropped so this control no longer refers
        /// to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                GC.SuppressFinalize(this);
                this.project = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout builds and places every editor and wires its event handlers. The stock
        /// check box, its label and the lot-area editor start in the cost group, but
        /// CostGroupDisplay later moves them into the current cost view.
        /// </summary>
        private void InitializeComponent()
        {
            this.transactionPanel = new System.Windows.Forms.Panel();
            this.cbTaxable = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.descTransaction = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.costCentre = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.costCentreCode = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblCCCode = new System.Windows.Forms.Label();
            this.durationDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.useDetails = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.recurrenceDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.durationCalDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.costDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.accountLinkDetails = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.costGrouping = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbIsStockItem = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lbLotArea = new System.Windows.Forms.Label();
            this.lotArea = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.recurrenceLabel = new System.Windows.Forms.Label();
            this.stopLabel = new System.Windows.Forms.Label();
            this.stopDetails = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.startLabel = new System.Windows.Forms.Label();
            this.startDetails = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.durationLabel = new System.Windows.Forms.Label();
            this.costLabel = new System.Windows.Forms.Label();
            this.accountLinkLabel = new System.Windows.Forms.Label();
            this.recurrencePanel = new System.Windows.Forms.Panel();
            this.transactionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.descTransaction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCentre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCentreCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.durationDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recurrenceDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.durationCalDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.accountLinkDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.costGrouping)).BeginInit();
            this.costGrouping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stopDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDetails)).BeginInit();
            this.SuspendLayout();
            // 
            // transactionPanel
            // 
            this.transactionPanel.BackColor = System.Drawing.Color.White;
            this.transactionPanel.Controls.Add(this.cbTaxable);
            this.transactionPanel.Controls.Add(this.label2);
            this.transactionPanel.Controls.Add(this.descTransaction);
            this.transactionPanel.Controls.Add(this.label1);
            this.transactionPanel.Controls.Add(this.costCentre);
            this.transactionPanel.Controls.Add(this.descriptionLabel);
            this.transactionPanel.Controls.Add(this.costCentreCode);
            this.transactionPanel.Controls.Add(this.lblCCCode);
            this.transactionPanel.Controls.Add(this.durationDetails);
            this.transactionPanel.Controls.Add(this.useDetails);
            this.transactionPanel.Controls.Add(this.recurrenceDetails);
            this.transactionPanel.Controls.Add(this.durationCalDetails);
            this.transactionPanel.Controls.Add(this.costDetails);
            this.transactionPanel.Controls.Add(this.accountLinkDetails);
            this.transactionPanel.Controls.Add(this.costGrouping);
            this.transactionPanel.Controls.Add(this.recurrenceLabel);
            this.transactionPanel.Controls.Add(this.stopLabel);
            this.transactionPanel.Controls.Add(this.stopDetails);
            this.transactionPanel.Controls.Add(this.startLabel);
            this.transactionPanel.Controls.Add(this.startDetails);
            this.transactionPanel.Controls.Add(this.durationLabel);
            this.transactionPanel.Controls.Add(this.costLabel);
            this.transactionPanel.Controls.Add(this.accountLinkLabel);
            this.transactionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.transactionPanel.Location = new System.Drawing.Point(0, 0);
            this.transactionPanel.Name = "transactionPanel";
            this.transactionPanel.Size = new System.Drawing.Size(468, 236);
            this.transactionPanel.TabIndex = 13;
            this.transactionPanel.TabStop = true;
            // 
            // cbTaxable
            // 
            this.cbTaxable.AutoSize = true;
            this.cbTaxable.Location = new System.Drawing.Point(95, 111);
            this.cbTaxable.Name = "cbTaxable";
            this.cbTaxable.Size = new System.Drawing.Size(15, 14);
            this.cbTaxable.TabIndex = 21;
            this.cbTaxable.UseVisualStyleBackColor = true;
            this.cbTaxable.CheckedChanged += new System.EventHandler(this.CbTaxable_CheckedChanged);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(10, 107);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 21);
            this.label2.TabIndex = 20;
            this.label2.Text = "Taxable";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // descTransaction
            // 
            this.descTransaction.Location = new System.Drawing.Point(95, 58);
            this.descTransaction.Name = "descTransaction";
            this.descTransaction.Size = new System.Drawing.Size(199, 21);
            this.descTransaction.TabIndex = 7;
            this.descTransaction.ValueChanged += new System.EventHandler(this.DescTransaction_ValueChanged);
            this.descTransaction.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.DescTransaction_BeforeEnterEditMode);
            this.descTransaction.AfterExitEditMode += new System.EventHandler(this.DescTransaction_AfterExitEditMode);
            this.descTransaction.BeforeExitEditMode += new Infragistics.Win.BeforeExitEditModeEventHandler(this.DescTransaction_BeforeExitEditMode);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(10, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 21);
            this.label1.TabIndex = 6;
            this.label1.Text = "Description";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // costCentre
            // 
            this.costCentre.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.costCentre.Location = new System.Drawing.Point(95, 31);
            this.costCentre.Name = "costCentre";
            this.costCentre.Size = new System.Drawing.Size(295, 21);
            this.costCentre.TabIndex = 5;
            this.costCentre.ValueChanged += new System.EventHandler(this.CostCentre_ValueChanged);
            this.costCentre.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.CostCentre_BeforeEnterEditMode);
            this.costCentre.AfterExitEditMode += new System.EventHandler(this.CostCentre_AfterExitEditMode);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.descriptionLabel.Location = new System.Drawing.Point(10, 31);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(85, 21);
            this.descriptionLabel.TabIndex = 4;
            this.descriptionLabel.Text = "Cost Centre";
            this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // costCentreCode
            // 
            this.costCentreCode.Location = new System.Drawing.Point(396, 58);
            this.costCentreCode.Name = "costCentreCode";
            this.costCentreCode.ReadOnly = true;
            this.costCentreCode.Size = new System.Drawing.Size(64, 21);
            this.costCentreCode.TabIndex = 9;
            // 
            // lblCCCode
            // 
            this.lblCCCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCCCode.Location = new System.Drawing.Point(300, 58);
            this.lblCCCode.Name = "lblCCCode";
            this.lblCCCode.Size = new System.Drawing.Size(90, 21);
            this.lblCCCode.TabIndex = 8;
            this.lblCCCode.Text = "Cost Centre Code";
            this.lblCCCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // durationDetails
            // 
            this.durationDetails.Location = new System.Drawing.Point(95, 129);
            this.durationDetails.MaskInput = "nn,nnn,nnn";
            this.durationDetails.Name = "durationDetails";
            this.durationDetails.Nullable = true;
            this.durationDetails.PromptChar = ' ';
            this.durationDetails.Size = new System.Drawing.Size(70, 21);
            this.durationDetails.TabIndex = 14;
            this.durationDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.DurationDetails_BeforeEnterEditMode);
            this.durationDetails.AfterExitEditMode += new System.EventHandler(this.DurationDetails_AfterExitEditMode);
            this.durationDetails.Click += new System.EventHandler(this.DurationDetails_Click);
            this.durationDetails.Validating += new System.ComponentModel.CancelEventHandler(this.DurationDetails_Validating);
            // 
            // useDetails
            // 
            this.useDetails.Location = new System.Drawing.Point(410, 0);
            this.useDetails.Name = "useDetails";
            this.useDetails.Size = new System.Drawing.Size(50, 25);
            this.useDetails.TabIndex = 3;
            this.useDetails.Text = "Use";
            this.useDetails.CheckedChanged += new System.EventHandler(this.UseDetails_CheckedChanged);
            // 
            // recurrenceDetails
            // 
            this.recurrenceDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.recurrenceDetails.Location = new System.Drawing.Point(95, 204);
            this.recurrenceDetails.Name = "recurrenceDetails";
            this.recurrenceDetails.Size = new System.Drawing.Size(145, 21);
            this.recurrenceDetails.TabIndex = 19;
            this.recurrenceDetails.SelectionChangeCommitted += new System.EventHandler(this.RecurrenceDetails_SelectionChangeCommitted);
            // 
            // durationCalDetails
            // 
            this.durationCalDetails.DropDownListWidth = -1;
            this.durationCalDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.durationCalDetails.Location = new System.Drawing.Point(170, 129);
            this.durationCalDetails.Name = "durationCalDetails";
            this.durationCalDetails.Size = new System.Drawing.Size(70, 21);
            this.durationCalDetails.TabIndex = 15;
            this.durationCalDetails.Visible = false;
            // 
            // costDetails
            // 
            this.costDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.costDetails.Location = new System.Drawing.Point(95, 85);
            this.costDetails.Name = "costDetails";
            this.costDetails.Size = new System.Drawing.Size(145, 21);
            this.costDetails.TabIndex = 11;
            this.costDetails.SelectionChangeCommitted += new System.EventHandler(this.CostDetails_SelectionChangeCommitted);
            // 
            // accountLinkDetails
            // 
            this.accountLinkDetails.DropDownListWidth = -1;
            this.accountLinkDetails.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.accountLinkDetails.Location = new System.Drawing.Point(95, 3);
            this.accountLinkDetails.Name = "accountLinkDetails";
            this.accountLinkDetails.Size = new System.Drawing.Size(145, 21);
            this.accountLinkDetails.TabIndex = 2;
            this.accountLinkDetails.SelectionChangeCommitted += new System.EventHandler(this.AccountLinkDetails_SelectionChangeCommitted);
            this.accountLinkDetails.SelectionChanged += new System.EventHandler(this.AccountLinkDetails_SelectionChanged);
            // 
            // costGrouping
            // 
            this.costGrouping.Controls.Add(this.cbIsStockItem);
            this.costGrouping.Controls.Add(this.label3);
            this.costGrouping.Controls.Add(this.lbLotArea);
            this.costGrouping.Controls.Add(this.lotArea);
            this.costGrouping.Location = new System.Drawing.Point(245, 85);
            this.costGrouping.Name = "costGrouping";
            this.costGrouping.Size = new System.Drawing.Size(220, 140);
            this.costGrouping.TabIndex = 12;
            this.costGrouping.Text = "Cost";
            // 
            // cbIsStockItem
            // 
            this.cbIsStockItem.AutoSize = true;
            this.cbIsStockItem.Location = new System.Drawing.Point(86, 95);
            this.cbIsStockItem.Name = "cbIsStockItem";
            this.cbIsStockItem.Size = new System.Drawing.Size(15, 14);
            this.cbIsStockItem.TabIndex = 23;
            this.cbIsStockItem.UseVisualStyleBackColor = true;
            this.cbIsStockItem.CheckedChanged += new System.EventHandler(this.CbIsStockItem_CheckedChanged);
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(6, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 21);
            this.label3.TabIndex = 22;
            this.label3.Text = "IS STOCK";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label3.Visible = false;
            // 
            // lbLotArea
            // 
            this.lbLotArea.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbLotArea.Location = new System.Drawing.Point(6, 91);
            this.lbLotArea.Name = "lbLotArea";
            this.lbLotArea.Size = new System.Drawing.Size(50, 21);
            this.lbLotArea.TabIndex = 23;
            this.lbLotArea.Text = "Lot Area";
            this.lbLotArea.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbLotArea.Visible = false;
            // 
            // lotArea
            // 
            this.lotArea.Location = new System.Drawing.Point(95, 129);
            this.lotArea.MaskInput = "nn,nnn,nnn";
            this.lotArea.Name = "lotArea";
            this.lotArea.Nullable = true;
            this.lotArea.PromptChar = ' ';
            this.lotArea.Size = new System.Drawing.Size(67, 21);
            this.lotArea.TabIndex = 24;
            this.lotArea.AfterExitEditMode += new System.EventHandler(this.LotArea_AfterExitEditMode);
            this.lotArea.Visible = false;
            // 
            // recurrenceLabel
            // 
            this.recurrenceLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.recurrenceLabel.Location = new System.Drawing.Point(10, 204);
            this.recurrenceLabel.Name = "recurrenceLabel";
            this.recurrenceLabel.Size = new System.Drawing.Size(85, 21);
            this.recurrenceLabel.TabIndex = 18;
            this.recurrenceLabel.Text = "Recurrence";
            this.recurrenceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // stopLabel
            // 
            this.stopLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.stopLabel.Location = new System.Drawing.Point(10, 179);
            this.stopLabel.Name = "stopLabel";
            this.stopLabel.Size = new System.Drawing.Size(85, 21);
            this.stopLabel.TabIndex = 15;
            this.stopLabel.Text = "Stop";
            this.stopLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // stopDetails
            // 
            this.stopDetails.FormatString = "ddd dd-MMM-yyyy";
            this.stopDetails.Location = new System.Drawing.Point(95, 179);
            this.stopDetails.Name = "stopDetails";
            this.stopDetails.Size = new System.Drawing.Size(145, 21);
            this.stopDetails.TabIndex = 17;
            this.stopDetails.AfterCloseUp += new System.EventHandler(this.StopDetails_AfterCloseUp);
            this.stopDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.StopDetails_BeforeEnterEditMode);
            this.stopDetails.AfterExitEditMode += new System.EventHandler(this.StopDetails_AfterExitEditMode);
            this.stopDetails.Click += new System.EventHandler(this.StopDetails_Click);
            // 
            // startLabel
            // 
            this.startLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.startLabel.Location = new System.Drawing.Point(10, 154);
            this.startLabel.Name = "startLabel";
            this.startLabel.Size = new System.Drawing.Size(85, 21);
            this.startLabel.TabIndex = 13;
            this.startLabel.Text = "Start";
            this.startLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // startDetails
            // 
            this.startDetails.FormatString = "ddd dd-MMM-yyyy";
            this.startDetails.Location = new System.Drawing.Point(95, 154);
            this.startDetails.Name = "startDetails";
            this.startDetails.Size = new System.Drawing.Size(145, 21);
            this.startDetails.TabIndex = 16;
            this.startDetails.ValueChanged += new System.EventHandler(this.StartDetails_ValueChanged);
            this.startDetails.AfterCloseUp += new System.EventHandler(this.StartDetails_AfterCloseUp);
            this.startDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.StartDetails_BeforeEnterEditMode);
            this.startDetails.AfterExitEditMode += new System.EventHandler(this.StartDetails_AfterExitEditMode);
            this.startDetails.Click += new System.EventHandler(this.StartDetails_Click);
            // 
            // durationLabel
            // 
            this.durationLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.durationLabel.Location = new System.Drawing.Point(10, 129);
            this.durationLabel.Name = "durationLabel";
            this.durationLabel.Size = new System.Drawing.Size(85, 21);
            this.durationLabel.TabIndex = 13;
            this.durationLabel.Text = "Duration";
            this.durationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // costLabel
            // 
            this.costLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.costLabel.Location = new System.Drawing.Point(10, 85);
            this.costLabel.Name = "costLabel";
            this.costLabel.Size = new System.Drawing.Size(85, 21);
            this.costLabel.TabIndex = 10;
            this.costLabel.Text = "Cost Type";
            this.costLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // accountLinkLabel
            // 
            this.accountLinkLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.accountLinkLabel.Location = new System.Drawing.Point(10, 3);
            this.accountLinkLabel.Name = "accountLinkLabel";
            this.accountLinkLabel.Size = new System.Drawing.Size(85, 21);
            this.accountLinkLabel.TabIndex = 1;
            this.accountLinkLabel.Text = "Trade";
            this.accountLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // recurrencePanel
            // 
            this.recurrencePanel.BackColor = System.Drawing.Color.White;
            this.recurrencePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recurrencePanel.Location = new System.Drawing.Point(0, 236);
            this.recurrencePanel.Name = "recurrencePanel";
            this.recurrencePanel.Size = new System.Drawing.Size(468, 448);
            this.recurrencePanel.TabIndex = 13;
            // 
            // ViewTransactionEntry
            // 
            this.Controls.Add(this.recurrencePanel);
            this.Controls.Add(this.transactionPanel);
            this.Name = "ViewTransactionEntry";
            this.Size = new System.Drawing.Size(468, 684);
            this.transactionPanel.ResumeLayout(false);
            this.transactionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.descTransaction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCentre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costCentreCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.durationDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recurrenceDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.durationCalDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.accountLinkDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.costGrouping)).EndInit();
            this.costGrouping.ResumeLayout(false);
            this.costGrouping.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stopDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDetails)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Selecting all on click lets a typed number replace the whole duration.
        /// </summary>
        private void DurationDetails_Click(object sender, EventArgs e)
        {
            this.durationDetails.SelectAll();
        }

        private void StopDetails_Click(object sender, EventArgs e)
        {
            this.stopDetails.SelectAll();
        }

        /// <summary>
        /// The editor is focused first so the selection applies, and SelectionStart is reset to 0
        /// before selecting all.
        /// </summary>
        private void StartDetails_Click(object sender, EventArgs e)
        {
            if (!this.startDetails.Focused)
            {
                this.startDetails.Focus();
            }

            this.startDetails.SelectionStart = 0;
            this.startDetails.SelectAll();
        }

        /// <summary>
        /// Fills the cost-centre list from column 1 of every row of the shared cost-centre table.
        /// AccountLinkDetails_SelectionChanged later replaces this list with only the rows of the
        /// chosen trade. A failure is logged and shown, and the list keeps the items added before
        /// it.
        /// </summary>
        private void LoadDescTransCombo()
        {
            try
            {
                this.costCentre.Items.Clear();
                foreach (DataRow dr in BriveroState.Instance.dtCostCentre.Rows)
                {
                    this.costCentre.Items.Add(dr[1].ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// The item texts double as keys: CostSelection and CostDetails_SelectionChangeCommitted
        /// compare the selected text against these same strings, and UpdateUI selects index 1, the
        /// "/Unit" entry, for stock items. Reordering or renaming entries has to be matched in
        /// those places.
        /// </summary>
        private void LoadCostCombo()
        {
            this.costDetails.Items.Add(CommonSettings.strDOLLAR);
            this.costDetails.Items.Add(CommonSettings.strDOLLAR + "/Unit");
            this.costDetails.Items.Add(CommonSettings.strDOLLAR + "/Area");
            this.costDetails.Items.Add("% of");
            this.costDetails.Items.Add("%/Area");
            this.costDetails.Items.Add("Duty Calculation");
            this.costDetails.Items.Add(CommonSettings.strDOLLAR + "'s x L");
            this.costDetails.Items.Add(CommonSettings.strDOLLAR + "'s x L x W");
            this.costDetails.Items.Add(CommonSettings.strDOLLAR + "'s x L x W x H");
            this.costDetails.Items.Add("Capitalisation Rate");
        }

        /// <summary>
        /// RecurrenceSelection matches these texts. Any text it does not know, including "Fixed
        /// Pattern", gives the fixed pattern. CostDetails_SelectionChangeCommitted picks index 0
        /// for percentage-of and capitalisation-rate costs.
        /// </summary>
        private void LoadRecurrenceCombo()
        {
            this.recurrenceDetails.Items.Add("Fixed Pattern");
            this.recurrenceDetails.Items.Add("Irregular Pattern");
            this.recurrenceDetails.Items.Add("S-Curve");
            this.recurrenceDetails.Items.Add("Take-up Rate");
            this.recurrenceDetails.Items.Add("Lease");
        }

        /// <summary>
        /// Replaces the trade list with the string form of each item. That same string is later
        /// passed to GetAccount when the user commits a choice.
        /// </summary>
        private void LoadAccountCombo(System.Collections.ArrayList itemsToAdd)
        {
            try
            {
                if (this.accountLinkDetails.Items.Count > 0)
                {
                    this.accountLinkDetails.Items.Clear();
                }

                foreach (object item in itemsToAdd)
                {
                    this.accountLinkDetails.Items.Add(item.ToString());
                }

            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Sets the taxable box from the cost. Dollar and percentage-of costs are taxable when
        /// their consumption tax is Exclusive, and any other cost type unchecks and disables the
        /// box. With no transaction or no cost, the box is unchecked and left enabled.
        /// </summary>
        private void LoadTaxable()
        {
            if (this.transaction == null || this.transaction.cost == null)
            {
                this.cbTaxable.Checked = false;
                this.cbTaxable.Enabled = true;
                return;
            }

            // A non-null Tag makes CbTaxable_CheckedChanged return at once, so setting Checked
            // below does not write back to the cost; the Tag is cleared at the end.
            this.cbTaxable.Tag = "NOT_CHANGE";
            if (this.transaction.cost is CostDollar)
            {
                this.cbTaxable.Enabled = true;
                this.cbTaxable.Checked = ((CostDollar)this.transaction.cost).ConsumptionTax == ConsumptionTypeEnum.Exclusive;
            }
            else if (this.transaction.cost is CostPercentageOf)
            {
                this.cbTaxable.Enabled = true;
                this.cbTaxable.Checked = ((CostPercentageOf)this.transaction.cost).ConsumptionTax == ConsumptionTypeEnum.Exclusive;
            }
            else
            {
                this.cbTaxable.Checked = false;
                this.cbTaxable.Enabled = false;
            }

            this.cbTaxable.Tag = null;
        }

        /// <summary>
        /// Copies the transaction into every editor. loading is set for the whole copy and cleared
        /// in finally even after an error, so handlers fired by these assignments can tell the
        /// change is not a user edit.
        /// </summary>
        private void DisplayTransactionDetails()
        {
            loading = true;
            try
            {
                // The trade text is set before the cost-centre lookup below, which filters the
                // cost-centre table by it.
                this.accountLinkDetails.Text = this.transaction.account.ToString();
                this.useDetails.Checked = this.transaction.Use;
                this.costDetails.Value = this.transaction.cost.ToString();
                // The cost view is built around the transaction's existing cost object rather than
                // a new one.
                this.CostSelection(this.costDetails.Value.ToString(), this.transaction.cost);
                this.LoadTaxable();
                string transDescription = this.transaction.Description;
                // Order matters here because the cost centre's ValueChanged handler copies its
                // value into the description box. The centre is cleared first, and the description
                // is written after every centre assignment.
                this.costCentre.Text = "";
                // Without a '~', IndexOf gives -1, so the whole description is shown; with "Site
                // Works~Drainage" the box gets "Drainage".
                this.descTransaction.Text = this.transaction.Description.Substring(this.transaction.Description.IndexOf('~') + 1);
                // Looks for a cost-centre item equal to the part before '~', or to the whole
                // description when there is no '~'. On a match the centre is shown and the
                // description box is rewritten after it. With no match the centre stays blank.
                foreach (Infragistics.Win.ValueListItem dr in this.costCentre.Items)
                {
                    if ((transDescription.Contains("~") && dr.ToString() == transDescription.Substring(0, transDescription.IndexOf('~'))) || (!transDescription.Contains("~") && dr.ToString() == transDescription))
                    {
                        if (this.transaction.Description.Contains("~"))
                        {
                            this.costCentre.Text = this.transaction.Description.Substring(0, this.transaction.Description.IndexOf('~'));
                            this.descTransaction.Text = this.transaction.Description.Substring(this.transaction.Description.IndexOf('~') + 1);
                        }
                        else
                        {
                            this.costCentre.Text = this.transaction.Description;
                            this.descTransaction.Text = "";
                        }

                        // Doubling single quotes keeps a name containing an apostrophe from
                        // closing the string literal in the DataTable filter. The code box keeps
                        // its old text when no row matches.
                        DataRow[] drCostCentreCode = BriveroState.Instance.dtCostCentre.Select("class_name='" + this.costCentre.Text.Replace("'", "''") + "' AND type_name='" + this.accountLinkDetails.Text.Replace("'", "''") + "'");
                        if (drCostCentreCode.Length == 0)
                        {
                            break;
                        }

                        this.costCentreCode.Text = drCostCentreCode[0]["class_code"].ToString();
                        break;
                    }
                }

                // For duty calculations the dates come from the payment dates of the transaction
                // periods. Periods paid on 1 Mar, 1 Jun and 1 Sep give start 1 Mar and stop 1 Sep,
                // and these overwrite the transaction's own start and stop. With no periods
                // nothing changes, and this branch does not set the duration box.
                if (this.transaction.Cost is CostDutyCalculation)
                {
                    var dates = this.transaction.TransactionPeriods.Cast<TransactionPeriod>().Select(c => c.PaymentDate);
                    if (dates.Count() > 0)
                    {
                        this.transaction.TaskStart = dates.Min();
                        this.transaction.TaskStop = dates.Max();
                        this.startDetails.Value = dates.Min();
                        this.stopDetails.Value = dates.Max();
                    }
                }
                else
                {
                    this.durationDetails.Value = this.transaction.taskDuration;
                    this.startDetails.Value = this.transaction.taskStart;
                    this.stopDetails.Value = this.transaction.taskStop;
                }

                // If the recurrence text matches no list item, Value is null and
                // RecurrenceSelection falls through to the fixed-pattern view, which is then given
                // the existing recurrence style.
                this.recurrenceDetails.Text = this.transaction.recurrenceStyle.ToString();

                this.RecurrenceSelection(this.recurrenceDetails.Value?.ToString(), this.transaction.recurrenceStyle);

                // Applies the whole-dollar or dollars-and-cents mask to the cost view just built.
                this.CheckFormatWithStock(true);
                // For capitalisation-rate costs the description caption reads Income Yield instead
                // of Description.
                if (this.transaction.Cost is CostCapitalisationRate)
                {
                    this.label1.Text = "Income Yield";
                }
                else
                {
                    this.label1.Text = "Description";
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessage(ex.Message);
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// Changing the cost type replaces the transaction's cost with a fresh object of the new
        /// type, so earlier cost values are not carried over. The first CostSelection call only
        /// supplies that new cost; the second builds the displayed view around the same object.
        /// </summary>
        private void CostDetails_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (this.transaction == null)
                {
                    return;
                }

                string selPanel = this.costDetails.SelectedItem.DataValue.ToString();
                this.transaction.Cost = this.CostSelection(selPanel, true).costItem;
                this.CostSelection(selPanel, this.transaction.cost);
                this.LoadTaxable();

                // Percentage-of and capitalisation-rate costs reset the recurrence to the first
                // list entry with a new recurrence object. The recurrence combo is then locked
                // only for capitalisation rate.
                if (selPanel == "% of" || selPanel == "Capitalisation Rate")
                {
                    string recType = this.recurrenceDetails.Items[0].ToString();
                    this.recurrenceDetails.SelectedItem = this.recurrenceDetails.Items[0];
                    this.transaction.Recurrence = this.RecurrenceSelection(recType).recurrenceItem;
                    this.RecurrenceSelection(recType, this.transaction.recurrenceStyle);
                    this.recurrenceDetails.Enabled = selPanel != "Capitalisation Rate" ? true : false;
                }
                else
                {
                    this.recurrenceDetails.Enabled = true;
                }

                // Every committed cost-type change bumps the master project's change counter.
                BriveroState.Instance.MasterProject.numberChangeData++;
                
                if (selPanel == "Capitalisation Rate")
                {
                    this.label1.Text = "Income Yield";
                }
                else
                {
                    this.label1.Text = "Description";
                }

                this.AutoSave();
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Maps a cost-type text to its editing view and, when createCostItem is true, to a new
        /// cost object of the matching type. Any text not listed, including the plain dollar entry,
        /// gives the dollar view and CostDollar. Views that take IsSelectedAllTextBox have it
        /// turned off. On an exception the error is logged and shown, and whatever view was built
        /// so far, possibly null, is returned.
        /// </summary>
        private ViewCostDetails CostSelection(string value, bool createCostItem)
        {
            ViewCostDetails vcd = null;
            try
            {
                if (value == CommonSettings.strDOLLAR + "/Unit")
                {
                    vcd = new ViewCostUnit { IsSelectedAllTextBox = false };
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostUnit();
                    }
                }
                else if (value == CommonSettings.strDOLLAR + "/Area")
                {
                    vcd = new ViewCostArea { IsSelectedAllTextBox = false };
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostArea();
                    }
                }
                else if (value == "%/Area")
                {
                    vcd = new ViewCostPercentageYield { IsSelectedAllTextBox = false };
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostPercentageAreaYield();
                    }
                }
                else if (value == "% of")
                {
                    vcd = new ViewPercentageOf();
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostPercentageOf();
                    }
                }
                else if (value == "Duty Calculation")
                {
                    vcd = new ViewDutyCalculation();
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostDutyCalculation();
                    }
                }
                else if (value == CommonSettings.strDOLLAR + "'s x L")
                {
                    vcd = new ViewCostLength { IsSelectedAllTextBox = false };
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostLength();
                    }
                }
                else if (value == CommonSettings.strDOLLAR + "'s x L x W")
                {
                    vcd = new ViewCostWidth { IsSelectedAllTextBox = false };
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostLengthWidth();
                    }
                }
                else if (value == CommonSettings.strDOLLAR + "'s x L x W x H")
                {
                    vcd = new ViewCostHeight { IsSelectedAllTextBox = false };
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostLengthWidthHeight();
                    }
                }
                else if (value == "Capitalisation Rate")
                {
                    vcd = new ViewCapitalisationRate();
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostCapitalisationRate();
                    }
                }
                else
                {
                    vcd = new ViewCostDollar { IsSelectedAllTextBox = false };
                    if (createCostItem)
                    {
                        vcd.CostItem = new CostDollar();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }

            return vcd;
        }

        /// <summary>
        /// Builds the view without a new cost and attaches existingCost when one is given.
        /// Duty-calculation views load their details before display. The group caption is Income:
        /// or Cost: by the account's classification, followed by the cost's text.
        /// </summary>
        private void CostSelection(string value, Cost existingCost)
        {
            try
            {
                ViewCostDetails vcd = this.CostSelection(value, false);

                if (vcd != null)
                {
                    if (existingCost != null)
                    {
                        vcd.CostItem = existingCost;
                    }

                    ViewDutyCalculation vdc = vcd as ViewDutyCalculation;
                    if (vdc != null)
                    {
                        vdc.LoadDutyDetails();
                    }

                    bool isIncome = this.transaction.Account.AccountClassification == AccountClasificationEnum.Income;
                    this.costGrouping.Text = (isIncome ? "Income: " : "Cost: ") + vcd.CostItem.ToString();
                    this.costLabel.Text = isIncome ? "Cost Type " : "Cost ";

                    this.CostGroupDisplay(vcd);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// For income accounts, the stock check box, its label, the lot-area label and the lot-area
        /// editor move into the new cost view in a row near its bottom; for other accounts they are
        /// hidden. The view then replaces whatever was in the cost group.
        /// </summary>
        private void CostGroupDisplay(ViewCostDetails value)
        {
            if (this.transaction.account.AccountClassification == AccountClasificationEnum.Income)
            {
                // The controls are moved only once per view. A control has one parent, so adding
                // them here also takes them out of the view that held them before.
                if (!value.Controls.Contains(this.cbIsStockItem))
                {
                    ////group
                    value.Controls.Add(this.cbIsStockItem);
                    value.Controls.Add(this.label3);
                    value.Controls.Add(this.lbLotArea);
                    value.Controls.Add(this.lotArea);
                    this.label3.Location = new System.Drawing.Point(4, 98);
                    this.cbIsStockItem.Location = new System.Drawing.Point(65, 102);
                    this.lbLotArea.Location = new System.Drawing.Point(92, 98);
                    this.lotArea.Location = new System.Drawing.Point(143, 98);
                }

                this.cbIsStockItem.Visible = true;
                this.label3.Visible = true;
                // Setting Checked fires CbIsStockItem_CheckedChanged. Because the value then
                // equals the transaction's flag, that handler skips its write-back block.
                this.cbIsStockItem.Checked = this.transaction.IsStockItem;
                this.lotArea.Value = this.transaction.LotArea;
                if (this.cbIsStockItem.Checked)
                {
                    this.lbLotArea.Visible = true;
                    this.lotArea.Visible = true;
                }
                else
                {
                    this.lbLotArea.Visible = false;
                    this.lotArea.Visible = false;
                }
            }
            else
            {
                this.cbIsStockItem.Visible = false;
                this.label3.Visible = false;
                this.lbLotArea.Visible = false;
                this.lotArea.Visible = false;
            }

            this.costGrouping.SuspendLayout();
            this.costGrouping.BeginInit();
            {
                // Old views are collected before Clear, which removes them without disposing them.
                var oldViews = this.costGrouping.Controls.OfType<ViewCostDetails>().Where(v => v != value).ToList();
                this.costGrouping.Controls.Clear();
                value.Dock = DockStyle.Fill;
                this.costGrouping.Controls.Add(value);
                // The shared stock controls are taken out of each old view before Dispose.
                // Disposing a control also disposes its children, and the next view reuses these
                // controls.
                foreach (ViewCostDetails old in oldViews)
                {
                    old.Controls.Remove(this.cbIsStockItem);
                    old.Controls.Remove(this.label3);
                    old.Controls.Remove(this.lbLotArea);
                    old.Controls.Remove(this.lotArea);
                    old.Dispose();
                }
            }

            this.costGrouping.EndInit();
            this.costGrouping.ResumeLayout();
        }

        /// <summary>
        /// Applies a user-chosen recurrence: the transaction gets a new recurrence style of the
        /// chosen kind, then the displayed view is rebuilt around that same style object.
        /// </summary>
        private void RecurrenceDetails_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (this.transaction == null)
                {
                    return;
                }

                string selPanel = this.recurrenceDetails.SelectedItem.DataValue.ToString();
                this.transaction.Recurrence = this.RecurrenceSelection(selPanel).recurrenceItem;
                this.RecurrenceSelection(selPanel, this.transaction.recurrenceStyle);

                this.AutoSave();
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Creates the pattern view for a recurrence text with the application's recurrence display
        /// setting, this transaction and a new recurrence style of the matching kind. Unknown or
        /// null text gives the fixed pattern, so a view is always returned.
        /// </summary>
        private ViewPattern RecurrenceSelection(string value)
        {
            ViewPattern vp;
            if (value == "Irregular Pattern")
            {
                vp = new ViewIrregular
                {
                    Display = BriveroState.Instance.ApplicationSettings.recurrenceDisplay,
                    transaction = this.transaction
                };

                ////remove the outgoing relationships with this transaction 
                if (!this.loading && BriveroState.Shell.MdiChildren.Length > 0)
                {
                    // Switching to an irregular pattern by hand, but not while loading, removes
                    // every time link in which this transaction is the master or the client. The
                    // links are found through each open ViewProject window, and RefressData is
                    // called on the window first.
                    foreach (Form f in BriveroState.Shell.MdiChildren)
                    {
                        if (f is ViewProject)
                        {
                            ((ViewProject)f).RefressData();
                            // Removing at index shifts the remaining links left, so index is
                            // stepped back to revisit the same slot. With links A, B, C and A
                            // removed at 0, index becomes -1, and the loop's increment returns it
                            // to 0, which now holds B.
                            for (int index = 0; index < this.project.timeLinks.Count; index++)
                            {
                                TransactionTimeLink timelink = this.project.timeLinks[index];

                                // FindItem locates the Gantt item for the link's master, and its
                                // row tag gives the transaction it stands for in this project.
                                TimeItem TimeItem = ((ViewProject)f).FindItem(timelink.Master);
                                if (TimeItem != null)
                                {
                                    Transaction tr = (Transaction)TimeItem.GanttRow.Tag(this.project);
                                    if (tr != null && tr.Equals(this.transaction))
                                    {
                                        this.project.timeLinks.Remove(timelink);
                                        index--;
                                        // continue skips the client test, since the link at this
                                        // index has already been removed.
                                        continue;
                                    }
                                }

                                // The link is also removed when this transaction is its client.
                                TimeItem = ((ViewProject)f).FindItem(timelink.Client);
                                if (TimeItem != null)
                                {
                                    Transaction tr = (Transaction)TimeItem.GanttRow.Tag(this.project);
                                    if (tr != null && tr.Equals(this.transaction))
                                    {
                                        this.project.timeLinks.Remove(timelink);
                                        index--;
                                    }
                                }
                            }
                        }
                    }
                }

                vp.RecurrenceItem = new RecurrenceStyleIrregular();
            }
            else if (value == "S-Curve")
            {
                vp = new ViewSCurve
                {
                    Display = BriveroState.Instance.ApplicationSettings.recurrenceDisplay,
                    transaction = this.transaction,
                    RecurrenceItem = new RecurrenceStyleSCurve()
                };
            }
            else if (value == "Take-up Rate")
            {
                vp = new ViewRateOfTakeup
                {
                    Display = BriveroState.Instance.ApplicationSettings.recurrenceDisplay,
                    transaction = this.transaction,
                    RecurrenceItem = new RecurrenceStyleTakeUpRate()
                };
            }
            else if (value == "Lease")
            {
                vp = new ViewLease
                {
                    Display = BriveroState.Instance.ApplicationSettings.recurrenceDisplay,
                    transaction = this.transaction,
                    RecurrenceItem = new RecurrenceStyleLease()
                };
            }
            else
            {
                vp = new ViewPatternFixed
                {
                    Display = BriveroState.Instance.ApplicationSettings.recurrenceDisplay,
                    transaction = this.transaction,
                    RecurrenceItem = new RecurrenceStyleFixed()
                };
            }

            return vp;
        }

        /// <summary>
        /// Shows the view for value. When existingRecurrenceStyle is given, it replaces the view's
        /// new style so the transaction's own settings are edited.
        /// </summary>
        private void RecurrenceSelection(string value, RecurrenceStyleBase existingRecurrenceStyle)
        {
            ViewPattern vp = this.RecurrenceSelection(value);

            if (vp != null)
            {
                if (existingRecurrenceStyle != null)
                {
                    vp.RecurrenceItem = existingRecurrenceStyle;
                }

                this.RecurrenceDisplay(vp);
            }
            else
            {
                this.recurrencePanel.Controls.Clear();
            }
        }

        /// <summary>
        /// The panel is hidden and its layout suspended during the swap. Views other than the new
        /// one are collected before Clear and disposed after the new one is docked.
        /// </summary>
        private void RecurrenceDisplay(ViewPattern value)
        {
            this.recurrencePanel.SuspendLayout();
            this.recurrencePanel.Visible = false;
            var oldViews = this.recurrencePanel.Controls.OfType<ViewPattern>().Where(v => v != value).ToList();
            this.recurrencePanel.Controls.Clear();
            value.Dock = DockStyle.Fill;
            this.recurrencePanel.Controls.Add(value);
            foreach (ViewPattern old in oldViews)
            {
                old.Dispose();
            }
            this.recurrencePanel.Visible = true;
            this.recurrencePanel.ResumeLayout();
        }

        /// <summary>
        /// Records the description at edit start, with a null value recorded as the text
        /// "Transaction Description". An untouched empty box therefore still counts as a change on
        /// exit, since its value differs from that text.
        /// </summary>
        private void DescTransaction_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.descOrigCellVal = this.descTransaction.Value != null ? this.descTransaction.Value : "Transaction Description";
        }

        /// <summary>
        /// A null cost centre is recorded as "new". The first centre picked from an empty box then
        /// passes the non-null test in CostCentre_AfterExitEditMode and counts as a change.
        /// </summary>
        private void CostCentre_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.costCentreOrigCellVal = this.costCentre.Value != null ? this.costCentre.Value : "new";
        }

        private void DescTransaction_ValueChanged(object sender, EventArgs e)
        {
            this.AutoSave();
        }

        /// <summary>
        /// Picking a cost centre copies its text into the description box, replacing anything typed
        /// there, and moves focus to it.
        /// </summary>
        private void CostCentre_ValueChanged(object sender, EventArgs e)
        {
            this.descTransaction.Text = this.costCentre.Value == null ? "" : string.Format("{0}", this.costCentre.Value);
            this.descTransaction.Focus();
            this.AutoSave();
        }

        /// <summary>
        /// While the transaction is a stock item, the user cannot leave the description box with
        /// empty or whitespace text; a message is shown and the edit stays open.
        /// </summary>
        private void DescTransaction_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            try
            {
                if (this.transaction.IsStockItem && string.IsNullOrWhiteSpace(this.descTransaction.Text))
                {
                    MessageBox.Show("Please enter Description for this Stock item");
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// On a change, the transaction's description is rebuilt as centre~text, so "Site Works"
        /// and "Drainage" give "Site Works~Drainage". The cost-centre code is then looked up for
        /// that centre within the current trade; with no matching row, the code box keeps its text.
        /// </summary>
        private void DescTransaction_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                bool isChange = false;

                if (!object.Equals(this.descTransaction.Value, this.descOrigCellVal))
                {
                    isChange = true;
                }

                if (isChange && this.transaction != null)
                {
                    this.transaction.Description = this.costCentre.Text + "~" + this.descTransaction.Text;

                    DataRow[] drCostCentreCode = BriveroState.Instance.dtCostCentre.Select("class_name='" + this.costCentre.Text.Replace("'", "''") + "' AND type_name='" + this.accountLinkDetails.Text.Replace("'", "''") + "'");
                    if (drCostCentreCode.Length > 0)
                    {
                        this.costCentreCode.Text = drCostCentreCode[0]["class_code"].ToString();
                    }
                }

                // Cleared whether or not anything changed, ready for the next edit.
                this.descOrigCellVal = null;

            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Uses the same rebuild as DescTransaction_AfterExitEditMode, but a change needs both the
        /// old and the new centre to be non-null and unequal. The != test compares references, so
        /// Equals makes the final decision.
        /// </summary>
        private void CostCentre_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                bool isChange = false;
                object value = this.costCentre.Value;

                if (value != this.costCentreOrigCellVal && this.costCentreOrigCellVal != null && value != null && !this.costCentreOrigCellVal.Equals(value))
                {
                    isChange = true;
                }

                if (isChange && this.transaction != null)
                {
                    this.transaction.Description = this.costCentre.Text + "~" + this.descTransaction.Text;

                    DataRow[] drCostCentreCode = BriveroState.Instance.dtCostCentre.Select("class_name='" + this.costCentre.Text.Replace("'", "''") + "' AND type_name='" + this.accountLinkDetails.Text.Replace("'", "''") + "'");
                    if (drCostCentreCode.Length > 0)
                    {
                        this.costCentreCode.Text = drCostCentreCode[0]["class_code"].ToString();
                    }
                }

                this.costCentreOrigCellVal = null;
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Captures the duration at edit start for the change test and for restoring a refused
        /// entry.
        /// </summary>
        private void DurationDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            this.durOrigCellVal = this.durationDetails.Value;
            this.durationDetails.SelectAll();
        }

        /// <summary>
        /// In the first pass, the duration may not exceed the current project's length in whole
        /// days; a project from 1 Jan to 31 Mar of a non-leap year allows at most 89. A value that
        /// fails conversion also restores the original and ends the handler.
        /// </summary>
        private void DurationDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                // The int cast truncates TotalDays, so a partial day is dropped.
                int projectDuration = (int)(BriveroState.Instance.CurrentProject.projectStop - BriveroState.Instance.CurrentProject.projectStart).TotalDays;

                if (Convert.ToInt32(this.durationDetails.Value) > projectDuration)
                {
                    BriveroState.MessageDisplay.ErrorMessage("The transaction date is outside the Project Start and Stop dates");
                    this.durationDetails.Value = this.durOrigCellVal;
                }
                else
                {
                    Convert.ToInt32(this.durationDetails.Value);
                }
            }
            catch (Exception)
            {
                this.durationDetails.Value = this.durOrigCellVal;
                return;
            }

            try
            {
                bool isChange = false;
                object value = this.durationDetails.Value;

                // A change needs the old and new values both present, different and non-zero.
                // Clearing the box or entering 0 is ignored here, and DurationDetails_Validating
                // turns 0 into 1.
                if (value != this.durOrigCellVal && this.durOrigCellVal != null && value != null && !this.durOrigCellVal.Equals(value) && Convert.ToInt32(value) != 0)
                {
                    isChange = true;
                }

                if (isChange)
                {
                    ////User entering a day duration greater than a specific amount presents issues for the system
                    int MAX_DURATION_DAYS = 36500;

                    if (Convert.ToInt32(value) > MAX_DURATION_DAYS)
                    {
                        MessageBox.Show("Please enter a duration value less than 36,500 days", "MireNix", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        this.durationDetails.Value = this.durOrigCellVal;
                        this.durationDetails.SelectAll();
                        return;
                    }

                    if (this.transaction != null)
                    {
                        // Setting TaskDuration moves the transaction's stop date, which is then
                        // shown. Dependent capitalisation-rate items are redated, and linked Gantt
                        // items shift by the difference: going from 10 to 15 days moves them 5
                        // days.
                        this.transaction.TaskDuration = Convert.ToInt32(value);
                        this.stopDetails.Value = this.transaction.TaskStop;
                        this.stopDetails.Refresh();
                        this.UpdateRelationships();

                        ////74093 - Move Linkeditem
                        this.MoveLinkedItems(new TimeSpan(Convert.ToInt32(value) - Convert.ToInt32(this.durOrigCellVal), 0, 0, 0));
                    }
                }

                this.durOrigCellVal = null;
                this.AutoSave();
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// If the duration of a task is changed, this procedure changes the start/finish dates of
        /// any other task containing a control "item" using the changed task for calculation
        /// </summary>
        private void UpdateRelationships()
        {
            try
            {
                // Snapshots the project's transactions whose cost is a capitalisation rate with at
                // least one relationship. Each is redated when a relationship reaches this
                // transaction directly, through a work-breakdown item, or through the transactions
                // of an account group's sub-accounts.
                foreach (Transaction item in this.project.Transactions.InnerItems.Cast<Transaction>().Where(item => item.cost is CostCapitalisationRate && ((CostCapitalisationRate)item.cost).Relationships.Count > 0).ToList())
                {
                    foreach (var CapRate in ((CostCapitalisationRate)item.cost).Relationships)
                    {
                        if (CapRate is Transaction)
                        {
                            Transaction transaction = (Transaction)CapRate;

                            if (this.transaction == transaction)
                            {
                                // AddDays stays 0 unless the item's Cost is a duty calculation
                                // with details. In that case the first effectiveness entry's
                                // PaymentRequired days shift both dates.
                                int AddDays = 0;

                                if (item.Cost is CostDutyCalculation && ((CostDutyCalculation)item.Cost).DutyCalculation != null)
                                {
                                    AddDays = ((CostDutyCalculation)item.Cost).DutyCalculation.DutyEffectiveness[0].PaymentRequired;
                                }

                                // Start and stop come from the capitalisation rate's own first and
                                // last relationship dates.
                                item.TaskStart = ((CostCapitalisationRate)item.cost).GetInitialDateRelationShip().AddDays(AddDays);
                                item.TaskStop = ((CostCapitalisationRate)item.cost).GetLastDateRelationShip().AddDays(AddDays);
                                break;
                            }
                        }
                        else if (CapRate is WorkBreakDown)
                        {
                            foreach (Transaction tr in ((WorkBreakDown)CapRate).Transactions)
                            {
                                if (this.transaction == tr)
                                {
                                    // Matches through a work breakdown or an account group redate
                                    // the item the same way, but with no duty offset.
                                    item.TaskStart = ((CostCapitalisationRate)item.cost).GetInitialDateRelationShip();
                                    item.TaskStop = ((CostCapitalisationRate)item.cost).GetLastDateRelationShip();
                                    break;
                                }
                            }
                        }
                        else if (CapRate is AccountGroup)
                        {
                            ////Account Group
                            foreach (Account ac in ((AccountGroup)CapRate).SubAccounts)
                            {
                                foreach (Transaction tr in ac.Transactions)
                                {
                                    if (this.transaction == tr)
                                    {
                                        item.TaskStart = ((CostCapitalisationRate)item.cost).GetInitialDateRelationShip();
                                        item.TaskStop = ((CostCapitalisationRate)item.cost).GetLastDateRelationShip();
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Zero is replaced by 1 with a message, while an empty box is allowed through.
        /// </summary>
        private void DurationDetails_Validating(object sender, CancelEventArgs e)
        {
            if (this.durationDetails.Value != null && Convert.ToInt32(this.durationDetails.Value) == 0)
            {
                BriveroState.MessageDisplay.ErrorMessage("Duration must be greater than zero");
                this.durationDetails.Value = 1;
            }
        }

        /// <summary>
        /// Writes the Use flag back only for user changes; the assignment made in
        /// DisplayTransactionDetails runs with loading set and is skipped.
        /// </summary>
        private void UseDetails_CheckedChanged(object sender, EventArgs e)
        {
            if (this.transaction == null)
            {
                return;
            }

            if (!this.loading)
            {
                this.transaction.Use = this.useDetails.Checked;
            }
        }

        /// <summary>
        /// The selected text, as produced by LoadAccountCombo, is passed to GetAccount to find the
        /// account among the project's cash accounts.
        /// </summary>
        private void AccountLinkDetails_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if (this.transaction == null)
                {
                    return;
                }

                string seruId = this.accountLinkDetails.SelectedItem.DataValue.ToString();

                this.transaction.Account = this.project.ledger.CashAccounts.GetAccount(seruId);

            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        private void GanttLinkDetails_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs only while the start editor has focus, both for a dropdown pick and when
        /// StartDetails_AfterExitEditMode forwards a change. A wait cursor is shown during the work
        /// and reset to the default at the end.
        /// </summary>
        private void StartDetails_AfterCloseUp(object sender, EventArgs e)
        {
            ////74093 - Move Linkeditem
            if (this.transaction == null)
            {
                return;
            }

            if (this.startDetails.Focused)
            {
                if (BriveroState.Shell.Cursor != Cursors.WaitCursor)
                {
                    BriveroState.Shell.Cursor = Cursors.WaitCursor;
                }

                // The shift is measured before TaskStart is overwritten, because afterwards it
                // would be zero. Moving the start from 1 Mar to 5 Mar gives 4 days, which is how
                // far the linked items move.
                TimeSpan span = Convert.ToDateTime(this.startDetails.Value) - this.transaction.taskStart;
                this.transaction.TaskStart = Convert.ToDateTime(this.startDetails.Value);
                this.stopDetails.Value = this.transaction.TaskStop;
                this.stopDetails.Refresh();
                this.UpdateRelationships();

                ////MoveLinkedItems
                this.MoveLinkedItems(span);

                ////AutoUpdate related Duty Calculation
                foreach (object item in BriveroState.Instance.CurrentProject.Transactions)
                {
                    // Other transactions with a duty-calculation cost related to the current
                    // transaction are redated to their earliest and latest payment dates; those
                    // without periods are skipped. The test uses
                    // BriveroState.Instance.CurrentTransaction rather than this.transaction.
                    if (item != BriveroState.Instance.CurrentTransaction 
                        && item is Transaction 
                        && ((Transaction)item).Cost is CostDutyCalculation 
                        && ((CostDutyCalculation)((Transaction)item).Cost).Relationships.Contains(BriveroState.Instance.CurrentTransaction)
                        && ((Transaction)item).TransactionPeriods.Cast<TransactionPeriod>().Any())
                    {
                        ((Transaction)item).taskStart = ((Transaction)item).TransactionPeriods.Cast<TransactionPeriod>().Min(c => c.PaymentDate);
                        ((Transaction)item).taskStop = ((Transaction)item).TransactionPeriods.Cast<TransactionPeriod>().Max(c => c.PaymentDate);
                    }
                }

                // For an irregular pattern, the stop date is then rebuilt from the new start and
                // the duration.
                this.ChangeDateForTransactionPeriod();

                BriveroState.Shell.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A linked start date cannot be edited: the edit is cancelled and no original value is
        /// recorded.
        /// </summary>
        private void StartDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if (this.transaction == null)
            {
                return;
            }

            if (!this.transaction.IsTaskStartLinked)
            {
                this.startOrigCellVal = this.startDetails.Value;
            }
            else
            {
                e.Cancel = true;
            }

            this.startDetails.SelectionStart = 0;
            this.startDetails.SelectAll();
        }

        /// <summary>
        /// Dates outside the current project's start and stop, both inclusive, are refused, and the
        /// value captured on entry is restored. A real change goes to StartDetails_AfterCloseUp;
        /// otherwise only the irregular-pattern redating runs.
        /// </summary>
        private void StartDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            if (this.transaction == null)
            {
                return;
            }

            bool isChange = false;
            if (!(BriveroState.Instance.CurrentProject.projectStart <= Convert.ToDateTime(this.startDetails.Value) && Convert.ToDateTime(this.startDetails.Value) <= BriveroState.Instance.CurrentProject.projectStop))
            {
                BriveroState.MessageDisplay.ErrorMessage("The transaction date is outside the Project Start and Stop dates");
                this.startDetails.Value = this.startOrigCellVal;
            }

            object value = this.startDetails.Value;

            if (value != this.startOrigCellVal && this.startOrigCellVal != null && value != null && !this.startOrigCellVal.Equals(value))
            {
                isChange = true;
            }
            
            if (isChange)
            {
                this.StartDetails_AfterCloseUp(sender, e);
            }
            else
            {
                this.ChangeDateForTransactionPeriod();
            }

            this.startOrigCellVal = null;
            this.AutoSave();
        }

        /// <summary>
        /// Applies only to an irregular recurrence with periods. The stop becomes start plus
        /// duration minus one, so the start day counts as day one: start 1 Mar with duration 10
        /// gives stop 10 Mar. The whole control is then redisplayed from the transaction.
        /// </summary>
        private void ChangeDateForTransactionPeriod()
        {
            if (BriveroState.Instance.CurrentTransaction.Recurrence is RecurrenceStyleIrregular && BriveroState.Instance.CurrentTransaction.transactionPeriods.Count > 0)
            {
                BriveroState.Instance.CurrentTransaction.taskStart = (DateTime)this.startDetails.Value;
                this.stopDetails.Value = ((DateTime)this.startDetails.Value).AddDays((int)this.durationDetails.Value - 1);
                BriveroState.Instance.CurrentTransaction.taskStop = (DateTime)this.stopDetails.Value;
                this.DisplayTransactionDetails();
            }
        }

        /// <summary>
        /// Acts only while the stop editor has focus, and only when the new stop differs by at
        /// least one whole day, since TimeSpan.Days drops any smaller part. The duration box is
        /// refreshed from the transaction after TaskStop is set.
        /// </summary>
        private void StopDetails_AfterCloseUp(object sender, EventArgs e)
        {
            ////74093 - Move Linkeditem
            if (this.transaction == null)
            {
                return;
            }

            if (this.stopDetails.Focused)
            {
                TimeSpan span = Convert.ToDateTime(this.stopDetails.Value) - this.transaction.taskStop;
                if (span.Days != 0)
                {
                    this.transaction.TaskStop = Convert.ToDateTime(this.stopDetails.Value);
                    this.durationDetails.Value = this.transaction.TaskDuration;
                    this.UpdateRelationships();

                    ////MoveLinkedItems
                    this.MoveLinkedItems(span);
                }
            }
        }

        /// <summary>
        /// In each open ViewProject window, finds the time links whose master row maps to this
        /// transaction and shifts that item's linked items by duration. Links where this
        /// transaction is only the client are not followed here.
        /// </summary>
        private void MoveLinkedItems(TimeSpan duration)
        {
            if (BriveroState.Shell.MdiChildren.Length > 0)
            {
                foreach (Form f in BriveroState.Shell.MdiChildren)
                {
                    if (f is ViewProject)
                    {
                        foreach (TransactionTimeLink link in this.project.timeLinks)
                        {
                            TimeItem timeItem = ((ViewProject)f).FindItem(link.Master);
                            if (timeItem != null)
                            {
                                Transaction tr = (Transaction)timeItem.GanttRow.Tag(this.project);
                                if (tr != null && tr.Equals(this.transaction))
                                {
                                    ((ViewProject)f).MoveLinkedTimeItemsOf(timeItem, duration);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the start date, the stop date has no link check before editing.
        /// </summary>
        private void StopDetails_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if (this.transaction == null)
            {
                return;
            }
            
            this.stopOrigCellVal = this.stopDetails.Value;
            this.stopDetails.SelectAll();
        }

        /// <summary>
        /// Uses the same range check and change test as the start date. A change is forwarded to
        /// StopDetails_AfterCloseUp, which still requires the editor to have focus.
        /// </summary>
        private void StopDetails_AfterExitEditMode(object sender, EventArgs e)
        {
            if (this.transaction == null)
            {
                return;
            }

            bool isChange = false;
            if (!(BriveroState.Instance.CurrentProject.projectStart <= Convert.ToDateTime(this.stopDetails.Value) && Convert.ToDateTime(this.stopDetails.Value) <= BriveroState.Instance.CurrentProject.projectStop))
            {
                BriveroState.MessageDisplay.ErrorMessage("The transaction date is outside the Project Start and Stop dates");
                this.stopDetails.Value = this.stopOrigCellVal;
            }

            object value = this.stopDetails.Value;

            if (value != this.stopOrigCellVal && this.stopOrigCellVal != null && value != null && !this.stopOrigCellVal.Equals(value))
            {
                isChange = true;
            }

            if (isChange)
            {
                this.StopDetails_AfterCloseUp(sender, e);
            }

            this.stopOrigCellVal = null;
            this.AutoSave();
        }
        
        private void UltraOptionSet1_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Prepares for a newly added transaction by clearing the description and putting the
        /// cursor there.
        /// </summary>
        public void TransactionAdd()
        {
            this.descTransaction.Clear();
            this.descTransaction.Focus();
        }

        public void TransactionRemoved()
        {
        }

        private void CostCentreCode_AfterExitEditMode(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reloads the cost-centre list with the rows of the selected trade, matched on type_name,
        /// and leaves out rows whose class_code is BLANK.
        /// </summary>
        private void AccountLinkDetails_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                this.costCentre.Items.Clear();

                foreach (DataRow dr in BriveroState.Instance.dtCostCentre.Select("class_code<>'BLANK' AND type_name='" + this.accountLinkDetails.Text.Replace("'", "''") + "'"))
                {
                    this.costCentre.Items.Add(dr["class_Name"].ToString());
                }

                this.AutoSave();
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        private void StartDetails_ValueChanged(object sender, EventArgs e)
        {
            this.AutoSave();
        }

        private void AutoSave()
        {
        }

        /// <summary>
        /// Returns early while LoadTaxable sets the box. A checked box sets the cost's consumption
        /// tax to Exclusive and an unchecked box sets None. Other cost types are left untouched and
        /// the cost is not reassigned.
        /// </summary>
        private void CbTaxable_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.cbTaxable.Tag != null)
                {
                    return;
                }

                if (this.transaction.cost is CostDollar)
                {
                    ((CostDollar)this.transaction.cost).ConsumptionTax = this.cbTaxable.Checked ? ConsumptionTypeEnum.Exclusive : ConsumptionTypeEnum.None;
                }
                else if (this.transaction.cost is CostPercentageOf)
                {
                    ((CostPercentageOf)this.transaction.cost).ConsumptionTax = this.cbTaxable.Checked ? ConsumptionTypeEnum.Exclusive : ConsumptionTypeEnum.None;
                }
                else if (this.transaction.cost is CostArea)
                {
                    ((CostArea)this.transaction.cost).ConsumptionTax = this.cbTaxable.Checked ? ConsumptionTypeEnum.Exclusive : ConsumptionTypeEnum.None;

                }
                else if (this.transaction.cost is CostPercentageAreaYield)
                {
                    ((CostPercentageAreaYield)this.transaction.cost).ConsumptionTax = this.cbTaxable.Checked ? ConsumptionTypeEnum.Exclusive : ConsumptionTypeEnum.None;
                }
                else if (this.transaction.cost is CostLength)
                {
                    ((CostLength)this.transaction.cost).ConsumptionTax = this.cbTaxable.Checked ? ConsumptionTypeEnum.Exclusive : ConsumptionTypeEnum.None;
                }
                else if (this.transaction.cost is CostLengthWidth)
                {
                    ((CostLengthWidth)this.transaction.cost).ConsumptionTax = this.cbTaxable.Checked ? ConsumptionTypeEnum.Exclusive : ConsumptionTypeEnum.None;
                }
                else if (this.transaction.cost is CostLengthWidthHeight)
                {
                    ((CostLengthWidthHeight)this.transaction.cost).ConsumptionTax = this.cbTaxable.Checked ? ConsumptionTypeEnum.Exclusive : ConsumptionTypeEnum.None;
                }
                else
                {
                    return;
                }

                //// Have to make them dirty and refresh the UI component
                this.transaction.Cost = this.transaction.cost;
                this.AutoSave();
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Only a real difference from the transaction's flag is written back; that marks the
        /// master project dirty and bumps its change counter. Turning stock on warns when the
        /// description is empty and shows the lot-area editor set to 1. The transaction's LotArea
        /// is written later, by LotArea_AfterExitEditMode.
        /// </summary>
        private void CbIsStockItem_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.transaction.isStockItem != this.cbIsStockItem.Checked)
                {
                    this.transaction.IsStockItem = this.cbIsStockItem.Checked;
                    BriveroState.Instance.MasterProject.isDirty = true;
                    BriveroState.Instance.MasterProject.numberChangeData++;
                    if (this.transaction.IsStockItem)
                    {
                        if (string.IsNullOrWhiteSpace(this.descTransaction.Text))
                        {
                            MessageBox.Show("Please enter Description for this Stock item");
                            this.descTransaction.Focus();
                        }

                        this.lbLotArea.Visible = true;
                        this.lotArea.Visible = true;
                        this.lotArea.Value = 1;

                    }
                    else
                    {
                        this.lbLotArea.Visible = false;
                        this.lotArea.Visible = false;
                    }
                }

                // The caption here uses the cost-type text from the combo, while CostSelection
                // uses the cost object's text.
                bool isIncome = this.transaction.Account.AccountClassification == AccountClasificationEnum.Income;
                this.costGrouping.Text = (isIncome ? "Income: " : "Cost: ") + this.costDetails.Value.ToString();
                this.costLabel.Text = isIncome ? "Cost Type" : "Cost";
                // UpdateUI may force the cost type to the /Unit entry, so the mask check runs
                // afterwards. It is skipped while loading because DisplayTransactionDetails
                // applies it itself.
                this.UpdateUI();

                ////don't change format if it load/create new transaction
                if (!loading)
                {
                    CheckFormatWithStock();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Finds the dollarDetails editor anywhere inside the current cost view. For an income
        /// stock item, its value is rounded down to whole dollars (1234.56 becomes 1234), copied
        /// into a dollar cost, and masked without cents. Otherwise the mask with cents is restored.
        /// </summary>
        private void CheckFormatWithStock(bool isload = false)
        {
            var lstctrl = this.costGrouping.Controls.Find("dollarDetails", true);
            if (this.transaction.Account.AccountClassification == AccountClasificationEnum.Income && this.cbIsStockItem.Checked)
            {
                if (lstctrl != null && lstctrl.Count() > 0)
                {
                    if (this.transaction.Cost is CostDollar)
                    {
                        ((CostDollar)this.transaction.Cost).Dollar = Convert.ToDouble(Math.Floor(((UltraCurrencyEditor)lstctrl[0]).Value));
                    }

                    ((UltraCurrencyEditor)lstctrl[0]).Value = Math.Floor(((UltraCurrencyEditor)lstctrl[0]).Value);
                    ((UltraCurrencyEditor)lstctrl[0]).MaskInput = "$n,nnn,nnn,nnn";
                }
            }
            else
            {
                ////reset to dollar.cents
                if (lstctrl != null && lstctrl.Count() > 0)
                {
                    ((UltraCurrencyEditor)lstctrl[0]).MaskInput = "$n,nnn,nnn,nnn.nn";
                }
            }
        }

        /// <summary>
        /// Stores the lot area as an int. A value that cannot be converted is logged and shown, and
        /// the transaction keeps its previous lot area.
        /// </summary>
        private void LotArea_AfterExitEditMode(object sender, EventArgs e)
        {
            try
            {
                this.transaction.LotArea = Convert.ToInt32(this.lotArea.Value);
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Rebuilds the cost view for the selected cost type without creating a new cost object,
        /// then reloads the taxable box.
        /// </summary>
        private void ReloadCostDetail()
        {
            try
            {
                if (this.transaction == null)
                {
                    return;
                }

                string selPanel = this.costDetails.SelectedItem.DataValue.ToString();
                this.transaction.Cost = this.CostSelection(selPanel, false).costItem;
                this.CostSelection(selPanel, this.transaction.cost);
                this.LoadTaxable();
                this.AutoSave();
            }
            catch (Exception ex)
            {
                Logger.Error("ViewTransactionEntry", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// When the stock box is visible and checked, the date captions become sale and settlement,
        /// the cost type is forced to the /Unit entry and the combo is locked. SelectedItem is read
        /// before SelectedIndex changes, so the commit handler runs, creating a new CostUnit, only
        /// when the previous type was not already /Unit. Otherwise the default captions and enabled
        /// states are restored.
        /// </summary>
        public void UpdateUI()
        {
            if (this.cbIsStockItem.Visible == true && this.cbIsStockItem.Checked == true)
            {
                string selPanel = this.costDetails.SelectedItem.DataValue.ToString();
                this.startLabel.Text = "Sale Date";
                this.stopLabel.Text = "Settlement date";
                this.costDetails.SelectedIndex = 1;
                if (!selPanel.Equals(CommonSettings.strDOLLAR + "/Unit"))
                {
                    this.CostDetails_SelectionChangeCommitted(this.cbIsStockItem, new EventArgs());
                }

                this.costDetails.Enabled = false;
            }
            else
            {
                this.costDetails.Enabled = true;
                this.recurrenceDetails.Enabled = true;
                this.startLabel.Text = "Start";
                this.stopLabel.Text = "Stop";
                this.recurrencePanel.Enabled = true;
            }

            // Capitalisation-rate costs lock the recurrence and both dates, overriding the enables
            // above; their dates are set by UpdateRelationships instead.
            if (this.transaction.cost.ToString() == "Capitalisation Rate")
            {
                this.recurrenceDetails.Enabled = false;
                this.startDetails.Enabled = false;
                this.stopDetails.Enabled = false;
            }
            else
            {
                this.recurrenceDetails.Enabled = true;
                this.startDetails.Enabled = true;
                this.stopDetails.Enabled = true;
            }
        }
    }
}
