/*
 * Handles the main DCF form's toolbar commands. These cover recalculation, printing the active
 * project's tab page or Gantt chart, page setup, creating, opening or wizard-building projects
 * that join the master project, saving, cost-centre import and viewing, foreign-file import and
 * export, deletion, duplicating transactions, reports, adding trade accounts or transactions, and
 * the syndicate, loan, goal and rate wizards. The handlers share state through
 * BriveroState.Instance: MasterProject, CurrentProject, CurrentTransaction, CurrentSelectedItem
 * and ApplicationSettings. Most of them catch every exception, log it through Helper.Logger and
 * show it with ErrorMessageGeneral, and several show a wait cursor that a finally block restores.
 * The Gantt print handlers rely on PrintDocument calling BeginPrint, then PrintPage once per page,
 * then EndPrint, all against the Gantt selected in the active ViewProject.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using MireNix.Base;
using MireNix.Model;
using MireNix.Ledger;
using MireNix.Reporting;

using C1.Win.C1FlexGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabbedMdi;

using PlexityHide.GTP;
using Brivero;

namespace MireNix.Views
{
	public partial class ViewBriveroDCF : System.Windows.Forms.Form
	{
        #region Tool Bar

        #region Calculate/Recalculate

        /// <summary>
        /// Recalculates according to the type of the active tabbed-MDI form. A master project tab
        /// refreshes every open project window and then re-consolidates the cash flow. A project
        /// tab recalculates the Project shown in the property grid. Any other form type does
        /// nothing.
        /// </summary>
        private void btRecalculate_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // With no master project loaded there is nothing to recalculate or consolidate, so the
            // handler leaves before touching the active tab.
            if (BriveroState.Instance.MasterProject == null)         
                return;

            // Every child project window is refreshed first, so the consolidation below reads the
            // projects' refreshed data rather than stale values.
            if (ultraTabbedMdiManager1.ActiveTab.Form is ViewMasterProject)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;

                    //Refresh Project data
                    if (this.MdiChildren.Length > 0)
                    {
                        // Only ViewProject children are touched and other MDI forms are skipped.
                        // Each project is refreshed before its display is re-initiated, so the
                        // display reads the refreshed data.
                        foreach (Form frm in this.MdiChildren)
                        {
                            if (frm is ViewProject)
                            {
                                ((ViewProject)frm).project.Refresh();
                                ((ViewProject)frm).InitiateDisplay();
                                ((ViewProject)frm).viewProjectEntry1.DisplayProjectDetails();
                            }
                        }
                    }

                    // Runs after the per-window refresh, once for all project windows together.
                    RefreshProjectWindows();

                    // The consolidator is pointed at the current project before either refresh
                    // call. Data is refreshed before the DCF columns, the same order
                    // RefreshCurrentCashFlow uses for a single project.
                    consolidateCashFlowInMasterProject.Project = BriveroState.Instance.CurrentProject;
                    consolidateCashFlowInMasterProject.RefreshDataInMasterProject();
                    consolidateCashFlowInMasterProject.RefreshDCFColumnsInMasterProject();
                }
                catch (Exception er)
                {
                    // Failures are logged and reported; the finally block puts the cursor back
                    // even when a refresh throws part-way through.
                    Helper.Logger.Error("ViewBriveroDCF", er);
                    BriveroState.MessageDisplay.ErrorMessageGeneral(er);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }

                // Ends the handler after the master project branch, so the project branch below is
                // not also evaluated.
                return;
            }


            // The project branch recalculates only when the property grid holds a Project. The
            // grid is refreshed whatever it holds.
            if (ultraTabbedMdiManager1.ActiveTab.Form is ViewProject)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    
                    //Recalculate Current Project
                    if (this.calmeviaPropertyGrid.SelectedObject is Project)
                    {
                        Project prj = (Project)this.calmeviaPropertyGrid.SelectedObject;

                        // The discounted cash flow is set before Refresh, and the windows are
                        // redrawn last, so they show the new figures.
                        prj.SetDiscountedCashFlow();

                        prj.Refresh();

                        RefreshProjectWindows();
                    }

                    // Redraws the grid so recalculated property values appear in it.
                    calmeviaPropertyGrid.Refresh();
                }
                catch (Exception er)
                {
                    Helper.Logger.Error("ViewBriveroDCF", er);
                    BriveroState.MessageDisplay.ErrorMessageGeneral(er);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }

                return;
            }
        }

        #endregion


        #region Printing and Pageset
        /// <summary>
        /// Prints the active ViewProject's selected tab page as a picture. It expects
        /// CurrentSelectedObject to be an UltraTabPageControl; any other object or child form makes
        /// a cast throw, and nothing here catches it.
        /// </summary>
        private void Doc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Infragistics.Win.UltraWinTabControl.UltraTabPageControl temp;

            // The casts are the precondition for this handler: a ViewProject must be the active
            // MDI child.
            temp = (Infragistics.Win.UltraWinTabControl.UltraTabPageControl)(((ViewProject)this.ActiveMdiChild).CurrentSelectedObject);

            // The image is placed at the top-left corner of the margin area rather than of the
            // page.
            float x = e.MarginBounds.Left;
            float y = e.MarginBounds.Top;
            // The bitmap is 95% of the page width by the full page height, using integer
            // arithmetic. For example, a page width of 1000 gives 1000*95/100 = 950.
            Bitmap bm = new Bitmap(e.PageBounds.Width * 95 / 100, e.PageBounds.Height);
            // The page control paints itself into the whole bitmap, so the capture always has the
            // page's proportions rather than the control's own size.
            temp.DrawToBitmap(bm, new Rectangle(0, 0, e.PageBounds.Width * 95 / 100, e.PageBounds.Height));

            // Drawn width is 95% of page width less the right margin, with margins of 100 or more
            // weighted by 1.7. Example with page width 1000: right margin 50 gives 950 - 50 = 900;
            // right margin 100 gives 950 - 170 = 780.
            int rightMargin = (System.Convert.ToInt32((e.PageBounds.Width * .95))) - (System.Convert.ToInt32(BriveroState.Instance.ApplicationSettings.margins.Right * ((BriveroState.Instance.ApplicationSettings.margins.Right < 100) ? 1 : 1.7)));
            
            // Drawn height is the page height less the top margin, so the image is stretched or
            // squeezed into that rectangle instead of being drawn at its natural size.
            e.Graphics.DrawImage(bm, x, y, rightMargin, (e.PageBounds.Height - BriveroState.Instance.ApplicationSettings.margins.Top));
        }

        /// <summary>  Print current Gantt chart. This routine is designed to print a single page. </summary>
        private void Pd_PrintPageWithScaling(Object sender, PrintPageEventArgs e)
        {
            // Expects the active ViewProject's CurrentSelectedObject to be a Gantt; the cast
            // throws otherwise.
            Gantt gantt;

            gantt = (Gantt)(((ViewProject)this.ActiveMdiChild).CurrentSelectedObject);

            Rectangle bounds = new Rectangle(e.MarginBounds.Location, e.MarginBounds.Size);
            bool hasMorePages = false;
            // With zoom at 1.0 the transform and the divisions below leave the bounds unchanged.
            // With zoom 0.5, a 600-wide margin area becomes 1200 logical units that are drawn at
            // half size, so more of the chart fits on the page.
            float zoom = 1.0f;

            e.Graphics.ScaleTransform(zoom, zoom);
            // The bounds are divided by the zoom so they stay in the scaled coordinate space that
            // the transform above sets up.
            bounds = new Rectangle((int)((float)bounds.X / zoom),
                                   (int)((float)bounds.Y / zoom),
                                   (int)((float)bounds.Width / zoom),
                                   (int)((float)bounds.Height / zoom));

            // The Gantt prints one page into the bounds, using its grid width and date scaler
            // height, and reports through the ref flag whether more remains.
            gantt.PrintPage(e.Graphics, bounds, gantt.GridWidth, gantt.DateScalerHeight, ref hasMorePages);
            // Passing the flag on makes PrintDocument raise PrintPage again until the Gantt
            // reports no more pages.
            e.HasMorePages = hasMorePages;
        }

        // subscribe to this if you want some things done at the beginning of each print
        public void Pd_BeginPrint(Object sender, PrintEventArgs e)
        {
            // The Gantt is looked up again from the active child, so the same chart must stay
            // selected from BeginPrint through EndPrint.
            Gantt gantt;

            gantt = (Gantt)(((ViewProject)this.ActiveMdiChild).CurrentSelectedObject);
            // Prepares the Gantt for printing before the first PrintPage event.
            gantt.PrintInit(null);
        }

        // subscribe to this if you want some things done at the end of each print
        public void Pd_EndPrint(Object sender, PrintEventArgs e)
        {
            Gantt gantt;

            gantt = (Gantt)(((ViewProject)this.ActiveMdiChild).CurrentSelectedObject);
            // Lets the Gantt finish printing after the last page has been printed.
            gantt.PrintEnd();
        }

        /// <summary>  Optionally set-up and show the PageSetupDialog to allow selecting options for the printing doc. </summary>
        private void Bt7a_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Seeds a fresh PrintDocument with the stored margins and orientation, shows the page
            // setup dialog, and copies the results back into ApplicationSettings.
            try
            {
                PrintDocument doc;
                PageSetupDialog pageDialog;

                doc = new PrintDocument();
                // Starting from the saved settings means the dialog opens with the user's last
                // margins and orientation.
                doc.DefaultPageSettings.Margins = BriveroState.Instance.ApplicationSettings.margins;
                doc.DefaultPageSettings.Landscape = BriveroState.Instance.ApplicationSettings.Landscape;

                using (pageDialog = new PageSetupDialog())
                {
                    pageDialog.Document = doc;
                    // The dialog's result is not checked; margins and orientation are copied back
                    // from the document whenever the dialog closes.
                    pageDialog.ShowDialog();
                    // pageDialog.Document is the same doc object, so this reads the margins the
                    // dialog left on it.
                    BriveroState.Instance.ApplicationSettings.margins = pageDialog.Document.DefaultPageSettings.Margins;
                    BriveroState.Instance.ApplicationSettings.Landscape = doc.DefaultPageSettings.Landscape;
                }
            }
            catch (Exception ex)
            {
                Helper.Logger.Error("bt7a_ToolClick", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        #endregion

        #region Properties Dialog
        private void bt9_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // The wait cursor covers building the properties box. Errors are shown to the user
                // but, unlike most handlers here, not logged.
                this.Cursor = Cursors.WaitCursor;
                DisplayPropertiesBox();
            }
            catch (Exception ex)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region Inputs and Tags

        private void bt10_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
        }

        #endregion

        #region Blank/NewFromResource Project with Report Setup

        private void Bt10a_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // Creates a project after the user picks a report setup, either from
                // Project.NewProjectNormal or, when that returns null, as a blank project.
                this.Cursor = Cursors.WaitCursor;

                ReportSetup1 rp;
                DialogResult dr;

                // The dialog is disposed when the using block ends, and its result and fields are
                // read afterwards.
                using (rp = new ReportSetup1())
                {
                    dr = rp.ShowDialog(this);
                }

                // Cancel stops here, before any project is created or added.
                if (dr == DialogResult.Cancel) return;

                Project prj = null;
                // A non-null result becomes a normal project. A null result falls through to the
                // blank project path below.
                prj = Project.NewProjectNormal();

                if (prj != null)
                {
                    // Shares the master project's goals, rates and states before the project joins
                    // the master project.
                    transferProperties(prj);

                    //Add this project to MasterProject
                    BriveroState.Instance.MasterProject.projects.Add(prj);
                    // The master project is marked dirty and its change counter is bumped, so the
                    // addition counts as an unsaved change.
                    BriveroState.Instance.MasterProject.isDirty = true;
                    BriveroState.Instance.MasterProject.numberChangeData++;

                    // The project is displayed with the report setup chosen in the dialog.
                    DisplayProject(prj, rp.strRepSetup);
                }
                else
                {
                    //Create a blank project
                    NewBlankProject(rp.strRepSetup, rp.accountOrderCollection);
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("bt10a_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }


        private void Bt10b_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // A null result from Project.Open leaves everything unchanged. An opened project
                // is added and displayed without transferProperties and without marking the master
                // project dirty.
                Project prj = Project.Open();

                if (prj != null)
                {
                    // The wait cursor is set only after a project is returned, so the open step
                    // itself runs under the normal cursor.
                    if (this.Cursor != Cursors.WaitCursor)
                        this.Cursor = Cursors.WaitCursor;

                    BriveroState.Instance.MasterProject.projects.Add(prj);
                    DisplayProject(prj);
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("bt10b_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
            finally
            {
                // The finally block restores the default cursor whether the open succeeded,
                // returned null or threw.
                if (this.Cursor != Cursors.Default)
                    this.Cursor = Cursors.Default;
            }
        }

        private void bt10c_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
        }

        private void Bt10d_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Builds a project from the wizard's values: row 0 is the description, row 1 the start
            // date, row 2 the stop date and row 3 the report template name.
            ViewWizard wizard = null;
            String reportSetup = null;

            #region Show wizard
            try
            {
                this.Cursor = Cursors.WaitCursor;
                wizard = new ViewWizard(WizardStyleEnum.Project, null);

                // A project is built only when the wizard returns OK and reports itself valid.
                if ((wizard.ShowDialog(this) == DialogResult.OK) && wizard.IsValidWizard == true)
                {
                    ReportSetup rp = new ReportSetup();
                    ReportSetup1 rp1 = new ReportSetup1();
                    Dictionary<String, String> accountOrderCollection = new Dictionary<String, String>();

                    //Developer
                    if (wizard.propertiesNvalue[3, 1].ToString() == "Developer")
                    {
                        rp.ShowDialog(this);
                        reportSetup = rp.strRepSetup;
                        accountOrderCollection = rp.accountOrderCollection;
                    }
                    //Property Manager
                    else if (wizard.propertiesNvalue[3, 1].ToString() == "Property Manager")
                    {
                        rp1.ShowDialog(this);
                        reportSetup = rp1.strRepSetup;
                        accountOrderCollection = rp1.accountOrderCollection;
                    }
                    //Other
                    else if (wizard.propertiesNvalue[3, 1].ToString() == "Other")
                    {

                    }

                    // A null or empty report setup, as after "Other", skips project creation and
                    // leaves the wizard and dialogs undisposed.
                    if (String.IsNullOrEmpty(reportSetup) == false)
                    {
                        Project prj = new Project(reportSetup, accountOrderCollection);
                        prj.Description = wizard.propertiesNvalue[0, 1];
                        // DateTime.Parse uses the current culture. Text it can't parse throws
                        // FormatException, which the catch below logs and reports, and no project
                        // is added.
                        prj.ProjectStarts = DateTime.Parse(wizard.propertiesNvalue[1, 1]);
                        prj.ProjectStops = DateTime.Parse(wizard.propertiesNvalue[2, 1]);
                        prj.ReportTemplate = wizard.propertiesNvalue[3, 1].ToString();
                        // The project is calculated before it receives the master project's
                        // settings and is added to the master project.
                        prj.Calculate();

                        // The comment is right: projects built by the wizard are not templates.
                        prj.isTemplate = false; //For Wizard Based Project, make isTemplate false

                        transferProperties(prj);

                        // As in the report-setup path, adding the project marks the master project
                        // dirty and bumps its change counter before the project is displayed.
                        BriveroState.Instance.MasterProject.projects.Add(prj);
                        BriveroState.Instance.MasterProject.isDirty = true;
                        BriveroState.Instance.MasterProject.numberChangeData++;
                        DisplayProject(prj, reportSetup);

                        // Disposal happens only on this success path, after the project has been
                        // displayed.
                        wizard.Dispose();
                        rp.Dispose();
                        rp1.Dispose();
                    }
                }
                else if (wizard.IsValidWizard == false)
                {
                    // Since ShowDialog has already returned, setting Visible shows the invalid
                    // wizard again as a modeless window.
                    wizard.Visible = true;
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("bt10d_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
            #endregion
        }

        private void transferProperties(Project p)
        {
            // Copies the master project's goals, rates and state regions onto the new project,
            // before the project is added to the master project.
            p.goals = BriveroState.Instance.MasterProject.Goals;
            p.rates = BriveroState.Instance.MasterProject.Rates;
            p.states = BriveroState.Instance.MasterProject.StateRegions;
            // The project uses the master project's consumption tax, whose quarterly reporting
            // periods are made from the current project's dates: a tax without any takes them
            // from the first project joined.
            if (BriveroState.Instance.MasterProject.FederalTaxes.TaxPeriods.Count == 0)
            {
                // CurrentProject is set here as a side effect and stays set after the call
                // returns.
                BriveroState.Instance.CurrentProject = p;
                BriveroState.Instance.MasterProject.InitaliseReportingPeriods();
            }
        }
        #endregion


        #region Save

        private void bt11_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // With no current project, Save does nothing; otherwise the current project alone
                // is saved, not the master project.
                if (BriveroState.Instance.CurrentProject != null)                
                    BriveroState.Instance.CurrentProject.Save();                
            }
            catch (Exception er)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void bt12_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                if (BriveroState.Instance.CurrentProject != null)                
                    BriveroState.Instance.CurrentProject.SaveAs();
            }
            catch (Exception er)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        #endregion

        #region Cost Centre

        private void btImportCostCentre_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                ViewImportCostCentre ic;

                // The import dialog is given the connection string and the cost-centre file path
                // under the application's startup folder.
                using (ic = new ViewImportCostCentre(strCon, Application.StartupPath + fileCostCentre))
                {
                    ic.ShowDialog(this);

                    // After the dialog closes, whatever its result, the shared cost-centre table
                    // is reloaded from the same file, so it matches what the import wrote.
                    BriveroState.Instance.dtCostCentre = ccFunc.LoadCostCentre(Application.StartupPath + fileCostCentre);
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.btImportCostCentre_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }

        private void btViewCostCentre_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                ViewCostCentre vcc;

                // The dialog is shown modally and disposed by the using block.
                using (vcc = new ViewCostCentre())
                {
                    vcc.ShowDialog(this);
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.btViewCostCentre_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }
        #endregion

        #region System Configuration
        private void btSystemConfiguration_ToolClick(object sender, ToolClickEventArgs e)
        {
            // The configuration form is created outside the try, so only errors raised while it is
            // shown are caught here.
            viewCalmeviaConfiguration qsd = new viewCalmeviaConfiguration();

            try
            {
                qsd.ShowDialog(this);
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.btSystemConfiguration_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }
        #endregion

        #region Conversion

        private void Bt13a_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                Object rtnVal = null;

                // Only a MasterProject result is handled. A null result or any other type is
                // ignored without a message.
                rtnVal = ForeignFileConversion.ImportForeignFile();

                if (rtnVal != null && rtnVal is MasterProject)
                {
                    MasterProject mp = (MasterProject)rtnVal;
                    // The save path is cleared, so the imported master project carries no file
                    // location of its own.
                    mp.savePath = "";
                    
                    OpenMasterProjectFile(mp);

                    // Marked dirty after opening, so the imported data counts as unsaved.
                    mp.isDirty = true;

                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.bt13a_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }

        private void bt13b_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                ViewERPCostCentre iq;

                using (iq = new ViewERPCostCentre())
                {
                    iq.ShowDialog(this);
                }

                // dialogFlag is read after the dialog has been disposed. Export runs only when the
                // flag is true, using the cost-centre values the dialog holds.
                if (iq.dialogFlag == true)
                {
                    ForeignFileConversion.ExportToForeignFile(iq.costCentre_P1, iq.costCentre_P2, iq.costCenter_P4, false, "");
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.bt13b_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }
        #endregion


        #region Delete

        private void Bt25_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            Project prj;

            // A tree node tagged with a Project becomes the current selected item before any
            // deletion starts.
            if (treeView.SelectedNode != null && treeView.SelectedNode.Tag != null && treeView.SelectedNode.Tag is Project)            
                BriveroState.Instance.CurrentSelectedItem = treeView.SelectedNode.Tag;


            // A selected Project node is deleted directly. Otherwise, more than one entry in
            // DeletingItems deletes them all. Otherwise DeleteSelectedItem(null) deletes the
            // currently selected item.
            if (treeView.SelectedNode != null && (prj = (treeView.SelectedNode.Tag as Project)) != null)
            {
                if (treeView.SelectedNode.Tag != null)
                {
                    DeleteSelectedItem(prj);
                }
            }
            else if (BriveroState.Instance.DeletingItems != null && BriveroState.Instance.DeletingItems.Count > 1)
            {
                // Chosen only for counts above one; a single pending item falls to the last
                // branch.
                DeleteMutipleItems();
            }
            else
            {
                //-- Use currently selected item
                DeleteSelectedItem(null);
            }            

            // Selection moves back to the first root node after every deletion, which requires the
            // tree to have at least one root node.
            treeView.SelectedNode = treeView.Nodes[0];
        }

        #endregion


        #region Work Entires
        private void BtnDuplicate_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {

                // Duplication needs three things: the selected item is a Transaction, the active
                // child is a ViewProject, and a work entry is selected. If any is missing, nothing
                // happens.
                if (BriveroState.Instance.CurrentSelectedItem is Transaction)
                    if (this.ActiveMdiChild is ViewProject)
                    {
                        ViewProject prj = (ViewProject)ActiveMdiChild;
                        if (prj.IsWorkEntrySelected())
                        {
                            // The current project duplicates the current transaction. The entry
                            // form then shows the original description plus " - Copy", so "Rent"
                            // becomes "Rent - Copy".
                            BriveroState.Instance.CurrentProject.DuplicateTransaction(BriveroState.Instance.CurrentTransaction);

                            ((ViewProject)ActiveMdiChild).viewTransactionEntry1.SettingDescriptionForDuplicate(BriveroState.Instance.CurrentTransaction.Description + " - Copy");
                            
                            // The worksheet's layout is rebuilt before its details, so the new
                            // transaction appears, and selection returns to ListBox mode.
                            prj.workSheetEntry.InitiateLayout();
                            prj.workSheetEntry.InitaliseDetails();

                            prj.workSheetEntry.SelectionMode = SelectionModeEnum.ListBox;
                        }
                    }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.btnDuplicate_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }

        #endregion

        #region Find
        private void Bt27_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                if (this.ActiveMdiChild is ViewProject)
                {
                    if (((ViewProject)ActiveMdiChild).IsWorkEntrySelected())
                    {
                    }
                }

                // The find dialog opens modally with no owner, whatever is selected.
                ViewFindTransaction fi = new ViewFindTransaction();

                fi.ShowDialog();
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.bt27_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }
        #endregion

        #region ExcelReport
        private void bt44a_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // The executive summary report is built from the active project window; if the
                // active child is not a ViewProject, nothing happens.
                if (this.ActiveMdiChild is ViewProject)
                {
                    ViewProject tmp = (ViewProject)ActiveMdiChild;
                    tmp.controlPrintReports1.CreateExecutiveSummaryReport(tmp.project, tmp);
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.btnDuplicate_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }

        private void Bt44b_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // Same pattern as the executive summary, producing the project summary report for
                // the active project window.
                if (this.ActiveMdiChild is ViewProject)
                {
                    ViewProject tmp = (ViewProject)ActiveMdiChild;
                    tmp.controlPrintReports1.ProjectSummaryReport(tmp.project, tmp);
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.btnDuplicate_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }
        #endregion

        #region Add New Syndicate / Loan / State Rate / Goal / Trade
        private void Bt70_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                if (this.ActiveMdiChild is ViewProject)
                {
                    ViewProject tmp = (ViewProject)ActiveMdiChild;

                    // Adding a trade needs a selected work entry; without one the handler returns
                    // before events are disabled.
                    if (tmp.IsWorkEntrySelected() == false)
                        return;

                    Project prj = tmp.project;

                    // Project events are suspended while accounts are changed, and are enabled
                    // again at the end even if an exception occurs.
                    prj.disableEvents = true;
                    try
                    {

                    ViewAddTradeToProjectEntry ew = new ViewAddTradeToProjectEntry();
                    ew.ShowDialog(this);

                    // rowValue is null when nothing was chosen. Otherwise index 0 is the account
                    // name and index 1 is "Expense" or another type.
                    if (ew.rowValue != null)
                    {
                        String newAccount = ew.rowValue[0];
                        String income;
                        // The order value is "0" for an expense and "1" for any other type, so
                        // "Income" gives "1".
                        if (ew.rowValue[1] == "Expense")
                        {
                            income = "0";
                        }
                        else
                        {
                            income = "1";
                        }


                        // The new account is recorded in the project's account order with that
                        // flag.
                        prj.AccountOrderCollection.Add(newAccount, income);

                        LedgerCash cashAccount = prj.Ledger.CashAccounts;

                        if (ew.rowValue[1] == "Expense")
                        {
                            // The account is created under Expenses, and the first Income
                            // sub-account with the same description is removed, so the name ends
                            // up on the expense side only.
                            cashAccount.InitaliseWBSAccount(cashAccount.Expenses, newAccount, "Unknown");
                            if (cashAccount.Income != null && cashAccount.Income.SubAccounts != null)
                            {
                                foreach (Ledger.Account acc in cashAccount.Income.SubAccounts)
                                {
                                    if (acc.Description == newAccount)
                                    {
                                        cashAccount.Income.SubAccounts.Remove(acc);
                                        // break leaves the loop right after Remove, so the
                                        // enumeration does not go on over the changed collection.
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Mirror of the expense case: the account is created under Income, and
                            // the first same-named Expenses sub-account is removed.
                            cashAccount.InitaliseWBSAccount(cashAccount.Income, newAccount, "Unknown");
                            if (cashAccount.Expenses != null && cashAccount.Expenses.SubAccounts != null)
                            {
                                foreach (Ledger.Account acc in cashAccount.Expenses.SubAccounts)
                                {
                                    if (acc.Description == newAccount)
                                    {
                                        cashAccount.Expenses.SubAccounts.Remove(acc);
                                        break;
                                    }
                                }
                            }
                        }

                        // The transaction entry is refreshed first, then the worksheet's layout
                        // and details, and selection returns to ListBox mode.
                        tmp.viewTransactionEntry1.RefreshDetails();
                        tmp.workSheetEntry.InitiateLayout();
                        tmp.workSheetEntry.InitaliseDetails();

                        tmp.workSheetEntry.SelectionMode = SelectionModeEnum.ListBox;
                    }

                    // The dialog is disposed inside the try, so it is not disposed when an earlier
                    // step throws.
                    ew.Dispose();
                    }
                    finally
                    {
                        // This finally block is what re-enables the project's events after an
                        // exception.
                        prj.disableEvents = false;
                    }
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.bt70_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }

        private void Bt60_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                if (this.ActiveMdiChild is ViewProject)
                {
                    ViewProject tmp = (ViewProject)ActiveMdiChild;

                    if (tmp.IsWorkEntrySelected() == false)
                        return;

                    Project prj = tmp.project;

                    // Project events are suspended while the new transaction is created and the
                    // worksheet rebuilt. They are turned back on at the end of the normal path.
                    prj.disableEvents = true;
                    
                    // A selected transaction gives a new transaction in the same account. A
                    // selected work breakdown item is used as the account itself. Any other
                    // selection creates nothing, but the worksheet is still rebuilt.
                    if (tmp.dataInputSelection is Transaction)
                    {
                        // The new transaction becomes the current transaction.
                        BriveroState.Instance.CurrentTransaction = prj.NewTransaction(((Transaction)tmp.dataInputSelection).account);
                    }
                    else if (tmp.dataInputSelection is WorkBreakDown)
                    {
                        BriveroState.Instance.CurrentTransaction = prj.NewTransaction((Ledger.Account)(WorkBreakDown)tmp.dataInputSelection);
                    }

                    tmp.workSheetEntry.InitiateLayout();
                    tmp.workSheetEntry.InitaliseDetails();

                    tmp.workSheetEntry.SelectionMode = SelectionModeEnum.ListBox;

                    prj.disableEvents = false;
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.btnDuplicate_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }

        private void bt61_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
        }

        private void bt62_1_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // A syndicate needs at least one project; with none, an explanatory message is
                // shown instead of the wizard.
                if (BriveroState.Instance.MasterProject.Projects.Count > 0)
                {
                    ViewWizard wizard = new ViewWizard(WizardStyleEnum.Syndicate, null);

                    if (wizard.ShowDialog(this) == DialogResult.OK)
                    {
                        // The wizard is disposed only when it returns OK.
                        wizard.Dispose();
                    }
                }
                else
                {
                    BriveroState.MessageDisplay.ErrorMessage("Sorry!\nYour request could not be processed at this moment as a Syndicate belongs to a Project and you don't have any.");
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF.bt62_1_ToolClick", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void Bt62_2_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // Same guard as for syndicates, since a loan sits under a syndicate within a
                // project.
                if (BriveroState.Instance.MasterProject.Projects.Count > 0)
                {
                    ViewWizard wizard = new ViewWizard(WizardStyleEnum.Loan, null);

                    if (wizard.ShowDialog(this) == DialogResult.OK)
                    {
                        wizard.Dispose();
                    }
                }
                else
                {
                    BriveroState.MessageDisplay.ErrorMessage("Sorry!\nYour request could not be processed at this moment as...\na Loan belongs to a Syndicate and a Syndicate belongs to a Project and\nyou don't have any Project.");
                }

                // This note is shown after either branch, including right after the no-project
                // error.
                BriveroState.MessageDisplay.StandardMessage("You can Still add/update Loan info from the Project Properties Panel\nLocated at the Left side of the Main Window");
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void bt63_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // The goal wizard opens without the project count check the syndicate and loan
                // wizards make.
                ViewWizard wizard = new ViewWizard(WizardStyleEnum.Goal, null);

                if (wizard.ShowDialog(this) == DialogResult.OK)
                {
                    wizard.Dispose();
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void bt64a_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // The rate profile dialog is shown modally and then disposed. Errors are shown but
                // not logged.
                viewRateProfile rate = new viewRateProfile();
                rate.ShowDialog(this);
                rate.Dispose();
            }
            catch (Exception er)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }

        private void bt64_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            try
            {
                // The rates wizard opens with no project check and is disposed only when it
                // returns OK.
                ViewWizard wizard = new ViewWizard(WizardStyleEnum.Rates, null);

                if (wizard.ShowDialog(this) == DialogResult.OK)
                {
                    wizard.Dispose();
                }
            }
            catch (Exception er)
            {
                Helper.Logger.Error("ViewBriveroDCF", er);
                BriveroState.MessageDisplay.ErrorMessageGeneral(er);
            }
        }
        #endregion

        #region Refresh
        public void RefreshCurrentCashFlow()
        {
            // Refreshes both cash flow views of the active project window, data before columns for
            // each. It does nothing when the active child is not a ViewProject.
            if (this.ActiveMdiChild is ViewProject)
            {
                ((ViewProject)ActiveMdiChild).dcf.RefreshData();
                ((ViewProject)ActiveMdiChild).dcf.RefreshDCFColumns();

                ((ViewProject)ActiveMdiChild).dcfCopy.RefreshData();
                ((ViewProject)ActiveMdiChild).dcfCopy.RefreshDCFColumns();
            }
        }
        #endregion


        #region Disable Buttons

        private void bt65_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
        }
        #endregion

        #endregion
    }
}
