using System;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;

using MireNix.Base;
using MireNix.Controls;
using MireNix.Helper;

namespace MireNix.Views
{
	/// <summary>
	/// The main window: the fields, the constructor, the explorer and settings panes, and the
	/// opening and closing of master projects and projects.
	/// </summary>
    public partial class ViewBriveroDCF : System.Windows.Forms.Form
	{
		#region Fields
		private System.ComponentModel.IContainer components;
		internal Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
		private Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager ultraTabbedMdiManager1;
		private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager1;
		private System.Windows.Forms.ImageList imageListIcons;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _calmeviaDCF_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _calmeviaDCF_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _calmeviaDCF_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _calmeviaDCF_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CalmeviaDCFUnpinnedTabAreaLeft;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CalmeviaDCFUnpinnedTabAreaRight;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CalmeviaDCFUnpinnedTabAreaTop;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CalmeviaDCFUnpinnedTabAreaBottom;
		private Infragistics.Win.UltraWinDock.AutoHideControl _CalmeviaDCFAutoHideControl;

		/// <summary>Project explorer: the master project and its projects.</summary>
		internal System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.TreeNode rootNode;
		/// <summary>Properties of the selected master project, project or item.</summary>
		internal System.Windows.Forms.PropertyGrid calmeviaPropertyGrid;
		/// <summary>The user's options.</summary>
		private System.Windows.Forms.PropertyGrid defaultSettings;
		private System.Windows.Forms.Splitter splitterExplorer;
		private System.Windows.Forms.Panel panelMainSettings;
		private Infragistics.Win.UltraWinDock.DockableControlPane dcpMainSettings;
		private Infragistics.Win.UltraWinDock.DockableControlPane dcpSettings;

		/// <summary>Comparison of the master project's projects, shown in the master project window.</summary>
		internal ComparisionColumn viewComparision;
		/// <summary>The consolidated cash flow of the master project.</summary>
		internal DiscountedCashFlowReport consolidateCashFlowInMasterProject;
		/// <summary>The comparison chart; a new one is made for each master project window.</summary>
		internal Chart viewChartSummary;

		private readonly CostCenterFunc ccFunc = new CostCenterFunc();
		/// <summary>ODBC connection string of the ERP database, from the setting ErpConnection.</summary>
		private readonly string strCon = ConfigurationManager.AppSettings["ErpConnection"];
		/// <summary>The cost centre file beside the program.</summary>
		internal const string fileCostCentre = @"\feaso_costcentre.txt";
		/// <summary>The defaults (rates, states, goals) that a new blank master project takes.</summary>
		internal const string fileBlankMasterProject = @"\feaso_defaults.dat";
		/// <summary>The licence details read from the key.</summary>
		private readonly BriveroSecurity SECURITY_INFO = new BriveroSecurity();
		#endregion

		#region Constructing / Disposing
		public ViewBriveroDCF()
		{
			InitializeComponent();
			InitializeExplorer();

			this.Closing += new CancelEventHandler(this.ViewCalmeviaDCF_Closing);

			SerialKeyModel key = SecurityHelper.GetSerialKey();
			SECURITY_INFO.LicencedTo = key.LicenceTo;
			SECURITY_INFO.Computer = key.MacAddress;
			SECURITY_INFO.ValidTo = key.ExpireDate;

			// An empty cost centre file gives an empty table; the Shown handler then asks for
			// cost centres.
			BriveroState.Instance.dtCostCentre = ccFunc.LoadCostCentre(Application.StartupPath + fileCostCentre);
		}

		/// <summary>
		/// Clean up any resources being used.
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
		/// The project explorer and property grid pane, the options pane, the comparison grid and
		/// the consolidated cash flow.
		/// </summary>
		private void InitializeExplorer()
		{
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("0b5a6d3e-4c1f-4f6e-9d0e-2a8b1c3d4e5f"));
			this.dcpMainSettings = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("1c6b7e4f-5d2a-4a7f-8e1f-3b9c2d4e5f60"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("0b5a6d3e-4c1f-4f6e-9d0e-2a8b1c3d4e5f"), -1);
			this.dcpSettings = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("2d7c8f50-6e3b-4b80-9f20-4cad3e5f6071"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("0b5a6d3e-4c1f-4f6e-9d0e-2a8b1c3d4e5f"), -1);
			this.panelMainSettings = new System.Windows.Forms.Panel();
			this.treeView = new System.Windows.Forms.TreeView();
			this.splitterExplorer = new System.Windows.Forms.Splitter();
			this.calmeviaPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.defaultSettings = new System.Windows.Forms.PropertyGrid();
			this.rootNode = new System.Windows.Forms.TreeNode("Master Project", 0, 0);
			this.viewComparision = new ComparisionColumn();
			this.consolidateCashFlowInMasterProject = new DiscountedCashFlowReport(1);
			this.panelMainSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.Dock = System.Windows.Forms.DockStyle.Top;
			this.treeView.HideSelection = false;
			this.treeView.ImageList = this.imageListIcons;
			this.treeView.Name = "treeView";
			this.treeView.Nodes.Add(this.rootNode);
			this.treeView.Size = new System.Drawing.Size(300, 200);
			this.treeView.TabIndex = 0;
			// 
			// splitterExplorer
			// 
			this.splitterExplorer.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterExplorer.Name = "splitterExplorer";
			this.splitterExplorer.Size = new System.Drawing.Size(300, 3);
			// 
			// calmeviaPropertyGrid
			// 
			this.calmeviaPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.calmeviaPropertyGrid.Name = "calmeviaPropertyGrid";
			this.calmeviaPropertyGrid.TabIndex = 1;
			this.calmeviaPropertyGrid.Enter += new System.EventHandler(this.CalmeviaPropertyGrid_Enter);
			this.calmeviaPropertyGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.CalmeviaPropertyGrid_SelectedGridItemChanged);
			this.calmeviaPropertyGrid.SelectedObjectsChanged += new System.EventHandler(this.CalmeviaPropertyGrid_SelectedObjectsChanged);
			// 
			// panelMainSettings
			// 
			this.panelMainSettings.Controls.Add(this.calmeviaPropertyGrid);
			this.panelMainSettings.Controls.Add(this.splitterExplorer);
			this.panelMainSettings.Controls.Add(this.treeView);
			this.panelMainSettings.Name = "panelMainSettings";
			this.panelMainSettings.Size = new System.Drawing.Size(300, 534);
			// 
			// defaultSettings
			// 
			this.defaultSettings.Name = "defaultSettings";
			this.defaultSettings.Size = new System.Drawing.Size(300, 534);
			// 
			// viewComparision
			// 
			this.viewComparision.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// consolidateCashFlowInMasterProject
			// 
			this.consolidateCashFlowInMasterProject.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// ultraDockManager1
			// 
			dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			this.dcpMainSettings.Control = this.panelMainSettings;
			this.dcpMainSettings.Text = "Project Explorer";
			this.dcpSettings.Control = this.defaultSettings;
			this.dcpSettings.Text = "Options";
			dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
			this.dcpMainSettings,
			this.dcpSettings});
			dockAreaPane1.Size = new System.Drawing.Size(300, 534);
			this.ultraDockManager1.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
			dockAreaPane1});
			this.panelMainSettings.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Closes the master project: its window asks to save a changed master project, and a
		/// cancelled save keeps it open (CanCloseApplication is then false). Otherwise every
		/// window is closed and the comparison, the consolidated cash flow, the tree and the state
		/// are cleared.
		/// </summary>
		public void CloseMasterProject()
		{
			BriveroState.Instance.CanCloseApplication = true;
			MasterProject masterProject = BriveroState.Instance.MasterProject;
			if (masterProject == null)
				return;

			foreach (Form child in this.MdiChildren)
			{
				if (child is ViewMasterProject)
					child.Close();
			}
			if (!BriveroState.Instance.CanCloseApplication)
				return;

			foreach (Form child in this.MdiChildren)
				child.Close();

			// The comparison grid and the consolidated cash flow are reused by the next master
			// project: its project columns and the closed projects' figures are cleared.
			viewComparision.Cols.Count = 1;
			consolidateCashFlowInMasterProject.Project = new Project();
			consolidateCashFlowInMasterProject.RefreshDCFColumnsInMasterProject();

			masterProject.CalculateEvent -= new EventHandler(MasterProject_CalculateEvent);
			masterProject.DateEvent -= new EventHandler(MasterProject_DateEvent);
			masterProject.TextualEvent -= new EventHandler(MasterProject_TextualEvent);

			rootNode.Nodes.Clear();
			calmeviaPropertyGrid.SelectedObject = null;
			BriveroState.Instance.CurrentProject = null;
			BriveroState.Instance.MasterProject = null;
			BriveroState.Instance.CurrentSelectedItem = null;
			FormTextDisplay();

			ultraToolbarsManager1.Tools["UserBlankMasterProject"].SharedProps.Enabled = true;
			ultraToolbarsManager1.Tools["MasterProjectWizard"].SharedProps.Enabled = true;
			ultraToolbarsManager1.Tools["systemConfiguration"].SharedProps.Enabled = true;
			InitiateLayout(this);
		}

		public void DisplayProject(Project value)
		{
			DisplayProject(value, null);
		}

		/// <summary>
		/// Initiates the project's calculations (a new project builds its report layouts from the
		/// report set-up map), opens its window, adds it to the explorer under its master project,
		/// refreshes the comparison and enables Recalculate.
		/// </summary>
		public void DisplayProject(Project value, string map)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				value.InitiateProject(map);

				TreeNode node = new TreeNode(value.Description, 2, 2);
				node.Tag = value;
				BriveroState.Instance.MasterProject.treeNode.Nodes.Add(node);
				BriveroState.Instance.MasterProject.treeNode.Expand();
				value.TreeNode = node;

				BriveroState.Instance.CurrentProject = value;
				ViewProject display = new ViewProject(value);
				display.MdiParent = this;
				display.Show();
				display.InitiateDisplay();

				viewComparision.AddRow(value);
				ultraToolbarsManager1.Tools["RecalculateSubMenu"].SharedProps.Enabled = true;
			}
			catch (Exception ex)
			{
				Logger.Error("ViewBriveroDCF.DisplayProject", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Shows the open master project's details and settings in a dialog titled for it.
		/// </summary>
		public void DisplayPropertiesBox()
		{
			ViewMasterProjectEntry entry = new ViewMasterProjectEntry();
			entry.ControlType = ControlType.Dialog;
			entry.FormTitle = BriveroState.Instance.MasterProject.Description;
			entry.MasterProject = BriveroState.Instance.MasterProject;
			BriveroState.Instance.CreateForm(entry).Dispose();
		}

		/// <summary>
		/// Keeps the active window's title with the master project, so that the window is shown
		/// again when the file is opened.
		/// </summary>
		private void UpdateSavedPositionDetails()
		{
			if (BriveroState.Instance.MasterProject != null && this.ActiveMdiChild != null)
				BriveroState.Instance.MasterProject.lastMdiFormSelected = this.ActiveMdiChild.Text;
		}
		#endregion
	}
}
