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
	/// Picks the transactions that a percentage-of cost is taken of. The project's revenue, cost or
	/// both account groups are listed with their accounts and transactions; on OK the ticked rows
	/// replace the cost's Relationships.
	/// </summary>
	public class ViewRelationShip : System.Windows.Forms.Form
	{
		#region Data member declarations
		private MireNix.Controls.RelationshipSelector relationshipSelector;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>The list that the ticked rows replace on OK.</summary>
		private readonly ArrayList selection;
		#endregion

		#region Constructor
		/// <summary>
		/// The cost must be a CostPercentageOf (or derived); its owner is never offered, and with
		/// both groups shown neither is any transaction that already refers back to the owner.
		/// </summary>
		public ViewRelationShip(Project project, Cost cost, RelationShipDisplayEnum relationShipDisplay)
			: this(project, cost is CostPercentageOf ? ((CostPercentageOf)cost).Relationships : null, relationShipDisplay, cost == null ? null : cost.parent)
		{
		}

		/// <summary>
		/// Lists the project's items of the given kind with those in selection ticked; the owner
		/// transaction is left out.
		/// </summary>
		protected ViewRelationShip(Project project, ArrayList selection, RelationShipDisplayEnum relationShipDisplay, object owner)
		{
			InitializeComponent();

			this.selection = selection;

			this.relationshipSelector.Project = project;
			this.relationshipSelector.InitiateLayout();
			this.relationshipSelector.SelectedItems = selection == null ? new ArrayList() : new ArrayList(selection);
			this.relationshipSelector.MasterItem = owner;
			this.relationshipSelector.InitaliseDetails(relationShipDisplay, owner as Transaction);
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
			// ViewRelationShip
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(550, 420);
			this.Controls.Add(this.relationshipSelector);
			this.Controls.Add(this.panelButtons);
			this.Name = "ViewRelationShip";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Relationships";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The ticked rows replace the relationships: transactions, and the accounts and groups
		/// ticked whole, which the cost's date and total functions read as such.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.selection != null)
				{
					this.selection.Clear();
					this.selection.AddRange(this.relationshipSelector.SelectedItems);
				}
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				Logger.Error("ViewRelationShip", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion
	}
}
