/*
 * A modal dialog that asks for a trade name and a type. The only way rowValue gets filled is
 * through btnOK_Click, and only for a name that is not blank. Cancel or Escape close the dialog
 * through CancelButton and leave rowValue null.
 */
using System;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Views
{
	/// <summary>
	/// Asks for a new trade (a cash account of the project) and whether it is an expense or an
	/// income. On OK rowValue holds { name, "Expense" or "Income" }; it stays null on Cancel.
	/// </summary>
	public class ViewAddTradeToProjectEntry : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.Label labelTrade;
		private System.Windows.Forms.TextBox tradeDetails;
		private System.Windows.Forms.Label labelType;
		private System.Windows.Forms.ComboBox typeDetails;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// The trade's name and type, read by the caller after the dialog closes.
		/// </summary>
		public string[] rowValue;
		#endregion

		#region Constructor
		public ViewAddTradeToProjectEntry()
		{
			InitializeComponent();
			this.typeDetails.Items.AddRange(new object[] { "Expense", "Income" });
			// Index 0 makes Expense the default. The DropDownList style allows no typing, so the
			// Text read on OK is always Expense or Income.
			this.typeDetails.SelectedIndex = 0;
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.labelTrade = new System.Windows.Forms.Label();
			this.tradeDetails = new System.Windows.Forms.TextBox();
			this.labelType = new System.Windows.Forms.Label();
			this.typeDetails = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelTrade
			// 
			this.labelTrade.Location = new System.Drawing.Point(8, 12);
			this.labelTrade.Name = "labelTrade";
			this.labelTrade.Size = new System.Drawing.Size(80, 20);
			this.labelTrade.Text = "Trade:";
			this.labelTrade.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tradeDetails
			// 
			this.tradeDetails.Location = new System.Drawing.Point(92, 12);
			this.tradeDetails.Name = "tradeDetails";
			this.tradeDetails.Size = new System.Drawing.Size(220, 20);
			this.tradeDetails.TabIndex = 0;
			// 
			// labelType
			// 
			this.labelType.Location = new System.Drawing.Point(8, 42);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(80, 20);
			this.labelType.Text = "Type:";
			this.labelType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// typeDetails
			// 
			this.typeDetails.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.typeDetails.Location = new System.Drawing.Point(92, 42);
			this.typeDetails.Name = "typeDetails";
			this.typeDetails.Size = new System.Drawing.Size(120, 21);
			this.typeDetails.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(156, 78);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(237, 78);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// ViewAddTradeToProjectEntry
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(324, 112);
			this.Controls.Add(this.labelTrade);
			this.Controls.Add(this.tradeDetails);
			this.Controls.Add(this.labelType);
			this.Controls.Add(this.typeDetails);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewAddTradeToProjectEntry";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Trade";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// A trade needs a name; the dialog stays open until one is typed or it is cancelled.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				string trade = this.tradeDetails.Text.Trim();
				// A name of only spaces trims to empty and is refused. btnOK has no DialogResult
				// of its own, so returning here keeps the dialog open.
				if (trade.Length == 0)
				{
					BriveroState.MessageDisplay.ErrorMessage("Please enter the name of the trade.");
					this.tradeDetails.Focus();
					return;
				}
				// The name is stored trimmed, and the type is the selected item's text.
				this.rowValue = new string[] { trade, this.typeDetails.Text };
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				Logger.Error("ViewAddTradeToProjectEntry", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion
	}
}
