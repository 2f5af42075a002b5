/*
 * Builds an MDI parent form's toolbar, tabbed-MDI and docking managers, then serves two runtime
 * jobs on top of them: switching toolbar commands on or off by looking tools up by key in
 * ultraToolbarsManager1, and finding an open child tab in ultraTabbedMdiManager1 and bringing it
 * forward. InitializeComponent creates both managers, so it must run before InitiateLayout or
 * IsMDIFormDisplayed is called. Each tool key must already exist in the manager's Tools collection
 * for the lookups to succeed.
 */
#pragma warning disable 415,612

using System;
using System.ComponentModel;
using Infragistics.Win.UltraWinTabbedMdi;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;


namespace MireNix.Views
{
	#region class ViewBriveroDCF

    public partial class ViewBriveroDCF : System.Windows.Forms.Form 
	{
        #region Methods

        /// <summary>
        /// Sets which commands are enabled. A ViewBriveroDCF item applies the state for when no
        /// document is open, and only while there are no MDI children. A ViewMasterProject item
        /// applies the state for when a project is open, and only while at least one child exists.
        /// Any other item changes nothing.
        /// </summary>
        public void InitiateLayout(object item)
        {
            // Only assigned inside the branches below, so the compiler's definite-assignment rule
            // holds because it is read only after being set.
            bool value;

            if (item is ViewBriveroDCF)
            {
                // Checks the open child count at call time, so the no-document state is applied
                // only once every child has closed.
                if (MdiChildren.Length == 0)
                {
                    value = false;

                    // These three stay enabled even with nothing open, since creating a project or
                    // changing configuration needs no open document.
                    ultraToolbarsManager1.Tools["UserBlankMasterProject"].SharedProps.Enabled = true;
                    ultraToolbarsManager1.Tools["MasterProjectWizard"].SharedProps.Enabled = true;
                    ultraToolbarsManager1.Tools["systemConfiguration"].SharedProps.Enabled = true;

                    ultraToolbarsManager1.Tools["AddUserBlankProject"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["NewProjectWizard"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["AddExistingProject"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["Close"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["Save"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["SaveAs"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["SaveProject"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["SaveProjectAs"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["Trade"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["Transaction"].SharedProps.Enabled = value;
                    // Comments and viewStates are switched off in both branches, so neither is
                    // ever enabled by this method; EditReportSetupTitles is switched on in both.
                    ultraToolbarsManager1.Tools["Comments"].SharedProps.Enabled = false;
                    ultraToolbarsManager1.Tools["viewFinancing"].SharedProps.Enabled = false;
                    ultraToolbarsManager1.Tools["viewGoals"].SharedProps.Enabled = false;
                    ultraToolbarsManager1.Tools["viewRates"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["viewStates"].SharedProps.Enabled = false;
                    ultraToolbarsManager1.Tools["viewCashAccounts"].SharedProps.Enabled = false;
                    ultraToolbarsManager1.Tools["EditReportSetupTitles"].SharedProps.Enabled = true;
                    ultraToolbarsManager1.Tools["view_menu"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["ExportERP"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["ExportToExcel"].SharedProps.Enabled = value;
                }//end if

            }//end if

            if (item is ViewMasterProject)
            {
                // Needs at least one open child, so calling this while the project view is still
                // closing leaves the tools unchanged.
                if (MdiChildren.Length != 0)
                {
                    value = true;

                    // Marks dcpSettings as the selected tab before the project commands are
                    // enabled.
                    dcpSettings.IsSelectedTab = value;

                    ultraToolbarsManager1.Tools["AddUserBlankProject"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["NewProjectWizard"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["AddExistingProject"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["Close"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["Save"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["SaveAs"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["SaveProject"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["SaveProjectAs"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["Trade"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["Transaction"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["Comments"].SharedProps.Enabled = false;
                    ultraToolbarsManager1.Tools["viewFinancing"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["viewGoals"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["viewRates"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["viewStates"].SharedProps.Enabled = false;
                    ultraToolbarsManager1.Tools["viewCashAccounts"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["EditReportSetupTitles"].SharedProps.Enabled = true;
                    ultraToolbarsManager1.Tools["view_menu"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["ExportERP"].SharedProps.Enabled = value;
                    ultraToolbarsManager1.Tools["ExportToExcel"].SharedProps.Enabled = value;
                }//end if
            }//end if

        }//end InitiateLayout

        public void RefreshPropertyGrids()
        {
        }//end RefreshPropertyGrids

        /// <summary>
        /// Returns true if a child tab matching value was found and brought forward, and false
        /// otherwise.
        /// </summary>
        public bool IsMDIFormDisplayed(string value)
        {
            bool temp = false;

            // Suspends tab repainting while tabs are activated, and every path to the return must
            // reach the matching EndUpdate.
            ultraTabbedMdiManager1.BeginUpdate();

            // An empty value searches by type for a ViewMasterProject tab instead of matching on
            // window title, so it is a special case and not a title.
            if (value == "")
            {
                foreach(MdiTabGroup tempGroup in ultraTabbedMdiManager1.TabGroups)                
                {
                    foreach (MdiTab tempForm in tempGroup.Tabs)
                    {
                        if (tempForm.Form is ViewMasterProject)
                        {
                            tempForm.Activate();

                            temp = true;

                            // Break leaves only the inner loop, so other tab groups are still
                            // scanned and a later match in another group is activated too.
                            break;
                        }
                    }

                }//end foreach

            }
            else
            {

                // A non-empty value matches tabs whose form Text equals it exactly, using a
                // case-sensitive string comparison.
                foreach (Infragistics.Win.UltraWinTabbedMdi.MdiTabGroup tempGroup in ultraTabbedMdiManager1.TabGroups)
                {
                    foreach (Infragistics.Win.UltraWinTabbedMdi.MdiTab tempForm in tempGroup.Tabs)
                    {
                        if (tempForm.Form.Text == value)
                        {
                            tempForm.Activate();

                            temp = true;

                            break;
                        }

                    }

                }

                // Hidden tabs are searched even when a visible tab already matched, so both
                // searches can succeed for the same value.
                if (ultraTabbedMdiManager1.HasHiddenTabs == true)
                {
                    foreach (Infragistics.Win.UltraWinTabbedMdi.MdiTab tempForm in ultraTabbedMdiManager1.HiddenTabs.All)                        
                    {   
                        if (tempForm.Form.Text == value)
                        {
                            // A hidden tab is brought back by showing its form rather than by
                            // calling Activate on the tab.
                            tempForm.Form.Show();

                            temp = true;

                            break;
                        }
                    }
                }
            }
         
            ultraTabbedMdiManager1.EndUpdate();

            // Example: value "Rates" with one hidden tab titled "Rates" skips the visible loop's
            // match and returns true from the hidden search.
            return temp;

        }//end IsMDIFormDisplayed

        #endregion Methods

        /// <summary>
        /// Creates the form's components, pairing BeginInit with EndInit and SuspendLayout with
        /// ResumeLayout so that no layout runs until every setting is applied. It ties the four
        /// toolbar dock areas and the unpinned tab areas to their managers and makes the form an
        /// MDI container. It also wires the tab-selected, Load and Shown handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewBriveroDCF));
            Infragistics.Win.UltraWinToolbars.UltraToolbar mainMenuBarToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("MainMenuBar");
            Infragistics.Win.UltraWinToolbars.UltraToolbar standardToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Standard");
            Infragistics.Win.UltraWinToolbars.UltraToolbar recalculateToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Recalculate");
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            imageListIcons = new System.Windows.Forms.ImageList(components);
            _calmeviaDCF_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(components);
            _calmeviaDCF_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _calmeviaDCF_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _calmeviaDCF_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ultraTabbedMdiManager1 = new Infragistics.Win.UltraWinTabbedMdi.UltraTabbedMdiManager(components);
            ultraDockManager1 = new Infragistics.Win.UltraWinDock.UltraDockManager(components);
            _CalmeviaDCFUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _CalmeviaDCFUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _CalmeviaDCFUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _CalmeviaDCFUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            _CalmeviaDCFAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabbedMdiManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "");
            this.imageListIcons.Images.SetKeyName(1, "");
            this.imageListIcons.Images.SetKeyName(2, "");
            this.imageListIcons.Images.SetKeyName(3, "");
            this.imageListIcons.Images.SetKeyName(4, "");
            this.imageListIcons.Images.SetKeyName(5, "");
            this.imageListIcons.Images.SetKeyName(6, "");
            this.imageListIcons.Images.SetKeyName(7, "");
            this.imageListIcons.Images.SetKeyName(8, "");
            this.imageListIcons.Images.SetKeyName(9, "");
            this.imageListIcons.Images.SetKeyName(10, "");
            this.imageListIcons.Images.SetKeyName(11, "");
            this.imageListIcons.Images.SetKeyName(12, "");
            this.imageListIcons.Images.SetKeyName(13, "");
            this.imageListIcons.Images.SetKeyName(14, "");
            this.imageListIcons.Images.SetKeyName(15, "");
            this.imageListIcons.Images.SetKeyName(16, "");
            this.imageListIcons.Images.SetKeyName(17, "");
            this.imageListIcons.Images.SetKeyName(18, "");
            this.imageListIcons.Images.SetKeyName(19, "");
            this.imageListIcons.Images.SetKeyName(20, "");
            this.imageListIcons.Images.SetKeyName(21, "");
            this.imageListIcons.Images.SetKeyName(22, "");
            this.imageListIcons.Images.SetKeyName(23, "");
            this.imageListIcons.Images.SetKeyName(24, "");
            this.imageListIcons.Images.SetKeyName(25, "");
            this.imageListIcons.Images.SetKeyName(26, "");
            // 
            // _calmeviaDCF_Toolbars_Dock_Area_Left
            // 
            this._calmeviaDCF_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._calmeviaDCF_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._calmeviaDCF_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._calmeviaDCF_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._calmeviaDCF_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 44);
            this._calmeviaDCF_Toolbars_Dock_Area_Left.Name = "_calmeviaDCF_Toolbars_Dock_Area_Left";
            this._calmeviaDCF_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 538);
            this._calmeviaDCF_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);            
            this.ultraToolbarsManager1.ImageListSmall = this.imageListIcons;
            this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
            this.ultraToolbarsManager1.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;

            mainMenuBarToolbar.DockedColumn = 0;
            mainMenuBarToolbar.DockedRow = 0;
            mainMenuBarToolbar.IsMainMenuBar = true;
            mainMenuBarToolbar.Text = "MainMenuBar";
            
            standardToolbar.DockedColumn = 0;
            standardToolbar.DockedRow = 1;
            standardToolbar.Text = "Standard";
            
            recalculateToolbar.DockedColumn = 3;
            recalculateToolbar.DockedRow = 1;
            recalculateToolbar.Text = "Recalculate";

            this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            mainMenuBarToolbar,
            standardToolbar,
            recalculateToolbar});
            
            appearance.FontData.SizeInPoints = 10F;
            this.ultraToolbarsManager1.ToolbarSettings.Appearance = appearance;
            // 
            // _calmeviaDCF_Toolbars_Dock_Area_Right
            // 
            this._calmeviaDCF_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._calmeviaDCF_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._calmeviaDCF_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._calmeviaDCF_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._calmeviaDCF_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1028, 44);
            this._calmeviaDCF_Toolbars_Dock_Area_Right.Name = "_calmeviaDCF_Toolbars_Dock_Area_Right";
            this._calmeviaDCF_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 538);
            this._calmeviaDCF_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _calmeviaDCF_Toolbars_Dock_Area_Top
            // 
            this._calmeviaDCF_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._calmeviaDCF_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._calmeviaDCF_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._calmeviaDCF_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._calmeviaDCF_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._calmeviaDCF_Toolbars_Dock_Area_Top.Name = "_calmeviaDCF_Toolbars_Dock_Area_Top";
            this._calmeviaDCF_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1028, 44);
            this._calmeviaDCF_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _calmeviaDCF_Toolbars_Dock_Area_Bottom
            // 
            this._calmeviaDCF_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._calmeviaDCF_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(190)))), ((int)(((byte)(245)))));
            this._calmeviaDCF_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._calmeviaDCF_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._calmeviaDCF_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 582);
            this._calmeviaDCF_Toolbars_Dock_Area_Bottom.Name = "_calmeviaDCF_Toolbars_Dock_Area_Bottom";
            this._calmeviaDCF_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1028, 0);
            this._calmeviaDCF_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraTabbedMdiManager1
            //             
            
            appearance1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ultraTabbedMdiManager1.Appearance = appearance1;
            this.ultraTabbedMdiManager1.BorderColor = System.Drawing.Color.White;
            this.ultraTabbedMdiManager1.MdiParent = this;
            this.ultraTabbedMdiManager1.TabGroupSettings.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;

            appearance2.BackColor = System.Drawing.Color.White;
            this.ultraTabbedMdiManager1.TabSettings.TabAppearance = appearance2;
            this.ultraTabbedMdiManager1.ViewStyle = Infragistics.Win.UltraWinTabbedMdi.ViewStyle.Office2003;
            this.ultraTabbedMdiManager1.TabSelected += new Infragistics.Win.UltraWinTabbedMdi.MdiTabEventHandler(this.UltraTabbedMdiManager1_TabSelected);
            // 
            // ultraDockManager1
            // 
            this.ultraDockManager1.AutoHideDelay = 250;
            this.ultraDockManager1.HostControl = this;
            // 
            // _CalmeviaDCFUnpinnedTabAreaLeft
            // 
            this._CalmeviaDCFUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._CalmeviaDCFUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._CalmeviaDCFUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 44);
            this._CalmeviaDCFUnpinnedTabAreaLeft.Name = "_CalmeviaDCFUnpinnedTabAreaLeft";
            this._CalmeviaDCFUnpinnedTabAreaLeft.Owner = this.ultraDockManager1;
            this._CalmeviaDCFUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 538);
            this._CalmeviaDCFUnpinnedTabAreaLeft.TabIndex = 86;
            // 
            // _CalmeviaDCFUnpinnedTabAreaRight
            // 
            this._CalmeviaDCFUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._CalmeviaDCFUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._CalmeviaDCFUnpinnedTabAreaRight.Location = new System.Drawing.Point(1028, 44);
            this._CalmeviaDCFUnpinnedTabAreaRight.Name = "_CalmeviaDCFUnpinnedTabAreaRight";
            this._CalmeviaDCFUnpinnedTabAreaRight.Owner = this.ultraDockManager1;
            this._CalmeviaDCFUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 538);
            this._CalmeviaDCFUnpinnedTabAreaRight.TabIndex = 87;
            // 
            // _CalmeviaDCFUnpinnedTabAreaTop
            // 
            this._CalmeviaDCFUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._CalmeviaDCFUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._CalmeviaDCFUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 44);
            this._CalmeviaDCFUnpinnedTabAreaTop.Name = "_CalmeviaDCFUnpinnedTabAreaTop";
            this._CalmeviaDCFUnpinnedTabAreaTop.Owner = this.ultraDockManager1;
            this._CalmeviaDCFUnpinnedTabAreaTop.Size = new System.Drawing.Size(1028, 0);
            this._CalmeviaDCFUnpinnedTabAreaTop.TabIndex = 88;
            // 
            // _CalmeviaDCFUnpinnedTabAreaBottom
            // 
            this._CalmeviaDCFUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._CalmeviaDCFUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._CalmeviaDCFUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 582);
            this._CalmeviaDCFUnpinnedTabAreaBottom.Name = "_CalmeviaDCFUnpinnedTabAreaBottom";
            this._CalmeviaDCFUnpinnedTabAreaBottom.Owner = this.ultraDockManager1;
            this._CalmeviaDCFUnpinnedTabAreaBottom.Size = new System.Drawing.Size(1028, 0);
            this._CalmeviaDCFUnpinnedTabAreaBottom.TabIndex = 89;
            // 
            // _CalmeviaDCFAutoHideControl
            // 
            this._CalmeviaDCFAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._CalmeviaDCFAutoHideControl.Location = new System.Drawing.Point(23, 48);
            this._CalmeviaDCFAutoHideControl.Name = "_CalmeviaDCFAutoHideControl";
            this._CalmeviaDCFAutoHideControl.Owner = this.ultraDockManager1;
            this._CalmeviaDCFAutoHideControl.Size = new System.Drawing.Size(315, 534);
            this._CalmeviaDCFAutoHideControl.TabIndex = 90;
            
            // 
            // ViewBriveroDCF
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1028, 582);
            this.Controls.Add(this._CalmeviaDCFAutoHideControl);
            this.Controls.Add(this._CalmeviaDCFUnpinnedTabAreaBottom);
            this.Controls.Add(this._CalmeviaDCFUnpinnedTabAreaTop);
            this.Controls.Add(this._CalmeviaDCFUnpinnedTabAreaLeft);
            this.Controls.Add(this._CalmeviaDCFUnpinnedTabAreaRight);
            this.Controls.Add(this._calmeviaDCF_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._calmeviaDCF_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._calmeviaDCF_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._calmeviaDCF_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "ViewBriveroDCF";
            this.Text = "Brivero - Feasibility";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.ViewCalmeviaDCF_Shown);            
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabbedMdiManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager1)).EndInit();
            this.ResumeLayout(false);

        }
		
	}
	
	#endregion ViewBriveroDCF
	
}
	
#pragma warning restore 415,612
