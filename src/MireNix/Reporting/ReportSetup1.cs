/*
 * Lets the user sort revenue and cost type names, read from the shared cost-centre table, into
 * report categories, then turns the result into a setup string and a name-to-flag map. On load,
 * two pool lists are filled and every pooled name is recorded as available in a cache. Each arrow
 * button moves the selected names between a pool and one category list. It then rebuilds the cache
 * from what all category lists now hold, rebinds the pool from the cache, and refreshes which
 * arrows are enabled. OK requires at least one cost to have left the pool. It then fills
 * accountOrderCollection and joins the ten category lists into strRepSetup before closing with
 * DialogResult.OK.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Views;

#endregion

namespace MireNix.Reporting
{
    public class ReportSetup1 : Form
    {
        /// <summary>
        /// Result text built by BtnOK_Click, one "Label:list~" section per category; it is reset to
        /// empty whenever a section's list comes back as the string "null".
        /// </summary>
        public string strRepSetup;
        /// <summary>
        /// Revenue names from the pool at load time, each valued "A" while it is in the pool and
        /// "NA" while it sits in a revenue category; the key set is fixed after load and only
        /// values change.
        /// </summary>
        private readonly NameValueCollection availableRevenues = new NameValueCollection();
        /// <summary>
        /// Same availability cache as availableRevenues, but for cost names and the seven cost
        /// categories.
        /// </summary>
        private readonly NameValueCollection availableTrades = new NameValueCollection();
        /// <summary>
        /// Filled by AddAccountOrder on OK: each categorised name maps to "0" if it came from a
        /// cost list or "1" if it came from a revenue list.
        /// </summary>
        public Dictionary<string, string> accountOrderCollection = new Dictionary<string, string>();
        /// <summary>
        /// Number of cost names in the pool right after loading, used by BtnOK_Click to tell
        /// whether any cost has been assigned.
        /// </summary>
        private int tradeLength;

        public ReportSetup1()
        {
            InitializeComponent();
            // Fits the height to the screen under the mouse minus 50 pixels, so a 900-pixel-high
            // screen gives an 850-pixel form. AutoScroll lets the 993-pixel designer client area
            // scroll when the screen is shorter.
            Screen screen = Screen.FromPoint(Cursor.Position);
            AutoScroll = true;
            Height = screen.Bounds.Height - 50;
            // Starts empty because BtnOK_Click appends to it with +=.
            strRepSetup = "";
        }

        /// <summary>
        /// The order matters: both pools are filled first, tradeLength is captured before any move
        /// can shrink the cost pool, button states are set from the fresh counts, and the caches
        /// are built last from the complete pools so every name starts as "A".
        /// </summary>
        private void ReportSetup_Load(object sender, EventArgs e)
        {
            // Revenue names come from rows matching the "='R'" filter; the cost pool below takes
            // every other row via "<>'R'".
            LoadListBox(lbAllRevenue, "='R'");
            LoadListBox(lbAllCost, "<>'R'");
            // Example: if 12 cost names load, tradeLength is 12, and OK stays refused until the
            // pool holds some other count.
            tradeLength = lbAllCost.Items.Count;
            EnabledDisabledButtonRevenue();
            EnabledDisabledButtonExpenses();
            CacheRevenueAndTrade();
        }

        /// <summary>
        /// Copies every pool entry into its cache with value "A". Afterwards the two Reset*Cache
        /// methods only toggle these values and never add keys, so a name missing here can never be
        /// restored to a pool by the ReBind methods.
        /// </summary>
        private void CacheRevenueAndTrade()
        {
            try
            {
                foreach (object item in lbAllRevenue.Items)
                {
                    availableRevenues.Add(item.ToString(), "A");
                }
                foreach (object item in lbAllCost.Items)
                {
                    availableTrades.Add(item.ToString(), "A");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Selects the cost-centre rows matching the filter, sorted by class_code ascending, and
        /// takes the type_Name column through GetDistictColumn. It then replaces the list box
        /// contents with the string form of each value; on an exception the error is logged and
        /// shown, and the list may be left cleared or partly filled.
        /// </summary>
        private void LoadListBox(ListBox x, string selectKey)
        {
            try
            {
                var objCostcenter = new CostCenterFunc();
                DataRow[] dr = BriveroState.Instance.dtCostCentre.Select(
                    CommonSettings.GetFilterExpression(selectKey), "class_code ASC");
                System.Collections.ArrayList arr = objCostcenter.GetDistictColumn(dr, "type_Name");
                // Clearing first makes the load a full replace rather than an append.
                x.Items.Clear();
                foreach (object s in arr)
                {
                    // Items are stored as strings, which the move handlers rely on when they cast
                    // SelectedItems to string.
                    x.Items.Add(s.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Moves each selected revenue name from the pool into Other Income, refreshing the cache,
        /// the pool and the buttons after every single item.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                String rev = "";
                // Removing an item also drops it from the selection, so re-reading index 0 walks
                // the whole selection and the loop ends once nothing is selected.
                while (lbAllRevenue.SelectedItems.Count > 0)
                {
                    rev = lbAllRevenue.SelectedItems[0].ToString();
                    lbOtherIncome.Items.Add(rev);
                    lbAllRevenue.Items.Remove(rev);
                    ResetRevenueCache();
                    ReBindDataForSaleAndRentalIncome();
                    EnabledDisabledButtonRevenue();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Walks every cached revenue name: a name marked "NA" is taken out of the pool, and any
        /// other name is appended if absent. A name that returns this way lands at the bottom of
        /// the pool rather than at its original class_code position. Expects ResetRevenueCache to
        /// have run first so the flags match the category lists.
        /// </summary>
        private void ReBindDataForSaleAndRentalIncome()
        {
            try
            {
                foreach (string key in availableRevenues.AllKeys)
                {
                    if (availableRevenues.Get(key) == "NA")
                    {
                        if (lbAllRevenue.Items.Contains(key))
                        {
                            lbAllRevenue.Items.Remove(key);
                        }
                    }
                    else
                    {
                        if (lbAllRevenue.Items.Contains(key) == false) lbAllRevenue.Items.Add(key);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Reverse of Button1_Click: sends each selected Other Income name back to the pool. The
        /// pool Add happens here, so the rebind only confirms it is present.
        /// </summary>
        private void Button2_Click(object sender, EventArgs e)
        {
            try
            {
                string rev = "";
                while (lbOtherIncome.SelectedItems.Count > 0)
                {
                    rev = lbOtherIncome.SelectedItems[0].ToString();
                    lbAllRevenue.Items.Add(rev);
                    lbOtherIncome.Items.Remove(rev);
                    ResetRevenueCache();
                    ReBindDataForSaleAndRentalIncome();
                    EnabledDisabledButtonRevenue();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Moves selected cost names from the pool into the list labelled "Costs 1" (lbLandCost),
        /// using the same select-index-0 loop as Button1_Click.
        /// </summary>
        private void Button4_Click(object sender, EventArgs e)
        {
            try
            {
                string rev = "";
                while (lbAllCost.SelectedItems.Count > 0)
                {
                    rev = lbAllCost.SelectedItems[0].ToString();
                    lbLandCost.Items.Add(rev);
                    lbAllCost.Items.Remove(rev);
                    ResetTradeCache();
                    ReBindExpenses();
                    EnabledDisabledButtonExpenses();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Sends selected names in lbLandCost back to the cost pool.
        /// </summary>
        private void Button3_Click(object sender, EventArgs e)
        {
            try
            {
                string rev = "";
                while (lbLandCost.SelectedItems.Count > 0)
                {
                    rev = lbLandCost.SelectedItems[0].ToString();
                    lbAllCost.Items.Add(rev);
                    lbLandCost.Items.Remove(rev);
                    ResetTradeCache();
                    ReBindExpenses();
                    EnabledDisabledButtonExpenses();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Moves selected cost names from the pool into the list labelled "Cost 2"
        /// (lbDevelopmetCost).
        /// </summary>
        private void Button6_Click(object sender, EventArgs e)
        {
            try
            {
                string rev = "";
                while (lbAllCost.SelectedItems.Count > 0)
                {
                    rev = lbAllCost.SelectedItems[0].ToString();
                    lbDevelopmetCost.Items.Add(rev);
                    lbAllCost.Items.Remove(rev);
                    ResetTradeCache();
                    ReBindExpenses();
                    EnabledDisabledButtonExpenses();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Sends selected names in lbDevelopmetCost back to the cost pool.
        /// </summary>
        private void Button5_Click(object sender, EventArgs e)
        {
            try
            {
                string rev = "";
                while (lbDevelopmetCost.SelectedItems.Count > 0)
                {
                    rev = lbDevelopmetCost.SelectedItems[0].ToString();
                    lbAllCost.Items.Add(rev);
                    lbDevelopmetCost.Items.Remove(rev);
                    ResetTradeCache();
                    ReBindExpenses();
                    EnabledDisabledButtonExpenses();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Moves selected cost names from the pool into the list labelled "Cost 3"
        /// (lbOperationCost).
        /// </summary>
        private void Button8_Click(object sender, EventArgs e)
        {
            try
            {
                string rev = "";
                while (lbAllCost.SelectedItems.Count > 0)
                {
                    rev = lbAllCost.SelectedItems[0].ToString();
                    lbOperationCost.Items.Add(rev);
                    lbAllCost.Items.Remove(rev);
                    ResetTradeCache();
                    ReBindExpenses();
                    EnabledDisabledButtonExpenses();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Sends selected names in lbOperationCost back to the cost pool.
        /// </summary>
        private void Button7_Click(object sender, EventArgs e)
        {
            try
            {
                string rev = "";
                while (lbOperationCost.SelectedItems.Count > 0)
                {
                    rev = lbOperationCost.SelectedItems[0].ToString();
                    lbAllCost.Items.Add(rev);
                    lbOperationCost.Items.Remove(rev);
                    ResetTradeCache();
                    ReBindExpenses();
                    EnabledDisabledButtonExpenses();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }


        /// <summary>
        /// Each "&lt;&lt;" button pulls from the revenue pool, so it is enabled only while the pool
        /// has names. Each "&gt;&gt;" button sends back from its category, so it is enabled only
        /// while that category has names. Counts are read live, so this must run after items move.
        /// </summary>
        private void EnabledDisabledButtonRevenue()
        {
            btnSaleLeft.Enabled = lbAllRevenue.Items.Count > 0;
            btnSaleRight.Enabled = cmbSales.Items.Count > 0;
            btnRentalIncomeRight.Enabled = cmbRentalIncome.Items.Count > 0;
            btnRentalIncomeLeft.Enabled = lbAllRevenue.Items.Count > 0;
            button2.Enabled = lbOtherIncome.Items.Count > 0;
            button1.Enabled = lbAllRevenue.Items.Count > 0;
        }


        /// <summary>
        /// Same rule for the cost side: the seven pull buttons follow the cost pool count, and each
        /// return button follows its own category list.
        /// </summary>
        private void EnabledDisabledButtonExpenses()
        {
            button3.Enabled = lbLandCost.Items.Count > 0;
            button4.Enabled = lbAllCost.Items.Count > 0;
            button5.Enabled = lbDevelopmetCost.Items.Count > 0;
            button6.Enabled = lbAllCost.Items.Count > 0;
            button7.Enabled = lbOperationCost.Items.Count > 0;
            button8.Enabled = lbAllCost.Items.Count > 0;
            btnSaleCostRight.Enabled = cmbSalesCost.Items.Count > 0;
            btnSaleCostLeft.Enabled = lbAllCost.Items.Count > 0;
            btnRentalCostLeft.Enabled = lbAllCost.Items.Count > 0;
            btnRentalCostRight.Enabled = cmbRentalCost.Items.Count > 0;
            btnFinanceLeft.Enabled = lbAllCost.Items.Count > 0;
            btnFinanceRight.Enabled = cmbFinance.Items.Count > 0;
            btnMaintainLeft.Enabled = lbAllCost.Items.Count > 0;
            btnMaintainRight.Enabled = cmbMaintain.Items.Count > 0;
        }

        /// <summary>
        /// Closes without setting DialogResult to OK. ControlBox is off, so this and OK are the
        /// buttons on the form that end the dialog.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Validates that costs were assigned, builds accountOrderCollection, then builds
        /// strRepSetup section by section and accepts the dialog only if every section produced a
        /// list.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Example: 12 costs loaded and none moved leaves the count at 12, which equals
                // tradeLength, so the message shows and the dialog stays open. The revenue side is
                // not checked.
                if (lbAllCost.Items.Count == tradeLength)
                {
                    BriveroState.MessageDisplay.ErrorMessage("Please select at least one Trade");
                    return;
                }

                var objCom = new ClsCommonFunction();
                // controlCollection, exprSION and strSION are parallel arrays read with the same
                // index, so entry i of each belongs to the same category. Reordering or resizing
                // one without the others mislabels sections or indexes past the end.
                Control[] controlCollection =
                {
                    cmbSales, cmbSalesCost, cmbRentalIncome, cmbRentalCost, lbOtherIncome, lbLandCost,
                    lbDevelopmetCost, lbOperationCost, cmbFinance, cmbMaintain
                };
                string[] exprSION =
                {
                    "='R'", "<>'R'", "='R'", "<>'R'", "='R'", "<>'R'", "<>'R'",
                    "<>'R'", "<>'R'", "<>'R'"
                };
                string[] strSION = {"Sales:", "Sales_Cost:", "Rental:", "Rental_Cost:", "Other:", "Land:", "Development:", "Operation:", "Finance:", "Maintenance:"};
                bool flag = true;
                string strList = null;
                int cntForExpr = 0;

                // Runs before the string is built, so the map is rebuilt even when a later section
                // aborts the OK.
                AddAccountOrder();

                foreach (Control control in controlCollection)
                {
                    // Each control is paired with its revenue or cost filter. The abort test below
                    // compares against the literal text "null", not a null reference.
                    strList = objCom.GetList(control, exprSION[cntForExpr]);
                    strRepSetup += strSION[cntForExpr];
                    if (strList != "null")
                    {
                        strRepSetup += strList;
                    }
                    else
                    {
                        // One failed section discards everything built so far. DialogResult is
                        // left unset, so the form stays open, and nothing here tells the user why.
                        flag = false;
                        strRepSetup = "";
                        break;
                    }
                    // Every section, including the last, ends with "~", giving
                    // "Sales:…~Sales_Cost:…~…Maintenance:…~".
                    strRepSetup += "~";
                    cntForExpr++;
                }
                if (flag)
                {
                    // Setting DialogResult on a form shown modally closes it, handing control back
                    // to the caller.
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Rebuilds the map from scratch: names in the seven cost lists map to "0" and names in the
        /// three revenue lists map to "1", cost lists first. Dictionary.Add throws on a repeated
        /// name, and because one try wraps everything, a repeat stops the remaining entries, shows
        /// the error, and lets BtnOK_Click continue.
        /// </summary>
        private void AddAccountOrder()
        {
            try
            {
                accountOrderCollection.Clear();
                if (lbLandCost.Items.Count > 0)
                {
                    for (int x = 0; x < lbLandCost.Items.Count; x++)
                    {
                        accountOrderCollection.Add(lbLandCost.Items[x].ToString(), "0");
                    }
                }

                if (lbDevelopmetCost.Items.Count > 0)
                {
                    for (int x = 0; x < lbDevelopmetCost.Items.Count; x++)
                    {
                        accountOrderCollection.Add(lbDevelopmetCost.Items[x].ToString(), "0");
                    }
                }

                if (lbOperationCost.Items.Count > 0)
                {
                    for (int x = 0; x < lbOperationCost.Items.Count; x++)
                    {
                        accountOrderCollection.Add(lbOperationCost.Items[x].ToString(), "0");
                    }
                }

                if (cmbSalesCost.Items.Count > 0)
                {
                    foreach (object m in cmbSalesCost.Items)
                    {
                        accountOrderCollection.Add(m.ToString(), "0");
                    }
                }

                if (cmbRentalCost.Items.Count > 0)
                {
                    foreach (object m in cmbRentalCost.Items)
                    {
                        accountOrderCollection.Add(m.ToString(), "0");
                    }
                }

                if (cmbFinance.Items.Count > 0)
                {
                    foreach (object m in cmbFinance.Items)
                    {
                        accountOrderCollection.Add(m.ToString(), "0");
                    }
                }

                if (cmbMaintain.Items.Count > 0)
                {
                    foreach (object m in cmbMaintain.Items)
                    {
                        accountOrderCollection.Add(m.ToString(), "0");
                    }
                }

                if (cmbSales.Items.Count > 0)
                {
                    foreach (object m in cmbSales.Items)
                    {
                        accountOrderCollection.Add(m.ToString(), "1");
                    }
                }

                if (cmbRentalIncome.Items.Count > 0)
                {
                    foreach (object m in cmbRentalIncome.Items)
                    {
                        accountOrderCollection.Add(m.ToString(), "1");
                    }
                }
                if (lbOtherIncome.Items.Count > 0)
                {
                    for (int x = 0; x < lbOtherIncome.Items.Count; x++)
                    {
                        accountOrderCollection.Add(lbOtherIncome.Items[x].ToString(), "1");
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }


        /// <summary>
        /// Gathers every name now in Sales, Rental Income and Other Income. Each cached revenue
        /// name found there is set to "NA" and every other one to "A". ArrayList.Contains uses
        /// Equals, so string names match by content. Example: moving "Lease" to Sales flips it to
        /// "NA", and moving it back flips it to "A".
        /// </summary>
        private void ResetRevenueCache()
        {
            try
            {
                System.Collections.ArrayList assingedRevenueList = new System.Collections.ArrayList();
                if (cmbSales.Items != null && cmbSales.Items.Count > 0)
                {
                    assingedRevenueList.AddRange(cmbSales.Items);
                }
                if (cmbRentalIncome.Items != null && cmbRentalIncome.Items.Count > 0)
                {
                    assingedRevenueList.AddRange(cmbRentalIncome.Items);
                }
                if (lbOtherIncome.Items.Count > 0)
                {
                    assingedRevenueList.AddRange(lbOtherIncome.Items);
                }

                // AllKeys is an array snapshot and Set only overwrites values of existing keys, so
                // updating while iterating is allowed.
                foreach (object key in availableRevenues.AllKeys)
                {
                    if (assingedRevenueList.Contains(key))
                    {
                        availableRevenues.Set(key.ToString(), "NA");
                    }
                    else
                    {
                        availableRevenues.Set(key.ToString(), "A");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Cost-side counterpart of ResetRevenueCache: a cached cost name is "NA" when it sits in
        /// any of the seven cost category lists and "A" otherwise.
        /// </summary>
        private void ResetTradeCache()
        {
            try
            {
                System.Collections.ArrayList assingedTradeList = new System.Collections.ArrayList();
                if (cmbSalesCost.Items != null && cmbSalesCost.Items.Count > 0)
                {
                    assingedTradeList.AddRange(cmbSalesCost.Items);
                }
                if (cmbRentalCost.Items != null && cmbRentalCost.Items.Count > 0)
                {
                    assingedTradeList.AddRange(cmbRentalCost.Items);
                }
                if (cmbFinance.Items != null && cmbFinance.Items.Count > 0)
                {
                    assingedTradeList.AddRange(cmbFinance.Items);
                }
                if (cmbMaintain.Items != null && cmbMaintain.Items.Count > 0)
                {
                    assingedTradeList.AddRange(cmbMaintain.Items);
                }
                if (lbLandCost.Items.Count > 0)
                {
                    assingedTradeList.AddRange(lbLandCost.Items);
                }
                if (lbDevelopmetCost.Items.Count > 0)
                {
                    assingedTradeList.AddRange(lbDevelopmetCost.Items);
                }
                if (lbOperationCost.Items.Count > 0)
                {
                    assingedTradeList.AddRange(lbOperationCost.Items);
                }

                foreach (object key in availableTrades.AllKeys)
                {
                    if (assingedTradeList.Contains(key))
                    {
                        availableTrades.Set(key.ToString(), "NA");
                    }
                    else
                    {
                        availableTrades.Set(key.ToString(), "A");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Cost-side counterpart of ReBindDataForSaleAndRentalIncome: "NA" names leave lbAllCost,
        /// and other cached names are appended if missing.
        /// </summary>
        private void ReBindExpenses()
        {
            try
            {
                foreach (string key in availableTrades.AllKeys)
                {
                    if (availableTrades.Get(key) == "NA")
                    {
                        if (lbAllCost.Items.Contains(key))
                        {
                            lbAllCost.Items.Remove(key);
                        }
                    }
                    else
                    {
                        if (lbAllCost.Items.Contains(key) == false) lbAllCost.Items.Add(key);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ReportSetup", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Copies the selection into a list first because removing items from Items while
        /// enumerating SelectedItems would change the collection being walked. An empty selection
        /// returns before any cache or button work.
        /// </summary>
        private void BtnSaleCostLeft_Click(object sender, EventArgs e)
        {
            List<string> selectedItem = lbAllCost.SelectedItems.Cast<string>().ToList();
            if (selectedItem.Count <= 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                lbAllCost.Items.Remove(itemValue);
                cmbSalesCost.Items.Add(itemValue);
            }
            ResetTradeCache();
            ReBindExpenses();
            EnabledDisabledButtonExpenses();
        }

        /// <summary>
        /// Returns the selected Sales cost names to the cost pool, using the same
        /// snapshot-then-move pattern.
        /// </summary>
        private void BtnSaleCostRight_Click(object sender, EventArgs e)
        {
            List<string> selectedItem = cmbSalesCost.SelectedItems.Cast<string>().ToList();
            if (selectedItem.Count <= 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                cmbSalesCost.Items.Remove(itemValue);
                lbAllCost.Items.Add(itemValue);
            }
            ResetTradeCache();
            ReBindExpenses();
            EnabledDisabledButtonExpenses();
        }

        /// <summary>
        /// Moves selected revenue names from the pool into the Sales list, then runs the revenue
        /// cache, rebind and button refresh in that order.
        /// </summary>
        private void BtnSaleLeft_Click(object sender, EventArgs e)
        {
            List<string> selectedItem = lbAllRevenue.SelectedItems.Cast<string>().ToList();
            if (selectedItem.Count <= 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                lbAllRevenue.Items.Remove(itemValue);
                cmbSales.Items.Add(itemValue);
            }
            ResetRevenueCache();
            ReBindDataForSaleAndRentalIncome();
            EnabledDisabledButtonRevenue();
        }

        /// <summary>
        /// Returns selected Sales names to the revenue pool; the snapshot is an array here, with
        /// Length checked instead of Count.
        /// </summary>
        private void BtnSaleRight_Click(object sender, EventArgs e)
        {
            string[] selectedItem = cmbSales.SelectedItems.Cast<string>().ToArray();
            if (selectedItem.Length == 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                cmbSales.Items.Remove(itemValue);
                lbAllRevenue.Items.Add(itemValue);
            }
            ResetRevenueCache();
            ReBindDataForSaleAndRentalIncome();
            EnabledDisabledButtonRevenue();
        }

        /// <summary>
        /// Moves selected revenue names from the pool into the Rental Income list.
        /// </summary>
        private void BtnRentalIncomeLeft_Click(object sender, EventArgs e)
        {
            string[] selectedItem = lbAllRevenue.SelectedItems.Cast<string>().ToArray();
            if (selectedItem.Length == 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                lbAllRevenue.Items.Remove(itemValue);
                cmbRentalIncome.Items.Add(itemValue);
            }
            ResetRevenueCache();
            ReBindDataForSaleAndRentalIncome();
            EnabledDisabledButtonRevenue();
        }

        /// <summary>
        /// Returns selected Rental Income names to the revenue pool.
        /// </summary>
        private void BtnRentalIncomeRight_Click(object sender, EventArgs e)
        {
            string[] selectedItem = cmbRentalIncome.SelectedItems.Cast<string>().ToArray();
            if (selectedItem.Length == 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                cmbRentalIncome.Items.Remove(itemValue);
                lbAllRevenue.Items.Add(itemValue);
            }
            ResetRevenueCache();
            ReBindDataForSaleAndRentalIncome();
            EnabledDisabledButtonRevenue();
        }

        /// <summary>
        /// Moves selected cost names from the pool into the Rental cost list.
        /// </summary>
        private void BtnRentalCostLeft_Click(object sender, EventArgs e)
        {
            List<string> selectedItem = lbAllCost.SelectedItems.Cast<string>().ToList();
            if (selectedItem.Count <= 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                lbAllCost.Items.Remove(itemValue);
                cmbRentalCost.Items.Add(itemValue);
            }
            ResetTradeCache();
            ReBindExpenses();
            EnabledDisabledButtonExpenses();
        }

        /// <summary>
        /// Returns selected Rental cost names to the cost pool.
        /// </summary>
        private void BtnRentalCostRight_Click(object sender, EventArgs e)
        {
            List<string> selectedItem = cmbRentalCost.SelectedItems.Cast<string>().ToList();
            if (selectedItem.Count <= 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                cmbRentalCost.Items.Remove(itemValue);
                lbAllCost.Items.Add(itemValue);
            }
            ResetTradeCache();
            ReBindExpenses();
            EnabledDisabledButtonExpenses();
        }

        /// <summary>
        /// Moves selected cost names from the pool into the Financing list.
        /// </summary>
        private void BtnFinanceLeft_Click(object sender, EventArgs e)
        {
            List<string> selectedItem = lbAllCost.SelectedItems.Cast<string>().ToList();
            if (selectedItem.Count <= 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                lbAllCost.Items.Remove(itemValue);
                cmbFinance.Items.Add(itemValue);
            }
            ResetTradeCache();
            ReBindExpenses();
            EnabledDisabledButtonExpenses();
        }

        /// <summary>
        /// Returns selected Financing names to the cost pool.
        /// </summary>
        private void BtnFinanceRight_Click(object sender, EventArgs e)
        {
            List<string> selectedItem = cmbFinance.SelectedItems.Cast<string>().ToList();
            if (selectedItem.Count <= 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                cmbFinance.Items.Remove(itemValue);
                lbAllCost.Items.Add(itemValue);
            }
            ResetTradeCache();
            ReBindExpenses();
            EnabledDisabledButtonExpenses();
        }

        /// <summary>
        /// Moves selected cost names from the pool into the Maintenance list.
        /// </summary>
        private void BtnMaintainLeft_Click(object sender, EventArgs e)
        {
            List<string> selectedItem = lbAllCost.SelectedItems.Cast<string>().ToList();
            if (selectedItem.Count <= 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                lbAllCost.Items.Remove(itemValue);
                cmbMaintain.Items.Add(itemValue);
            }
            ResetTradeCache();
            ReBindExpenses();
            EnabledDisabledButtonExpenses();
        }

        /// <summary>
        /// Returns selected Maintenance names to the cost pool.
        /// </summary>
        private void BtnMaintainRight_Click(object sender, EventArgs e)
        {
            List<string> selectedItem = cmbMaintain.SelectedItems.Cast<string>().ToList();
            if (selectedItem.Count <= 0)
            {
                return;
            }
            foreach (string itemValue in selectedItem)
            {
                cmbMaintain.Items.Remove(itemValue);
                lbAllCost.Items.Add(itemValue);
            }
            ResetTradeCache();
            ReBindExpenses();
            EnabledDisabledButtonExpenses();
        }

        #region Designer

        /// <summary>
        /// InitializeComponent never assigns this, so Dispose skips it and the child controls are
        /// released through base.Dispose.
        /// </summary>
        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private GroupBox groupBox1;
        private Label label1;
        private Button button2;
        private Button button1;
        private ListBox lbOtherIncome;
        private Label label5;
        private Label label3;
        /// <summary>
        /// Declared as a ListBox despite its prefix, like the other cmb fields, so it holds and
        /// multi-selects several names rather than one choice.
        /// </summary>
        private ListBox cmbSales;
        private ListBox cmbRentalIncome;
        private GroupBox groupBox2;
        private Label label6;
        private Button button5;
        private Button button6;
        private ListBox lbDevelopmetCost;
        private Label label7;
        private Button button3;
        private Button button4;
        private ListBox lbLandCost;
        private Button button7;
        private Button button8;
        private ListBox lbOperationCost;
        private Label label8;
        private ListBox cmbFinance;
        private Label label9;
        private ListBox cmbMaintain;
        private Label label10;
        private ListBox lbAllCost;
        private Label label11;
        private Label label12;
        private Button btnSaleRight;
        private Button btnSaleLeft;
        private ListBox lbAllRevenue;
        private Button btnRentalIncomeRight;
        private Button btnRentalIncomeLeft;
        private Button btnMaintainRight;
        private Button btnMaintainLeft;
        private Button btnFinanceRight;
        private Button btnFinanceLeft;
        private Button btnSaleCostRight;
        private Button btnSaleCostLeft;
        private ListBox cmbSalesCost;
        private Label label2;
        private Button btnRentalCostRight;
        private Button btnRentalCostLeft;
        private ListBox cmbRentalCost;
        private Label label4;
        private Label label13;
        private Label label14;

        /// <summary>
        /// Disposes the component container only when called from Dispose() rather than a
        /// finalizer, then lets the Form base release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two group boxes and their pools, category lists and arrow pairs, and wires
        /// every arrow Click, OK, Cancel and the form Load. Every list uses MultiExtended
        /// selection, which is why the move handlers loop over several selected items. The dialog
        /// has a fixed border, hides the title-bar controls and centres on its parent.
        /// </summary>
        private void InitializeComponent()
        {
            btnOK = new Button();
            btnCancel = new Button();
            groupBox1 = new GroupBox();
            btnRentalIncomeRight = new Button();
            btnRentalIncomeLeft = new Button();
            btnSaleRight = new Button();
            btnSaleLeft = new Button();
            lbAllRevenue = new ListBox();
            label12 = new Label();
            label11 = new Label();
            cmbRentalIncome = new ListBox();
            cmbSales = new ListBox();
            button2 = new Button();
            button1 = new Button();
            lbOtherIncome = new ListBox();
            label5 = new Label();
            label3 = new Label();
            label1 = new Label();
            groupBox2 = new GroupBox();
            label14 = new Label();
            label13 = new Label();
            btnSaleCostRight = new Button();
            btnSaleCostLeft = new Button();
            cmbSalesCost = new ListBox();
            label2 = new Label();
            btnRentalCostRight = new Button();
            btnRentalCostLeft = new Button();
            cmbRentalCost = new ListBox();
            label4 = new Label();
            btnMaintainRight = new Button();
            btnMaintainLeft = new Button();
            btnFinanceRight = new Button();
            btnFinanceLeft = new Button();
            lbAllCost = new ListBox();
            cmbMaintain = new ListBox();
            label10 = new Label();
            cmbFinance = new ListBox();
            label9 = new Label();
            button7 = new Button();
            button8 = new Button();
            lbOperationCost = new ListBox();
            label8 = new Label();
            button5 = new Button();
            button6 = new Button();
            lbDevelopmetCost = new ListBox();
            label7 = new Label();
            button3 = new Button();
            button4 = new Button();
            lbLandCost = new ListBox();
            label6 = new Label();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnOK.Location = new Point(583, 955);
            btnOK.Margin = new Padding(3, 3, 3, 10);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(90, 27);
            btnOK.TabIndex = 34;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(BtnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnCancel.Location = new Point(679, 955);
            btnCancel.Margin = new Padding(3, 3, 3, 10);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(90, 27);
            btnCancel.TabIndex = 33;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(BtnCancel_Click);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnRentalIncomeRight);
            groupBox1.Controls.Add(btnRentalIncomeLeft);
            groupBox1.Controls.Add(btnSaleRight);
            groupBox1.Controls.Add(btnSaleLeft);
            groupBox1.Controls.Add(lbAllRevenue);
            groupBox1.Controls.Add(label12);
            groupBox1.Controls.Add(label11);
            groupBox1.Controls.Add(cmbRentalIncome);
            groupBox1.Controls.Add(cmbSales);
            groupBox1.Controls.Add(button2);
            groupBox1.Controls.Add(button1);
            groupBox1.Controls.Add(lbOtherIncome);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label1);
            groupBox1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            groupBox1.Location = new Point(12, 6);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(757, 293);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Revenue";
            // 
            // btnRentalIncomeRight
            // 
            btnRentalIncomeRight.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnRentalIncomeRight.Location = new Point(430, 167);
            btnRentalIncomeRight.Name = "btnRentalIncomeRight";
            btnRentalIncomeRight.Size = new Size(57, 27);
            btnRentalIncomeRight.TabIndex = 24;
            btnRentalIncomeRight.Text = ">>";
            btnRentalIncomeRight.UseVisualStyleBackColor = true;
            btnRentalIncomeRight.Click += new EventHandler(BtnRentalIncomeRight_Click);
            // 
            // btnRentalIncomeLeft
            // 
            btnRentalIncomeLeft.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnRentalIncomeLeft.Location = new Point(430, 134);
            btnRentalIncomeLeft.Name = "btnRentalIncomeLeft";
            btnRentalIncomeLeft.Size = new Size(57, 27);
            btnRentalIncomeLeft.TabIndex = 23;
            btnRentalIncomeLeft.Text = "<<";
            btnRentalIncomeLeft.UseVisualStyleBackColor = true;
            btnRentalIncomeLeft.Click += new EventHandler(BtnRentalIncomeLeft_Click);
            // 
            // btnSaleRight
            // 
            btnSaleRight.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnSaleRight.Location = new Point(430, 80);
            btnSaleRight.Name = "btnSaleRight";
            btnSaleRight.Size = new Size(57, 27);
            btnSaleRight.TabIndex = 18;
            btnSaleRight.Text = ">>";
            btnSaleRight.UseVisualStyleBackColor = true;
            btnSaleRight.Click += new EventHandler(BtnSaleRight_Click);
            // 
            // btnSaleLeft
            // 
            btnSaleLeft.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnSaleLeft.Location = new Point(430, 47);
            btnSaleLeft.Name = "btnSaleLeft";
            btnSaleLeft.Size = new Size(57, 27);
            btnSaleLeft.TabIndex = 17;
            btnSaleLeft.Text = "<<";
            btnSaleLeft.UseVisualStyleBackColor = true;
            btnSaleLeft.Click += new EventHandler(BtnSaleLeft_Click);
            // 
            // lbAllRevenue
            // 
            lbAllRevenue.FormattingEnabled = true;
            lbAllRevenue.ItemHeight = 16;
            lbAllRevenue.Location = new Point(510, 40);
            lbAllRevenue.Name = "lbAllRevenue";
            lbAllRevenue.SelectionMode = SelectionMode.MultiExtended;
            lbAllRevenue.Size = new Size(237, 244);
            lbAllRevenue.TabIndex = 16;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new Point(8, 96);
            label12.Name = "label12";
            label12.Size = new Size(50, 16);
            label12.TabIndex = 7;
            label12.Text = "Rental:";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(8, 21);
            label11.Name = "label11";
            label11.Size = new Size(39, 16);
            label11.TabIndex = 2;
            label11.Text = "Sale:";
            // 
            // cmbRentalIncome
            // 
            cmbRentalIncome.FormattingEnabled = true;
            cmbRentalIncome.ItemHeight = 16;
            cmbRentalIncome.Location = new Point(169, 131);
            cmbRentalIncome.Name = "cmbRentalIncome";
            cmbRentalIncome.SelectionMode = SelectionMode.MultiExtended;
            cmbRentalIncome.Size = new Size(237, 68);
            cmbRentalIncome.TabIndex = 9;
            // 
            // cmbSales
            // 
            cmbSales.FormattingEnabled = true;
            cmbSales.ItemHeight = 16;
            cmbSales.Location = new Point(169, 44);
            cmbSales.Name = "cmbSales";
            cmbSales.SelectionMode = SelectionMode.MultiExtended;
            cmbSales.Size = new Size(237, 68);
            cmbSales.TabIndex = 4;
            // 
            // button2
            // 
            button2.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button2.Location = new Point(430, 249);
            button2.Name = "button2";
            button2.Size = new Size(57, 27);
            button2.TabIndex = 15;
            button2.Text = ">>";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(Button2_Click);
            // 
            // button1
            // 
            button1.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button1.Location = new Point(430, 216);
            button1.Name = "button1";
            button1.Size = new Size(57, 27);
            button1.TabIndex = 14;
            button1.Text = "<<";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(Button1_Click);
            // 
            // lbOtherIncome
            // 
            lbOtherIncome.FormattingEnabled = true;
            lbOtherIncome.ItemHeight = 16;
            lbOtherIncome.Location = new Point(169, 216);
            lbOtherIncome.Name = "lbOtherIncome";
            lbOtherIncome.SelectionMode = SelectionMode.MultiExtended;
            lbOtherIncome.Size = new Size(237, 68);
            lbOtherIncome.TabIndex = 13;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(8, 216);
            label5.Name = "label5";
            label5.Size = new Size(90, 16);
            label5.TabIndex = 12;
            label5.Text = "Other Income:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(25, 131);
            label3.Name = "label3";
            label3.Size = new Size(55, 16);
            label3.TabIndex = 8;
            label3.Text = "Income:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(25, 44);
            label1.Name = "label1";
            label1.Size = new Size(66, 16);
            label1.TabIndex = 3;
            label1.Text = "Revenue:";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label14);
            groupBox2.Controls.Add(label13);
            groupBox2.Controls.Add(btnSaleCostRight);
            groupBox2.Controls.Add(btnSaleCostLeft);
            groupBox2.Controls.Add(cmbSalesCost);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(btnRentalCostRight);
            groupBox2.Controls.Add(btnRentalCostLeft);
            groupBox2.Controls.Add(cmbRentalCost);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(btnMaintainRight);
            groupBox2.Controls.Add(btnMaintainLeft);
            groupBox2.Controls.Add(btnFinanceRight);
            groupBox2.Controls.Add(btnFinanceLeft);
            groupBox2.Controls.Add(lbAllCost);
            groupBox2.Controls.Add(cmbMaintain);
            groupBox2.Controls.Add(label10);
            groupBox2.Controls.Add(cmbFinance);
            groupBox2.Controls.Add(label9);
            groupBox2.Controls.Add(button7);
            groupBox2.Controls.Add(button8);
            groupBox2.Controls.Add(lbOperationCost);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(button5);
            groupBox2.Controls.Add(button6);
            groupBox2.Controls.Add(lbDevelopmetCost);
            groupBox2.Controls.Add(label7);
            groupBox2.Controls.Add(button3);
            groupBox2.Controls.Add(button4);
            groupBox2.Controls.Add(lbLandCost);
            groupBox2.Controls.Add(label6);
            groupBox2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            groupBox2.Location = new Point(12, 305);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(757, 636);
            groupBox2.TabIndex = 17;
            groupBox2.TabStop = false;
            groupBox2.Text = "Expense";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new Point(6, 93);
            label14.Name = "label14";
            label14.Size = new Size(50, 16);
            label14.TabIndex = 48;
            label14.Text = "Rental:";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new Point(6, 21);
            label13.Name = "label13";
            label13.Size = new Size(39, 16);
            label13.TabIndex = 47;
            label13.Text = "Sale:";
            // 
            // btnSaleCostRight
            // 
            btnSaleCostRight.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnSaleCostRight.Location = new Point(430, 57);
            btnSaleCostRight.Name = "btnSaleCostRight";
            btnSaleCostRight.Size = new Size(57, 27);
            btnSaleCostRight.TabIndex = 46;
            btnSaleCostRight.Text = ">>";
            btnSaleCostRight.UseVisualStyleBackColor = true;
            btnSaleCostRight.Click += new EventHandler(BtnSaleCostRight_Click);
            // 
            // btnSaleCostLeft
            // 
            btnSaleCostLeft.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnSaleCostLeft.Location = new Point(430, 24);
            btnSaleCostLeft.Name = "btnSaleCostLeft";
            btnSaleCostLeft.Size = new Size(57, 27);
            btnSaleCostLeft.TabIndex = 45;
            btnSaleCostLeft.Text = "<<";
            btnSaleCostLeft.UseVisualStyleBackColor = true;
            btnSaleCostLeft.Click += new EventHandler(BtnSaleCostLeft_Click);
            // 
            // cmbSalesCost
            // 
            cmbSalesCost.FormattingEnabled = true;
            cmbSalesCost.ItemHeight = 16;
            cmbSalesCost.Location = new Point(169, 21);
            cmbSalesCost.Name = "cmbSalesCost";
            cmbSalesCost.SelectionMode = SelectionMode.MultiExtended;
            cmbSalesCost.Size = new Size(237, 68);
            cmbSalesCost.TabIndex = 44;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(25, 46);
            label2.Name = "label2";
            label2.Size = new Size(38, 16);
            label2.TabIndex = 43;
            label2.Text = "Cost:";
            // 
            // btnRentalCostRight
            // 
            btnRentalCostRight.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnRentalCostRight.Location = new Point(430, 146);
            btnRentalCostRight.Name = "btnRentalCostRight";
            btnRentalCostRight.Size = new Size(57, 27);
            btnRentalCostRight.TabIndex = 42;
            btnRentalCostRight.Text = ">>";
            btnRentalCostRight.UseVisualStyleBackColor = true;
            btnRentalCostRight.Click += new EventHandler(BtnRentalCostRight_Click);
            // 
            // btnRentalCostLeft
            // 
            btnRentalCostLeft.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnRentalCostLeft.Location = new Point(430, 113);
            btnRentalCostLeft.Name = "btnRentalCostLeft";
            btnRentalCostLeft.Size = new Size(57, 27);
            btnRentalCostLeft.TabIndex = 41;
            btnRentalCostLeft.Text = "<<";
            btnRentalCostLeft.UseVisualStyleBackColor = true;
            btnRentalCostLeft.Click += new EventHandler(BtnRentalCostLeft_Click);
            // 
            // cmbRentalCost
            // 
            cmbRentalCost.FormattingEnabled = true;
            cmbRentalCost.ItemHeight = 16;
            cmbRentalCost.Location = new Point(169, 110);
            cmbRentalCost.Name = "cmbRentalCost";
            cmbRentalCost.SelectionMode = SelectionMode.MultiExtended;
            cmbRentalCost.Size = new Size(237, 68);
            cmbRentalCost.TabIndex = 39;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(25, 124);
            label4.Name = "label4";
            label4.Size = new Size(38, 16);
            label4.TabIndex = 40;
            label4.Text = "Cost:";
            // 
            // btnMaintainRight
            // 
            btnMaintainRight.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnMaintainRight.Location = new Point(430, 589);
            btnMaintainRight.Name = "btnMaintainRight";
            btnMaintainRight.Size = new Size(57, 27);
            btnMaintainRight.TabIndex = 38;
            btnMaintainRight.Text = ">>";
            btnMaintainRight.UseVisualStyleBackColor = true;
            btnMaintainRight.Click += new EventHandler(BtnMaintainRight_Click);
            // 
            // btnMaintainLeft
            // 
            btnMaintainLeft.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnMaintainLeft.Location = new Point(430, 556);
            btnMaintainLeft.Name = "btnMaintainLeft";
            btnMaintainLeft.Size = new Size(57, 27);
            btnMaintainLeft.TabIndex = 37;
            btnMaintainLeft.Text = "<<";
            btnMaintainLeft.UseVisualStyleBackColor = true;
            btnMaintainLeft.Click += new EventHandler(BtnMaintainLeft_Click);
            // 
            // btnFinanceRight
            // 
            btnFinanceRight.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnFinanceRight.Location = new Point(430, 505);
            btnFinanceRight.Name = "btnFinanceRight";
            btnFinanceRight.Size = new Size(57, 27);
            btnFinanceRight.TabIndex = 36;
            btnFinanceRight.Text = ">>";
            btnFinanceRight.UseVisualStyleBackColor = true;
            btnFinanceRight.Click += new EventHandler(BtnFinanceRight_Click);
            // 
            // btnFinanceLeft
            // 
            btnFinanceLeft.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            btnFinanceLeft.Location = new Point(430, 472);
            btnFinanceLeft.Name = "btnFinanceLeft";
            btnFinanceLeft.Size = new Size(57, 27);
            btnFinanceLeft.TabIndex = 35;
            btnFinanceLeft.Text = "<<";
            btnFinanceLeft.UseVisualStyleBackColor = true;
            btnFinanceLeft.Click += new EventHandler(BtnFinanceLeft_Click);
            // 
            // lbAllCost
            // 
            lbAllCost.FormattingEnabled = true;
            lbAllCost.ItemHeight = 16;
            lbAllCost.Location = new Point(510, 24);
            lbAllCost.Name = "lbAllCost";
            lbAllCost.SelectionMode = SelectionMode.MultiExtended;
            lbAllCost.Size = new Size(237, 596);
            lbAllCost.TabIndex = 22;
            // 
            // cmbMaintain
            // 
            cmbMaintain.FormattingEnabled = true;
            cmbMaintain.ItemHeight = 16;
            cmbMaintain.Location = new Point(169, 553);
            cmbMaintain.Name = "cmbMaintain";
            cmbMaintain.SelectionMode = SelectionMode.MultiExtended;
            cmbMaintain.Size = new Size(237, 68);
            cmbMaintain.TabIndex = 34;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new Point(8, 553);
            label10.Name = "label10";
            label10.Size = new Size(88, 16);
            label10.TabIndex = 33;
            label10.Text = "Maintenance:";
            // 
            // cmbFinance
            // 
            cmbFinance.FormattingEnabled = true;
            cmbFinance.ItemHeight = 16;
            cmbFinance.Location = new Point(169, 467);
            cmbFinance.Name = "cmbFinance";
            cmbFinance.SelectionMode = SelectionMode.MultiExtended;
            cmbFinance.Size = new Size(237, 68);
            cmbFinance.TabIndex = 32;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(8, 467);
            label9.Name = "label9";
            label9.Size = new Size(69, 16);
            label9.TabIndex = 31;
            label9.Text = "Financing:";
            // 
            // button7
            // 
            button7.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button7.Location = new Point(430, 418);
            button7.Name = "button7";
            button7.Size = new Size(57, 27);
            button7.TabIndex = 30;
            button7.Text = ">>";
            button7.UseVisualStyleBackColor = true;
            button7.Click += new EventHandler(Button7_Click);
            // 
            // button8
            // 
            button8.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button8.Location = new Point(430, 385);
            button8.Name = "button8";
            button8.Size = new Size(57, 27);
            button8.TabIndex = 29;
            button8.Text = "<<";
            button8.UseVisualStyleBackColor = true;
            button8.Click += new EventHandler(Button8_Click);
            // 
            // lbOperationCost
            // 
            lbOperationCost.FormattingEnabled = true;
            lbOperationCost.ItemHeight = 16;
            lbOperationCost.Location = new Point(169, 380);
            lbOperationCost.Name = "lbOperationCost";
            lbOperationCost.SelectionMode = SelectionMode.MultiExtended;
            lbOperationCost.Size = new Size(237, 68);
            lbOperationCost.TabIndex = 28;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(8, 380);
            label8.Name = "label8";
            label8.Size = new Size(48, 16);
            label8.TabIndex = 27;
            label8.Text = "Cost 3:";
            // 
            // button5
            // 
            button5.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button5.Location = new Point(430, 328);
            button5.Name = "button5";
            button5.Size = new Size(57, 27);
            button5.TabIndex = 26;
            button5.Text = ">>";
            button5.UseVisualStyleBackColor = true;
            button5.Click += new EventHandler(Button5_Click);
            // 
            // button6
            // 
            button6.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button6.Location = new Point(430, 295);
            button6.Name = "button6";
            button6.Size = new Size(57, 27);
            button6.TabIndex = 25;
            button6.Text = "<<";
            button6.UseVisualStyleBackColor = true;
            button6.Click += new EventHandler(Button6_Click);
            // 
            // lbDevelopmetCost
            // 
            lbDevelopmetCost.FormattingEnabled = true;
            lbDevelopmetCost.ItemHeight = 16;
            lbDevelopmetCost.Location = new Point(169, 290);
            lbDevelopmetCost.Name = "lbDevelopmetCost";
            lbDevelopmetCost.SelectionMode = SelectionMode.MultiExtended;
            lbDevelopmetCost.Size = new Size(237, 68);
            lbDevelopmetCost.TabIndex = 24;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(8, 290);
            label7.Name = "label7";
            label7.Size = new Size(48, 16);
            label7.TabIndex = 23;
            label7.Text = "Cost 2:";
            // 
            // button3
            // 
            button3.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button3.Location = new Point(430, 238);
            button3.Name = "button3";
            button3.Size = new Size(57, 27);
            button3.TabIndex = 21;
            button3.Text = ">>";
            button3.UseVisualStyleBackColor = true;
            button3.Click += new EventHandler(Button3_Click);
            // 
            // button4
            // 
            button4.Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            button4.Location = new Point(430, 205);
            button4.Name = "button4";
            button4.Size = new Size(57, 27);
            button4.TabIndex = 20;
            button4.Text = "<<";
            button4.UseVisualStyleBackColor = true;
            button4.Click += new EventHandler(Button4_Click);
            // 
            // lbLandCost
            // 
            lbLandCost.FormattingEnabled = true;
            lbLandCost.ItemHeight = 16;
            lbLandCost.Location = new Point(169, 200);
            lbLandCost.Name = "lbLandCost";
            lbLandCost.SelectionMode = SelectionMode.MultiExtended;
            lbLandCost.Size = new Size(237, 68);
            lbLandCost.TabIndex = 19;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(8, 200);
            label6.Name = "label6";
            label6.Size = new Size(55, 16);
            label6.TabIndex = 18;
            label6.Text = "Costs 1:";
            // 
            // ReportSetup1
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(782, 993);
            ControlBox = false;
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Font = new Font("Verdana", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(4);
            Name = "ReportSetup1";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Report Setup - Property Manager";
            Load += new EventHandler(ReportSetup_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
