/*
 * Builds two standard report styles from a cash ledger and a mapping string, and appends them to a
 * shared ReportStyleCollection. InitaliseStandardReportLayouts creates each style and calls its
 * summary, cash-flow and performance-indicator builders in that order. It adds both styles to
 * reportStyles only after all six builders have run. Each builder asks
 * ClsCommonFunction.SplitMapper for the index list under a category key such as "Sales" or "Land",
 * parses every entry with int.Parse, and wraps the matching Income or Expenses sub-account in a
 * ReportLine. Every ReportGroupTotal receives the same TimePeriod given to the constructor, and
 * each builder catches its own exceptions, so one failing report does not stop the others.
 */
using System;
using System.Collections;
using System.Linq;
using MireNix.Ledger;
using MireNix.Base;
using MireNix.Helper;
using Brivero;
namespace MireNix.Reporting
{
    /// <summary>
    /// Holds the inputs that every layout builder reads: the target style collection, the time
    /// period for totals, the ledger whose sub-accounts become report lines, and the mapping string
    /// that says which sub-account indexes belong to which category. Only the constructors assign
    /// these fields, and no method here changes them afterwards.
    /// </summary>
    [Serializable]
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.TypeConverter(typeof(MireNix.Base.BriveroDCFConverter))]
    public class ReportMaster
    {
        #region Varaibles
        /// <summary>
        /// Passed unchanged into the constructor of every ReportGroupTotal this class creates, so
        /// all totals in all six reports share one TimePeriod object.
        /// </summary>
        protected MireNix.Model.TimePeriod staticTimeResults;
        /// <summary>
        /// The only collection this class writes styles into. Each call to
        /// InitaliseStandardReportLayouts appends two new styles and checks nothing already
        /// present, so calling it twice leaves four styles.
        /// </summary>
        protected ReportStyleCollection reportStyles;
        /// <summary>
        /// Source of every account line. Sales, Rental and Other indexes are looked up in
        /// Income.SubAccounts, and all cost categories (Sales_Cost, Rental_Cost, Land, Development,
        /// Operation, Maintenance, Finance) are looked up in Expenses.SubAccounts.
        /// </summary>
        protected LedgerCash cashAccounts;
        /// <summary>
        /// Given as-is to every SplitMapper call together with a category key. It stays null when
        /// the three-argument constructor is used.
        /// </summary>
        private string mapping;
        /// <summary>
        /// Used only as the child labels of the IRR, NPV and Present Value pairs in
        /// CalmeviaPerformanceIndicators, together with afterInterest.
        /// </summary>
        private string beforeInterest = "Before Finance";
        private string afterInterest = "After Finance";
        /// <summary>
        /// One helper instance per ReportMaster. Every category lookup in this class goes through
        /// its SplitMapper method.
        /// </summary>
        private ClsCommonFunction comFunc = new ClsCommonFunction();
        #endregion
        #region Construction Function
        /// <summary>
        /// Stores the references as given without checking them. No report is built until
        /// InitaliseStandardReportLayouts is called.
        /// </summary>
        public ReportMaster(ReportStyleCollection rsc, MireNix.Model.TimePeriod timeResult, LedgerCash cash, string map)
        {
            reportStyles = rsc;
            this.staticTimeResults = timeResult;
            cashAccounts = cash;
            mapping = map;
        }
        /// <summary>
        /// Same as the four-argument constructor but leaves mapping null, so every later
        /// SplitMapper call receives null as its mapping.
        /// </summary>
        public ReportMaster(ReportStyleCollection rsc, MireNix.Model.TimePeriod timeResult, LedgerCash cash)
        {
            reportStyles = rsc;
            this.staticTimeResults = timeResult;
            cashAccounts = cash;
        }
        #endregion
        #region Method
        /// <summary>
        /// Builds both styles fully before adding either to reportStyles. Each performance builder
        /// copies the items of rs.Reports[0], so the summary builder must run first for each style.
        /// If reportStyles is null, the final Add throws here, and this method has no catch of its
        /// own.
        /// </summary>
        public void InitaliseStandardReportLayouts(String sReportTemplate)
        {
            // The Calmevia style takes its labels from the template string. The SyroVio style below
            // uses fixed labels and ignores the template.
            ReportStyle rsBrivero = new ReportStyle();
            rsBrivero.Description = "Standard layout styles";
            rsBrivero.ReportBy = ReportTypeEnum.Brivero;

            //Report Structure
            this.CalmeviaSummaryReport(rsBrivero, sReportTemplate);
            // Runs after the summary, so for this style the summary sits at index 0 of rs.Reports,
            // which CalmeviaPerformanceIndicators reads. That holds only if the summary built
            // without error, because that builder adds its report only as its last step.
            CalmeviaDiscountedCashFlowReport(rsBrivero, sReportTemplate);
            CalmeviaPerformanceIndicators(rsBrivero);
            ReportStyle rsHill = new ReportStyle();
            rsHill.Description = "EstateMaster layout styles";
            rsHill.ReportBy = ReportTypeEnum.SyroVio;

            //Report Structure
            SyroVioSummaryReport(rsHill);
            // Runs after SyroVioSummaryReport, which has already put its report at index 0 of
            // rsHill.Reports for SyroVioPerformanceIndicators to copy.
            SyroVioDiscountedCashFlowReport(rsHill);
            SyroVioPerformanceIndicators(rsHill);
            // Order of insertion fixes the style order in the collection: the template-labelled
            // style first, then the fixed-label style.
            reportStyles.Add(rsBrivero);
            reportStyles.Add(rsHill);
        }
        /// <summary>
        /// Builds a two-part summary. The Revenue part holds a sale group (Sales lines against
        /// Sales_Cost lines), a rental group (Rental against Rental_Cost), an Other Income group
        /// and a tax-collected total. The Expense part holds a sub-group for each of Land,
        /// Development, Operation, Maintenance and Finance, plus a tax-paid total. Two top-level
        /// totals follow the Expense part. Most labels are set near the end from the template name.
        /// The report reaches rs only as the last step inside the try.
        /// </summary>
        private void CalmeviaSummaryReport(ReportStyle rs, String sTemplateSelected)
        {
            try
            {
                SummaryReport Summaryreport = new SummaryReport();
                Summaryreport.Description = "Financial Statement";
                Summaryreport.ReportTitle = "Statement of financial position as at";
                //1st Group
                ReportGroup RGroup1 = new ReportGroup();
                // First child of RGroup1. It holds the sale revenue line and the selling cost
                // line, so they show as one nested block inside Revenue.
                ReportGroup GroupOfGroup1 = new ReportGroup();
                RGroup1.ReportItems.Add(GroupOfGroup1);
                // Parent line for the Sales accounts. Its AccountTreatment is left as constructed,
                // whereas the cash-flow builder sets Positive on its counterpart.
                ReportLine RRtPositive = new ReportLine();


                // Example: if SplitMapper returns "0" and "2" for "Sales", two child lines are
                // made for Income.SubAccounts[0] and Income.SubAccounts[2], each labelled by the
                // account's ToString. The foreach casts each ArrayList element to string, so a
                // non-string element throws InvalidCastException, and a non-numeric one makes
                // int.Parse throw FormatException; either goes to the catch.
                foreach (string sChildIndex in comFunc.SplitMapper(mapping, "Sales"))
                {
                    Account icAccount = (Account)cashAccounts.Income.SubAccounts[int.Parse(sChildIndex)];//IndexIn ArrayList
                    ReportLine rtlLines = new ReportLine();
                    rtlLines.Account = icAccount;
                    rtlLines.Description = icAccount.ToString();
                    RRtPositive.ReportItems.Add(rtlLines);
                }
                ReportLine RRtNegative = new ReportLine();
                // Marked Negative so this line can be told apart from the revenue line it sits
                // beside; the child lines themselves get no treatment of their own.
                RRtNegative.AccountTreatment = AccountTreatmentEnum.Negative;

                //New Changes in Mapping
                foreach (string sChildIndex in comFunc.SplitMapper(mapping, "Sales_Cost"))
                {
                    // Sales_Cost indexes are positions in Expenses.SubAccounts, not Income, so the
                    // same number in "Sales" and "Sales_Cost" names two different accounts.
                    Account iCashOut = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(sChildIndex)];
                    ReportLine RRtLines = new ReportLine();
                    RRtLines.Account = iCashOut;
                    RRtLines.Description = iCashOut.ToString();
                    RRtNegative.ReportItems.Add(RRtLines);
                }
                // Revenue is added before cost, which fixes their display order within the sale
                // block.
                GroupOfGroup1.ReportItems.Add(RRtPositive);
                GroupOfGroup1.ReportItems.Add(RRtNegative);


                 //2nd Group
            ReportGroup RLIGroup2 = new ReportGroup();
            // The rental block is the second child of Revenue, after the sale block.
            RGroup1.ReportItems.Add(RLIGroup2);
            ReportLine RRtIncome = new ReportLine();
           

                // No count check is made before this loop. An empty Rental list simply leaves
                // RRtIncome with no child lines, but it is still added to the group.
                foreach (string sChildIndex in comFunc.SplitMapper(mapping, "Rental"))
                {
                    Account iIncomeAccount = (Account)cashAccounts.Income.SubAccounts[int.Parse(sChildIndex)];
                    ReportLine RRtRlines = new ReportLine();
                    RRtRlines.Account = iIncomeAccount;
                    RRtRlines.Description = iIncomeAccount.ToString();
                    RRtIncome.ReportItems.Add(RRtRlines);
                }
            

             ReportLine RRtC = new ReportLine();
                RRtC.AccountTreatment = AccountTreatmentEnum.Negative;


                // Rental_Cost indexes, like Sales_Cost, refer to Expenses.SubAccounts.
                foreach (string sChildIndex in comFunc.SplitMapper(mapping,"Rental_Cost"))
                {
                    Account iExpenseAccount = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(sChildIndex)];
                    ReportLine RRtClines = new ReportLine();
                    RRtClines.Account = iExpenseAccount;
                    RRtClines.Description = iExpenseAccount.ToString();
                    RRtC.ReportItems.Add(RRtClines);
                }
                 
                RLIGroup2.ReportItems.Add(RRtIncome);
                RLIGroup2.ReportItems.Add(RRtC);
                
                //3rd Group
                ReportGroup RLIGroup3 = new ReportGroup();

                
                // Elements are taken as object and converted with ToString before parsing. The
                // same entry is parsed and looked up twice, once for the label and once for the
                // Account.
                foreach (Object other in comFunc.SplitMapper(mapping, "Other"))
                {
                    ReportLine  RRtRlines = new ReportLine();
                    RRtRlines.Description = cashAccounts.Income.SubAccounts[int.Parse(other.ToString())].ToString();
                    RRtRlines.Account = (Account)cashAccounts.Income.SubAccounts[int.Parse(other.ToString())];
                    RLIGroup3.reportItems.Add(RRtRlines);
                    
                }
                // Other Income has no parent line, so its account lines are direct children of the
                // group. It is the third child of Revenue.
                RGroup1.ReportItems.Add(RLIGroup3);
     
 
                // The tax-collected total is the last child of Revenue and uses the shared
                // staticTimeResults period.
                ReportGroupTotal RTOT = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTCollected);
              RGroup1.ReportItems.Add(RTOT);

            
            
            
                #region Section-3

                #region 1st section

                // Top-level Expense group. RGroup1sec3s is its first sub-group and holds the Land
                // accounts.
                ReportGroup RGroup1sec3 = new ReportGroup();
                ReportGroup RGroup1sec3s = new ReportGroup();
                RGroup1sec3.ReportItems.Add(RGroup1sec3s);
            
                foreach (object Land in comFunc.SplitMapper(mapping, "Land"))
                {
                    ReportLine  RRtEFlines = new ReportLine();
                 RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Land.ToString())].ToString();
                 RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Land.ToString())];
                    RGroup1sec3s.reportItems.Add(RRtEFlines);
                  
                }
                #endregion

                #region 2nd section

                // The second sub-group of Expense, for Development accounts.
                ReportGroup RGroup1sec3ss = new ReportGroup();
                RGroup1sec3.ReportItems.Add(RGroup1sec3ss);
             

                foreach (object Development in comFunc.SplitMapper(mapping, "Development"))
                {
                    ReportLine  RRtEFlines = new ReportLine();
                    RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Development.ToString())].ToString();
                    RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Development.ToString())];

                    RGroup1sec3ss.reportItems.Add(RRtEFlines);
                  
                }
                #endregion

                #region 3rd section

                ReportGroup RGroup1sec3sss = new ReportGroup();
                RGroup1sec3.ReportItems.Add(RGroup1sec3sss);
              

                // Operation indexes are listed here without comparing them to the Finance list,
                // unlike the cash-flow builders. An index present in both mappings therefore shows
                // in this sub-group and again in the Finance sub-group.
                foreach (object Operation in comFunc.SplitMapper(mapping, "Operation"))
                {
                    ReportLine  RRtEFlines = new ReportLine();
                    RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Operation.ToString())].ToString();
                    RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Operation.ToString())];

                    RGroup1sec3sss.reportItems.Add(RRtEFlines);
                  
                }
                #endregion

                #region Section 4

                ReportGroup RGroup1sec3ssss = new ReportGroup();
                // Maintenance and Finance get their labels here and keep them whatever the
                // template is. The other group labels are set only in the template branches
                // further down.
                RGroup1sec3ssss.Description = "Maintenance";
                RGroup1sec3.ReportItems.Add(RGroup1sec3ssss);
      

                foreach (string MatenaceIndex in comFunc.SplitMapper(mapping, "Maintenance"))
                {
                    Account iCashOut = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(MatenaceIndex)];
                    ReportLine RRtLines = new ReportLine();
                    RRtLines.Account = iCashOut;
                    RRtLines.Description = iCashOut.ToString();
                    RGroup1sec3ssss.ReportItems.Add(RRtLines);
                }

               
                #endregion

                #region Section 5

                ReportGroup RGroup1sec3sssss = new ReportGroup();
                // Finance accounts stay inside the Expense group in this summary; the cash-flow
                // report moves them to a separate Financing group.
                RGroup1sec3sssss.Description = "Finance";
                RGroup1sec3.ReportItems.Add(RGroup1sec3sssss);
    

                foreach (string Finance in comFunc.SplitMapper(mapping, "Finance"))
                {
                    ReportLine  RRtEFlines = new ReportLine();
                    RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Finance)].ToString();
                    RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Finance)];

                    RGroup1sec3sssss.ReportItems.Add(RRtEFlines);
                   
                }
                #endregion



                // The tax-paid total is the last child of Expense, after all five sub-groups.
                ReportGroupTotal RTOTStotalhat = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTPaid);
                RGroup1sec3.ReportItems.Add(RTOTStotalhat);


                #region Fourth Group

                // Both totals are created here but are not placed in any group. They are added
                // straight to the report after the Expense group.
                ReportGroupTotal RTOTShat = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTRefund);
                ReportGroupTotal RTOTS = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.NetProfitAfterFinance);

                #endregion
                // Plain string ==, so the match is exact and case-sensitive. Any other value,
                // including null, skips both branches, and the items named in them are left
                // without a description from this method.
                if (sTemplateSelected == "Property Manager")
                {
                    #region Summaryreport of PM
                    RGroup1.Description = "Revenue";
                    GroupOfGroup1.Description = "Sale";
                    RRtPositive.Description = "Revenue";
                    RRtNegative.Description = "Cost";
                    RLIGroup2.Description = "Rental";
                    RRtIncome.Description = "Income";
                    RRtC.Description = "Cost";
                    RLIGroup3.Description = "Other Income";
                    // Tax labels are built by prefixing CommonSettings.strTAXUNIT to a fixed
                    // suffix such as " Collected", so they follow whatever that setting holds.
                    RTOT.Description = CommonSettings.strTAXUNIT + " Collected";

                    RGroup1sec3.Description = "Expense";
                    // The Property Manager template uses neutral labels Cost1 to Cost3 for the
                    // Land, Development and Operation sub-groups. The Developer template names
                    // them Land Costs, Development Costs and Operating Costs.
                    RGroup1sec3s.Description = "Cost1";
                    RGroup1sec3ss.Description = "Cost2";
                    RGroup1sec3sss.Description = "Cost3";

                    RTOTStotalhat.Description = CommonSettings.strTAXUNIT + " Paid";
                    RTOTShat.Description = CommonSettings.strTAXUNIT + " Refund";
                   
                    RTOTS.Description = "Net Development Costs";
                    #endregion
                }
                else if (sTemplateSelected == "Developer")
                {

                    RGroup1.Description = "Revenue";
                    GroupOfGroup1.Description = "Net Sale Proceeds";
                    RRtPositive.Description = "Total Sales Revenue";
                    RRtNegative.Description = "Less Selling Costs";
                    RLIGroup2.Description = "Net Rental Income";
                    RRtIncome.Description = "Rental Income";
                    RRtC.Description = "Less rental costs";
                    RLIGroup3.Description = "Other Income";
                    RTOT.Description = CommonSettings.strTAXUNIT + " Collected";

                    RGroup1sec3.Description = "Expense";
                    RGroup1sec3s.Description = "Land Costs";
                    RGroup1sec3ss.Description = "Development Costs";
                    RGroup1sec3sss.Description = "Operating Costs";

                    RTOTStotalhat.Description = CommonSettings.strTAXUNIT + " Paid";
                    RTOTShat.Description = CommonSettings.strTAXUNIT + " Refund";
                   


                    RTOTS.Description = "Net Development Costs";
                }


                // Top-level order of the summary: Revenue, Expense, tax refund total, then the
                // after-finance total.
                Summaryreport.ReportItems.Add(RGroup1);
        Summaryreport.ReportItems.Add(RGroup1sec3);
        Summaryreport.ReportItems.Add(RTOTShat);
        Summaryreport.ReportItems.Add(RTOTS);



        // Reached only if every lookup above succeeded. Any exception before this point leaves rs
        // without a summary, so index 0 of rs.Reports then falls to the next report added.
        rs.Reports.Add(Summaryreport);

                #endregion
            }
            catch (Exception ex)
            {
                // The exception is logged under "ReportMaster" and shown to the user, then
                // swallowed, so InitaliseStandardReportLayouts goes on to the next builder.
                Logger.Error("ReportMaster", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Builds the cash flow with the same revenue block as the summary. The Expense group has
        /// no Finance sub-group, and Operation entries that also appear under Finance are dropped
        /// from it. Finance accounts go to a separate Financing group instead. Two pairs of totals,
        /// before and after finance, frame that group, and labels are applied from the template
        /// near the end.
        /// </summary>
        private void CalmeviaDiscountedCashFlowReport(ReportStyle rs, String sTemplateSelected)
        {
            try
                {
                DCFReport DCFreport = new DCFReport();
                DCFreport.Description = "Cash Flow";
                DCFreport.ReportTitle = "Cash Flow as at";
                    #region Revenue

                    //1st Group
           ReportGroup RGroup2 = new ReportGroup();
           ReportGroup RGroup2s = new ReportGroup();

                    //start pushing
                RGroup2.ReportItems.Add(RGroup2s);
                    ReportLine RIPositive = new ReportLine();
                    // Set to Positive explicitly here, pairing with the Negative cost line beside
                    // it.
                    RIPositive.AccountTreatment = AccountTreatmentEnum.Positive;

                    // Same lookup as the summary: each "Sales" index picks an Income sub-account,
                    // so "1" becomes a line for Income.SubAccounts[1].
                    foreach (string IncomeIndex in comFunc.SplitMapper(mapping, "Sales"))
                    {
                        Account iIncAccount = (Account)cashAccounts.Income.SubAccounts[int.Parse(IncomeIndex)];
                        ReportLine rpIncLines = new ReportLine();
                        rpIncLines.Description = iIncAccount.ToString();
                        rpIncLines.Account = iIncAccount;
                        RIPositive.ReportItems.Add(rpIncLines);
                     
                    }
                    ReportLine RINegative = new ReportLine();
                    RINegative.AccountTreatment = AccountTreatmentEnum.Negative;

                    //New Changes in Mapping
                    foreach (string CostIndex in comFunc.SplitMapper(mapping, "Sales_Cost"))
                    {
                        Account isCostAccount = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(CostIndex)];
                        ReportLine rrCostLines = new ReportLine();
                        rrCostLines.Description = isCostAccount.ToString();
                        rrCostLines.Account = isCostAccount;
                        RINegative.ReportItems.Add(rrCostLines);
                       
                    }

                    RGroup2s.ReportItems.Add(RIPositive);
                    RGroup2s.ReportItems.Add(RINegative);

                    #region "Rental or lease income"

                    // Rental block, second child of Revenue, made whether or not any Rental
                    // indexes exist.
                    ReportGroup RGroup2ss = new ReportGroup();
                    RGroup2.ReportItems.Add(RGroup2ss);
                    ReportLine RIncome = new ReportLine();
                    // SplitMapper is called once for the Count test and again for the loop.
                    // RIncome is added to the group afterwards either way, so an empty Rental list
                    // still produces an empty Rental Income line.
                    if (comFunc.SplitMapper(mapping, "Rental").Count > 0)
                    {
                        #region Rental or Lease Income

                        foreach (string RentalIndex in comFunc.SplitMapper(mapping, "Rental"))
                        {
                            Account iIncAccount = (Account)cashAccounts.Income.SubAccounts[int.Parse(RentalIndex)];
                            ReportLine rlIncLineResult = new ReportLine();
                            rlIncLineResult.Description = iIncAccount.ToString();
                            rlIncLineResult.Account = iIncAccount;
                            RIncome.ReportItems.Add(rlIncLineResult);

                        }
                        #endregion
                    }

                    // Rental cost line, marked Negative; it is filled from Expenses.SubAccounts.
                    ReportLine RCost = new ReportLine();
                    RCost.AccountTreatment = AccountTreatmentEnum.Negative;

                    if (comFunc.SplitMapper(mapping, "Rental_Cost").Count > 0)
                    {
                        foreach (string RentalCostIndex in comFunc.SplitMapper(mapping, "Rental_Cost"))
                        {
                            Account isIncAccount = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(RentalCostIndex)];
                            ReportLine rnIncLines = new ReportLine();
                            rnIncLines.Description = isIncAccount.ToString();
                            rnIncLines.Account = isIncAccount;
                            RCost.ReportItems.Add(rnIncLines);
                            
                        }
                    }
                    RGroup2ss.ReportItems.Add(RIncome);
                    RGroup2ss.ReportItems.Add(RCost);
                    #endregion

                    //3rd Group
                    ReportGroup RGroup2sss = new ReportGroup();

                    
                    // Other income entries are read as object and converted with ToString before
                    // int.Parse, as in the summary.
                    foreach (object other in comFunc.SplitMapper(mapping, "Other"))
                    {
                        ReportLine  RRtRlines = new ReportLine();
                        RRtRlines.Description = cashAccounts.Income.SubAccounts[int.Parse(other.ToString())].ToString();
                        RRtRlines.Account = (Account)cashAccounts.Income.SubAccounts[int.Parse(other.ToString())];
                        RGroup2sss.reportItems.Add(RRtRlines);
                        
                    }
                    RGroup2.ReportItems.Add(RGroup2sss);
 
     
               
                    // Last child of Revenue, after the Other Income group.
                    ReportGroupTotal RTOT = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTCollected);
                    RGroup2.ReportItems.Add(RTOT);

                #endregion

                    #region Section-3

                    #region 1st section

                    // Expense group for the cash flow. Its sub-groups are Land, Development,
                    // Operation and Maintenance, followed by the tax-paid total.
                    ReportGroup RGroup2sec3 = new ReportGroup();
                    ReportGroup RGroup2sec3s = new ReportGroup();
                    RGroup2sec3.ReportItems.Add(RGroup2sec3s);

                    foreach (object Land in comFunc.SplitMapper(mapping, "Land"))
                    {
                        ReportLine RRtEFlines = new ReportLine();
                        RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Land.ToString())].ToString();
                        RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Land.ToString())];
                        RGroup2sec3s.reportItems.Add(RRtEFlines);
                    }
                    #endregion

                    #region 2nd section

                    ReportGroup RGroup2sec3ss = new ReportGroup();
                    RGroup2sec3.ReportItems.Add(RGroup2sec3ss);

                    foreach (object Development in comFunc.SplitMapper(mapping, "Development"))
                    {
                        ReportLine RRtEFlines = new ReportLine();
                        RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Development.ToString())].ToString();
                        RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Development.ToString())];
                        RGroup2sec3ss.reportItems.Add(RRtEFlines);
                    }
                    #endregion

                    #region 3rd section

                    ReportGroup RGroup2sec3sss = new ReportGroup();
                    RGroup2sec3.ReportItems.Add(RGroup2sec3sss);

                    // Example: with Operation "3","5" and Finance "5", only
                    // Expenses.SubAccounts[3] is listed here. Index 5 is skipped and appears later
                    // under Finance Costs.
                    foreach (object Operation in comFunc.SplitMapper(mapping, "Operation"))
                    {
                        // The Finance list is fetched again for every Operation entry. The null
                        // test that follows means a null Finance list keeps every Operation entry.
                        ArrayList financeIndexes = comFunc.SplitMapper(mapping, "Finance");
                        // Every entry of the Finance mapping is compared. An Operation index
                        // equal to any of them is left out of Operating Costs, because the same
                        // account is listed under Financing further down. The compare is on the
                        // raw strings, so "7" and "07" count as different.
                        if (financeIndexes == null || !financeIndexes.Cast<object>().Any(f => f.ToString() == Operation.ToString()))
                        {
                            ReportLine RRtEFlines = new ReportLine();
                            RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Operation.ToString())].ToString();
                            RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Operation.ToString())];
                            RGroup2sec3sss.reportItems.Add(RRtEFlines);
                        }
                    }
                    #endregion

                    #region 4th section

                    // Maintenance keeps this fixed label under both templates.
                    ReportGroup RGroup2sec3ssss = new ReportGroup();
                    RGroup2sec3ssss.Description = "Maintenance";
                    RGroup2sec3.ReportItems.Add(RGroup2sec3ssss);

                    // Like the rental checks, the group is already attached to Expense, so an
                    // empty Maintenance list leaves an empty group in place.
                    if (comFunc.SplitMapper(mapping, "Maintenance").Count > 0)
                    {
                        foreach (string MatenaceIndex in comFunc.SplitMapper(mapping, "Maintenance"))
                        {
                            ReportLine rlIncLine = new ReportLine();
                            rlIncLine.Description = cashAccounts.Expenses.SubAccounts[int.Parse(MatenaceIndex)].ToString();
                            rlIncLine.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(MatenaceIndex)];
                            RGroup2sec3ssss.reportItems.Add(rlIncLine);
                        }
                    }

                    #endregion

               // Tax-paid total, last child of the Expense group.
               ReportGroupTotal RTOTS = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTPaid);
               RGroup2sec3.ReportItems.Add(RTOTS);

                    #region Fourth Group
                    // These three totals are not placed in any group. They are added to the report
                    // top level between Expense and Financing.
                    ReportGroupTotal RTOTShat = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTRefund);
                    ReportGroupTotal RTOTSCummIhatn = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.NetProfitBeforeFinance);
                    ReportGroupTotal RTOTShatWihavtCumm = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.CululativeBeforeFinance);
                    #endregion
                    #region Fifth Group

                    // Financing group with one parent line that collects all Finance accounts.
                    // That line has no AccountTreatment set here.
                    ReportGroup RGroup2sec3ssss5 = new ReportGroup();
                    ReportLine RIPositiveHtofin = new ReportLine();
        
                    // Finance indexes address Expenses.SubAccounts, the same list the Operation
                    // filter compared against.
                    foreach (string FinanceIndex in comFunc.SplitMapper(mapping, "Finance"))
                    {
                        Account isIncAccount = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(FinanceIndex)];
                        ReportLine rnIncLines = new ReportLine();
                        rnIncLines.Description = isIncAccount.ToString();
                        rnIncLines.Account = isIncAccount;
                        RIPositiveHtofin.ReportItems.Add(rnIncLines);


                    }
                    RGroup2sec3ssss5.ReportItems.Add(RIPositiveHtofin);
                  
                    #endregion
                    #region Sixth Group

                    // After-finance totals, added at the end of the report after the Financing
                    // group.
                    ReportGroupTotal RTOT7hat = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.NetProfitAfterFinance);
                    ReportGroupTotal RTOTS6CummIhatn = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.CululativeAfterFinance);
                    #endregion
                #region Descriptions by template
                    // Same exact, case-sensitive match as in the summary. An unmatched template
                    // leaves all of these items unlabelled by this method.
                    if (sTemplateSelected == "Property Manager")
                    {
                        #region Code of Hadling of PM on 6-June
                        RGroup2.Description = "Revenue";
                        RGroup2s.Description = "Sale";
                        RIPositive.Description = "Revenue";
                        RINegative.Description = "Cost";
                        RGroup2ss.Description = "Rental";
                        RIncome.Description = "Income";
                        RCost.Description = "Cost";
                        RGroup2sss.Description = "Other Income";
                        RTOT.Description = CommonSettings.strTAXUNIT + " Collected";
                        RGroup2sec3.Description = "Expense";
                        RGroup2sec3s.Description = "Cost1";
                        RGroup2sec3ss.Description = "Cost2";
                        RGroup2sec3sss.Description = "Cost3";
                        RTOTS.Description = CommonSettings.strTAXUNIT + " Paid";
                        RTOTShat.Description = CommonSettings.strTAXUNIT + " Refund";
                        // Both templates give the totals and the Financing block identical labels.
                        // They differ only in the revenue sub-labels and the first three expense
                        // sub-groups.
                        RTOTSCummIhatn.Description = "Net Cash Flow (Excl. Finance)";
                        RTOTShatWihavtCumm.Description = "Cumulative Cash Flow";
                        RGroup2sec3ssss5.Description = "Financing";
                        RIPositiveHtofin.Description = "Finance Costs";
                        RTOT7hat.Description = "Net Cash Flow (Incl. Finance)";
                        RTOTS6CummIhatn.Description = "Cumulative Cash Flow";
                        #endregion
                    }
                    else if (sTemplateSelected == "Developer")
                    {
                
                        RGroup2.Description = "Revenue";
                        RGroup2s.Description = "Net Sale Proceeds";
                        RIPositive.Description = "Total Sales Revenue";
                        RINegative.Description = "Less Selling Costs";
                        RGroup2ss.Description = "Net Rental Income";
                        RIncome.Description = "Rental Income";
                        RCost.Description = "Less rental costs";
                        RGroup2sss.Description = "Other Income";
                        RTOT.Description = CommonSettings.strTAXUNIT + " Collected";

                        RGroup2sec3.Description = "Expense";
                        RGroup2sec3s.Description = "Land Costs";
                        RGroup2sec3ss.Description = "Development Costs";
                        RGroup2sec3sss.Description = "Operating Costs";

                        RTOTS.Description = CommonSettings.strTAXUNIT + " Paid";
                        RTOTShat.Description = CommonSettings.strTAXUNIT + " Refund";
                        RTOTSCummIhatn.Description = "Net Cash Flow (Excl. Finance)";
                        RTOTShatWihavtCumm.Description = "Cumulative Cash Flow";

                        RGroup2sec3ssss5.Description = "Financing";
                        RIPositiveHtofin.Description = "Finance Costs";
                        RTOT7hat.Description = "Net Cash Flow (Incl. Finance)";
                        RTOTS6CummIhatn.Description = "Cumulative Cash Flow";
                    }


       // Top-level order: Revenue, Expense, tax refund, net and cumulative before finance,
       // Financing, then net and cumulative after finance.
       DCFreport.ReportItems.Add(RGroup2);
       DCFreport.ReportItems.Add(RGroup2sec3);
       DCFreport.ReportItems.Add(RTOTShat);
       DCFreport.ReportItems.Add(RTOTSCummIhatn);
       DCFreport.ReportItems.Add(RTOTShatWihavtCumm);
       DCFreport.ReportItems.Add(RGroup2sec3ssss5);
       DCFreport.ReportItems.Add(RTOT7hat);
       DCFreport.ReportItems.Add(RTOTS6CummIhatn);
                #endregion
        // Added only after the whole tree is built, so a failure leaves this style with no cash
        // flow.
        rs.Reports.Add(DCFreport);
                    #endregion
            }
            catch (Exception ex)
            {
                // Logged and shown, then swallowed, so the performance indicators are still built.
                Logger.Error("ReportMaster", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Builds a report of three top-level groups with totals hidden. Profit &amp; Loss repeats
        /// the items of the first report in rs. Key Indicators lists sixteen measures, three of
        /// them as before/after-finance pairs. Key Ratios lists five decimal ratios. Each measure
        /// is a ReportGroup whose rptGrpCalculation picks what is computed and whose FormatType
        /// picks how it is shown.
        /// </summary>
        private void CalmeviaPerformanceIndicators(ReportStyle rs)
        {
            try
            {
                PerformanceIndicatersReport KIreport = new PerformanceIndicatersReport();
                KIreport.Description = "Project Results";
                KIreport.ReportTitle = "Performance Indicators";

                // Added to rs before any group is filled, so the report stays in rs even if a
                // later step throws.
                rs.Reports.Add(KIreport);

                //Group6
                ReportGroup kiGroup6 = new ReportGroup();
                // The report shows the groups in the order they are added: kiGroup6, then
                // kiGroup5, then kiGroup7.
                ReportGroup kiGroup5 = new ReportGroup();
                ReportGroup kiGroup7 = new ReportGroup();
                kiGroup6.Description = "Profit & Loss";
                // Totals are switched off on all three top-level groups, so each shows its child
                // measures without a summed row.
                kiGroup6.DisplayTotals = false;


                kiGroup5.Description = "Key Indicators";
                kiGroup5.DisplayTotals = false;
                kiGroup7.Description = "Key Ratios";
                kiGroup7.DisplayTotals = false;

                KIreport.ReportItems.Add(kiGroup6);
                KIreport.ReportItems.Add(kiGroup5);
                KIreport.ReportItems.Add(kiGroup7);
                // Index 0 is the summary when CalmeviaSummaryReport finished without error. If it
                // failed, index 0 is whichever report this style received first. Each top-level
                // item of that report is added to Profit & Loss in its original order.
                foreach (ReportItem ritems in rs.Reports[0].ReportItems)
                {
                    kiGroup6.ReportItems.Add(ritems);
                }


                ReportGroup RGroupAcc = new ReportGroup();
                // Percentage, Decimal and Dollar formats are chosen per measure: rates use
                // Percentage, ratios Decimal and money amounts Dollar.
                RGroupAcc.rptGrpCalculation = ReportGroupCalculationEnum.AccountingRateOfReturn;
                RGroupAcc.Description = "Accounting rate of return";
                RGroupAcc.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;

                ReportGroup RGroupDebt = new ReportGroup();
                RGroupDebt.Description = "Debt to value ratio";
                RGroupDebt.rptGrpCalculation = ReportGroupCalculationEnum.DebtToValueRatio;
                RGroupDebt.FormatType = Brivero.DCF.FormatTypeEnum.Decimal;

                ReportGroup RGroupMaxDebt = new ReportGroup();
                RGroupMaxDebt.Description = "Maximum Debt Exposure";
                RGroupMaxDebt.rptGrpCalculation = ReportGroupCalculationEnum.MaximumDebtExposure;
                RGroupMaxDebt.FormatType = Brivero.DCF.FormatTypeEnum.Dollar;

                ReportGroup RGroupEquityIntRate = new ReportGroup();
                RGroupEquityIntRate.rptGrpCalculation = ReportGroupCalculationEnum.EquityInternalRateOfReturn;
                RGroupEquityIntRate.Description = "Equity internal rate of return";
                RGroupEquityIntRate.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;

                ReportGroup RGroupIncome = new ReportGroup();
                RGroupIncome.rptGrpCalculation = ReportGroupCalculationEnum.IncomeReturnOnCosts;
                RGroupIncome.Description = "Income return on costs";
                RGroupIncome.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


                //Sub Group 1
                ReportGroup RGroupIrr = new ReportGroup();
                // Parent for the two IRR variants. Its own totals are hidden, so only the
                // before-finance and after-finance children show values.
                RGroupIrr.Description = "Internal rate of return";
                RGroupIrr.DisplayTotals = false;

                ReportGroup RGroupIrrBfAfter = new ReportGroup();
                RGroupIrrBfAfter.rptGrpCalculation = ReportGroupCalculationEnum.InternalRateOfReturnBeforeFinance;
                // Label comes from beforeInterest; its sibling uses afterInterest, so both pairs
                // in this report share the same two labels.
                RGroupIrrBfAfter.Description = beforeInterest;
                RGroupIrrBfAfter.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


                ReportGroup RGroupIrrAfAfter = new ReportGroup();
                RGroupIrrAfAfter.rptGrpCalculation = ReportGroupCalculationEnum.InternalRateOfReturnAfterFinance;
                RGroupIrrAfAfter.Description = afterInterest;
                RGroupIrrAfAfter.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


                RGroupIrr.ReportItems.Add(RGroupIrrBfAfter);
                RGroupIrr.ReportItems.Add(RGroupIrrAfAfter);

                //Sub Group 2
                ReportGroup RGroupNpv = new ReportGroup();
                // Same before/after layout as the IRR group, using the Net Present Value
                // calculations.
                RGroupNpv.Description = "Net Present Value";
                RGroupNpv.DisplayTotals = false;

                ReportGroup RGroupNpvBfAfter = new ReportGroup();
                RGroupNpvBfAfter.rptGrpCalculation = ReportGroupCalculationEnum.NetPresentValueBeforeFinance;
                RGroupNpvBfAfter.Description = beforeInterest;


                ReportGroup RGroupNpvAfterAfter = new ReportGroup();
                RGroupNpvAfterAfter.rptGrpCalculation = ReportGroupCalculationEnum.NetPresentValueAfterFinance;
                RGroupNpvAfterAfter.Description = afterInterest;

                RGroupNpv.ReportItems.Add(RGroupNpvBfAfter);
                RGroupNpv.ReportItems.Add(RGroupNpvAfterAfter);

                //Sub Group 3
                ReportGroup RGroupPv = new ReportGroup();
                // Third before/after pair, for Present Value.
                RGroupPv.Description = "Present Value";
                RGroupPv.DisplayTotals = false;

                ReportGroup RGroupPvBfAfter = new ReportGroup();
                RGroupPvBfAfter.rptGrpCalculation = ReportGroupCalculationEnum.PresentValueBeforeFinance;
                RGroupPvBfAfter.Description = beforeInterest;


                ReportGroup RGroupPvAfterAfter = new ReportGroup();
                RGroupPvAfterAfter.rptGrpCalculation = ReportGroupCalculationEnum.PresentValueAfterFinance;
                RGroupPvAfterAfter.Description = afterInterest;

                RGroupPv.ReportItems.Add(RGroupPvBfAfter);
                RGroupPv.ReportItems.Add(RGroupPvAfterAfter);

                //End sub groups ----------------
                ReportGroup RGroupEpv = new ReportGroup();
                // From here the measures are single groups again, each with its own calculation
                // and no children.
                RGroupEpv.Description = "Present Value - Expenses";
                RGroupEpv.rptGrpCalculation = ReportGroupCalculationEnum.ExpensePresentValue;


                ReportGroup RGroupIPv = new ReportGroup();
                RGroupIPv.Description = "Present Value - Revenue";
                RGroupIPv.rptGrpCalculation = ReportGroupCalculationEnum.IncomePresentValue;


                ReportGroup RGroupRlv = new ReportGroup();
                RGroupRlv.Description = "Residual Land Value";
                RGroupRlv.rptGrpCalculation = ReportGroupCalculationEnum.ResidualLandValue;


                ReportGroup RGroupGrv = new ReportGroup();
                RGroupGrv.Description = "Gross Realisation Value";
                RGroupGrv.rptGrpCalculation = ReportGroupCalculationEnum.GrossRealisationValue;


                ReportGroup RGroupPer = new ReportGroup();
                RGroupPer.rptGrpCalculation = ReportGroupCalculationEnum.ProfitToEquityRatio;
                RGroupPer.Description = "Profit to Equity Ratio";
                RGroupPer.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


                ReportGroup RGroupRroc = new ReportGroup();
                RGroupRroc.Description = "Return on costs";
                RGroupRroc.rptGrpCalculation = ReportGroupCalculationEnum.ReturnOnCosts;
                RGroupRroc.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


                ReportGroup RGroupRoi = new ReportGroup();
                RGroupRoi.Description = "Return on investment";
                RGroupRoi.rptGrpCalculation = ReportGroupCalculationEnum.ReturnOnInvestment;
                RGroupRoi.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


                ReportGroup RGroupRos = new ReportGroup();
                RGroupRos.Description = "Return on sales";
                RGroupRos.rptGrpCalculation = ReportGroupCalculationEnum.ReturnOnSales;
                RGroupRos.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;

                // Key Indicators order: the maximum debt measure, although defined earlier, is
                // placed after the NPV pair, and the three paired groups sit among the single
                // measures.
                kiGroup5.ReportItems.Add(RGroupAcc);
                kiGroup5.ReportItems.Add(RGroupDebt);
                kiGroup5.ReportItems.Add(RGroupEquityIntRate);
                kiGroup5.ReportItems.Add(RGroupIncome);
                kiGroup5.ReportItems.Add(RGroupIrr);
                kiGroup5.ReportItems.Add(RGroupNpv);
                kiGroup5.ReportItems.Add(RGroupMaxDebt);
                kiGroup5.ReportItems.Add(RGroupPv);
                kiGroup5.ReportItems.Add(RGroupEpv);
                kiGroup5.ReportItems.Add(RGroupIPv);
                kiGroup5.ReportItems.Add(RGroupRlv);
                kiGroup5.ReportItems.Add(RGroupGrv);
                kiGroup5.ReportItems.Add(RGroupPer);
                kiGroup5.ReportItems.Add(RGroupRroc);
                kiGroup5.ReportItems.Add(RGroupRoi);
                kiGroup5.ReportItems.Add(RGroupRos);

                // RGroup8 to RGroup12 form the Key Ratios group. All five use Decimal format.
                ReportGroup RGroup8 = new ReportGroup();
                RGroup8.Description = "Benefit cost ratio";
                RGroup8.rptGrpCalculation = ReportGroupCalculationEnum.BenefitCostRatio;
                RGroup8.FormatType = Brivero.DCF.FormatTypeEnum.Decimal;


                ReportGroup RGroup9 = new ReportGroup();
                RGroup9.Description = "Break-even cash throw-off";
                RGroup9.rptGrpCalculation = ReportGroupCalculationEnum.BreakEvenCashThrowOff;
                RGroup9.FormatType = Brivero.DCF.FormatTypeEnum.Decimal;


                ReportGroup RGroup10 = new ReportGroup();
                RGroup10.Description = "Operating ratio";
                RGroup10.rptGrpCalculation = ReportGroupCalculationEnum.OperatingRatio;
                RGroup10.FormatType = Brivero.DCF.FormatTypeEnum.Decimal;


                ReportGroup RGroup11 = new ReportGroup();
                RGroup11.Description = "Payback-period ratio";
                RGroup11.rptGrpCalculation = ReportGroupCalculationEnum.PaybackPeriodRatio;
                RGroup11.FormatType = Brivero.DCF.FormatTypeEnum.Decimal;


                ReportGroup RGroup12 = new ReportGroup();
                RGroup12.Description = "Debt Service Coverage Ratio";
                RGroup12.rptGrpCalculation = ReportGroupCalculationEnum.DebtServiceCoverageRatio;
                RGroup12.FormatType = Brivero.DCF.FormatTypeEnum.Decimal;

                // Key Ratios is filled last, after it was already attached to the report.
                kiGroup7.ReportItems.Add(RGroup8);
                kiGroup7.ReportItems.Add(RGroup9);
                kiGroup7.ReportItems.Add(RGroup10);
                kiGroup7.ReportItems.Add(RGroup11);
                kiGroup7.ReportItems.Add(RGroup12);
            }
            catch (Exception ex)
            {
                // Because the report was added to rs first, a failure here leaves it in rs with
                // whatever groups were filled by then.
                Logger.Error("ReportMaster", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Builds the fixed-label summary. Revenue holds a Net Sale Proceeds group and a Net Rental
        /// Income group without Other Income. A separate Total Project Revenue group follows, then
        /// one flat Costs group with Land, Development and Operation lines and a tax-paid total.
        /// Maintenance and Finance accounts do not appear in this summary.
        /// </summary>
        private void SyroVioSummaryReport(ReportStyle rs)
        {
            try
            {
                SummaryReport Summaryreport = new SummaryReport();
                     // Unlike the Calmevia summary, this report is added to rs straight away. That
                     // makes it index 0 for the SyroVio performance page even if filling it fails
                     // later.
                     Summaryreport.Description = "Summary Project Returns";
                    Summaryreport.ReportTitle = "Statement of financial position as at";
            rs.Reports.Add(Summaryreport);
                    #region 1st group
            // Each group is attached to the report as soon as it is created, so a failure midway
            // leaves a partly filled tree inside rs.
            ReportGroup RGroup2 = new ReportGroup();
            RGroup2.Description = "Revenue";
            Summaryreport.ReportItems.Add(RGroup2);
            ReportGroup RGroup2s = new ReportGroup();
            RGroup2s.Description = "Net Sale Proceeds";
            RGroup2.ReportItems.Add(RGroup2s);
            ReportLine RRtPositive = new ReportLine();
            RRtPositive.Description = "Total Sales Revenue";


                    // Sales indexes select Income sub-accounts, parsed and cast the same way as in
                    // the other builders.
                    foreach (string sChildIndex in comFunc.SplitMapper(mapping, "Sales"))
                    {
                        Account icAccount = (Account)cashAccounts.Income.SubAccounts[int.Parse(sChildIndex)];//IndexIn ArrayList
                        ReportLine rtlLines = new ReportLine();
                        rtlLines.Account = icAccount;
                        rtlLines.Description = icAccount.ToString();
                        RRtPositive.ReportItems.Add(rtlLines);
                    }
              ReportLine RRtNegative = new ReportLine();
                RRtNegative.Description = "Less Selling Costs";
                RRtNegative.AccountTreatment = AccountTreatmentEnum.Negative;


                // Sales_Cost indexes select Expenses sub-accounts for the Negative selling-cost
                // line.
                foreach (string sChildIndex in comFunc.SplitMapper(mapping, "Sales_Cost"))
                {
                    Account iCashOut = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(sChildIndex)];
                    ReportLine RRtLines = new ReportLine();
                    RRtLines.Account = iCashOut;
                    RRtLines.Description = iCashOut.ToString();
                    RRtNegative.ReportItems.Add(RRtLines);
                }
                RGroup2s.ReportItems.Add(RRtPositive);
                RGroup2s.ReportItems.Add(RRtNegative);
          
          
        
                //2nd Group
                    ReportGroup RGroup2ss = new ReportGroup();
                    // Net Rental Income is the second child of Revenue.
                    RGroup2ss.Description = "Net Rental Income";
                    RGroup2.ReportItems.Add(RGroup2ss);
                    ReportLine RRtIncome = new ReportLine();
                    RRtIncome.Description = "Rental Income";
                   

                    // An empty Rental list still leaves RRtIncome in place, just with no account
                    // lines.
                    foreach (string sChildIndex in comFunc.SplitMapper(mapping, "Rental"))
                    {
                        Account iIncomeAccount = (Account)cashAccounts.Income.SubAccounts[int.Parse(sChildIndex)];
                        ReportLine RRtRlines = new ReportLine();
                        RRtRlines.Account = iIncomeAccount;
                        RRtRlines.Description = iIncomeAccount.ToString();
                        RRtIncome.ReportItems.Add(RRtRlines);
                    }
                

                     ReportLine RRtC = new ReportLine();
                    RRtC.Description = "Less rental costs";
                    RRtC.AccountTreatment = AccountTreatmentEnum.Negative;


                    // Rental_Cost indexes address Expenses.SubAccounts.
                    foreach (string sChildIndex in comFunc.SplitMapper(mapping, "Rental_Cost"))
                    {
                        Account iExpenseAccount = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(sChildIndex)];
                        ReportLine RRtClines = new ReportLine();
                        RRtClines.Account = iExpenseAccount;
                        RRtClines.Description = iExpenseAccount.ToString();
                        RRtC.ReportItems.Add(RRtClines);
                    }

                    ReportLine RRtIT = new ReportLine();
                    RRtIT.Description = "Interest Received";
                    RRtIT.AccountTreatment = AccountTreatmentEnum.Negative;

                    #region "Mapping check"

                    if (cashAccounts.Expenses.SubAccounts.Count == 11)
                    {
                        RRtIT.Account = (Account)cashAccounts.Expenses.SubAccounts[10];
                    }
                    else
                    {
                        RRtIT.Account = (Account)cashAccounts.Expenses.SubAccounts[cashAccounts.Expenses.SubAccounts.Count - 1];
                    }
                    ReportGroupTotal RTOT = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTCollected);
                    RTOT.Description = CommonSettings.strTAXUNIT + " Collected";
                    #endregion
                     // The two rental lines are attached only after both are filled, so a failure
                     // in either loop leaves the rental group empty.
                     RGroup2ss.ReportItems.Add(RRtIncome);
                    RGroup2ss.ReportItems.Add(RRtC);
           
            

                
                //Group4
            ReportGroup RGroup4 = new ReportGroup();
                // Label built from strTAXUNIT; for example a tax unit of "GST" would give "Total
                // Project Revenue (after GST Paid)".
                RGroup4.Description = "Total Project Revenue (after " + CommonSettings.strTAXUNIT + " Paid)";
                Summaryreport.ReportItems.Add(RGroup4);
            #endregion
                    #region 2nd Group
                //Group3
            ReportGroup RLIGroup3 = new ReportGroup();
            // Costs is flat: Land, Development and Operation lines go straight into this one group
            // in that order, with no sub-group per category and no comparison against the Finance
            // list.
            RLIGroup3.Description = "Costs";
                        // Land entries are read as object, converted with ToString and parsed,
                        // then looked up twice in Expenses.SubAccounts.
                        foreach (object Land in comFunc.SplitMapper(mapping, "Land"))
                        {
                            ReportLine RRtRlines = new ReportLine();
                            RRtRlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Land.ToString())].ToString();
                            RRtRlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Land.ToString())];
                            RLIGroup3.reportItems.Add(RRtRlines);
                    
                        }
                        foreach (object Development in comFunc.SplitMapper(mapping, "Development"))
                        {
                            ReportLine RRtRlines = new ReportLine();
                            RRtRlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Development.ToString())].ToString();
                            RRtRlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Development.ToString())];
                            RLIGroup3.reportItems.Add(RRtRlines);
                           
                        }
                        foreach (object Operation in comFunc.SplitMapper(mapping, "Operation"))
                        {
                            ReportLine RRtRlines = new ReportLine();
                            RRtRlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Operation.ToString())].ToString();
                            RRtRlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Operation.ToString())];
                            RLIGroup3.reportItems.Add(RRtRlines);
                        }

               // Group 5 
           ReportGroupTotal RTOTStotalhat = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTPaid);
            // The tax-paid total goes last inside Costs, after every cost line.
            RTOTStotalhat.Description = CommonSettings.strTAXUNIT + " Paid";
            RLIGroup3.ReportItems.Add(RTOTStotalhat);
                #endregion
                #region 3rd group
            // Costs is attached last, so the top-level order is Revenue, Total Project Revenue,
            // then Costs.
            Summaryreport.ReportItems.Add(RLIGroup3);

            #endregion
     
            }


            catch (Exception ex)
            {
                // Logged and shown, then swallowed. Items already attached, including the report
                // itself, remain in rs.
                Logger.Error("ReportMaster", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        /// <summary>
        /// Builds the fixed-label cash flow with the same top-level order as the Calmevia cash
        /// flow. Revenue is flattened into lines, and the Expense group holds Land, Development and
        /// filtered Operation lines directly, plus a Maintenance parent line and a tax-paid total.
        /// Finance accounts appear only in the Financing group.
        /// </summary>
        private void SyroVioDiscountedCashFlowReport(ReportStyle rs)
        {
            try
            {
                DCFReport DCFreport = new DCFReport();
                DCFreport.Description = "Cash Flow";
                // Unlike the SyroVio summary, this report is added to rs only at the end, so a
                // failure leaves the style without a cash flow.
                DCFreport.ReportTitle = "Cash flow result as at";
                //first Group
        ReportGroup RGroup2 = new ReportGroup();
        // Revenue is not attached to the report until the end, after all its lines are built.
        RGroup2.Description = "Revenue";
                ReportLine RIPositive = new ReportLine();
                // No AccountTreatment is set on this line, whereas the Calmevia cash flow marks
                // its counterpart Positive.
                RIPositive.Description = "Gross Sales Revenue";

               

                    // Each Sales index selects an Income sub-account; a non-numeric entry makes
                    // int.Parse throw and the report is not added.
                    foreach (string IncomeIndex in comFunc.SplitMapper(mapping, "Sales"))
                    {
                        Account iIncAccount = (Account)cashAccounts.Income.SubAccounts[int.Parse(IncomeIndex)];
                        ReportLine rpIncLines = new ReportLine();
                        rpIncLines.Description = iIncAccount.ToString();
                        rpIncLines.Account = iIncAccount;
                        RIPositive.ReportItems.Add(rpIncLines);

                    }
                    ReportLine RINegative = new ReportLine();
                    RINegative.Description = "Selling Costs";
                    // Selling costs are marked Negative and filled from Expenses.SubAccounts.
                    RINegative.AccountTreatment = AccountTreatmentEnum.Negative;

                    //New Changes in Mapping

                    foreach (string CostIndex in comFunc.SplitMapper(mapping, "Sales_Cost"))
                    {
                        // The cast to Account assumes each Expenses sub-account is an Account; any
                        // other type throws InvalidCastException.
                        Account isCostAccount = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(CostIndex)];
                        ReportLine rrCostLines = new ReportLine();
                        rrCostLines.Description = isCostAccount.ToString();
                        rrCostLines.Account = isCostAccount;
                        RINegative.ReportItems.Add(rrCostLines);
                    }

            //end of first group

                //Rental or lease income

                ReportLine RIncome = new ReportLine();
                // Rental Income line is created and later added even when no Rental indexes exist.
                RIncome.Description = "Rental Income";

                // As in the Calmevia version, this check only saves an empty loop. The line itself
                // is always added.
                if (comFunc.SplitMapper(mapping, "Rental").Count > 0)
                {
                   

                    foreach (string RentalIndex in comFunc.SplitMapper(mapping, "Rental"))
                    {
                        Account iIncAccount = (Account)cashAccounts.Income.SubAccounts[int.Parse(RentalIndex)];
                        ReportLine rlIncLineResult = new ReportLine();
                        rlIncLineResult.Description = iIncAccount.ToString();
                        rlIncLineResult.Account = iIncAccount;
                        RIncome.ReportItems.Add(rlIncLineResult);

                    }
                }
                ReportLine RCost = new ReportLine();
                // Labelled "Leasing costs" here and marked Negative, like the rental cost lines in
                // the other layouts.
                RCost.Description = "Leasing costs";
                RCost.AccountTreatment = AccountTreatmentEnum.Negative;

                if (comFunc.SplitMapper(mapping, "Rental_Cost").Count > 0)
                {
                    foreach (string RentalCostIndex in comFunc.SplitMapper(mapping, "Rental_Cost"))
                    {
                        Account isIncAccount = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(RentalCostIndex)];
                        ReportLine rnIncLines = new ReportLine();
                        rnIncLines.Description = isIncAccount.ToString();
                        rnIncLines.Account = isIncAccount;
                        RCost.ReportItems.Add(rnIncLines);
                        
                    }
                }
        // Second Group

                ReportGroup RGroup2sss = new ReportGroup();
                // Other Income stays a group, so it sits inside Revenue next to the plain revenue
                // lines.
                RGroup2sss.Description = "Other Income";

                foreach (Object other in comFunc.SplitMapper(mapping, "Other"))
                {
                    ReportLine  RRtRlines = new ReportLine();
                    RRtRlines.Description = cashAccounts.Income.SubAccounts[int.Parse(other.ToString())].ToString();
                    RRtRlines.Account = (Account)cashAccounts.Income.SubAccounts[int.Parse(other.ToString())];
                    RGroup2sss.reportItems.Add(RRtRlines);
                    
                }
                ReportGroupTotal RTOT = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTCollected);
              // Uses the same TotalGSTCollected calculation as the other layouts but is labelled "
              // Payments" instead of " Collected".
              RTOT.Description = CommonSettings.strTAXUNIT + " Payments";

              // Revenue lines are added directly to RGroup2 with no Sale or Rental sub-groups,
              // unlike the Calmevia layout.
              RGroup2.ReportItems.Add(RIPositive);
              RGroup2.ReportItems.Add(RINegative);
              RGroup2.ReportItems.Add(RIncome);
              RGroup2.ReportItems.Add(RCost);
              RGroup2.ReportItems.Add(RGroup2sss);
           
           // The collected-tax total is the last child of Revenue.
           RGroup2.ReportItems.Add(RTOT);
                //third Group
          ReportGroup RGroup2sec3 = new ReportGroup();
          // Expense group holding Land, Development and Operation lines directly, then the
          // Maintenance line and the tax-paid total.
          RGroup2sec3.Description = "Expense";


           // Land lines come first in Expense, then Development, then Operation.
           foreach (object Land in comFunc.SplitMapper(mapping, "Land"))
                    {
                        ReportLine  RRtEFlines = new ReportLine();
                        RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Land.ToString())].ToString();
                        RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Land.ToString())];
                        RGroup2sec3.reportItems.Add(RRtEFlines);
                        
                    }
                    foreach (object Development in comFunc.SplitMapper(mapping, "Development"))
                    {
                        ReportLine  RRtEFlines = new ReportLine();
                        RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Development.ToString())].ToString();
                        RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Development.ToString())];
                        RGroup2sec3.reportItems.Add(RRtEFlines);
                        
                    }
                    // Example: Operation "2","4" with Finance "4" lists only
                    // Expenses.SubAccounts[2] here. Cast<string> throws if any Finance element is
                    // not a string, and a null Finance list makes Cast throw as well; either way
                    // the catch ends the method and no cash flow is added.
                    foreach (object Operation in comFunc.SplitMapper(mapping, "Operation"))
                    {
                        // As in the Calmevia cash flow, this skips an Operation index that matches
                        // any Finance index, here ordinal and case-insensitive. That keeps a finance
                        // account from being counted in both Expense and Financing.
                        if (comFunc.SplitMapper(mapping, "Finance").Cast<string>().Contains(Operation.ToString(), System.StringComparer.OrdinalIgnoreCase) != true)
                        {
                            ReportLine RRtEFlines = new ReportLine();
                            RRtEFlines.Description = cashAccounts.Expenses.SubAccounts[int.Parse(Operation.ToString())].ToString();
                            RRtEFlines.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(Operation.ToString())];
                            RGroup2sec3.reportItems.Add(RRtEFlines);
                        }
                    }
                    // Maintenance is a single parent line here, not a group as in the Calmevia
                    // cash flow. Its child lines hold the Maintenance accounts.
                    ReportLine RRtEFMaint = new ReportLine();
                    RRtEFMaint.Description = "Maintenance";

                    // The Maintenance line is added to Expense whether or not this test passes.
                    if (comFunc.SplitMapper(mapping, "Maintenance").Count > 0)
                    {
                       

                        foreach (string MatenaceIndex in comFunc.SplitMapper(mapping, "Maintenance"))
                        {
                            ReportLine rlIncLine = new ReportLine();
                            rlIncLine.Description = cashAccounts.Expenses.SubAccounts[int.Parse(MatenaceIndex)].ToString();
                            rlIncLine.Account = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(MatenaceIndex)];
                            RRtEFMaint.reportItems.Add(rlIncLine);
                            
                        }
                    }
                   
                    RGroup2sec3.reportItems.Add(RRtEFMaint);


                    // Tax-paid total, last child of Expense.
                    ReportGroupTotal RTOTS = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTPaid);
                    RTOTS.Description = CommonSettings.strTAXUNIT + " Paid";
                    RGroup2sec3.ReportItems.Add(RTOTS);
           
        //Fourth Group
        ReportGroupTotal RTOThat = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.TotalGSTRefund);
        // Totals of the fourth block stand on their own at the report top level, between Expense
        // and Financing.
        RTOThat.Description = CommonSettings.strTAXUNIT + " Refund";
        ReportGroupTotal RTOTSCummIhatn = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.NetProfitBeforeFinance);
        RTOTSCummIhatn.Description = "Net Cash Flow (Excl. Finance)";
        ReportGroupTotal RTOTShatWihavtCumm = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.CululativeBeforeFinance);
        RTOTShatWihavtCumm.Description = "Cumulative Cash Flow";

        ////Fifth Group
        ReportGroup RGroup2sec3ssss5 = new ReportGroup();
         // Financing group with one parent line for all Finance accounts, as in the Calmevia cash
         // flow.
         RGroup2sec3ssss5.Description = "Financing";
                    ReportLine RIPositiveHtofin = new ReportLine();
                    RIPositiveHtofin.Description = "Finance Costs";

                    // Finance indexes are parsed again here, independently of the Operation filter
                    // above.
                    foreach (string FinanceIndex in comFunc.SplitMapper(mapping, "Finance"))
                    {
                        Account isIncAccount = (Account)cashAccounts.Expenses.SubAccounts[int.Parse(FinanceIndex)];
                        ReportLine rnIncLines = new ReportLine();
                        rnIncLines.Description = isIncAccount.ToString();
                        rnIncLines.Account = isIncAccount;
                        RIPositiveHtofin.ReportItems.Add(rnIncLines);
                    }
                    RGroup2sec3ssss5.ReportItems.Add(RIPositiveHtofin);

                    //SixthGroup
        ReportGroupTotal RTOT7hat = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.NetProfitAfterFinance);
        // After-finance net and cumulative totals come last in the report.
        RTOT7hat.Description = "Net Cash Flow (Incl. Finance)";

        ReportGroupTotal RTOTS6CummIhatn = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.CululativeAfterFinance);
        RTOTS6CummIhatn.Description = "Cumulative Cash Flow";

           // Top-level order matches the Calmevia cash flow: Revenue, Expense, tax refund,
           // before-finance totals, Financing, after-finance totals.
           DCFreport.ReportItems.Add(RGroup2);
           DCFreport.ReportItems.Add(RGroup2sec3);
           DCFreport.ReportItems.Add(RTOThat);
           DCFreport.ReportItems.Add(RTOTSCummIhatn);
           DCFreport.ReportItems.Add(RTOTShatWihavtCumm);
           DCFreport.ReportItems.Add(RGroup2sec3ssss5);
           DCFreport.ReportItems.Add(RTOT7hat);
           DCFreport.ReportItems.Add(RTOTS6CummIhatn);
                // Added only at the end, so any exception above leaves this style without a cash
                // flow.
                rs.Reports.Add(DCFreport);
            }
            catch (Exception ex)
            {
                // Logged and shown, then swallowed, so the performance builder still runs.
                Logger.Error("ReportMaster", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        /// <summary>
        /// Builds a two-group indicator report. Costs &amp; Revenues repeats the items of the first
        /// report in rs. Performance Indicators lists fifteen measures: one ReportGroupTotal
        /// followed by ReportGroups, each set to a calculation, a format or a DateTime data type.
        /// Both groups hide their totals.
        /// </summary>
        private void SyroVioPerformanceIndicators(ReportStyle rs)
        {
            try
            {
                PerformanceIndicatersReport KIreport = new PerformanceIndicatersReport();
                KIreport.Description = "Performance Indicators";
                KIreport.ReportTitle = "Performance Indicators";


                // Added before filling, so the report stays in rs even if a later step throws.
                rs.Reports.Add(KIreport);


                // Costs & Revenues comes first in the report, then Performance Indicators.
                ReportGroup kiGroup8 = new ReportGroup();
 
                kiGroup8.Description = "Costs & Revenues";
                kiGroup8.DisplayTotals = false;
                ReportGroup kiGroup5 = new ReportGroup();
 
                kiGroup5.Description = "Performance Indicators";
                kiGroup5.DisplayTotals = false;

                KIreport.ReportItems.Add(kiGroup8);
                KIreport.ReportItems.Add(kiGroup5);
       
                // Index 0 is the SyroVio summary, which adds itself to rs.Reports straight after
                // creation. So it is present even if filling it failed partway, and this group
                // then repeats only the items it managed to add. If rs.Reports were empty when
                // this runs, the report added above would be the one at index 0.
                foreach (ReportItem ritems in rs.Reports[0].ReportItems)
                {
                    kiGroup8.ReportItems.Add(ritems);
                }

                // The only ReportGroupTotal among the indicators. It uses the shared period and
                // the after-finance profit calculation, labelled as net development profit.
                ReportGroupTotal RGroupOfProftbtf = new ReportGroupTotal(this.staticTimeResults, ReportGroupTotalsEnum.NetProfitAfterFinance);
                RGroupOfProftbtf.Description = "Net Development Profit";

                ReportGroup RGroupOfroc = new ReportGroup();

                RGroupOfroc.Description = "Development Margin on Costs";
                // This is the same calculation as Calmevia's "Return on costs", under a different
                // label.
                RGroupOfroc.rptGrpCalculation = ReportGroupCalculationEnum.ReturnOnCosts;
                RGroupOfroc.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;
         


                ReportGroup RGroupOfros = new ReportGroup();
 
                RGroupOfros.Description = "Development Margin on Sales";
                // Same ReturnOnSales calculation as Calmevia's "Return on sales", under a
                // development-margin label.
                RGroupOfros.rptGrpCalculation = ReportGroupCalculationEnum.ReturnOnSales;
                RGroupOfros.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


              


                ReportGroup RGroupMaxexpo = new ReportGroup();
 
                RGroupMaxexpo.Description = "Maximum Debt Exposure";
                RGroupMaxexpo.rptGrpCalculation = ReportGroupCalculationEnum.MaximumDebtExposure;
                // Dollar format for the debt exposure amount, matching the Calmevia layout.
                RGroupMaxexpo.FormatType = Brivero.DCF.FormatTypeEnum.Dollar;

                ReportGroup RGroupDebttovalue = new ReportGroup();
 
                RGroupDebttovalue.Description = "Debt to Value Ratio";
                RGroupDebttovalue.rptGrpCalculation = ReportGroupCalculationEnum.DebtToValueRatio;
                RGroupDebttovalue.FormatType = Brivero.DCF.FormatTypeEnum.Decimal;


            


                ReportGroup RGroupMxpro = new ReportGroup();
 
                RGroupMxpro.Description = "Maximum Project Overdraft Date";
                // The date indicators set both a DateShort format and a DateTime dataType. The
                // numeric indicators in this class leave dataType unset.
                RGroupMxpro.FormatType = Brivero.DCF.FormatTypeEnum.DateShort;
                RGroupMxpro.dataType = typeof(DateTime);


              


                ReportGroup RGroupbrk = new ReportGroup();
 
                RGroupbrk.Description = "Breakeven Date - Project Overdraft";
                RGroupbrk.FormatType = Brivero.DCF.FormatTypeEnum.DateShort;
                RGroupbrk.dataType = typeof(DateTime);


                ReportGroup RGroupBreakdate = new ReportGroup();
 
                RGroupBreakdate.Description = "Breakeven Date - Cumulative Cash Flow";
                RGroupBreakdate.FormatType = Brivero.DCF.FormatTypeEnum.DateShort;
                RGroupBreakdate.dataType = typeof(DateTime);


                ReportGroup RGroupNpvaf = new ReportGroup();
 
                RGroupNpvaf.Description = "Net Present Value";
                // Labelled simply "Net Present Value", but it uses the before-finance calculation.
                RGroupNpvaf.rptGrpCalculation = ReportGroupCalculationEnum.NetPresentValueBeforeFinance;
                RGroupNpvaf.FormatType = Brivero.DCF.FormatTypeEnum.Dollar;


              


                ReportGroup RGroupOfRBenAf = new ReportGroup();
 
                RGroupOfRBenAf.Description = "Benefit Cost Ratio";
                RGroupOfRBenAf.rptGrpCalculation = ReportGroupCalculationEnum.BenefitCostRatio;
                RGroupOfRBenAf.FormatType = Brivero.DCF.FormatTypeEnum.Decimal;


            


                ReportGroup RGroupIRR = new ReportGroup();
 
                RGroupIRR.Description = "Project Internal Rate of Return (IRR)";
                // The project IRR is the before-finance IRR.
                RGroupIRR.rptGrpCalculation = ReportGroupCalculationEnum.InternalRateOfReturnBeforeFinance;
                RGroupIRR.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


                ReportGroup RGroupRLV = new ReportGroup();
 
                RGroupRLV.Description = "Residual Land Value (based on NPV)";
                // Residual land value here uses the NPV-based calculation, not the plain
                // ResidualLandValue used in the Calmevia layout.
                RGroupRLV.rptGrpCalculation = ReportGroupCalculationEnum.ResidualLandValueBasedOnNPV;
                RGroupRLV.FormatType = Brivero.DCF.FormatTypeEnum.Dollar;


            

                ReportGroup RGroupIRRFC = new ReportGroup();
 
                RGroupIRRFC.Description = "IRR After Finance";
                RGroupIRRFC.rptGrpCalculation = ReportGroupCalculationEnum.InternalRateOfReturnAfterFinance;
                RGroupIRRFC.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


           


                ReportGroup RGroupIRREq = new ReportGroup();
 
                RGroupIRREq.Description = "IRR on Equity";
                RGroupIRREq.rptGrpCalculation = ReportGroupCalculationEnum.EquityInternalRateOfReturn;
                RGroupIRREq.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


             

                ReportGroup RGroupOfeqTot = new ReportGroup();
 
                RGroupOfeqTot.Description = "Equity to Total Project Cost";
                // Equity to total project cost appears only in this layout; the Calmevia
                // indicators have no such measure.
                RGroupOfeqTot.rptGrpCalculation = ReportGroupCalculationEnum.EquityToTotalProjectCost;
                RGroupOfeqTot.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;


                ReportGroup RGroupOfProEqR = new ReportGroup();
 
                RGroupOfProEqR.Description = "Profit: Equity Ratio";
                RGroupOfProEqR.rptGrpCalculation = ReportGroupCalculationEnum.ProfitToEquityRatio;
                RGroupOfProEqR.FormatType = Brivero.DCF.FormatTypeEnum.Percentage;

                // Display order of the indicators follows these adds: profit and margins first,
                // then debt and dates, then NPV, ratios, IRRs, residual land value and equity
                // measures.
                kiGroup5.ReportItems.Add(RGroupOfProftbtf);
                kiGroup5.ReportItems.Add(RGroupOfroc);
                kiGroup5.ReportItems.Add(RGroupOfros);
                kiGroup5.ReportItems.Add(RGroupMaxexpo);
                kiGroup5.ReportItems.Add(RGroupDebttovalue);
                kiGroup5.ReportItems.Add(RGroupMxpro);
                kiGroup5.ReportItems.Add(RGroupbrk);
                kiGroup5.ReportItems.Add(RGroupBreakdate);
                kiGroup5.ReportItems.Add(RGroupNpvaf);
                kiGroup5.ReportItems.Add(RGroupOfRBenAf);
                kiGroup5.ReportItems.Add(RGroupIRR);
                kiGroup5.ReportItems.Add(RGroupRLV);
                kiGroup5.ReportItems.Add(RGroupIRREq);
                kiGroup5.ReportItems.Add(RGroupOfeqTot);
                kiGroup5.ReportItems.Add(RGroupOfProEqR);

        
            }
            catch (Exception ex)
            {
                // Logged and shown, then swallowed. The report stays in rs with whatever
                // indicators were added before the failure.
                Logger.Error("ReportMaster", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }
        #endregion
    }
}
