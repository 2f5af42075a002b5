/*
 * Shows and edits a lease recurrence item's details in five label-and-editor rows: how cost is
 * entered, a space number, whether to sell, a sale date and a capitalisation rate. When a
 * recurrence item is attached, AfterRecurrenceItem builds the controls. SetDefaults then fills the
 * choice lists and copies values from the item's LeaseBase into the editors. Each editor's event
 * handlers write user changes back to that same LeaseBase through its properties. The text,
 * numeric and date editors record their value when editing starts and compare it on exit, so only
 * changed values are written.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System;
using System.Windows.Forms;
using MireNix.Model;

namespace MireNix.Controls
{
    public class ViewLeaseSimple : ViewRecurrence
    {
	internal System.Windows.Forms.Label costInputLabel;
	internal System.Windows.Forms.Label spaceNumberLabel;
	internal System.Windows.Forms.Label saleOptionLabel;
	internal System.Windows.Forms.Label saleDateLabel;
	internal System.Windows.Forms.Label capitalisationRateLabel;
	internal Infragistics.Win.UltraWinEditors.UltraComboEditor costInputEntry;
	internal Infragistics.Win.UltraWinEditors.UltraTextEditor spaceNumberDetails;
	internal Infragistics.Win.UltraWinEditors.UltraComboEditor saleOptionEntry;
	internal Infragistics.Win.UltraWinEditors.UltraDateTimeEditor saleDateDetails;
	internal Infragistics.Win.UltraWinEditors.UltraNumericEditor capitalisationDetails;

	/// <summary>
	/// Creates the ten controls and lays them out in rows 26 pixels apart, with labels at x 10 and
	/// editors at x 150, tab order 0 to 4. It also wires their events and adds them to this
	/// control. It must run before SetDefaults, which fills the editors created here.
	/// </summary>
	public void InitaliseViewLeaseSimple()
        {

            this.costInputLabel = new System.Windows.Forms.Label();
            this.spaceNumberLabel = new System.Windows.Forms.Label();
            this.saleOptionLabel = new System.Windows.Forms.Label();
            this.saleDateLabel = new System.Windows.Forms.Label();
            this.capitalisationRateLabel = new System.Windows.Forms.Label();

            this.costInputEntry = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.spaceNumberDetails = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.saleOptionEntry = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.saleDateDetails = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.capitalisationDetails = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();

            // Layout is suspended while positions and sizes are set, and ResumeLayout(false) later
            // resumes without forcing an immediate layout pass.
            this.SuspendLayout();

            costInputLabel.Location = new System.Drawing.Point(10, 2);
            costInputLabel.Size = new System.Drawing.Size(140, 24);
            costInputLabel.Text = "Cost Input";
            costInputLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            costInputEntry.Location = new System.Drawing.Point(150, 2);
            costInputEntry.Size = new System.Drawing.Size(250, 24);
            costInputEntry.SelectionChangeCommitted += new System.EventHandler(this.costInputEntry_SelectionChangeCommitted);
            costInputEntry.TabIndex = 0;

            spaceNumberLabel.Location = new System.Drawing.Point(10, 28);
            spaceNumberLabel.Size = new System.Drawing.Size(140, 24);
            spaceNumberLabel.Text = "Space Number";
            spaceNumberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            spaceNumberDetails.Location = new System.Drawing.Point(150, 28);
            spaceNumberDetails.Size = new System.Drawing.Size(250, 24);
            spaceNumberDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.spaceNumberDetails_BeforeEnterEditMode);
            spaceNumberDetails.AfterExitEditMode += new System.EventHandler(this.spaceNumberDetails_AfterExitEditMode);
            spaceNumberDetails.TabIndex = 1;

            saleOptionLabel.Location = new System.Drawing.Point(10, 54);
            saleOptionLabel.Size = new System.Drawing.Size(140, 24);
            saleOptionLabel.Text = "Sale Option?";
            saleOptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            saleOptionEntry.Location = new System.Drawing.Point(150, 54);
            saleOptionEntry.Size = new System.Drawing.Size(250, 24);
            saleOptionEntry.SelectionChangeCommitted += new System.EventHandler(this.saleOptionEntry_SelectionChangeCommitted);
            saleOptionEntry.TabIndex = 2;

            saleDateLabel.Location = new System.Drawing.Point(10, 80);
            saleDateLabel.Size = new System.Drawing.Size(140, 24);
            saleDateLabel.Text = "Sale Date";
            saleDateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            saleDateDetails.Location = new System.Drawing.Point(150, 80);
            saleDateDetails.Size = new System.Drawing.Size(100, 24);
	    saleDateDetails.DateTime = new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
	    // The later assignments of Today replace the earlier fixed date, so the editor starts on
	    // the current day until SetDefaults loads the lease's sale date.
	    saleDateDetails.DateTime = System.DateTime.Today;
	    saleDateDetails.TabIndex = 3;
	    saleDateDetails.Value = new System.DateTime(2005, 8, 5, 0, 0, 0, 0);
	    saleDateDetails.Value = System.DateTime.Today;
	    saleDateDetails.AfterExitEditMode += new System.EventHandler(this.saleDateDetails_AfterExitEditMode);
	    saleDateDetails.AfterCloseUp += new System.EventHandler(this.saleDateDetails_AfterCloseUp);
	    saleDateDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.saleDateDetails_BeforeEnterEditMode);

	    capitalisationRateLabel.Location = new System.Drawing.Point(10, 106);
            capitalisationRateLabel.Size = new System.Drawing.Size(140, 24);
            capitalisationRateLabel.Text = "Capitalisation Rate";
            capitalisationRateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            capitalisationDetails.Location = new System.Drawing.Point(150, 106);
            capitalisationDetails.Size = new System.Drawing.Size(100, 24);
            capitalisationDetails.TabIndex = 4;
            capitalisationDetails.Name = "capitalisationRateDetails";
            // These limits are in percent, matching the "nnn.nn%" mask, so the stored fraction stays
            // between 0 and 1.
            capitalisationDetails.MaxValue = 100d;
            capitalisationDetails.MinValue = 0d;
            capitalisationDetails.MaskInput = "nnn.nn%";
            capitalisationDetails.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            capitalisationDetails.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            capitalisationDetails.AfterExitEditMode += new System.EventHandler(this.capitalisationDetails_AfterExitEditMode);
	    capitalisationDetails.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.capitalisationDetails_BeforeEnterEditMode);

	    this.Controls.Add(costInputLabel);
	    this.Controls.Add(costInputEntry);
	    this.Controls.Add(spaceNumberLabel);
	    this.Controls.Add(spaceNumberDetails);
	    this.Controls.Add(saleOptionLabel);
	    this.Controls.Add(saleOptionEntry);
	    this.Controls.Add(saleDateLabel);
	    this.Controls.Add(saleDateDetails);
	    this.Controls.Add(capitalisationRateLabel);
	    this.Controls.Add(capitalisationDetails);

	    this.ResumeLayout(false);
	}
	/// <summary>
	/// The data values 0 and 1 given to the combo items are what the selection handlers read back
	/// with Convert.ToInt32. The loading flag is raised only while values are being filled in. If
	/// no lease item is attached, the lists are still filled, but no combo selection is made and
	/// the editors keep their constructed values.
	/// </summary>
	void SetDefaults()
	{
	    loading = true;
	    costInputEntry.Items.Add(0, "Annual figure entered.");
	    costInputEntry.Items.Add(1, "Monthly figure entered.");

	    saleOptionEntry.Items.Add(0, "Sell on specified date.");
	    saleOptionEntry.Items.Add(1, "Not required.");

	    if (LeaseStyle != null)
	    {
		LeaseBase lb = LeaseStyle.leaseBase;

		// The model holds the rate as a fraction and the editor shows percent, so 0.075 is
		// displayed as 7.5; capitalisationDetails_AfterExitEditMode divides by 100 on the way
		// back.
		capitalisationDetails.Value = lb.capitalisationRate * 100;
		spaceNumberDetails.Value = lb.spaceNumber;
		saleDateDetails.Value = lb.saleDate;
		if (lb.sell) saleOptionEntry.SelectedIndex=0;
		else saleOptionEntry.SelectedIndex = 1;
		if (lb.costStyle is CostInputAnnually) costInputEntry.SelectedIndex = 0;
		else costInputEntry.SelectedIndex = 1;
	    }
	    loading = false;
	}

	/// <summary>
	/// The control is hidden while its editors are built and filled, and shown again only after
	/// SetDefaults has loaded the values; base.AfterRecurrenceItem runs before either step.
	/// </summary>
	public override void AfterRecurrenceItem()
	{
	    this.Visible = false;
	    base.AfterRecurrenceItem();
	    this.InitaliseViewLeaseSimple();
	    this.SetDefaults();
	    this.Visible = true;
	}

	/// <summary>
	/// Returns the current recurrence item when it is a RecurrenceStyleLease, otherwise null, so a
	/// non-lease item makes every handler skip its write.
	/// </summary>
	RecurrenceStyleLease LeaseStyle
	{
	    get
	    {
		if (recurrenceItem is RecurrenceStyleLease)
		    return recurrenceItem as RecurrenceStyleLease;
		else
		    return null;
	    }
	}

	/// <summary>
	/// Null when there is no lease item; each handler checks this before writing.
	/// </summary>
	LeaseBase LeaseDetails
	{
	    get
	    {
		RecurrenceStyleLease r = LeaseStyle;
		if (r != null)
		    return r.leaseBase;
		else
		    return null;
	    }
	}

	/// <summary>
	/// Values captured in each editor's BeforeEnterEditMode and compared in its AfterExitEditMode;
	/// each is reset to null after the comparison.
	/// </summary>
	object spaceNumberOrigCellVal;
	object capRateOrigCellVal;
	object saleOrigCellVal;

	void costInputEntry_SelectionChangeCommitted(object sender, System.EventArgs e)
	{
	    // Data value 0 is the annual option and 1 the monthly one, as added in SetDefaults; any
	    // value other than 0 selects monthly.
	    int val = Convert.ToInt32(costInputEntry.SelectedItem.DataValue);

	    LeaseBase ld = LeaseDetails;
	    if (ld != null)
	    {
		// A new cost style object is assigned on every committed selection, even when the same
		// option is chosen again.
		if (val == 0)
		    ld.CostStyle = new CostInputAnnually();
		else
		    ld.CostStyle = new CostInputMonthly();
	    }
	}
	void spaceNumberDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
	{
	    spaceNumberOrigCellVal = spaceNumberDetails.Value;
	}
	void spaceNumberDetails_AfterExitEditMode(object sender, System.EventArgs e)
	{
	    bool bDataChanged = false;

	    object newCellVal = spaceNumberDetails.Value;

	    // Counts as changed only when both values are non-null and not Equals; two boxed values of
	    // the same content are different references, so the reference test alone would not be
	    // enough. Clearing the field, or filling one that was null when editing began, writes
	    // nothing.
	    if ((newCellVal != spaceNumberOrigCellVal) && (spaceNumberOrigCellVal != null) && (newCellVal != null) && (!spaceNumberOrigCellVal.Equals(newCellVal)))
		bDataChanged = true;

	    LeaseBase ld = LeaseDetails;
	    if (bDataChanged && ld != null)
	    {
		// The editor value is stored as its string form.
		ld.SpaceNumber = newCellVal.ToString();
	    }
	    // After the reset, an exit with no matching enter compares against null and writes
	    // nothing.
	    spaceNumberOrigCellVal = null;
	}
	void saleOptionEntry_SelectionChangeCommitted(object sender, System.EventArgs e)
	{
	    int val = Convert.ToInt32(saleOptionEntry.SelectedItem.DataValue);

	    LeaseBase ld = LeaseDetails;
	    if (ld != null)
	    {
		// Option 0, selling on the specified date, sets Sell; any other value clears it.
		if (val == 0)
		    ld.Sell = true;
		else
		    ld.Sell = false;
	    }
	}
	void capitalisationDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
	{
	    capRateOrigCellVal = capitalisationDetails.Value;
	}
	void capitalisationDetails_AfterExitEditMode(object sender, System.EventArgs e)
	{
	    bool bDataChanged = false;

	    object newCellVal = capitalisationDetails.Value;

	    if ((newCellVal != capRateOrigCellVal) && (capRateOrigCellVal != null) && (newCellVal != null) && (!capRateOrigCellVal.Equals(newCellVal)))
		bDataChanged = true;

	    LeaseBase ld = LeaseDetails;
	    if (bDataChanged && ld != null)
	    {
		// For example, entering 12.5 in the editor stores 0.125 in the model.
		double val = Convert.ToDouble(newCellVal)/100;
		ld.CapitalisationRate = val;
	    }
	    capRateOrigCellVal = null;
	}
	/// <summary>
	/// Writes the chosen date as soon as the dropdown calendar closes, with no comparison against
	/// the earlier value; typed edits go through saleDateDetails_AfterExitEditMode instead.
	/// </summary>
	void saleDateDetails_AfterCloseUp(object sender, System.EventArgs e)
	{
	    LeaseBase ld = LeaseDetails;
	    if (ld != null)
	    {
		ld.SaleDate = Convert.ToDateTime(saleDateDetails.Value);
	    }
	}
	void saleDateDetails_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
	{
	    saleOrigCellVal = saleDateDetails.Value;
	}
	void saleDateDetails_AfterExitEditMode(object sender, System.EventArgs e)
	{
	    bool bDataChanged = false;

	    object newCellVal = saleDateDetails.Value;

	    // Uses the same change test as the space number: both values must be non-null and not
	    // Equals.
	    if ((newCellVal != saleOrigCellVal) && (saleOrigCellVal != null) && (newCellVal != null) && (!saleOrigCellVal.Equals(newCellVal)))
		bDataChanged = true;

	    LeaseBase ld = LeaseDetails;
	    if (bDataChanged && ld != null)
	    {
		// Reads the editor again rather than newCellVal; both hold the same value at this point.
		ld.SaleDate = Convert.ToDateTime(saleDateDetails.Value);
	    }
	    saleOrigCellVal = null;
	}
    }
}
