/*
 * Handles the main window's file, print, help and startup commands: toolbar clicks open, create,
 * save and close master projects, show modal dialogs, and print or preview what the active MDI
 * child shows. Project state lives in the shared Base.BriveroState.Instance, which the handlers
 * read and replace. The selected MDI tab decides CurrentProject, the toolbar captions and what the
 * property grid shows. Printing goes through GetPrintDocument, which picks a PrintDocument from
 * the active child's current object and serves both the direct print and preview commands. Most
 * handlers catch errors and report them through BriveroState.MessageDisplay, often after logging,
 * and reset wait cursors in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.AppStyling;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using C1.Win.C1FlexGrid;
using Brivero;
using DCF = Brivero.DCF;

namespace MireNix.Views
{
    /// <summary>
    /// Form for the Main application
    /// </summary>
    public partial class ViewBriveroDCF : Form
    {
        #region Methods

        /// <summary>
        /// Prints the active view directly: GetPrintDocument picks the document, and the standard
        /// printer dialog must be confirmed with OK before Print runs.
        /// </summary>
        private void Bt8_ToolClick(object sender, ToolClickEventArgs e)
        {
            // The using block disposes the printer dialog whether printing ran or was declined.
            using (PrintDialog printer = new PrintDialog())
            {
                System.Drawing.Printing.PrintDocument pr = GetPrintDocument();
                printer.Document = pr;
                // The print document is built before the printer dialog is shown, so the printer
                // and settings chosen there are its own. The dialog is skipped when there is
                // nothing to print.
                if (pr != null && printer.ShowDialog() == DialogResult.OK)
                    pr.Print();
            }
        }

        /// <summary>
        /// Opens the compiled help file from the application's startup folder; a missing file and
        /// any exception thrown while locating or showing it produce the same error message.
        /// </summary>
        private void Bt203_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                string filePath = System.Windows.Forms.Application.StartupPath + @"\MireNix_Help.chm";
                // The existence check runs before ShowHelp, so a missing file is reported through
                // the message display rather than handed to the help viewer.
                if (System.IO.File.Exists(filePath))
                {
                    Help.ShowHelp(this, filePath);
                }
                else
                {
                    Base.BriveroState.MessageDisplay.ErrorMessage("Cannot find the MireNix_Help.chm file");
                }
            }
            catch (System.Exception)
            {
                Base.BriveroState.MessageDisplay.ErrorMessage("Cannot find the MireNix_Help.chm file");
            }
        }

        #region Tools - Trade here!

        /// <summary>
        /// Shows the trade view modally, owned by this window; the using block disposes it once the
        /// dialog closes, and any exception goes to the general error display.
        /// </summary>
        private void BtViewTrade_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                using (ViewTrade form = new ViewTrade())
                    form.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        #endregion

        /// <summary>
        /// Collects cost-centre choices in a modal dialog, then exports to the foreign file only
        /// when the dialog has set dialogFlag.
        /// </summary>
        private void BtExportERP_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                ViewERPCostCentre erpCostCentre;
                using (erpCostCentre = new ViewERPCostCentre())
                    erpCostCentre.ShowDialog(this);

                // The dialog's fields are read after the using block has closed it; dialogFlag
                // alone decides whether anything is exported, so leaving the dialog without
                // setting it skips the export.
                if (erpCostCentre.dialogFlag)
                {
                    // Passes the first, second and fourth cost-centre values and the estimate
                    // value, with the fourth argument fixed to true.
                    Model.ForeignFileConversion.ExportToForeignFile(
                            erpCostCentre.costCentre_P1, erpCostCentre.costCentre_P2, erpCostCentre.costCenter_P4, true, erpCostCentre.estimateValue);
                }
            }
            catch (Exception ex)
            {
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Handles OnLoading event of the form.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                this.InitializeToolbarsManager1();  // Initializes all the toolbar objects.
                // Runs only after the toolbar objects exist, so the refresh acts on initialised
                // tools.
                this.RefreshToolbar();
                // The settings property grid is bound to the shared ApplicationSettings object
                // itself, so edits made in the grid change the live settings.
                this.defaultSettings.SelectedObject = Base.BriveroState.Instance.ApplicationSettings;
                this.InitiateLayout(this);
            }
            catch (Exception ex)
            {
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                // Restored in finally so a failure during load does not leave the wait cursor
                // showing.
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs when the window is first shown and keeps the user here until the shared cost-centre
        /// table has at least one row: each pass explains the requirement, opens the cost-centre
        /// editor modally and then checks the row count again. An exception from the editor is
        /// reported without leaving the loop, so the only way out is entering cost-centre data.
        /// </summary>
        private void ViewCalmeviaDCF_Shown(object sender, EventArgs e)
        {
            while (Base.BriveroState.Instance.dtCostCentre.Rows.Count <= 0)
            {
                MessageBox.Show("Currently the Cost Centre inoformation is Empty.\nPlease provide the Cost Centre information prior to proceed with the System.", "Brivero Data Requirement", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                try
                {
                    ViewCostCentre frm = new ViewCostCentre();
                    frm.ShowDialog(this);
                }
                catch (Exception ex)
                {
                    Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                }
            }
        }

        /// <summary>
        /// Clears the shared CurrentSelectedItem whenever the property grid receives focus.
        /// </summary>
        private void CalmeviaPropertyGrid_Enter(object sender, EventArgs e)
        {
            try
            {
                Base.BriveroState.Instance.CurrentSelectedItem = null;
            }
            catch (Exception ex)
            {
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        private void CalmeviaPropertyGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {

        }

        private void CalmeviaPropertyGrid_SelectedObjectsChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps the shared state, toolbar and property grid in step with the MDI tab the user
        /// selects. The object returned by the tab form's Properties call decides the branch: a
        /// Base.Project becomes CurrentProject and gets per-file save captions, while a
        /// Base.MasterProject switches the captions to their all-projects form.
        /// </summary>
        private void UltraTabbedMdiManager1_TabSelected(object sender, MdiTabEventArgs e)
        {
            try
            {
                // A print preview tab is not cast to DCF.IProperties; selecting it returns before
                // any state, toolbar or grid change.
                if (e.Tab.Form is Infragistics.Win.Printing.UltraPrintPreviewDialog)
                {
                    return;
                }
                // A tab form that does not implement DCF.IProperties makes this cast throw; the
                // catch reports it and the property grid keeps its previous object.
                object objectSelected = ((DCF.IProperties)e.Tab.Form).Properties();
                if (objectSelected is Base.Project)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    Base.BriveroState.Instance.CurrentProject = (Base.Project)objectSelected;
                    // When numberChangeData is above zero, the active child is treated as a
                    // ViewProject and its dcfCopy reloads data and then columns before the toolbar
                    // is updated.
                    if (Base.BriveroState.Instance.MasterProject.numberChangeData > 0)
                    {
                        ((Views.ViewProject)(this.ActiveMdiChild)).dcfCopy.RefreshData();
                        ((Views.ViewProject)(this.ActiveMdiChild)).dcfCopy.RefreshDCFColumns();
                    }
                    this.ultraToolbarsManager1.Tools["SaveProject"].SharedProps.Enabled = true;
                    this.ultraToolbarsManager1.Tools["SaveProjectAs"].SharedProps.Enabled = true;
                    // Captions name the selected project's file: a project whose ToString gives
                    // "Tower A" yields "Save 'Tower A.qpj'" and "Save 'Tower A.qpj' As...".
                    this.ultraToolbarsManager1.Tools["SaveProject"].SharedProps.Caption = "Save '" + objectSelected.ToString() + ".qpj'";
                    this.ultraToolbarsManager1.Tools["SaveProjectAs"].SharedProps.Caption = "Save '" + objectSelected.ToString() + ".qpj' As...";
                    this.ultraToolbarsManager1.Tools["RecalculateSubMenu"].SharedProps.Caption = "Recalculate";
                    this.RefreshToolbar();
                }
                else if (objectSelected is Base.MasterProject)
                {
                    this.ultraToolbarsManager1.Tools["SaveProject"].SharedProps.Caption = "Save All Projects";
                    this.ultraToolbarsManager1.Tools["SaveProjectAs"].SharedProps.Caption = "Save All Projects As...";
                    this.ultraToolbarsManager1.Tools["RecalculateSubMenu"].SharedProps.Caption = "Recalculate All";

                    // With no projects in the master project there is nothing to recalculate, so
                    // the recalculate menu is disabled.
                    if (Base.BriveroState.Instance.MasterProject.projects.Count == 0)
                        this.ultraToolbarsManager1.Tools["RecalculateSubMenu"].SharedProps.Enabled = false;
                    else
                    {
                        // The consolidation view is refreshed only when it exists and a current
                        // project is set; its Project is pointed at the current project before the
                        // master-project data and then the DCF columns are refreshed.
                        if (this.consolidateCashFlowInMasterProject != null
                            && Base.BriveroState.Instance.CurrentProject != null)
                        {
                            this.ultraToolbarsManager1.Tools["RecalculateSubMenu"].SharedProps.Enabled = true;
                            // Just to re-evalute the masterproject cashflow
                            this.Cursor = Cursors.WaitCursor;
                            this.consolidateCashFlowInMasterProject.Project = Base.BriveroState.Instance.CurrentProject;
                            this.consolidateCashFlowInMasterProject.RefreshDataInMasterProject();
                            this.consolidateCashFlowInMasterProject.RefreshDCFColumnsInMasterProject();
                            this.Cursor = Cursors.Default;
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Else hit" + objectSelected.GetType().ToString());
                }
                // Every branch that reaches this line, including the fallback, shows the selected
                // object in the property grid.
                this.calmeviaPropertyGrid.SelectedObject = objectSelected;
            }
            catch (Exception ex)
            {
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                // Cursor.Current is reset in finally because the project branch sets the wait
                // cursor before work that may throw.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void viewPrjCreator_eventButtonOK(object sender, EventArgsProjectSelected ps)
        {
        }

        /// <summary>
        /// Closes the master project first, then cancels the window close when the shared state
        /// reports that the application cannot close yet.
        /// </summary>
        private void ViewCalmeviaDCF_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                this.CloseMasterProject();
                if (!Base.BriveroState.Instance.CanCloseApplication)
                { e.Cancel = true; }
            }
            catch (Exception ex)
            {
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                Application.Exit();
            }
            finally
            {
                // Exit is posted to run after this handler: Mono fails when the application
                // exits inside the main window's own Closing event.
                BeginInvoke(new MethodInvoker(Application.Exit));
            }
        }

        /// <summary>
        /// Creates a master project from a template picked in the templates dialog; nothing happens
        /// unless the dialog returns OK.
        /// </summary>
        private void Bt1_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                // The templates dialog is opened in master-project template mode and disposed by
                // the using block after the project is opened.
                using (ViewTemplates form = new ViewTemplates(TypeOfTemplateEnum.MasterProjectTemplate))
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            this.Cursor = Cursors.WaitCursor;
                            // The chosen path and TemplateSelected flag are read and the dialog is
                            // hidden before the possibly slow Open call, which may return null, in
                            // which case nothing is opened.
                            string templatePath = form.selectedTempleteFile.ToString();
                            bool templateSelected = form.TemplateSelected;
                            form.Visible = false;
                            Base.MasterProject mp = Base.MasterProject.Open(templatePath);
                            if (mp != null)
                            {
                                // Clearing savePath leaves the loaded project without the template
                                // file's save path, and isTemplate records whether a template was
                                // chosen, before the project is opened in the window.
                                mp.savePath = "";
                                mp.isTemplate = templateSelected;
                                this.OpenMasterProjectFile(mp);
                            }
                        }
                        finally
                        {
                            this.Cursor = Cursors.Default;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Creates a master project from NewMasterNormal, falling back to an empty master project
        /// when that returns null; errors are logged under this handler's name and shown.
        /// </summary>
        private void Bt1a_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Base.MasterProject mp = Base.MasterProject.NewMasterNormal();
                if (mp != null)
                {
                    mp.savePath = "";
                    this.OpenMasterProjectFile(mp);
                    // isDirty is set after OpenMasterProjectFile, so it is the last change made
                    // and the new project is marked as having unsaved changes.
                    mp.isDirty = true;
                }
                else
                {
                    NewBlankMasterProject();
                }
            }
            catch (System.Exception ex)
            {
                Helper.Logger.Error("ViewBriveroDCF.bt1a_ToolClick", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Creates an empty master project, with the wait cursor shown while NewBlankMasterProject
        /// runs.
        /// </summary>
        private void bt1b_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                NewBlankMasterProject();
            }
            catch (Exception ex)
            {
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Loads state regions into the given master project from feaso_states.csv in the startup
        /// folder, read with the system default encoding. Each record whose fifth field equals "1"
        /// adds a Model.State with the second field as Description and the third as Abbreviation;
        /// other records are skipped.
        /// </summary>
        private void SetParametersToBlankMasterProject(MireNix.Base.MasterProject mp)
        {
            using (Base.CsvReader reader = new Base.CsvReader(
                Application.StartupPath + @"\feaso_states.csv",
                Encoding.Default))
            {
                while (reader.ReadNextRecord())
                {
                    if (reader.Fields[4] == "1")
                    {
                        Model.State lbl = new Model.State();
                        lbl.Description = reader.Fields[1];
                        lbl.Abbreviation = reader.Fields[2];
                        mp.StateRegions.Add(lbl);
                    }
                }
                // The first entry of StateRegions becomes the selected region; if the list started
                // empty and no record qualified there is no index 0, and the exception propagates
                // to the calling handler.
                mp.StateRegion = mp.StateRegions[0];
            }
            
        }

        /// <summary>
        /// Builds a new master project through a chain of wizards: the master-project wizard
        /// supplies the descriptive fields, the goal wizard the goals and the rates wizard the
        /// rates, with an information message before each later step. Nothing is created unless the
        /// first wizard returns OK.
        /// </summary>
        private void Bt1c_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                #region wizard stuff
                ViewWizard wizard = new ViewWizard(WizardStyleEnum.MasterProject);
                if (wizard.ShowDialog(this) == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    Base.MasterProject masterProject = new Base.MasterProject();
                    // Reporting periods are initialised before any wizard value is copied in, and
                    // the project starts dirty and not a template.
                    masterProject.InitaliseReportingPeriods();
                    masterProject.isDirty = true;
                    masterProject.isTemplate = false;
                    // propertiesNvalue holds one wizard field per row with its value in column 1;
                    // rows 0 to 11 map in order to description, address, author, company, manager
                    // and produced-for, and row 12 supplies Country.
                    masterProject.Description = wizard.propertiesNvalue[0, 1];
                    // The window title is set from the description and the configured application
                    // title before the project is opened.
                    this.Text = masterProject.Description + " - " + Base.BriveroState.Instance.ApplicationSettings.applicationTitle;
                    masterProject.Address.State = wizard.propertiesNvalue[1, 1];
                    masterProject.Address.City = wizard.propertiesNvalue[2, 1];
                    masterProject.Address.Street = wizard.propertiesNvalue[3, 1];
                    masterProject.Address.Country = wizard.propertiesNvalue[12, 1];
                    masterProject.Author.Initalis = wizard.propertiesNvalue[4, 1];
                    masterProject.Author.FirstName = wizard.propertiesNvalue[5, 1];
                    masterProject.Author.LastName = wizard.propertiesNvalue[6, 1];
                    masterProject.Company = wizard.propertiesNvalue[7, 1];
                    masterProject.Manager.Initalis = wizard.propertiesNvalue[8, 1];
                    masterProject.Manager.FirstName = wizard.propertiesNvalue[9, 1];
                    masterProject.Manager.LastName = wizard.propertiesNvalue[10, 1];
                    masterProject.ProducedFor = wizard.propertiesNvalue[11, 1];
                    // State regions are loaded before OpenMasterProjectFile, so the opened project
                    // already has a selected region.
                    this.SetParametersToBlankMasterProject(masterProject);
                    this.OpenMasterProjectFile(masterProject);

                    MessageBox.Show("Benchmark needs to set for the Master project. Please use the Goal wizard to set that up.", "Master Project Setup",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    ViewWizard goalWizard = new ViewWizard(WizardStyleEnum.Goal);
                    if (goalWizard.ShowDialog(this) == DialogResult.OK)
                    {
                        goalWizard.Dispose();
                    }
                    // Goals are read from the master project in the shared state; when there is at
                    // least one, the first becomes the benchmark, whether or not the goal wizard
                    // returned OK.
                    Base.BriveroState state = Base.BriveroState.Instance;
                    if (state.MasterProject.Goals.Count > 0)
                    {
                        state.MasterProject.BenchMark = state.MasterProject.Goals[0];
                    }

                    MessageBox.Show("Rates needs to be set for the Master Project. Please use the Rates Wizard to set that up.", "Master Project Setup",
                                                                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    ViewWizard rateWizard = new ViewWizard(WizardStyleEnum.Rates);
                    if (rateWizard.ShowDialog(this) == DialogResult.OK)
                    {
                        rateWizard.Dispose();
                    }

                    MessageBox.Show("Still you can use the Rates Wizard from Project Menu to add new Rates.\n\r Setup the Rates Profile for the rates from Project Menu.", "Master Project Setup",
                                                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                wizard.Dispose();
                #endregion
            }
            catch (System.Exception ex)
            {
                Helper.Logger.Error("bt1c_ToolClick", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens a master project through Base.MasterProject.Open; a null result returns at once,
        /// which also skips the counter reset below, while a caught exception is logged and shown
        /// and the reset still runs.
        /// </summary>
        private void Bt2_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                Base.MasterProject mp = Base.MasterProject.Open();
                if (mp == null)
                    return;
                OpenMasterProjectFile(mp);
            }
            catch (System.Exception ex)
            {
                Helper.Logger.Error("bt2_ToolClick", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            // Resetting numberChangeData to 0 forces the data to change from 0 to 1 later, so the cashflow data gets populated.
            Base.BriveroState.Instance.MasterProject.numberChangeData = 0;
        }

        /// <summary>
        /// Closes the master project and then disables the recalculate menu.
        /// </summary>
        private void bt2a_ToolClick(object sender, ToolClickEventArgs e)
        {
            CloseMasterProject();
            this.ultraToolbarsManager1.Tools["RecalculateSubMenu"].SharedProps.Enabled = false;
        }

        /// <summary>
        /// Hides the active MDI child instead of closing it, so the form is not disposed; with no
        /// active child nothing happens.
        /// </summary>
        private void Bt3_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (this.ActiveMdiChild != null)
                    this.ActiveMdiChild.Hide();
            }
            catch (System.Exception ex)
            {
                Helper.Logger.Error("bt3_ToolClick", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Saves the master project in place; UpdateSavedPositionDetails runs first so what it
        /// records is part of the saved project, and FormTextDisplay runs only after the save
        /// succeeds.
        /// </summary>
        private void Bt4_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.UpdateSavedPositionDetails();
                Base.BriveroState.Instance.MasterProject.Save();
                this.FormTextDisplay();
            }
            catch (System.Exception ex)
            {
                Helper.Logger.Error("bt4_ToolClick", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same sequence as the save command but calls SaveAs; an exception is logged under this
        /// handler's name and FormTextDisplay is then skipped.
        /// </summary>
        private void Bt5_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.UpdateSavedPositionDetails();
                Base.BriveroState.Instance.MasterProject.SaveAs();
                this.FormTextDisplay();
            }
            catch (System.Exception ex)
            {
                Helper.Logger.Error("bt5_ToolClick", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Closes the master project first and closes the main window only when the shared state
        /// then allows the application to close; otherwise the window stays open.
        /// </summary>
        private void Bt6_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // close the project before closing the application.
                this.CloseMasterProject();
                if (Base.BriveroState.Instance.CanCloseApplication == true)
                {
                    this.Close();
                }
            }
            catch (System.Exception ex)
            {
                Helper.Logger.Error("bt6_ToolClick", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows a maximised print preview of the active view's printable object; the Printing
        /// handler is attached so that printing from the preview first goes through a printer
        /// dialog.
        /// </summary>
        private void Bt7_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                using (Infragistics.Win.Printing.UltraPrintPreviewDialog pp = new Infragistics.Win.Printing.UltraPrintPreviewDialog(this.components))
                {
                    pp.Printing += new Infragistics.Win.Printing.PrintingEventHandler(this.UltraPrintPreviewDialog1_Printing);
                    pp.Document = null;

                    // Without any installed printer a message is shown and the method returns
                    // before a document is built or the preview shown.
                    if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count == 0)
                    {
                        Base.Messages messages = new Base.Messages();
                        messages.ErrorMessage("You don't have any printers installed, please install a printer then try again.");
                        return;
                    }

                    if (pp.WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        pp.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                    }

                    // GetPrintDocument returns null when nothing printable is selected, in which
                    // case no preview opens and the using block disposes the dialog.
                    pp.Document = GetPrintDocument();

                    if (pp.Document != null)
                    {
                        pp.ShowDialog(this);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Helper.Logger.Error("bt7_ToolClick", ex);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Binds a printer dialog to the preview's document so the printer and settings chosen
        /// apply to it, and cancels the print when that dialog is cancelled.
        /// </summary>
        private void UltraPrintPreviewDialog1_Printing(object sender, Infragistics.Win.Printing.PrintingEventArgs e)
        {
            using (System.Windows.Forms.PrintDialog printer = new PrintDialog())
            {
                printer.Document = ((Infragistics.Win.Printing.UltraPrintPreviewDialog)sender).Document;
                e.Cancel = (printer.ShowDialog() == DialogResult.Cancel);
            }
        }

        /// <summary>
        /// Picks a PrintDocument for the active MDI child's content, or returns null when nothing
        /// printable is found. For a ViewProject, the type of CurrentSelectedObject selects grid,
        /// chart, Gantt, sensitivity or help-page printing; for a ViewMasterProject, its first
        /// chart and first comparison column are used. Grid widths and chart docking changed for
        /// layout are set back before returning.
        /// </summary>
        private System.Drawing.Printing.PrintDocument GetPrintDocument()
        {
            System.Drawing.Printing.PrintDocument pd = null;
            #region seting for grid
            C1FlexGrid grdObj = null;
            // Holds the original widths of the changed grid columns, keyed by name, so they can be
            // restored once the document has been taken.
            Dictionary<String, int> mapNwidth = new Dictionary<string, int>();
            #endregion
            

            #region setting for chart
            // chrtobj collects the two sensitivity charts and charobj the master-project chart, so
            // both can be re-docked to Fill before returning.
            List<Dundas.Charting.WinControl.Chart> chrtobj = new List<Dundas.Charting.WinControl.Chart>();
            Dundas.Charting.WinControl.Chart charobj = null;
            #endregion

            if (this.ActiveMdiChild is Views.ViewProject)
            {
                object PrintObject = ((Views.ViewProject)this.ActiveMdiChild).CurrentSelectedObject;
                #region setting for grid
                if (PrintObject is C1FlexGrid)
                {
                    grdObj = (C1FlexGrid)PrintObject;
                    
                    // Columns 0, 1, 2, 5 and 6 get fixed widths of 284, 145, 100, 80 and 60, after
                    // each original width is recorded; columns 3, 4 and 7 keep theirs.
                    if (grdObj.Cols.Count == 8)  //main cashflow grid setting
                    {
                        mapNwidth.Add("description", grdObj.Cols[0].Width);
                        grdObj.Cols[0].Width = 284;

                        mapNwidth.Add("detail_description", grdObj.Cols[1].Width);
                        grdObj.Cols[1].Width = 145;

                        mapNwidth.Add("cost_centre_code", grdObj.Cols[2].Width);
                        grdObj.Cols[2].Width = 100;

                        mapNwidth.Add("defference", grdObj.Cols[5].Width);
                        grdObj.Cols[5].Width = 80;

                        mapNwidth.Add("percent", grdObj.Cols[6].Width);
                        grdObj.Cols[6].Width = 60;
                    }

                    // Header and footer come from the current project's HeaderFooter for every
                    // grid, not only the eight-column one.
                    grdObj.PrintParameters.Header = Base.BriveroState.Instance.CurrentProject.HeaderFooter.Header;
                    grdObj.PrintParameters.Footer = Base.BriveroState.Instance.CurrentProject.HeaderFooter.Footer;
                    pd = grdObj.PrintParameters.PrintDocument;
                }
                #endregion
                #region setting for chart
                else if (PrintObject is Dundas.Charting.WinControl.Chart)
                {
                    pd = ((Dundas.Charting.WinControl.Chart)PrintObject).Printing.PrintDocument;
                }
                #endregion
                #region gantt chart
                else if (PrintObject is PlexityHide.GTP.Gantt)
                {
                    PlexityHide.GTP.Gantt gantchart = (PlexityHide.GTP.Gantt)PrintObject;
                    try
                    {
                        // The Gantt document draws through this form's page, begin and end print
                        // handlers; an exception while building it is logged and shown, and pd
                        // stays null.
                        System.Drawing.Printing.PrintDocument ppt = new System.Drawing.Printing.PrintDocument();
                        ppt.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(Pd_PrintPageWithScaling);
                        ppt.BeginPrint += new System.Drawing.Printing.PrintEventHandler(Pd_BeginPrint);
                        ppt.EndPrint += new System.Drawing.Printing.PrintEventHandler(Pd_EndPrint);
                        pd = ppt;
                    }
                    catch (System.Exception ex)
                    {
                        Helper.Logger.Error("bt7_ToolClick", ex);
                        Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                    }
                    
                }
                #endregion
                #region printable sensitivity chart sensitivity table
                else if (PrintObject is MireNix.Controls.Sensitivity.ControlSensitivityTable)
                {
                    MireNix.Controls.Sensitivity.ControlSensitivityTable grd = (MireNix.Controls.Sensitivity.ControlSensitivityTable)PrintObject;
                    pd = grd.grid.PrintParameters.PrintDocument;
                }
                else if (PrintObject is List<MireNix.Controls.Sensitivity.ControlSensitivityGraphs>)
                {
                    List<MireNix.Controls.Sensitivity.ControlSensitivityGraphs> grpObj = (List<MireNix.Controls.Sensitivity.ControlSensitivityGraphs>)PrintObject;

                    // The list must hold at least two sensitivity graphs; their charts are docked
                    // to the bottom while their two documents are combined in one
                    // MultiPrintDocument.
                    chrtobj.Add(grpObj[0].senChart);
                    chrtobj.Add(grpObj[1].senChart);

                    chrtobj[0].Dock = DockStyle.Bottom;
                    chrtobj[1].Dock = DockStyle.Bottom;

                    pd = new MultiPrintDocument(chrtobj[0].Printing.PrintDocument, chrtobj[1].Printing.PrintDocument);
                }
                #endregion
                #region help view print
                else if (PrintObject is Infragistics.Win.UltraWinTabControl.UltraTabPageControl)
                {
                    // The help tab page prints through Doc_PrintPage on a new PrintDocument.
                    System.Drawing.Printing.PrintDocument ppt = new System.Drawing.Printing.PrintDocument();
                    ppt.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(Doc_PrintPage);
                    pd = ppt;
                }
                #endregion
            }
            else
            {
                ViewMasterProject masterProj = this.ActiveMdiChild as ViewMasterProject;
                if (masterProj != null)
                {
                    Controls.ComparisionColumn columnControl = null;
                    // Only the first chart in panelGraphs is used; it is docked to the right until
                    // the document has been chosen.
                    foreach (object ctrl in masterProj.panelGraphs.Controls)
                    {
                        Dundas.Charting.WinControl.Chart chart = ctrl as Dundas.Charting.WinControl.Chart;
                        if (chart != null)
                        {
                            charobj = chart;
                            charobj.Dock = DockStyle.Right;
                            break;
                        }
                    }
                    // Likewise only the first ComparisionColumn in panelViewProjects is used.
                    foreach (object ctrl in masterProj.panelViewProjects.Controls)
                    {
                        Controls.ComparisionColumn colcon = ctrl as Controls.ComparisionColumn;
                        if (colcon != null)
                        {
                            columnControl = colcon;
                            break;
                        }
                    }
                    // With neither control found there is nothing to print; returning here skips
                    // the restore steps, none of which apply since nothing was changed.
                    if (charobj == null && columnControl == null)
                        return null;
                    // When both controls exist the column document comes first and the chart
                    // second in one MultiPrintDocument; otherwise whichever one exists is printed
                    // alone.
                    if (columnControl != null && charobj != null)
                        pd = new MultiPrintDocument(columnControl.PrintParameters.PrintDocument, charobj.Printing.PrintDocument);
                    else if (columnControl != null)
                        pd = columnControl.PrintParameters.PrintDocument;
                    else if (charobj != null)
                        pd = charobj.Printing.PrintDocument;
                }
            }
            #region resizing the outpout grid
            //resize grid 
            if (pd != null && grdObj != null)
            {
                // Only the eight-column grid records widths, so only then are page orientation and
                // margins taken from the application settings and the original widths put back.
                if (mapNwidth.Count > 0)
                {
                    try
                    {
                        pd.DefaultPageSettings.Landscape = Base.BriveroState.Instance.ApplicationSettings.Landscape;
                        pd.DefaultPageSettings.Margins = Base.BriveroState.Instance.ApplicationSettings.margins;
                        
                        int val;
                        // TryGetValue would leave val at 0 for a missing key, but all five keys
                        // are added together above, so each lookup finds its recorded width.
                        mapNwidth.TryGetValue("description", out val);
                        grdObj.Cols[0].Width = val;

                        mapNwidth.TryGetValue("detail_description", out val);
                        grdObj.Cols[1].Width = val;

                        mapNwidth.TryGetValue("cost_centre_code", out val);
                        grdObj.Cols[2].Width = val;

                        mapNwidth.TryGetValue("defference", out val);
                        grdObj.Cols[5].Width = val;

                        mapNwidth.TryGetValue("percent", out val);
                        grdObj.Cols[6].Width = val;
                    }
                    catch (System.Exception ex)
                    {
                        Base.BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
                    }

                }

            }
            #endregion
            #region resizing the chart
            // The sensitivity charts, and below them the master-project chart, are set to Fill
            // docking after their documents are taken.
            if (chrtobj.Count > 0)
            {
                chrtobj[0].Dock = DockStyle.Fill;
                chrtobj[1].Dock = DockStyle.Fill;
            }
            #endregion
            if (charobj != null)
            {
                charobj.Dock = DockStyle.Fill;
            }
            return pd;
        }

        #endregion
    }
}
