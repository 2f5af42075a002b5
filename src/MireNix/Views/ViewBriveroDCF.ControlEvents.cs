/*
 * Handles the main MDI window's toolbar and tree-view context-menu clicks, and reacts to change
 * events raised by the project model. Most handlers check the active MDI child, or loop over every
 * child, cast it to ViewProject or ViewMasterProject, and call that view's refresh, redisplay or
 * export members. Project data comes from the shared BriveroState.Instance, whose CurrentProject
 * and MasterProject are read and, in the interval handlers, written. Most handlers catch
 * exceptions and report them through BriveroState.MessageDisplay, and many also log them through
 * Logger, so a failure does not escape the UI event. Static properties build Infragistics
 * Appearance objects for tab styling.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.AppStyling;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;
using MireNix.Base;
using MireNix.Controls;
using MireNix.Helper;
using MireNix.Model;
using MireNix.Reporting;
using Brivero;
using Appearance = Infragistics.Win.Appearance;

namespace MireNix.Views
{
    public partial class ViewBriveroDCF : Form
    {
        #region Control events

        #region Cash Accounts

        /// <summary>
        /// Opens the cash-accounts dialog modally over this window, loaded with the current
        /// project's ledger accounts. When no project is loaded the click does nothing.
        /// </summary>
        private void bt66_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (BriveroState.Instance.CurrentProject != null)
                {
                    // The using block disposes the dialog once ShowDialog returns, whatever result
                    // the user chose.
                    using (ViewCashAccounts frm = new ViewCashAccounts())
                    {
                        frm.CashAccounts = BriveroState.Instance.CurrentProject.ledger.CashAccounts;
                        frm.ShowDialog(this);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        #endregion

        #region Title Edit

        /// <summary>
        /// Shows the title-editing dialog modally with this window as owner.
        /// </summary>
        private void bt67_ToolClick(object sender, ToolClickEventArgs e)
        {
            EditTitles frm = new EditTitles();

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                frm.Dispose();
            }
        }

        #endregion

        #region recalculate

        /// <summary>
        /// Recalculates only when the property grid is showing a Project. Refresh runs on that
        /// object first, and RefreshProjectWindows then redraws the open views. Any other
        /// selection, such as a master project, a loan or nothing, leaves everything as it is.
        /// </summary>
        private void bt100_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                // The wait cursor is set inside the try so that the finally block restores the
                // default cursor even when the refresh throws.
                Cursor = Cursors.WaitCursor;

                if (calmeviaPropertyGrid.SelectedObject is Project)
                {
                    ((Project)calmeviaPropertyGrid.SelectedObject).Refresh();
                    RefreshProjectWindows();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Recalculates every open project window. Each ViewProject child first refreshes its own
        /// project model, then rebuilds its display and its entry details, so both read the new
        /// figures. Children of other types are skipped.
        /// </summary>
        private void bt101_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                if (MdiChildren.Length > 0)
                {
                    foreach (Form child in MdiChildren)
                    {
                        if (child is ViewProject)
                        {
                            ((ViewProject) child).project.Refresh();
                            ((ViewProject) child).InitiateDisplay();
                            ((ViewProject) child).viewProjectEntry1.DisplayProjectDetails();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Redraws the project windows without recalculating any model first. Errors here are shown
        /// to the user but are not passed to Logger.
        /// </summary>
        private void bt102_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                RefreshProjectWindows();
            }
            catch (Exception ex)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Rebuilds report styles and redisplays each open ViewProject. For each ViewMasterProject
        /// child, it refreshes this form's own viewComparision rather than a member of the child.
        /// That refresh therefore runs once per such child.
        /// </summary>
        private void Bt103_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (MdiChildren.Length > 0)
                {
                    foreach (Form child in MdiChildren)
                    {
                        if (child is ViewProject)
                        {
                            ((ViewProject) child).RecreateReportStyles();
                            ((ViewProject) child).InitiateDisplay();
                        }
                        else if (child is ViewMasterProject)
                        {
                            viewComparision.RefreshData();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        #endregion

        #region Export Option

        /// <summary>
        /// Exports the grid shown in the active window to an Excel file. For a ViewProject, the
        /// selected object must be a C1FlexGrid; otherwise a message asks the user to select an
        /// item. For a ViewMasterProject, the comparison grid held by its calmeviaDCF is saved. Any
        /// other active child, or none, does nothing.
        /// </summary>
        private void Bt104_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (ActiveMdiChild is ViewProject)
                {
                    ViewProject activeProject = (ViewProject) ActiveMdiChild;

                    object obj = activeProject.CurrentSelectedObject;

                    if (obj is C1.Win.C1FlexGrid.C1FlexGrid)
                    {
                        string outputFile = "";

                        string projectPath = BriveroState.Instance.ApplicationSettings.Projects;

                        // Falls back to the user's Personal folder when the configured projects
                        // folder is unset or no longer exists, so the dialog opens in a directory
                        // that is present.
                        if (string.IsNullOrEmpty(projectPath) || !Directory.Exists(projectPath))
                        {
                            projectPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        }

                        SaveFileDialog diag = new SaveFileDialog
                                                  {
                                                      Filter = CommonSettings.exportExcelDialogFileTypes,
                                                      InitialDirectory = projectPath,
                                                      DefaultExt = CommonSettings.exportExcelDefaultTempateExtension,
                                                      FilterIndex = 1
                                                  };

                        // The suggested name is the project description plus the default
                        // extension. For example, a description "Site A" with extension value ext
                        // gives "Site A.ext".
                        diag.FileName = activeProject.project.Description + "." + diag.DefaultExt;

                        if (diag.ShowDialog() == DialogResult.OK)
                        {
                            outputFile = diag.FileName;

                            // A save is attempted only when the dialog returned OK and a non-empty
                            // file name.
                            if (outputFile != "")
                            {
                                C1.Win.C1FlexGrid.C1FlexGrid grd = (C1.Win.C1FlexGrid.C1FlexGrid) obj;

                                try
                                {
                                    // For these two report grids, the row 0 cells in columns 1 and
                                    // 2 are blanked before saving, so their titles stay out of the
                                    // workbook. Afterwards they are written back from tmp, which
                                    // was read from the row 0 range spanning columns 0 to 2.
                                    if (grd is DiscountedCashFlowReport || grd is SummaryFinancialPerformance)
                                    {
                                        // adjust the Excel cell to exclude titles shown in these grids
                                        C1.Win.C1FlexGrid.CellRange rg = grd.GetCellRange(0, 0, 0, 2);
                                        object tmp = rg.Data;

                                        grd[0, 1] = null;
                                        grd[0, 2] = null;

                                        // IncludeFixedCells exports the fixed header rows and
                                        // columns as well, and the project description is passed
                                        // as the sheet name.
                                        grd.SaveExcel(outputFile, activeProject.project.Description,
                                                      C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);

                                        grd[0, 1] = tmp;
                                        grd[0, 2] = tmp;
                                    }
                                    else
                                    {
                                        // Other grid types are saved exactly as they appear, with
                                        // fixed cells included.
                                        grd.SaveExcel(outputFile, activeProject.project.Description,
                                                      C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
                                    }
                                }
                                catch
                                {
                                    // the file could not be written, e.g. because it is already open
                                    MessageBox.Show("The action can't be completed because the file is openning.",
                                                    "MireNix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }

                        // The dialog is disposed and the method returns here whether or not the
                        // user saved. The "grid must be visible" message is therefore reached only
                        // when the selection is not a grid.
                        diag.Dispose();
                        return;
                    }

                    MessageBox.Show(
                        "To use this feature a grid must be visible.\r\r\nSelected an item, then reselect this option.",
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    return;
                }

                // Reached only when the active child is not a ViewProject, because that branch
                // always returns.
                if (ActiveMdiChild is ViewMasterProject)
                {
                    ViewMasterProject activeProject = (ViewMasterProject) ActiveMdiChild;

                    string projectPath = BriveroState.Instance.ApplicationSettings.Projects;

                    if (string.IsNullOrEmpty(projectPath) || !Directory.Exists(projectPath))
                    {
                        projectPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }

                    string outputFile = "";

                    SaveFileDialog diag = new SaveFileDialog
                                              {
                                                  Filter = CommonSettings.exportExcelDialogFileTypes,
                                                  InitialDirectory = projectPath,
                                                  DefaultExt = CommonSettings.exportExcelDefaultTempateExtension,
                                                  FilterIndex = 1
                                              };

                    // The suggested name comes from the global master project's description, not
                    // from a member of the active view.
                    diag.FileName = BriveroState.Instance.MasterProject.Description + "." + diag.DefaultExt;

                    if (diag.ShowDialog() == DialogResult.OK)
                    {
                        outputFile = diag.FileName;

                        if (outputFile != "")
                        {
                            // This branch has no inner catch. A failed write goes to the outer
                            // handler and is logged and reported as a general error, instead of
                            // showing the file-open message used for single projects.
                            activeProject.calmeviaDCF.viewComparision.SaveExcel(outputFile,
                                                                             BriveroState.Instance.MasterProject.
                                                                                 Description,
                                                                             C1.Win.C1FlexGrid.FileFlags.
                                                                                 IncludeFixedCells);
                        }
                    }

                    diag.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        #endregion

        #region Help Options

        /// <summary>
        /// Shows the security details dialog, filled from SECURITY_INFO. The using block disposes
        /// it after it closes.
        /// </summary>
        private void Bt200_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                using (ViewSecurityDetails frm = new ViewSecurityDetails())
                {
                    frm.Security = SECURITY_INFO;
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// The About dialog receives SECURITY_INFO through DisplayRefresh before it is shown, so it
        /// displays current values.
        /// </summary>
        private void bt201_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                using (ViewAboutCalmevia frm = new ViewAboutCalmevia())
                {
                    frm.DisplayRefresh(SECURITY_INFO);
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        #endregion

        #region Context

        /// <summary>
        /// Handles the tree view's context menu. The key "openForm" passes the selected node's text
        /// to IsMDIFormDisplayed when the node's Tag is a MasterProject or a Project. The key
        /// "Delete" removes the item only when the Tag is a Project. Other tags and keys are
        /// ignored.
        /// </summary>
        private void Cntxtbt1_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                TreeNode node = treeView.SelectedNode;

                if (e.Tool.Key == "openForm")
                {
                    {
                        if (node.Tag is MasterProject)
                        {
                            IsMDIFormDisplayed(node.Text);
                        }

                        if (node.Tag is Project)
                        {
                            IsMDIFormDisplayed(node.Text);
                        }

                        // Returning here keeps an "openForm" click from reaching the Delete check.
                        return;
                    }
                }

                if (e.Tool.Key == "Delete")
                {
                    // Nodes without a Tag are ignored, so only nodes that carry a model object can
                    // be deleted.
                    if (node.Tag != null)
                    {
                        if ((node.Tag is Project))
                        {
                            DeleteSelectedItem((Project) node.Tag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        #endregion

        #region Window Options

        private void mdiWindow_ToolClick(object sender, ToolClickEventArgs e)
        {
        }

        #endregion

        #region Every

        /// <summary>
        /// Sets a column interval of 1 on the active project view's dcf, dcfCopy and financeReport
        /// grids together, so all three stay in step. The value is also stored on
        /// BriveroState.Instance.CurrentProject, not on the view's own project field.
        /// </summary>
        private void bt42a_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (ActiveMdiChild is ViewProject)
                {
                    ((ViewProject) ActiveMdiChild).dcf.Every = 1;
                    ((ViewProject) ActiveMdiChild).dcfCopy.Every = 1;
                    ((ViewProject) ActiveMdiChild).financeReport.Every = 1;

                    BriveroState.Instance.CurrentProject.everyDCF = 1;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Same as the handler above, but with an interval of 3 for the three grids and for
        /// CurrentProject.everyDCF.
        /// </summary>
        private void bt42b_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (ActiveMdiChild is ViewProject)
                {
                    ((ViewProject) ActiveMdiChild).dcf.Every = 3;
                    ((ViewProject) ActiveMdiChild).dcfCopy.Every = 3;
                    ((ViewProject) ActiveMdiChild).financeReport.Every = 3;

                    BriveroState.Instance.CurrentProject.everyDCF = 3;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Same pattern with an interval of 6. It has no effect unless a ViewProject is the active
        /// child.
        /// </summary>
        private void bt42c_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (ActiveMdiChild is ViewProject)
                {
                    ((ViewProject) ActiveMdiChild).dcf.Every = 6;
                    ((ViewProject) ActiveMdiChild).dcfCopy.Every = 6;
                    ((ViewProject) ActiveMdiChild).financeReport.Every = 6;

                    BriveroState.Instance.CurrentProject.everyDCF = 6;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Same pattern with an interval of 12, written to the three grids and to
        /// CurrentProject.everyDCF.
        /// </summary>
        private void bt42d_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                if (ActiveMdiChild is ViewProject)
                {
                    ((ViewProject) ActiveMdiChild).dcf.Every = 12;
                    ((ViewProject) ActiveMdiChild).dcfCopy.Every = 12;
                    ((ViewProject) ActiveMdiChild).financeReport.Every = 12;

                    BriveroState.Instance.CurrentProject.everyDCF = 12;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Responds to a calculation event. It refreshes the property grids, the summary chart and
        /// the comparison view for every sender. A MasterProject sender also refreshes the master's
        /// project collection, and a Loan sender also repaints the main property grid.
        /// </summary>
        private void MasterProject_CalculateEvent(object sender, EventArgs e)
        {
            try
            {
                RefreshPropertyGrids();

                viewChartSummary.Refresh();
                viewComparision.RefreshData();

                if (sender is MasterProject)
                {
                    BriveroState.Instance.MasterProject.projects.Refresh();
                }

                if (sender is Loan)
                {
                    calmeviaPropertyGrid.Refresh();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// A date change needs only the property grids refreshed. Errors are reported but not
        /// logged.
        /// </summary>
        private void MasterProject_DateEvent(object sender, EventArgs e)
        {
            try
            {
                RefreshPropertyGrids();
            }
            catch (Exception ex)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Responds to text changes. For a Project sender, it updates the Save and Save As captions
        /// from the project's string form when the active child's Name is "ViewProject". For
        /// example, "Alpha" gives "Save 'Alpha.qpj'" and "Save 'Alpha.qpj' As...". A MasterProject
        /// sender updates the form text instead. The comparison view is refreshed in every case.
        /// </summary>
        private void MasterProject_TextualEvent(object sender, EventArgs e)
        {
            try
            {
                RefreshPropertyGrids();

                if (sender is Project)
                {
                    Project project = (Project) sender;

                    // The active child is matched by its Name string, not by its type.
                    if (ActiveMdiChild.Name == "ViewProject")
                    {
                        ultraToolbarsManager1.Tools["SaveProject"].SharedProps.Caption = "Save '" + project + ".qpj'";

                        ultraToolbarsManager1.Tools["SaveProjectAs"].SharedProps.Caption = "Save '" + project +
                                                                                           ".qpj' As...";
                    }
                }
                else if (sender is MasterProject)
                {
                    FormTextDisplay();
                }

                viewComparision.RefreshData();
            }
            catch (Exception ex)
            {
                Logger.Error("ViewBriveroDCF", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        #endregion

        #endregion

        #region Style Properties

        /// <summary>
        /// Each of these getters builds a new Appearance on every call, so a caller that changes
        /// one does not alter another control's styling. The active tab is white in both its
        /// enabled and disabled states.
        /// </summary>
        public static Appearance ActiveTabAppearance
        {
            get
            {
                Appearance appTabActive = new Appearance();

                appTabActive.BackColor = Color.White;
                appTabActive.BackColorDisabled = Color.White;

                return appTabActive;
            }
        }

        /// <summary>
        /// Default appearance: a white background with SystemColors.Control as the second back
        /// colour, white when disabled, and an opaque silver border.
        /// </summary>
        public static Appearance Appearance
        {
            get
            {
                Appearance appOut = new Infragistics.Win.Appearance();
                appOut.BackColor = Color.White;
                appOut.BackColor2 = SystemColors.Control;
                appOut.BackColorDisabled = Color.White;
                appOut.BorderAlpha = Alpha.Opaque;
                appOut.BorderColor = Color.Silver;
                return appOut;
            }
        }

        /// <summary>
        /// The selected tab uses SystemColors.Control for all three background colours, so it
        /// matches the standard form colour.
        /// </summary>
        public static Appearance SelectedTabAppearance
        {
            get
            {
                Appearance appTabSelect = new Appearance();

                appTabSelect.BackColor = SystemColors.Control;
                appTabSelect.BackColorDisabled = SystemColors.Control;
                appTabSelect.BackColor2 = SystemColors.Control;

                return appTabSelect;
            }
        }

        /// <summary>
        /// A white variant of the selected-tab appearance, with all three background colours set to
        /// white.
        /// </summary>
        public static Appearance SelectedTabAppearanceInProject
        {
            get
            {
                Appearance appTabSelect = new Appearance();

                appTabSelect.BackColor = Color.White;
                appTabSelect.BackColorDisabled = Color.White;
                appTabSelect.BackColor2 = Color.White;

                return appTabSelect;
            }
        }

        #endregion

        #region Methods

        private ControlBase ShellCommandHandler(object data, EnumShellCommand shellCommand)
        {
            ControlBase ss = null;

            if (ss != null)
            {
                BriveroState.Instance.CreateForm(ss);
            }

            return ss;
        }

        #endregion
    }
}
