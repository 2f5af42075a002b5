using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;

using Brivero.DCF.Model;
using MireNix.Base;

namespace MireNix.Views
{
	/// <summary>
	/// System configuration: the country and the rates, states and goals that a new blank master
	/// project takes, saved to the defaults file that NewBlankMasterProject reads.
	/// </summary>
	public class viewCalmeviaConfiguration : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.Panel panelCountry;
		private System.Windows.Forms.Label lblCountry;
		private System.Windows.Forms.ComboBox cboCountry;
		private System.Windows.Forms.PropertyGrid pgDefaults;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>The defaults being edited; written to the file only on OK.</summary>
		private MainApplicationDCF defaults;
		/// <summary>The rows of feaso_countries.csv: Id, Country, Culture, TaxUnit, Weekstart.</summary>
		private readonly List<List<string>> countries = new List<List<string>>();
		private bool loading;
		#endregion

		#region Constructor
		public viewCalmeviaConfiguration()
		{
			InitializeComponent();

			loading = true;
			try
			{
				defaults = LoadDefaults();
				countries = LoadCountries();
				foreach (List<string> country in countries)
					cboCountry.Items.Add(country[1]);
				cboCountry.SelectedIndex = ChosenCountry(defaults, countries);
				pgDefaults.SelectedObject = new DefaultCollections(defaults);
			}
			catch (Exception ex)
			{
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
			finally
			{
				loading = false;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Makes the currency, tax unit and week start of the country that this dialog shows as
		/// chosen those of this session, as its OK does. The start calls it before any settings
		/// object is made.
		/// </summary>
		public static void ApplyChosenCountry()
		{
			try
			{
				List<List<string>> countries = LoadCountries();
				int chosen = ChosenCountry(LoadDefaults(), countries);
				if (chosen >= 0)
					ApplyCountry(countries[chosen]);
			}
			catch (Exception ex)
			{
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.panelCountry = new System.Windows.Forms.Panel();
			this.lblCountry = new System.Windows.Forms.Label();
			this.cboCountry = new System.Windows.Forms.ComboBox();
			this.pgDefaults = new System.Windows.Forms.PropertyGrid();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelCountry.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblCountry
			// 
			this.lblCountry.Location = new System.Drawing.Point(12, 12);
			this.lblCountry.Name = "lblCountry";
			this.lblCountry.Size = new System.Drawing.Size(60, 20);
			this.lblCountry.Text = "Country";
			// 
			// cboCountry
			// 
			this.cboCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboCountry.Location = new System.Drawing.Point(78, 9);
			this.cboCountry.Name = "cboCountry";
			this.cboCountry.Size = new System.Drawing.Size(220, 21);
			this.cboCountry.TabIndex = 0;
			this.cboCountry.SelectedIndexChanged += new System.EventHandler(this.cboCountry_SelectedIndexChanged);
			// 
			// panelCountry
			// 
			this.panelCountry.Controls.Add(this.lblCountry);
			this.panelCountry.Controls.Add(this.cboCountry);
			this.panelCountry.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelCountry.Name = "panelCountry";
			this.panelCountry.Size = new System.Drawing.Size(434, 40);
			// 
			// pgDefaults
			// 
			this.pgDefaults.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgDefaults.Name = "pgDefaults";
			this.pgDefaults.TabIndex = 1;
			this.pgDefaults.ToolbarVisible = false;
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
			// viewCalmeviaConfiguration
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(434, 360);
			this.Controls.Add(this.pgDefaults);
			this.Controls.Add(this.panelCountry);
			this.Controls.Add(this.panelButtons);
			this.Name = "viewCalmeviaConfiguration";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "System Configuration";
			this.panelCountry.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Reads the defaults file the way NewBlankMasterProject does; without one (or when it
		/// cannot be read) the editing starts from new, empty defaults.
		/// </summary>
		private static MainApplicationDCF LoadDefaults()
		{
			MainApplicationDCF defaults = null;
			string fileName = Application.StartupPath + ViewBriveroDCF.fileBlankMasterProject;
			if (File.Exists(fileName))
			{
				try
				{
					using (Stream file = File.Open(fileName, FileMode.Open, FileAccess.Read))
					{
						BinaryFormatter bf = new BinaryFormatter();
						bf.Binder = new CalmeviaVersionToBriveroVersionDeserializationBinder();
						defaults = (MainApplicationDCF)bf.Deserialize(file);
					}
				}
				catch (Exception ex)
				{
					BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				}
			}
			if (defaults == null)
				defaults = new MainApplicationDCF();
			return defaults;
		}

		/// <summary>
		/// The rows of feaso_countries.csv; none when it is missing.
		/// </summary>
		private static List<List<string>> LoadCountries()
		{
			List<List<string>> countries = new List<List<string>>();
			string fileName = Application.StartupPath + "\\feaso_countries.csv";
			if (!File.Exists(fileName))
				return countries;

			using (Base.CsvReader reader = new Base.CsvReader(fileName, Encoding.Default))
			{
				while (reader.ReadNextRecord())
				{
					if (reader.Fields.Count < 5)
						continue;
					countries.Add(new List<string>(reader.Fields));
				}
			}
			return countries;
		}

		/// <summary>
		/// The position of the country whose tax unit the defaults carry, or -1.
		/// </summary>
		private static int ChosenCountry(MainApplicationDCF defaults, List<List<string>> countries)
		{
			string taxUnit = defaults.FederalTaxes != null ? defaults.FederalTaxes.Description : null;
			for (int i = 0; i < countries.Count; i++)
			{
				if (!string.IsNullOrEmpty(taxUnit) && countries[i][3] == taxUnit)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Makes the country's currency, tax unit and week start those of this session.
		/// </summary>
		private static void ApplyCountry(List<string> country)
		{
			try
			{
				CommonSettings.strDOLLAR = new CultureInfo(country[2]).NumberFormat.CurrencySymbol;
			}
			catch (ArgumentException)
			{
				// A culture this system does not know leaves the currency as it was.
			}
			CommonSettings.strTAXUNIT = country[3];
			CommonSettings.strWEEKSTART = country[4];
		}

		/// <summary>
		/// A chosen country gives the defaults its week start and tax unit, and adds its default
		/// states from feaso_states.csv that the defaults do not hold yet.
		/// </summary>
		private void cboCountry_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (loading || cboCountry.SelectedIndex < 0)
				return;

			try
			{
				List<string> country = countries[cboCountry.SelectedIndex];
				defaults.WeekDayStarting = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), country[4], true);
				defaults.FederalTaxes.Description = country[3];

				string fileName = Application.StartupPath + "\\feaso_states.csv";
				if (File.Exists(fileName))
				{
					using (Base.CsvReader reader = new Base.CsvReader(fileName, Encoding.Default))
					{
						while (reader.ReadNextRecord())
						{
							// State rows: Id, State, Abbr, CountryId, Default.
							if (reader.Fields.Count < 5 || reader.Fields[3] != country[0] || reader.Fields[4] != "1")
								continue;

							bool exists = false;
							foreach (Model.State existing in defaults.StateRegions)
							{
								if (existing.Description == reader.Fields[1])
									exists = true;
							}
							if (!exists)
							{
								Model.State state = new Model.State();
								state.Description = reader.Fields[1];
								state.Abbreviation = reader.Fields[2];
								defaults.StateRegions.Add(state);
							}
						}
					}
				}
				pgDefaults.Refresh();
			}
			catch (Exception ex)
			{
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// Writes the defaults to the defaults file, and makes the chosen country's currency, tax
		/// unit and week start those of this session.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Written in full before the file is replaced, so a failure leaves the old file.
				using (MemoryStream stream = new MemoryStream())
				{
					BinaryFormatter bf = new BinaryFormatter();
					bf.Serialize(stream, defaults);
					File.WriteAllBytes(Application.StartupPath + ViewBriveroDCF.fileBlankMasterProject, stream.ToArray());
				}

				if (cboCountry.SelectedIndex >= 0)
					ApplyCountry(countries[cboCountry.SelectedIndex]);

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		#endregion

		#region DefaultCollections
		/// <summary>
		/// The three collections of the defaults that the property grid shows, each edited in the
		/// collection editor.
		/// </summary>
		private class DefaultCollections
		{
			private readonly MainApplicationDCF defaults;

			public DefaultCollections(MainApplicationDCF defaults)
			{
				this.defaults = defaults;
			}

			[Category("Defaults")]
			[Description("Growth rates (CPI, cash rate and others) that a new master project takes.")]
			[Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
			public RateCollection Rates
			{
				get { return defaults.rates; }
				set { defaults.rates = value; }
			}

			[Category("Defaults")]
			[DisplayName("States or Regions")]
			[Description("States or regions, with their taxes and duties, that a new master project takes.")]
			[Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
			public StateCollection StateRegions
			{
				get { return defaults.states; }
				set { defaults.states = value; }
			}

			[Category("Defaults")]
			[Description("Goals (benchmarks) that a new master project takes.")]
			[Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
			public GoalCollection Goals
			{
				get { return defaults.goals; }
				set { defaults.goals = value; }
			}
		}
		#endregion
	}
}
