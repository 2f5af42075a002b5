/*
 * Builds a rate picker strip above a grid. A panel docked to the top holds a caption docked left
 * and a combo editor filling the rest, with Del and Add buttons. A group box fills the remaining
 * area with an editable grid docked inside it. All layout is set up once in the constructor
 * through InitializeComponent.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using C1.Win.C1FlexGrid;

namespace MireNix.Controls.Rates
{
	/// <summary>
	/// Summary description for ControlRates.
	/// </summary>
	public class ControlRates : ControlBase
	{
		private UltraLabel ultraLabel1;
		private Panel panel1;
		/// <summary>
		/// Fills the panel after the caption. Its right-side buttons are added Del first, then Add.
		/// </summary>
		private UltraComboEditor ultraComboEditor1;
		/// <summary>
		/// Fills the space below the top panel because the panel is added to Controls after it, so
		/// the panel docks first.
		/// </summary>
		private UltraGroupBox ultraGroupBox1;
		/// <summary>
		/// Allows adding and deleting rows and stretches its last column to the grid's width.
		/// </summary>
		private C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public ControlRates()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
			Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ultraComboEditor1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.c1FlexGrid1 = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraLabel1
			// 
			appearance1.TextHAlignAsString = "Left";
			appearance1.TextVAlignAsString = "Middle";
			this.ultraLabel1.Appearance = appearance1;
			this.ultraLabel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.ultraLabel1.Location = new System.Drawing.Point(0, 0);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(44, 24);
			this.ultraLabel1.TabIndex = 26;
			this.ultraLabel1.Text = "Rate";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ultraComboEditor1);
			this.panel1.Controls.Add(this.ultraLabel1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(376, 24);
			this.panel1.TabIndex = 28;
			// 
			// ultraComboEditor1
			// 
			editorButton1.Text = "Del";
			editorButton2.Text = "Add";
			this.ultraComboEditor1.ButtonsRight.Add(editorButton1);
			this.ultraComboEditor1.ButtonsRight.Add(editorButton2);
			this.ultraComboEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraComboEditor1.Location = new System.Drawing.Point(44, 0);
			this.ultraComboEditor1.Name = "ultraComboEditor1";
			this.ultraComboEditor1.Size = new System.Drawing.Size(332, 21);
			this.ultraComboEditor1.TabIndex = 27;
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Controls.Add(this.c1FlexGrid1);
			this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGroupBox1.Location = new System.Drawing.Point(0, 24);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(376, 228);
			this.ultraGroupBox1.TabIndex = 29;
			this.ultraGroupBox1.Text = "Rate Profiles";
			// 
			// c1FlexGrid1
			// 
			this.c1FlexGrid1.AllowAddNew = true;
			this.c1FlexGrid1.AllowDelete = true;
			this.c1FlexGrid1.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.ColumnsUniform;
			this.c1FlexGrid1.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			this.c1FlexGrid1.ColumnInfo = "4,0,0,0,0,100,Columns:";
			this.c1FlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1FlexGrid1.ExtendLastCol = true;
			this.c1FlexGrid1.Location = new System.Drawing.Point(3, 16);
			this.c1FlexGrid1.Name = "c1FlexGrid1";
			this.c1FlexGrid1.Rows.Count = 3;
			this.c1FlexGrid1.Size = new System.Drawing.Size(370, 209);
			this.c1FlexGrid1.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Style21{Flags:1599;}Style20{Flags:7966;}Style13{Flags:7470;WordWrap:False;}Sty" +
						"le9{AlignVert:Center;}Style16{}Style25{}Style27{AlignVert:Center;}Style26{AlignVert:Cente" +
						"r;}Style12{}Style19{}Style22{AlignVert:Center;}Style24{AlignVert:Center;}Style18{}Style" +
						"11{Flags:1692;}Style0{}Style1{}Style5{}Style3{}Style4{}Style7{AlignVert:Center;}Style" +
						"2{}Style6{}Style8{AlignVert:Center;}Style10{}Style23{AlignVert:Center;}Style15{}Style" +
						"14{Flags:7966;WordWrap:False;}Style17{}");
			this.c1FlexGrid1.TabIndex = 0;
			// 
			// ControlRates
			// 
			this.Controls.Add(this.ultraGroupBox1);
			this.Controls.Add(this.panel1);
			this.Name = "ControlRates";
			this.Size = new System.Drawing.Size(376, 252);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
