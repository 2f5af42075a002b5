/*
 * Edits the financing of the project that is current when the form opens. The financing is shown
 * as a two-level tree of syndicates and their loans or equity, and each node's Tag is the model
 * object shown in the property grid. Every add or remove changes the project's lists first. It
 * then rebuilds the whole tree through LoadFinancing, passing the object to select so the user
 * stays on what changed. A rename in the grid updates only the selected node's text.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;

namespace MireNix.Views
{
	/// <summary>
	/// The current project's financing: its syndicates with their loans and equity in a tree, the
	/// selected item's properties beside it, and buttons that add a syndicate, a loan or equity to
	/// the selected syndicate, or remove the selected item.
	/// </summary>
	public class ViewFinancing : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.TreeView financingTree;
		private System.Windows.Forms.PropertyGrid financingProperties;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnAddSyndicate;
		private System.Windows.Forms.Button btnAddLoan;
		private System.Windows.Forms.Button btnAddEquity;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// Read once in the constructor, so the form keeps working on this project even if the
		/// current project changes while it is open.
		/// </summary>
		private readonly Project project;
		#endregion

		#region Constructor
		public ViewFinancing()
		{
			InitializeComponent();
			this.project = BriveroState.Instance.CurrentProject;
			// Null selects the first syndicate, if there is one.
			LoadFinancing(null);
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.financingTree = new System.Windows.Forms.TreeView();
			this.financingProperties = new System.Windows.Forms.PropertyGrid();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnAddSyndicate = new System.Windows.Forms.Button();
			this.btnAddLoan = new System.Windows.Forms.Button();
			this.btnAddEquity = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// financingTree
			// 
			this.financingTree.Dock = System.Windows.Forms.DockStyle.Left;
			this.financingTree.HideSelection = false;
			this.financingTree.Name = "financingTree";
			this.financingTree.Size = new System.Drawing.Size(220, 380);
			this.financingTree.TabIndex = 0;
			this.financingTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.financingTree_AfterSelect);
			// 
			// financingProperties
			// 
			this.financingProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.financingProperties.Name = "financingProperties";
			this.financingProperties.TabIndex = 1;
			this.financingProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.financingProperties_PropertyValueChanged);
			// 
			// btnAddSyndicate
			// 
			this.btnAddSyndicate.Location = new System.Drawing.Point(8, 8);
			this.btnAddSyndicate.Name = "btnAddSyndicate";
			this.btnAddSyndicate.Size = new System.Drawing.Size(95, 23);
			this.btnAddSyndicate.TabIndex = 2;
			this.btnAddSyndicate.Text = "Add Syndicate";
			this.btnAddSyndicate.Click += new System.EventHandler(this.btnAddSyndicate_Click);
			// 
			// btnAddLoan
			// 
			this.btnAddLoan.Location = new System.Drawing.Point(109, 8);
			this.btnAddLoan.Name = "btnAddLoan";
			this.btnAddLoan.Size = new System.Drawing.Size(75, 23);
			this.btnAddLoan.TabIndex = 3;
			this.btnAddLoan.Text = "Add Loan";
			this.btnAddLoan.Click += new System.EventHandler(this.btnAddLoan_Click);
			// 
			// btnAddEquity
			// 
			this.btnAddEquity.Location = new System.Drawing.Point(190, 8);
			this.btnAddEquity.Name = "btnAddEquity";
			this.btnAddEquity.Size = new System.Drawing.Size(75, 23);
			this.btnAddEquity.TabIndex = 4;
			this.btnAddEquity.Text = "Add Equity";
			this.btnAddEquity.Click += new System.EventHandler(this.btnAddEquity_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(271, 8);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(75, 23);
			this.btnRemove.TabIndex = 5;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(537, 8);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "Close";
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnAddSyndicate);
			this.panelButtons.Controls.Add(this.btnAddLoan);
			this.panelButtons.Controls.Add(this.btnAddEquity);
			this.panelButtons.Controls.Add(this.btnRemove);
			this.panelButtons.Controls.Add(this.btnClose);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(620, 40);
			// 
			// ViewFinancing
			// 
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(620, 420);
			this.Controls.Add(this.financingProperties);
			this.Controls.Add(this.financingTree);
			this.Controls.Add(this.panelButtons);
			this.Name = "ViewFinancing";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Financing";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Fills the tree from the project's syndicates and selects the given item's node.
		/// </summary>
		private void LoadFinancing(object select)
		{
			// BeginUpdate and EndUpdate stop the tree repainting while it is cleared and refilled.
			this.financingTree.BeginUpdate();
			this.financingTree.Nodes.Clear();
			TreeNode selectNode = null;
			if (this.project != null)
			{
				foreach (Syndicate syndicate in this.project.Financing)
				{
					TreeNode syndicateNode = new TreeNode(syndicate.Description);
					syndicateNode.Tag = syndicate;
					this.financingTree.Nodes.Add(syndicateNode);
					// Matching is by reference, so a null or no longer listed object falls back to
					// the first node.
					if (syndicate == select)
						selectNode = syndicateNode;
					foreach (LoanBase loan in syndicate.Loans)
					{
						TreeNode loanNode = new TreeNode(loan.Description);
						loanNode.Tag = loan;
						syndicateNode.Nodes.Add(loanNode);
						if (loan == select)
							selectNode = loanNode;
					}
				}
			}
			this.financingTree.ExpandAll();
			this.financingTree.EndUpdate();
			if (selectNode == null && this.financingTree.Nodes.Count > 0)
				selectNode = this.financingTree.Nodes[0];
			// Setting SelectedNode raises AfterSelect, which shows the node's object in the grid.
			// An empty tree selects nothing, so the grid is cleared by hand.
			this.financingTree.SelectedNode = selectNode;
			if (selectNode == null)
				this.financingProperties.SelectedObject = null;
		}

		/// <summary>
		/// The selected syndicate, or the syndicate of the selected loan or equity.
		/// </summary>
		private Syndicate SelectedSyndicate()
		{
			TreeNode node = this.financingTree.SelectedNode;
			if (node == null)
				return null;
			// The tree has only two levels, so a child node's parent is a syndicate node.
			if (node.Parent != null)
				node = node.Parent;
			return node.Tag as Syndicate;
		}

		private void financingTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.financingProperties.SelectedObject = e.Node == null ? null : e.Node.Tag;
		}

		/// <summary>
		/// A new description shows in the tree.
		/// </summary>
		private void financingProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			TreeNode node = this.financingTree.SelectedNode;
			if (node != null && node.Tag is BriveroBaseItemClass)
				node.Text = ((BriveroBaseItemClass)node.Tag).Description;
		}

		private void btnAddSyndicate_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.project == null)
					return;
				Syndicate syndicate = new Syndicate();
				// The name counts the syndicates before adding, so with two syndicates the new one
				// is "Syndicate 3"; after a removal, names can repeat.
				syndicate.Description = "Syndicate " + (this.project.Financing.Count + 1).ToString();
				((IList)this.project.Financing).Add(syndicate);
				syndicate.UpdateParentRelationships(this.project, this.project);
				LoadFinancing(syndicate);
			}
			catch (Exception ex)
			{
				Logger.Error("ViewFinancing", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		private void btnAddLoan_Click(object sender, EventArgs e)
		{
			AddLoan(new Loan(), "Loan ");
		}

		private void btnAddEquity_Click(object sender, EventArgs e)
		{
			AddLoan(new Equity(), "Equity ");
		}

		/// <summary>
		/// Loans and equity belong to a syndicate, which must be selected first.
		/// </summary>
		private void AddLoan(LoanBase loan, string name)
		{
			try
			{
				Syndicate syndicate = SelectedSyndicate();
				if (syndicate == null)
				{
					BriveroState.MessageDisplay.ErrorMessage("Please select or add the syndicate this item belongs to.");
					return;
				}
				// Loans and equity share the syndicate's Loans list, so the number counts both
				// kinds: a syndicate holding one loan gets "Equity 2".
				loan.Description = name + (syndicate.Loans.Count + 1).ToString();
				((IList)syndicate.Loans).Add(loan);
				loan.UpdateParentRelationships(syndicate, this.project);
				LoadFinancing(loan);
			}
			catch (Exception ex)
			{
				Logger.Error("ViewFinancing", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// Removes the selected item after asking; a removed syndicate that was the project's
		/// financier is no longer its financier.
		/// </summary>
		private void btnRemove_Click(object sender, EventArgs e)
		{
			try
			{
				TreeNode node = this.financingTree.SelectedNode;
				if (node == null || this.project == null)
					return;
				BriveroBaseItemClass item = (BriveroBaseItemClass)node.Tag;
				if (BriveroState.MessageDisplay.DeleteMessage(item.Description) != DialogResult.Yes)
					return;
				if (item is Syndicate)
				{
					((IList)this.project.Financing).Remove(item);
					// Clearing Financier stops the project pointing at a syndicate that is no
					// longer in its list; the tree then reselects the first syndicate.
					if (this.project.Financier == item)
						this.project.Financier = null;
					LoadFinancing(null);
				}
				else
				{
					Syndicate syndicate = (Syndicate)node.Parent.Tag;
					((IList)syndicate.Loans).Remove(item);
					// The syndicate is recalculated without the removed item and is then
					// reselected in the rebuilt tree.
					syndicate.Calculate();
					LoadFinancing(syndicate);
				}
			}
			catch (Exception ex)
			{
				Logger.Error("ViewFinancing", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion
	}
}
