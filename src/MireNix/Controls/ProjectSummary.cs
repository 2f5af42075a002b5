/*
 * Shows report pages in a view that fills the control, above a 35-pixel page selector, and binds
 * both to one ProjectSummaryReport model. The constructor passes the model to both child controls,
 * asks the model to build its standard reports, subscribes to ItemSelected so that a selection
 * repaints the page view, and creates a print document over the same model. Assigning a new model
 * through the property unsubscribes from the old model and builds a new print document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using MireNix.Base;
using MireNix.Reporting;

namespace MireNix.Controls
{
	/// <summary>
	/// Summary description for ProjectSummary.
	/// </summary>
	public class ProjectSummary : System.Windows.Forms.Control
	{
		private System.ComponentModel.IContainer components;
		internal ReportPageDisplay pageDisplay;
		internal ReportPageSelection pageSelection;
		
		internal ProjectSummaryReport model;
		internal ReportPagePrintDocument reportPrintDoc;

		public ProjectSummary(System.ComponentModel.IContainer container, ProjectSummaryReport model)
			: this(model)
		{
			// The component joins the container only after the chained constructor has fully built
			// it.
			container.Add( this );

		}

		public ProjectSummary(ProjectSummaryReport model)
		{
			InitializeComponent();

			pageDisplay.Model = model; 
			pageSelection.Model = model; 
			this.model = model;
			// Generate the Individual Reports
			this.model.CreateStandardReports();

			// Attach Event Handlers To the Model
			this.model.ItemSelected += new EventHandler( model_ItemSelected );
			
			// Create the Print Document
			reportPrintDoc = new ReportPagePrintDocument(this.model);

			// force controls to draw
			pageDisplay.Invalidate();
			pageSelection.Invalidate();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				// Clears the model's link to its project when the control is disposed.
				if (model != null)
					model.project = null;

				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            pageDisplay = new ReportPageDisplay(components);
            pageSelection = new ReportPageSelection(components);
            this.SuspendLayout();
			// 
			// pageDisplay
			// 
			this.pageDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageDisplay.Location = new System.Drawing.Point(0, 0);
            this.pageDisplay.Model = null;
            this.pageDisplay.Name = "pageDisplay";
			this.pageDisplay.Size = new System.Drawing.Size(0, 0);
            this.pageDisplay.TabIndex = 0;
			// 
			// pageSelection
			// 
            this.pageSelection.BackColor = System.Drawing.Color.LightSteelBlue;
            this.pageSelection.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pageSelection.Location = new System.Drawing.Point(0, -35);
            this.pageSelection.Model = null;
            this.pageSelection.Name = "pageSelection";
            this.pageSelection.Size = new System.Drawing.Size(0, 35);
            this.pageSelection.TabIndex = 1;
			// 
			// ProjectSummary
			// 
            this.Controls.Add(this.pageDisplay);
            this.Controls.Add(this.pageSelection);

            this.ResumeLayout(false);

		}
		#endregion

		public override void Refresh()
		{
			base.Refresh ();
			pageDisplay.Refresh();
		}

		private void model_ItemSelected(object sender, EventArgs e)
		{
			// Selection events that arrive with a null sender are ignored.
			if (sender == null)
				return;

			Refresh();
		}

		public void Zoom(float amount)
		{
			pageDisplay.Zoom(amount);
		}

		#region Properties

		public System.Drawing.Printing.PrintDocument PrintDocument 
		{
			get
			{
				return this.reportPrintDoc;
			}
		}

		public ProjectSummaryReport Model 
		{
			get
			{
				return this.model;
			}

			// Removing with a new delegate instance still works because delegate equality compares
			// target and method. Without this step, the old model would keep calling back into
			// this control.
			set 
			{
				if	(this.model != null)
					this.model.ItemSelected -= new EventHandler( model_ItemSelected );

				// The old print document is dropped so it never refers to a different model from
				// the one now shown.
				reportPrintDoc = null;
				pageDisplay.Model = value;
				pageSelection.Model = value;
				this.model = value;

				// Attach Event Handlers To the Model
				this.model.ItemSelected += new EventHandler( model_ItemSelected );
				// Create the Print Document
				reportPrintDoc = new ReportPagePrintDocument(this.model);
			}
		}

		#endregion
	}
}
