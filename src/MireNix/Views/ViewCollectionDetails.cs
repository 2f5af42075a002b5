/*
 * Lets the user browse and edit the items of either the master project's rates or its
 * states/regions. Picking a collection in the combo clears the list and refills it from
 * SelectedCollection, then selects the first item. That selection puts the item in the property
 * grid. An edit made in the grid writes the list entry back into its own slot so the entry's text
 * is redrawn.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Views
{
	/// <summary>
	/// Shows the items of the master project's rates and states/regions: the collection is chosen
	/// at the top, its items are listed on the left and the selected item's properties are shown,
	/// and can be edited, on the right.
	/// </summary>
	public class ViewCollectionDetails : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.ComboBox collectionDetails;
		private System.Windows.Forms.ListBox itemsDetails;
		private System.Windows.Forms.PropertyGrid itemProperties;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnClose;
		#endregion

		#region Constructor
		public ViewCollectionDetails()
		{
			InitializeComponent();
			this.collectionDetails.Items.AddRange(new object[] { "Rates", "States / Regions" });
			// Setting the index raises SelectedIndexChanged, so the list is filled here for the
			// first collection. The two entries must already be added, or index 0 would be out of
			// range.
			this.collectionDetails.SelectedIndex = 0;
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.collectionDetails = new System.Windows.Forms.ComboBox();
			this.itemsDetails = new System.Windows.Forms.ListBox();
			this.itemProperties = new System.Windows.Forms.PropertyGrid();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnClose = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// collectionDetails
			// 
			this.collectionDetails.Dock = System.Windows.Forms.DockStyle.Top;
			this.collectionDetails.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.collectionDetails.Name = "collectionDetails";
			this.collectionDetails.TabIndex = 0;
			this.collectionDetails.SelectedIndexChanged += new System.EventHandler(this.collectionDetails_SelectedIndexChanged);
			// 
			// itemsDetails
			// 
			this.itemsDetails.Dock = System.Windows.Forms.DockStyle.Left;
			this.itemsDetails.IntegralHeight = false;
			this.itemsDetails.Name = "itemsDetails";
			this.itemsDetails.Size = new System.Drawing.Size(180, 300);
			this.itemsDetails.TabIndex = 1;
			this.itemsDetails.SelectedIndexChanged += new System.EventHandler(this.itemsDetails_SelectedIndexChanged);
			// 
			// itemProperties
			// 
			this.itemProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.itemProperties.Name = "itemProperties";
			this.itemProperties.TabIndex = 2;
			this.itemProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.itemProperties_PropertyValueChanged);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(437, 8);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnClose);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(520, 40);
			// 
			// ViewCollectionDetails
			// 
			this.AcceptButton = this.btnClose;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(520, 380);
			this.Controls.Add(this.itemProperties);
			this.Controls.Add(this.itemsDetails);
			this.Controls.Add(this.collectionDetails);
			this.Controls.Add(this.panelButtons);
			this.Name = "ViewCollectionDetails";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Collection Details";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The master project's collection chosen in the combo; null without a master project.
		/// </summary>
		private IEnumerable SelectedCollection()
		{
			MasterProject master = BriveroState.Instance.MasterProject;
			if (master == null)
				return null;
			// Index 1 is "States / Regions"; index 0, or any other index, gives the rates.
			if (this.collectionDetails.SelectedIndex == 1)
				return master.StateRegions;
			return master.Rates;
		}

		private void collectionDetails_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// The list and grid are emptied before the collection is read, so a missing master
				// project leaves both blank instead of showing the previous collection.
				this.itemsDetails.Items.Clear();
				this.itemProperties.SelectedObject = null;
				IEnumerable collection = SelectedCollection();
				if (collection == null)
					return;
				foreach (object item in collection)
					this.itemsDetails.Items.Add(item);
				// Selecting the first item raises itemsDetails_SelectedIndexChanged, which shows
				// it in the grid; an empty collection leaves the grid without an object.
				if (this.itemsDetails.Items.Count > 0)
					this.itemsDetails.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				Logger.Error("ViewCollectionDetails", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		private void itemsDetails_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.itemProperties.SelectedObject = this.itemsDetails.SelectedItem;
		}

		/// <summary>
		/// A renamed item shows its new name in the list.
		/// </summary>
		private void itemProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Assigning an item to its own slot makes the ListBox re-read the item's text, so a
			// renamed item shows its new name. With nothing selected (-1), nothing is refreshed.
			int index = this.itemsDetails.SelectedIndex;
			if (index >= 0)
				this.itemsDetails.Items[index] = this.itemsDetails.Items[index];
		}
		#endregion
	}
}
