/*
 * Deletes items from the open project views, refreshes project windows and the toolbar, and
 * creates or opens master projects and projects. The methods share state through
 * BriveroState.Instance: MasterProject, CurrentProject, CurrentSelectedItem and DeletingItems.
 * Each delete path sets MasterProject.isDirty and increments numberChangeData. To open a master
 * project, NewBlankMasterProject loads defaults from a binary file and copies their rates, states
 * and goals. It then hands off to OpenMasterProjectFile, which closes any current master project,
 * hooks its events, adds a tree node, shows the master window and then each project, and finally
 * clears the dirty flag.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using System.Diagnostics;
using System.IO;

using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinExplorerBar;
using C1.Win.C1FlexGrid;

using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Controls;
using MireNix.Ledger;
using MireNix.Model;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Brivero;



namespace MireNix.Views
{
	public partial class ViewBriveroDCF : Form
	{
		#region Misc methods 
		/// <summary>
		/// With a null argument this deletes BriveroState.Instance.CurrentSelectedItem from the
		/// active project view. With a project argument it removes that project from the master
		/// project. Either way the user must confirm first, and any exception is reported through
		/// ErrorMessageGeneral.
		/// </summary>
		public void DeleteSelectedItem(object deleteProject = null)
		{
            //deleteProject = null in normal conditions, = a project when it is about to be deleted

            try { 
                // Because || short-circuits, passing a project skips the ViewProject cast on the
                // next check. Otherwise the active child must be a project view, or the method
                // quietly returns.
                if (!(ActiveMdiChild is ViewProject || deleteProject != null))
                    return;
			
                if (deleteProject != null || ((ViewProject)(ActiveMdiChild)).IsWorkEntrySelected())
                {//The WorkEntry panel must be selected to delete the item

                    // The prompt and the type checks below use the globally selected item, not
                    // deleteProject, so a project deletion only goes ahead when some item is
                    // currently selected.
                    object selectedObject = BriveroState.Instance.CurrentSelectedItem;
                    if (selectedObject != null)
                    {
                        string msg1 = "Delete item '" + selectedObject.ToString() + "'?";
                        const string msg2 = "MireNix";
                        MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                        DialogResult result;

                        //check to see if the transaction in the WorkEntry has a cost percentage dependency
                        //in another item. In that case, show a different warning
                        bool hasDependency = false;
                       
                        // Only transactions are scanned for dependencies; projects, work
                        // breakdowns and master projects get the standard prompt.
                        if (selectedObject is Transaction)
                        {
                            Transaction selecTransaction = selectedObject as Transaction;
                            //iterate through all transactions, looking for a cost percentage dependency on the current
                            //item being deleted
                            foreach (Transaction t in BriveroState.Instance.CurrentProject.Transactions)
                            {
                                // The as cast yields null for any other cost type, so only
                                // percentage-based costs are examined.
                                CostPercentageOf costPercentageTransaction = t.Cost as CostPercentageOf;

                                if (costPercentageTransaction == null)
                                    continue;

                                // For example, if transaction B's cost is a CostPercentageOf whose
                                // Relationships contain A, deleting A shows the dependency
                                // warning. The scan stops at the first such match.
                                if (costPercentageTransaction.Relationships.Contains(selecTransaction))
                                {
                                    hasDependency = true;
                                    break;
                                 } 
                            }
                        }

                        // The standard prompt defaults to No (Button2), while the dependency
                        // prompt uses the default button and a question icon.
                        if (!hasDependency)
                            result = MessageBox.Show(msg1, msg2, buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        else
                            result = MessageBox.Show("This transaction has a dependency. Do you want to delete this transaction?", "MireNix",
                                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        // Only an explicit Yes continues; every deletion below happens after this
                        // check.
                        if (result != DialogResult.Yes)
                            return;
                        

                        // The MasterProject test comes before the deleteProject test, so a
                        // selected master project is closed even when a project was passed in.
                        if (selectedObject is MasterProject)
                        {//delete the Master Project
                            CloseMasterProject();
                        }
                        else
                        {

                            if (deleteProject != null)
                            {//delete a project
                                ((Project)deleteProject).DisposeItem();
                                
                                // The project's own cleanup runs before its row is removed from
                                // the comparison grid.
                                viewComparision.RemoveRow((Project)deleteProject);

                                // When the last project is gone, the consolidated cash flow is
                                // rebound to a new empty Project and only its DCF columns are
                                // rebuilt, so it no longer refers to the deleted project.
                                if (BriveroState.Instance.MasterProject.projects.Count == 0)
                                {//add the consolidate cash flow when deleting a project - June 11 2013
                                    this.consolidateCashFlowInMasterProject.Project = new Project();
                                    this.consolidateCashFlowInMasterProject.RefreshDCFColumnsInMasterProject();
                                }
                                else
                                {//refresh the window and see effectively if the project still exists
                                    // Otherwise it is rebound to the current project, with its
                                    // data refreshed before its columns.
                                    this.consolidateCashFlowInMasterProject.Project = BriveroState.Instance.CurrentProject;
                                    this.consolidateCashFlowInMasterProject.RefreshDataInMasterProject();
                                    this.consolidateCashFlowInMasterProject.RefreshDCFColumnsInMasterProject();

                                    // Sets row 1 to false from column 1 onward and leaves column 0
                                    // alone. With four columns, cells [1,1], [1,2] and [1,3] are
                                    // cleared.
                                    if (this.viewComparision.Cols.Count > 1)
                                    {
                                        for (int i = 1; i < this.viewComparision.Cols.Count; i++)
                                        {
                                            this.viewComparision[1, i] = false; //Uncheck all checkboxes
                                        }
                                    }
                                }

                                // The comparison chart series are cleared whether or not projects
                                // remain.
                                this.viewComparision.chart.Series.Clear();

                                // These two steps appear after every successful change in this
                                // method; numberChangeData counts changes while isDirty marks the
                                // master project as modified.
                                BriveroState.Instance.MasterProject.isDirty = true;
                                BriveroState.Instance.MasterProject.numberChangeData += 1;
                            }
                            else
                            {//Is a transaction or metrics to be deleted
                                if (selectedObject is Transaction)
                                {
                                    Transaction removeTransaction = selectedObject as Transaction;
                                    try
                                    {
                                        // The parent is the transaction's own Project if it has
                                        // one, otherwise the project of the active project view;
                                        // without either, nothing is removed.
                                        Project parent = null;
                                        if (removeTransaction.parent is Project)
                                            parent = (Project)removeTransaction.parent;

                                        if (parent == null && ActiveMdiChild != null && ActiveMdiChild is ViewProject)
                                            parent = ((ViewProject)ActiveMdiChild).project;

                                        if (parent != null)
                                        {
                                            int theIndex = ((ViewProject)ActiveMdiChild).workSheetEntry.RowSel;
                                            // The work sheet is relaid out only when
                                            // RemoveTransaction reports success. Layout is
                                            // suspended, rebuilt, reinitialised and resumed in
                                            // that order, then list selection mode is restored and
                                            // the entry panel is disabled.
                                            if (parent.RemoveTransaction(removeTransaction))
                                            {//this deals with the deletion of a transaction
                                                ((ViewProject)MireNix.Base.BriveroState.Shell.ActiveMdiChild).viewTransactionEntry1.RefreshDetails();
                                                ((ViewProject)ActiveMdiChild).workSheetEntry.SuspendLayout();
                                                ((ViewProject)ActiveMdiChild).workSheetEntry.InitiateLayout();
                                                ((ViewProject)ActiveMdiChild).workSheetEntry.InitaliseDetails();
                                                ((ViewProject)ActiveMdiChild).workSheetEntry.ResumeLayout();
                                                ((ViewProject)ActiveMdiChild).workSheetEntry.SelectionMode = SelectionModeEnum.ListBox; //back to the regular selection mode
                                                ((ViewProject)ActiveMdiChild).viewTransactionEntry1.EnablePanel(false);
                                            }
                                        }
                                        // The master project is marked changed even when no parent
                                        // was found or the removal returned false.
                                        BriveroState.Instance.MasterProject.isDirty = true;
                                        BriveroState.Instance.MasterProject.numberChangeData += 1;

                                    }
                                    catch
                                    {
                                        // A failure is written only to the console, not to the
                                        // user, and the master project is still marked changed.
                                        BriveroState.Instance.MasterProject.isDirty = true;
                                        BriveroState.Instance.MasterProject.numberChangeData += 1;
                                        Console.WriteLine("Error deleting transaction - View MireNix, line 313");
                                    }

                                }
                                else if (selectedObject is WorkBreakDown)
                                {
                                    WorkBreakDown wbd = (WorkBreakDown)selectedObject;

                                    // A work breakdown can only be removed once it has no
                                    // transactions.
                                    if (wbd.transactions.Count == 0)
                                    {
                                        // Any classification other than Expense is removed from
                                        // the Income sub-accounts.
                                        if (wbd.AccountClassification == AccountClasificationEnum.Expense)
                                            BriveroState.Instance.CurrentProject.ledger.CashAccounts.Expenses.SubAccounts.Remove(selectedObject);
                                        else
                                            BriveroState.Instance.CurrentProject.ledger.CashAccounts.Income.SubAccounts.Remove(selectedObject);

                                        // The account order entry is keyed by the item's ToString
                                        // text, so it must match the name under which it was
                                        // stored.
                                        BriveroState.Instance.CurrentProject.AccountOrderCollection.Remove(selectedObject.ToString());
                                        // Windows are refreshed before the dirty flag is set here,
                                        // the reverse of the transaction path.
                                        RefreshProjectWindows();
                                        BriveroState.Instance.MasterProject.isDirty = true;
                                        BriveroState.Instance.MasterProject.numberChangeData += 1;
                                    }
                                    else
                                    {
                                        MessageBox.Show(selectedObject.ToString() + " cannot be deleted as transactions are associated with it.", "MireNix",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                            }
                        }
                    }
                }}
			catch(Exception ex)
            {
				// Exceptions not handled above end the whole deletion and are shown through the
				// general error display.
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
        }
        #region Changes to delete multiple items =- REporting date quarterly
        /// <summary>
        /// This is the batch form of DeleteSelectedItem, working over
        /// BriveroState.Instance.DeletingItems. The direct cast requires the active MDI child to be
        /// a ViewProject.
        /// </summary>
        public void DeleteMutipleItems()
        {
            if (!((ViewProject)ActiveMdiChild).IsWorkEntrySelected())
                return;//if WorkEntry is not selected

            StringBuilder displayMessage = new StringBuilder();
            string msg2 = "MireNix";

            //check to see if the transactions in the WorkEntry have a cost percentage dependency
            //in another item. In that case, show a different warning
            int numWithDependency = 0;
            // Counts each transaction at most once, because break leaves the inner scan after the
            // first dependent transaction is found.
            foreach (IInnerData deleteItem in BriveroState.Instance.DeletingItems)
            {
                Transaction selecTransaction = deleteItem as Transaction;
                if (selecTransaction != null)
                {
                    //iterate through all transactions, looking for a cost percentage dependency on the current
                    //item being deleted
                    foreach (Transaction t in BriveroState.Instance.CurrentProject.Transactions)
                    {
                        CostPercentageOf costPercentageTransaction = t.Cost as CostPercentageOf;

                        if (costPercentageTransaction == null)
                            continue;

                        if (costPercentageTransaction.Relationships.Contains(selecTransaction))
                        {
                            numWithDependency += 1;
                            break;
                        }
                    }
                }
            }

            // With 5 selected items of which 2 have a dependency the text is "2/5 selected
            // transaction(s) have a dependency.". With 3 of 3 it is "3 selected ...", and with
            // none it is "5 items were selected.". The count includes work breakdowns too.
            if(numWithDependency>0)
            {
                if(numWithDependency != BriveroState.Instance.DeletingItems.Count)
                    displayMessage.AppendFormat("{0}/{1} selected transaction(s) have a dependency.", numWithDependency,
                                    BriveroState.Instance.DeletingItems.Count);
                else
                     displayMessage.AppendFormat("{0} selected transaction(s) have a dependency.", numWithDependency);
                
            }
            else             //standard message
                displayMessage.AppendFormat("{0} items were selected.", BriveroState.Instance.DeletingItems.Count);

            // The question goes on its own line beneath the count.
            displayMessage.AppendLine().Append("Do you want to delete them?");

            if (MessageBox.Show(displayMessage.ToString(), msg2, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                != DialogResult.Yes)
                return;

            //sort through the two types of items within the list
            Collection<Transaction> deleteTransaction = new Collection<Transaction>();
            // Items are split by type so that transactions are removed before work breakdowns;
            // items of any other type are ignored.
            Collection<WorkBreakDown> deleteWBD = new Collection<WorkBreakDown>();
            foreach (IInnerData deleteItem in BriveroState.Instance.DeletingItems)
            {
                Transaction t = deleteItem as Transaction;
                if (t != null)
                    deleteTransaction.Add(t);
                else
                {
                    WorkBreakDown wbd = deleteItem as WorkBreakDown;
                    if (wbd != null)
                        deleteWBD.Add(wbd);
                }
            }

            //Deleting transactions
            int numberDeleted = 0;
            // Each transaction has its own try block, so one failure does not stop the rest of the
            // batch.
            foreach (Transaction removeTransaction in deleteTransaction)
            {
                try
                {
                    // The parent is resolved the same way as in DeleteSelectedItem.
                    Project parent = null;
                    if (removeTransaction.parent is Project)
                        parent = (Project)removeTransaction.parent;

                    if (parent == null && ActiveMdiChild != null && ActiveMdiChild is ViewProject)
                        parent = ((ViewProject)ActiveMdiChild).project;

                    if (parent != null)
                    {
                        int theIndex = ((ViewProject)ActiveMdiChild).workSheetEntry.RowSel;
                        if (parent.RemoveTransaction(removeTransaction))
                        {//this deals with the deletion of a transaction
                            // The grid refresh below runs only when this count is above zero.
                            numberDeleted++;
                        }
                    }
                    // The master project is marked changed for every attempt, whether or not the
                    // removal succeeded.
                    BriveroState.Instance.MasterProject.isDirty = true;
                    BriveroState.Instance.MasterProject.numberChangeData += 1;

                }
                catch
                {
                    BriveroState.Instance.MasterProject.isDirty = true;
                    BriveroState.Instance.MasterProject.numberChangeData += 1;
                    // A failed removal is written only to the console.
                    Console.WriteLine("Error deleting transaction - View MireNix, line 313");
                }
            }

            //Deleting WBDs (metrics)
            StringBuilder refuseMessage = new StringBuilder();
            // A breakdown with transactions is not removed; its name is added to refuseMessage as
            // one line, and all such lines are shown together after the deletions.
            foreach (WorkBreakDown wbd in deleteWBD)
            {
                    if (wbd.transactions.Count == 0)
                    {
                        if (wbd.AccountClassification == AccountClasificationEnum.Expense)
                            BriveroState.Instance.CurrentProject.ledger.CashAccounts.Expenses.SubAccounts.Remove(wbd);
                        else
                            BriveroState.Instance.CurrentProject.ledger.CashAccounts.Income.SubAccounts.Remove(wbd);

                        BriveroState.Instance.CurrentProject.AccountOrderCollection.Remove(wbd.ToString());
                        BriveroState.Instance.MasterProject.isDirty = true;
                        BriveroState.Instance.MasterProject.numberChangeData += 1;
                    }
                    else
                    {
                        // For example, two refused breakdowns produce a two-line notice.
                        refuseMessage.AppendFormat("'{0}' cannot be deleted as transactions are associated with it.",
                            wbd.ToString()).AppendLine();
                    }
            }

            //Refresh the project if one of more items were deleted
            if(numberDeleted > 0)
            {
                ((ViewProject)MireNix.Base.BriveroState.Shell.ActiveMdiChild).viewTransactionEntry1.RefreshDetails();
                ((ViewProject)ActiveMdiChild).workSheetEntry.SuspendLayout();
                ((ViewProject)ActiveMdiChild).workSheetEntry.InitiateLayout();
                ((ViewProject)ActiveMdiChild).workSheetEntry.InitaliseDetails();
                ((ViewProject)ActiveMdiChild).workSheetEntry.ResumeLayout();
                ((ViewProject)ActiveMdiChild).workSheetEntry.SelectionMode
                    = SelectionModeEnum.ListBox; 
                ((ViewProject)ActiveMdiChild).viewTransactionEntry1.EnablePanel(false);
            }

            //show items cannot be deleted
            if (refuseMessage.Length > 0)
            {
                // Refusals are shown only after all allowed deletions are done, so they do not
                // interrupt the batch.
                MessageBox.Show(refuseMessage.ToString(), msg2, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            //refresh all the project windows
            this.RefreshProjectWindows();

            //disposes the deleting items collection
            if (BriveroState.Instance.DeletingItems != null)
                GC.SuppressFinalize(BriveroState.Instance.DeletingItems);


        }
        #endregion

        /// <summary>
        /// Re-renders every open project view. For each master project window found, it also
        /// refreshes the comparison grid and rebinds the consolidated cash flow to the current
        /// project.
        /// </summary>
        public void RefreshProjectWindows()
        {
        	if (MdiChildren.Length != 0)
            { 
	        	for (int i = 0; i < MdiChildren.Length; i++)
	            { 
		            ViewProject project = MdiChildren[i] as ViewProject;
		            if(project != null)
		            {
		            	// The display is rebuilt first, then the project detail panel.
		            	project.InitiateDisplay();
		            	project.viewProjectEntry1.DisplayProjectDetails();
		            }
		            // This test is separate from the project test above, so one loop pass handles
		            // either kind of window.
		            if (MdiChildren[i] is ViewMasterProject)
		            {//need to refresh the ComparisionColumn ViewMasterProject window

		                this.viewComparision.RefreshData();
		                //update data in the consolidate cash flow with new account changes in metrics
                        this.consolidateCashFlowInMasterProject.Project = BriveroState.Instance.CurrentProject;
                        // Data is refreshed before the DCF columns, the same order used elsewhere
                        // in this form.
                        this.consolidateCashFlowInMasterProject.RefreshDataInMasterProject();
                        this.consolidateCashFlowInMasterProject.RefreshDCFColumnsInMasterProject();
                    }
	            }
            }
        }
		/// <summary>
		/// Each of the four state tools is checked exactly when the current project's everyDCF
		/// equals its value: 1 for monthly, 3 for quarterly, 6 for biannually and 12 for yearly.
		/// With no current project, or a value such as 2, all four are unchecked.
		/// </summary>
		public void RefreshToolbar()
		{
			if(BriveroState.Instance.CurrentProject != null &&
			   BriveroState.Instance.CurrentProject.everyDCF == 1)
				((StateButtonTool)ultraToolbarsManager1.Tools["viewCashFlowMonthly"]).Checked = true;
			else
				((StateButtonTool)ultraToolbarsManager1.Tools["viewCashFlowMonthly"]).Checked = false;
			
			if(BriveroState.Instance.CurrentProject != null &&
			   BriveroState.Instance.CurrentProject.everyDCF == 3)
				((StateButtonTool)ultraToolbarsManager1.Tools["viewCashFlowQuarterly"]).Checked = true;
			else
				((StateButtonTool)ultraToolbarsManager1.Tools["viewCashFlowQuarterly"]).Checked = false;
			
			if(BriveroState.Instance.CurrentProject != null &&
			   BriveroState.Instance.CurrentProject.everyDCF == 6)
				((StateButtonTool)ultraToolbarsManager1.Tools["viewCashFlowBiannually"]).Checked = true;
			else
				((StateButtonTool)ultraToolbarsManager1.Tools["viewCashFlowBiannually"]).Checked = false;
			
			if(BriveroState.Instance.CurrentProject != null &&
			   BriveroState.Instance.CurrentProject.everyDCF == 12)
				((StateButtonTool)ultraToolbarsManager1.Tools["viewCashFlowYearly"]).Checked = true;
			else
				((StateButtonTool)ultraToolbarsManager1.Tools["viewCashFlowYearly"]).Checked = false;
		}
		/// <summary>
		/// Sets the window title. With no master project it is the application title alone. With an
		/// empty savePath it is the description, otherwise the file name and extension, each
		/// followed by " - " and the application title.
		/// </summary>
		private void FormTextDisplay()
		{
			if(BriveroState.Instance.MasterProject == null)
				Text = BriveroState.Instance.ApplicationSettings.applicationTitle.ToString();
			else
				if(BriveroState.Instance.MasterProject.savePath == "")
					Text = BriveroState.Instance.MasterProject.Description + " - " + BriveroState.Instance.ApplicationSettings.applicationTitle.ToString();
			   	else
					Text = BriveroState.Instance.MasterProject.GetFileNameAndExt() + " - " + BriveroState.Instance.ApplicationSettings.applicationTitle.ToString();
		}
		/// <summary>
		/// Builds a master project, loads the default rates, states and goals from the blank master
		/// project file, and opens the result. If the file cannot be loaded, nothing is opened.
		/// </summary>
		public void NewBlankMasterProject()
		{
			MasterProject m = new MasterProject();
			m.Description = "New Master Project";
			m.InitaliseReportingPeriods();
			m.isDirty = true;
			m.isTemplate = false;
            // 15/06/2013 - here we need to make a deserialize from the MainApplicationDCF, which has everything and the syndication project (before it was using Hardcodes). 
            Stream file = null;
            MainApplicationDCF appDefaults = null;
            try
            {	
				// The path is plain string concatenation of the startup folder and
				// fileBlankMasterProject, so any separator must come from that field.
				file = File.Open(System.Windows.Forms.Application.StartupPath + fileBlankMasterProject, FileMode.Open, FileAccess.Read);
				BinaryFormatter bf2 = new BinaryFormatter();
                // The custom binder is consulted to resolve the assembly and type names recorded
                // in the stream.
                bf2.Binder = new CalmeviaVersionToBriveroVersionDeserializationBinder();
                // If the root object is not a MainApplicationDCF, the cast throws and is handled
                // by the catch below.
                appDefaults = (MainApplicationDCF)bf2.Deserialize(file);
			}
			catch(Exception ex)
			{
				// The error text joins the exception message and stack trace with carriage
				// returns.
				MessageBox.Show("Error opening backup defaults.\r\r" 
						      + "Message:\r\r" 
						      + ex.Message.ToString() 
						      + "\r\r" 
						      + "Stack Trace information:\r\r"
						      + ex.StackTrace.ToString());
			}
			finally
			{
				// The stream is closed on both success and failure.
				if(file != null)
					file.Close();
			}

			// On a failed load the prepared master project is discarded and any open master
			// project is left as it was.
			if(appDefaults == null)
				return;

			// Only the rates, states and goals are taken from the loaded defaults, each as a clone
			// cast back to its collection type.
			m.rates = (RateCollection)appDefaults.rates.Clone();
			m.states = (StateCollection)appDefaults.states.Clone();
			m.goals = (GoalCollection)appDefaults.goals.Clone();

			OpenMasterProjectFile(m);
		}
		/// <summary>
		/// Makes value the single open master project. It closes any current one first, then wires
		/// events, the title, toolbar, tree node and windows, and ends with the project marked
		/// unmodified.
		/// </summary>
		internal void OpenMasterProjectFile(MasterProject value)
		{
			// Only one master project can be open, so the current one is closed before it is
			// replaced.
			if(BriveroState.Instance.MasterProject != null)
				CloseMasterProject();

			Cursor = Cursors.WaitCursor;
			
			BriveroState.Instance.MasterProject = value;
			// Handlers are attached to the new master project's calculate, date and textual events
			// on every open.
			BriveroState.Instance.MasterProject.CalculateEvent += new EventHandler(MasterProject_CalculateEvent);
			BriveroState.Instance.MasterProject.DateEvent += new EventHandler(MasterProject_DateEvent);
			BriveroState.Instance.MasterProject.TextualEvent += new EventHandler(MasterProject_TextualEvent);
			FormTextDisplay();
			// The creation and configuration tools are disabled while a master project is open,
			// and recalculation is enabled.
			ultraToolbarsManager1.Tools["UserBlankMasterProject"].SharedProps.Enabled = false;
			ultraToolbarsManager1.Tools["MasterProjectWizard"].SharedProps.Enabled = false;
			ultraToolbarsManager1.Tools["systemConfiguration"].SharedProps.Enabled = false;
			ultraToolbarsManager1.Tools["RecalculateSubMenu"].SharedProps.Enabled = true;
			// The node uses image index 1 both selected and unselected, and its Tag and the
			// project's TreeNode point at each other for later lookup.
			TreeNode node = new TreeNode(BriveroState.Instance.MasterProject.Description.ToString(),1,1);
			node.Tag = BriveroState.Instance.MasterProject;
			rootNode.Nodes.Add(node);
			rootNode.Expand();
			BriveroState.Instance.MasterProject.TreeNode = node;
			// The master project window is shown before any project window.
			DisplayMasterProject();
			if(value.projects.Count > 0)
			{
				foreach(Project p in value.projects)
				{
                    // Each project's accounts and report style parents are reinitialised before it
                    // is displayed, as the method names say is needed after deserialization.
                    p.ledger.ReInitaliseAccountsAfterDeserialization();
					p.reportStyles.ReInitiateRootParent(p);
					DisplayProject(p);
				}
			}

			if (BriveroState.Instance.MasterProject != null)
			{
				// Reopens the MDI form recorded as last selected in the master project.
				IsMDIFormDisplayed(BriveroState.Instance.MasterProject.lastMdiFormSelected);
				// Clearing the flag after all display steps leaves a freshly opened master project
				// unmodified, including one from NewBlankMasterProject, which had set isDirty to
				// true.
				BriveroState.Instance.MasterProject.isDirty = false;
			}
            //Initialize a new consolidate cash flow when opening the Master Project
            //all the columns are displayed after opening the Master Project, even the compare - Jun 12, 2013
		    if (BriveroState.Instance.CurrentProject != null)
            {
                // The consolidated cash flow is rebound only when displaying the projects left a
                // current project set.
                this.consolidateCashFlowInMasterProject.Project = BriveroState.Instance.CurrentProject;
		        this.consolidateCashFlowInMasterProject.RefreshDataInMasterProject();
                this.consolidateCashFlowInMasterProject.RefreshDCFColumnsInMasterProject();
            }
			Cursor = Cursors.Default;
		}
		/// <summary>
		/// Creates the master project window and hosts three shared controls in it: the comparison
		/// grid, a newly built summary chart and the consolidated cash flow.
		/// </summary>
		internal void DisplayMasterProject()
		{
			try
			{
				ViewMasterProject display = new ViewMasterProject(this);
				display.SetMasterProject(BriveroState.Instance.MasterProject);				
				display.AddExternalControl(viewComparision);

                // A new chart replaces viewChartSummary on every call; it gets the Dundas palette,
                // one chart area and a title at size 12.
                viewChartSummary = Charting.CreateChart("Overview");
                viewChartSummary.Palette = ChartColorPalette.Dundas;
                viewChartSummary.ChartAreas.Add(Charting.SetChartArea("Comparisons"));
                Charting.ChartTitle(viewChartSummary, "Comparison Net Cash Flow", 12); 
				// The comparison grid draws its series into this chart, which is why deleting a
				// project clears viewComparision.chart.Series.
				viewComparision.ChartDisplay = viewChartSummary;

				display.AddExternalControl(viewChartSummary);
                display.AddExternalControl(consolidateCashFlowInMasterProject); //add the Consolidate cash flow Jun 10 13
				// The window receives the three controls so it can dispose of them when it closes.
				display.DisposeViewObject(viewChartSummary, viewComparision, consolidateCashFlowInMasterProject);		//Dispose the external controls when closing the Masterproject			
				
				// MdiParent is set and the layout initiated before Show, so the window opens
				// inside this form.
				display.MdiParent = this;
				InitiateLayout(display);
				display.Show();

				// The main settings tab is selected after the window is shown.
				dcpMainSettings.IsSelectedTab = true;
			}
    		catch(Exception ex)     		
    		{
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
    		}
		}
		/// <summary>
		/// Adds a new project to the open master project, marks the master project changed and
		/// displays the project. Without a master project the resulting exception is reported, and
		/// the cursor is restored in every case.
		/// </summary>
		public void NewBlankProject()
		{	try 	
				{
    				Cursor = Cursors.WaitCursor;
    				Project project = new Project();
    				project.Description = "New Project";
    				project.isTemplate = false;
    				BriveroState.Instance.MasterProject.projects.Add(project);
    				BriveroState.Instance.MasterProject.isDirty = true;
    				BriveroState.Instance.MasterProject.numberChangeData += 1;

    				DisplayProject(project);
				}
    			catch(Exception ex)
    			{
                    BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				}
    			finally
    			{
    				Cursor = Cursors.Default;
    			}
		}
        //Changes! REporting date quarterly (30/08/2012)
        public void NewBlankProject(string map, Dictionary<string, string> accountOrderCollection)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // This overload builds the project from the given map and account order, fixes its
                // report template, and applies transferProperties before adding it.
                Project project = new Project(map, accountOrderCollection);
                project.Description = "New Project";
                project.isTemplate = false;
                project.ReportTemplate = "Property Manager";
                transferProperties(project);
                BriveroState.Instance.MasterProject.projects.Add(project);
                BriveroState.Instance.MasterProject.isDirty = true;
                BriveroState.Instance.MasterProject.numberChangeData += 1;
                // The map is passed on so the display uses the same layout the project was built
                // with.
                DisplayProject(project, map);
            }
            catch (Exception ex)
            {
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        #endregion


	}
}
