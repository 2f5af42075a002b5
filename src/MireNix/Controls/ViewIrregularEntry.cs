/*
 * Dialog that creates or edits one irregular entry of a cost, in one of three forms: a percentage
 * "take" of the cost total, a unit rate count, or a fixed payment. The constructors build the
 * controls and, when editing, load the existing entry under the loading flag. Choosing an option
 * replaces irregularBase with a fresh object of the matching type. Each editor's enter/exit
 * handler pair copies a changed value into that object. UpdateLabelDisplays recomputes the totals
 * shown beside the take and rate editors, and the OK handler checks the date and the selected
 * value before letting the dialog close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;

namespace MireNix.Controls
{
    public class ViewIrregularEntry : System.Windows.Forms.Form
	{
		/// <summary>
		/// The entry being built or edited. It stays null for a new entry until an option is
		/// chosen, and its concrete type decides which editor handlers write into it.
		/// </summary>
		internal MireNix.Model.IrregularBase irregularBase;
		internal System.Windows.Forms.Panel fillPanel;
		internal System.Windows.Forms.Panel bottomPanel;
		internal Infragistics.Win.Misc.UltraButton okButton;
		internal Infragistics.Win.Misc.UltraButton cancelButton;
		internal Infragistics.Win.UltraWinEditors.UltraTextEditor descriptionDetails;
		internal System.Windows.Forms.Label dateLabel;
		internal Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dateDetails;
		internal Infragistics.Win.UltraWinEditors.UltraOptionSet optionSelection;
		internal Infragistics.Win.UltraWinEditors.UltraCurrencyEditor takeDetails;
		internal Infragistics.Win.UltraWinEditors.UltraCurrencyEditor rateDetails;
		internal Infragistics.Win.UltraWinEditors.UltraCurrencyEditor paymentDetails;
		internal System.Windows.Forms.Label takeLabel;
		internal System.Windows.Forms.Label rateLabel;

		/// <summary>
		/// Value captured when an editor enters edit mode. It is compared on exit to detect a real
		/// change, then reset to null.
		/// </summary>
		private object descOrigCellVal = null;
		private object dateOrigCellVal = null;
		private object takeOrigCellVal = null;
		private object rateOrigCellVal = null;
		private object paymentOrigCellVal = null;
		/// <summary>
		/// True while controls are filled in code, so optionSelection_ValueChanged does not swap in
		/// a fresh entry during setup.
		/// </summary>
		private bool loading = false;
		/// <summary>
		/// Cost whose total feeds the label arithmetic. It may be null, in which case the labels
		/// show zero amounts.
		/// </summary>
		private Cost cost;

		/// <summary>
		/// Builds the controls for a new entry. No option is checked yet, so the entry object is
		/// only created on the first option choice.
		/// </summary>
		public ViewIrregularEntry(MireNix.Model.Cost costBasis)
		{
			cost = costBasis;
			InitaliseIrregularEntry();
			UpdateLabelDisplays();
		}


		/// <summary>
		/// Editing constructor: copies the existing entry into the editors and checks the matching
		/// option while loading is true. This way the option change keeps the given object instead
		/// of replacing it with a new one.
		/// </summary>
		public ViewIrregularEntry(MireNix.Model.Cost costBasis, IrregularBase existingIrregular) : this(costBasis)
		{
			loading = true;
			try
			{
				descriptionDetails.Value = existingIrregular.Description.ToString();
				dateDetails.Value = existingIrregular.paymentDate;
				// The original date is kept in Tag so Cancel can restore it, because date edits
				// write straight into the entry.
				dateDetails.Tag = existingIrregular.paymentDate;
				if (existingIrregular is IrregularRate)
				{
					IrregularRate irregular = (IrregularRate)existingIrregular;
					rateDetails.Value = (decimal)irregular.rate;
					optionSelection.CheckedIndex = 1;
				}
				if (existingIrregular is IrregularDollar)
				{
					IrregularDollar irregular = (IrregularDollar)existingIrregular;
					paymentDetails.Value = irregular.amount;
					optionSelection.CheckedIndex = 2;
				}
				if (existingIrregular is IrregularPercentage)
				{
					IrregularPercentage irregular = (IrregularPercentage)existingIrregular;
					// The model holds a fraction and the editor a percent, so 0.15 shows as 15.
					takeDetails.Value = (decimal)(irregular.percentage * 100);
					optionSelection.CheckedIndex = 0;
				}
				irregularBase = existingIrregular;
			}
			catch (Exception ex)
			{
				Console.WriteLine("Error - ViewIrregularEntry construction, line 1757 | message is " + ex.Message.ToString());
			}
			finally
			{
				// CheckedIndex 0, 1 or 2 becomes "1", "2" or "3", the DataValue strings that
				// DisplayOccurenceInput expects. An index of -1 would give "0", which falls to the
				// take branch.
				var value = System.Convert.ToString(optionSelection.CheckedIndex + 1);
				DisplayOccurenceInput(true, value);
				UpdateLabelDisplays();
				// Loading is cleared last, after every control and label has been set.
				loading = false;
			}
		}


		/// <summary>
		/// Creates and lays out every control and wires their events. It runs with loading set, so
		/// property assignments made here count as setup.
		/// </summary>
		private void InitaliseIrregularEntry()
		{
			loading = true;
			// fill panel
			this.fillPanel	 = new System.Windows.Forms.Panel();
			// bottom panel is made up of ok and cancel buttons
			this.bottomPanel = new System.Windows.Forms.Panel();
			this.okButton	 = new Infragistics.Win.Misc.UltraButton();
			this.cancelButton = new Infragistics.Win.Misc.UltraButton();
			this.descriptionDetails = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.dateLabel = new System.Windows.Forms.Label();
			this.dateDetails = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
			this.optionSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.takeDetails = new Infragistics.Win.UltraWinEditors.UltraCurrencyEditor();
			this.rateDetails = new Infragistics.Win.UltraWinEditors.UltraCurrencyEditor();
			this.paymentDetails = new Infragistics.Win.UltraWinEditors.UltraCurrencyEditor();
			this.takeLabel = new System.Windows.Forms.Label();
			this.rateLabel = new System.Windows.Forms.Label();
			#region option setting groups
			// The DataValue strings "1" take, "2" rate and "3" payment are the keys matched in
			// optionSelection_ValueChanged, DisplayOccurenceInput and okButton_Click; change them
			// together.
			ValueListItem option1 = new ValueListItem();
			option1.DisplayText = "Take";
			option1.DataValue = "1";

			ValueListItem option2 = new ValueListItem();
			option2.DisplayText = "Rate";
			option2.DataValue = "2";

			ValueListItem option3 = new ValueListItem();
			option3.DisplayText = "Payment of";
			option3.DataValue = "3";
			this.optionSelection.Items.Add(option1);
			this.optionSelection.Items.Add(option2);
			this.optionSelection.Items.Add(option3);

			this.optionSelection.Location			= new System.Drawing.Point(10, 40);
			this.optionSelection.Size				= new System.Drawing.Size(370, 200);
			this.optionSelection.BorderStyle		= Infragistics.Win.UIElementBorderStyle.None;
			this.optionSelection.ItemSpacingVertical = 10;
			this.optionSelection.ItemOrigin			= new System.Drawing.Point(0, 0);
			
			this.optionSelection.TabIndex			= 3;
			this.optionSelection.ValueChanged		+= new System.EventHandler(this.optionSelection_ValueChanged);
			
			// The three value editors and two labels sit inside the option set, each placed beside
			// its option.
			this.optionSelection.Controls.AddRange(new System.Windows.Forms.Control[] {
				takeDetails, rateDetails, paymentDetails, rateLabel, takeLabel});

			this.descriptionDetails.Location		= new System.Drawing.Point(10, 10);
			this.descriptionDetails.Size			= new System.Drawing.Size(200, 20);
			this.descriptionDetails.TabIndex		= 0;
			this.descriptionDetails.Value			= "New Item";
			this.descriptionDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.descriptionDetails_BeforeEnterEditMode);
			this.descriptionDetails.AfterExitEditMode += new System.EventHandler(this.descriptionDetails_AfterExitEditMode);
		
			this.dateLabel.Location					= new System.Drawing.Point(210, 10);
			this.dateLabel.Size						= new System.Drawing.Size(70, 20);
			this.dateLabel.Text						= "occurs on the";
			this.dateLabel.TextAlign				= System.Drawing.ContentAlignment.MiddleRight;
		
			this.dateDetails.Location				= new System.Drawing.Point(280, 10);
			this.dateDetails.Size					= new System.Drawing.Size(80, 20);
			this.dateDetails.DateTime				= new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
			this.dateDetails.DateTime				= System.DateTime.Today;
			this.dateDetails.Value					= new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
			this.dateDetails.Value					= System.DateTime.Today;
			this.dateDetails.TabIndex				= 1;            
			this.dateDetails.AfterExitEditMode		+= new System.EventHandler(this.dateDetails_AfterExitEditMode);
			this.dateDetails.AfterCloseUp			+= new System.EventHandler(this.dateDetails_AfterCloseUp);
			this.dateDetails.BeforeEnterEditMode		+= new System.ComponentModel.CancelEventHandler(this.dateDetails_BeforeEnterEditMode);
			#endregion
			#region other controls
			this.takeDetails.Location				= new System.Drawing.Point(40, 0);
			this.takeDetails.Size					= new System.Drawing.Size(50, 24);
			// Take is a percent from 0 to 100, and the mask allows two decimals.
			this.takeDetails.MaxValue				= new decimal(100);
			this.takeDetails.MinValue				= new decimal(0);
			this.takeDetails.MaskInput				= "nnn.nn\\%";
			this.takeDetails.Value					= new decimal(0);
			this.takeDetails.BeforeEnterEditMode		+= new System.ComponentModel.CancelEventHandler(this.takeDetails_BeforeEnterEditMode);
			this.takeDetails.AfterExitEditMode		+= new System.EventHandler(this.takeDetails_AfterExitEditMode);

			this.takeLabel.Anchor					= ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
														| System.Windows.Forms.AnchorStyles.Right);
			this.takeLabel.Location					= new System.Drawing.Point(95, 0);
			this.takeLabel.Size						= new System.Drawing.Size(250, 22);
			this.takeLabel.Text						= "of " + CommonSettings.strDOLLAR + "0 = " + CommonSettings.strDOLLAR + "0";
			this.takeLabel.TextAlign				= System.Drawing.ContentAlignment.MiddleLeft;

			this.rateDetails.Location				= new System.Drawing.Point(40, 22);
			this.rateDetails.Size					= new System.Drawing.Size(40, 24);
			// The rate mask allows whole numbers only, matching the int conversion used when the
			// rate is stored.
			this.rateDetails.MaskInput				= "n,nnn";
			this.rateDetails.Value					= new decimal(1);
			this.rateDetails.BeforeEnterEditMode		+= new System.ComponentModel.CancelEventHandler(this.rateDetails_BeforeEnterEditMode);
			this.rateDetails.AfterExitEditMode		+= new System.EventHandler(this.rateDetails_AfterExitEditMode);

			this.rateLabel.Anchor					= ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
													 | System.Windows.Forms.AnchorStyles.Right);
			this.rateLabel.Location					= new System.Drawing.Point(85, 22);
			this.rateLabel.Size						= new System.Drawing.Size(250, 22);
			this.rateLabel.Text						= "units @ " + CommonSettings.strDOLLAR + "0 = " + CommonSettings.strDOLLAR + "0";
			this.rateLabel.TextAlign				= System.Drawing.ContentAlignment.MiddleLeft;

			this.paymentDetails.Location			= new System.Drawing.Point(70, 44);
			this.paymentDetails.Size				= new System.Drawing.Size(100, 24);
			this.paymentDetails.Value				= new decimal(0);
			this.paymentDetails.BeforeEnterEditMode	+= new System.ComponentModel.CancelEventHandler(this.paymentDetails_BeforeEnterEditMode);
			this.paymentDetails.AfterExitEditMode		+= new System.EventHandler(this.paymentDetails_AfterExitEditMode);
			this.paymentDetails.MaskInput			= "$n,nnn,nnn,nnn.nn";

			// Buttons close the dialog with their DialogResult unless a click handler resets it to
			// None.
			this.okButton.DialogResult				= System.Windows.Forms.DialogResult.OK;
			this.okButton.Location					= new System.Drawing.Point(210, 5);
			this.okButton.Size						= new System.Drawing.Size(70, 22);
			this.okButton.Text						= "OK";
			this.okButton.TabIndex					= 4;
			this.okButton.Click						+= new System.EventHandler(this.okButton_Click);

			this.cancelButton.DialogResult			= System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location				= new System.Drawing.Point(290, 5);
			this.cancelButton.Size					= new System.Drawing.Size(70, 22);
			this.cancelButton.Text					= "Cancel";
			this.cancelButton.TabIndex				= 5;
			this.cancelButton.Click					+= new System.EventHandler(this.cancelButton_Click);
			#endregion
			// init bottom panel
			this.bottomPanel.Location				= new System.Drawing.Point(0, 0);
			this.bottomPanel.Size					= new System.Drawing.Size(370, 32);
			this.bottomPanel.Dock					= System.Windows.Forms.DockStyle.Bottom;
			this.bottomPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.okButton, this.cancelButton});

			this.fillPanel.Location					= new System.Drawing.Point(0, 0);
			this.fillPanel.Size						= new System.Drawing.Size(370, 130);
			this.fillPanel.Dock						= System.Windows.Forms.DockStyle.Fill;
			this.fillPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.descriptionDetails, this.dateLabel, this.dateDetails, this.optionSelection});
			
			// dialog box
			this.AutoScaleBaseSize					= new System.Drawing.Size(5, 13);
			this.ClientSize							= new System.Drawing.Size(370, 140);
			this.FormBorderStyle					= System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Font								= new System.Drawing.Font("Arial", (float)9.75, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.fillPanel, this.bottomPanel});
			this.ControlBox							= false;
			this.Name								= "ViewIrregularEntry";
			this.StartPosition						= System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text								= "Irregular entry";
			loading = false;
		}

		/// <summary>
		/// Undoes a date picked during this session by restoring the date saved in Tag by the
		/// editing constructor. For a new entry Tag is null and nothing is restored.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			if (dateDetails.Tag != null)
			{
				irregularBase.paymentDate = (DateTime)dateDetails.Tag;
			}
		}

		/// <summary>
		/// Shows the computed value of the current entry next to the rate and take editors. The
		/// label for the option not in use shows a zero result.
		/// </summary>
		private void UpdateLabelDisplays()
		{
			if (cost == null) // this check is required for new irregular item 
			{
				rateLabel.Text = "units @ " + CommonSettings.strDOLLAR + "0 = " + CommonSettings.strDOLLAR + "0";
				takeLabel.Text = "of " + CommonSettings.strDOLLAR + "0 = " + CommonSettings.strDOLLAR + "0";
				return;
			}
			decimal rateTotal = cost.Total();

			if (cost is CostUnit && cost.TotalUnitNumber() != 0)
			{
				// For unit costs the unit rate is the cost per unit: a total of 1,000 over 4 units
				// gives 250, so 3 units shows 750. A zero unit count keeps the cost total.
				rateTotal = cost.Total() / cost.TotalUnitNumber();
			}
			if (irregularBase is IrregularRate)
			{
				IrregularRate irregularRate = (IrregularRate)irregularBase;
				// The rate result is the unit rate times the count: a unit rate of 250 with a rate
				// of 3 shows 750.
				decimal grandTotal = rateTotal * Convert.ToDecimal(irregularRate.rate);
				rateLabel.Text = "units @ " + rateTotal.ToString("C") + " = " + grandTotal.ToString("C");
			}
			else
			{
				rateLabel.Text = "units @ " + rateTotal.ToString("C") + " = " + CommonSettings.strDOLLAR + "0"; 
			}

			if (irregularBase is IrregularPercentage)
			{
				IrregularPercentage irregularRate = (IrregularPercentage)irregularBase;
				// Take uses the full cost total and the stored fraction: a total of 1,000 at 0.25
				// shows 250.
				decimal grandTotal = cost.Total() * Convert.ToDecimal(irregularRate.percentage);
				takeLabel.Text = "of " + cost.TotalDisplay() + " = " + grandTotal.ToString("C");
			}
			else
			{
				takeLabel.Text = "of " + cost.TotalDisplay() + " = " + CommonSettings.strDOLLAR + "0";
				
			}
		}

		/// <summary>
		/// On a user option change, replaces the entry with a new object of the chosen type and
		/// puts that type's default value into its editor. Any value entered under the previous
		/// option is discarded.
		/// </summary>
		private void optionSelection_ValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (optionSelection.CheckedItem == null)
					return;
				if (loading == true)
					return;
				string category = optionSelection.CheckedItem.DataValue.ToString();
                
				if (category == "2")
				{
					IrregularRate irregularRate = new IrregularRate();
					rateDetails.Value = (decimal)irregularRate.rate;
					irregularBase = irregularRate;
				}
				else if (category == "3")
				{
					IrregularDollar irregularDollar = new IrregularDollar();
					paymentDetails.Value = irregularDollar.amount;
					irregularBase = irregularDollar;
				}
				else
				{
					IrregularPercentage irregularPercentage = new IrregularPercentage();
					takeDetails.Value = (decimal)(irregularPercentage.percentage * 100);
					irregularBase = irregularPercentage;
				}
				
				// Labels are refreshed and the current date and description copied into the new
				// entry. Failures here are only written to the console, so the editors below still
				// get enabled.
				try
				{
					UpdateLabelDisplays();
					irregularBase.PaymentDate = Convert.ToDateTime(dateDetails.Value);
					irregularBase.Description = descriptionDetails.Value.ToString();
				}
				catch (Exception errorException)
				{
					Console.WriteLine("Error in irregular payment, payment date or description missing" + errorException.Message.ToString());
				}
				DisplayOccurenceInput(true, category);
			}
			catch (Exception errorException)
			{
				// Any other failure is logged and shown to the user.
				Logger.Error("ViewIrregularEntry", errorException);
				BriveroState.MessageDisplay.ErrorMessageGeneral(errorException);
			}
		}


		/// <summary>
		/// When value is true, enables only the editor matching the option; false inverts every
		/// state. Any key other than "2" or "3" is treated as take.
		/// </summary>
		private void DisplayOccurenceInput(bool value, string optionSelected)
		{
			if (optionSelected == "2")
			{
				takeDetails.Enabled = !value;
				rateDetails.Enabled = value;
				paymentDetails.Enabled = !value;
			}
			else if (optionSelected == "3")
			{
				takeDetails.Enabled = !value;
				rateDetails.Enabled = !value;
				paymentDetails.Enabled = value;
			}
			else
			{
				takeDetails.Enabled = value;
				rateDetails.Enabled = !value;
				paymentDetails.Enabled = !value;
			}
		}

		private void descriptionDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			descOrigCellVal = descriptionDetails.Value;
		}

		private void descriptionDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool value_change = false;
			object NewCellValue;
			// Get new cell value
			NewCellValue = descriptionDetails.Value;
			// The != operator compares object references, so the Equals call does the value
			// comparison. A null original means edit mode was not entered, and that counts as no
			// change.
			if ((NewCellValue != descOrigCellVal) && (descOrigCellVal != null))
			{
				if (NewCellValue != null)
				{
					if (!descOrigCellVal.Equals(NewCellValue))
					{
						value_change = true;
					}
				}
			}
			if (value_change)
			{
				if (irregularBase != null)
				{
					// Description is written only when the entry exists. Before an option is
					// chosen, the text stays in the editor and optionSelection_ValueChanged copies
					// it later.
					irregularBase.Description = NewCellValue.ToString();
				}
			}
			descOrigCellVal = null;
		}

		/// <summary>
		/// Copies the chosen date into the entry when it lies within the current project's start
		/// and stop dates, inclusive. Otherwise the entry gets the current date and time, while the
		/// editor keeps the out-of-range date, which okButton_Click then rejects.
		/// </summary>
		private void dateDetails_AfterCloseUp(object sender, System.EventArgs e)
		{
			if (irregularBase != null)
			{
				if ((BriveroState.Instance.CurrentProject.projectStart <= Convert.ToDateTime(dateDetails.Value)) && 
					(Convert.ToDateTime(dateDetails.Value) <= BriveroState.Instance.CurrentProject.projectStop))
				{
					irregularBase.PaymentDate = Convert.ToDateTime(dateDetails.Value);
				}
				else
				{
					irregularBase.PaymentDate = DateTime.Now;
				}
			}
		}

		private void dateDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			dateOrigCellVal = dateDetails.Value;
		}

		private void dateDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool value_change = false;
			object NewCellValue;
			// Get new cell value
			NewCellValue = dateDetails.Value;
			if ((NewCellValue != dateOrigCellVal) && (dateOrigCellVal != null))
			{
				if (NewCellValue != null)
				{
					if (!dateOrigCellVal.Equals(NewCellValue))
					{
						value_change = true;
					}
				}
			}
			if (value_change)
			{
				// A typed date change goes through the same range check as a date picked from the
				// dropdown.
				dateDetails_AfterCloseUp(sender, e);
			}
			dateOrigCellVal = null;
		}

		private void paymentDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The payment and take editors are cast to decimal here and on exit, so their values
			// must not be null when editing starts.
			paymentOrigCellVal = (decimal)paymentDetails.Value;		
		}

		private void paymentDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool value_change = false;
			object NewCellValue;
			// Get new cell value
			NewCellValue = (decimal)paymentDetails.Value;
			if ((NewCellValue != paymentOrigCellVal) && (paymentOrigCellVal != null))
			{
				if (NewCellValue != null)
				{
					if (!paymentOrigCellVal.Equals(NewCellValue))
					{
						value_change = true;
					}
				}
			}
			if (value_change)
			{
				if (irregularBase != null)
				{
					// The amount is stored only when the entry is a payment. No label shows it, so
					// no refresh follows.
					if (irregularBase is IrregularDollar)
					{
						((IrregularDollar)irregularBase).Amount = Convert.ToDecimal(NewCellValue);
					}
				}
			}
			paymentOrigCellVal = null;
		}

		private void takeDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			takeOrigCellVal = (decimal)takeDetails.Value;		
		}

		private void takeDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool value_change = false;
			object NewCellValue;
			// Get new cell value
			NewCellValue = (decimal)takeDetails.Value;
			if ((NewCellValue != takeOrigCellVal) && (takeOrigCellVal != null))
			{
				if (NewCellValue != null)
				{
					if (!takeOrigCellVal.Equals(NewCellValue))
					{
						value_change = true;
					}
				}
			}
			if (value_change)
			{
				if (irregularBase != null)
				{
					if (irregularBase is IrregularPercentage)
					{
						((IrregularPercentage)irregularBase).Percentage = Convert.ToDouble(NewCellValue) / 100;
						UpdateLabelDisplays();
					}
				}
			}
			takeOrigCellVal = null;

		}

		private void rateDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			rateOrigCellVal = rateDetails.Value;
		}

		private void rateDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			bool value_change = false;
			object NewCellValue;
			// Get new cell value
			NewCellValue = rateDetails.Value;
			if ((NewCellValue != rateOrigCellVal) && (rateOrigCellVal != null))
			{
				if (NewCellValue != null)
				{
					if (!rateOrigCellVal.Equals(NewCellValue))
					{
						value_change = true;
					}
				}
			}
			if (value_change)
			{
				if (irregularBase != null)
				{
					if (irregularBase is IrregularRate)
					{
						((IrregularRate)irregularBase).Rate = Convert.ToInt32(NewCellValue);
						UpdateLabelDisplays();
					}
				}
			}
			rateOrigCellVal = null;
		}


		/// <summary>
		/// Checks the input before the dialog closes; setting DialogResult to None keeps it open.
		/// The date must lie within the project's start and stop, and the selected option's value
		/// must be above zero. These checks read the editors rather than the entry.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (optionSelection.Value == null)
			{
				MessageBox.Show("Must select one options");
				this.DialogResult = DialogResult.None;
			}
			else if ((MireNix.Base.BriveroState.Instance.CurrentProject.projectStart <= Convert.ToDateTime(dateDetails.Value)) && 
				(Convert.ToDateTime(dateDetails.Value) <= MireNix.Base.BriveroState.Instance.CurrentProject.projectStop))
			{
				string optionSelected = optionSelection.Value.ToString();
				switch (optionSelected)
				{
					case "1":
						if (Convert.ToDouble(takeDetails.Value) <= 0)
						{
							MessageBox.Show("Take value must be greater than zero");
							this.DialogResult = DialogResult.None;
						}
						break;
					case "2":
						if (Convert.ToInt32(rateDetails.Value) <= 0)
						{
							MessageBox.Show("Rate value must be greater than zero");
							this.DialogResult = DialogResult.None;
						}
						break;
					case "3":
						if(Convert.ToDecimal(paymentDetails.Value) <= 0)
						{
							MessageBox.Show("Payment value must be greater than zero");
							this.DialogResult = DialogResult.None;
						}
						break;
					default:
						MessageBox.Show("Must select one options");
						this.DialogResult = DialogResult.None;
						break;
				}
				// A missing description defaults to "New Item" on close.
				if (descriptionDetails.Value == null)
					descriptionDetails.Value = "New Item";
			}
			else
			{
				BriveroState.MessageDisplay.ErrorMessage("The transaction date is outside the Project Start and Stop dates");
				this.DialogResult = DialogResult.None;
			}
		}
	}
}
