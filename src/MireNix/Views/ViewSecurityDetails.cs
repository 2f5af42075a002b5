/*
 * Shows the details of one BriveroSecurity as four lines in a label. Setting Security stores the
 * object and rebuilds the label text at once, so the text matches the last value set.
 */
using System;
using System.Windows.Forms;

using MireNix.Base;

namespace MireNix.Views
{
	/// <summary>
	/// Shows the licence details: company, licensed to, computer and expiry.
	/// </summary>
	public class ViewSecurityDetails : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.Label lblDetails;
		private System.Windows.Forms.Button btnOK;
		private BriveroSecurity security;
		#endregion

		#region Constructor
		public ViewSecurityDetails()
		{
			InitializeComponent();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// The licence shown.
		/// </summary>
		public BriveroSecurity Security
		{
			get { return security; }
			set
			{
				security = value;
				// The value must not be null, because LicenceText reads its members directly.
				lblDetails.Text = LicenceText(value);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// The licence details as lines of text.
		/// </summary>
		internal static string LicenceText(BriveroSecurity value)
		{
			// The fourth line is DisplayExpires exactly as returned, with no caption of its own,
			// unlike the first three.
			return "Company: " + value.Company + Environment.NewLine
				+ "Licensed to: " + value.LicencedTo + Environment.NewLine
				+ "Computer: " + value.Computer + Environment.NewLine
				+ value.DisplayExpires;
		}

		private void InitializeComponent()
		{
			this.lblDetails = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDetails
			// 
			this.lblDetails.Location = new System.Drawing.Point(12, 12);
			this.lblDetails.Name = "lblDetails";
			this.lblDetails.Size = new System.Drawing.Size(320, 80);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(257, 100);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			// 
			// ViewSecurityDetails
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(344, 135);
			this.Controls.Add(this.lblDetails);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ViewSecurityDetails";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Licence Details";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
