/*
 * Lays out a 360 by 208 panel for entering a loan repayment: a description, a Specific tick box
 * beside a date, a frequency as a number plus a combo choice, and a Repayment Amount group holding
 * one combo. InitializeComponent builds and places each control but adds no combo items and reads
 * or writes no data.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Data.SqlClient;

using Infragistics.Win.UltraWinGrid;

using MireNix;

using Infragistics.Win.Misc;

namespace MireNix.Controls.Finance
{
	/// <summary>
	/// Input panel for a loan repayment.
	/// </summary>
	public class ControlLoanRepayment : MireNix.Controls.ControlBase
	{
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ultraComboEditor2;
        /// <summary>
        /// Accepts 0 to 400, and spin wrap takes a spin up from 400 back to 0.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor LoanAmortisedDuration;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo ultraCalendarCombo1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        /// <summary>
        /// This is the only control placed inside ultraGroupBox1, so its location (8,16) is
        /// measured from the group box, not the panel.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ultraComboEditor1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor loanDescription;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public ControlLoanRepayment()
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
					components.Dispose();
				}
			}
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
            this.ultraComboEditor2 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.LoanAmortisedDuration = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraCheckEditor3 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraCalendarCombo1 = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraComboEditor1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.loanDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoanAmortisedDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalendarCombo1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.loanDescription)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraComboEditor2
            // 
            this.ultraComboEditor2.Location = new System.Drawing.Point(188, 52);
            this.ultraComboEditor2.Name = "ultraComboEditor2";
            this.ultraComboEditor2.NullText = "Select one from the list...";
            this.ultraComboEditor2.Size = new System.Drawing.Size(168, 21);
            this.ultraComboEditor2.TabIndex = 4;
            // 
            // LoanAmortisedDuration
            // 
            this.LoanAmortisedDuration.FormatString = "";
            this.LoanAmortisedDuration.Location = new System.Drawing.Point(104, 52);
            this.LoanAmortisedDuration.MaxValue = 400;
            this.LoanAmortisedDuration.MinValue = 0;
            this.LoanAmortisedDuration.Name = "LoanAmortisedDuration";
            this.LoanAmortisedDuration.Size = new System.Drawing.Size(80, 21);
            this.LoanAmortisedDuration.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
            this.LoanAmortisedDuration.SpinWrap = true;
            this.LoanAmortisedDuration.TabIndex = 3;
            // 
            // ultraCheckEditor3
            // 
            this.ultraCheckEditor3.Location = new System.Drawing.Point(4, 28);
            this.ultraCheckEditor3.Name = "ultraCheckEditor3";
            this.ultraCheckEditor3.Size = new System.Drawing.Size(100, 20);
            this.ultraCheckEditor3.TabIndex = 1;
            this.ultraCheckEditor3.Text = "Specific";
            // 
            // ultraLabel2
            // 
            appearance1.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = appearance1;
            this.ultraLabel2.Location = new System.Drawing.Point(4, 52);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(100, 20);
            this.ultraLabel2.TabIndex = 47;
            this.ultraLabel2.Text = "Frequency";
            // 
            // ultraCalendarCombo1
            // 
            this.ultraCalendarCombo1.BackColor = System.Drawing.SystemColors.Window;
            this.ultraCalendarCombo1.DateButtons.Add(dateButton1);
            this.ultraCalendarCombo1.Location = new System.Drawing.Point(104, 28);
            this.ultraCalendarCombo1.Name = "ultraCalendarCombo1";
            this.ultraCalendarCombo1.NonAutoSizeHeight = 24;
            this.ultraCalendarCombo1.Size = new System.Drawing.Size(80, 21);
            this.ultraCalendarCombo1.TabIndex = 2;
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Controls.Add(this.ultraComboEditor1);
            this.ultraGroupBox1.Location = new System.Drawing.Point(4, 80);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(352, 124);
            this.ultraGroupBox1.SupportThemes = false;
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Repayment Amount";
            // 
            // ultraComboEditor1
            // 
            this.ultraComboEditor1.Location = new System.Drawing.Point(8, 16);
            this.ultraComboEditor1.Name = "ultraComboEditor1";
            this.ultraComboEditor1.NullText = "Select one from the list...";
            this.ultraComboEditor1.Size = new System.Drawing.Size(336, 21);
            this.ultraComboEditor1.TabIndex = 1;
            // 
            // loanDescription
            // 
            this.loanDescription.Location = new System.Drawing.Point(104, 4);
            this.loanDescription.Name = "loanDescription";
            this.loanDescription.NullText = "Loan?";
            this.loanDescription.Size = new System.Drawing.Size(252, 21);
            this.loanDescription.TabIndex = 0;
            // 
            // ultraLabel1
            // 
            appearance2.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance2;
            this.ultraLabel1.Location = new System.Drawing.Point(4, 4);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(100, 20);
            this.ultraLabel1.TabIndex = 43;
            this.ultraLabel1.Text = "Description";
            // 
            // ControlLoanRepayment
            // 
            this.Controls.Add(this.ultraComboEditor2);
            this.Controls.Add(this.LoanAmortisedDuration);
            this.Controls.Add(this.ultraCheckEditor3);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.ultraCalendarCombo1);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.loanDescription);
            this.Controls.Add(this.ultraLabel1);
            this.Name = "ControlLoanRepayment";
            this.Size = new System.Drawing.Size(360, 208);
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoanAmortisedDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCalendarCombo1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.loanDescription)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
    
    }
}
