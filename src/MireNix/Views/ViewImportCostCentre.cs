/*
 * Shows a dialog that takes a company name and passes it, trimmed, to
 * CostCenterFunc.importCostCentre, along with the connection string and target file given at
 * construction. The form closes with OK only when that call returns true. A blank name or a false
 * result leaves it open, and Cancel closes it with Cancel.
 */
using System;
using System.Windows.Forms;

using MireNix.Base;

namespace MireNix.Views
{
	/// <summary>
	/// Imports a company's cost centres from the ERP database into the cost centre file.
	/// </summary>
	public class ViewImportCostCentre : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.Label lblCompany;
		private System.Windows.Forms.TextBox txtCompany;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnCancel;
		private readonly CostCenterFunc ccFunc = new CostCenterFunc();
		private readonly string connection;
		private readonly string fileName;
		#endregion

		#region Constructor
		/// <param name="connection">ODBC connection string of the ERP database</param>
		/// <param name="fileName">the cost centre file written</param>
		public ViewImportCostCentre(string connection, string fileName)
		{
			this.connection = connection;
			this.fileName = fileName;
			InitializeComponent();
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.lblCompany = new System.Windows.Forms.Label();
			this.txtCompany = new System.Windows.Forms.TextBox();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblCompany
			// 
			this.lblCompany.Location = new System.Drawing.Point(12, 15);
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.Size = new System.Drawing.Size(100, 20);
			this.lblCompany.Text = "Company name";
			// 
			// txtCompany
			// 
			this.txtCompany.Location = new System.Drawing.Point(118, 12);
			this.txtCompany.Name = "txtCompany";
			this.txtCompany.Size = new System.Drawing.Size(220, 20);
			this.txtCompany.TabIndex = 0;
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(182, 48);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(75, 23);
			this.btnImport.TabIndex = 1;
			this.btnImport.Text = "Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(263, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// ViewImportCostCentre
			// 
			this.AcceptButton = this.btnImport;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(350, 83);
			this.Controls.Add(this.lblCompany);
			this.Controls.Add(this.txtCompany);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ViewImportCostCentre";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Cost Centre";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			// A name of only spaces counts as empty, because the trimmed text is what gets passed
			// on.
			if (txtCompany.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter the company name.", "MireNix");
				return;
			}
			// A false result leaves the dialog open with its DialogResult unset.
			if (ccFunc.importCostCentre(connection, fileName, txtCompany.Text.Trim()))
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		#endregion
	}
}
