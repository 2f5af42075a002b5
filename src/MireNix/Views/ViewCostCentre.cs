/*
 * Copies the class rows of the shared cost centre table into an editable grid when the form is
 * built. On OK, CostCenterFunc writes the grid's rows back into that table, then saves the table
 * to the cost centre file under the application's startup folder. The dialog closes with OK only
 * when both steps report success. Cancel leaves the table as it was, because edits live only in
 * the grid.
 */
using System;
using System.Data;
using System.Windows.Forms;

using MireNix.Base;

namespace MireNix.Views
{
	/// <summary>
	/// Shows the cost centre classes and saves the edited rows to the cost centre file.
	/// </summary>
	public class ViewCostCentre : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.DataGridView dgvCostCentre;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCode;
		private System.Windows.Forms.DataGridViewTextBoxColumn colClassName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTypeName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCostType;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private readonly CostCenterFunc ccFunc = new CostCenterFunc();
		#endregion

		#region Constructor
		public ViewCostCentre()
		{
			InitializeComponent();

			// The group rows (class code BLANK) are kept by LoadBackToDataTable; only classes are
			// edited here.
			if (BriveroState.Instance.dtCostCentre != null)
			{
				// Only the first four columns are copied, in the grid's column order (code, class
				// name, type name, cost type); with no table the grid starts empty.
				foreach (DataRow row in BriveroState.Instance.dtCostCentre.Select("class_code<>'BLANK'"))
					dgvCostCentre.Rows.Add(row[0], row[1], row[2], row[3]);
			}
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.dgvCostCentre = new System.Windows.Forms.DataGridView();
			this.colCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colClassName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCostType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvCostCentre
			// 
			this.dgvCostCentre.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colCode,
			this.colClassName,
			this.colTypeName,
			this.colCostType});
			this.dgvCostCentre.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvCostCentre.Name = "dgvCostCentre";
			this.dgvCostCentre.TabIndex = 0;
			// 
			// colCode
			// 
			this.colCode.HeaderText = "Code";
			this.colCode.Name = "colCode";
			// 
			// colClassName
			// 
			this.colClassName.HeaderText = "Class Name";
			this.colClassName.Name = "colClassName";
			this.colClassName.Width = 200;
			// 
			// colTypeName
			// 
			this.colTypeName.HeaderText = "Type Name";
			this.colTypeName.Name = "colTypeName";
			this.colTypeName.Width = 200;
			// 
			// colCostType
			// 
			this.colCostType.HeaderText = "Cost Type";
			this.colCostType.Name = "colCostType";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(470, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(551, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(634, 40);
			// 
			// ViewCostCentre
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(634, 400);
			this.Controls.Add(this.dgvCostCentre);
			this.Controls.Add(this.panelButtons);
			this.Name = "ViewCostCentre";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Cost Centre";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The grid's rows replace the classes of the table, which is then written to the cost
		/// centre file.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// EndEdit commits a cell that is still being edited, so its value is in the grid
				// before the rows are read back.
				dgvCostCentre.EndEdit();
				// The && skips the file write when the table could not be refilled; if either call
				// returns false, the dialog stays open.
				if (ccFunc.LoadBackToDataTable(dgvCostCentre)
					&& ccFunc.unloadCostCentre(Application.StartupPath + ViewBriveroDCF.fileCostCentre, BriveroState.Instance.dtCostCentre))
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
			catch (Exception ex)
			{
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion
	}
}
