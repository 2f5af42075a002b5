/*
 * Shows a master project in an MDI child window with three tabs: comparison controls above a
 * splitter with a chart panel below on the first tab, a hidden second tab, and a consolidated cash
 * flow panel on the third. Other code passes controls to AddExternalControl, which picks a panel
 * by each control's runtime type, and lists controls to detach later through DisposeViewObject.
 * SetMasterProject attaches the project, whose events then update the title and redraw ViewProject
 * windows. On closing, a dirty project triggers a save prompt; once the close goes ahead, listed
 * controls are detached, other MDI children close and the project is released.
 */
namespace MireNix.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using C1.Win.C1FlexGrid;
    using Infragistics.Win.UltraWinTabControl;
	using Dundas.Charting.WinControl;

    using MireNix.Base;
    using MireNix.Controls;

	/// <summary>
	/// Implements IProperties by exposing the attached master project, and IRegisterControl by
	/// placing controls in the form's panels.
	/// </summary>
	public class ViewMasterProject : System.Windows.Forms.Form, Brivero.DCF.IProperties, Brivero.DCF.IRegisterControl
	{
		private System.ComponentModel.Container components;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        public System.Windows.Forms.Panel panelGraphs;
        internal System.Windows.Forms.Splitter splitter1;
		internal ViewBriveroDCF calmeviaDCF;
        /// <summary>
        /// Controls listed by DisposeViewObject; RemoveObjects detaches them from their panels
        /// during closing and then clears the array.
        /// </summary>
        private Control[] controlItems;

        public Panel panelViewProjects;
        public Panel panelViewConsolidateCashFlow;
        internal MasterProject masterProject;

        /// <summary>
        /// value is the host whose MdiChildren are closed during closing and whose property grids
        /// RefreshPropertyGrid refreshes; the two handlers attached here are the ones Dispose
        /// detaches.
        /// </summary>
        public ViewMasterProject(ViewBriveroDCF value)
		{
            calmeviaDCF = value;

            InitializeComponent();

            //Register event listeners
            this.Closing += new CancelEventHandler(viewMasterProject_Closing);
            this.Disposed += new EventHandler(viewMasterProject_Disposed);
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
                // The calmeviaDCF reference is dropped when the form is disposed.
                this.calmeviaDCF = null;

                //Unregister event listeners
                this.Closing -= new CancelEventHandler(viewMasterProject_Closing);
                this.Disposed -= new EventHandler(viewMasterProject_Disposed);

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
        /// <summary>
        /// The title follows Description now and again on each TextualEvent; the four subscriptions
        /// made here are undone in the Closing handler, not in Dispose.
        /// </summary>
        public void SetMasterProject(MasterProject masterProject)
		{
			this.masterProject = masterProject;
			this.Text = this.masterProject.Description;
			
			this.masterProject.CalculateEvent += new EventHandler(masterProject_CalculateEvent);
			this.masterProject.DateEvent += new EventHandler(masterProject_DateEvent);
			this.masterProject.TextualEvent += new EventHandler(masterProject_TextualEvent);
            this.masterProject.RefreshDisplayEvent += new EventHandler(masterProject_RefreshDisplayEvent);
        }

		/// <summary>
		/// Removes nothing itself: it replaces the pending list, so a second call before closing
		/// drops the first list, and a call with no arguments leaves an empty array.
		/// </summary>
		public void DisposeViewObject(params Control[] itemsToRemove)
		{
			this.controlItems = itemsToRemove;
		}

		/// <summary>
		/// Null means nothing is pending or the list was already handled; clearing it afterwards
		/// turns a repeat call into a no-op.
		/// </summary>
		private void RemoveObjects()
		{
           
			if(controlItems == null)
				return;
			
			foreach(Control ctrl in controlItems)
			{
				RemoveExternalControl(ctrl);
			}
			this.controlItems = null;
		}

        /// <summary>
        /// On the first tab panelGraphs (376 high) and the 5-pixel splitter dock to the bottom of
        /// the 511-pixel page, so panelViewProjects fills the 130 pixels left above.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewMasterProject));
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelViewProjects = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelGraphs = new System.Windows.Forms.Panel();
            this.panelViewConsolidateCashFlow = new System.Windows.Forms.Panel();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.panelViewProjects);
            this.ultraTabPageControl1.Controls.Add(this.splitter1);
            this.ultraTabPageControl1.Controls.Add(this.panelGraphs);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(2, 21);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(932, 511);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.panelViewConsolidateCashFlow);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(932, 511);
            // 
            // panelViewConsolidateCashFlow
            // 
            this.panelViewConsolidateCashFlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelViewConsolidateCashFlow.Location = new System.Drawing.Point(0, 0);
            this.panelViewConsolidateCashFlow.Name = "panelViewConsolidateCashFlow";
            this.panelViewConsolidateCashFlow.Size = new System.Drawing.Size(932, 130);
            this.panelViewConsolidateCashFlow.TabIndex = 15;
            // 
            // panelViewProjects
            // 
            this.panelViewProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelViewProjects.Location = new System.Drawing.Point(0, 0);
            this.panelViewProjects.Name = "panelViewProjects";
            this.panelViewProjects.Size = new System.Drawing.Size(932, 130);
            this.panelViewProjects.TabIndex = 10;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.White;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 130);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(932, 5);
            this.splitter1.TabIndex = 8;
            this.splitter1.TabStop = false;
            // 
            // panelGraphs
            // 
            this.panelGraphs.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelGraphs.Location = new System.Drawing.Point(0, 135);
            this.panelGraphs.Name = "panelGraphs";
            this.panelGraphs.Size = new System.Drawing.Size(932, 376);
            this.panelGraphs.TabIndex = 7;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(932, 511);
            // 
            // ultraTabControl1
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.Lavender;
            appearance1.BorderColor = System.Drawing.Color.Transparent;
            this.ultraTabControl1.Appearance = appearance1;
            this.ultraTabControl1.BackColorInternal = System.Drawing.Color.LightSteelBlue;
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(936, 534);
            this.ultraTabControl1.TabIndex = 0;
            this.ultraTabControl1.TabLayoutStyle = Infragistics.Win.UltraWinTabs.TabLayoutStyle.SingleRowFixedSize;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Comparisons";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Consolidation";
            ultraTab2.Visible = false;
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Consolidated Cash Flow";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            this.ultraTabControl1.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.VisualStudio;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(932, 511);
            // 
            // ViewMasterProject
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(936, 534);
            this.Controls.Add(this.ultraTabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ViewMasterProject";
            this.Text = "MasterProject";
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Implementation of IProperties

        /// <summary>
        /// Returns null before SetMasterProject and after a completed close, because the Closing
        /// handler clears masterProject.
        /// </summary>
        public object Properties()
		{
            return this.masterProject;
		}

		#endregion
		
		#region Implementation of IRegisterControl

		/// <summary>
		/// The control is added first, then given a position, size and Fill dock if it is one of
		/// four known types; any other type keeps its own bounds. Layout is suspended so these
		/// settings settle in one pass.
		/// </summary>
		public void AddControl(Control value, Control referenceControl)
		{
			referenceControl.SuspendLayout();
			referenceControl.Controls.Add(value);
            
			if(value is Comparision)
			{
				value.Location = new Point(0,0);
				value.Size = new Size(932, 213);
				value.Dock = DockStyle.Fill;
			}

			else if(value is ComparisionColumn)
			{
				value.Location = new Point(0,0);
				value.Size = new Size(932, 213);
				value.Dock = DockStyle.Fill;
			}

			else if(value is Chart)
			{
				value.Location = new Point(0,0);
				// Takes the panel's current size, 932 by 376 at design time, before Fill takes
				// over.
				value.Size = new Size(this.panelGraphs.Size.Width, this.panelGraphs.Size.Height);
				value.Dock = DockStyle.Fill;
			}

            else if (value is DiscountedCashFlowReport)
            {
                value.Location = new Point(0, 0);
                value.Size = new Size(932, 213);
                value.Dock = DockStyle.Fill;
            }
			
			
			referenceControl.ResumeLayout(false);
		}

		/// <summary>
		/// Comparision and ComparisionColumn go to panelViewProjects, Chart to panelGraphs,
		/// DiscountedCashFlowReport to panelViewConsolidateCashFlow; any other type is not added.
		/// </summary>
		public void AddExternalControl(Control value)
		{
			if(value is Comparision)
			{
				AddControl(value, panelViewProjects);
			}

			else if (value is ComparisionColumn)
			{
				AddControl(value, panelViewProjects);
			}

			else if (value is Chart)
			{
				AddControl(value, panelGraphs);
			}

            else if (value is DiscountedCashFlowReport)
            {
                AddControl(value, panelViewConsolidateCashFlow);
            }

		}

		/// <summary>
		/// The Contains check means removing a control that is not in the panel does nothing; the
		/// control is detached, not disposed.
		/// </summary>
		public void RemoveControl(Control value, Control referenceControl)
		{
			if(referenceControl.Contains(value))
			{
				referenceControl.Controls.Remove(value);
			}
		}

		/// <summary>
		/// Uses the same type routing as AddExternalControl, so each control is looked for in the
		/// panel it was added to.
		/// </summary>
		public void RemoveExternalControl(Control value)
		{
			if(value is Comparision)
			{
                RemoveControl(value, panelViewProjects);
			}

			else if (value is ComparisionColumn)
			{
                RemoveControl(value, panelViewProjects);
			}

			else if (value is Chart)
			{
				RemoveControl(value, panelGraphs);
			}

            else if (value is DiscountedCashFlowReport)
            {
                RemoveControl(value, panelViewConsolidateCashFlow);
            }
		}

		#endregion
        
		#region Private Methods

        /// <summary>
        /// Acts only when the form itself raised Closing and a project is attached.
        /// </summary>
        private void viewMasterProject_Closing(object sender, CancelEventArgs e)
        {
            if (this.masterProject == null) return;

            string msg = "Save changes to '" + masterProject.Description + "'?";
            string cap = "MireNix";
            MessageBoxButtons messageBoxButtons = MessageBoxButtons.YesNo;

            if (sender is ViewMasterProject)
            {
                if (this.masterProject.isDirty)
                {
                    DialogResult result = MessageBox.Show(this, msg, cap, messageBoxButtons, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    // Cancel and the application close flag are set first, so only Yes with a
                    // successful Save, or No, lets the close go ahead.
                    e.Cancel = true;
                    BriveroState.Instance.CanCloseApplication = false;

                    if (result == DialogResult.Yes)
                    {
                        this.Cursor = Cursors.WaitCursor;
                        if (this.masterProject.Save())
                        {
                            e.Cancel = false;
                            BriveroState.Instance.CanCloseApplication = true;
                        }
                        this.Cursor = Cursors.Default;
                    }
                    else if (result == DialogResult.No)
                    {
                        e.Cancel = false;
                        BriveroState.Instance.CanCloseApplication = true;
                    }
                }

                // Reached when the project was clean or the prompt let the close go ahead.
                if(!e.Cancel)
                {
                    this.Visible = false;
                    this.RemoveObjects();

                    // calmeviaDCF is set in the constructor and cleared only in Dispose.
                    var childForms = calmeviaDCF.MdiChildren;
                    foreach (var childForm in childForms)
                    {
                        // Closes every MDI child of calmeviaDCF except those named
                        // "ViewMasterProject", so other master project windows stay open.
                        if (childForm.Name != "ViewMasterProject")
                        {
                            childForm.Close();
                        }
                    }

                    // Removing with fresh delegates works because delegates compare equal by
                    // target and method.
                    this.masterProject.CalculateEvent -= new EventHandler(masterProject_CalculateEvent);
                    this.masterProject.DateEvent -= new EventHandler(masterProject_DateEvent);
                    this.masterProject.TextualEvent -= new EventHandler(masterProject_TextualEvent);
                    this.masterProject.RefreshDisplayEvent -= new EventHandler(masterProject_RefreshDisplayEvent);

                    // Makes a later Closing return at the top and Properties return null.
                    this.masterProject = null;
                }
            }
        }

        private void viewMasterProject_Disposed(object sender, EventArgs e)
        {

        }

		private void RefreshPropertyGrid()
		{
			calmeviaDCF.RefreshPropertyGrids();
		}

		void masterProject_CalculateEvent(object sender, EventArgs e)
		{
		}

		void masterProject_DateEvent(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Keeps the window title in step with a changed project description.
		/// </summary>
		void masterProject_TextualEvent(object sender, EventArgs e)
		{
			this.Text = masterProject.Description;
		}

        /// <summary>
        /// Acts only when sender is a MasterProject, and calls InitiateDisplay on each ViewProject
        /// among the MDI parent's children.
        /// </summary>
        void masterProject_RefreshDisplayEvent(object sender, EventArgs e)
        {
            if (sender is MasterProject && MdiParent.MdiChildren.Length > 0)
            {
                foreach(Form form in MdiParent.MdiChildren)
                {
                    if(form is ViewProject)
                    {
                        (form as ViewProject).InitiateDisplay();
                    }
                }
            }
        }
        #endregion
    }
}
