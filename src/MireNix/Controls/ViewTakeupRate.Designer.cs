using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using MireNix.Model;
using Brivero.DCF;

namespace MireNix.Controls
{
    /// <summary>
    /// This control is a child of ViewRecurrence it should not be placed on its own
    /// </summary>
    ///
    public partial class ViewTakeupRate : ViewRecurrence
    {

        internal System.Windows.Forms.Label initalStarting;
        internal UltraGroupBox takeUpGrouping;
        internal UltraNumericEditor initalTakeUpDetails;
        internal UltraNumericEditor rateOfDetails;
        internal UltraNumericEditor ofEveryDetails;
        internal System.Windows.Forms.Label untilRateLabel;
        internal UltraNumericEditor untilRateOfDetails;
        internal UltraNumericEditor unitDetails;
        internal System.Windows.Forms.Label unitLabel;
        internal UltraComboEditor escalationBasedOn;
        internal System.Windows.Forms.Panel topPanel;
        internal UltraComboEditor perDetails;

        public ViewTakeupRate() : base()
        {
            this.Visible = false;
            InitaliseTakeupRateRecurrence();
            LoadAndSetDefaults();
            this.Visible = true;
        }

        private void InitaliseTakeupRateRecurrence()
        {
            this.takeUpGrouping = new UltraGroupBox();
            this.optionSelection = new UltraOptionSet();
            this.unitDetails = new UltraNumericEditor();
            this.initalTakeUpDetails = new UltraNumericEditor();
            this.rateOfDetails = new UltraNumericEditor();
            this.ofEveryDetails = new UltraNumericEditor();
            this.untilRateOfDetails = new UltraNumericEditor();
            this.escalationBasedOn = new UltraComboEditor();
            this.perDetails = new UltraComboEditor();
            this.initalStarting = new System.Windows.Forms.Label();
            this.untilRateLabel = new System.Windows.Forms.Label();
            this.unitLabel = new System.Windows.Forms.Label();
            this.topPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.takeUpGrouping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.initalTakeUpDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rateOfDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ofEveryDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.untilRateOfDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.escalationBasedOn)).BeginInit();

            this.SuspendLayout();
            this.topPanel.SuspendLayout();

            //
            // initalStarting
            //
            this.initalStarting.Location = new System.Drawing.Point(5, 25);
            this.initalStarting.Size = new System.Drawing.Size(500, 24);
            this.initalStarting.Text = "Inital starting take-up rate of                                    on completion and escalating";
            this.initalStarting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.initalStarting.Controls.Add(this.initalTakeUpDetails);

            //
            // initalTakeUpDetails
            //
            this.initalTakeUpDetails.Location = new System.Drawing.Point(175, 0);
            this.initalTakeUpDetails.Size = new System.Drawing.Size(65, 24);
            this.initalTakeUpDetails.NumericType = NumericType.Integer;
            this.initalTakeUpDetails.MaskInput = "nnn\\%";
            this.initalTakeUpDetails.Value = 0;
            this.initalTakeUpDetails.MinValue = 0;
            this.initalTakeUpDetails.MaxValue = 100;
            this.initalTakeUpDetails.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            this.initalTakeUpDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(initalTakeUpDetails_BeforeEnterEditMode);
            this.initalTakeUpDetails.AfterExitEditMode += new System.EventHandler(initalTakeUpDetails_AfterExitEditMode);
            this.initalTakeUpDetails.TabIndex = 2;

            //
            // unitLabel
            //
            this.unitLabel.Location = new System.Drawing.Point(5, 0);
            this.unitLabel.Size = new System.Drawing.Size(300, 24);
            this.unitLabel.Text = "Total units available are?";
            this.unitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.unitLabel.Controls.Add(this.unitDetails);

            //
            // unitDetails
            //
            this.unitDetails.Location = new System.Drawing.Point(150, 0);
            this.unitDetails.Size = new System.Drawing.Size(90, 24);
            this.unitDetails.NumericType = NumericType.Integer;
            this.unitDetails.MaskInput = "n,nnn,nnn";
            this.unitDetails.Value = 0;
            this.unitDetails.MinValue = 0;
            this.unitDetails.MaxValue = 1000000;
            this.unitDetails.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            this.unitDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(unitDetails_BeforeEnterEditMode);
            this.unitDetails.AfterExitEditMode += new System.EventHandler(unitDetails_AfterExitEditMode);
            this.unitDetails.TabIndex = 1;

            //
            // topPanel
            //
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Size = new System.Drawing.Size(200, 50);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Controls.AddRange(new System.Windows.Forms.Control[] { initalStarting, unitLabel });

            //
            // optionSelection
            //
            Infragistics.Win.ValueListItem option1 = new Infragistics.Win.ValueListItem();
            option1.DisplayText = "using";
            option1.DataValue = "1";

            Infragistics.Win.ValueListItem option2 = new Infragistics.Win.ValueListItem();
            option2.DisplayText = "at a rate of                                per                              every                          months(s)";
            option2.DataValue = "2";

            this.optionSelection.Items.Add(option1);
            this.optionSelection.Items.Add(option2);

            this.optionSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionSelection.BorderStyle = UIElementBorderStyle.None;
            this.optionSelection.ItemSpacingVertical = 10;
            /// This lines up option select to allow for top panel having width of greater than 300 in width
            this.optionSelection.ItemOrigin = new System.Drawing.Point(8, 0);
            this.optionSelection.Controls.AddRange(new System.Windows.Forms.Control[] { rateOfDetails, ofEveryDetails, untilRateOfDetails, perDetails, escalationBasedOn, untilRateLabel });
            this.optionSelection.TabIndex = 0;

            //
            // escalationBasedOn
            //
            this.escalationBasedOn.Location = new System.Drawing.Point(100, 2);
            this.escalationBasedOn.Size = new System.Drawing.Size(275, 24);
            this.escalationBasedOn.SelectionChangeCommitted += new EventHandler(escalationBasedOn_SelectionChangeCommitted);
            this.escalationBasedOn.TabIndex = 7;

            //
            // rateOfDetails
            //
            this.rateOfDetails.Location = new System.Drawing.Point(100, 28);
            this.rateOfDetails.Size = new System.Drawing.Size(65, 24);
            this.rateOfDetails.NumericType = NumericType.Double;
            this.rateOfDetails.MaskInput = "nnn\\%";
            this.rateOfDetails.Value = 0;
            this.rateOfDetails.MinValue = 0;
            this.rateOfDetails.MaxValue = 100;
            this.rateOfDetails.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            this.rateOfDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(rateOfDetails_BeforeEnterEditMode);
            this.rateOfDetails.AfterExitEditMode += new System.EventHandler(rateOfDetails_AfterExitEditMode);
            this.rateOfDetails.TabIndex = 3;

            //
            // perDetails
            //
            this.perDetails.Location = new System.Drawing.Point(195, 28);
            this.perDetails.Size = new System.Drawing.Size(70, 24);
            this.perDetails.SelectionChangeCommitted += new EventHandler(perDetails_SelectionChangeCommitted);
            this.perDetails.TabIndex = 4;

            //
            // ofEveryDetails
            //
            this.ofEveryDetails.Location = new System.Drawing.Point(320, 28);
            this.ofEveryDetails.Size = new System.Drawing.Size(55, 24);
            this.ofEveryDetails.NumericType = NumericType.Integer;
            this.ofEveryDetails.MaskInput = "nnn";
            this.ofEveryDetails.Value = 0;
            this.ofEveryDetails.MinValue = 0;
            this.ofEveryDetails.MaxValue = 100;
            this.ofEveryDetails.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            this.ofEveryDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(ofEveryDetails_BeforeEnterEditMode);
            this.ofEveryDetails.AfterExitEditMode += new System.EventHandler(ofEveryDetails_AfterExitEditMode);
            this.ofEveryDetails.TabIndex = 5;

            //
            // untilRateLabel
            //
            this.untilRateLabel.Location = new System.Drawing.Point(60, 58);
            this.untilRateLabel.Size = new System.Drawing.Size(450, 24);
            this.untilRateLabel.Text = "until                             is achieved.";

            //
            // untilRateOfDetails
            //
            this.untilRateOfDetails.Location = new System.Drawing.Point(100, 54);
            this.untilRateOfDetails.Size = new System.Drawing.Size(65, 24);
            this.untilRateOfDetails.NumericType = NumericType.Double;
            this.untilRateOfDetails.MaskInput = "nnn\\%";
            this.untilRateOfDetails.Value = 0;
            this.untilRateOfDetails.MinValue = 0;
            this.untilRateOfDetails.MaxValue = 100;
            this.untilRateOfDetails.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            this.untilRateOfDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(untilRateOfDetails_BeforeEnterEditMode);
            this.untilRateOfDetails.AfterExitEditMode += new System.EventHandler(untilRateOfDetails_AfterExitEditMode);
            this.untilRateOfDetails.TabIndex = 6;

            //
            // takeUpGrouping
            //
            takeUpGrouping.Location = new System.Drawing.Point(0, 0);
            takeUpGrouping.Size = new System.Drawing.Size(210, 100);
            takeUpGrouping.Dock = System.Windows.Forms.DockStyle.Fill;
            takeUpGrouping.Text = "Take-up Style";
            takeUpGrouping.Controls.AddRange(new System.Windows.Forms.Control[] { optionSelection, topPanel });

            this.Controls.Add(takeUpGrouping);

            //
            // takeupRateRecurrencePanel
            //
            this.Name = "takeupRateRecurrencePanel";
            this.Text = "Takeup rate recurrence entry panel";

            ((System.ComponentModel.ISupportInitialize)(this.optionSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(takeUpGrouping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.initalTakeUpDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rateOfDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ofEveryDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.untilRateOfDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.escalationBasedOn)).EndInit();

            this.topPanel.ResumeLayout(false);
            this.ResumeLayout(false);

            RegisterEvents();
        }

    }
}
