/*
 * Shows a dialog for editing a link between two scheduled tasks. A caller supplies grid nodes and
 * an existing time link, and the form fills its From and To lists, its link-style list and its
 * current values from them. RootNodes should be assigned before TimeLink, because setting TimeLink
 * loads defaults that read the stored root nodes. The OK and Cancel buttons carry dialog results,
 * so both close the form, and OK also builds a TransactionTimeLink from the controls and stores it
 * in ttl for the caller to read afterwards. Errors in each step are logged and shown as a general
 * message instead of being thrown.
 */
#region Namespace Declarations
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using MireNix.Helper;
using MireNix.Base;
using MireNix.Model;
using PlexityHide.GTP;
#endregion
namespace MireNix.Views
{		
	/// <summary>
	/// Class that Displys a Transaction Task Link
	/// </summary>
	public class ViewTaskLink : System.Windows.Forms.Form
	{
		#region Data member declarations

			private System.ComponentModel.Container components;
			private Infragistics.Win.Misc.UltraLabel ultraLabel1;
			private Infragistics.Win.Misc.UltraLabel ultraLabel2;
			private Infragistics.Win.Misc.UltraLabel ultraLabel3;
			private Infragistics.Win.Misc.UltraLabel ultraLabel4;
			private Infragistics.Win.UltraWinEditors.UltraComboEditor to;
			private Infragistics.Win.UltraWinEditors.UltraNumericEditor lag;
			private Infragistics.Win.UltraWinEditors.UltraComboEditor from;
			private Infragistics.Win.UltraWinEditors.UltraComboEditor linkStyle;
			private Infragistics.Win.Misc.UltraButton ultraButton1;
			private Infragistics.Win.Misc.UltraButton ultraButton2;
			private Infragistics.Win.Misc.UltraLabel ultraLabel5;
			/// <summary>
			/// Stays null until OK is clicked, then holds the From, To, link style and lag values
			/// taken from the controls.
			/// </summary>
			internal MireNix.Model.TransactionTimeLink ttl;
		private PlexityHide.GTP.GridNodes rootNodes;

		
		#endregion

		#region Constructor
		/// <summary>
		/// Default Constructor
		/// </summary>
		public ViewTaskLink()
		{
			InitializeComponent();
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
			private void InitializeComponent() {
				Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
				Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ViewTaskLink));
				this.from = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
				this.to = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
				this.lag = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
				this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
				this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
				this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
				this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
				this.linkStyle = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
				this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
				this.ultraButton2 = new Infragistics.Win.Misc.UltraButton();
				this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
				((System.ComponentModel.ISupportInitialize)(this.from)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.to)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.lag)).BeginInit();
				((System.ComponentModel.ISupportInitialize)(this.linkStyle)).BeginInit();
				this.SuspendLayout();
				// 
				// from
				// 
   				this.from.Location = new System.Drawing.Point(90, 6);
				this.from.Name = "from";
   				this.from.Size = new System.Drawing.Size(210, 26);
   				this.from.TabIndex = 0;
				// 
				// to
				// 
   				this.to.Location = new System.Drawing.Point(90, 36);
				this.to.Name = "to";
   				this.to.Size = new System.Drawing.Size(210, 26);
   				this.to.TabIndex = 1;
				// 
				// lag
				// 
				this.lag.FormatString = "";
   				this.lag.Location = new System.Drawing.Point(90, 96);
   				this.lag.MaskInput = "-n,nnn";
   				this.lag.MaxValue = 1000;
   				this.lag.MinValue = -1000;
				this.lag.Name = "lag";
   				this.lag.Size = new System.Drawing.Size(72, 26);
				this.lag.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
   				this.lag.TabIndex = 3;
				// 
				// ultraLabel1
				// 
				appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
				this.ultraLabel1.Appearance = appearance1;
   				this.ultraLabel1.Location = new System.Drawing.Point(6, 6);
				this.ultraLabel1.Name = "ultraLabel1";
   				this.ultraLabel1.Size = new System.Drawing.Size(84, 24);
   				this.ultraLabel1.TabIndex = 3;
				this.ultraLabel1.Text = "From:";
				// 
				// ultraLabel2
				// 
				appearance2.TextVAlign = Infragistics.Win.VAlign.Middle;
				this.ultraLabel2.Appearance = appearance2;
   				this.ultraLabel2.Location = new System.Drawing.Point(6, 36);
				this.ultraLabel2.Name = "ultraLabel2";
   				this.ultraLabel2.Size = new System.Drawing.Size(84, 24);
   				this.ultraLabel2.TabIndex = 4;
				this.ultraLabel2.Text = "To:";
				// 
				// ultraLabel3
				// 
				appearance3.TextVAlign = Infragistics.Win.VAlign.Middle;
				this.ultraLabel3.Appearance = appearance3;
   				this.ultraLabel3.Location = new System.Drawing.Point(6, 96);
				this.ultraLabel3.Name = "ultraLabel3";
   				this.ultraLabel3.Size = new System.Drawing.Size(84, 24);
   				this.ultraLabel3.TabIndex = 5;
				this.ultraLabel3.Text = "Lag:";
				// 
				// ultraLabel4
				// 
				appearance4.TextVAlign = Infragistics.Win.VAlign.Middle;
				this.ultraLabel4.Appearance = appearance4;
   				this.ultraLabel4.Location = new System.Drawing.Point(6, 66);
				this.ultraLabel4.Name = "ultraLabel4";
   				this.ultraLabel4.Size = new System.Drawing.Size(84, 24);
   				this.ultraLabel4.TabIndex = 7;
				this.ultraLabel4.Text = "Link style:";
				// 
				// linkStyle
				// 
   				this.linkStyle.Location = new System.Drawing.Point(90, 66);
				this.linkStyle.Name = "linkStyle";
   				this.linkStyle.Size = new System.Drawing.Size(138, 26);
   				this.linkStyle.TabIndex = 2;
				// 
				// ultraButton1
				// 
				this.ultraButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
   				this.ultraButton1.Location = new System.Drawing.Point(216, 138);
				this.ultraButton1.Name = "ultraButton1";
   				this.ultraButton1.Size = new System.Drawing.Size(84, 30);
   				this.ultraButton1.TabIndex = 5;
				this.ultraButton1.Text = "Cancel";
				// 
				// ultraButton2
				// 
				this.ultraButton2.DialogResult = System.Windows.Forms.DialogResult.OK;
   				this.ultraButton2.Location = new System.Drawing.Point(126, 138);
				this.ultraButton2.Name = "ultraButton2";
   				this.ultraButton2.Size = new System.Drawing.Size(84, 30);
   				this.ultraButton2.TabIndex = 4;
				this.ultraButton2.Text = "OK";
				this.ultraButton2.Click += new System.EventHandler(this.ultraButton2_Click);
				// 
				// ultraLabel5
				// 
				appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
				this.ultraLabel5.Appearance = appearance5;
   				this.ultraLabel5.Location = new System.Drawing.Point(168, 96);
				this.ultraLabel5.Name = "ultraLabel5";
   				this.ultraLabel5.Size = new System.Drawing.Size(78, 24);
   				this.ultraLabel5.TabIndex = 8;
				this.ultraLabel5.Text = "days";
				// 
				// ViewTaskLink
				// 
				this.AutoScaleBaseSize = new System.Drawing.Size(7, 18);
   				this.ClientSize = new System.Drawing.Size(304, 170);
				this.Controls.Add(this.ultraLabel5);
				this.Controls.Add(this.ultraButton2);
				this.Controls.Add(this.ultraButton1);
				this.Controls.Add(this.ultraLabel4);
				this.Controls.Add(this.linkStyle);
				this.Controls.Add(this.ultraLabel3);
				this.Controls.Add(this.ultraLabel2);
				this.Controls.Add(this.ultraLabel1);
				this.Controls.Add(this.lag);
				this.Controls.Add(this.to);
				this.Controls.Add(this.from);
				this.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
   				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
				this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
   				this.MaximizeBox = false;
   				this.MinimizeBox = false;
				this.Name = "ViewTaskLink";
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
   				this.Text = "Transaction Link";
				((System.ComponentModel.ISupportInitialize)(this.from)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.to)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.lag)).EndInit();
				((System.ComponentModel.ISupportInitialize)(this.linkStyle)).EndInit();
				this.ResumeLayout(false);

			}
		#endregion
		#endregion
		#region Public Methods
		private PlexityHide.GTP.TimeItemLink timeLink;


		/// <summary>
		/// Set a TimeItemLink for the Grid object
		/// </summary>
		public PlexityHide.GTP.TimeItemLink TimeLink
		{
			get{return this.timeLink;}
			set
			{
				try
				{
					this.timeLink = value;
					// Fills the style list first so that InitaliseDefaults can select an entry in
					// it.
					this.LoadLinkStyle();
					this.InitaliseDefaults();
				}
				catch(System.Exception ex)
				{
					Logger.Error("TimeItemLink", ex);
					BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				}
			}
		}
		/// <summary>
		/// Set a values into the form Nodes objects
		/// </summary>
		public PlexityHide.GTP.GridNodes RootNodes
		{
			get{return this.rootNodes;}
			set
			{
				try
				{
					this.rootNodes = value;
					// Both combo lists receive the same entries, so From and To offer identical
					// choices.
					this.LoadRootNodesSelection(this.rootNodes);
				}
				catch(System.Exception ex)
				{
					Logger.Error("GridNodes", ex);
					BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				}
			}
		}
		#endregion

		private void LoadRootNodesSelection(PlexityHide.GTP.GridNodes gns)
		{
			try
			{
				
				// Recurses depth-first: nodes with sub-nodes act only as containers, and only leaf
				// nodes add their Category cell text, in tree order.
				foreach(PlexityHide.GTP.GridNode gn in gns)
				{
					if(gn.SubNodes.Count == 0)
					{
						String	strGridContent = gn.GetCell((int)ScheduleCol.Category).Content.Value.ToString();
						to.Items.Add(strGridContent);
						from.Items.Add(strGridContent);
					}
					else
						this.LoadRootNodesSelection(gn.SubNodes);
				}
			}
			catch(System.Exception ex)
			{
				Logger.Error("ViewTaskLink", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		private void LoadLinkStyle() 
		{
			try
			{
				int counter = 0;
				// Each enum name is added with a running index as its data value, so the first
				// name gets 0, the second gets 1, and so on.
				foreach(String name in Enum.GetNames(typeof(PlexityHide.GTP.TimeItemLinkStyle)))
				{
					this.linkStyle.Items.Add(counter++,name);
				}
			}
			catch(System.Exception ex)
			{
				Logger.Error("ViewTaskLink", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		private void InitaliseDefaults()
		{
			try
			{
				if(this.rootNodes == null)
					this.Dispose();
				if(this.rootNodes.Count == 0)
					this.Dispose();
				if(this.timeLink == null)
					this.Dispose();
			
				// The From and To values are the Category text of the grid nodes behind the link's
				// start and target rows, which matches the entries that LoadRootNodesSelection
				// added from the leaf nodes.
				this.from.Value = this.timeLink.Start.GanttRow.GridNode.GetCell((int)ScheduleCol.Category).Content.Value.ToString();
				this.to.Value = this.timeLink.Target.GanttRow.GridNode.GetCell((int)ScheduleCol.Category).Content.Value.ToString();
				this.linkStyle.Value = this.timeLink.TimeItemLinkStyle.ToString();
				this.SetSelectedIndex();
			}
			catch(System.Exception ex)
			{
				Logger.Error("ViewTaskLink", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}

		}

		#region EventHandlers
		/// <summary>
		/// OK button click and passes values from controls to Transaction Time Link
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ultraButton2_Click(object sender, System.EventArgs e)
		{
			ttl = new TransactionTimeLink();

			ttl.Master = this.from.Value.ToString();
			ttl.Client = this.to.Value.ToString();
			// Linking stores the list position rather than the enum value, so its meaning depends
			// on the positions that SetSelectedIndex assigns to each style.
			ttl.Linking = this.linkStyle.SelectedIndex;
			// The lag editor limits input to the range -1000 to 1000, and the label beside it
			// gives the unit as days.
			ttl.Lag = System.Convert.ToInt32(this.lag.Value);
		}

		private void SetSelectedIndex()
		{
			// Maps four styles to fixed list positions 0 to 3. Any other style leaves the
			// selection as it was before this call.
			switch(this.timeLink.TimeItemLinkStyle)
			{
				case TimeItemLinkStyle.FinishToStart:
					this.linkStyle.SelectedIndex = 0;
					break;
				case TimeItemLinkStyle.FinishToEnd:
					this.linkStyle.SelectedIndex = 1;
					break;
				case TimeItemLinkStyle.StartToEnd:
					this.linkStyle.SelectedIndex = 2;
					break;
				case TimeItemLinkStyle.StartToStart:
					this.linkStyle.SelectedIndex = 3;
					break;
			}
		}
		#endregion
	}

}
