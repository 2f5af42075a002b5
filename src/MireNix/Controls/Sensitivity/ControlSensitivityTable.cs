/*
 * Lets the user set up a two-way sensitivity table for a project and shows its 7 by 7 result
 * matrix in a grid. Setting ProjectData binds the control to the project's SensitivityTable, fills
 * the selector combos and calls InitaliseDefaults, which copies model values into the editors and
 * refreshes each drop-down caption. The four drop-down buttons open popup panels whose editors
 * write straight into the table's display lines, horizontal and vertical axes and timing
 * variation. The horizontal and vertical buttons share one axis panel, and handlers tell the axes
 * apart by whether the horizontal button is dropped down. Calculate runs the table's calculation,
 * and its UpdateProgress and CalculationFinished events drive the progress bar and fill the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Model;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Brivero;
using C1.Win.C1FlexGrid;

namespace MireNix.Controls.Sensitivity
{
    /// <summary>
    /// Most handlers dereference senTbl, so ProjectData must be set before the user works with the
    /// editors.
    /// </summary>
    public class ControlSensitivityTable : ControlBase
    {
        /// <summary>
        /// Builds the designer layout only; model data arrives later through ProjectData.
        /// </summary>
        public ControlSensitivityTable()
        {
            InitializeComponent();
        }

        #region "Privata Members"
        /// <summary>
        /// Supplies the ledger and transactions that feed the account and timing selectors; it
        /// stays null until ProjectData receives a non-null value, and the selector loaders return
        /// early while it is null.
        /// </summary>
        private Project project = null;
        /// <summary>
        /// Taken from project; it holds every setting edited here and the results that the display
        /// methods read back.
        /// </summary>
        private SensitivityTable senTbl;

        /// <summary>
        /// Becomes true after the first CalculationFinished; until then, changing a display line
        /// only updates the model and does not redraw the grid.
        /// </summary>
        private bool resultsCalculated = false;
        #endregion

        #region "Designer Members"
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraButton reset;
        /// <summary>
        /// Runs from -20 to 20; each step is multiplied by timingTick to give the timing shift.
        /// </summary>
        private System.Windows.Forms.TrackBar timingChangeDuration;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor timingSelection;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor displayLine3;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor displayLine2;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor displayLine1;
        private Infragistics.Win.Misc.UltraButton calculate;
        /// <summary>
        /// Row 0 and column 0 hold the axis percentages, rows and columns 1 to 7 hold the matrix,
        /// and four summary rows are appended below.
        /// </summary>
        public C1.Win.C1FlexGrid.C1FlexGrid grid;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;
        private Infragistics.Win.Misc.UltraLabel ultraLabel9;
        private Infragistics.Win.Misc.UltraDropDownButton uddOutput;
        private System.Windows.Forms.Panel panelDisplayLines;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraPopupControlContainer upccDisplayLines;
        private System.Windows.Forms.Panel panelTiming;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        private Infragistics.Win.Misc.UltraDropDownButton uddHorAxis;
        private Infragistics.Win.Misc.UltraDropDownButton uddVerAxis;
        private Infragistics.Win.Misc.UltraDropDownButton uddTiming;
        private Infragistics.Win.Misc.UltraPopupControlContainer upccTiming;
        private System.Windows.Forms.Panel panel1;
        private Infragistics.Win.UltraWinProgressBar.UltraProgressBar progressBar;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.Misc.UltraLabel scrollDisplay;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor timingMonth;
        /// <summary>
        /// Number of timingMonth units that each track bar step stands for, from 1 to 100.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor timingTick;
        private Infragistics.Win.Misc.UltraLabel lblPercentageChange;
        private Infragistics.Win.Misc.UltraGroupBox grpVariations;
        private System.Windows.Forms.Panel panelAxis;
        /// <summary>
        /// Deviation span in percent, from -100 to 100; the model stores it divided by 100.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor axisChange;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor axisSelection;
        /// <summary>
        /// Shared by the horizontal and vertical axis buttons; each DroppingDown handler attaches
        /// it to its own button and each ClosedUp handler detaches it.
        /// </summary>
        private Infragistics.Win.Misc.UltraPopupControlContainer upccAxis;
        /// <summary>
        /// Enabled only when the chosen axis item is a Transaction; each edit goes to whichever
        /// axis is open.
        /// </summary>
        private C1.Win.C1FlexGrid.C1FlexGrid gridTransactionModifications;
        #endregion

        #region "Component Designer generated code"
        /// <summary>
        /// panel2, docked at the top, holds the four drop-down buttons and the Calculate and Reset
        /// strip; panel3 fills the rest with the results grid; the three popup panels start hidden
        /// and appear only through their popup containers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelAxis = new System.Windows.Forms.Panel();
            this.grpVariations = new Infragistics.Win.Misc.UltraGroupBox();
            this.gridTransactionModifications = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.axisSelection = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.axisChange = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblPercentageChange = new Infragistics.Win.Misc.UltraLabel();
            this.panelDisplayLines = new System.Windows.Forms.Panel();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.displayLine1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
            this.displayLine2 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.displayLine3 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.uddOutput = new Infragistics.Win.Misc.UltraDropDownButton();
            this.upccDisplayLines = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.uddVerAxis = new Infragistics.Win.Misc.UltraDropDownButton();
            this.uddHorAxis = new Infragistics.Win.Misc.UltraDropDownButton();
            this.uddTiming = new Infragistics.Win.Misc.UltraDropDownButton();
            this.upccTiming = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.panelTiming = new System.Windows.Forms.Panel();
            this.timingTick = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.timingMonth = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.timingSelection = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.timingChangeDuration = new System.Windows.Forms.TrackBar();
            this.scrollDisplay = new Infragistics.Win.Misc.UltraLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.progressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
            this.reset = new Infragistics.Win.Misc.UltraButton();
            this.calculate = new Infragistics.Win.Misc.UltraButton();
            this.upccAxis = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panel2.SuspendLayout();
            this.panelAxis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpVariations)).BeginInit();
            this.grpVariations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTransactionModifications)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axisSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axisChange)).BeginInit();
            this.panelDisplayLines.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.displayLine1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.displayLine2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.displayLine3)).BeginInit();
            this.panelTiming.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timingTick)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timingMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timingSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timingChangeDuration)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.panelAxis);
            this.panel2.Controls.Add(this.panelDisplayLines);
            this.panel2.Controls.Add(this.uddOutput);
            this.panel2.Controls.Add(this.uddVerAxis);
            this.panel2.Controls.Add(this.uddHorAxis);
            this.panel2.Controls.Add(this.uddTiming);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.panelTiming);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(564, 144);
            this.panel2.TabIndex = 1;
            // 
            // panelAxis
            // 
            this.panelAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelAxis.Controls.Add(this.grpVariations);
            this.panelAxis.Controls.Add(this.ultraLabel2);
            this.panelAxis.Controls.Add(this.axisSelection);
            this.panelAxis.Controls.Add(this.axisChange);
            this.panelAxis.Controls.Add(this.lblPercentageChange);
            this.panelAxis.Location = new System.Drawing.Point(192, 6);
            this.panelAxis.Name = "panelAxis";
            this.panelAxis.Size = new System.Drawing.Size(474, 120);
            this.panelAxis.TabIndex = 53;
            this.panelAxis.Visible = false;
            // 
            // grpVariations
            // 
            this.grpVariations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpVariations.Controls.Add(this.gridTransactionModifications);
            this.grpVariations.Location = new System.Drawing.Point(6, 48);
            this.grpVariations.Name = "grpVariations";
            this.grpVariations.Size = new System.Drawing.Size(462, 66);
            this.grpVariations.SupportThemes = false;
            this.grpVariations.TabIndex = 21;
            this.grpVariations.Text = "Transaction modification";
            // 
            // gridTransactionModifications
            // 
            this.gridTransactionModifications.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gridTransactionModifications.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.gridTransactionModifications.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridTransactionModifications.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gridTransactionModifications.ColumnInfo = "6,0,0,0,0,85,Columns:0{Caption:\"%\";DataType:System.Double;Format:\"p\";TextAlign:RightCenter;TextAlignFixed:CenterCenter;}\t1{Caption:" + CommonSettings.strDOLLAR + "'s\";DataType:System.Decimal;Format:\"c\";TextAlign:RightCenter;TextAlignFixed:CenterCenter;}\t2{Caption:\"Unit or Area\";DataType:System.Int32;TextAlign:RightCenter;TextAlignFixed:CenterCenter;}\t3{Caption:\"Length\";TextAlignFixed:CenterCenter;}\t4{Caption:\"Width\";TextAlignFixed:CenterCenter;}\t5{Caption:\"Height\";TextAlignFixed:CenterCenter;}\t";
            this.gridTransactionModifications.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTransactionModifications.Location = new System.Drawing.Point(3, 16);
            this.gridTransactionModifications.Name = "gridTransactionModifications";
            this.gridTransactionModifications.Rows.Count = 2;
            this.gridTransactionModifications.Size = new System.Drawing.Size(456, 47);
            this.gridTransactionModifications.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Microsoft Sans Serif, 8.25pt;}\tFixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.gridTransactionModifications.TabIndex = 0;
            this.gridTransactionModifications.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.c1FlexGrid1_AfterEdit);
            // 
            // ultraLabel2
            // 
            appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel2.Appearance = appearance1;
            this.ultraLabel2.Location = new System.Drawing.Point(6, 0);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(126, 24);
            this.ultraLabel2.TabIndex = 17;
            this.ultraLabel2.Text = "Account or Transaction";
            // 
            // axisSelection
            // 
            this.axisSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.axisSelection.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.axisSelection.Location = new System.Drawing.Point(132, 0);
            this.axisSelection.Name = "axisSelection";
            this.axisSelection.Size = new System.Drawing.Size(336, 21);
            this.axisSelection.TabIndex = 11;
            this.axisSelection.SelectionChangeCommitted += new System.EventHandler(this.axisSelection_SelectionChangeCommitted);
            // 
            // axisChange
            // 
            this.axisChange.Location = new System.Drawing.Point(132, 24);
            this.axisChange.MaskInput = "nnn%";
            this.axisChange.MaxValue = 100;
            this.axisChange.MinValue = -100;
            this.axisChange.Name = "axisChange";
            this.axisChange.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.axisChange.Size = new System.Drawing.Size(78, 21);
            this.axisChange.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.axisChange.TabIndex = 16;
            this.axisChange.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextControl;
            this.axisChange.ValueChanged += new System.EventHandler(this.axisChange_ValueChanged);
            // 
            // lblPercentageChange
            // 
            appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.lblPercentageChange.Appearance = appearance2;
            this.lblPercentageChange.Location = new System.Drawing.Point(6, 24);
            this.lblPercentageChange.Name = "lblPercentageChange";
            this.lblPercentageChange.Size = new System.Drawing.Size(126, 24);
            this.lblPercentageChange.TabIndex = 18;
            this.lblPercentageChange.Text = "Deviation span";
            // 
            // panelDisplayLines
            // 
            this.panelDisplayLines.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDisplayLines.Controls.Add(this.ultraLabel8);
            this.panelDisplayLines.Controls.Add(this.displayLine1);
            this.panelDisplayLines.Controls.Add(this.ultraLabel1);
            this.panelDisplayLines.Controls.Add(this.ultraLabel9);
            this.panelDisplayLines.Controls.Add(this.displayLine2);
            this.panelDisplayLines.Controls.Add(this.displayLine3);
            this.panelDisplayLines.Location = new System.Drawing.Point(84, 24);
            this.panelDisplayLines.Name = "panelDisplayLines";
            this.panelDisplayLines.Size = new System.Drawing.Size(276, 84);
            this.panelDisplayLines.TabIndex = 52;
            this.panelDisplayLines.Visible = false;
            // 
            // ultraLabel8
            // 
            appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel8.Appearance = appearance3;
            this.ultraLabel8.Location = new System.Drawing.Point(6, 30);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(60, 24);
            this.ultraLabel8.TabIndex = 10;
            this.ultraLabel8.Text = "Line 2";
            // 
            // displayLine1
            // 
            this.displayLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.displayLine1.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.displayLine1.Location = new System.Drawing.Point(66, 6);
            this.displayLine1.Name = "displayLine1";
            this.displayLine1.Size = new System.Drawing.Size(202, 21);
            this.displayLine1.TabIndex = 7;
            this.displayLine1.SelectionChangeCommitted += new System.EventHandler(this.displayLine1_SelectionChangeCommitted);
            // 
            // ultraLabel1
            // 
            appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel1.Appearance = appearance4;
            this.ultraLabel1.Location = new System.Drawing.Point(6, 6);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(60, 24);
            this.ultraLabel1.TabIndex = 1;
            this.ultraLabel1.Text = "Line 1";
            // 
            // ultraLabel9
            // 
            appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel9.Appearance = appearance5;
            this.ultraLabel9.Location = new System.Drawing.Point(6, 54);
            this.ultraLabel9.Name = "ultraLabel9";
            this.ultraLabel9.Size = new System.Drawing.Size(60, 24);
            this.ultraLabel9.TabIndex = 11;
            this.ultraLabel9.Text = "Line 3";
            // 
            // displayLine2
            // 
            this.displayLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.displayLine2.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.displayLine2.Location = new System.Drawing.Point(66, 30);
            this.displayLine2.Name = "displayLine2";
            this.displayLine2.Size = new System.Drawing.Size(202, 21);
            this.displayLine2.TabIndex = 8;
            this.displayLine2.SelectionChangeCommitted += new System.EventHandler(this.displayLine2_SelectionChangeCommitted);
            // 
            // displayLine3
            // 
            this.displayLine3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.displayLine3.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.displayLine3.Location = new System.Drawing.Point(66, 54);
            this.displayLine3.Name = "displayLine3";
            this.displayLine3.Size = new System.Drawing.Size(202, 21);
            this.displayLine3.TabIndex = 9;
            this.displayLine3.SelectionChangeCommitted += new System.EventHandler(this.displayLine3_SelectionChangeCommitted);
            // 
            // uddOutput
            // 
            this.uddOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            appearance6.TextHAlign = Infragistics.Win.HAlign.Left;
            this.uddOutput.Appearance = appearance6;
            this.uddOutput.Location = new System.Drawing.Point(6, 6);
            this.uddOutput.Name = "uddOutput";
            this.uddOutput.PopupItemKey = "panelDisplayLines";
            this.uddOutput.PopupItemProvider = this.upccDisplayLines;
            this.uddOutput.Size = new System.Drawing.Size(552, 24);
            this.uddOutput.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            this.uddOutput.TabIndex = 51;
            this.uddOutput.Text = "Output";
            this.uddOutput.ClosedUp += new System.EventHandler(this.uddOutput_ClosedUp);
            this.uddOutput.DroppingDown += new System.ComponentModel.CancelEventHandler(this.uddOutput_DroppingDown);
            // 
            // upccDisplayLines
            // 
            this.upccDisplayLines.PopupControl = this.panelDisplayLines;
            // 
            // uddVerAxis
            // 
            this.uddVerAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            appearance7.TextHAlign = Infragistics.Win.HAlign.Left;
            this.uddVerAxis.Appearance = appearance7;
            this.uddVerAxis.Location = new System.Drawing.Point(6, 54);
            this.uddVerAxis.Name = "uddVerAxis";
            this.uddVerAxis.Size = new System.Drawing.Size(552, 24);
            this.uddVerAxis.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            this.uddVerAxis.TabIndex = 57;
            this.uddVerAxis.Text = "Vertical [Y-Axis]";
            this.uddVerAxis.ClosedUp += new System.EventHandler(this.uddVerAxis_ClosedUp);
            this.uddVerAxis.DroppingDown += new System.ComponentModel.CancelEventHandler(this.uddVerAxis_DroppingDown);
            // 
            // uddHorAxis
            // 
            this.uddHorAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            appearance8.TextHAlign = Infragistics.Win.HAlign.Left;
            this.uddHorAxis.Appearance = appearance8;
            this.uddHorAxis.Location = new System.Drawing.Point(6, 30);
            this.uddHorAxis.Name = "uddHorAxis";
            this.uddHorAxis.Size = new System.Drawing.Size(552, 24);
            this.uddHorAxis.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            this.uddHorAxis.TabIndex = 56;
            this.uddHorAxis.Text = "Horizontal [X-Axis]";
            this.uddHorAxis.ClosedUp += new System.EventHandler(this.uddHorAxis_ClosedUp);
            this.uddHorAxis.DroppingDown += new System.ComponentModel.CancelEventHandler(this.uddHorAxis_DroppingDown);
            // 
            // uddTiming
            // 
            this.uddTiming.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            appearance9.TextHAlign = Infragistics.Win.HAlign.Left;
            this.uddTiming.Appearance = appearance9;
            this.uddTiming.Location = new System.Drawing.Point(6, 78);
            this.uddTiming.Name = "uddTiming";
            this.uddTiming.PopupItemKey = "panelTiming";
            this.uddTiming.PopupItemProvider = this.upccTiming;
            this.uddTiming.Size = new System.Drawing.Size(552, 24);
            this.uddTiming.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            this.uddTiming.TabIndex = 58;
            this.uddTiming.Text = "Timing";
            this.uddTiming.ClosedUp += new System.EventHandler(this.uddTiming_ClosedUp);
            this.uddTiming.DroppingDown += new System.ComponentModel.CancelEventHandler(this.uddTiming_DroppingDown);
            // 
            // upccTiming
            // 
            this.upccTiming.PopupControl = this.panelTiming;
            // 
            // panelTiming
            // 
            this.panelTiming.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTiming.Controls.Add(this.timingTick);
            this.panelTiming.Controls.Add(this.ultraLabel5);
            this.panelTiming.Controls.Add(this.timingMonth);
            this.panelTiming.Controls.Add(this.ultraLabel10);
            this.panelTiming.Controls.Add(this.timingSelection);
            this.panelTiming.Controls.Add(this.timingChangeDuration);
            this.panelTiming.Controls.Add(this.scrollDisplay);
            this.panelTiming.Location = new System.Drawing.Point(18, 132);
            this.panelTiming.Name = "panelTiming";
            this.panelTiming.Size = new System.Drawing.Size(408, 114);
            this.panelTiming.TabIndex = 55;
            this.panelTiming.Visible = false;
            // 
            // timingTick
            // 
            this.timingTick.Location = new System.Drawing.Point(192, 30);
            this.timingTick.MaskInput = "nnn";
            this.timingTick.MaxValue = 100;
            this.timingTick.MinValue = 1;
            this.timingTick.Name = "timingTick";
            this.timingTick.Size = new System.Drawing.Size(60, 21);
            this.timingTick.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.timingTick.TabIndex = 21;
            this.timingTick.Value = 1;
            this.timingTick.ValueChanged += new System.EventHandler(this.timingTick_ValueChanged);
            // 
            // ultraLabel5
            // 
            appearance10.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel5.Appearance = appearance10;
            this.ultraLabel5.Location = new System.Drawing.Point(6, 30);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(186, 24);
            this.ultraLabel5.TabIndex = 20;
            this.ultraLabel5.Text = "Duration: Each tick represents?";
            // 
            // timingMonth
            // 
            this.timingMonth.DropDownListWidth = -1;
            this.timingMonth.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.timingMonth.Location = new System.Drawing.Point(258, 30);
            this.timingMonth.Name = "timingMonth";
            this.timingMonth.Size = new System.Drawing.Size(90, 21);
            this.timingMonth.TabIndex = 19;
            this.timingMonth.SelectionChangeCommitted += new System.EventHandler(this.timingMonth_SelectionChangeCommitted);
            // 
            // ultraLabel10
            // 
            appearance11.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel10.Appearance = appearance11;
            this.ultraLabel10.Location = new System.Drawing.Point(6, 6);
            this.ultraLabel10.Name = "ultraLabel10";
            this.ultraLabel10.Size = new System.Drawing.Size(60, 24);
            this.ultraLabel10.TabIndex = 18;
            this.ultraLabel10.Text = "Selection";
            // 
            // timingSelection
            // 
            this.timingSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.timingSelection.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.timingSelection.Location = new System.Drawing.Point(72, 6);
            this.timingSelection.Name = "timingSelection";
            this.timingSelection.Size = new System.Drawing.Size(324, 21);
            this.timingSelection.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
            this.timingSelection.TabIndex = 12;
            this.timingSelection.SelectionChangeCommitted += new System.EventHandler(this.timingSelection_SelectionChangeCommitted);
            this.timingSelection.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.timingSelection_BeforeDropDown);
            // 
            // timingChangeDuration
            // 
            this.timingChangeDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.timingChangeDuration.AutoSize = false;
            this.timingChangeDuration.Location = new System.Drawing.Point(84, 60);
            this.timingChangeDuration.Maximum = 20;
            this.timingChangeDuration.Minimum = -20;
            this.timingChangeDuration.Name = "timingChangeDuration";
            this.timingChangeDuration.Size = new System.Drawing.Size(318, 42);
            this.timingChangeDuration.TabIndex = 13;
            this.timingChangeDuration.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.timingChangeDuration.Scroll += new System.EventHandler(this.timingChangeDuration_Scroll);
            // 
            // scrollDisplay
            // 
            appearance12.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.scrollDisplay.Appearance = appearance12;
            this.scrollDisplay.Location = new System.Drawing.Point(6, 60);
            this.scrollDisplay.Name = "scrollDisplay";
            this.scrollDisplay.Size = new System.Drawing.Size(78, 42);
            this.scrollDisplay.TabIndex = 18;
            this.scrollDisplay.Text = "0 Months";
            this.scrollDisplay.WrapText = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.progressBar);
            this.panel1.Controls.Add(this.reset);
            this.panel1.Controls.Add(this.calculate);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 108);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(564, 36);
            this.panel1.TabIndex = 59;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point(0, 30);
            this.progressBar.Maximum = 49;
            this.progressBar.Minimum = 1;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(564, 6);
            this.progressBar.TabIndex = 44;
            this.progressBar.Text = "[Formatted]";
            this.progressBar.TextVisible = false;
            this.progressBar.Value = 25;
            this.progressBar.Visible = false;
            // 
            // reset
            // 
            this.reset.Location = new System.Drawing.Point(96, 0);
            this.reset.Name = "reset";
            this.reset.Size = new System.Drawing.Size(60, 24);
            this.reset.TabIndex = 19;
            this.reset.Text = "Reset";
            this.reset.Click += new System.EventHandler(this.reset_Click);
            // 
            // calculate
            // 
            this.calculate.Location = new System.Drawing.Point(6, 0);
            this.calculate.Name = "calculate";
            this.calculate.Size = new System.Drawing.Size(84, 24);
            this.calculate.TabIndex = 4;
            this.calculate.Text = "Calculate";
            this.calculate.Click += new System.EventHandler(this.calculate_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.grid);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 144);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(564, 246);
            this.panel3.TabIndex = 2;
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.RestrictCols;
            this.grid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.grid.ColumnInfo = "8,1,0,0,0,85,Columns:0{Width:40;}\t";
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.grid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 8;
            this.grid.Size = new System.Drawing.Size(564, 246);
            this.grid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Microsoft Sans Serif, 8.25pt;}\tFixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\tCustomStyle1{BackColor:Cornsilk;}\tCustomStyle2{Font:Microsoft Sans Serif, 8.25pt;BackColor:255, 255, 192;TextAlign:RightCenter;TextEffect:Flat;Display:Stack;}\t");
            this.grid.TabIndex = 2;
            // 
            // ControlSensitivityTable
            // 
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Name = "ControlSensitivityTable";
            this.Size = new System.Drawing.Size(564, 390);
            this.panel2.ResumeLayout(false);
            this.panelAxis.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpVariations)).EndInit();
            this.grpVariations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridTransactionModifications)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axisSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axisChange)).EndInit();
            this.panelDisplayLines.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.displayLine1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.displayLine2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.displayLine3)).EndInit();
            this.panelTiming.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timingTick)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timingMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timingSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timingChangeDuration)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region "Public Interface"
        /// <summary>
        /// Needed to pass data to this control
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Project ProjectData
        {
            // Setter only; a null value is ignored and leaves any earlier binding in place.
            set
            {
                if (value != null)
                {
                    this.project = value;
                    // Every edit and every result flows through this table instance.
                    this.senTbl = value.SensitivityTable;

                    // The display line combos are filled before InitaliseDefaults, which selects
                    // into these items by index.
                    CalmeviaEnum.LoadEnumIntoComboItem(typeof(SensitivitySelectionEnum), this.displayLine1);
                    CalmeviaEnum.LoadEnumIntoComboItem(typeof(SensitivitySelectionEnum), this.displayLine2);
                    CalmeviaEnum.LoadEnumIntoComboItem(typeof(SensitivitySelectionEnum), this.displayLine3);
                    // uddTiming_DroppingDown later uses the enum's numeric value as the index into
                    // these items.
                    CalmeviaEnum.LoadEnumIntoComboItem(typeof(Brivero.DCF.RatePerEnum), this.timingMonth);

                    this.InitaliseDefaults();

                    // Subscribed after the defaults are set; Dispose removes both handlers.
                    senTbl.UpdateProgress += new EventHandler(senTbl_UpdateProgress);
                    senTbl.CalculationFinished += new EventHandler(senTbl_CalculationFinished);
                }
            }
        }

        /// <summary>
        /// Copies the model's display line choices into the editors, resets the axis and timing
        /// editors and refreshes the captions; Reset also calls it after the model is
        /// reinitialised.
        /// </summary>
        public void InitaliseDefaults()
        {
            // With the designer range of -20 to 20 this yields 0, the no-change position.
            int midPoint = this.DetermineTrackBarMidpoint(this.timingChangeDuration);
            
            this.displayLine1.SelectedIndex = senTbl.DisplayLine1.DisplayLineIndex;
            this.displayLine2.SelectedIndex = senTbl.DisplayLine2.DisplayLineIndex;
            this.displayLine3.SelectedIndex = senTbl.DisplayLine3.DisplayLineIndex;

            this.axisSelection.SelectedIndex = 0;
            this.timingSelection.SelectedIndex = 0;

            //Monthly by default
            this.timingMonth.SelectedIndex = 2;
            // One unit per tick.
            this.timingTick.Value = 1;
            this.timingChangeDuration.Value = midPoint;

            //Force events to fire for default init
            uddOutput_ClosedUp(null, null);
            // The handlers are called directly with null arguments only to rebuild the button
            // captions from the model; none of them reads sender or e.
            uddHorAxis_ClosedUp(null, null);
            uddVerAxis_ClosedUp(null, null);
            uddTiming_ClosedUp(null, null);
            // Recomputes the scroll label and writes the resulting shift into
            // TimingVariations.Changed, so the model matches the reset track bar.
            this.timingChangeDuration_Scroll(null, null);
        }
        #endregion

        #region "Override methods"
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (senTbl != null)
                {
                    // A new delegate over the same method and instance compares equal, so this
                    // removes the handlers added in ProjectData and the table stops referring to
                    // this control.
                    senTbl.UpdateProgress -= new EventHandler(senTbl_UpdateProgress);
                    senTbl.CalculationFinished -= new EventHandler(senTbl_CalculationFinished);
                }
                this.senTbl = null;
                this.project = null;
                if ((components != null))
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region "Private Actions"
        /// <summary>
        /// Shows the progress bar over the table's progress range, runs the calculation and hides
        /// the bar again in finally, even if the calculation throws.
        /// </summary>
        private void calculate_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                this.progressBar.Minimum = this.senTbl.minProgress;
                // The range comes from the table and replaces the designer's 1 to 49.
                this.progressBar.Maximum = this.senTbl.maxProgress;

                this.progressBar.Value = 1;
                this.progressBar.Visible = true;
                
                // Repaints now so the bar and the wait cursor are visible before the calculation
                // begins.
                this.Refresh();

                // Progress and results come back through the UpdateProgress and
                // CalculationFinished handlers.
                this.senTbl.CalculateSensitivityTable();
            }
            finally
            {
                this.progressBar.Visible = false;
                this.progressBar.Value = 1;

                this.Refresh();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Restores the table's own details, then reloads the editors from those restored values;
        /// the order matters because InitaliseDefaults reads from senTbl.
        /// </summary>
        private void reset_Click(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.senTbl.InitaliseDetails();
                InitaliseDefaults();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Fills a combo with the cash ledger's expense group and then its income group, each
        /// followed by its accounts and their transactions.
        /// </summary>
        private void LoadAccountSelectionDetails(Infragistics.Win.UltraWinEditors.UltraComboEditor combo)
        {
            if (project == null)
            {
                return;
            }

            MireNix.Ledger.LedgerCash ledger = project.ledger.CashAccounts;

            this.AddAccountGroup(combo, ledger.Expenses);
            this.AddAccountGroup(combo, ledger.Income);
        }

        private void AddAccountGroup(Infragistics.Win.UltraWinEditors.UltraComboEditor combo, MireNix.Ledger.AccountGroup accGrp)
        {
            // Group rows become white-on-black headers; the group object itself is the item value,
            // so selecting one makes the whole group the axis item.
            Infragistics.Win.ValueListItem item = combo.Items.Add(accGrp, accGrp.Description);

            item.Appearance.ForeColor = Color.White;
            item.Appearance.BackColor = Color.Black;

            if (accGrp.SubAccounts.Count > 0)
            {
                foreach (MireNix.Ledger.Account acc in accGrp.SubAccounts)
                {
                    this.AddAccount(combo, acc);
                }
            }
        }

        private void AddAccount(Infragistics.Win.UltraWinEditors.UltraComboEditor combo, MireNix.Ledger.Account acc)
        {
            // Accounts are indented one space and shaded; SelectedLastComboItem trims this padding
            // before matching.
            Infragistics.Win.ValueListItem item = combo.Items.Add(acc, " " + acc.Description);

            item.Appearance.BackColor = Color.PaleGoldenrod;

            if (acc.Transactions.Count > 0)
            {
                foreach (MireNix.Model.Transaction tran in acc.Transactions)
                {
                    // The type is compared by name, so TransactionSystem instances are left out,
                    // while subclasses with other names are kept.
                    if (tran.GetType().Name != "TransactionSystem")
                    {
                        this.AddTransaction(combo, tran);
                    }
                }
            }
        }

        private void AddTransaction(Infragistics.Win.UltraWinEditors.UltraComboEditor combo, MireNix.Model.Transaction tran)
        {
            // Only the part before the first '~' is shown, followed by the cost in brackets; for
            // example, a description "Rent~A" with cost 500 is listed as "  Rent (500)".
            if (tran.Description.Contains("~"))
            {
                combo.Items.Add(tran, "  " + tran.Description.Substring(0, tran.Description.IndexOf('~')) + " (" + tran.cost.ToString() + ")");
            }
            else
            {
                combo.Items.Add(tran, "  " + tran.Description + " (" + tran.cost.ToString() + ")");
            }
        }
        #endregion

        #region "Private Method"
        /// <summary>
        /// Rebuilds the whole grid from senTbl. Resetting it to 8 by 8 drops the summary rows from
        /// an earlier call; the centre row and column are then styled, and the axis labels, matrix
        /// cells and summary rows are written. Redraw is suspended throughout and restored in
        /// finally.
        /// </summary>
        private void DisplayResults()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.grid.Redraw = false;

                //Prep the grid
                this.grid.Rows.Count = 8;
                this.grid.Cols.Count = 8;

                // Row and column 4 are the middle of the 1 to 7 matrix and are highlighted; the
                // cell where they cross gets its own style.
                this.grid.Rows[4].Style = this.grid.Styles["CustomStyle1"];
                this.grid.Cols[4].Style = this.grid.Styles["CustomStyle1"];

                CellRange cr = this.grid.GetCellRange(4, 4, 4, 4);
                cr.Style = this.grid.Styles["CustomStyle2"];

                // Row 0 holds the horizontal axis labels and stays centred; matrix rows are 50
                // high so that three stacked lines fit.
                foreach(C1.Win.C1FlexGrid.Row r in this.grid.Rows)
                {
                    if (r.Index > 0)
                    {
                        r.Height = 50;
                        r.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
                    }
                    else
                    {
                        r.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
                    }
                }

                this.grid.Font = new Font(grid.Font.Name, 8.0F);
                             
                //First column and row are basically the axis labels
                this.DisplayAxis();

                //Display the variation results
                this.DisplaySensitivityResults();

                //Diplay the selected filter properties
                this.DisplayInputDataResults();
            }
            finally
            {
                this.Cursor = Cursors.Default;
                this.grid.Redraw = true;
            }
         }

        /// <summary>
        /// Entry i-1 of MatrixHorizontal goes into row 0, column i, and entry i-1 of MatrixVertical
        /// goes into row i, column 0, each times 100, so 0.1 is shown as "10%"; seven entries of
        /// each array are read.
        /// </summary>
        private void DisplayAxis()
        {
            for (int i = 1; i < 8; i++)
            {
                double hSpan = this.senTbl.MatrixHorizontal[i-1] * 100;
                double vSpan = this.senTbl.MatrixVertical[i-1] * 100;

                this.grid[0, i] = hSpan.ToString() + "%";
                this.grid[i, 0] = vSpan.ToString() + "%";
            }
        }

        /// <summary>
        /// Reads DisplayResults in row-major order, so entry 0 goes to row 1, column 1, entry 7 to
        /// row 2, column 1, and entry 48 to row 7, column 7; 49 entries are read, each with three
        /// strings, one per display line.
        /// </summary>
        private void DisplaySensitivityResults()
        {
            int indexer = 0;
            string combined = "";

            for (int row = 1; row < 8; row++)
            {
                for (int col = 1; col < 8; col++)
                {
                    // The three values are joined with line breaks; the centre cell's style stacks
                    // them.
                    combined = this.senTbl.DisplayResults[indexer][0] + "\r\n" + 
                               this.senTbl.DisplayResults[indexer][1] + "\r\n" + 
                               this.senTbl.DisplayResults[indexer][2];

                    this.grid[row, col] = combined;

                    indexer++;
                }
            }
        }

        /// <summary>
        /// Appends four caption rows under the matrix; putting the same text in columns 2 to 7 lets
        /// each row merge into one wide cell, because merging is enabled on these rows.
        /// </summary>
        private void DisplayInputDataResults()
        {
            string dispLine = this.senTbl.DisplayLineTextGrid;
            string axisH = this.senTbl.AxisHorizontal.GridDisplay;
            string axisV = this.senTbl.AxisVertical.GridDisplay;
            string timing = this.senTbl.TimingVariations.TimeGridDisplay;
            
            C1.Win.C1FlexGrid.Row row = this.grid.Rows.Add();
            row.AllowMerging = true;
            row[1] = "Outputs";
            row[2] = row[3] = row[4] = row[5] = row[6] = row[7] = dispLine;
            row.AllowResizing = true;
            row.Height = 50;
            
            row = this.grid.Rows.Add();
            row.AllowMerging = true;
            row[1] = "Horizontal axis";
            row[2] = row[3] = row[4] = row[5] = row[6] = row[7] = axisH;

            row = this.grid.Rows.Add();
            row.AllowMerging = true;
            row[1] = "Vertical axis";
            row[2] = row[3] = row[4] = row[5] = row[6] = row[7] = axisV;

            row = this.grid.Rows.Add();
            row.AllowMerging = true;
            row[1] = "Timings";
            row[2] = row[3] = row[4] = row[5] = row[6] = row[7] = timing;
        }
        #endregion

        #region "Private Events"
        /// <summary>
        /// The table passes the progress value as the sender, boxed as an int; any other sender is
        /// ignored.
        /// </summary>
        private void senTbl_UpdateProgress(object sender, EventArgs e)
        {
            if (sender is int)
            {
                int val = Convert.ToInt32(sender);

                this.progressBar.Value = val;

                // Repaints immediately so the new value shows.
                this.Refresh();
            }
        }

        /// <summary>
        /// Draws the grid, then sets the flag that lets later display line changes redraw it.
        /// </summary>
        private void senTbl_CalculationFinished(object sender, EventArgs e)
        {
            this.DisplayResults();

            this.resultsCalculated = true;
        }

        #region "Drop down changes"
        /// <summary>
        /// Stretches the popup panel to the button's width and matches the top panel's colour.
        /// </summary>
        private void uddOutput_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.upccDisplayLines.PopupControl.Width = this.uddOutput.Width;
            this.upccDisplayLines.PopupControl.BackColor = this.panel2.BackColor;
        }

        private void uddOutput_ClosedUp(object sender, EventArgs e)
        {
            // The caption is the model's summary of the chosen display lines.
            this.uddOutput.Text = this.senTbl.DisplayLineText;
        }

        /// <summary>
        /// Parses the combo text back into the enum; empty text leaves the model unchanged. After a
        /// calculation, the table's display results are reset and the grid is redrawn.
        /// </summary>
        private void displayLine1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string val = this.displayLine1.Text;

            if(val != "")
            {
                this.senTbl.DisplayLine1.DisplayLine = (SensitivitySelectionEnum) Enum.Parse(typeof(SensitivitySelectionEnum), val);
            }

            if (resultsCalculated)
            {
                this.senTbl.ResetDisplayResults();
                this.DisplayResults();
            }
        }

        /// <summary>
        /// Same as displayLine1, for the second display line.
        /// </summary>
        private void displayLine2_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string val = this.displayLine2.Text;

            if (val != "")
            {
                this.senTbl.DisplayLine2.DisplayLine = (SensitivitySelectionEnum)Enum.Parse(typeof(SensitivitySelectionEnum), val);
            }

            if (resultsCalculated)
            {
                this.senTbl.ResetDisplayResults();
                this.DisplayResults();
            }
        }

        /// <summary>
        /// Same as displayLine1, for the third display line.
        /// </summary>
        private void displayLine3_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string val = this.displayLine3.Text;

            if (val != "")
            {
                this.senTbl.DisplayLine3.DisplayLine = (SensitivitySelectionEnum)Enum.Parse(typeof(SensitivitySelectionEnum), val);
            }

            if (resultsCalculated)
            {
                this.senTbl.ResetDisplayResults();
                this.DisplayResults();
            }
        }

        /// <summary>
        /// Sets the chosen ledger item on whichever axis is open: the horizontal axis while its
        /// button is dropped down, otherwise the vertical axis. Items whose value is not a
        /// BriveroBaseItemClass are ignored.
        /// </summary>
        private void axisSelection_SelectionChangeCommitted(object sender, EventArgs e)
        {
            object data = axisSelection.SelectedItem.DataValue;

            if (data is MireNix.Base.BriveroBaseItemClass)
            {
                BriveroBaseItemClass item = (BriveroBaseItemClass) data;

                if (this.uddHorAxis.IsDroppedDown)
                {
                    this.senTbl.AxisHorizontal.Item = item;
                }
                else
                {
                    this.senTbl.AxisVertical.Item = item;
                }

                //Check if we need to enable or disable the transaction grid
                if (item is Transaction)
                {
                    this.gridTransactionModifications.Enabled = true;
                }
                else
                {
                    this.gridTransactionModifications.Enabled = false;
                }
            }
        }

        //Refresh to show latest accounts/transaction
        private void resetComboSelections()
        {
            // Cleared first so that repeated drop-downs don't add duplicate entries; the list is
            // reread from the ledger each time.
            this.axisSelection.Items.Clear();

            this.LoadAccountSelectionDetails(axisSelection);
        }

        /// <summary>
        /// Attaches the shared axis panel to the horizontal button, loads its span and item, and
        /// reloads the account list.
        /// </summary>
        private void uddHorAxis_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Load axis panel
            this.upccAxis.PopupControl = this.panelAxis;
            this.upccAxis.PopupControl.Width = this.uddHorAxis.Width;
            this.upccAxis.PopupControl.BackColor = panel2.BackColor;

            // The model stores the span as a fraction and the editor shows percent, e.g. 0.1 is
            // shown as 10. axisChange_ValueChanged is detached while the value is loaded, so
            // loading it writes nothing back to either axis.
            this.axisChange.ValueChanged -= new System.EventHandler(this.axisChange_ValueChanged);
            this.axisChange.Value = this.senTbl.AxisHorizontal.Changed * 100;
            this.axisChange.ValueChanged += new System.EventHandler(this.axisChange_ValueChanged);
            this.uddHorAxis.PopupItemKey = "panelAxis";
            this.uddHorAxis.PopupItemProvider = this.upccAxis;

            this.resetComboSelections();

            // Reselects the stored item by its description; when none is stored, the selection is
            // cleared.
            if (this.senTbl.AxisHorizontal.Item != null)
            {
                this.SelectedLastComboItem(senTbl.AxisHorizontal.Item.Description);
            }
            else
            {
                this.axisSelection.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Detaching the provider frees panelAxis for the vertical button; the caption then shows
        /// the horizontal axis summary.
        /// </summary>
        private void uddHorAxis_ClosedUp(object sender, EventArgs e)
        {
            this.uddHorAxis.PopupItemProvider = null;

            this.uddHorAxis.Text = "Horizonal [X-Axis] - " + this.senTbl.AxisHorizontal.GridDisplay;
        }

        /// <summary>
        /// Mirrors uddHorAxis_DroppingDown for the vertical axis. Here the span is loaded with
        /// axisChange_ValueChanged still attached, and that handler, finding the horizontal button
        /// closed, writes the loaded value back to the vertical axis.
        /// </summary>
        private void uddVerAxis_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Load axis panel
            this.upccAxis.PopupControl = this.panelAxis;
            this.upccAxis.PopupControl.Width = this.uddVerAxis.Width;
            this.upccAxis.PopupControl.BackColor = panel2.BackColor;

            this.axisChange.Value = this.senTbl.AxisVertical.Changed * 100;
            this.uddVerAxis.PopupItemKey = "panelAxis";
            this.uddVerAxis.PopupItemProvider = this.upccAxis;

            this.resetComboSelections();

            if (this.senTbl.AxisVertical.Item != null)
            {
                this.SelectedLastComboItem(senTbl.AxisVertical.Item.Description);
            }
            else
            {
                this.axisSelection.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Detaches the shared panel and shows the vertical axis summary in the caption.
        /// </summary>
        private void uddVerAxis_ClosedUp(object sender, EventArgs e)
        {
            this.uddVerAxis.PopupItemProvider = null;

            this.uddVerAxis.Text = "Vertical [Y-Axis]  - " + this.senTbl.AxisVertical.GridDisplay;
        }

        /// <summary>
        /// Loads the timing panel's editors from TimingVariations; the period enum's numeric value
        /// is used as the combo index.
        /// </summary>
        private void uddTiming_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Load timing panel
            this.upccTiming.PopupControl.Width = this.uddTiming.Width;
            this.upccTiming.PopupControl.BackColor = panel2.BackColor;

            this.timingMonth.SelectedIndex = (int) Enum.Parse(typeof(Brivero.DCF.RatePerEnum), this.senTbl.TimingVariations.DurationMeaning.ToString());
            // When this changes the value, timingTick_ValueChanged fires and reruns the scroll
            // handler.
            this.timingTick.Value = this.senTbl.TimingVariations.TickRepresentation;
        }

        private void uddTiming_ClosedUp(object sender, EventArgs e)
        {
            // The caption shows the model's timing summary.
            this.uddTiming.Text = "Timing - " + this.senTbl.TimingVariations.TimeGridDisplay;
        }
        #endregion

        #region "Time Scroll"
        /// <summary>
        /// Turns the track bar position into a timing shift: the position times timingTick, in
        /// units of the timingMonth text. For example, position -3 with 2 per tick gives -6, shown
        /// as "Reduced by" and -6 with an "s" added to the unit, and -6 is stored in
        /// TimingVariations.Changed.
        /// </summary>
        private void timingChangeDuration_Scroll(object sender, EventArgs e)
        {
            int val = this.timingChangeDuration.Value;

            this.CorrectSrollValue(ref val);

            string timing = this.timingMonth.Text;
            string result = "";

            // The plural is used only beyond one unit either way; 0, -1 and 1 keep the singular
            // text.
            if (val < -1 || val > 1)
            {
                this.MakePlural(ref timing);
            }
            
            if (val == 0)
            {
                result = "No change\r\n";
            }
            else if (val < 0)
            {
                result = "Reduced by\r\n";
            }
            else
            {
                result = "Increased by\r\n";
            }

            this.scrollDisplay.Text = result + val.ToString() + " " + timing;
            this.senTbl.TimingVariations.Changed = Convert.ToDouble(val);
        }

        /// <summary>
        /// Subtracts the absolute minimum from the maximum and halves the result with integer
        /// division; with the designer range of -20 to 20 that is 20 - 20 = 0. A range of 0 to 0,
        /// or a zero difference, returns 0.
        /// </summary>
        private int DetermineTrackBarMidpoint(System.Windows.Forms.TrackBar trackBar)
        {
            int minRange = trackBar.Minimum;
            int maxRange = trackBar.Maximum;
            int sum = 0;

            if (maxRange == 0 && minRange == 0)
            {
                return 0;
            } 

            sum = maxRange - Math.Abs(minRange);

            if (sum != 0)
            {
               return sum / 2;
            }

            return 0;
        }

        private void CorrectSrollValue(ref int value)
        {
            // Tick value from 1 to 100, as bounded by the numeric editor.
            int t = Convert.ToInt32(this.timingTick.Value);

            value = value * t;
        }

        /// <summary>
        /// The label is refreshed first from timingMonth's text, then the period is parsed from the
        /// same text into DurationMeaning.
        /// </summary>
        private void timingMonth_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.timingChangeDuration_Scroll(null, null);
          
            string val = this.timingMonth.Text;

            this.senTbl.TimingVariations.DurationMeaning = (Brivero.DCF.RatePerEnum)Enum.Parse(typeof(Brivero.DCF.RatePerEnum), val);
        }

        private void timingTick_ValueChanged(object sender, EventArgs e)
        {
            this.timingChangeDuration_Scroll(null, null);
        }

        /// <summary>
        /// Rebuilt on every opening so new project transactions appear; the list stays empty when
        /// no project is set, and TransactionSystem instances are skipped as in AddAccount.
        /// </summary>
        private void timingSelection_BeforeDropDown(object sender, CancelEventArgs e)
        {
            this.timingSelection.Items.Clear();

            if (this.project == null)
            {
                return;
            }

            foreach(MireNix.Model.Transaction tran in this.project.Transactions)
            {
                if (tran.GetType().Name != "TransactionSystem")
                {
                    this.timingSelection.Items.Add(tran);
                }
            }
        }

        private void timingSelection_SelectionChangeCommitted(object sender, EventArgs e)
        {
            object data = this.timingSelection.SelectedItem.DataValue;

            if (data is BriveroBaseItemClass)
            {
                BriveroBaseItemClass item = (BriveroBaseItemClass)data;
                this.senTbl.TimingVariations.Item = item;
            }
        }

        /// <summary>
        /// Appends "s" only; used for the unit text in the scroll label.
        /// </summary>
        private void MakePlural(ref string value)
        {
            value = value + "s";
        }

        #endregion

        /// <summary>
        /// Selects the first axisSelection item whose trimmed display text equals the trimmed
        /// argument; with no match, the selection is left as it is.
        /// </summary>
        private void SelectedLastComboItem(string itemToFind)
        {
            if (this.axisSelection.Items.Count > 0)
            {
                foreach (Infragistics.Win.ValueListItem vli in this.axisSelection.Items)
                {
                    if (vli.DisplayText.Trim() == itemToFind.Trim())
                    {
                        this.axisSelection.SelectedItem = vli;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The editor shows percent and the axis stores a fraction, so 25 becomes 0.25; the value
        /// goes to the horizontal axis only while its button is open, otherwise to the vertical
        /// axis.
        /// </summary>
        private void axisChange_ValueChanged(object sender, EventArgs e)
        {
            if (this.uddHorAxis.IsDroppedDown)
            {
                this.senTbl.AxisHorizontal.Changed = Convert.ToDouble(this.axisChange.Value) / 100;
            }
            else
            {
                this.senTbl.AxisVertical.Changed = Convert.ToDouble(this.axisChange.Value) / 100;
            }
        }

        /// <summary>
        /// Routes each edited column of the transaction modification grid to the matching change
        /// property on the open axis: 0 percent, 1 money, 2 unit or area, 3 length, 4 width, 5
        /// height.
        /// </summary>
        private void c1FlexGrid1_AfterEdit(object sender, RowColEventArgs e)
        {
            switch (e.Col)
            {
                case 0:
                    // Divided by 100 like axisChange, so an entry of 10 is stored as 0.1.
                    double chgPer = Convert.ToDouble(this.gridTransactionModifications[e.Row, e.Col]) / 100;
                    if (this.uddHorAxis.IsDroppedDown)
                    {
                        this.senTbl.AxisHorizontal.Changed = chgPer;
                    }
                    else
                    {
                        this.senTbl.AxisVertical.Changed = chgPer;
                    }
                    break;

                case 1:
                    decimal dollar = Convert.ToDecimal(this.gridTransactionModifications[e.Row, e.Col]);
                    if (this.uddHorAxis.IsDroppedDown)
                    {
                        this.senTbl.AxisHorizontal.ChangeDollar = dollar;
                    }
                    else
                    {
                        this.senTbl.AxisVertical.ChangeDollar = dollar;
                    }
                    break;

                case 2:
                    double unit = Convert.ToDouble(this.gridTransactionModifications[e.Row, e.Col]);
                    if (this.uddHorAxis.IsDroppedDown)
                    {
                        this.senTbl.AxisHorizontal.ChangeUnitOrArea = unit;
                    }
                    else
                    {
                        this.senTbl.AxisVertical.ChangeUnitOrArea = unit;
                    }
                    break;

                case 3:
                    double length = Convert.ToDouble(this.gridTransactionModifications[e.Row, e.Col]);
                    if (this.uddHorAxis.IsDroppedDown)
                    {
                        this.senTbl.AxisHorizontal.ChangeLength = length;
                    }
                    else
                    {
                        this.senTbl.AxisVertical.ChangeLength = length;
                    }
                    break;

                case 4:
                    double width = Convert.ToDouble(this.gridTransactionModifications[e.Row, e.Col]);
                    if (this.uddHorAxis.IsDroppedDown)
                    {
                        this.senTbl.AxisHorizontal.ChangeWidth = width;
                    }
                    else
                    {
                        this.senTbl.AxisVertical.ChangeWidth = width;
                    }
                    break;

                case 5:
                    double height = Convert.ToDouble(this.gridTransactionModifications[e.Row, e.Col]);
                    if (this.uddHorAxis.IsDroppedDown)
                    {
                        this.senTbl.AxisHorizontal.ChangeHeight = height;
                    }
                    else
                    {
                        this.senTbl.AxisVertical.ChangeHeight = height;
                    }
                    break;
            }
        }
        #endregion
    }
}
