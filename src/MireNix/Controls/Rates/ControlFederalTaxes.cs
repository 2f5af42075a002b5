/*
 * Lays out a fixed-position panel with three left-aligned caption labels stacked at x 4 and one
 * drop-down editor beside the first caption. The constructor builds everything through
 * InitializeComponent, and Dispose releases the designer container before handing off to the base
 * class.
 */
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace MireNix.Controls.Rates
{
	/// <summary>
	/// Summary description for ControlFederalTaxes.
	/// </summary>
	public class ControlFederalTaxes : ControlBase
	{
		/// <summary>
		/// Drop-down at (112, 4). While it holds no value it shows its null text prompt.
		/// </summary>
		private UltraComboEditor loanType;
		private UltraLabel ultraLabel2;
		private UltraLabel ultraLabel1;
		private UltraLabel ultraLabel3;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public ControlFederalTaxes()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, never from a finalizer
			// call.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Called last so the base class releases its own resources after this class's.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
			this.loanType = new UltraComboEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.loanType)).BeginInit();
			this.SuspendLayout();
			// 
			// loanType
			// 
			this.loanType.Location = new System.Drawing.Point(112, 4);
			this.loanType.Name = "loanType";
			this.loanType.NullText = "Select...";
			this.loanType.Size = new System.Drawing.Size(156, 21);
			this.loanType.TabIndex = 28;
			// 
			// ultraLabel2
			// 
			appearance30.TextHAlign = HAlign.Left;
			appearance30.TextVAlign = VAlign.Middle;
			this.ultraLabel2.Appearance = appearance30;
			this.ultraLabel2.Location = new System.Drawing.Point(4, 4);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(108, 20);
			this.ultraLabel2.TabIndex = 27;
			this.ultraLabel2.Text = "Reporting Periods";
			// 
			// ultraLabel1
			// 
			appearance31.TextHAlign = HAlign.Left;
			appearance31.TextVAlign = VAlign.Middle;
			this.ultraLabel1.Appearance = appearance31;
			this.ultraLabel1.Location = new System.Drawing.Point(4, 32);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(108, 20);
			this.ultraLabel1.TabIndex = 29;
			this.ultraLabel1.Text = "Tax Periods";
			// 
			// ultraLabel3
			// 
			appearance32.TextHAlign = HAlign.Left;
			appearance32.TextVAlign = VAlign.Middle;
			this.ultraLabel3.Appearance = appearance32;
			this.ultraLabel3.Location = new System.Drawing.Point(4, 56);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(108, 20);
			this.ultraLabel3.TabIndex = 30;
			this.ultraLabel3.Text = "Tax Rates";
			// 
			// ControlFederalTaxes
			// 
			this.Controls.Add(this.ultraLabel3);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.loanType);
			this.Controls.Add(this.ultraLabel2);
			this.Name = "ControlFederalTaxes";
			this.Size = new System.Drawing.Size(428, 196);
			((System.ComponentModel.ISupportInitialize)(this.loanType)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
