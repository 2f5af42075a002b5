/*
 * Lays out a fixed form for one threshold entry. It has a description text box, four currency
 * editors with a floor of zero that wrap when spun past an end, and a numeric editor limited to 0
 * through 400. Captions sit in a left column at x 4 and editors at x 88, in rows 24 pixels apart.
 * Everything is created in the constructor through InitializeComponent.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace MireNix.Controls.Rates
{
	/// <summary>
	/// Summary description for ControlThreshold.
	/// </summary>
	public class ControlThreshold : ControlBase
	{
		private UltraTextEditor loanDescription;
		private UltraLabel ultraLabel1;
		private UltraLabel ultraLabel2;
		private UltraLabel ultraLabel3;
		private UltraLabel ultraLabel4;
		private UltraLabel ultraLabel5;
		private UltraLabel ultraLabel6;
		/// <summary>
		/// Sits in the Limit Upper row at y 28. Editor2 is in Limit lower at 52, editor3 in Rate
		/// base at 76, and editor4 in Rate range at 124.
		/// </summary>
		private UltraCurrencyEditor ultraCurrencyEditor1;
		private UltraCurrencyEditor ultraCurrencyEditor2;
		private UltraCurrencyEditor ultraCurrencyEditor3;
		private UltraCurrencyEditor ultraCurrencyEditor4;
		/// <summary>
		/// Occupies the Rate duty row at y 100. It holds a double from 0 to 400 using format string
		/// "p", and SpinWrap makes spinning past 400 return to 0.
		/// </summary>
		private UltraNumericEditor LoanAmortisedDuration;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public ControlThreshold()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			this.loanDescription = new UltraTextEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraCurrencyEditor1 = new UltraCurrencyEditor();
			this.ultraCurrencyEditor2 = new UltraCurrencyEditor();
			this.ultraCurrencyEditor3 = new UltraCurrencyEditor();
			this.ultraCurrencyEditor4 = new UltraCurrencyEditor();
			this.LoanAmortisedDuration = new UltraNumericEditor();
			((System.ComponentModel.ISupportInitialize)(this.loanDescription)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCurrencyEditor1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCurrencyEditor2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCurrencyEditor3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCurrencyEditor4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LoanAmortisedDuration)).BeginInit();
			this.SuspendLayout();
			// 
			// loanDescription
			// 
			this.loanDescription.Location = new System.Drawing.Point(88, 4);
			this.loanDescription.Name = "loanDescription";
			this.loanDescription.NullText = "Theshold description...";
			this.loanDescription.Size = new System.Drawing.Size(268, 21);
			this.loanDescription.TabIndex = 44;
			// 
			// ultraLabel1
			// 
			appearance1.TextHAlign = HAlign.Left;
			appearance1.TextVAlign = VAlign.Middle;
			this.ultraLabel1.Appearance = appearance1;
			this.ultraLabel1.Location = new System.Drawing.Point(4, 4);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(84, 20);
			this.ultraLabel1.TabIndex = 45;
			this.ultraLabel1.Text = "Description";
			// 
			// ultraLabel2
			// 
			appearance2.TextHAlign = HAlign.Left;
			appearance2.TextVAlign = VAlign.Middle;
			this.ultraLabel2.Appearance = appearance2;
			this.ultraLabel2.Location = new System.Drawing.Point(4, 52);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(84, 20);
			this.ultraLabel2.TabIndex = 46;
			this.ultraLabel2.Text = "Limit lower";
			// 
			// ultraLabel3
			// 
			appearance3.TextHAlign = HAlign.Left;
			appearance3.TextVAlign = VAlign.Middle;
			this.ultraLabel3.Appearance = appearance3;
			this.ultraLabel3.Location = new System.Drawing.Point(4, 28);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(84, 20);
			this.ultraLabel3.TabIndex = 47;
			this.ultraLabel3.Text = "Limit Upper";
			// 
			// ultraLabel4
			// 
			appearance4.TextHAlign = HAlign.Left;
			appearance4.TextVAlign = VAlign.Middle;
			this.ultraLabel4.Appearance = appearance4;
			this.ultraLabel4.Location = new System.Drawing.Point(4, 76);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(84, 20);
			this.ultraLabel4.TabIndex = 48;
			this.ultraLabel4.Text = "Rate base";
			// 
			// ultraLabel5
			// 
			appearance5.TextHAlign = HAlign.Left;
			appearance5.TextVAlign = VAlign.Middle;
			this.ultraLabel5.Appearance = appearance5;
			this.ultraLabel5.Location = new System.Drawing.Point(4, 100);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(84, 20);
			this.ultraLabel5.TabIndex = 49;
			this.ultraLabel5.Text = "Rate duty";
			// 
			// ultraLabel6
			// 
			appearance6.TextHAlign = HAlign.Left;
			appearance6.TextVAlign = VAlign.Middle;
			this.ultraLabel6.Appearance = appearance6;
			this.ultraLabel6.Location = new System.Drawing.Point(4, 124);
			this.ultraLabel6.Name = "ultraLabel6";
			this.ultraLabel6.Size = new System.Drawing.Size(84, 20);
			this.ultraLabel6.TabIndex = 50;
			this.ultraLabel6.Text = "Rate range";
			// 
			// ultraCurrencyEditor1
			// 
			this.ultraCurrencyEditor1.Location = new System.Drawing.Point(88, 28);
			this.ultraCurrencyEditor1.MinValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
			this.ultraCurrencyEditor1.Name = "ultraCurrencyEditor1";
			this.ultraCurrencyEditor1.Size = new System.Drawing.Size(156, 21);
			this.ultraCurrencyEditor1.SpinWrap = true;
			this.ultraCurrencyEditor1.TabIndex = 51;
			// 
			// ultraCurrencyEditor2
			// 
			this.ultraCurrencyEditor2.Location = new System.Drawing.Point(88, 52);
			this.ultraCurrencyEditor2.MinValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
			this.ultraCurrencyEditor2.Name = "ultraCurrencyEditor2";
			this.ultraCurrencyEditor2.Size = new System.Drawing.Size(156, 21);
			this.ultraCurrencyEditor2.SpinWrap = true;
			this.ultraCurrencyEditor2.TabIndex = 52;
			// 
			// ultraCurrencyEditor3
			// 
			this.ultraCurrencyEditor3.Location = new System.Drawing.Point(88, 76);
			this.ultraCurrencyEditor3.MinValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
			this.ultraCurrencyEditor3.Name = "ultraCurrencyEditor3";
			this.ultraCurrencyEditor3.Size = new System.Drawing.Size(156, 21);
			this.ultraCurrencyEditor3.SpinWrap = true;
			this.ultraCurrencyEditor3.TabIndex = 53;
			// 
			// ultraCurrencyEditor4
			// 
			this.ultraCurrencyEditor4.Location = new System.Drawing.Point(88, 124);
			this.ultraCurrencyEditor4.MinValue = new decimal(new int[] {
        0,
        0,
        0,
        0});
			this.ultraCurrencyEditor4.Name = "ultraCurrencyEditor4";
			this.ultraCurrencyEditor4.Size = new System.Drawing.Size(156, 21);
			this.ultraCurrencyEditor4.SpinWrap = true;
			this.ultraCurrencyEditor4.TabIndex = 54;
			// 
			// LoanAmortisedDuration
			// 
			this.LoanAmortisedDuration.FormatString = "p";
			this.LoanAmortisedDuration.Location = new System.Drawing.Point(88, 100);
			this.LoanAmortisedDuration.MaxValue = 400;
			this.LoanAmortisedDuration.MinValue = 0;
			this.LoanAmortisedDuration.Name = "LoanAmortisedDuration";
			this.LoanAmortisedDuration.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
			this.LoanAmortisedDuration.Size = new System.Drawing.Size(80, 21);
			this.LoanAmortisedDuration.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
			this.LoanAmortisedDuration.SpinWrap = true;
			this.LoanAmortisedDuration.TabIndex = 55;
			// 
			// ControlThreshold
			// 
			this.Controls.Add(this.LoanAmortisedDuration);
			this.Controls.Add(this.ultraCurrencyEditor4);
			this.Controls.Add(this.ultraCurrencyEditor3);
			this.Controls.Add(this.ultraCurrencyEditor2);
			this.Controls.Add(this.ultraCurrencyEditor1);
			this.Controls.Add(this.ultraLabel6);
			this.Controls.Add(this.ultraLabel5);
			this.Controls.Add(this.ultraLabel4);
			this.Controls.Add(this.ultraLabel3);
			this.Controls.Add(this.ultraLabel2);
			this.Controls.Add(this.loanDescription);
			this.Controls.Add(this.ultraLabel1);
			this.Name = "ControlThreshold";
			this.Size = new System.Drawing.Size(360, 148);
			((System.ComponentModel.ISupportInitialize)(this.loanDescription)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCurrencyEditor1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCurrencyEditor2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCurrencyEditor3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraCurrencyEditor4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LoanAmortisedDuration)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
