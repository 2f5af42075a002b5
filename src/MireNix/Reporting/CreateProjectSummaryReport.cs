/*
 * Fills a Word report template with a project's figures and opens the result in Word.
 * ProduceReport stores the project and its view in fields, opens the template from the
 * application's startup folder, and walks each bookmark in it. For each bookmark,
 * MatchBookMarkToProjectData turns the name into text, and UpdateBookMarkText either writes that
 * text in place or, for a few reserved names, hands the bookmark to a builder that fills a table,
 * a sensitivity grid or a pasted chart image. The builders share one Word application instance and
 * move through the document with Word's Selection, inserting table rows below the last row
 * written. The project fields are set only while ProduceReport runs and are cleared in its finally
 * block, so the helpers that read them work only when called from within it.
 */
using MireNix.Base;
using MireNix.Controls;
using MireNix.Ledger;
using MireNix.Model;
using MireNix.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using System.IO;
using Application = System.Windows.Forms.Application;

/// <summary>
/// 
/// Developer brief:
/// 
/// The design uses book marks. When the project summary record is selected
/// this class opens the feasibility summary report (see templateName) and
/// attempt to insert values.
/// 
/// Which bookmarks are inserted and in what order is driven by the
/// templated file itself. The merge method looks for any bookmarks not
/// found in the live project data, matches a live project value to it,
/// and then insert that result into place.
/// 
/// When ever amendments are made to the document templates, ensure they
/// are first turned into templates i.e dotx or if you like dotm and then
/// save them back to the root of where the executable is located.
/// 
/// </summary>


namespace MireNix.Reporting
{
    public partial class CreateProjectSummaryReport
    {
        /// <summary>
        /// File name of the report template. It is looked up in the application's startup folder
        /// when a report is produced, and it is the copy source when the per-user folder is seeded.
        /// </summary>
        public static string templateName = "FeasibilityProjectReport.dotx";
        /// <summary>
        /// Path appended to the user's ApplicationData folder. It starts with a backslash because
        /// it is concatenated straight onto the folder path.
        /// </summary>
        public static string templateLocation = "\\Microsoft\\Templates\\FeasibilityProjectReport.dotx";

        /// <summary>
        /// Set by ProduceReport for one report and cleared in its finally block. The bookmark
        /// helpers read it, so they only have data while a report is being produced.
        /// </summary>
        Project project;
        /// <summary>
        /// Supplies the chart controls that are copied into the document as images. Like project,
        /// it is only set during ProduceReport.
        /// </summary>
        ViewProject viewProject;
        /// <summary>
        /// One Word wrapper per instance, created in the constructor and reused for opening the
        /// document, moving the selection and pasting.
        /// </summary>
        private MSWordApplication MsWord { get; set; }
        /// <summary>
        /// Number format for the currency cells of the cash flow table, taken once from
        /// BriveroBase.CurrencyNoCents in the constructor.
        /// </summary>
        readonly System.Globalization.NumberFormatInfo nfi;

        #region ConstructorAndDestructors

        public CreateProjectSummaryReport()
        {
            MsWord = new MSWordApplication();
            this.nfi = BriveroBase.CurrencyNoCents;
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Makes sure a copy of the template exists under the user's ApplicationData folder,
        /// copying it there when it is absent. Returns true when the file was already present or
        /// the copy raised no reported problem, and false when CopyPrjRptFileToAppFolder returned
        /// false.
        /// </summary>
        private bool DoesAppFolderPrjRptFileExist()
        {
            bool change = true;

            string dir = System.Environment.GetFolderPath( System.Environment.SpecialFolder.ApplicationData );

            dir += templateLocation;

            if( !System.IO.File.Exists( dir ) )
            {
                change = CopyPrjRptFileToAppFolder( dir );
            }

            return change;
        }

        /// <summary>
        /// Copies the template from the startup folder to toDirectory, overwriting any existing
        /// file. When the source is missing, or the destination still does not exist after the
        /// copy, it shows a stop message and returns false. Exceptions are shown through
        /// ErrorMessageGeneral rather than thrown to the caller.
        /// </summary>
        private bool CopyPrjRptFileToAppFolder( string toDirectory )
        {
            Messages stop = new Messages();

            bool change = true;
            string copyFrom = Application.StartupPath + "\\" + templateName;

            try
            {
                if( !File.Exists( copyFrom ) )
                {
					stop.StopMessage( "The system could not locate the report file '" + copyFrom + "'." + 
					                 "\r\nMake sure the file is place in the same directory as MireNix.exe." );
                    stop = null;
                    change = false;
                }
                else
                {
                   File.Copy( copyFrom, toDirectory, true );

					// Checked after the copy, so a copy that finished without an exception but
					// left no file is still reported.
					if( !File.Exists( toDirectory ) )
					{
						stop.StopMessage( "The system could not locate the report file '" + toDirectory + "'." +
						                 "\r\nMake sure the file is place in the same directory as MireNix.exe and then retry again." );
						stop = null;
						change = false;
					}
                }
            }
            catch( Exception e )
            {
                stop.ErrorMessageGeneral( e );
            }
            finally
            {
                stop = null;
            }

            return change;
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Produces one report for the given project and view. The template must be in the startup
        /// folder; otherwise a stop message is shown and no document is opened. After the document
        /// is filled bookmark by bookmark, the cursor moves to the first page and Word is shown
        /// maximised.
        /// </summary>
        public void ProduceReport( Project project, ViewProject projectView )
        {
            this.project = project;
            viewProject = projectView;

            try
            {
				// The early return still runs the finally block, which restores the cursor and
				// tries to show Word.
				if( !File.Exists( Application.StartupPath + "\\" + templateName ) )
				{
					Messages message = new Messages();
					message.StopMessage( "The system could not locate the report file '" + templateName + "'." +
					                    "\r\nMake sure the file is place in the same directory as MireNix.exe." );
					return;
				}

                BriveroState.Shell.Cursor = Cursors.WaitCursor;
                // The document is opened from the startup folder path checked above, and the open
                // document is passed straight into the merge.
                UpdateDocumentWithProjectDetails( MsWord.OpenDocument( Application.StartupPath + "\\" + templateName ) );

                // Selection.GoTo takes its arguments by reference as objects, as the Word interop
                // signature requires. Missing.Value leaves the name argument unset.
                object unitType = WdGoToItem.wdGoToPage;
                object direction = WdGoToDirection.wdGoToFirst;
                object count = 1;
                object miss = System.Reflection.Missing.Value;

                MsWord.WordApplication.Selection.GoTo( ref unitType, ref direction, ref count, ref miss );
            }
            finally
            {
                BriveroState.Shell.Cursor = Cursors.Default;

                if( MsWord != null && MsWord.WordApplication != null )
                    MsWord.WordApplication.Visible = true;

                MsWord.WordApplication.WindowState = WdWindowState.wdWindowStateMaximize;
                MsWord.WordApplication.System.Cursor = WdCursorType.wdCursorNorthwestArrow;

                // After this, a call to any helper outside ProduceReport finds project null.
                this.project = null;
                viewProject = null;
            }
        }                

        #endregion


        #region MicrosoftWordWork

        /// <summary>
        /// Exposes the Word wrapper. BuildTransactionEntries reaches the current selection through
        /// it.
        /// </summary>
        public MSWordApplication WordApplication
        {
            get { return MsWord; }
        }

        /// <summary>
        /// Open the produced report's pre-prepared word document template and
        /// populate it with measurements, titles and finance details.
        /// </summary>
        private void UpdateDocumentWithProjectDetails( Microsoft.Office.Interop.Word.Document value )
        {
            // With no project the merge stops, and Word is closed through
            // QuitWordApplication(false) before any bookmark is touched.
            if( project == null )
            {
                Messages message = new Messages();
                message.ErrorMessage( "Missing project file - Word document merge cancelled." );
                
                MsWord.QuitWordApplication( false );

                return;
            }

            // A null document only produces a message; Word is left running.
            if( value == null )
            {
                Messages message = new Messages();

                message.ErrorMessage(
                    "Word document missing" + 
                    "\r\nPlease make sure the following file " + templateName.ToString() + 
                    " is located in the Microsoft work template area." );

                return;
            }

            // The formatted results array is built once and shared by every bookmark lookup.
            // MatchBookMarkToProjectData reads fixed positions in it up to index 53, so when those
            // bookmarks are in the template the array needs at least 54 entries.
            string[] results = project.timePeriods.UpdateResults( project.timePeriod.Results );

            // Every bookmark in the template is visited. Text assigned to a bookmark range can
            // remove the bookmark from the collection, so the bookmarks are listed first and none
            // of the others is skipped.
            foreach( Bookmark book in value.Bookmarks.Cast<Bookmark>().ToList() )
            {
                // Lookup and write happen together, one bookmark at a time in template order, so
                // the builders that insert rows or paste images run at the point where their
                // bookmark is met.
                UpdateBookMarkText( MatchBookMarkToProjectData( book.Name, results ), book );
            }
        }

        /// <summary>
        /// Writes the looked-up value into the bookmark. MatchBookMarkToProjectData returns the
        /// bookmark's own name when it has no mapping, so reserved names such as
        /// ProjectFinanceDetails arrive here unchanged and are routed to their builders. Any other
        /// unmatched name is written literally as the bookmark's text, and an empty value clears
        /// the bookmark's text.
        /// </summary>
        private void UpdateBookMarkText( string value, Bookmark bookmark )
        {
            if( value == "" )
            {
                bookmark.Range.Text = "";
            }
            else if( value == "ProjectFinanceDetails" )
            {
                // Passes project.financier, which UpdateFinanceIndicators only checks for null
                // before it reads the loans from project.financier again.
                UpdateFinanceIndicators( bookmark, project.financier );
            }
            else if( value == "ProjectSummaryCashFlow" )
            {
                BuildProjectSummaryCashFlowTable( bookmark );
            }
            else if( value == "ProjectTransactionDetails" )
            {
                BuildTransactionEntries( bookmark );
            }
            else if( value == "ProjectGraphNCFAF" )
            {
                // The three chart branches differ only in which chart control of the view is
                // pasted.
                CopyAndPasteGraph( bookmark, viewProject.graphs );
            }
            else if( value == "ProjectSensitiviesGraph1" )
            {
                CopyAndPasteGraph( bookmark, viewProject.controlSensitivityGraphs1.senChart );
            }
            else if( value == "ProjectSensitiviesGraph2" )
            {
                CopyAndPasteGraph( bookmark, viewProject.controlSensitivityGraphs2.senChart );
            }
            else if( value == "ProjectSenXAxisPerc" )
            {
                XAxisPercentageChange( bookmark );
            }
            else if( value == "ProjectSenYAxisPerc" )
            {
                YAxisPercentageChange( bookmark );
            }
            else if( value == "ProjectSenResults" )
            {
                SensitivityResults( bookmark );
            }
            else
            {
                // For example, Company resolves to the company name and replaces the bookmark
                // text, while an unmapped name such as Notes would put the word Notes itself into
                // the document.
                bookmark.Range.Text = value;
            }
        }

        /// <summary>
        /// Maps a bookmark name to the text to insert, returning the name itself when no branch
        /// matches. Branches are tested from top to bottom and the first match wins, so a name
        /// listed twice only ever uses its first branch. Names that read projectResults take a
        /// fixed position in the array built by UpdateResults; the other names read project fields
        /// or BriveroState.Instance.CurrentProject directly.
        /// </summary>
        private string MatchBookMarkToProjectData( string bookmarkName, string[] projectResults )
        {
            string value = bookmarkName;

            if( bookmarkName == "ProjectHurdle" )
            {
                // Format p multiplies by 100 and adds a percent sign, so a hurdle of 0.15 becomes
                // 15.00 %, with the exact spacing depending on culture.
                value = project.Hurdle.ToString( "p" );
            }
            else if( bookmarkName == "Company" )
            {
                value = project.MasterProject.Company;
            }
            else if( bookmarkName == "ProjectName" )
            {
                value = project.Description;
            }
            else if( bookmarkName == "Address" )
            {
                value = project.MasterProject.Address.ToString();
            }
            else if( bookmarkName == "ProjectDescription" )
            {
                value = project.MasterProject.Description;
            }
            else if( bookmarkName == "ProjectPreparedFor" )
            {
                value = project.MasterProject.ProducedFor.Trim();
            }
            else if( bookmarkName == "Address" )
            {
                value = project.MasterProject.Address.ToString().Trim();
            }
            else if( bookmarkName == "PreparedBy" )
            {
                value = project.MasterProject.Author.ToString().Trim();
            }
            else if( bookmarkName == "Manager" )
            {
                value = project.MasterProject.Manager.ToString().Trim();
            }

            // Project Summary
            else if( bookmarkName == "ProjectTotalRevenue" )
            {
                value = projectResults[ 44 ]; // Only summary line.
            }
            else if( bookmarkName == "ProjectTotalExpense" )
            {
                value = projectResults[ 40 ];
            }
            else if( bookmarkName == "ProjectProfitAfterFinance" )
            {
                value = projectResults[ 24 ];
            }
            else if( bookmarkName == "ProjectProfitBeforFinance" )
            {
                value = projectResults[ 25 ];
            }
            else if( bookmarkName == "ProjectReturnOnSales" )
            {
                value = projectResults[ 38 ];
            }
            else if( bookmarkName == "ProjectReturnOnCosts" )
            {
                value = projectResults[ 35 ];
            }
            else if( bookmarkName == "ProjectEquityToProjectCosts" )
            {
                value = projectResults[ 36 ];
            }
            else if( bookmarkName == "ProjectBCR" )
            {
                value = projectResults[ 1 ];
            }
            else if( bookmarkName == "ProjectIROC" )
            {
                value = projectResults[ 13 ];
            }
            else if( bookmarkName == "ProjectIRRAF" )
            {
                value = projectResults[ 14 ];
            }
            else if( bookmarkName == "ProjectIRRBF" )
            {
                value = projectResults[ 16 ];
            }
            else if( bookmarkName == "ProjectNPVAF" )
            {
                value = projectResults[ 20 ];
            }
            else if( bookmarkName == "ProjectNPVBF" )
            {
                value = projectResults[ 22 ];
            }
            else if( bookmarkName == "ProjectProfitToEquityRatio" )
            {
                value = projectResults[ 33 ];
            }
            else if( bookmarkName == "ProjectMaxDebtExposure" )
            {
                // The result text N.A is replaced by a single space, which UpdateBookMarkText
                // writes literally, so the bookmark shows blank instead of N.A.
                if( projectResults[ 19 ] == "N.A" )
                {
                    value = " ";
                }
                else
                {
                    value = projectResults[ 19 ];
                }
            }
            else if( bookmarkName == "ProjetDevtToValueRatio" )
            {
                value = projectResults[ 9 ];
            }

            #region PaybackPeriodCalc

            else if( bookmarkName == "ProjectPaybackPeriod" )
            {
                string period = " "; // A meaningful payback based on repayments not possible. 

                // This branch, like the finance, exposure and breakeven branches below, reads
                // BriveroState.Instance.CurrentProject rather than the project field. The result
                // stays a single space when there are no syndicates, no loan with drawdowns, or no
                // month counted.
                if( BriveroState.Instance.CurrentProject.syndicates.Count > 0 )
                {
                    // More than one loan can be in the syndicate. i.e equity gp
                    // Go through all syndicates, get all the debts (loans),
                    // get their start and end points and calculate total number of occurances  
                    // per month from the first debt (loan).

                    List<Tuple<DateTime, DateTime>> listDates = 
						new List<Tuple<DateTime, DateTime>>();

                    foreach( Syndicate syn in BriveroState.Instance.CurrentProject.syndicates )
                    {
                        foreach( object loan in syn.loans )
                        {
                            Loan lon = loan as Loan;

                            if( lon != null && lon.Drawdowns.Count > 0 )
                            {
                                // The first and last entries' start dates bound the loan, so this
                                // relies on the drawdowns being stored in date order.
                                DateTime minDate = lon.Drawdowns.Cast<LoanPeriod>().First().start;
                                DateTime maxDate = lon.Drawdowns.Cast<LoanPeriod>().Last().start;

                                listDates.Add( new Tuple<DateTime, DateTime>( minDate, maxDate ) );
                            }
                        }
                    }

                    if( listDates.Count > 0 )
                    {
                        DateTime minDate = listDates.Min( c => ( c.Item1 ) );
                        DateTime maxDate = listDates.Max( c => ( c.Item2 ) );

                        // Counts the months between the earliest first drawdown and the latest
                        // last drawdown, inclusively. For January to March of one year this gives
                        // 0*12 + (3-1) + 1 = 3.
                        int months = ( ( maxDate.Year - minDate.Year ) * 12 ) +
                                     ( maxDate.Month - minDate.Month ) + 1;

                        int count = 0;

                        // Steps i from 0 to months inclusive and tests the date minDate plus i
                        // months against each loan's span; a month counts once if any loan covers
                        // it. With one loan from 15 January to 15 March, i = 0, 1 and 2 fall
                        // inside and i = 3 (15 April) does not, so the count is 3. Months in a gap
                        // between loans are not counted.
                        for( int i = 0; i <= months; i++ )
                        {
                            int drawdowns = listDates.Count( c => ( c.Item1 <= minDate.AddMonths( i ) ) &&
                                                                  ( minDate.AddMonths( i ) <= c.Item2 ) );

                            if( drawdowns > 0 )
                                count++;
                        }

                        period = count > 0 ? count.ToString() : period;
                    }
                }

                value = period;
            }

            #endregion

            else if( bookmarkName == "ProjectTotalFinanceLoans" )
            {
                // Shown as a single space when the ledger has no finance cost accounts.
                if( BriveroState.Instance.CurrentProject.ledger.CashRelationships.FinanceCosts != null )
                {
                    decimal monthFunding = 0;

                    if( BriveroState.Instance.CurrentProject.timePeriod.otherCashAccs == null )
                        monthFunding = 0;

                    // A period of -1 totals the finance cost accounts over their whole life. Any
                    // other period totals them between the time period's start and end.
                    if( BriveroState.Instance.CurrentProject.timePeriod.period == -1 && 
                       BriveroState.Instance.CurrentProject.timePeriod.otherCashAccs.FinanceCosts != null )
                    {
                        foreach( Account account in BriveroState.Instance.CurrentProject.timePeriod.otherCashAccs.FinanceCosts )
                        {
                            monthFunding += account.Total();
                        }
                    }
                    else if( BriveroState.Instance.CurrentProject.timePeriod.otherCashAccs.FinanceCosts != null )
                    {  
                        foreach( Account account in BriveroState.Instance.CurrentProject.timePeriod.otherCashAccs.FinanceCosts )
                        {
                            monthFunding += account.Total( BriveroState.Instance.CurrentProject.timePeriod.startPeriod,
                                                           BriveroState.Instance.CurrentProject.timePeriod.endPeriod );
                        }
                    }

                    decimal funding = BriveroState.Instance.CurrentProject.timePeriod.TotalFundingCosts();
                    decimal include = 0;

                    foreach( Account acc in BriveroState.Instance.CurrentProject.ledger.CashRelationships.FinanceCosts )
                    {
                        include += acc.Total();
                    }

                    // The result is total funding costs plus ledger finance costs minus the
                    // other-cash-account finance costs. For example, 1,000 + 300 - 200 prints as
                    // the dollar prefix followed by 1,100, because N0 adds thousands separators
                    // and no decimals.
                    value = CommonSettings.strDOLLAR + Convert.ToDecimal( funding + include - monthFunding ).ToString( "N0" );
                }
                else
                {
                    value = " ";
                }
            }
            else if( bookmarkName == "ProjectMaxDebtExposureDate" )
            {
                // Finds the date on which the exposure summed across loans is greatest. The result
                // is blank when there are no syndicates or no usable drawdowns.
                if( BriveroState.Instance.CurrentProject.syndicates.Count > 0 )
                {
                    List<Tuple<DateTime, decimal>> dates = new List<Tuple<DateTime, decimal>>(); 

                    foreach( Syndicate syn in BriveroState.Instance.CurrentProject.syndicates )
                    {
                        foreach( object loan in syn.loans )
                        {
                            Loan lon = loan as Loan;

                            // Only loans marked Use that have at least one drawdown take part.
                            if( lon != null && lon.Drawdowns.Count > 0 && lon.Use )
                            {
                                decimal limit = lon.FacilityAmount.Total();

                                // A loan drawn fully in advance counts its whole facility at each
                                // drawdown date. Other loans count limit minus finance available
                                // at each period with a nonzero balance, stopping after the first
                                // period whose balance reaches the finance available.
                                if( lon.FacilityIs == Brivero.DCF.LoanTypeEnum.FullyDrawnInAdvance )
                                {
                                    foreach( LoanPeriod prd in lon.Drawdowns.Cast<LoanPeriod>().ToList() )
                                    {
                                        dates.Add( new Tuple<DateTime, decimal>( prd.start, limit ) );
                                    }
                                }
                                else
                                {
                                    foreach( LoanPeriod prd in lon.Drawdowns.Cast<LoanPeriod>().Where( c => c.Balance() != 0 ).ToList() )
                                    {
                                        dates.Add( new Tuple<DateTime, decimal>( prd.start, limit - prd.FinanceAvailable() ) );

                                        if( prd.Balance() >= prd.FinanceAvailable() )
                                            break;
                                    }
                                }
                            }
                        }

                        // This check sits inside the syndicate loop, and dates keeps growing
                        // across syndicates, so the value left after the last syndicate covers the
                        // loans of every syndicate seen.
                        if( dates.Count > 0 )
                        {
                            // Sums the exposures for each date and takes the largest total.
                            // Example: loan A has limit 100, is fully drawn, and has drawdowns in
                            // January and February, and loan B gives 30 in January. That yields
                            // January 130 and February 100, so January is printed as dd/MM/yyyy.
                            // On equal totals the date met first wins, because the descending sort
                            // keeps the group order.
                            value = dates.GroupBy( c => c.Item1 )
                                 .Select( c => new { Date = c.Key, Total = c.Sum( d => d.Item2 ) } )
                                 .ToList()
                                 .OrderByDescending( c => c.Total ).First().Date.ToString( "dd/MM/yyyy" );
                        }
                        else
                        {
                            value = " ";
                        }
                    } 
                }
                else
                {
                    value = " ";
                }  
            }

            #region ProjectBreakevens

            else if( bookmarkName == "ProjectBreakevenProjectOverdraft" )
            {
                // Breakeven is the first period, in order, whose ratio of net costs to income
                // falls between 0 and 1 inclusive. The result is a single space if no period
                // qualifies.
                string breakEvenDate = " ";

                List<Tuple<DateTime, decimal>> loanInterest = new List<Tuple<DateTime, decimal>>();

                foreach( Syndicate syn in BriveroState.Instance.CurrentProject.syndicates )
                {
                    foreach( object loan in syn.loans )
                    {
                        if( loan is Loan )
                        {
                            // Interest is grouped by drawdown start date for each loan, and the
                            // entries of all loans are then pooled, so one period can sum interest
                            // from several loans.
                            var monthlyOccurances =
                                ( from row in ( ( Loan )loan ).Drawdowns.Cast<LoanPeriod>()
                                  group row by row.start into grp
                                  select new { Date = grp.Key, Total = grp.Sum( c => c.interestAmount ) } ).ToList();

                            foreach( var item in monthlyOccurances )
                            {
                                loanInterest.Add( new Tuple<DateTime, decimal>( item.Date, item.Total ) );
                            }
                        }
                    }
                }
                
                foreach( TimePeriod timeperiodItem in BriveroState.Instance.CurrentProject.timePeriods )
                {
                    decimal income = timeperiodItem.TotalIncome();

                    // Periods with no income are skipped, which also avoids dividing by zero.
                    if( income != 0 )
                    {
                        // Interest is matched by exact equality of drawdown start and period
                        // start, so a drawdown dated on another day contributes nothing to this
                        // period.
                        decimal interest = loanInterest.Where( c => ( c.Item1 == timeperiodItem.startPeriod ) ).Sum( c => c.Item2 );

                        // Example: expenses 80, matched interest 10, funding costs 20 and income
                        // 100 give (80 + 10 - 20) / 100 = 0.7, which is inside the range, so this
                        // period's start date is used.
                        decimal ratio = ( ( timeperiodItem.TotalExpenses( 0 ) + interest ) -
                                            timeperiodItem.TotalFundingCosts() ) / income;

                        if( ( 0 <= ratio && ratio <= 1 ) )
                        {
                            breakEvenDate = timeperiodItem.startPeriod.ToString( "dd/MM/yyyy" );
                            break;
                        }
                    }
                }

                value = breakEvenDate;
            }
            else if( bookmarkName == "ProjectBreakevenCumulativeCash" )
            {
                List<TimePeriod> lstTimePeriods = 
					BriveroState.Instance.CurrentProject.timePeriods.Cast<TimePeriod>().ToList();

                string breakEvenDate = " ";

                foreach( TimePeriod timeperiodItem in lstTimePeriods )
                {
                    // The first period whose cumulative after-finance point has a first Y value of
                    // zero or more gives the date. Points with no Y values are skipped.
                    if( timeperiodItem.cumulativeAfterFinanceDataPoint.YValues.Length > 0 ) 
                    {
                        if( timeperiodItem.cumulativeAfterFinanceDataPoint.YValues[ 0 ] >= 0 )
                        {
                            breakEvenDate = timeperiodItem.startPeriod.ToString( "dd/MM/yyyy" );
                            break;
                        } 
                    }
                }

                value = breakEvenDate;
            }

            #endregion

            else if( bookmarkName == "ProjectTotalEquityInjection" )
            {
                value = projectResults[ 39 ];
            }
            else if( bookmarkName == "ProjectExpensePresentValue" )
            {
                value = projectResults[ 11 ];
            }
            else if( bookmarkName == "ProjectRevenuePresentValue" )
            {
                value = projectResults[ 12 ];
            }
            else if( bookmarkName == "ProjectAssumptionsDesciption" )
            {
                // An empty string here makes UpdateBookMarkText clear the bookmark.
                value = BriveroState.Instance.CurrentProject == null ?
                        "" :
                        BriveroState.Instance.CurrentProject.Description
                        ;
            }
            else if( bookmarkName == "ProjectStart" )
            {
                // ToShortDateString follows the current culture, unlike the fixed dd/MM/yyyy
                // format used for the breakeven and exposure dates.
                value = project.projectStart.ToShortDateString();
            }
            else if( bookmarkName == "ProjectEnd" )
            {
                value = project.projectStop.ToShortDateString();
            }
            else if( bookmarkName == "ProjectTimeStats" )
            {
                value = project.GetTimeStats();
            }
            else if( bookmarkName == "ProjectFirstUnitDesc" )
            {
                value = project.MasterProject.FirstUnit.Description;
            }
            else if( bookmarkName == "ProjectFirstUnit" )
            {
                value = project.MasterProject.FirstUnit.NumberOfUnits.ToString();
            }
            else if( bookmarkName == "ProjectSecondUnitDesc" )
            {
                value = project.MasterProject.SecondUnit.Description;
            }
            else if( bookmarkName == "ProjectSecondUnit" )
            {
                value = project.MasterProject.SecondUnit.NumberOfUnits.ToString();
            }
            else if( bookmarkName == "ProjectSenXAxisDesc" )
            {
                value = project.SensitivityTable.AxisHorizontal.GridDisplay;
            }
            else if( bookmarkName == "ProjectSenYAxisDesc" )
            {
                value = project.SensitivityTable.AxisVertical.GridDisplay;
            }
            else if( bookmarkName == "ProjectSenOutputDesc" )
            {
                // Three lines joined with CRLF, each naming one display line of the sensitivity
                // table.
                value = "Line 1: " + project.SensitivityTable.DisplayLine1.AxisDisplayText + "\r\n";
                value += "Line 2: " + project.SensitivityTable.DisplayLine2.AxisDisplayText + "\r\n";
                value += "Line 3: " + project.SensitivityTable.DisplayLine3.AxisDisplayText;
            }
            else if( bookmarkName == "ProjectSenTimingChanges" )
            {
                value = project.SensitivityTable.TimingVariations.TimeGridDisplay;
            }
            else if( bookmarkName == "ProjectResidualLandValue" )
            {
                value = projectResults[ 52 ];
            }
            else if( bookmarkName == "ProjectGrossRealisationValue" )
            {
                value = projectResults[ 53 ];
            }
            else if( bookmarkName == "ProjectTargetRate" )
            {
                value = project.Hurdle.ToString( "p" );
            }
			else if( bookmarkName == "projectNameDetail" )
			{
				value = project.Description;
			}

            return value;
        }

        /// <summary>
        /// The single place where table cells receive text; it replaces the cell's whole content.
        /// </summary>
        private void UpdateCellText( global::Microsoft.Office.Interop.Word.Cell cell, string value )
        {
            cell.Range.Text = value;
        }

        /// <summary>
        /// Places an image of a chart control at the bookmark by way of the clipboard. The chart is
        /// resized, saved as a bitmap, put on the clipboard and pasted over the selected bookmark
        /// range.
        /// </summary>
        private void CopyAndPasteGraph( Microsoft.Office.Interop.Word.Bookmark bookmark, Dundas.Charting.WinControl.Chart chartItem )
        {
            // Clearing first means the ContainsImage check below only sees the bitmap put there by
            // this call.
            Clipboard.Clear();

            // The chart's size, taken in points (72 to the inch), is turned into pixels at the
            // screen's resolution before it is saved. It is restored at the end, so the form's
            // chart looks unchanged afterwards.
            float dpiX = chartItem.CreateGraphics().DpiX;
            // Example: a chart 400 wide on a 96 dpi screen becomes 400 / 72 * 96 = 533 pixels. The
            // height uses the same DpiX value.
            int width = Convert.ToInt32( Convert.ToSingle( chartItem.Width ) / 72 * dpiX );
            int height = Convert.ToInt32( Convert.ToSingle( chartItem.Height ) / 72 * dpiX );
            // The original size is kept so it can be restored after pasting.
            Size measurements = new Size( chartItem.Width, chartItem.Height );
            chartItem.Size = new Size( width, height );

            MemoryStream stream = new MemoryStream();
            // The serializer writes to a stream of its own, so the image stream holds only the
            // bitmap, which Bitmap then reads from the start.
            chartItem.Serializer.Save( new MemoryStream() );
            chartItem.SaveAsImage( stream, ImageFormat.Bmp );
            // Rewound so the Bitmap constructor reads from the first byte.
            stream.Position = 0;

            Clipboard.SetDataObject( new System.Drawing.Bitmap( stream ) );


            // Selecting the bookmark range makes the paste replace it.
            bookmark.Range.Select();

            // Verify that clipboard contain some image data
            if( Clipboard.ContainsImage() )
            {
                // Paste image
                MsWord.WordApplication.Selection.Paste();
            }

            // Set chart back to previous size.
            chartItem.Size = measurements;
        }

        #region TableEntries

        /// <summary>
        /// Build the table of entries making up the income and expense side of things.
        /// </summary>
        private void BuildProjectSummaryCashFlowTable( Bookmark bookmark )
        {
            // Fills the cash flow table found at the bookmark, writing one Word row per grid row
            // of a FinancialPerformance control loaded with the project.
            if( project == null )
            {
                return;
            }

            // An action of 1 means the first data row writes into the table's existing last row.
            // After that, action 2 inserts a new row below the current one for each further grid
            // row.
            int action = 1;

            Range range = bookmark.Range;
            global::Microsoft.Office.Interop.Word.Selection selection = null;
            Row tableRow = null;
	        object before = null;
	        object i = null;
	        object unitType = WdTabAlignment.wdAlignTabLeft;
	        object LeftPosition = WdTabLeader.wdTabLeaderSpaces;

			decimal total = 0;
			// Denominators for the two percentage columns: expenses less finance costs, and total
			// income.
			decimal incomeNcost = project.timePeriod.TotalExpenses( 0 ) - project.timePeriod.TotalFinanceCosts( 0 );
			decimal incomeCO = project.timePeriod.TotalIncome();

			double percentCost = 0.0;
			double percentCO = 0.0;
			double unitOneAveCost = 0.0;
			double unitTwoAveCost = 0.0;

			// Unit counts divide the totals in the per-unit columns; a count of zero leaves that
			// column empty.
			double unitOne = project.MasterProject.FirstUnit.NumberOfUnits;

			double unitTwo = project.MasterProject.SecondUnit.NumberOfUnits;

			// Access the underlying control displaying the project summary cash flow statement
			FinancialPerformance control = new FinancialPerformance();

			if( control == null )
			{
				return;
			}

            // The control is populated here only so its grid rows can be read, and it is disposed
            // in the finally block.
            control.Project = project;
            control.RefreshData();

			try
			{
                foreach( C1.Win.C1FlexGrid.Row row in control.Rows )
				{
					// Grid rows 0 and 1 are skipped, so data starts at index 2.
					if( ( row.Index > 1 ) ) // Easier to count the column so we don't get infinit loop.
					{
						// Reset for each row so that a row with no values leaves the derived
						// columns blank.
						total = 0;

                        if( action == 1 )
						{
							tableRow = range.Rows.Last;
                            action = 2;
                            range = tableRow.Range;
                        }
                        else
                        {
                            before = 1;
                            range.Select();
							selection = MsWord.WordApplication.Selection;
							// InsertRowsBelow works on the selection, so the current row is
							// selected first, and the new row becomes both the selection and the
							// next range.
							selection.InsertRowsBelow( ref before );
                            range = selection.Range;
                            tableRow = range.Rows.Last;
                        }

                        //Check the controls heading levels and
                        //create a tab stop for the
                        //Range object and selection object
                        //for the control's level.


						if( row.Node.Level == 1 )
						{
							// Word reports Bold as -1 for true and 0 for false. Level 1 rows are
							// made bold with one leading tab; level 2 rows are made plain with two
							// tabs.
							if( range.Cells[ 1 ].Range.Font.Bold == 0 )
							{
								range.Cells[ 1 ].Range.Font.Bold = -1;
							}

							UpdateCellText( tableRow.Cells[ 1 ], "\t" + row[ 0 ].ToString() );

							// The tab stop and a matching negative first-line indent form a
							// hanging indent at 12.6 points; level 2 rows use 30.6 points.
							selection.ParagraphFormat.TabStops.Add( 12.6f, ref unitType, ref LeftPosition );
							selection.ParagraphFormat.LeftIndent = 12.6f;
							selection.ParagraphFormat.FirstLineIndent = -12.6f;
						}
						else if( row.Node.Level == 2 )
						{
							if( range.Cells[ 1 ].Range.Font.Bold == -1 )
							 {
								 range.Cells[ 1 ].Range.Font.Bold = 0;
							 }

							UpdateCellText( tableRow.Cells[ 1 ], "\t\t" + row[ 0 ].ToString() );

							selection.ParagraphFormat.TabStops.Add( 30.6f, ref unitType, ref LeftPosition );
							selection.ParagraphFormat.LeftIndent = 30.6f;
							selection.ParagraphFormat.FirstLineIndent = -30.6f;
						}
						else
						{
							UpdateCellText( tableRow.Cells[ 1 ], row[ 0 ].ToString() );
						}

                        //Select to insert the column cells

                        i = row[ 1 ];
						if( i != null )
						{
							// Grid column 1 goes into cell 2, in plain type, only when it is
							// nonzero.
							total = Convert.ToDecimal( i );

							if( total != 0 )
							{
								Cell cell = range.Cells[ 2 ];

								if( cell.Range.Font.Bold == -1 )
								{
									cell.Range.Font.Bold = 0;
								}

								UpdateCellText( cell, total.ToString( "c", nfi ) );
							}
						}

						i = row[ 2 ];
						if( i != null )
						{
							// Grid column 2 overwrites total. Level 1 rows put it in bold in cell
							// 2; other rows put it in bold in cell 3. The derived columns below
							// use this value whenever the column is present.
							total = Convert.ToDecimal( i );

							if( total != 0 )
							{
								if( row.Node.Level == 1 )
								{
									Cell cell = range.Cells[ 2 ];
									cell.Range.Font.Bold = -1;

									UpdateCellText( cell, total.ToString( "c", nfi ) );
								}
								else
								{
									Cell cell = range.Cells[ 3 ];
									cell.Range.Font.Bold = -1;

									UpdateCellText( cell, total.ToString( "c", nfi ) );
								}
							}
						}

						// Example: a total of 500,000 over 10 first units gives 50,000 in cell 4.
						// Cell 5 does the same with the second unit count.
						if( total != 0 && unitOne != 0 )
						{
							unitOneAveCost = Convert.ToDouble( total ) / unitOne;

							if( unitOneAveCost != 0 )
							{
								UpdateCellText( tableRow.Cells[ 4 ], unitOneAveCost.ToString( "c", nfi ) );
							}
						}

						if( total != 0 && unitTwo != 0 )
						{
							unitTwoAveCost = Convert.ToDouble( total ) / unitTwo;

							if( unitTwoAveCost != 0 )
							{
								UpdateCellText( tableRow.Cells[ 5 ], unitTwoAveCost.ToString( "c", nfi ) );
							}
						}

						if( total != 0 && incomeNcost != 0 )
						{
							// Example: 250,000 against expenses less finance of 1,000,000 gives
							// 0.25, shown as 25.00 % with format p in cell 6. Cell 7 divides by
							// total income instead.
							percentCost = Convert.ToDouble( total / incomeNcost );
                            if( percentCost != 0 )
							{
								UpdateCellText( tableRow.Cells[ 6 ], percentCost.ToString( "p" ) );
							}
						}

						if( total != 0 && incomeCO != 0 )
						{
							percentCO = Convert.ToDouble( total / incomeCO );

							if( percentCO != 0 )
							{
								UpdateCellText( tableRow.Cells[ 7 ], percentCO.ToString( "p" ) );
							}
						}
					}
				}
			}
            catch( Exception e )
            {
                // Any interop or conversion error stops the table at that row and is shown as a
                // message; rows already written stay in the document.
                Messages message = new Messages();
                message.ErrorMessageGeneral( e );
            }
			finally
			{
				control.Dispose();
				control = null;
			}
        }

        #endregion

        #region FinanceEntries

        /// <summary>
        /// Lists each facility of the project's financier in the finance table at the bookmark. The
        /// syndicate argument is only checked for null; the loans are read from project.financier.
        /// </summary>
        private void UpdateFinanceIndicators( Bookmark bookmark, Syndicate syndicate )
        {
            if( bookmark == null )
            {
                Console.WriteLine( "Update finance indicators: Bookmark object missing." );
                return;
            }

            if( syndicate == null )
            {
                Console.WriteLine( "Update finance indicators: Synicate object missing." );
                return;
            }

            // row decides whether AddFinanceLine reuses the template row (row 1) or inserts a new
            // one. range carries the last written row forward, so each insert goes below it.
            int row = 1;
            Range range = bookmark.Range;

            if( project.financier != null )
            {
                foreach( LoanBase loanBase in project.financier.loans )
                {
                    if( loanBase is Equity )
                    {
                        foreach( EquityLoan equity in ( ( Equity )loanBase ).loans )
                        {
                            // Each equity loan in an Equity entry takes the next row number.
                            // Only a row value of 1 reuses the template row, so each later line is
                            // inserted as a new row.
                            range = AddFinanceLine( equity, range, row++ );
                        }
                    }
                    else
                    {
                        range = AddFinanceLine( loanBase, range, row );
                    }

                    // Incremented after every financier entry, including Equity entries whose
                    // loans have already advanced it. Example: a loan, an equity with two loans,
                    // then a loan use row values 1, 2, 3 and 5. Only the value 1 changes
                    // behaviour, so the skipped number has no visible effect.
                    row++;
                }
            }
        }

        /// <summary>
        /// Writes one facility into a table row and returns that row's range for the next call.
        /// Cells 1 to 8 are filled by position only when the entry is a Loan; for other entries the
        /// row is still reused or inserted but left unchanged.
        /// </summary>
        private Range AddFinanceLine( LoanBase loanBase, Range range, int row )
        {
            Row tableRow = null;
            object before = null;

            int counter = 1;
            // Total expenses is the denominator for cell 6.
            decimal totalExpenses = project.timePeriod.TotalExpenses( 0 );

            if( row == 1 )
            {
                tableRow = range.Rows.Last;
            }
            else
            {
                before = 1;
                range.Select();
                Selection selection = MsWord.WordApplication.Selection;
                selection.InsertRowsBelow( ref before );
                range = selection.Range;
                tableRow = range.Rows.Last;
            }

            if( loanBase is Loan )
            {
                Loan loan = ( Loan )loanBase;

                foreach( Cell cell in tableRow.Cells )
                {
                    if( counter == 1 )
                    {
                        UpdateCellText( cell, loan.Description.Trim() );
                    }
                    else if( counter == 2 )
                    {
                        // Format c with no format provider uses the current culture, unlike the
                        // cash flow table, which uses nfi.
                        UpdateCellText( cell, loan.TotalLoanAmount.ToString( "c" ) );
                    }
                    else if( counter == 3 )
                    {
                        UpdateCellText( cell, loan.TotalDrawDowns.ToString( "c" ) );
                    }
                    else if( counter == 4 )
                    {
                        UpdateCellText( cell, loan.TotalInterest.ToString( "c" ) );
                    }
                    else if( counter == 5 )
                    {
                        UpdateCellText( cell, loan.MaximumDebtExposure.ToString( "c" ) );
                    }
                    else if( counter == 6 )
                    {
                        // For equity loans, cell 6 shows the loan amount over total expenses, so
                        // 200,000 of 1,000,000 gives 20.00 %. A zero amount, a zero total or a
                        // non-equity loan shows N.A. instead.
                        decimal devPercent = 0;

                        if( loanBase is EquityLoan )
                        {
                            if( totalExpenses != 0 )
                            {
                                decimal value = loan.TotalLoanAmount;

                                if( value != 0 )
                                {
                                    devPercent = value / totalExpenses;
                                }
                            }
                        }

                        if( devPercent != 0 )
                        {
                            UpdateCellText( cell, devPercent.ToString( "p" ) );
                        }
                        else
                        {
                            UpdateCellText( cell, "N.A." );
                        }
                    }
                    else if( counter == 7 )
                    {
                        UpdateCellText( cell, "To do..." );
                    }
                    else if( counter == 8 )
                    {
                        if( loanBase is EquityLoan )
                        {
                            // Cell 8 is written only for equity loans.
                            UpdateCellText( cell, ( ( EquityLoan )loanBase ).EquityInternalRateOfReturn().ToString( "p" ) );
                        }
                    }

                    counter++;
                }
            }

            // The returned range becomes the range argument of the next call, so the next row is
            // inserted below this one.
            return tableRow.Range;
        }        

        /// <summary>
        /// Writes the horizontal sensitivity steps into consecutive table cells, starting at the
        /// bookmark and moving right one cell after each value.
        /// </summary>
        private void XAxisPercentageChange( Bookmark bookmark )
        {
            object unit = WdUnits.wdCell;
            object count = 1;
            object extend = System.Reflection.Missing.Value;
            bookmark.Range.Select();
            Selection selection = MsWord.WordApplication.Selection;

            if( project != null && project.SensitivityTable.MatrixHorizontal.Length > 0 )
            {
                foreach( double value in project.SensitivityTable.MatrixHorizontal )
                {
                    selection.Range.Text = value.ToString( "p" );
                    selection.MoveRight( ref unit, ref count, ref extend );
                }
            }
        }

        /// <summary>
        /// Works like the horizontal version but moves down one line after each value, so it fills
        /// a column.
        /// </summary>
        private void YAxisPercentageChange( Bookmark bookmark )
        {
            object unit = WdUnits.wdLine;
            object count = 1;
            object extend = System.Reflection.Missing.Value;
            bookmark.Range.Select();
            Selection selection = MsWord.WordApplication.Selection;

            if( project != null && project.SensitivityTable.MatrixVertical.Length > 0 )
            {
                foreach( double value in project.SensitivityTable.MatrixVertical )
                {
                    selection.Range.Text = value.ToString( "p" );
                    selection.MoveDown( ref unit, ref count, ref extend );
                }
            }
        }

        /// <summary>
        /// Fills a 7 by 7 grid of sensitivity results starting at the bookmark cell, row by row.
        /// Entry track of DisplayResults fills the cells in reading order, so 49 entries with at
        /// least three strings each are needed, and each cell gets its three strings on separate
        /// lines.
        /// </summary>
        private void SensitivityResults( Bookmark bookmark )
        {
            object unitLine = WdUnits.wdLine;
            object unitCell = WdUnits.wdCell;
            object count = 1;
            // After seven moves right, seven moves left return the selection to the row's first
            // column before it moves down a line.
            object leftJump = 7;
            object extend = System.Reflection.Missing.Value;
            int track = 0;

            bookmark.Range.Select();
            Selection selection = MsWord.WordApplication.Selection;

            if( project != null && project.SensitivityTable.DisplayResults.Length > 0 )
            {
                string[][] displayResults = project.SensitivityTable.DisplayResults;

                // Only the first entry is checked for null.
                if( displayResults[ 0 ] != null )
                {
                    for( int i = 1; i < 8; i++ )
                    {
                        for( int j = 1; j < 8; j++ )
                        {
                            selection.Range.Text = displayResults[ track ][ 0 ] + "\r\n" +
                                                   displayResults[ track ][ 1 ] + "\r\n" +
                                                   displayResults[ track ][ 2 ];

                            track++;
                            selection.MoveRight( ref unitCell, ref count, ref extend );
                        }

                        selection.MoveLeft( ref unitCell, ref leftJump, ref extend );
                        selection.MoveDown( ref unitLine, ref count, ref extend );
                    }
                }
            }
        }

        #endregion

        #region CashAccounts

        /// <summary>
        /// Lays out the cash account detail at the bookmark. It finds the document's Heading 2 and
        /// Heading 3 styles and passes them, with the selection at the bookmark, to
        /// LayoutSubAccountItem, first for expenses and then for income.
        /// </summary>
        private void BuildTransactionEntries( Bookmark bookmark )
        {
            Range range = bookmark.Range;
            Document doc = MsWord.WordApplication.ActiveDocument;

            object type2 = null;
            object type3 = null;

            // Styles are matched by their local name, so if the document has no style with that
            // exact local name the value stays null when passed on. The loop stops as soon as both
            // styles are found.
            foreach( global::Microsoft.Office.Interop.Word.Style style in doc.Styles )
            {
                if( style.NameLocal == "Heading 2" )
                {
                    type2 = style;
                }
                else if( style.NameLocal == "Heading 3" )
                {
                    type3 = style;
                }

                if( type2 != null & type3 != null )
                {
                    break;
                }
            }
	            
            range.Select();

			global::Microsoft.Office.Interop.Word.Selection selection = WordApplication.WordApplication.Selection;

			// Both calls share one selection, so the income layout starts wherever the expenses
			// layout leaves the selection.
			LayoutSubAccountItem( selection, type2, type3, "Expenses", project.ledger.CashAccounts.Expenses.SubAccounts );
			LayoutSubAccountItem( selection, type2, type3, "Income", project.ledger.CashAccounts.Income.SubAccounts );
            

            type2 = null;
            type3 = null;
            selection = null;
            range = null;
        }

		/// <summary>
		/// Writes a label and value pair into one table row: columns 1 and 2 when isBegining is
		/// true, columns 3 and 4 otherwise, so one row can hold two pairs.
		/// </summary>
		private void DisplayRow( Table tbl, int row, string description, string display, bool isBegining )
		{
			if( isBegining )
			{
				tbl.Cell( row, 1 ).Range.Text = description;
				tbl.Cell( row, 2 ).Range.Text = display;
			}
			else
			{
				// Otherwise it is the end of the row.

				tbl.Cell( row, 3 ).Range.Text = description;
				tbl.Cell( row, 4 ).Range.Text = display;
			}
		}

		/// <summary>
		/// Resets a paragraph to left alignment with no indents, 1 point of space before and after,
		/// and automatic space-after turned off.
		/// </summary>
		private void TableSpaceSettings( global::Microsoft.Office.Interop.Word.ParagraphFormat pf )
		{
			pf.LeftIndent = 0.0f;
			pf.RightIndent = 0.0f;
			pf.SpaceBefore = 1.0f;
			pf.SpaceAfterAuto = 0;
			pf.SpaceAfter = 1.0f;
			pf.SpaceAfterAuto = 0;
			pf.Alignment = WdParagraphAlignment.wdAlignParagraphLeft;
			pf.FirstLineIndent = 0.0f;
		}

		/// <summary>
		/// Turns a four-cell row into two cells. Cells 3 and 4 are merged first, then cell 2 is
		/// merged with the result, so the display value spans the old columns 2 to 4. Merging from
		/// the right keeps the lower cell numbers valid between the steps.
		/// </summary>
		private void MergeCells( Table tbl, int row, string description, string display )
		{
			tbl.Rows[ row ].Cells[ 1 ].Range.Text = description;
			tbl.Rows[ row ].Cells[ 3 ].Merge( tbl.Rows[ row ].Cells[ 4 ] );
			tbl.Rows[ row ].Cells[ 2 ].Merge( tbl.Rows[ row ].Cells[ 3 ] );
			tbl.Rows[ row ].Cells[ 2 ].Range.Text = display;
		}

        #endregion

        #endregion
    }
}
