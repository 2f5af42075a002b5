/*
 * Lists template files from the user folder and, when it differs, the work group folder of the
 * application settings, then reports the chosen path and whether a template or a document is to be
 * made. The constructor picks the file pattern and captions from the template kind, fills the list
 * and preselects the first row. OK or a double-click stores the chosen row's path, kept in its
 * Tag, in selectedTempleteFile and closes with OK. With nothing chosen, an error is shown and the
 * dialog stays open.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Brivero;
using MireNix.Base;

namespace MireNix.Views
{
	/// <summary>
	/// Lists the master project (.qmt) or project (.qpt) templates in the user and work group
	/// template folders of the options, and asks whether the new item is a document or a template.
	/// On OK, selectedTempleteFile is the path of the chosen template and TemplateSelected tells
	/// whether a template is to be created from it.
	/// </summary>
	public class ViewTemplates : System.Windows.Forms.Form
	{
		#region Data member declarations
		private System.Windows.Forms.ListView lvTemplates;
		private System.Windows.Forms.ColumnHeader colTemplate;
		private System.Windows.Forms.ColumnHeader colFolder;
		private System.Windows.Forms.GroupBox groupCreateNew;
		private System.Windows.Forms.RadioButton rbDocument;
		private System.Windows.Forms.RadioButton rbTemplate;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Full path of the chosen template file; empty until one is chosen with OK.
		/// </summary>
		public string selectedTempleteFile = "";
		#endregion

		#region Constructor
		public ViewTemplates(TypeOfTemplateEnum typeOfTemplate)
		{
			InitializeComponent();

			string pattern;
			// Any kind other than MasterProjectTemplate is treated as a project template.
			if (typeOfTemplate == TypeOfTemplateEnum.MasterProjectTemplate)
			{
				pattern = MainApplication.masterProjectTempleteExt;
				this.Text = "Master Project Templates";
				this.rbDocument.Text = "Master Project";
			}
			else
			{
				pattern = MainApplication.projectTemplateExt;
				this.Text = "Project Templates";
				this.rbDocument.Text = "Project";
			}

			MainApplication settings = BriveroState.Instance.ApplicationSettings;
			// Without settings, no folder is read and the list stays empty, so OK can only show
			// the selection error.
			if (settings != null)
			{
				AddTemplates(settings.UserTemplates, "User", pattern);
				// The same folder set twice is listed once.
				if (!String.Equals(settings.WorkGroupTemplates, settings.UserTemplates, StringComparison.OrdinalIgnoreCase))
					AddTemplates(settings.WorkGroupTemplates, "Work group", pattern);
			}
			// Preselecting the first row lets OK or Enter work at once; with no templates, nothing
			// is selected.
			if (lvTemplates.Items.Count > 0)
				lvTemplates.Items[0].Selected = true;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// True when a template, rather than a document, is to be created from the chosen file.
		/// </summary>
		public bool TemplateSelected
		{
			get { return rbTemplate.Checked; }
		}
		#endregion

		#region Private Methods
		private void InitializeComponent()
		{
			this.lvTemplates = new System.Windows.Forms.ListView();
			this.colTemplate = new System.Windows.Forms.ColumnHeader();
			this.colFolder = new System.Windows.Forms.ColumnHeader();
			this.groupCreateNew = new System.Windows.Forms.GroupBox();
			this.rbDocument = new System.Windows.Forms.RadioButton();
			this.rbTemplate = new System.Windows.Forms.RadioButton();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupCreateNew.SuspendLayout();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvTemplates
			// 
			this.lvTemplates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colTemplate,
			this.colFolder});
			this.lvTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvTemplates.FullRowSelect = true;
			this.lvTemplates.HideSelection = false;
			this.lvTemplates.MultiSelect = false;
			this.lvTemplates.Name = "lvTemplates";
			this.lvTemplates.TabIndex = 0;
			this.lvTemplates.View = System.Windows.Forms.View.Details;
			this.lvTemplates.DoubleClick += new System.EventHandler(this.btnOK_Click);
			// 
			// colTemplate
			// 
			this.colTemplate.Text = "Template";
			this.colTemplate.Width = 260;
			// 
			// colFolder
			// 
			this.colFolder.Text = "Folder";
			this.colFolder.Width = 100;
			// 
			// rbDocument
			// 
			this.rbDocument.Checked = true;
			this.rbDocument.Location = new System.Drawing.Point(12, 18);
			this.rbDocument.Name = "rbDocument";
			this.rbDocument.Size = new System.Drawing.Size(120, 20);
			this.rbDocument.TabIndex = 0;
			this.rbDocument.TabStop = true;
			this.rbDocument.Text = "Master Project";
			// 
			// rbTemplate
			// 
			this.rbTemplate.Location = new System.Drawing.Point(140, 18);
			this.rbTemplate.Name = "rbTemplate";
			this.rbTemplate.Size = new System.Drawing.Size(120, 20);
			this.rbTemplate.TabIndex = 1;
			this.rbTemplate.Text = "Template";
			// 
			// groupCreateNew
			// 
			this.groupCreateNew.Controls.Add(this.rbDocument);
			this.groupCreateNew.Controls.Add(this.rbTemplate);
			this.groupCreateNew.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.groupCreateNew.Name = "groupCreateNew";
			this.groupCreateNew.Size = new System.Drawing.Size(384, 46);
			this.groupCreateNew.TabIndex = 1;
			this.groupCreateNew.TabStop = false;
			this.groupCreateNew.Text = "Create New";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(220, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(301, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// panelButtons
			// 
			this.panelButtons.Controls.Add(this.btnOK);
			this.panelButtons.Controls.Add(this.btnCancel);
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Name = "panelButtons";
			this.panelButtons.Size = new System.Drawing.Size(384, 40);
			// 
			// ViewTemplates
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 320);
			this.Controls.Add(this.lvTemplates);
			this.Controls.Add(this.groupCreateNew);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewTemplates";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Templates";
			this.groupCreateNew.ResumeLayout(false);
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Adds the template files of one folder, sorted by name; a folder that is not set or does
		/// not exist adds nothing.
		/// </summary>
		private void AddTemplates(string folder, string folderName, string pattern)
		{
			try
			{
				if (String.IsNullOrEmpty(folder) || !Directory.Exists(folder))
					return;
				string[] files = Directory.GetFiles(folder, pattern);
				// Sorting is done per folder, so user templates come first and then work group
				// ones, each group in name order with case ignored.
				Array.Sort(files, StringComparer.OrdinalIgnoreCase);
				foreach (string file in files)
				{
					ListViewItem item = new ListViewItem(new string[] { Path.GetFileNameWithoutExtension(file), folderName });
					// The Tag keeps the full path while the row shows only the name without
					// extension, so two folders may show the same name.
					item.Tag = file;
					lvTemplates.Items.Add(item);
				}
			}
			catch (Exception ex)
			{
				// A folder that fails to read shows an error, but rows added before the failure
				// stay and the dialog carries on.
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (lvTemplates.SelectedItems.Count == 0)
			{
				BriveroState.MessageDisplay.ErrorMessage("Please select a template.");
				return;
			}
			selectedTempleteFile = (string)lvTemplates.SelectedItems[0].Tag;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion
	}
}
