using System;
using System.Collections;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;

namespace MireNix.Views
{
	/// <summary>
	/// Finds a transaction of the current project whose description holds the typed text (case is
	/// ignored) and selects it: in the worksheet of the active project view when there is one, so
	/// the view's own selection handler makes it the current transaction, else directly. Each Find
	/// Next goes on to the following match and wraps round at the end.
	/// </summary>
	public class ViewFindTransaction : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.Label labelFind;
		private System.Windows.Forms.TextBox findDetails;
		private System.Windows.Forms.Button btnFindNext;
		private System.Windows.Forms.Button btnClose;
		private Transaction lastFound;
		#endregion

		#region Constructor
		public ViewFindTransaction()
		{
			InitializeComponent();
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.labelFind = new System.Windows.Forms.Label();
			this.findDetails = new System.Windows.Forms.TextBox();
			this.btnFindNext = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFind
			// 
			this.labelFind.Location = new System.Drawing.Point(8, 12);
			this.labelFind.Name = "labelFind";
			this.labelFind.Size = new System.Drawing.Size(70, 20);
			this.labelFind.Text = "Find what:";
			this.labelFind.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// findDetails
			// 
			this.findDetails.Location = new System.Drawing.Point(80, 12);
			this.findDetails.Name = "findDetails";
			this.findDetails.Size = new System.Drawing.Size(232, 20);
			this.findDetails.TabIndex = 0;
			// 
			// btnFindNext
			// 
			this.btnFindNext.Location = new System.Drawing.Point(156, 44);
			this.btnFindNext.Name = "btnFindNext";
			this.btnFindNext.Size = new System.Drawing.Size(75, 23);
			this.btnFindNext.TabIndex = 1;
			this.btnFindNext.Text = "Find Next";
			this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(237, 44);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			// 
			// ViewFindTransaction
			// 
			this.AcceptButton = this.btnFindNext;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(324, 78);
			this.Controls.Add(this.labelFind);
			this.Controls.Add(this.findDetails);
			this.Controls.Add(this.btnFindNext);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewFindTransaction";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find Transaction";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The active MDI child when it is a project view, else null.
		/// </summary>
		private static ViewProject ActiveProjectView()
		{
			return BriveroState.Shell == null ? null : BriveroState.Shell.ActiveMdiChild as ViewProject;
		}

		private void btnFindNext_Click(object sender, EventArgs e)
		{
			try
			{
				string text = this.findDetails.Text.Trim();
				if (text.Length == 0)
					return;

				ViewProject view = ActiveProjectView();
				Project project = view != null ? view.project : BriveroState.Instance.CurrentProject;
				if (project == null)
					return;

				// Matches in project order, starting after the last one found.
				ArrayList matches = new ArrayList();
				foreach (Transaction tran in project.Transactions)
				{
					if (tran.Description != null && tran.Description.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
						matches.Add(tran);
				}
				if (matches.Count == 0)
				{
					this.lastFound = null;
					BriveroState.MessageDisplay.StandardMessage("No transaction holds '" + text + "'.");
					return;
				}
				Transaction found = (Transaction)matches[(matches.IndexOf(this.lastFound) + 1) % matches.Count];
				this.lastFound = found;
				SelectTransaction(view, found);
			}
			catch (Exception ex)
			{
				Logger.Error("ViewFindTransaction", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// Opens the outline nodes above the transaction's worksheet row and selects the row.
		/// </summary>
		private static void SelectTransaction(ViewProject view, Transaction tran)
		{
			if (view == null || view.workSheetEntry == null)
			{
				BriveroState.Instance.CurrentTransaction = tran;
				return;
			}
			view.IsWorkEntrySelected();
			C1.Win.C1FlexGrid.C1FlexGrid grid = view.workSheetEntry;
			for (int i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
			{
				if (grid.Rows[i].UserData != tran)
					continue;
				int level = grid.Rows[i].IsNode ? grid.Rows[i].Node.Level : int.MaxValue;
				for (int p = i - 1; p >= grid.Rows.Fixed && level > 0; p--)
				{
					if (grid.Rows[p].IsNode && grid.Rows[p].Node.Level < level)
					{
						grid.Rows[p].Node.Collapsed = false;
						level = grid.Rows[p].Node.Level;
					}
				}
				// The view's selection handler makes the row's transaction current; a row that was
				// already the cursor row raises no selection change, so it is made current here.
				grid.Select(i, 0);
				if (grid.Row == i)
					BriveroState.Instance.CurrentTransaction = tran;
				return;
			}
			BriveroState.Instance.CurrentTransaction = tran;
		}
		#endregion
	}
}
