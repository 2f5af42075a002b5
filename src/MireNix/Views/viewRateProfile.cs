using System;
using System.Collections.Generic;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Model;

namespace MireNix.Views
{
	/// <summary>
	/// Rates profile: the dated percentages of each rate of the master project.
	/// </summary>
	public class viewRateProfile : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.ListBox lstRates;
		private System.Windows.Forms.Splitter splitterRates;
		private System.Windows.Forms.DataGridView dgvProfiles;
		private System.Windows.Forms.DataGridViewTextBoxColumn colEffectiveDate;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPercentage;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>The profiles entered, per rate shown; written back to the rates only on OK.</summary>
		private readonly Dictionary<Rate, List<RateProfile>> profiles = new Dictionary<Rate, List<RateProfile>>();
		/// <summary>The rate whose profiles the grid shows.</summary>
		private Rate currentRate;
		#endregion

		#region Constructor
		public viewRateProfile()
		{
			InitializeComponent();

			MasterProject masterProject = BriveroState.Instance.MasterProject;
			if (masterProject != null && masterProject.Rates != null)
			{
				foreach (Rate rate in masterProject.Rates)
					lstRates.Items.Add(rate);
			}
			if (lstRates.Items.Count > 0)
				lstRates.SelectedIndex = 0;
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.lstRates = new System.Windows.Forms.ListBox();
			this.splitterRates = new System.Windows.Forms.Splitter();
			this.dgvProfiles = new System.Windows.Forms.DataGridView();
			this.colEffectiveDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colPercentage = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstRates
			// 
			this.lstRates.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstRates.IntegralHeight = false;
			this.lstRates.Name = "lstRates";
			this.lstRates.Size = new System.Drawing.Size(160, 320);
			this.lstRates.TabIndex = 0;
			this.lstRates.SelectedIndexChanged += new System.EventHandler(this.lstRates_SelectedIndexChanged);
			// 
			// splitterRates
			// 
			this.splitterRates.Dock = System.Windows.Forms.DockStyle.Left;
			this.splitterRates.Name = "splitterRates";
			// 
			// dgvProfiles
			// 
			this.dgvProfiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colEffectiveDate,
			this.colPercentage});
			this.dgvProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvProfiles.Name = "dgvProfiles";
			this.dgvProfiles.TabIndex = 1;
			// 
			// colEffectiveDate
			// 
			this.colEffectiveDate.DefaultCellStyle.Format = "d";
			this.colEffectiveDate.HeaderText = "Effective Date";
			this.colEffectiveDate.Name = "colEffectiveDate";
			this.colEffectiveDate.ValueType = typeof(System.DateTime);
			this.colEffectiveDate.Width = 120;
			// 
			// colPercentage
			// 
			this.colPercentage.HeaderText = "Percentage (%)";
			this.colPercentage.Name = "colPercentage";
			this.colPercentage.ValueType = typeof(double);
			this.colPercentage.Width = 120;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(326, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(407, 8);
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
			this.panelButtons.Size = new System.Drawing.Size(494, 40);
			// 
			// viewRateProfile
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(494, 360);
			this.Controls.Add(this.dgvProfiles);
			this.Controls.Add(this.splitterRates);
			this.Controls.Add(this.lstRates);
			this.Controls.Add(this.panelButtons);
			this.Name = "viewRateProfile";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Rates Profile";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows the profiles of the chosen rate, the percentages as whole percents (7.5 for 7.5%).
		/// </summary>
		private void lstRates_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				StoreGrid();
				currentRate = lstRates.SelectedItem as Rate;
				dgvProfiles.Rows.Clear();
				if (currentRate == null)
					return;

				List<RateProfile> list;
				if (!profiles.TryGetValue(currentRate, out list))
				{
					list = new List<RateProfile>();
					foreach (RateProfile profile in currentRate.RateProfiles)
						list.Add(profile);
				}
				foreach (RateProfile profile in list)
					dgvProfiles.Rows.Add(profile.effectiveDate, (double)((decimal)profile.percentage * 100));
			}
			catch (Exception ex)
			{
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// Keeps the rows of the grid as the profiles of the rate shown; rows without both a date
		/// and a percentage are left out.
		/// </summary>
		private void StoreGrid()
		{
			if (currentRate == null)
				return;

			dgvProfiles.EndEdit();
			List<RateProfile> list = new List<RateProfile>();
			foreach (DataGridViewRow row in dgvProfiles.Rows)
			{
				object date = row.Cells[0].Value;
				object percent = row.Cells[1].Value;
				if (row.IsNewRow || date == null || percent == null || date is DBNull || percent is DBNull)
					continue;
				// Stored as a fraction, as the Percentage property stores 7.5 as 0.075.
				decimal percentage = Convert.ToDecimal(percent) / 100;
				list.Add(new RateProfile(Convert.ToDateTime(date), (double)percentage));
			}
			profiles[currentRate] = list;
		}

		/// <summary>
		/// Replaces the profiles of each rate shown with the rows entered, then recalculates.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				StoreGrid();

				foreach (KeyValuePair<Rate, List<RateProfile>> entry in profiles)
				{
					Rate rate = entry.Key;
					rate.RateProfiles.Clear();
					foreach (RateProfile profile in entry.Value)
						rate.RateProfiles.Add(profile);
					rate.RateProfiles.ResetParentRelationships(rate, rate.RootParent);
					rate.RateProfiles.Calculate();
				}

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion
	}
}
