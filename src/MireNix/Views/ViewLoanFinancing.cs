using System;
using System.Collections;
using System.Windows.Forms;

using Brivero.DCF;
using MireNix.Base;
using MireNix.Controls;
using MireNix.Helper;
using MireNix.Model;

namespace MireNix.Views
{
	/// <summary>
	/// Picks the expenses that a loan finances when its syndicate or equity funds from selected
	/// expenses. The project's expense accounts are listed with their transactions; on OK the
	/// ticked rows replace the loan's FinanceItems.
	/// </summary>
	public class ViewLoanFinancing : System.Windows.Forms.Form
	{
		#region Data member declarations
		private MireNix.Controls.RelationshipSelector relationshipSelector;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private readonly Loan loan;
		#endregion

		#region Constructor
		/// <summary>
		/// The project is null when the loan's root parent is not a project; nothing is listed then.
		/// </summary>
		public ViewLoanFinancing(Project project, Loan loan)
		{
			InitializeComponent();

			this.loan = loan;

			this.relationshipSelector.Project = project;
			this.relationshipSelector.InitiateLayout();
			this.relationshipSelector.SelectedItems = this.loan == null ? new ArrayList() : new ArrayList(this.loan.FinanceItems);
			this.relationshipSelector.InitaliseDetails(RelationShipDisplayEnum.Expenses);
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.relationshipSelector = new MireNix.Controls.RelationshipSelector();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// relationshipSelector
			// 
			this.relationshipSelector.Dock = System.Windows.Forms.DockStyle.Fill;
			this.relationshipSelector.Name = "relationshipSelector";
			this.relationshipSelector.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(386, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(467, 8);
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
			this.panelButtons.Size = new System.Drawing.Size(550, 40);
			// 
			// ViewLoanFinancing
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(550, 420);
			this.Controls.Add(this.relationshipSelector);
			this.Controls.Add(this.panelButtons);
			this.Name = "ViewLoanFinancing";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Finance Selected Expenses";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The ticked rows replace the finance items: transactions, and the accounts ticked whole,
		/// which the loan's calculation reads as all their transactions.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.loan != null)
				{
					this.loan.FinanceItems.Clear();
					this.loan.FinanceItems.AddRange(this.relationshipSelector.SelectedItems);
				}
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				Logger.Error("ViewLoanFinancing", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion
	}
}
