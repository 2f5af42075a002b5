/*
 * Lets the user edit the headings of a project's summary and DCF reports in a one-column editable
 * tree. The constructor builds the controls and the single editable column. The Load handler then
 * fills the tree from GetCalmeviaReportTitles, which reads Description values at fixed item paths
 * in the current project's reports. On OK, the cells are read back by the same node positions and
 * passed to SetCalmeviaReportTitles, which writes them into each matching report before the
 * project windows are refreshed. Node order, array indices and item paths must stay aligned across
 * all three steps, because nothing but position links them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using MireNix.Base;
using MireNix.Reporting;
using MireNix.Helper;
using Infragistics.Win.UltraWinTree;
namespace MireNix.Reporting
{
    /// <summary>
    /// A fixed-border dialog with its control box turned off, so the OK and Cancel buttons are the
    /// on-form ways to close it.
    /// </summary>
    public class EditTitles : Form
    {
        /// <summary>
        /// The only column of the root column set, created in InitTree; every node's heading is
        /// stored and read through it, so it must exist before EditTitles_Load or the OK handler
        /// runs.
        /// </summary>
        UltraTreeNodeColumn _colValue;
        /// <summary>
        /// Designer container; Dispose frees it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree1;
        private System.Windows.Forms.Label label1;
        private Infragistics.Win.Misc.UltraButton ultraButtonOK;
        private Infragistics.Win.Misc.UltraButton ultraButtonCancel;

        public EditTitles()
        {
            InitializeComponent();
            // The banner label shows the current project's ReportTemplate text.
            label1.Text = BriveroState.Instance.CurrentProject.ReportTemplate;
            // InitTree must come after InitializeComponent, because ultraTree1 does not exist
            // until then, and before the Load event, which needs _colValue.
            InitTree();
        }

        private void InitTree()
        {
            // Clearing first leaves the tree holding only the nodes that EditTitles_Load adds.
            this.ultraTree1.Nodes.Clear();
            // Grid view with no labels shows each node as a single cell; a click goes straight
            // into editing, and no selection is kept.
            this.ultraTree1.ViewStyle = Infragistics.Win.UltraWinTree.ViewStyle.Grid;
            this.ultraTree1.Indent = 10;
            this.ultraTree1.Override.CellClickAction = CellClickAction.EditCell;
            this.ultraTree1.Override.SelectionType = SelectType.None;
            this.ultraTree1.ColumnSettings.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraTree1.ColumnSettings.CellAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.ultraTree1.ColumnSettings.LabelPosition = Infragistics.Win.UltraWinTree.NodeLayoutLabelPosition.None;

            UltraTreeColumnSet rootColumnSet = this.ultraTree1.ColumnSettings.RootColumnSet;
            _colValue = rootColumnSet.Columns.Add("Value");
            _colValue.DataType = typeof(Object);
            // Preferred width is half the tree width; with the designer width of 424 this gives
            // 212 pixels.
            _colValue.LayoutInfo.PreferredCellSize = new Size(this.ultraTree1.Width / 2, 0);
            // Full editing lets the user change any heading; the cell holds an object, which the
            // OK handler converts to a string.
            _colValue.AllowCellEdit = Infragistics.Win.UltraWinTree.AllowCellEdit.Full;
        }

        /// <summary>
        /// Runs on the form's Load event, wired in InitializeComponent, and builds five root nodes
        /// whose positions the OK handler reads back one for one.
        /// </summary>
        private void EditTitles_Load(object sender, EventArgs e)
        {
            string[] sReportName = new string[15];
            // Each index below maps to one report heading, as laid out in GetCalmeviaReportTitles.
            sReportName = GetCalmeviaReportTitles();

            // Root 0 holds index 0; its four children take indices 1, 4, 7 and 8, and the first
            // two children each get two leaves, indices 2 and 3, then 5 and 6.
            UltraTreeNode nLeveResources = ultraTree1.Nodes.Add(null, "");
            nLeveResources.SetCellValue(_colValue, sReportName[0]);
            // Colours mark depth: DarkKhaki for top headings, PaleGoldenrod for the second level,
            // LightYellow for leaves and Gainsboro for the tax rows.
            nLeveResources.Override.NodeAppearance.BackColor = Color.DarkKhaki;

           
            UltraTreeNode Revenue = new UltraTreeNode();
            nLeveResources.Nodes.Add(Revenue);
            Revenue.SetCellValue(_colValue, sReportName[1]);
            Revenue.Override.NodeAppearance.BackColor = Color.PaleGoldenrod;

            UltraTreeNode N_Sale_Proceed = new UltraTreeNode();
            Revenue.Nodes.Add(N_Sale_Proceed);
            N_Sale_Proceed.SetCellValue(_colValue, sReportName[2]);
            N_Sale_Proceed.Override.NodeAppearance.BackColor = Color.LightYellow;


            UltraTreeNode Lessing_cost = new UltraTreeNode();
            Revenue.Nodes.Add(Lessing_cost);
            Lessing_cost.SetCellValue(_colValue, sReportName[3]);
            Lessing_cost.Override.NodeAppearance.BackColor = Color.LightYellow;
            
            UltraTreeNode N_Rental_Income = new UltraTreeNode();
            nLeveResources.Nodes.Add(N_Rental_Income);
            N_Rental_Income.SetCellValue(_colValue, sReportName[4]);
            N_Rental_Income.Override.NodeAppearance.BackColor = Color.PaleGoldenrod;

            UltraTreeNode Rental_Income = new UltraTreeNode();
            N_Rental_Income.Nodes.Add(Rental_Income);
            Rental_Income.SetCellValue(_colValue, sReportName[5]);
            Rental_Income.Override.NodeAppearance.BackColor = Color.LightYellow;


            UltraTreeNode Less_rental_costs = new UltraTreeNode();
            N_Rental_Income.Nodes.Add(Less_rental_costs);
            Less_rental_costs.SetCellValue(_colValue, sReportName[6]);
            Less_rental_costs.Override.NodeAppearance.BackColor = Color.LightYellow;

            UltraTreeNode Other_Income = new UltraTreeNode();
            nLeveResources.Nodes.Add(Other_Income);
            Other_Income.SetCellValue(_colValue, sReportName[7]);
            Other_Income.Override.NodeAppearance.BackColor = Color.PaleGoldenrod;


            UltraTreeNode TAX_Collected = new UltraTreeNode();
            nLeveResources.Nodes.Add(TAX_Collected);
            TAX_Collected.SetCellValue(_colValue, sReportName[8]);
            TAX_Collected.Override.NodeAppearance.BackColor = Color.Gainsboro;
            
            
            // Root 1 holds index 9 with children 10 to 13; roots 2 and 3 then take indices 14 and
            // 15, matching Nodes[2] and Nodes[3] on OK.
            UltraTreeNode eExpense = ultraTree1.Nodes.Add(null, "");
            eExpense.SetCellValue(_colValue, sReportName[9]);
            eExpense.Override.NodeAppearance.BackColor = Color.DarkKhaki;
            

            UltraTreeNode ex_Land_Costs = new UltraTreeNode();
            eExpense.Nodes.Add(ex_Land_Costs);
            ex_Land_Costs.SetCellValue(_colValue, sReportName[10]);
            ex_Land_Costs.Override.NodeAppearance.BackColor = Color.PaleGoldenrod;


            UltraTreeNode ex_Development_Costs = new UltraTreeNode();
            eExpense.Nodes.Add(ex_Development_Costs);
            ex_Development_Costs.SetCellValue(_colValue, sReportName[11]);
            ex_Development_Costs.Override.NodeAppearance.BackColor = Color.PaleGoldenrod;

            UltraTreeNode ex_Operating_Costs = new UltraTreeNode();
            eExpense.Nodes.Add(ex_Operating_Costs);
            ex_Operating_Costs.SetCellValue(_colValue, sReportName[12]);
            ex_Operating_Costs.Override.NodeAppearance.BackColor = Color.PaleGoldenrod;


            UltraTreeNode ex_TAX_Paid = new UltraTreeNode();
            eExpense.Nodes.Add(ex_TAX_Paid);
            ex_TAX_Paid.SetCellValue(_colValue, sReportName[13]);
            ex_TAX_Paid.Override.NodeAppearance.BackColor = Color.Gainsboro;


            UltraTreeNode ex_TAX_Refund = ultraTree1.Nodes.Add(null, "");
            ex_TAX_Refund.SetCellValue(_colValue, sReportName[14]);
            ex_TAX_Refund.Override.NodeAppearance.BackColor = Color.Gainsboro;
           
            UltraTreeNode ex_Financing = ultraTree1.Nodes.Add(null, "");
            ex_Financing.SetCellValue(_colValue, sReportName[15]);
            ex_Financing.Override.NodeAppearance.BackColor = Color.DarkKhaki;

            // The fifth root shows a fixed text rather than a value read from the reports.
            UltraTreeNode ex_Maintenance = ultraTree1.Nodes.Add(null, "");
            ex_Maintenance.SetCellValue(_colValue, "Maintenance");
            ex_Maintenance.Override.NodeAppearance.BackColor = Color.DarkKhaki; 

            // Expanding all nodes puts every heading in view for editing.
            ultraTree1.ExpandAll();
             
        }
        /// <summary>
        /// Returns 16 headings in the order EditTitles_Load places them. The locals are declared
        /// outside the loops, so a later matching report overwrites an earlier one's values, and a
        /// summary report leaves the financing value of an earlier DCF report in place. If no
        /// matching style contains a report, every entry stays null; if reports exist but none
        /// passes its guard, every entry is an empty string.
        /// </summary>
        public string[] GetCalmeviaReportTitles()
        {
             
            // Indices 0 to 14 can come from either report kind, while index 15 is set only from
            // DCF reports.
            string[] s = new string[16];
            try
            {
               
            string sRevenue = "";
            string sNet_Sale_Proceeds = "";
            string sTotal_Sales_Revenue = "";
            string sLess_Selling_Costs = "";

            string sNet_Rental_Income = "";
            string sRental_Income = "";
            string sLess_rental_costs = "";

            string sOther_Income = "";
            string sTAX_Collected = "";
            string sExpense = "";
            string sLand_Costs = "";
            string sDevelopment_Costs = "";
            string sOperating_Costs = "";
            string sTAX_Paid = "";
            string sTAX_Refund = "";
            string sFinancing = "";
             
            foreach (ReportStyle RS in BriveroState.Instance.CurrentProject.reportStyles)
            {
                // Only styles whose ReportBy equals the Brivero value are read; the others are
                // skipped.
                if (RS.ReportBy == Brivero.ReportTypeEnum.Brivero)
                {
                    foreach (Report Rep in RS.Reports)
                    {
                        if (Rep is SummaryReport)
                        {
                            // Item counts are checked before the fixed-index reads below, and a
                            // report whose layout fails the check contributes nothing; for
                            // example, a summary report with two top-level items is skipped.
                            if ((Rep.ReportItems.Count >= 3)
                               && (Rep.ReportItems[0].ReportItems.Count >= 4)
                               && (Rep.ReportItems[0].ReportItems[0].reportItems.Count >= 2)
                               && (Rep.ReportItems[0].ReportItems[1].reportItems.Count >= 2)
                               && (Rep.ReportItems[1].ReportItems.Count >= 4))
                            {
                                sRevenue = Rep.ReportItems[0].Description;
                                sNet_Sale_Proceeds = Rep.ReportItems[0].ReportItems[0].Description;
                                sTotal_Sales_Revenue = Rep.ReportItems[0].ReportItems[0].ReportItems[0].Description;
                                sLess_Selling_Costs = Rep.ReportItems[0].ReportItems[0].ReportItems[1].Description;

                                sNet_Rental_Income = Rep.ReportItems[0].ReportItems[1].Description;
                                sRental_Income = Rep.ReportItems[0].ReportItems[1].ReportItems[0].Description;
                                sLess_rental_costs = Rep.ReportItems[0].ReportItems[1].ReportItems[1].Description;

                                sOther_Income = Rep.ReportItems[0].ReportItems[2].Description;
                                sTAX_Collected = Rep.ReportItems[0].ReportItems[3].Description;
                                sExpense = Rep.ReportItems[1].Description;

                                sLand_Costs = Rep.ReportItems[1].ReportItems[0].Description;
                                sDevelopment_Costs = Rep.ReportItems[1].ReportItems[1].Description;
                                sOperating_Costs = Rep.ReportItems[1].ReportItems[2].Description;
                                sTAX_Paid = Rep.ReportItems[1].ReportItems[3].Description;

                                sTAX_Refund=Rep.ReportItems[2].Description;
                            }
                        }
                        else if (Rep is DCFReport)
                        {
                            // DCF reports need at least six top-level items because the financing
                            // heading is read from index 5; the other paths are the same as in the
                            // summary case.
                            if ((Rep.ReportItems.Count >= 6)
                               && (Rep.ReportItems[0].ReportItems.Count >= 4)
                               && (Rep.ReportItems[0].ReportItems[0].reportItems.Count >= 2)
                               && (Rep.ReportItems[0].ReportItems[1].reportItems.Count >= 2)
                               && (Rep.ReportItems[1].ReportItems.Count >= 4))
                            {
                                sRevenue = Rep.ReportItems[0].Description;
                                sNet_Sale_Proceeds = Rep.ReportItems[0].ReportItems[0].Description;
                                sTotal_Sales_Revenue = Rep.ReportItems[0].ReportItems[0].ReportItems[0].Description;
                                sLess_Selling_Costs = Rep.ReportItems[0].ReportItems[0].ReportItems[1].Description;

                                sNet_Rental_Income = Rep.ReportItems[0].ReportItems[1].Description;
                                sRental_Income = Rep.ReportItems[0].ReportItems[1].ReportItems[0].Description;
                                sLess_rental_costs = Rep.ReportItems[0].ReportItems[1].ReportItems[1].Description;

                                sOther_Income = Rep.ReportItems[0].ReportItems[2].Description;
                                sTAX_Collected = Rep.ReportItems[0].ReportItems[3].Description;
                                sExpense = Rep.ReportItems[1].Description;

                                sLand_Costs = Rep.ReportItems[1].ReportItems[0].Description;
                                sDevelopment_Costs = Rep.ReportItems[1].ReportItems[1].Description;
                                sOperating_Costs = Rep.ReportItems[1].ReportItems[2].Description;
                                sTAX_Paid = Rep.ReportItems[1].ReportItems[3].Description;

                                sTAX_Refund = Rep.ReportItems[2].Description;
                                sFinancing = Rep.ReportItems[5].Description;
                            }
                        }
                        // The copy into s runs after every report, not once at the end, so s holds
                        // the locals as they stand after the last report of the last matching
                        // style.
                        s[0] = sRevenue;
                        s[1] = sNet_Sale_Proceeds;
                        s[2] = sTotal_Sales_Revenue;
                        s[3] = sLess_Selling_Costs;
                        s[4] = sNet_Rental_Income;
                        s[5] = sRental_Income;
                        s[6] = sLess_rental_costs;
                        s[7] = sOther_Income;
                        s[8] = sTAX_Collected;
                        s[9] = sExpense;
                        s[10] = sLand_Costs;
                        s[11] = sDevelopment_Costs;
                        s[12] = sOperating_Costs;
                        s[13] = sTAX_Paid;
                        s[14] = sTAX_Refund; 
                        s[15] = sFinancing;
                         
                    }
                }
            }
            }
            catch (Exception err)
            {
                // A failure is logged and shown to the user, and whatever was already copied into
                // s is still returned.
                Logger.Error("ProjectSummaryPage", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
            return s;
        }

        /// <summary>
        /// Writes the headings into every summary and DCF report of each Template style, using the
        /// same item paths and guards as GetCalmeviaReportTitles. Reports whose layout fails the
        /// guard are left unchanged.
        /// </summary>
        public void SetCalmeviaReportTitles(string sRevenue,string sNet_Sale_Proceeds,string sTotal_Sales_Revenue,
                                string sLess_Selling_Costs,string sNet_Rental_Income,string sRental_Income,
                                string sLess_rental_costs,string sOther_Income,string sTAX_Collected,string sExpense,
                                string sLand_Costs,string sDevelopment_Costs,string sOperating_Costs,string sTAX_Paid,
                                string sTAX_Refund, string sFinancing, string sMaintenance)
        {
            try
            {
            // Every report that passes its guard receives the same values, so all matching reports
            // end up with the same headings.
            foreach (ReportStyle RS in BriveroState.Instance.CurrentProject.reportStyles)
            {
                if (RS.ReportBy == Brivero.ReportTypeEnum.Brivero)
                {
                    foreach (Report Rep in RS.Reports)
                    {
                        if (Rep is SummaryReport)
                        {
                            // These guards must match the ones in GetCalmeviaReportTitles, so that
                            // the same items are read and written.
                            if ((Rep.ReportItems.Count >= 3)
                               && (Rep.ReportItems[0].ReportItems.Count >= 4)
                               && (Rep.ReportItems[0].ReportItems[0].reportItems.Count >= 2)
                               && (Rep.ReportItems[0].ReportItems[1].reportItems.Count >= 2)
                               && (Rep.ReportItems[1].ReportItems.Count >= 4))
                            {
                                Rep.ReportItems[0].Description = sRevenue;
                                Rep.ReportItems[0].ReportItems[0].Description = sNet_Sale_Proceeds;
                                Rep.ReportItems[0].ReportItems[0].ReportItems[0].Description = sTotal_Sales_Revenue;
                                Rep.ReportItems[0].ReportItems[0].ReportItems[1].Description = sLess_Selling_Costs;

                                Rep.ReportItems[0].ReportItems[1].Description = sNet_Rental_Income;
                                Rep.ReportItems[0].ReportItems[1].ReportItems[0].Description = sRental_Income;
                                Rep.ReportItems[0].ReportItems[1].ReportItems[1].Description = sLess_rental_costs;

                                Rep.ReportItems[0].ReportItems[2].Description = sOther_Income;
                                Rep.ReportItems[0].ReportItems[3].Description = sTAX_Collected;
                                Rep.ReportItems[1].Description = sExpense;

                                Rep.ReportItems[1].ReportItems[0].Description = sLand_Costs;
                                Rep.ReportItems[1].ReportItems[1].Description = sDevelopment_Costs;
                                Rep.ReportItems[1].ReportItems[2].Description = sOperating_Costs;
                                Rep.ReportItems[1].ReportItems[3].Description = sTAX_Paid;

                                // Summary reports receive no financing heading; only the DCF
                                // branch writes index 5.
                                Rep.ReportItems[2].Description = sTAX_Refund;
                            }
                        }
                        else if (Rep is DCFReport)
                        {
                            // The six-item minimum covers the financing write to index 5; the
                            // other paths match the summary branch.
                            if ((Rep.ReportItems.Count >= 6)
                               && (Rep.ReportItems[0].ReportItems.Count >= 4)
                               && (Rep.ReportItems[0].ReportItems[0].reportItems.Count >= 2)
                               && (Rep.ReportItems[0].ReportItems[1].reportItems.Count >= 2)
                               && (Rep.ReportItems[1].ReportItems.Count >= 4))
                            {
                                Rep.ReportItems[0].Description = sRevenue;
                                Rep.ReportItems[0].ReportItems[0].Description = sNet_Sale_Proceeds;
                                Rep.ReportItems[0].ReportItems[0].ReportItems[0].Description = sTotal_Sales_Revenue;
                                Rep.ReportItems[0].ReportItems[0].ReportItems[1].Description = sLess_Selling_Costs;

                                Rep.ReportItems[0].ReportItems[1].Description = sNet_Rental_Income;
                                Rep.ReportItems[0].ReportItems[1].ReportItems[0].Description = sRental_Income;
                                Rep.ReportItems[0].ReportItems[1].ReportItems[1].Description = sLess_rental_costs;

                                Rep.ReportItems[0].ReportItems[2].Description = sOther_Income;
                                Rep.ReportItems[0].ReportItems[3].Description = sTAX_Collected;
                                Rep.ReportItems[1].Description = sExpense;

                                Rep.ReportItems[1].ReportItems[0].Description = sLand_Costs;
                                Rep.ReportItems[1].ReportItems[1].Description = sDevelopment_Costs;
                                Rep.ReportItems[1].ReportItems[2].Description = sOperating_Costs;
                                Rep.ReportItems[1].ReportItems[3].Description = sTAX_Paid;

                                Rep.ReportItems[2].Description = sTAX_Refund;
                                Rep.ReportItems[5].Description = sFinancing;
                            }
                        }
                    }
                }
            }
            }
            catch (Exception err)
            {
                // Descriptions written before a failure stay changed, and the remaining reports
                // are not visited.
                Logger.Error("ProjectSummaryPage", err);
                BriveroState.MessageDisplay.ErrorMessageGeneral(err);
            }
        }

        /// <summary>
        /// The argument order must match the node order built in EditTitles_Load and the parameter
        /// order of SetCalmeviaReportTitles.
        /// </summary>
        private void ultraButtonOK_Click(object sender, EventArgs e)
        {
            // Each node path reads back the heading placed at the matching index in
            // EditTitles_Load, in array order; for example, Nodes[0].Nodes[1].Nodes[1] returns
            // index 6, passed as sLess_rental_costs. Convert.ToString turns a null cell into an
            // empty string.
            SetCalmeviaReportTitles(Convert.ToString(ultraTree1.Nodes[0].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[0].Nodes[0].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[0].Nodes[0].Nodes[0].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[0].Nodes[0].Nodes[1].GetCellValue(_colValue)),
                                    Convert.ToString(ultraTree1.Nodes[0].Nodes[1].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[0].Nodes[1].Nodes[0].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[0].Nodes[1].Nodes[1].GetCellValue(_colValue)),
                                    Convert.ToString(ultraTree1.Nodes[0].Nodes[2].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[0].Nodes[3].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[1].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[1].Nodes[0].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[1].Nodes[1].GetCellValue(_colValue)),
                                    Convert.ToString(ultraTree1.Nodes[1].Nodes[2].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[1].Nodes[3].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[2].GetCellValue(_colValue)), Convert.ToString(ultraTree1.Nodes[3].GetCellValue(_colValue)), "Maintenance");
            // Project windows are refreshed after the write and before the dialog closes.
            BriveroState.Shell.RefreshProjectWindows();
            Close();

        }

        private void ultraButtonCancel_Click(object sender, EventArgs e)
        {
            // Closes without writing anything, so the project's reports keep their current
            // headings.
            this.Close();
        }

        /// <summary>
        /// Frees the designer components when disposing is true, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: BeginInit/EndInit around the tree and SuspendLayout/ResumeLayout batch
        /// the setup, and the Load handler and both button clicks are wired here; the OK and Cancel
        /// buttons also carry matching DialogResult values.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.label1 = new System.Windows.Forms.Label();
            this.ultraButtonOK = new Infragistics.Win.Misc.UltraButton();
            this.ultraButtonCancel = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTree1
            // 
            appearance1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ultraTree1.Appearance = appearance1;
            this.ultraTree1.Location = new System.Drawing.Point(-1, 22);
            this.ultraTree1.Name = "ultraTree1";
            this.ultraTree1.Size = new System.Drawing.Size(424, 328);
            this.ultraTree1.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Indigo;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.label1.Location = new System.Drawing.Point(-4, -2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(425, 24);
            this.label1.TabIndex = 37;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ultraButtonOK
            // 
            this.ultraButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButtonOK.BackColorInternal = System.Drawing.SystemColors.Control;
            this.ultraButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ultraButtonOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraButtonOK.Location = new System.Drawing.Point(224, 356);
            this.ultraButtonOK.Name = "ultraButtonOK";
            this.ultraButtonOK.Size = new System.Drawing.Size(88, 24);
            this.ultraButtonOK.TabIndex = 39;
            this.ultraButtonOK.Text = "&OK";
            this.ultraButtonOK.Click += new System.EventHandler(this.ultraButtonOK_Click);
            // 
            // ultraButtonCancel
            // 
            this.ultraButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraButtonCancel.BackColorInternal = System.Drawing.SystemColors.Control;
            this.ultraButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ultraButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraButtonCancel.Location = new System.Drawing.Point(320, 356);
            this.ultraButtonCancel.Name = "ultraButtonCancel";
            this.ultraButtonCancel.Size = new System.Drawing.Size(88, 24);
            this.ultraButtonCancel.TabIndex = 38;
            this.ultraButtonCancel.Text = "Cancel";
            this.ultraButtonCancel.Click += new System.EventHandler(this.ultraButtonCancel_Click);
            // 
            // EditTitles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 400);
            this.ControlBox = false;
            this.Controls.Add(this.ultraButtonOK);
            this.Controls.Add(this.ultraButtonCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ultraTree1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "EditTitles";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EditTemplate Titles";
            this.Load += new System.EventHandler(this.EditTitles_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
