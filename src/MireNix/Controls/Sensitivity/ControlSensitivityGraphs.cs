/*
 * Hosts a sensitivity chart above a strip of drop-down popups that set up the SensitivityGraph
 * given through SensitivityGraphData. The popups set the output line, the horizontal and vertical
 * axis items with percentage variations, and a timing variation. Each edit is written straight
 * into that graph object, which also receives the chart and raises progress and completion events
 * back here. InitaliseDefaults selects indexes in combos that ProjectData fills, so the project is
 * expected to be set before the graph data. The axis and timing lists are rebuilt from the project
 * every time they drop down. The isHorizontalXAxis flag decides which axis the shared axis panel
 * edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.C1FlexGrid;
using MireNix.Model;
using MireNix.Base;
using MireNix.Ledger;
using Brivero.DCF;

using Infragistics.Win.Misc;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinProgressBar;
using Dundas.Charting.WinControl;
using Brivero;

namespace MireNix.Controls.Sensitivity {
	/// <summary>
	/// Summary description for ControlSensitivityGraphs.
	/// </summary>
	public class ControlSensitivityGraphs : ControlBase {
		/// <summary> 
		/// Required designer variable.
		/// </summary>

		private Panel panel1;
		private UltraDropDownButton ultraDropDownButton1;
		private System.ComponentModel.IContainer components;

		private UltraComboEditor displayLine1;
		private UltraLabel ultraLabel1;

		private Panel panelGraphNo1;
		private UltraPopupControlContainer upccGraphNo1;

		private UltraButton calculate;

		private Panel panelAxis;
		private UltraLabel ultraLabel4;
		private UltraLabel ultraLabel7;
		private UltraDropDownButton ultraDropDownButton2;
		private UltraDropDownButton ultraDropDownButton3;
		private UltraDropDownButton ultraDropDownButton4;
		private Panel panelTiming;
		private UltraNumericEditor timingTick;
		private UltraLabel ultraLabel5;
		private UltraComboEditor timingMonth;
		private UltraLabel ultraLabel10;
		private UltraComboEditor timingSelection;
		private System.Windows.Forms.TrackBar timingChangeDuration;
		private UltraLabel scrollDisplay;
		private UltraPopupControlContainer upccTiming;
		private UltraProgressBar progressBar;
		private UltraPopupControlContainer upccAxis;
		/// <summary>
		/// Built in code by the constructor rather than by the designer, and handed to the graph
		/// object as its ChartItem.
		/// </summary>
		internal Chart senChart;

		private Project project;

		/// <summary>
		/// The graph model that every handler reads from and writes to; most handlers dereference
		/// it without a null check, so it must be set before the popups are used.
		/// </summary>
		private SensitivityGraph senGraphData;
		private UltraComboEditor axisSelection;
		private UltraNumericEditor axisChange;

		/// <summary>
		/// Once a calculation finishes, later output-line changes clear the displayed results so an
		/// old graph is not shown under a new output choice.
		/// </summary>
		private Boolean resultsCalculated = false;
		private Panel panelGraph;
		/// <summary>
		/// Shared by the two axis popups, which both use panelAxis; true only while the horizontal
		/// popup is open.
		/// </summary>
		private Boolean isHorizontalXAxis = false;

		public ControlSensitivityGraphs() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Docked to fill panelGraph, which itself fills the area above panel1.
			senChart = Charting.CreateChart("Chart2");
			senChart.Dock = DockStyle.Fill;
			this.panelGraph.Controls.Add(senChart);

			// The format string uses three .NET sections, for positive, negative and zero: 1234
			// shows as dollar 1,234, -1234 as (dollar 1,234), and zero as a blank.
			senChart.ChartAreas.Add ( Charting.SetChartArea ( "Graph1", 
				CommonSettings.strDOLLAR + "#,##0;(" + CommonSettings.strDOLLAR + "#,##0); ", "p" ));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Handlers are removed so the graph object's events no longer reference this control;
			// a new delegate removes the old one because delegates compare equal by target and
			// method.
			if( disposing ) {
				if (senGraphData != null) {
					senGraphData.UpdateProgress -= new EventHandler(senGraphData_UpdateProgress);
					senGraphData.CalculationFinished -= new EventHandler(senGraphData_CalculationFinished);
					senGraphData = null;
				}
				project = null;
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelGraphNo1 = new System.Windows.Forms.Panel();
			this.progressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
			this.panelAxis = new System.Windows.Forms.Panel();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
			this.axisSelection = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.axisChange = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.panelTiming = new System.Windows.Forms.Panel();
			this.timingTick = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			this.timingMonth = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
			this.timingSelection = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.timingChangeDuration = new System.Windows.Forms.TrackBar();
			this.scrollDisplay = new Infragistics.Win.Misc.UltraLabel();
			this.ultraDropDownButton4 = new Infragistics.Win.Misc.UltraDropDownButton();
			this.upccTiming = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.ultraDropDownButton3 = new Infragistics.Win.Misc.UltraDropDownButton();
			this.upccAxis = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.ultraDropDownButton2 = new Infragistics.Win.Misc.UltraDropDownButton();
			this.calculate = new Infragistics.Win.Misc.UltraButton();
			this.displayLine1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ultraDropDownButton1 = new Infragistics.Win.Misc.UltraDropDownButton();
			this.upccGraphNo1 = new Infragistics.Win.Misc.UltraPopupControlContainer(this.components);
			this.panelGraph = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panelGraphNo1.SuspendLayout();
			this.panelAxis.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axisSelection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axisChange)).BeginInit();
			this.panelTiming.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.timingTick)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timingMonth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timingSelection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timingChangeDuration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.displayLine1)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.panelGraphNo1);
			this.panel1.Controls.Add(this.ultraDropDownButton1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 324);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(444, 36);
			this.panel1.TabIndex = 0;
			// 
			// panelGraphNo1
			// 
			this.panelGraphNo1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelGraphNo1.Controls.Add(this.progressBar);
			this.panelGraphNo1.Controls.Add(this.panelAxis);
			this.panelGraphNo1.Controls.Add(this.panelTiming);
			this.panelGraphNo1.Controls.Add(this.ultraDropDownButton4);
			this.panelGraphNo1.Controls.Add(this.ultraDropDownButton3);
			this.panelGraphNo1.Controls.Add(this.ultraDropDownButton2);
			this.panelGraphNo1.Controls.Add(this.calculate);
			this.panelGraphNo1.Controls.Add(this.displayLine1);
			this.panelGraphNo1.Controls.Add(this.ultraLabel1);
			this.panelGraphNo1.Location = new System.Drawing.Point(12, 36);
			this.panelGraphNo1.Name = "panelGraphNo1";
			this.panelGraphNo1.Size = new System.Drawing.Size(420, 108);
			this.panelGraphNo1.TabIndex = 61;
			this.panelGraphNo1.Visible = false;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(6, 0);
			this.progressBar.Maximum = 49;
			this.progressBar.Minimum = 1;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(408, 6);
			this.progressBar.TabIndex = 61;
			this.progressBar.Text = "[Formatted]";
			this.progressBar.TextVisible = false;
			this.progressBar.Value = 25;
			this.progressBar.Visible = false;
			// 
			// panelAxis
			// 
			this.panelAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelAxis.Controls.Add(this.ultraLabel4);
			this.panelAxis.Controls.Add(this.ultraLabel7);
			this.panelAxis.Controls.Add(this.axisSelection);
			this.panelAxis.Controls.Add(this.axisChange);
			this.panelAxis.Location = new System.Drawing.Point(138, 30);
			this.panelAxis.Name = "panelAxis";
			this.panelAxis.Size = new System.Drawing.Size(276, 60);
			this.panelAxis.TabIndex = 55;
			this.panelAxis.Visible = false;
			// 
			// ultraLabel4
			// 
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel4.Appearance = appearance1;
			this.ultraLabel4.Location = new System.Drawing.Point(6, 30);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(60, 24);
			this.ultraLabel4.TabIndex = 20;
			this.ultraLabel4.Text = "Variation";
			// 
			// ultraLabel7
			// 
			appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel7.Appearance = appearance2;
			this.ultraLabel7.Location = new System.Drawing.Point(6, 6);
			this.ultraLabel7.Name = "ultraLabel7";
			this.ultraLabel7.Size = new System.Drawing.Size(60, 24);
			this.ultraLabel7.TabIndex = 19;
			this.ultraLabel7.Text = "Selection";
			// 
			// axisSelection
			// 
			this.axisSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.axisSelection.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.axisSelection.Location = new System.Drawing.Point(66, 6);
			this.axisSelection.Name = "axisSelection";
			this.axisSelection.Size = new System.Drawing.Size(202, 21);
			this.axisSelection.TabIndex = 10;
			this.axisSelection.SelectionChangeCommitted += new System.EventHandler(this.axisSelection_SelectionChangeCommitted);
			this.axisSelection.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.axisSelection_BeforeDropDown);
			// 
			// axisChange
			// 
			this.axisChange.Location = new System.Drawing.Point(66, 30);
			this.axisChange.MaskInput = "nnn%";
			this.axisChange.MaxValue = 100;
			this.axisChange.MinValue = -100;
			this.axisChange.Name = "axisChange";
			this.axisChange.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Integer;
			this.axisChange.Size = new System.Drawing.Size(84, 21);
			this.axisChange.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
			this.axisChange.TabIndex = 15;
			this.axisChange.ValueChanged += new System.EventHandler(this.axisChange_ValueChanged);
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
			this.panelTiming.Location = new System.Drawing.Point(96, 114);
			this.panelTiming.Name = "panelTiming";
			this.panelTiming.Size = new System.Drawing.Size(408, 114);
			this.panelTiming.TabIndex = 60;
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
			this.timingTick.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnRight;
			this.timingTick.TabIndex = 21;
			this.timingTick.Value = 1;
			this.timingTick.ValueChanged += new System.EventHandler(this.timingTick_ValueChanged);
			// 
			// ultraLabel5
			// 
			appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel5.Appearance = appearance3;
			this.ultraLabel5.Location = new System.Drawing.Point(6, 30);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(186, 24);
			this.ultraLabel5.TabIndex = 20;
			this.ultraLabel5.Text = "Duration: Each tick represents?";
			// 
			// timingMonth
			// 
			this.timingMonth.DropDownListWidth = -1;
			this.timingMonth.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.timingMonth.Location = new System.Drawing.Point(258, 30);
			this.timingMonth.Name = "timingMonth";
			this.timingMonth.Size = new System.Drawing.Size(90, 21);
			this.timingMonth.TabIndex = 19;
			this.timingMonth.SelectionChangeCommitted += new System.EventHandler(this.timingMonth_SelectionChangeCommitted);
			// 
			// ultraLabel10
			// 
			appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel10.Appearance = appearance4;
			this.ultraLabel10.Location = new System.Drawing.Point(6, 6);
			this.ultraLabel10.Name = "ultraLabel10";
			this.ultraLabel10.Size = new System.Drawing.Size(60, 24);
			this.ultraLabel10.TabIndex = 18;
			this.ultraLabel10.Text = "Selection";
			// 
			// timingSelection
			// 
			this.timingSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.timingSelection.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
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
			this.timingChangeDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
			appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.scrollDisplay.Appearance = appearance5;
			this.scrollDisplay.Location = new System.Drawing.Point(6, 60);
			this.scrollDisplay.Name = "scrollDisplay";
			this.scrollDisplay.Size = new System.Drawing.Size(78, 42);
			this.scrollDisplay.TabIndex = 18;
			this.scrollDisplay.Text = "0 Months";
			this.scrollDisplay.WrapText = false;
			// 
			// ultraDropDownButton4
			// 
			this.ultraDropDownButton4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance6.TextHAlign = Infragistics.Win.HAlign.Left;
			this.ultraDropDownButton4.Appearance = appearance6;
			this.ultraDropDownButton4.Location = new System.Drawing.Point(6, 78);
			this.ultraDropDownButton4.Name = "ultraDropDownButton4";
			this.ultraDropDownButton4.PopupItemKey = "panelTiming";
			this.ultraDropDownButton4.PopupItemProvider = this.upccTiming;
			this.ultraDropDownButton4.Size = new System.Drawing.Size(408, 24);
			this.ultraDropDownButton4.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.PopupOnly;
			this.ultraDropDownButton4.TabIndex = 59;
			this.ultraDropDownButton4.Text = "Timing";
			this.ultraDropDownButton4.ClosedUp += new System.EventHandler(this.ultraDropDownButton4_ClosedUp);
			this.ultraDropDownButton4.DroppingDown += new System.ComponentModel.CancelEventHandler(this.ultraDropDownButton4_DroppingDown);
			// 
			// upccTiming
			// 
			this.upccTiming.PopupControl = this.panelTiming;
			// 
			// ultraDropDownButton3
			// 
			this.ultraDropDownButton3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance7.TextHAlign = Infragistics.Win.HAlign.Left;
			this.ultraDropDownButton3.Appearance = appearance7;
			this.ultraDropDownButton3.Location = new System.Drawing.Point(6, 54);
			this.ultraDropDownButton3.Name = "ultraDropDownButton3";
			this.ultraDropDownButton3.PopupItemKey = "panelAxis";
			this.ultraDropDownButton3.PopupItemProvider = this.upccAxis;
			this.ultraDropDownButton3.Size = new System.Drawing.Size(408, 24);
			this.ultraDropDownButton3.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.PopupOnly;
			this.ultraDropDownButton3.TabIndex = 57;
			this.ultraDropDownButton3.Text = "Vertical [Y-Axis]";
			this.ultraDropDownButton3.ClosedUp += new System.EventHandler(this.ultraDropDownButton3_ClosedUp);
			this.ultraDropDownButton3.DroppingDown += new System.ComponentModel.CancelEventHandler(this.ultraDropDownButton3_DroppingDown);
			// 
			// upccAxis
			// 
			this.upccAxis.PopupControl = this.panelAxis;
			// 
			// ultraDropDownButton2
			// 
			this.ultraDropDownButton2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance8.TextHAlign = Infragistics.Win.HAlign.Left;
			this.ultraDropDownButton2.Appearance = appearance8;
			this.ultraDropDownButton2.Location = new System.Drawing.Point(6, 30);
			this.ultraDropDownButton2.Name = "ultraDropDownButton2";
			this.ultraDropDownButton2.PopupItemKey = "panelAxis";
			this.ultraDropDownButton2.PopupItemProvider = this.upccAxis;
			this.ultraDropDownButton2.Size = new System.Drawing.Size(408, 24);
			this.ultraDropDownButton2.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.PopupOnly;
			this.ultraDropDownButton2.TabIndex = 56;
			this.ultraDropDownButton2.Text = "Horizontal [X-Axis]";
			this.ultraDropDownButton2.ClosedUp += new System.EventHandler(this.ultraDropDownButton2_ClosedUp);
			this.ultraDropDownButton2.DroppingDown += new System.ComponentModel.CancelEventHandler(this.ultraDropDownButton2_DroppingDown);
			// 
			// calculate
			// 
			this.calculate.Location = new System.Drawing.Point(6, 6);
			this.calculate.Name = "calculate";
			this.calculate.Size = new System.Drawing.Size(84, 24);
			this.calculate.TabIndex = 18;
			this.calculate.Text = "Calculate";
			this.calculate.Click += new System.EventHandler(this.calculate_Click);
			// 
			// displayLine1
			// 
			this.displayLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.displayLine1.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			this.displayLine1.Location = new System.Drawing.Point(168, 6);
			this.displayLine1.Name = "displayLine1";
			this.displayLine1.Size = new System.Drawing.Size(246, 21);
			this.displayLine1.TabIndex = 13;
			this.displayLine1.SelectionChangeCommitted += new System.EventHandler(this.displayLine1_SelectionChangeCommitted);
			// 
			// ultraLabel1
			// 
			appearance9.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.ultraLabel1.Appearance = appearance9;
			this.ultraLabel1.Location = new System.Drawing.Point(96, 6);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(72, 24);
			this.ultraLabel1.TabIndex = 12;
			this.ultraLabel1.Text = "Report by";
			// 
			// ultraDropDownButton1
			// 
			this.ultraDropDownButton1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance10.TextHAlign = Infragistics.Win.HAlign.Left;
			this.ultraDropDownButton1.Appearance = appearance10;
			this.ultraDropDownButton1.Location = new System.Drawing.Point(6, 6);
			this.ultraDropDownButton1.Name = "ultraDropDownButton1";
			this.ultraDropDownButton1.PopupItemKey = "panelGraphNo1";
			this.ultraDropDownButton1.PopupItemProvider = this.upccGraphNo1;
			this.ultraDropDownButton1.Size = new System.Drawing.Size(432, 24);
			this.ultraDropDownButton1.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.PopupOnly;
			this.ultraDropDownButton1.TabIndex = 52;
			this.ultraDropDownButton1.Text = "Graph";
			this.ultraDropDownButton1.ClosedUp += new System.EventHandler(this.ultraDropDownButton1_ClosedUp);
			this.ultraDropDownButton1.DroppingDown += new System.ComponentModel.CancelEventHandler(this.ultraDropDownButton1_DroppingDown);
			// 
			// upccGraphNo1
			// 
			this.upccGraphNo1.PopupControl = this.panelGraphNo1;
			// 
			// panelGraph
			// 
			this.panelGraph.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelGraph.Location = new System.Drawing.Point(0, 0);
			this.panelGraph.Name = "panelGraph";
			this.panelGraph.Size = new System.Drawing.Size(444, 324);
			this.panelGraph.TabIndex = 1;
			// 
			// ControlSensitivityGraphs
			// 
			this.Controls.Add(this.panelGraph);
			this.Controls.Add(this.panel1);
			this.Name = "ControlSensitivityGraphs";
			this.Size = new System.Drawing.Size(444, 360);
			this.panel1.ResumeLayout(false);
			this.panelGraphNo1.ResumeLayout(false);
			this.panelAxis.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axisSelection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axisChange)).EndInit();
			this.panelTiming.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.timingTick)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timingMonth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timingSelection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timingChangeDuration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.displayLine1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Project ProjectData {
			set {
				// A null value is ignored and the previous project is kept. The two combo change
				// handlers read these items back with Enum.Parse on the combo text, so that text
				// has to match the enum member names.
				if (value != null) {
					project = value;
					CalmeviaEnum.LoadEnumIntoComboItem (typeof(SensitivitySelectionEnum), displayLine1 );
					CalmeviaEnum.LoadEnumIntoComboItem(typeof ( RatePerEnum), timingMonth);
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SensitivityGraph SensitivityGraphData {
			set {
				if (value != null) {
					// The chart is handed over and defaults are applied before the events are
					// hooked up, so no progress or finish events reach this control while defaults
					// are set.
					senGraphData = value;
					senGraphData.ChartItem = senChart;
					InitaliseDefaults();

					senGraphData.UpdateProgress += new EventHandler(senGraphData_UpdateProgress);
					senGraphData.CalculationFinished += new EventHandler(senGraphData_CalculationFinished);
				}
			}
		}


		#endregion

		public void InitaliseDefaults() {
			Int32 trackBarMidpoint = DetermineTrackBarMidpoint(timingChangeDuration);
			// Called while displayLine1 may have no text, so it only refreshes the chart title;
			// the saved line is selected on the next line.
			displayLine1_SelectionChangeCommitted(null, null);
			displayLine1.SelectedIndex = senGraphData.DisplayLine1.DisplayLineIndex;
			axisSelection.SelectedIndex = 0;
			timingSelection.SelectedIndex = 0;
			timingMonth.SelectedIndex = 2;
			timingTick.Value = 1;
			timingChangeDuration.Value = trackBarMidpoint;

			// The ClosedUp handlers rewrite the button captions from the model, and the Scroll
			// handler writes the timing label and TimingVariations.Changed.
			ultraDropDownButton1_ClosedUp(null, null);
			ultraDropDownButton2_ClosedUp(null, null);
			ultraDropDownButton3_ClosedUp(null, null);
			ultraDropDownButton4_ClosedUp(null, null);
			timingChangeDuration_Scroll(null, null);
		}
		/// <summary>
		/// Calculate the midpoint between the minimum and
		/// Maximum values of a TrackBar control , return the result. 
		/// </summary>
		/// <remarks></remarks>

		private System.Int32 DetermineTrackBarMidpoint(System.Windows.Forms.TrackBar trackBar) {
			Int32 minValue = trackBar.Minimum;
			Int32 maxValue = trackBar.Maximum;

			//CompareMinAndMaxValuesOfTrackBar
			// No need to validate if both a zero. Just return zero.
			if (maxValue == 0 && minValue == 0) {
				return 0;
			}

			// For the designer range -20 to 20: 20 - 20 = 0, so 0 is returned and the track bar
			// starts at "No change". For 0 to 10: 10 - 0 = 10, giving 5.
			Int32 diffMinAndMaxValues = maxValue - System.Math.Abs(minValue);

			// No need to validate if there is no difference, Just return zero.
			if (diffMinAndMaxValues != 0) {
				return diffMinAndMaxValues / 2;
			}
			return 0;
		}

		private void ultraDropDownButton1_DroppingDown(object sender, System.ComponentModel.CancelEventArgs e) {
			// Each popup is sized to the width of the button that opens it.
			panelGraphNo1.Width = ultraDropDownButton1.Width;
			panelGraphNo1.BackColor = panelGraphNo1.BackColor;
		}

		private void ultraDropDownButton2_DroppingDown(object sender, CancelEventArgs e) {
			// The flag is set before axisChange.Value is assigned below, because that assignment
			// raises axisChange_ValueChanged, which writes to whichever axis the flag names.
			isHorizontalXAxis = true;
			upccAxis.PopupControl.Width = ultraDropDownButton2.Width;
			upccAxis.PopupControl.BackColor = panelGraphNo1.BackColor;
			if (senGraphData.AxisHorizontal.Item != null) {
				axisSelection.Text = senGraphData.AxisHorizontal.Item.Description;
			}
			// Changed is stored as a fraction and shown as a percent: 0.15 becomes 15.
			axisChange.Value = senGraphData.AxisHorizontal.Changed*100;
		}

		private void ultraDropDownButton3_DroppingDown(object sender, CancelEventArgs e) {
			isHorizontalXAxis = false;
			upccAxis.PopupControl.Width = ultraDropDownButton3.Width;
			upccAxis.PopupControl.BackColor = panelGraphNo1.BackColor;
			if (senGraphData.AxisVertical.Item != null) {
				axisSelection.Text = senGraphData.AxisVertical.Item.Description;
			};
			axisChange.Value = senGraphData.AxisVertical.Changed*100;
		}

		private void ultraDropDownButton4_DroppingDown(object sender, CancelEventArgs e) {
			upccTiming.PopupControl.Width = ultraDropDownButton4.Width;
			upccTiming.PopupControl.BackColor = panelGraphNo1.BackColor;
			// The enum value is used as the item index, so the order of timingMonth's items has to
			// match the numbering of RatePerEnum.
			timingMonth.SelectedIndex = (Int32)senGraphData.TimingVariations.DurationMeaning;
			// Assigning the tick raises timingTick_ValueChanged, which refreshes the timing label.
			timingTick.Value = senGraphData.TimingVariations.TickRepresentation;
		}

		private void calculate_Click(object sender, System.EventArgs e) {
			try {
				this.Cursor = Cursors.WaitCursor;
				progressBar.Minimum = senGraphData.minProgress;
				progressBar.Maximum = senGraphData.maxProgress;
				progressBar.Value = 1;
				progressBar.Visible = true;
				// Refresh paints the bar now, before the calculation call starts.
				panelGraphNo1.Refresh();
				senGraphData.CalculateSensitivityResult();
			} finally {
				progressBar.Visible = false;
				progressBar.Value = 1;
				this.Refresh();
				this.Cursor = Cursors.Default;
			}
		}

		private void MakePlural(ref string value) {
			// Adds a plain "s" to the unit name, for example Month becomes Months.
			value += "s";
		}

		private void CorrectSrollValue(ref Int32 value) {
			Int32 tickAmount = Convert.ToInt32(timingTick.Value);
			// Scales the track-bar position by the tick size: position -3 with a tick of 6 gives
			// -18.
			value *= tickAmount;
		}

		private void ultraDropDownButton2_ClosedUp(object sender, System.EventArgs e) {
			ultraDropDownButton2.Text = "Horizonal [X-Axis] - " + senGraphData.AxisHorizontal.GridDisplay;
			// Closing either axis popup resets the flag to false, so an axisChange edit made
			// outside the horizontal popup goes to the vertical axis.
			isHorizontalXAxis = false;
		}
		private void ultraDropDownButton3_ClosedUp(object sender, System.EventArgs e) {
			ultraDropDownButton3.Text = "Vertical [Y-Axis]  - " + senGraphData.AxisVertical.GridDisplay;
			isHorizontalXAxis = false;
		}
		private void ultraDropDownButton1_ClosedUp(object sender, System.EventArgs e) {
			ultraDropDownButton1.Text = "Output: " + senGraphData.DisplayLine1.ToString();
		}
		private void ultraDropDownButton4_ClosedUp(object sender, System.EventArgs e) {
			ultraDropDownButton4.Text = "Timing - " + senGraphData.TimingVariations.TimeGridDisplay;
		}

		private void senGraphData_UpdateProgress(object sender, EventArgs e) {
			// The progress value arrives as a boxed Int32 in the sender argument; a sender of any
			// other type is ignored. The refresh repaints the bar during the calculation.
			if (sender is Int32) {
				Int32 barValue = Convert.ToInt32(sender);
				progressBar.Value = barValue;
				panelGraphNo1.Refresh();
			}
		}

		private void senGraphData_CalculationFinished(object sender, EventArgs e) {
			resultsCalculated = true;
		}

		private void axisChange_ValueChanged(object sender, System.EventArgs e) {
			if (isHorizontalXAxis) {
				// The percent is stored as a fraction: 25 becomes 0.25, and the editor's -100..100
				// range becomes -1..1.
				senGraphData.AxisHorizontal.Changed = Convert.ToDouble(axisChange.Value)/100;
			} else {
				senGraphData.AxisVertical.Changed = Convert.ToDouble(axisChange.Value)/100;
			}
		}

		private void displayLine1_SelectionChangeCommitted(object sender, System.EventArgs e) {
			String selection = displayLine1.Text;
			// An empty selection leaves the model's line unchanged; non-empty text that is not a
			// SensitivitySelectionEnum name makes Enum.Parse throw.
			if (selection != "") {
				senGraphData.DisplayLine1.DisplayLine = (SensitivitySelectionEnum)(Enum.Parse(typeof(SensitivitySelectionEnum), selection));
			}
			if (resultsCalculated) {
				senGraphData.ResetDisplayResults();
				// invalidate so that not confusing user if they need to recalc
			}
			senChart.Titles[0].Text = senGraphData.DisplayLine1.AxisDisplayText;
		}

		private void axisSelection_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e) {
			// The list is rebuilt on every drop-down so it follows the current ledger, then the
			// current axis item's text is put back.
			axisSelection.Items.Clear();
			LoadAccountSelectionDetails(axisSelection);
			if (isHorizontalXAxis) {
				if (senGraphData.AxisHorizontal.Item != null) {
					axisSelection.Text = senGraphData.AxisHorizontal.Item.Description;
				}
			} else {
				if (senGraphData.AxisVertical.Item != null) {
					axisSelection.Text = senGraphData.AxisVertical.Item.Description;
				}
			}
		}

		/// <summary>
		/// Group, account and transaction rows can all be picked, and only BriveroBaseItemClass
		/// values are kept. Only the horizontal axis updates the chart axis title.
		/// </summary>
		private void axisSelection_SelectionChangeCommitted(object sender, System.EventArgs e) {
			object selection = axisSelection.SelectedItem.DataValue;
			if (selection is BriveroBaseItemClass) {
				if (isHorizontalXAxis) {
					senGraphData.AxisHorizontal.Item = (BriveroBaseItemClass)selection;
					senChart.ChartAreas[0].AxisX.Title = senGraphData.AxisHorizontal.AxisDisplayText;
				} else {
					senGraphData.AxisVertical.Item = (BriveroBaseItemClass)selection;
				}
			}
		}

		private void LoadAccountSelectionDetails(UltraComboEditor combo) {
			// With no project the list stays empty. Expenses come first, then income; each group
			// is followed by its accounts, and each account by its transactions, forming a flat
			// list marked out by colour.
			if (project == null) return;
			LedgerCash ledg = project.ledger.CashAccounts;
			AddAccountGroup(combo, ledg.Expenses);
			AddAccountGroup(combo, ledg.Income);
		}

		private void AddAccountGroup(UltraComboEditor combo, AccountGroup accGrp) {
			ValueListItem vlAccGrp = combo.Items.Add(accGrp, accGrp.Description);
			// Group rows are white on black and account rows are pale gold, telling them apart
			// from transaction rows.
			vlAccGrp.Appearance.ForeColor = Color.White;
			vlAccGrp.Appearance.BackColor = Color.Black;
			if (accGrp.SubAccounts.Count > 0) {
				foreach ( Account acc in accGrp.SubAccounts) {
					AddAccount(combo, acc);
				}
			}
		}

		private void AddAccount(UltraComboEditor combo, Account acc) {
			ValueListItem vlAcc = combo.Items.Add(acc, acc.Description);
			vlAcc.Appearance.BackColor = Color.PaleGoldenrod;
			if (acc.Transactions.Count > 0) {
				foreach (Transaction tran in acc.Transactions) {
					// Transactions are skipped by exact runtime type name, so a type named
					// TransactionSystem is left out but its subclasses with other names are not.
					if (tran.GetType().Name != "TransactionSystem") {
						AddTransaction(combo, tran);
					}
				}
			}
		}

		private void AddTransaction(UltraComboEditor combo, Transaction tran) {
			if (tran.Description.Contains("~")) {
				// Only the display text is cut at the first tilde, for example "Rent~x" shows as
				// "Rent"; the item's value is still the whole transaction.
				combo.Items.Add(tran, tran.Description.Substring(0, tran.Description.IndexOf('~')));
			} else {
				combo.Items.Add(tran, tran.Description);
			}
		}

		private void timingSelection_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e) {
			// The list is cleared before the project check, so no stale items remain when there is
			// no project.
			timingSelection.Items.Clear();
			if (project == null) return;
			foreach ( Transaction t in project.Transactions) {
				if (t.GetType().Name != "TransactionSystem") {
					timingSelection.Items.Add(t);
				}
			}
		}

		private void timingSelection_SelectionChangeCommitted(object sender, System.EventArgs e) {
			object selection = timingSelection.SelectedItem.DataValue;
			if (selection is BriveroBaseItemClass) {
				senGraphData.TimingVariations.Item = (BriveroBaseItemClass)selection;
			}
		}

		private void timingMonth_SelectionChangeCommitted(object sender, System.EventArgs e) {
			// The label is rebuilt from timingMonth.Text itself, so refreshing it before the model
			// update still shows the new unit.
			timingChangeDuration_Scroll(null, null);
			String selection = timingMonth.Text;
			senGraphData.TimingVariations.DurationMeaning = (RatePerEnum)(Enum.Parse(typeof(RatePerEnum), selection));
		}

		private void timingTick_ValueChanged(object sender, EventArgs e) {
			timingChangeDuration_Scroll(null, null);
		}



		private void timingChangeDuration_Scroll(object sender, System.EventArgs e) {
			Int32 amount = timingChangeDuration.Value;
			CorrectSrollValue(ref amount);
			String monthYearDay = timingMonth.Text;
			String valueSigned = "";
			// Worked example: position -3, tick 2, unit Month gives -6, shown as "Reduced by" then
			// "-6 Months". Amounts of -1, 0 and 1 stay singular, so zero shows "No change" then "0
			// Month".
			if (amount < -1) {
				MakePlural(ref monthYearDay);
			} else if (amount > 1) {
				MakePlural(ref monthYearDay);
			}
			if (amount == 0) {
				valueSigned = "No change" + "\r\n";
			} else if (amount < 0) {
				valueSigned = "Reduced by" + "\r\n";;
			} else {
				valueSigned = "Increased by" + "\r\n";;
			}
			scrollDisplay.Text = valueSigned + amount.ToString()	+ " " + monthYearDay;
			// Changed is the scaled count in the chosen unit; the unit itself is stored separately
			// in DurationMeaning.
			senGraphData.TimingVariations.Changed = Convert.ToDouble(amount);
		}
	}
}
