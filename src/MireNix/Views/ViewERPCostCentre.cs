using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Model;

namespace MireNix.Views
{
	/// <summary>
	/// Asks for the ERP file's header (estate, stage, project) and estimate number, and lays out
	/// the current project's transactions as ForeignFileConversion.ExportToForeignFile reads them:
	/// the income as lots or improvements (P2), the costs as estimate lines (P4).
	/// </summary>
	public class ViewERPCostCentre : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.Panel panelEstimate;
		private System.Windows.Forms.Label lblEstimate;
		private System.Windows.Forms.TextBox txtEstimate;
		private System.Windows.Forms.DataGridView dgvHeader;
		private System.Windows.Forms.DataGridViewTextBoxColumn colField;
		private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>Header: the field name in column 0, its value in column 1 (rows 0 to 15).</summary>
		public string[,] costCentre_P1;
		/// <summary>
		/// One row per income transaction: key (the description after '~'), amount, start date,
		/// settlement date, number of payments, flag ("1" lots or improvements, "0" a negative
		/// estimate line), cost centre code, lot area; a null row ends the list.
		/// </summary>
		public string[,] costCentre_P2;
		/// <summary>One row per cost transaction: key, cost centre code, amount, date; a null row ends the list.</summary>
		public string[,] costCenter_P4;
		/// <summary>The ERP estimate number.</summary>
		public string estimateValue;
		/// <summary>True when the user pressed OK.</summary>
		public bool dialogFlag;

		/// <summary>
		/// The header fields in the order the export reads them: fields 1 to 9 make the header
		/// line, the estate, stage and project codes and names its ESTATE, STAGE and PROJECT lines.
		/// Layout "S" writes lots; any other value writes a project line and improvements.
		/// </summary>
		private static readonly string[] headerFields = new string[] {
			"Header field 1", "Header field 2", "Layout (S = lots)", "Header field 4",
			"Estate code", "Stage code", "Project code", "Header field 8", "Header field 9",
			"Estate name", "Estate description", "Stage name", "Stage description",
			"Project name", "Project description", "Project field 3" };
		#endregion

		#region Constructor
		public ViewERPCostCentre()
		{
			InitializeComponent();

			foreach (string field in headerFields)
				dgvHeader.Rows.Add(field, "");

			Project project = BriveroState.Instance.CurrentProject;
			if (project != null)
				this.Text = "Export to ERP - " + project.Description;
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.panelEstimate = new System.Windows.Forms.Panel();
			this.lblEstimate = new System.Windows.Forms.Label();
			this.txtEstimate = new System.Windows.Forms.TextBox();
			this.dgvHeader = new System.Windows.Forms.DataGridView();
			this.colField = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelEstimate.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblEstimate
			// 
			this.lblEstimate.Location = new System.Drawing.Point(12, 12);
			this.lblEstimate.Name = "lblEstimate";
			this.lblEstimate.Size = new System.Drawing.Size(100, 20);
			this.lblEstimate.Text = "Estimate number";
			// 
			// txtEstimate
			// 
			this.txtEstimate.Location = new System.Drawing.Point(118, 9);
			this.txtEstimate.Name = "txtEstimate";
			this.txtEstimate.Size = new System.Drawing.Size(150, 20);
			this.txtEstimate.TabIndex = 0;
			// 
			// panelEstimate
			// 
			this.panelEstimate.Controls.Add(this.lblEstimate);
			this.panelEstimate.Controls.Add(this.txtEstimate);
			this.panelEstimate.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelEstimate.Name = "panelEstimate";
			this.panelEstimate.Size = new System.Drawing.Size(434, 40);
			// 
			// dgvHeader
			// 
			this.dgvHeader.AllowUserToAddRows = false;
			this.dgvHeader.AllowUserToDeleteRows = false;
			this.dgvHeader.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colField,
			this.colValue});
			this.dgvHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvHeader.Name = "dgvHeader";
			this.dgvHeader.RowHeadersVisible = false;
			this.dgvHeader.TabIndex = 1;
			// 
			// colField
			// 
			this.colField.HeaderText = "Field";
			this.colField.Name = "colField";
			this.colField.ReadOnly = true;
			this.colField.Width = 160;
			// 
			// colValue
			// 
			this.colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colValue.HeaderText = "Value";
			this.colValue.Name = "colValue";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(266, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(347, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(434, 40);
			// 
			// ViewERPCostCentre
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(434, 480);
			this.Controls.Add(this.dgvHeader);
			this.Controls.Add(this.panelEstimate);
			this.Controls.Add(this.panelButtons);
			this.Name = "ViewERPCostCentre";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export to ERP";
			this.panelEstimate.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Keeps the header and estimate number and lays out the current project's transactions.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				dgvHeader.EndEdit();

				costCentre_P1 = new string[headerFields.Length, 2];
				for (int i = 0; i < headerFields.Length; i++)
				{
					costCentre_P1[i, 0] = headerFields[i];
					object value = dgvHeader.Rows[i].Cells[1].Value;
					costCentre_P1[i, 1] = value == null ? "" : value.ToString().Trim();
				}
				estimateValue = txtEstimate.Text.Trim();

				FillTransactions(BriveroState.Instance.CurrentProject);

				dialogFlag = true;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// Income transactions become P2 rows, all others P4 rows; each array keeps a null row after
		/// its last entry.
		/// </summary>
		private void FillTransactions(Project project)
		{
			List<Transaction> income = new List<Transaction>();
			List<Transaction> costs = new List<Transaction>();

			if (project != null)
			{
				ArrayList incomeAccounts = new ArrayList();
				project.ledger.CashAccounts.AddSubAccounts(incomeAccounts, project.ledger.CashAccounts.Income);

				foreach (Transaction t in project.Transactions)
				{
					if (t == null)
						continue;
					if (t.account != null && incomeAccounts.Contains(t.account))
						income.Add(t);
					else
						costs.Add(t);
				}
			}

			costCentre_P2 = new string[income.Count + 1, 8];
			for (int i = 0; i < income.Count; i++)
			{
				Transaction t = income[i];
				bool perUnit = IsSpreadPerUnit(t);
				decimal payments = perUnit ? Math.Round(t.cost.TotalUnitNumber()) : 1;

				costCentre_P2[i, 0] = DescriptionKey(t);
				costCentre_P2[i, 1] = Amount(t).ToString();
				costCentre_P2[i, 2] = t.TaskStart.ToString("yyyy-MM-dd");
				costCentre_P2[i, 3] = t.TaskStop.ToString("yyyy-MM-dd");
				costCentre_P2[i, 4] = (payments < 1 ? 1 : payments).ToString();
				costCentre_P2[i, 5] = perUnit ? "1" : "0";
				costCentre_P2[i, 6] = CostCentreCode(t);
				costCentre_P2[i, 7] = t.lotArea.ToString();
			}

			costCenter_P4 = new string[costs.Count + 1, 4];
			for (int i = 0; i < costs.Count; i++)
			{
				Transaction t = costs[i];
				costCenter_P4[i, 0] = DescriptionKey(t);
				costCenter_P4[i, 1] = CostCentreCode(t);
				costCenter_P4[i, 2] = Amount(t).ToString();
				costCenter_P4[i, 3] = t.TaskStart.ToString("yyyy-MM-dd");
			}
		}

		/// <summary>
		/// The same test the export makes to find a transaction's payments: a fixed recurrence
		/// spread evenly with units applied to each recurrence.
		/// </summary>
		private static bool IsSpreadPerUnit(Transaction t)
		{
			RecurrenceStyleFixed fixedStyle = t.Recurrence as RecurrenceStyleFixed;
			CostRecurrenceSpreadEvenly spread = fixedStyle == null ? null : fixedStyle.CostRecurrence as CostRecurrenceSpreadEvenly;
			return spread != null && spread.IsSpreadApplyUnit == 1;
		}

		/// <summary>
		/// The part of the description after '~' (the cost centre name comes before it).
		/// </summary>
		private static string DescriptionKey(Transaction t)
		{
			string description = t.Description == null ? "" : t.Description;
			string[] parts = description.Split('~');
			return parts.Length >= 2 ? parts[1] : description;
		}

		/// <summary>
		/// The transaction's payments as calculated, or its cost total before any calculation.
		/// </summary>
		private static decimal Amount(Transaction t)
		{
			decimal amount = 0;
			if (t.transactionPeriods != null && t.transactionPeriods.Count > 0)
			{
				foreach (TransactionPeriod period in t.transactionPeriods)
					amount += period.paymentAmount;
			}
			else if (t.cost != null)
			{
				amount = t.cost.Total();
			}
			return Math.Round(amount, 2);
		}

		/// <summary>
		/// The class code of the transaction's cost centre (its name before '~' within its trade),
		/// or the code the transaction holds.
		/// </summary>
		private static string CostCentreCode(Transaction t)
		{
			string description = t.Description == null ? "" : t.Description;
			DataTable table = BriveroState.Instance.dtCostCentre;
			if (table != null && description.Contains("~") && t.account != null)
			{
				DataRow[] rows = table.Select("class_name='" + description.Substring(0, description.IndexOf('~')).Replace("'", "''")
					+ "' AND type_name='" + t.account.ToString().Replace("'", "''") + "'");
				if (rows.Length > 0)
					return rows[0]["class_code"].ToString();
			}
			return t.CostCentre == null ? "" : t.CostCentre;
		}
		#endregion
	}
}
