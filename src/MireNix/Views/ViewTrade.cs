/*
 * Lists each postable account of the current project's cash ledger as a trade on the left, and
 * shows the transactions of the selected trade in a read-only grid. The constructor fills the list
 * and selects the first entry, which raises SelectedIndexChanged and so fills the grid. Every
 * later selection clears the grid and refills it. With no current project or ledger, both the list
 * and the grid stay empty.
 */
using System;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Ledger;
using MireNix.Model;

namespace MireNix.Views
{
	/// <summary>
	/// The trades of the current project (the postable accounts of its cash ledger) and the
	/// transactions of the trade chosen.
	/// </summary>
	public class ViewTrade : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.ListBox lstTrades;
		private System.Windows.Forms.Splitter splitterTrades;
		private System.Windows.Forms.DataGridView dgvTransactions;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDescription;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCostCentre;
		private System.Windows.Forms.DataGridViewTextBoxColumn colStart;
		private System.Windows.Forms.DataGridViewTextBoxColumn colFinish;
		private System.Windows.Forms.DataGridViewTextBoxColumn colTotal;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnClose;
		#endregion

		#region Constructor
		public ViewTrade()
		{
			InitializeComponent();

			Project project = BriveroState.Instance.CurrentProject;
			if (project != null && project.ledger != null)
			{
				this.Text = "View Trade - " + project.Description;
				// The list holds the Account objects themselves, so the handler can cast the
				// selection back.
				foreach (Account account in project.ledger.CashAccounts.PostableAccounts())
					lstTrades.Items.Add(account);
			}
			if (lstTrades.Items.Count > 0)
				lstTrades.SelectedIndex = 0;
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.lstTrades = new System.Windows.Forms.ListBox();
			this.splitterTrades = new System.Windows.Forms.Splitter();
			this.dgvTransactions = new System.Windows.Forms.DataGridView();
			this.colDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCostCentre = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colStart = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colFinish = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colTotal = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnClose = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstTrades
			// 
			this.lstTrades.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstTrades.IntegralHeight = false;
			this.lstTrades.Name = "lstTrades";
			this.lstTrades.Size = new System.Drawing.Size(200, 360);
			this.lstTrades.TabIndex = 0;
			this.lstTrades.SelectedIndexChanged += new System.EventHandler(this.lstTrades_SelectedIndexChanged);
			// 
			// splitterTrades
			// 
			this.splitterTrades.Dock = System.Windows.Forms.DockStyle.Left;
			this.splitterTrades.Name = "splitterTrades";
			// 
			// dgvTransactions
			// 
			this.dgvTransactions.AllowUserToAddRows = false;
			this.dgvTransactions.AllowUserToDeleteRows = false;
			this.dgvTransactions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colDescription,
			this.colCostCentre,
			this.colStart,
			this.colFinish,
			this.colTotal});
			this.dgvTransactions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvTransactions.Name = "dgvTransactions";
			this.dgvTransactions.ReadOnly = true;
			this.dgvTransactions.RowHeadersVisible = false;
			this.dgvTransactions.TabIndex = 1;
			// 
			// colDescription
			// 
			this.colDescription.HeaderText = "Description";
			this.colDescription.Name = "colDescription";
			this.colDescription.Width = 200;
			// 
			// colCostCentre
			// 
			this.colCostCentre.HeaderText = "Cost Centre";
			this.colCostCentre.Name = "colCostCentre";
			this.colCostCentre.Width = 160;
			// 
			// colStart
			// 
			this.colStart.DefaultCellStyle.Format = "d";
			this.colStart.HeaderText = "Start";
			this.colStart.Name = "colStart";
			this.colStart.Width = 80;
			// 
			// colFinish
			// 
			this.colFinish.DefaultCellStyle.Format = "d";
			this.colFinish.HeaderText = "Finish";
			this.colFinish.Name = "colFinish";
			this.colFinish.Width = 80;
			// 
			// colTotal
			// 
			this.colTotal.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.colTotal.DefaultCellStyle.Format = "C";
			this.colTotal.HeaderText = "Total";
			this.colTotal.Name = "colTotal";
			this.colTotal.Width = 100;
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(747, 8);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnClose);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(834, 40);
			// 
			// ViewTrade
			// 
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(834, 400);
			this.Controls.Add(this.dgvTransactions);
			this.Controls.Add(this.splitterTrades);
			this.Controls.Add(this.lstTrades);
			this.Controls.Add(this.panelButtons);
			this.Name = "ViewTrade";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "View Trade";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Lists the transactions of the chosen trade.
		/// </summary>
		private void lstTrades_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				dgvTransactions.Rows.Clear();
				Account account = lstTrades.SelectedItem as Account;
				// Because the grid was cleared above, a missing account or transaction list leaves
				// it empty.
				if (account == null || account.Transactions == null)
					return;

				foreach (Transaction t in account.Transactions)
				{
					// The description is stored as "cost centre~text".
					string description = t.Description == null ? "" : t.Description;
					// Only the first '~' splits the text. For "Site A~Fencing" the grid shows
					// Fencing with cost centre Site A, and text with no '~' appears whole with an
					// empty cost centre.
					int split = description.IndexOf('~');
					// A transaction with no cost shows a total of 0.
					dgvTransactions.Rows.Add(
						split >= 0 ? description.Substring(split + 1) : description,
						split >= 0 ? description.Substring(0, split) : "",
						t.TaskStart,
						t.TaskStop,
						t.cost == null ? 0 : t.cost.Total());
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
