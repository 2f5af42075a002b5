/*
 * An about dialog whose labels start blank until DisplayRefresh fills them from the shared
 * application settings and from the given licence details. OK closes the dialog with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;

using MireNix.Base;

namespace MireNix.Views
{
	/// <summary>
	/// About the program: its title, its description and the licence details.
	/// </summary>
	public class ViewAboutCalmevia : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblLicence;
		private System.Windows.Forms.Button btnOK;
		#endregion

		#region Constructor
		public ViewAboutCalmevia()
		{
			InitializeComponent();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows the program's title and description and the given licence.
		/// </summary>
		public void DisplayRefresh(BriveroSecurity security)
		{
			lblTitle.Text = BriveroState.Instance.ApplicationSettings.applicationTitle;
			lblDescription.Text = BriveroState.Instance.ApplicationSettings.description;
			// The licence text is built by ViewSecurityDetails.LicenceText from the security
			// object the caller passes in.
			lblLicence.Text = ViewSecurityDetails.LicenceText(security);
			// The title is read back from the label just set, so it always matches the program
			// title shown.
			this.Text = "About " + lblTitle.Text;
		}

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblLicence = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Location = new System.Drawing.Point(12, 12);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(360, 24);
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(12, 44);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(360, 36);
			// 
			// lblLicence
			// 
			this.lblLicence.Location = new System.Drawing.Point(12, 88);
			this.lblLicence.Name = "lblLicence";
			this.lblLicence.Size = new System.Drawing.Size(360, 80);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(297, 176);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			// 
			// ViewAboutCalmevia
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(384, 211);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lblLicence);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ViewAboutCalmevia";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
