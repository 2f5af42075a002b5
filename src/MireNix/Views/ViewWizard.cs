using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Brivero;
using Brivero.DCF;
using MireNix.Base;
using MireNix.Model;

namespace MireNix.Views
{
	/// <summary>
	/// Wizard that shows the properties of one kind of item as name/value rows. For a master
	/// project or a project the caller reads the values from propertiesNvalue and builds the item;
	/// for a goal, a rate, a syndicate or a loan the wizard creates the item itself on OK and adds
	/// it where it belongs. itemCreated is the item made.
	/// </summary>
	public class ViewWizard : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.Label lblInstruction;
		private System.Windows.Forms.DataGridView dgvProperties;
		private System.Windows.Forms.DataGridViewTextBoxColumn colProperty;
		private System.Windows.Forms.DataGridViewTextBoxColumn colValue;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// One row per property: [row, 0] is the property name, [row, 1] its value as entered.
		/// </summary>
		public string[,] propertiesNvalue;
		/// <summary>
		/// The item made on OK: a MasterProject, Goal, Rate, Syndicate or Loan; null for a Project,
		/// which the caller creates.
		/// </summary>
		public object itemCreated;

		private readonly WizardStyleEnum style;
		/// <summary>
		/// The owner the item is created for (a Project for a syndicate, a Syndicate for a loan),
		/// preselected in the owner row; null leaves the current project's first choice.
		/// </summary>
		private readonly object owner;
		private readonly List<WizardRow> rows = new List<WizardRow>();
		/// <summary>
		/// Whether the values last offered with OK were refused.
		/// </summary>
		private bool refused;

		private enum ValueKind
		{
			Text,
			Date,
			Number,
			Choice
		}

		/// <summary>
		/// A property row: its name, whether it must be filled, the kind of value, the choices of a
		/// choice row and how the value is written to the created item.
		/// </summary>
		private class WizardRow
		{
			internal string name;
			internal string value;
			internal bool required;
			internal ValueKind kind;
			internal string[] choiceNames;
			internal object[] choices;
			internal Action<object, string> apply;
		}
		#endregion

		#region Constructor
		public ViewWizard(WizardStyleEnum wizardStyle) : this(wizardStyle, null)
		{
		}

		public ViewWizard(WizardStyleEnum wizardStyle, object item)
		{
			InitializeComponent();
			this.style = wizardStyle;
			this.owner = item;
			this.BuildRows();

			propertiesNvalue = new string[rows.Count, 2];
			for (int i = 0; i < rows.Count; i++)
			{
				propertiesNvalue[i, 0] = rows[i].name;
				propertiesNvalue[i, 1] = rows[i].value;
				dgvProperties.Rows.Add(rows[i].required ? rows[i].name + " *" : rows[i].name, rows[i].value);
				if (rows[i].kind == ValueKind.Choice)
				{
					DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
					cell.Items.AddRange(rows[i].choiceNames);
					cell.Value = rows[i].value;
					dgvProperties.Rows[i].Cells[1] = cell;
				}
			}
			dgvProperties.CellValueChanged += new DataGridViewCellEventHandler(this.dgvProperties_CellValueChanged);
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// False when the values last offered with OK were refused (a required value missing, a
		/// value not of its kind, a project that stops before it starts); true after OK with
		/// accepted values and after Cancel when nothing was refused.
		/// </summary>
		public bool IsValidWizard
		{
			get { return !refused; }
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.lblInstruction = new System.Windows.Forms.Label();
			this.dgvProperties = new System.Windows.Forms.DataGridView();
			this.colProperty = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblInstruction
			// 
			this.lblInstruction.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblInstruction.Name = "lblInstruction";
			this.lblInstruction.Padding = new System.Windows.Forms.Padding(4);
			this.lblInstruction.Size = new System.Drawing.Size(434, 28);
			this.lblInstruction.Text = "Enter the values and press OK. Values marked * are required.";
			// 
			// dgvProperties
			// 
			this.dgvProperties.AllowUserToAddRows = false;
			this.dgvProperties.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvProperties.AllowUserToDeleteRows = false;
			this.dgvProperties.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colProperty,
			this.colValue});
			this.dgvProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvProperties.Name = "dgvProperties";
			this.dgvProperties.RowHeadersVisible = false;
			this.dgvProperties.TabIndex = 0;
			this.dgvProperties.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvProperties_CurrentCellDirtyStateChanged);
			// 
			// colProperty
			// 
			this.colProperty.HeaderText = "Property";
			this.colProperty.Name = "colProperty";
			this.colProperty.ReadOnly = true;
			this.colProperty.Width = 180;
			// 
			// colValue
			// 
			this.colValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colValue.HeaderText = "Value";
			this.colValue.Name = "colValue";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(270, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(351, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(434, 40);
			// 
			// ViewWizard
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(434, 400);
			this.Controls.Add(this.dgvProperties);
			this.Controls.Add(this.lblInstruction);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Wizard";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The rows of each style. The order of the master project and project rows is the order in
		/// which Bt1c_ToolClick and Bt10d_ToolClick read them.
		/// </summary>
		private void BuildRows()
		{
			BriveroState state = BriveroState.Instance;
			switch (style)
			{
				case WizardStyleEnum.MasterProject:
					this.Text = "Master Project Wizard";
					AddRow("Description", "", true, ValueKind.Text, (o, v) => ((MasterProject)o).Description = v);
					AddRow("State", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Address.State = v);
					AddRow("City", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Address.City = v);
					AddRow("Street", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Address.Street = v);
					AddRow("Author Initials", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Author.Initalis = v);
					AddRow("Author First Name", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Author.FirstName = v);
					AddRow("Author Last Name", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Author.LastName = v);
					AddRow("Company", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Company = v);
					AddRow("Manager Initials", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Manager.Initalis = v);
					AddRow("Manager First Name", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Manager.FirstName = v);
					AddRow("Manager Last Name", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Manager.LastName = v);
					AddRow("Produced For", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).ProducedFor = v);
					AddRow("Country", "", false, ValueKind.Text, (o, v) => ((MasterProject)o).Address.Country = v);
					break;
				case WizardStyleEnum.Project:
					this.Text = "New Project Wizard";
					AddRow("Description", "", true, ValueKind.Text, null);
					AddRow("Project Starts", DateTime.Today.ToShortDateString(), true, ValueKind.Date, null);
					AddRow("Project Stops", DateTime.Today.AddYears(1).ToShortDateString(), true, ValueKind.Date, null);
					AddChoiceRow("Report Template", new string[] { "Developer", "Property Manager", "Other" },
						new object[] { "Developer", "Property Manager", "Other" }, 0, null);
					break;
				case WizardStyleEnum.Goal:
					this.Text = "Goals Wizard";
					AddRow("Description", "", true, ValueKind.Text, (o, v) => ((Goal)o).Description = v);
					AddRow("Gross Realisation", "0", false, ValueKind.Number, (o, v) => ((Goal)o).ProfitAndLoss.GrossRealisation.Amount = decimal.Parse(v));
					AddRow("Selling Costs", "0", false, ValueKind.Number, (o, v) => ((Goal)o).ProfitAndLoss.SellingCosts.Amount = decimal.Parse(v));
					AddRow("Net Realisation", "0", false, ValueKind.Number, (o, v) => ((Goal)o).ProfitAndLoss.NetRealisation.Amount = decimal.Parse(v));
					AddRow("Interest And Finance Charges", "0", false, ValueKind.Number, (o, v) => ((Goal)o).ProfitAndLoss.InterestAndFinanceCharges.Amount = decimal.Parse(v));
					AddRow("Profit Or Loss", "0", false, ValueKind.Number, (o, v) => ((Goal)o).ProfitAndLoss.ProfitOrLoss.Amount = decimal.Parse(v));
					AddRow("Accounting Rate Of Return %", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyIndicators.AccountingRateOfReturn.PercentageAmount = double.Parse(v));
					AddRow("Equity Internal Rate Of Return %", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyIndicators.EquityInternalRateOfReturn.PercentageAmount = double.Parse(v));
					AddRow("Income Return On Cost %", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyIndicators.IncomeReturnOnCost.PercentageAmount = double.Parse(v));
					AddRow("Internal Rate Of Return %", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyIndicators.InternalRateOfReturn.PercentageAmount = double.Parse(v));
					AddRow("Net Present Value", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyIndicators.NetPresentValue.Amount = decimal.Parse(v));
					AddRow("Present Value", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyIndicators.PresentValue.Amount = decimal.Parse(v));
					AddRow("Return On Costs %", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyIndicators.ReturnOnCosts.PercentageAmount = double.Parse(v));
					AddRow("Return On Investment %", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyIndicators.ReturnOnInvestment.PercentageAmount = double.Parse(v));
					AddRow("Return On Sales %", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyIndicators.ReturnOnSales.PercentageAmount = double.Parse(v));
					AddRow("Benefit Cost Ratio", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyRatios.BenefitCostRatio.Ratio = double.Parse(v));
					AddRow("Break Even Cash Throw Off", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyRatios.BreakEvenCashThrowOff.Ratio = double.Parse(v));
					AddRow("Debt To Value Ratio", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyRatios.DebtToValueRatio.Ratio = double.Parse(v));
					AddRow("Debt Service Coverage Ratio", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyRatios.DebtServiceCoverageRatio.Ratio = double.Parse(v));
					AddRow("Payback Period Ratio", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyRatios.PaybackPeriodRatio.Ratio = double.Parse(v));
					AddRow("Operating Ratio", "0", false, ValueKind.Number, (o, v) => ((Goal)o).KeyRatios.OperatingRatio.Ratio = double.Parse(v));
					break;
				case WizardStyleEnum.Rates:
					this.Text = "Rates Wizard";
					AddRow("Description", "", true, ValueKind.Text, (o, v) => ((Rate)o).Description = v);
					// An optional first profile; more are set up in the Rates Profile.
					AddRow("Effective From", DateTime.Today.ToShortDateString(), false, ValueKind.Date, null);
					AddRow("Rate %", "", false, ValueKind.Number, null);
					break;
				case WizardStyleEnum.Syndicate:
					this.Text = "New Syndicate";
					{
						List<string> names = new List<string>();
						List<object> projects = new List<object>();
						int selected = 0;
						if (state.MasterProject != null)
						{
							foreach (Project project in state.MasterProject.Projects)
							{
								if (project == (owner ?? state.CurrentProject))
									selected = projects.Count;
								names.Add(project.Description);
								projects.Add(project);
							}
						}
						AddChoiceRow("Project", names.ToArray(), projects.ToArray(), selected, null);
					}
					AddRow("Description", "", true, ValueKind.Text, (o, v) => ((Syndicate)o).Description = v);
					AddEnumRow("Finance From", typeof(FundFromEnum), FundFromEnum.NegativeCashFlow, (o, v) => ((Syndicate)o).FinanceFrom = (FundFromEnum)Enum.Parse(typeof(FundFromEnum), v));
					AddEnumRow("Finance Inclusion", typeof(FinanceInclusionEnum), FinanceInclusionEnum.InterestPlusFees, (o, v) => ((Syndicate)o).FinanceInclusion = (FinanceInclusionEnum)Enum.Parse(typeof(FinanceInclusionEnum), v));
					break;
				case WizardStyleEnum.Loan:
					this.Text = "New Loan";
					{
						List<string> names = new List<string>();
						List<object> syndicates = new List<object>();
						int selected = -1;
						if (state.MasterProject != null)
						{
							foreach (Project project in state.MasterProject.Projects)
							{
								foreach (Syndicate syndicate in project.Financing)
								{
									if (syndicate == owner || (selected < 0 && owner == null && project == state.CurrentProject))
										selected = syndicates.Count;
									names.Add(project.Description + " - " + syndicate.Description);
									syndicates.Add(syndicate);
								}
							}
						}
						AddChoiceRow("Syndicate", names.ToArray(), syndicates.ToArray(), Math.Max(selected, 0), null);
					}
					AddRow("Description", "", true, ValueKind.Text, (o, v) => ((Loan)o).Description = v);
					AddEnumRow("Facility Is", typeof(LoanTypeEnum), LoanTypeEnum.FullyDrawnInAdvance, (o, v) => ((Loan)o).FacilityIs = (LoanTypeEnum)Enum.Parse(typeof(LoanTypeEnum), v));
					AddRow("Facility Amount", "0", false, ValueKind.Number, (o, v) => ((CostDollar)((Loan)o).FacilityAmount).Dollar = double.Parse(v));
					break;
			}
		}

		private void AddRow(string name, string value, bool required, ValueKind kind, Action<object, string> apply)
		{
			WizardRow row = new WizardRow();
			row.name = name;
			row.value = value;
			row.required = required;
			row.kind = kind;
			row.apply = apply;
			rows.Add(row);
		}

		/// <summary>
		/// A required row whose value is one of choiceNames; choices holds the object behind each.
		/// </summary>
		private void AddChoiceRow(string name, string[] choiceNames, object[] choices, int selected, Action<object, string> apply)
		{
			AddRow(name, choiceNames.Length > selected ? choiceNames[selected] : "", true, ValueKind.Choice, apply);
			rows[rows.Count - 1].choiceNames = choiceNames;
			rows[rows.Count - 1].choices = choices;
		}

		private void AddEnumRow(string name, Type enumType, object selected, Action<object, string> apply)
		{
			string[] enumNames = Enum.GetNames(enumType);
			AddChoiceRow(name, enumNames, enumNames, Array.IndexOf(enumNames, selected.ToString()), apply);
		}

		/// <summary>
		/// The object behind the chosen value of a choice row.
		/// </summary>
		private object ChoiceOf(int row)
		{
			return rows[row].choices[Array.IndexOf(rows[row].choiceNames, propertiesNvalue[row, 1])];
		}

		/// <summary>
		/// Gives the first problem with the values, or null when they are complete and valid.
		/// </summary>
		private string CheckValues(out int row)
		{
			for (row = 0; row < rows.Count; row++)
			{
				string value = propertiesNvalue[row, 1];
				string name = rows[row].name;
				if (String.IsNullOrEmpty(value) || value.Trim().Length == 0)
				{
					if (!rows[row].required)
						continue;
					if (rows[row].kind == ValueKind.Choice && rows[row].choiceNames.Length == 0)
						return "There is no " + name + " to choose from. Please create one first.";
					return "Please enter the " + name + ".";
				}
				DateTime date;
				double number;
				if (rows[row].kind == ValueKind.Date && !DateTime.TryParse(value, out date))
					return "The " + name + " must be a date.";
				if (rows[row].kind == ValueKind.Number && !double.TryParse(value, out number))
					return "The " + name + " must be a number.";
				if (rows[row].kind == ValueKind.Choice && Array.IndexOf(rows[row].choiceNames, value) < 0)
					return "Please choose the " + name + " from the list.";
			}
			if (style == WizardStyleEnum.Project && DateTime.Parse(propertiesNvalue[2, 1]) <= DateTime.Parse(propertiesNvalue[1, 1]))
			{
				row = 2;
				return "The project must stop after it starts.";
			}
			row = -1;
			return null;
		}

		/// <summary>
		/// Writes the filled values of the rows to the item.
		/// </summary>
		private void ApplyValues(object item)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				if (rows[i].apply != null && !String.IsNullOrEmpty(propertiesNvalue[i, 1]))
					rows[i].apply(item, propertiesNvalue[i, 1].Trim());
			}
		}

		/// <summary>
		/// Creates the item of the style and adds it to its owner: a goal or a rate to the master
		/// project, a syndicate to the chosen project's financing, a loan to the chosen syndicate.
		/// </summary>
		private void CreateItem()
		{
			MasterProject masterProject = BriveroState.Instance.MasterProject;
			switch (style)
			{
				case WizardStyleEnum.MasterProject:
					MasterProject newMasterProject = new MasterProject();
					ApplyValues(newMasterProject);
					itemCreated = newMasterProject;
					break;
				case WizardStyleEnum.Goal:
					Goal goal = new Goal();
					ApplyValues(goal);
					masterProject.Goals.Add(goal);
					goal.UpdateParentRelationships(masterProject, masterProject);
					masterProject.isDirty = true;
					itemCreated = goal;
					break;
				case WizardStyleEnum.Rates:
					Rate rate = new Rate();
					ApplyValues(rate);
					if (!String.IsNullOrEmpty(propertiesNvalue[2, 1]))
					{
						RateProfile profile = new RateProfile();
						profile.EffectiveDate = String.IsNullOrEmpty(propertiesNvalue[1, 1]) ? DateTime.Today : DateTime.Parse(propertiesNvalue[1, 1]);
						profile.Percentage = double.Parse(propertiesNvalue[2, 1]);
						rate.RateProfiles.Add(profile);
					}
					masterProject.Rates.Add(rate);
					rate.UpdateParentRelationships(masterProject, masterProject);
					masterProject.isDirty = true;
					itemCreated = rate;
					break;
				case WizardStyleEnum.Syndicate:
					Project project = (Project)ChoiceOf(0);
					Syndicate syndicate = new Syndicate();
					ApplyValues(syndicate);
					project.Financing.Add(syndicate);
					syndicate.UpdateParentRelationships(project, project);
					masterProject.isDirty = true;
					itemCreated = syndicate;
					syndicate.Calculate();
					break;
				case WizardStyleEnum.Loan:
					Syndicate lender = (Syndicate)ChoiceOf(0);
					Loan loan = new Loan();
					loan.FacilityAmount = new CostDollar();
					ApplyValues(loan);
					lender.Loans.Add(loan);
					loan.UpdateParentRelationships(lender, lender.rootParent);
					masterProject.isDirty = true;
					itemCreated = loan;
					loan.Calculate();
					break;
			}
		}

		private void dgvProperties_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// A choice is taken as soon as it is picked, not when the cell is left.
			if (dgvProperties.IsCurrentCellDirty && dgvProperties.CurrentCell is DataGridViewComboBoxCell)
				dgvProperties.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		private void dgvProperties_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex == 1)
			{
				object value = dgvProperties.Rows[e.RowIndex].Cells[1].Value;
				propertiesNvalue[e.RowIndex, 1] = value == null ? "" : value.ToString();
			}
		}

		/// <summary>
		/// An empty required value or a value of the wrong kind is refused with a message and the
		/// wizard stays open; otherwise the item is created and the wizard closes with OK.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				dgvProperties.EndEdit();
				int row;
				string problem = CheckValues(out row);
				refused = problem != null;
				if (refused)
				{
					BriveroState.MessageDisplay.ErrorMessage(problem);
					if (row >= 0)
						dgvProperties.CurrentCell = dgvProperties.Rows[row].Cells[1];
					return;
				}
				CreateItem();
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		#endregion
	}
}
