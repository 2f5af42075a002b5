/*
 * Lists a cash ledger's income and expense accounts in two grids on tabs, with a property grid
 * beside them for editing the chosen account. Setting CashAccounts loads both grids and shows the
 * selected row of the visible tab. A change of tab or row calls ShowSelectedAccount again. An edit
 * in the property grid refreshes the visible grid and selects the edited row again.
 */
using System;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Controls;
using MireNix.Helper;
using MireNix.Ledger;

namespace MireNix.Views
{
	/// <summary>
	/// Shows the project's cash accounts, income and expenses on their own tabs, and edits the
	/// selected account (description, number, chart of accounts link, definition) in the property
	/// grid beside them.
	/// </summary>
	public class ViewCashAccounts : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.TabControl tabAccounts;
		private System.Windows.Forms.TabPage tabIncome;
		private System.Windows.Forms.TabPage tabExpenses;
		private MireNix.Controls.LedgerCashAccountView incomeAccounts;
		private MireNix.Controls.LedgerCashAccountView expenseAccounts;
		private System.Windows.Forms.PropertyGrid accountProperties;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnClose;
		private LedgerCash cashAccounts;
		#endregion

		#region Constructor
		public ViewCashAccounts()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The ledger whose income and expense accounts are listed.
		/// </summary>
		public LedgerCash CashAccounts
		{
			get { return this.cashAccounts; }
			set
			{
				this.cashAccounts = value;
				this.accountProperties.SelectedObject = null;
				// A null ledger passes null to both grids instead of failing on value.Income.
				this.incomeAccounts.InitaliseClass(value == null ? null : value.Income);
				this.expenseAccounts.InitaliseClass(value == null ? null : value.Expenses);
				ShowSelectedAccount();
			}
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.tabAccounts = new System.Windows.Forms.TabControl();
			this.tabIncome = new System.Windows.Forms.TabPage();
			this.tabExpenses = new System.Windows.Forms.TabPage();
			this.incomeAccounts = new MireNix.Controls.LedgerCashAccountView();
			this.expenseAccounts = new MireNix.Controls.LedgerCashAccountView();
			this.accountProperties = new System.Windows.Forms.PropertyGrid();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnClose = new System.Windows.Forms.Button();
			this.tabAccounts.SuspendLayout();
			this.tabIncome.SuspendLayout();
			this.tabExpenses.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabAccounts
			// 
			this.tabAccounts.Controls.Add(this.tabIncome);
			this.tabAccounts.Controls.Add(this.tabExpenses);
			this.tabAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabAccounts.Name = "tabAccounts";
			this.tabAccounts.TabIndex = 0;
			this.tabAccounts.SelectedIndexChanged += new System.EventHandler(this.tabAccounts_SelectedIndexChanged);
			// 
			// tabIncome
			// 
			this.tabIncome.Controls.Add(this.incomeAccounts);
			this.tabIncome.Name = "tabIncome";
			this.tabIncome.Text = "Income";
			// 
			// tabExpenses
			// 
			this.tabExpenses.Controls.Add(this.expenseAccounts);
			this.tabExpenses.Name = "tabExpenses";
			this.tabExpenses.Text = "Expenses";
			// 
			// incomeAccounts
			// 
			this.incomeAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.incomeAccounts.Name = "incomeAccounts";
			this.incomeAccounts.TabIndex = 0;
			this.incomeAccounts.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.accounts_AfterRowColChange);
			// 
			// expenseAccounts
			// 
			this.expenseAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.expenseAccounts.Name = "expenseAccounts";
			this.expenseAccounts.TabIndex = 0;
			this.expenseAccounts.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.accounts_AfterRowColChange);
			// 
			// accountProperties
			// 
			this.accountProperties.Dock = System.Windows.Forms.DockStyle.Right;
			this.accountProperties.Name = "accountProperties";
			this.accountProperties.Size = new System.Drawing.Size(260, 360);
			this.accountProperties.TabIndex = 1;
			this.accountProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.accountProperties_PropertyValueChanged);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(607, 8);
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
			this.panelButtons.Size = new System.Drawing.Size(690, 40);
			// 
			// ViewCashAccounts
			// 
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(690, 400);
			this.Controls.Add(this.tabAccounts);
			this.Controls.Add(this.accountProperties);
			this.Controls.Add(this.panelButtons);
			this.Name = "ViewCashAccounts";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Cash Accounts";
			this.tabAccounts.ResumeLayout(false);
			this.tabIncome.ResumeLayout(false);
			this.tabExpenses.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private LedgerCashAccountView ActiveAccounts()
		{
			// Any tab other than Expenses, including no selection, counts as the income tab.
			return this.tabAccounts.SelectedTab == this.tabExpenses ? this.expenseAccounts : this.incomeAccounts;
		}

		/// <summary>
		/// The property grid shows the account of the selected row of the tab shown.
		/// </summary>
		private void ShowSelectedAccount()
		{
			LedgerCashAccountView grid = ActiveAccounts();
			object account = null;
			// Fixed header rows and indexes out of range, such as -1 or one past the last row,
			// give no account. So does a row whose UserData is not a WorkBreakDown, and the
			// property grid is then cleared.
			if (grid.Row >= grid.Rows.Fixed && grid.Row < grid.Rows.Count)
				account = grid.Rows[grid.Row].UserData as WorkBreakDown;
			this.accountProperties.SelectedObject = account;
		}

		private void tabAccounts_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowSelectedAccount();
		}

		private void accounts_AfterRowColChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
		{
			ShowSelectedAccount();
		}

		/// <summary>
		/// The edited account's row is shown again with its new values.
		/// </summary>
		private void accountProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			try
			{
				LedgerCashAccountView grid = ActiveAccounts();
				// The row is taken before RefreshData, so the same row can be selected again
				// afterwards if it still lies among the data rows.
				int row = grid.Row;
				grid.RefreshData();
				if (row >= grid.Rows.Fixed && row < grid.Rows.Count)
					grid.Select(row, 0);
			}
			catch (Exception ex)
			{
				Logger.Error("ViewCashAccounts", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion
	}
}
