/*
 * Lays out a 456 by 148 white panel for entering a loan fee: a description with a Use tick box, a
 * fee amount and a frequency from combos, a period count, and a capitalise-on date with its own
 * tick box. InitializeComponent adds no combo items and reads or writes no data.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using Infragistics.Win.UltraWinGrid;

using MireNix;



namespace MireNix.Controls.Finance
{
	/// <summary>
	/// Input panel for a loan fee.
	/// </summary>
	public class ControlLoanFee : MireNix.Controls.ControlBase
	{
        private Infragistics.Win.UltraWinEditors.UltraTextEditor loanDescription;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo ultraCalendarCombo1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor3;
        /// <summary>
        /// Labelled Periods; the three-digit mask and limits allow 0 to 400, and spin wrap takes a
        /// spin up from 400 back to 0.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor LoanAmortisedDuration;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ultraComboEditor2;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboFeeAmount;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        /// <summary>
        /// Its caption is built once, at construction, from CommonSettings.strDOLLAR.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel lblFeeAmount;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public ControlLoanFee()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					// InitializeComponent never assigns components, so the null check skips this
					// call.
					components.Dispose();
				}
			}
			// The base call disposes the child controls added to Controls.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton1 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.loanDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.cboFeeAmount = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraCalendarCombo1 = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraCheckEditor3 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.LoanAmortisedDuration = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraComboEditor2 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraCheckEditor5 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.lblFeeAmount = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.loanDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFeeAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalendarCombo1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoanAmortisedDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor2)).BeginInit();
            this.SuspendLayout();
            // 
            // loanDescription
            // 
            this.loanDescription.Location = new System.Drawing.Point(104, 4);
            this.loanDescription.Name = "loanDescription";
            this.loanDescription.NullText = "Loan?";
            this.loanDescription.Size = new System.Drawing.Size(284, 21);
            this.loanDescription.TabIndex = 26;
            // 
            // ultraLabel1
            // 
            appearance1.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.Location = new System.Drawing.Point(4, 4);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(100, 20);
            this.ultraLabel1.TabIndex = 25;
            this.ultraLabel1.Text = "Description";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Location = new System.Drawing.Point(232, 32);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(220, 112);
            this.ultraGroupBox1.SupportThemes = false;
            this.ultraGroupBox1.TabIndex = 27;
            this.ultraGroupBox1.Text = "Fee Amount";
            // 
            // cboFeeAmount
            // 
            this.cboFeeAmount.Location = new System.Drawing.Point(104, 28);
            this.cboFeeAmount.Name = "cboFeeAmount";
            this.cboFeeAmount.NullText = "Select...";
            this.cboFeeAmount.Size = new System.Drawing.Size(124, 21);
            this.cboFeeAmount.TabIndex = 42;
            // 
            // ultraCalendarCombo1
            // 
            this.ultraCalendarCombo1.BackColor = System.Drawing.SystemColors.Window;
            this.ultraCalendarCombo1.DateButtons.Add(dateButton1);
            this.ultraCalendarCombo1.Location = new System.Drawing.Point(104, 100);
            this.ultraCalendarCombo1.Name = "ultraCalendarCombo1";
            this.ultraCalendarCombo1.NonAutoSizeHeight = 24;
            this.ultraCalendarCombo1.Size = new System.Drawing.Size(92, 21);
            this.ultraCalendarCombo1.TabIndex = 29;
            // 
            // ultraLabel2
            // 
            appearance2.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = appearance2;
            this.ultraLabel2.Location = new System.Drawing.Point(4, 76);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(96, 20);
            this.ultraLabel2.TabIndex = 30;
            this.ultraLabel2.Text = "Periods";
            // 
            // ultraCheckEditor3
            // 
            this.ultraCheckEditor3.Location = new System.Drawing.Point(4, 100);
            this.ultraCheckEditor3.Name = "ultraCheckEditor3";
            this.ultraCheckEditor3.Size = new System.Drawing.Size(96, 20);
            this.ultraCheckEditor3.TabIndex = 39;
            this.ultraCheckEditor3.Text = "Capitalise on";
            // 
            // LoanAmortisedDuration
            // 
            this.LoanAmortisedDuration.FormatString = "";
            this.LoanAmortisedDuration.Location = new System.Drawing.Point(104, 76);
            this.LoanAmortisedDuration.MaskInput = "nnn";
            this.LoanAmortisedDuration.MaxValue = 400;
            this.LoanAmortisedDuration.MinValue = 0;
            this.LoanAmortisedDuration.Name = "LoanAmortisedDuration";
            this.LoanAmortisedDuration.Size = new System.Drawing.Size(92, 21);
            this.LoanAmortisedDuration.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.LoanAmortisedDuration.SpinWrap = true;
            this.LoanAmortisedDuration.TabIndex = 40;
            // 
            // ultraComboEditor2
            // 
            this.ultraComboEditor2.Location = new System.Drawing.Point(104, 52);
            this.ultraComboEditor2.Name = "ultraComboEditor2";
            this.ultraComboEditor2.NullText = "Select...";
            this.ultraComboEditor2.Size = new System.Drawing.Size(124, 21);
            this.ultraComboEditor2.TabIndex = 42;
            this.ultraComboEditor2.ValueChanged += new System.EventHandler(this.ultraComboEditor2_ValueChanged);
            // 
            // ultraCheckEditor5
            // 
            this.ultraCheckEditor5.Location = new System.Drawing.Point(396, 4);
            this.ultraCheckEditor5.Name = "ultraCheckEditor5";
            this.ultraCheckEditor5.Size = new System.Drawing.Size(52, 24);
            this.ultraCheckEditor5.TabIndex = 48;
            this.ultraCheckEditor5.Text = "Use";
            // 
            // ultraLabel3
            // 
            appearance3.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel3.Appearance = appearance3;
            this.ultraLabel3.Location = new System.Drawing.Point(4, 52);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(96, 20);
            this.ultraLabel3.TabIndex = 49;
            this.ultraLabel3.Text = "Frequency";
            // 
            // lblFeeAmount
            // 
            appearance4.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblFeeAmount.Appearance = appearance4;
            this.lblFeeAmount.Location = new System.Drawing.Point(4, 28);
            this.lblFeeAmount.Name = "lblFeeAmount";
            this.lblFeeAmount.Size = new System.Drawing.Size(96, 20);
            this.lblFeeAmount.TabIndex = 50;
            this.lblFeeAmount.Text = "Fee amount (" + MireNix.Base.CommonSettings.strDOLLAR + "\'s)";
            // 
            // ControlLoanFee
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblFeeAmount);
            this.Controls.Add(this.ultraLabel3);
            this.Controls.Add(this.ultraCheckEditor5);
            this.Controls.Add(this.ultraComboEditor2);
            this.Controls.Add(this.LoanAmortisedDuration);
            this.Controls.Add(this.ultraCheckEditor3);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.ultraCalendarCombo1);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.loanDescription);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.cboFeeAmount);
            this.Name = "ControlLoanFee";
            this.Size = new System.Drawing.Size(456, 148);
            ((System.ComponentModel.ISupportInitialize)(this.loanDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboFeeAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalendarCombo1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoanAmortisedDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor2)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Runs when ultraComboEditor2's value changes, as wired in InitializeComponent.
        /// </summary>
        private void ultraComboEditor2_ValueChanged(object sender, EventArgs e)
        {

        }
    
    
    }
}
