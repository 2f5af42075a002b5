namespace MireNix.Controls
{
	using System;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinEditors;
	using MireNix.Model;
	using MireNix.Base;
	using MireNix.Helper;

	/// <summary>
	/// Base class for recurrence panels
	/// </summary>
	public class ViewRecurrence : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Handle to recurrence item for this panel
		/// </summary>
		internal RecurrenceStyleBase recurrenceItem = null;
		/// <summary>
		/// Internal UltraOptionSet
		/// </summary>
		internal Infragistics.Win.UltraWinEditors.UltraOptionSet optionSelection;
		/// <summary>
		/// Required designer component
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Simple member to disable events (such as opening edit on cost escalation)
		/// Indicate whether we are loading this panel
		/// </summary>
		protected bool loading = false;
		/// <summary>
		/// We need access to the transaction for processing context sensitive recurrences
		/// </summary>
		internal Transaction transaction;
		/// <summary>
		/// Default constructor, initialises recurrence panel
		/// </summary>
		public ViewRecurrence()
		{
			InitaliseRecurrence();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Dropping the model references lets them be collected independently of the panel.
			if( disposing )
			{
				if (transaction != null)
					transaction.CalculateEvent -= new EventHandler(Transaction_CalculateEvent);
				recurrenceItem = null;
				transaction = null;
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Perform base initialisation
		/// </summary>
		protected void InitaliseRecurrence()
		{
			this.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		/// <summary>
		/// Register our events
		/// </summary>
		protected void RegisterEvents()
		{
			if(this.optionSelection!=null)
				this.optionSelection.ValueChanged += new EventHandler(this.optionSelection_ValueChanged);
		}

		/// <summary>
		/// Perform before setting recurrence item
		/// </summary>
		public virtual void BeforeRecurrenceItem()
		{
		}

		/// <summary>
		/// Perform after setting recurrence item
		/// </summary>
		public virtual void AfterRecurrenceItem()
		{
		}

		/// <summary>
		/// After being set the items displayed on the panel need updating
		/// </summary>
		public RecurrenceStyleBase RecurrenceItem
		{
			set
			{
				// BeforeRecurrenceItem sees the old item and AfterRecurrenceItem sees the new one.
				// Derived panels rely on this order to refresh their controls.
				BeforeRecurrenceItem();
				recurrenceItem = value;
				AfterRecurrenceItem();
			}
			get
			{
				return recurrenceItem;
			}
		}

		/// <summary>
		/// Handle the value changed event
		/// </summary>
		public virtual void OnValueChanged(object optionDataValue) 
		{
		}

		#region "Events"

		/// <summary>
		/// And finally an option item is changed, so changes the logic behaviour in the cost escalation panel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void optionSelection_ValueChanged(object sender, EventArgs e)
		{
			// The option set can report a change with no item checked, for example when its value
			// is cleared. There is nothing to store then.
			if(optionSelection.CheckedItem==null)
				return;
		
			// A value set by code during a load must not change the model or trigger a save.
			if(loading)
				return;

			OnValueChanged(optionSelection.CheckedItem.DataValue);
			// Every user choice is saved to the project immediately, so there is no separate apply
			// step.
			BriveroState.Instance.MasterProject.Save();
		}
		#endregion

		#region "Transaction Handling"

		/// <summary>
		/// Set the transaction item and add it to the box
		/// </summary>
		public Transaction TransactionItem
		{
			set
			{
				// The old transaction's handler is removed first, so the panel never reacts to
				// calculations from two transactions at once.
				if (transaction != null)
				{
					transaction.CalculateEvent -= new EventHandler(Transaction_CalculateEvent);
				}

				// A null value only unhooks the old handler. The field keeps its earlier
				// reference.
				if (value != null)
				{
					transaction = value;
					transaction.CalculateEvent += new EventHandler(Transaction_CalculateEvent);
					AfterTransaction();
				}
			}
		}

		/// <summary>
		/// Overridable to handle logic after transaction is set
		/// </summary>
		public virtual void AfterTransaction()
		{
		}

		/// <summary>
		/// Overridable to handle logic after a transaction is calculated
		/// </summary>
		public virtual void OnTransactionCalculateEvent()
		{
		}

		/// <summary>
		/// Handle a calculate in the linked to transaction
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Transaction_CalculateEvent(object sender, EventArgs e)
		{
			OnTransactionCalculateEvent();
		}

		#endregion
	}

	/// <summary>
	/// Panel to handle recurrence specific to escalation
	/// </summary>
	public class ViewCostEscalation : ViewRecurrence
	{
		internal Infragistics.Win.UltraWinEditors.UltraComboEditor escalationBasedOn;
		internal Infragistics.Win.UltraWinEditors.UltraCheckEditor growToStartDetails;
		internal Infragistics.Win.UltraWinEditors.UltraCheckEditor growThroughStartDetails;

		/// <summary>
		/// Default panel constructor
		/// </summary>
		public ViewCostEscalation() : base()
		{
			// The panel is hidden while its child controls are built and laid out, then shown
			// again.
			this.Visible = false;
			InitaliseCostEscalation();
			this.Visible = true;
		}

		#region "Component Designer generated code"

		/// <summary>
		/// Perform initialisation specific to the cost escalation
		/// </summary>
		private void InitaliseCostEscalation()
		{
			this.optionSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.escalationBasedOn = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.growToStartDetails = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.growThroughStartDetails = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			((System.ComponentModel.ISupportInitialize)(this.optionSelection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.escalationBasedOn)).BeginInit();
			this.SuspendLayout();
			// 
			// optionSelection
			// 
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			valueListItem1.DisplayText = "Not required";
			valueListItem1.DataValue = "1";
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			valueListItem2.DisplayText = "Use";
			valueListItem2.DataValue = "2";
			this.optionSelection.Items.Add(valueListItem1);
			this.optionSelection.Items.Add(valueListItem2);
			this.optionSelection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.optionSelection.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.optionSelection.ItemSpacingVertical = 5;
			this.optionSelection.ItemOrigin = new System.Drawing.Point(5, 0);
			this.optionSelection.TabIndex = 0;
			this.optionSelection.Controls.AddRange(new System.Windows.Forms.Control[]{escalationBasedOn,growToStartDetails,growThroughStartDetails});

			// 
			// escalationBasedOn
			// 
			this.escalationBasedOn.Location = new System.Drawing.Point(45, 18);
			// The combo keeps its own default height and only its width is fixed.
			this.escalationBasedOn.Size = new System.Drawing.Size(150, this.escalationBasedOn.Height);
			this.escalationBasedOn.TabIndex = 1;
			this.escalationBasedOn.SelectionChangeCommitted += new EventHandler(this.escalationBasedOn_SelectionChangeCommitted);
			//
			// growToStartDetails
			//
			this.growToStartDetails.Location = new System.Drawing.Point(5,this.escalationBasedOn.Height + this.escalationBasedOn.Top + 2);
			this.growToStartDetails.Size = new System.Drawing.Size(220, 15);
			this.growToStartDetails.Text = "Grow Initial amount up to start date?";
			this.growToStartDetails.CheckedChanged += new System.EventHandler(this.growToStartDetails_CheckedChanged);
			this.growToStartDetails.TabIndex = 2;
			//
			// growThroughStartDetails
			//
			this.growThroughStartDetails.Location = new System.Drawing.Point(5,this.growToStartDetails.Height + this.growToStartDetails.Top + 2);
			this.growThroughStartDetails.Size = new System.Drawing.Size(220, 15);
			this.growThroughStartDetails.Text = "Increase every recurrence";
			this.growThroughStartDetails.CheckedChanged += new System.EventHandler(this.growThroughStartDetails_CheckedChanged);
			this.growThroughStartDetails.TabIndex = 3;
			//
			// escalationPanel
			//
			this.Controls.Add(this.optionSelection);
			this.Name = "escalationPanel";
			this.Text = CommonSettings.strDOLLAR + " entry panel";
			((System.ComponentModel.ISupportInitialize)(this.optionSelection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.escalationBasedOn)).EndInit();
			this.ResumeLayout(false);
			this.RegisterEvents();
		}
		#endregion

		/// <summary>
		/// Hide or display some of the panel items
		/// </summary>
		/// <param name="display"></param>
		private void DisplayUseItems(bool display)
		{
			escalationBasedOn.Enabled = display;
			growToStartDetails.Enabled = display;
			growThroughStartDetails.Enabled = display;

			// Switching to "Not required" clears the inputs, so stale values are not shown while
			// disabled.
			if (display == false)
			{
				escalationBasedOn.Value = null;
				growToStartDetails.Checked  = false;
				growThroughStartDetails.Checked = false;
			}

			if(this.recurrenceItem.costEscalation is CostEscalationRate)
			{
				#region "Check Each recurrence bit - we must be able to check if we are on an irregular"
				CostEscalationRate cer = (CostEscalationRate)recurrenceItem.costEscalation;
				if (this.transaction != null)
				{
					// Irregular recurrences keep "grow to start" disabled, because that flag is
					// driven by "increase every recurrence" in
					// growThroughStartDetails_CheckedChanged.
					if (this.transaction.recurrenceStyle is RecurrenceStyleIrregular)
					{
						growThroughStartDetails.Enabled = true;
						growToStartDetails.Enabled = false;
					}
					else
					{
						growThroughStartDetails.Enabled = true;
						growToStartDetails.Enabled = true;
					}
				}
				#endregion

				// The non-null Tag makes both CheckedChanged handlers return at once, so loading
				// the stored flags into the boxes neither writes them back nor saves the project.
				// The Tag is cleared straight after, so later user clicks are handled again.
				growThroughStartDetails.Tag	= growToStartDetails.Tag = "SET_NOT_CHANGE";
				growThroughStartDetails.Checked	= cer.EscalateEveryRecurrence;
				growToStartDetails.Checked	= cer.EscalateUpToStart;
				growThroughStartDetails.Tag	= growToStartDetails.Tag = null;

				// The rate is shown only when "Use" is selected. When the option is "Not
				// required", the combo was already cleared above.
				if(this.optionSelection.Value.ToString()=="2")
				{
					this.escalationBasedOn.Value = cer.RateParameter;
				}
			}
		}

		/// <summary>
		/// Load the combo with the project levels
		/// </summary>
		private void LoadItems()
		{
			// Filling the combo may raise change events, and loading stops them from being treated
			// as user edits.
			this.loading = true;
			if(this.transaction!=null)
			{
				if(this.transaction.parent!=null)
				{
					this.escalationBasedOn.Items.Clear();
					if(this.transaction.parent is Project)
					{
						((Project)this.transaction.parent).LoadCollectionDetails(new Rate(), this.escalationBasedOn);
					}
				}
				else
				{
					Console.WriteLine("Error - Missing project in ViewRecurrence, line 238");
				}
			}
			this.loading = false;
		}

		/// <summary>
		/// After setting the transaction, we need to load items into the combobox
		/// </summary>
		public override void AfterTransaction()
		{
			base.AfterTransaction ();
			LoadItems();
		}

		/// <summary>
		/// Handle the data value changed
		/// </summary>
		/// <param name="optionDataValue"></param>
		public override void OnValueChanged(object optionDataValue)
		{
			if(this.loading)
				return;

			// "1" is "Not required". Any other value is treated as "Use".
			if(optionDataValue.ToString()=="1")
			{
				this.recurrenceItem.CostEscalation = new CostEscalationNotRequired();
				DisplayUseItems(false); // Not required
			}
			else
			{
				DisplayUseItems(true); // Use
				// Choosing "Use" always replaces the escalation with a new rate object, so any
				// earlier rate settings are dropped.
				this.recurrenceItem.CostEscalation =  new CostEscalationRate();
			
				if (this.transaction != null)
				{
					// When new, default growToStart on
					if(!(this.transaction.Recurrence is RecurrenceStyleIrregular))
					{
						// A new rate escalation defaults to growing up to the start date, except
						// for irregular recurrences.
						growToStartDetails.Checked = true;
						if(this.recurrenceItem.costEscalation is CostEscalationRate)
						{
							((CostEscalationRate)this.recurrenceItem.costEscalation).EscalateUpToStart = growToStartDetails.Checked;
						}
					}
					else
						growToStartDetails.Enabled = false;
				}
			}
			base.OnValueChanged(optionDataValue);
		}

		/// <summary>
		/// Update the cost escalation panel form the recurrence item
		/// </summary>
		public override void AfterRecurrenceItem()
		{
			// With loading set, assigning optionSelection.Value raises ValueChanged without
			// replacing the escalation object or saving the project. It is cleared only at the
			// end, after the controls reflect the model.
			this.loading = true;

			if(this.recurrenceItem.costEscalation is CostEscalationNotRequired)
			{
				this.optionSelection.Value = "1";
				DisplayUseItems(false);
			}
			else
			{
				this.optionSelection.Value = "2";
				DisplayUseItems(true);
			}
			base.AfterRecurrenceItem ();
			this.loading = false;
		}

		#region "Events"
		/// <summary>
		/// growToStart changed values
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void growToStartDetails_CheckedChanged(object sender, EventArgs e)
		{
			try 
			{
				if(this.recurrenceItem==null)
					return;

				if(this.growToStartDetails.Tag!=null)
					return;
		
				if(this.recurrenceItem.costEscalation is CostEscalationRate)
				{
					((CostEscalationRate)this.recurrenceItem.costEscalation).EscalateUpToStart = this.growToStartDetails.Checked;
				}
				BriveroState.Instance.MasterProject.Save();
			}
			catch (Exception exp)
			{
				MireNix.Helper.Logger.Error("ViewCostEscalation", exp);
				BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
			}
		}

		/// <summary>
		/// Handle the growThroughStartDetails
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void growThroughStartDetails_CheckedChanged(object sender, EventArgs e)
		{
			try 
			{
				if(recurrenceItem==null)
					return;

				if(growThroughStartDetails.Tag!=null)
					return;
			
				if(recurrenceItem.costEscalation is CostEscalationRate)
				{
					CostEscalationRate cer = (CostEscalationRate)recurrenceItem.costEscalation;
					cer.EscalateEveryRecurrence = this.growThroughStartDetails.Checked;

					// For irregular recurrences, "up to start" follows "every recurrence". Setting
					// growToStartDetails.Checked raises its CheckedChanged handler, which stores
					// the same flag again and saves a second time.
					if(this.transaction.recurrenceStyle is RecurrenceStyleIrregular)
					{
						cer.escalateUpToStart = this.growThroughStartDetails.Checked;
						this.growToStartDetails.Checked = this.growThroughStartDetails.Checked;
					}
				}
				BriveroState.Instance.MasterProject.Save();
			}
			catch (Exception exp)
			{
				MireNix.Helper.Logger.Error("ViewCostEscalation", exp);
				BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
			}
		}

		/// <summary>
		/// Handle a change to the EscalationRateQuantity drop down
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void escalationBasedOn_SelectionChangeCommitted(object sender, EventArgs e)
		{
			try 
			{
				if(recurrenceItem==null)
					return;
			
				if(recurrenceItem.costEscalation is CostEscalationRate)
				{
					// Only a Rate data value is stored. Other items leave the current rate
					// unchanged, but the project is still saved.
					object valueObj = this.escalationBasedOn.SelectedItem.DataValue;
					if(valueObj is Rate)
					{
						((CostEscalationRate)recurrenceItem.costEscalation).RateParameter = (Rate)valueObj;
					}
				}
				BriveroState.Instance.MasterProject.Save();			
			}
			catch (Exception exp)
			{
				MireNix.Helper.Logger.Error("ViewCostEscalation", exp);
				BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
			}
		}
		#endregion

		/// <summary>
		/// Return a string, useful for debugging lists, will display escalation details
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// This throws if no recurrence item has been set.
			return this.recurrenceItem.costEscalation.ToString();
		}
	}

	/// <summary>
	/// Panel to handle recurrence range specific items
	/// </summary>
	public class ViewRangeRecurrence : ViewRecurrence
	{
		internal Infragistics.Win.UltraWinEditors.UltraNumericEditor occurenceDetails;
		private object occurenceOrigCellVal = null;
		
		/// <summary>
		/// Panel that can display the recurrence range
		/// </summary>
		public ViewRangeRecurrence() : base()
		{
			InitaliseRangeRecurrence();
		}

		/// <summary>
		/// Perform initialisation specific to the range recurrence
		/// </summary>
		private void InitaliseRangeRecurrence()
		{
			//
			// optionSelection
			//
			this.optionSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.occurenceDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			((System.ComponentModel.ISupportInitialize)(this.optionSelection)).BeginInit();
			this.optionSelection.SuspendLayout();

			// 
			// optionSelection
			// 
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			valueListItem1.DisplayText = "End at transaction stop";
			valueListItem1.DataValue = "1";
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			valueListItem2.DisplayText = "End at project stop";
			valueListItem2.DataValue = "2";
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			// The spaces leave room for the occurrence box, which sits inside the option set at x
			// = 68 on the third row.
			valueListItem3.DisplayText = "End after                 occurences"; // extra spaces
			valueListItem3.DataValue = "3";
			this.optionSelection.Items.Add(valueListItem1);
			this.optionSelection.Items.Add(valueListItem2);
			this.optionSelection.Items.Add(valueListItem3);
			this.optionSelection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.optionSelection.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.optionSelection.ItemSpacingVertical = 5;
			this.optionSelection.ItemOrigin = new System.Drawing.Point(5, 0);
			this.optionSelection.Controls.Add(this.occurenceDetails);

			this.occurenceDetails.Location = new System.Drawing.Point(68, 38);
			this.occurenceDetails.Size = new System.Drawing.Size(40, this.occurenceDetails.Height);
			// The mask allows at most three digits, so counts run from 0 to 999.
			this.occurenceDetails.MaskInput = "nnn";
			this.occurenceDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.occurenceDetails_BeforeEnterEditMode);
			this.occurenceDetails.AfterExitEditMode += new System.EventHandler(this.occurenceDetails_AfterExitEditMode);
			this.occurenceDetails.Click += new System.EventHandler(this.occurenceDetails_Click);
			this.optionSelection.Controls.Add(this.occurenceDetails);

			// 
			// rangeRecurrencePanel
			// 
			this.Controls.Add(this.optionSelection);
			this.Name = "rangeRecurrencePanel";
			this.Text = "Range Recurrence Panel";
			((System.ComponentModel.ISupportInitialize)(this.optionSelection)).EndInit();
			this.optionSelection.ResumeLayout(false);
			this.RegisterEvents();
		}

		/// <summary>
		/// Selecting the text on click lets a typed number replace the shown value instead of being
		/// appended to it.
		/// </summary>
		private void occurenceDetails_Click(object sender, System.EventArgs e)
		{
			this.occurenceDetails.SelectAll();
		}

		/// <summary>
		/// Do any panel initialisation or cleanup after recurrence item has been set
		/// </summary>
		public override void AfterRecurrenceItem()
		{
			try
			{
				if (this.recurrenceItem == null)
					return;

				this.loading = true;
				CostRecurrenceBase crb = null;

				// Fixed and S-curve styles hold their range on costRecurrence, while leases hold
				// it on leaseBase. Only one of these branches applies to a given item.
				if(this.recurrenceItem is RecurrenceStyleFixed)
					crb = ((RecurrenceStyleFixed)this.recurrenceItem).costRecurrence;

				if(this.recurrenceItem is RecurrenceStyleSCurve)
					crb = ((RecurrenceStyleSCurve)this.recurrenceItem).costRecurrence;

				if(this.recurrenceItem is RecurrenceStyleLease)
				{
					LeaseBase lb = ((RecurrenceStyleLease)this.recurrenceItem).leaseBase;
					DisplayInitalRecurrenceRange(lb);
				}

				// Rate per unit is handled by controller
				if(!(crb is CostRecurrenceRatePerUnit) && crb is CostRecurrenceRange)
					DisplayInitalRecurrenceRange((CostRecurrenceRange)crb);

				base.AfterRecurrenceItem();
				this.loading = false;
			}
			catch (Exception exp)
			{
				MireNix.Helper.Logger.Error("ViewRangeRecurrence", exp);
				BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
			}
		}

		/// <summary>
		/// Handle the on value changed events
		/// </summary>
		/// <param name="optionDataValue"></param>
		public override void OnValueChanged(object optionDataValue)
		{
			// The option data values are the strings "1" to "3". Only "3" ("end after") enables
			// the occurrence box.
			if(optionDataValue != null && int.Parse(optionDataValue.ToString())==3)
				// Display the occurence box for end after
				DisplayOccurenceInput(true);
			else
				DisplayOccurenceInput(false);
			
			if(this.recurrenceItem == null)
				return;

			CostRecurrenceBase crb = null;

			if(this.recurrenceItem is RecurrenceStyleFixed)
				crb = ((RecurrenceStyleFixed)this.recurrenceItem).costRecurrence;
	
			if(this.recurrenceItem is RecurrenceStyleSCurve)
				crb = ((RecurrenceStyleSCurve)this.recurrenceItem).costRecurrence;
			
			if(this.recurrenceItem is RecurrenceStyleLease)
			{
				LeaseBase lb = ((RecurrenceStyleLease)this.recurrenceItem).leaseBase;
				this.UpdateRecurrenceRangeSelection(optionDataValue, lb);
			}

			// Rate per unit is handled by controller
			if(!(crb is CostRecurrenceRatePerUnit) && crb is CostRecurrenceRange)
				this.UpdateRecurrenceRangeSelection(optionDataValue, ((CostRecurrenceRange)crb));

			base.OnValueChanged (optionDataValue);
		}

		/// <summary>
		/// Display the  occurence box, with appropriate enabled
		/// </summary>
		/// <param name="display"></param>
		public void DisplayOccurenceInput(bool display)
		{
			this.occurenceDetails.Enabled = display;
			// Every call resets the box to 0, whatever was there. A stored occurrence count must
			// therefore be written after this call, as DisplayInitalRecurrenceRange does.
			this.occurenceDetails.Value = 0; // Show a 0 in the edit to indicate a possible value
		}

		/// <summary>
		/// When the user opens the edit, save the original value
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void occurenceDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The value is remembered here so AfterExitEditMode can tell whether the user actually
			// changed it.
			this.occurenceOrigCellVal = this.occurenceDetails.Value;
			this.occurenceDetails.SelectAll();
		}

		/// <summary>
		/// Handle exit from occurence details edit box
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void occurenceDetails_AfterExitEditMode(object sender, System.EventArgs e)
		{
			try
			{
				bool isChanged = false;

				object newCellVal = this.occurenceDetails.Value;

				// Value is boxed, so the reference test alone would treat two equal numbers as
				// different. For example, 5 before and 5 after are separate objects, but Equals
				// returns true, so nothing is written. A null original means edit mode was never
				// entered, and then nothing counts as changed.
				if (newCellVal != this.occurenceOrigCellVal &&
					newCellVal != null &&
					occurenceOrigCellVal != null)
				{
					if (!occurenceOrigCellVal.Equals(newCellVal))
					{
						isChanged = true;
					}
				}

				// Data has been modified
				if (isChanged && this.recurrenceItem != null)
				{
					CostRecurrenceBase crb = null;
					if(this.recurrenceItem is RecurrenceStyleFixed)
						crb = ((RecurrenceStyleFixed)this.recurrenceItem).costRecurrence;

					if(this.recurrenceItem is RecurrenceStyleSCurve)
						crb = ((RecurrenceStyleSCurve)this.recurrenceItem).costRecurrence;
			
					// The cast assumes the range is already an end-after range. That holds after
					// option "3" has been chosen through UpdateRecurrenceRangeSelection.
					if(this.recurrenceItem is RecurrenceStyleLease)
						((RecurrenceRangeEndAfter)((RecurrenceStyleLease)this.recurrenceItem).leaseBase.recurrenceRange).Occurences = Convert.ToInt32(this.occurenceDetails.Value);

					// Rate per unit is handled by controller
					if(!(crb is CostRecurrenceRatePerUnit) && crb is CostRecurrenceRange)
						((RecurrenceRangeEndAfter)((CostRecurrenceRange)crb).recurrenceRange).Occurences = Convert.ToInt32(this.occurenceDetails.Value);

				}
				// Always reset
				this.occurenceOrigCellVal = null;
				// The project is saved even when nothing changed.
				BriveroState.Instance.MasterProject.Save();
			}
			catch (Exception exp)
			{
				MireNix.Helper.Logger.Error("ViewRangeRecurrence", exp);
				BriveroState.MessageDisplay.ErrorMessageGeneral(exp);
			}
		}

		/// <summary>
		/// String representation of recurrence range - based on recurrenceItem
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			CostRecurrenceBase crb = null;
			// This text is returned when the item is neither a known style nor a range recurrence.
			string ret = "Error finding recurrence item...";

			if(this.recurrenceItem is RecurrenceStyleFixed)
				crb = ((RecurrenceStyleFixed)this.recurrenceItem).costRecurrence;
	
			if(this.recurrenceItem is RecurrenceStyleSCurve)
				crb = ((RecurrenceStyleSCurve)this.recurrenceItem).costRecurrence;
			
			if(this.recurrenceItem is RecurrenceStyleLease)
				ret = ((RecurrenceStyleLease)this.recurrenceItem).leaseBase.recurrenceRange.ToString();

			if(crb is CostRecurrenceRange)
				ret = ((CostRecurrenceRange)crb).recurrenceRange.ToString();

			return ret;
		}

		/// <summary>
		/// Set the option and occurenceDetails from a costRecurrenceRange
		/// </summary>
		/// <param name="crr"></param>
		private void DisplayInitalRecurrenceRange(CostRecurrenceRange crr)
		{
			if (crr == null)
				return;

			if(crr.recurrenceRange is RecurrenceRangeEndDateAtProjectStop)
			{
				DisplayOccurenceInput(false);
				this.optionSelection.Value = "2";
			}
			else if(crr.recurrenceRange is RecurrenceRangeEndAfter)
			{
				// The order matters here: DisplayOccurenceInput zeroes the box, so the stored
				// count is set only after it. Swapping the two lines would always show 0.
				DisplayOccurenceInput(true);
				RecurrenceRangeEndAfter rre = (RecurrenceRangeEndAfter)crr.recurrenceRange;
				this.occurenceDetails.Value = rre.occurences;
				this.optionSelection.Value = "3";
			}
			else // default to transactionStop
			{
				DisplayOccurenceInput(false);
				this.optionSelection.Value = "1";
			}
		}

		/// <summary>
		/// Set the option and occurenceDetails from a LeaseBase
		/// </summary>
		/// <param name="lb"></param>
		private void DisplayInitalRecurrenceRange(LeaseBase lb)
		{
			if (lb == null)
				return;

			if (lb.recurrenceRange is RecurrenceRangeEndDateAtProjectStop)
			{
				DisplayOccurenceInput(false);
				this.optionSelection.Value = "2";
			}
			else if (lb.recurrenceRange is RecurrenceRangeEndAfter)
			{
				DisplayOccurenceInput(true);
				RecurrenceRangeEndAfter rre = (RecurrenceRangeEndAfter)lb.recurrenceRange;
				this.occurenceDetails.Value = rre.occurences;
				this.optionSelection.Value = "3";
			}
			else // default to transactionStop
			{
				DisplayOccurenceInput(false);
				this.optionSelection.Value = "1";
			}
		}

		/// <summary>
		/// Given the changed range details we need to update the transactions recurrences
		/// </summary>
		/// <param name="optionDataValue"></param>
		/// <param name="crr"></param>
		private void UpdateRecurrenceRangeSelection(object optionDataValue, CostRecurrenceRange crr)
		{
			if (crr == null)
				return;
			
			if (optionDataValue.ToString() == "2")
			{
				this.DisplayOccurenceInput(false);
				crr.Range = new RecurrenceRangeEndDateAtProjectStop();
			}
			else if (optionDataValue.ToString()=="3")
			{
				// DisplayOccurenceInput has just set the box to 0, so a newly chosen "end after"
				// range always starts with 0 occurrences until the user edits the box.
				this.DisplayOccurenceInput(true);
				RecurrenceRangeEndAfter rre = new RecurrenceRangeEndAfter();
				rre.Occurences = Convert.ToInt32(this.occurenceDetails.Value);
				crr.Range = rre;
			}
			else
			{
				this.DisplayOccurenceInput(false);
				crr.Range = new RecurrenceRangeEndDateAtTransactionStop();
			}
		}
		
		/// <summary>
		/// Given the changed range details we need to update the transactions recurrences
		/// </summary>
		/// <param name="optionDataValue"></param>
		/// <param name="lb"></param>
		private void UpdateRecurrenceRangeSelection(object optionDataValue, LeaseBase lb)
		{
			if (lb == null)
				return;
			
			if (optionDataValue.ToString() == "2")
			{
				this.DisplayOccurenceInput(false);
				lb.Range = new RecurrenceRangeEndDateAtProjectStop();
			}
			else if (optionDataValue.ToString()=="3")
			{
				// As with the cost range, the new lease range reads the 0 that
				// DisplayOccurenceInput has just written.
				this.DisplayOccurenceInput(true);
				RecurrenceRangeEndAfter rre = new RecurrenceRangeEndAfter();
				rre.Occurences = Convert.ToInt32(this.occurenceDetails.Value);
				lb.Range = rre;
			}
			else
			{
				this.DisplayOccurenceInput(false);
				lb.Range = new RecurrenceRangeEndDateAtTransactionStop();
			}
		}
	}
}
