/*
 * Maps the type names written into older project files onto current type names while those files
 * are deserialized, and lets through only the kinds of types the program saves. BindToType is
 * called by the formatter with each type name it reads. It sends any name containing "Calmevia."
 * through GetTypeName's lookup table and resolves the result in the executing assembly. Any other
 * name is resolved unchanged in the assembly the stream recorded. IsSavedType then screens the
 * resolved type, and both a failed lookup and a refused type end in an exception rather than a
 * null return. No state is kept between calls, so each name is handled on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MireNix.Base;
using Brivero.Financial.Ledger;
namespace MireNix
{
    /// <summary>
    /// It is used during deserialising old version of feasibility project files to support all new unique name spaces
	/// List of features in old version that needed to be manually added to the name space strings are in, GetTypeName method
    /// </summary>
    internal sealed class CalmeviaVersionToBriveroVersionDeserializationBinder : SerializationBinder
    {
        /// <summary>
        /// Receives the assembly and type names read from the stream and returns the Type to build.
        /// It never returns null, because every unresolved or refused name ends in the exception
        /// below. For example, "Calmevia.DCF.Model.Project" from any recorded assembly becomes
        /// "MireNix.Base.Project, " followed by the executing assembly's full name. On that path
        /// the recorded assemblyName is not used at all.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Full display name of the assembly running this code, which is also the assembly that
            // IsSavedType accepts wholesale. Rewritten old names are looked up only in this
            // assembly, so a mapped target must be defined here for the lookup to find it.
            string exeAssembly = System.Reflection.Assembly.GetExecutingAssembly().FullName;
            string newTypeName = String.Empty;
            // Stays null when the lookup below finds nothing, and the check further down turns
            // that null into an exception.
            Type typeToDeserialize = null;
            // The test is a substring match, not a prefix match. A generic name whose type
            // arguments mention the old namespace therefore also takes this branch; GetTypeName
            // has no case for such a whole string, hands it back unchanged, and it is then
            // resolved in the executing assembly.
            if (typeName.Contains("Calmevia."))
            {
                // For names listed under "Types without a mapping" this yields an empty string,
                // which cannot name a type, so binding those names fails.
                newTypeName = this.GetTypeName(typeName);
            }
            else if (!typeName.Contains("Calmevia."))
            {
                // Names outside the old namespace keep their text, and below they also keep the
                // assembly the stream recorded. The else-if test is the exact opposite of the if,
                // so one of the two assignments always runs and newTypeName is never left at its
                // initial value.
                newTypeName = typeName;
                
            }

            // The same substring test picks the assembly: rewritten old names are qualified with
            // the executing assembly, all other names with the recorded one. Type.GetType returns
            // null when the named type is not found there, which is the case the check below
            // handles.
            if (typeName.Contains("Calmevia."))
            {
                // Example: "Calmevia.DCF.MonthEnum" becomes "Brivero.DCF.MonthEnum, " plus the
                // executing assembly's full name. If that enum is defined in some other assembly,
                // the lookup returns null and the name is refused.
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}", newTypeName, exeAssembly));
            }
            else
            {
                // Example: "System.Collections.Generic.List`1[[System.String, mscorlib]]" with
                // assemblyName "mscorlib" is looked up as written in mscorlib, and IsSavedType
                // then accepts it.
                typeToDeserialize = Type.GetType(String.Format("{0}, {1}", newTypeName, assemblyName));
            }

            // A file names its types itself: any type other than those the program saves is refused.
            if (typeToDeserialize == null || !IsSavedType(typeToDeserialize))
            {
                // Both failure cases share one plain Exception. It carries the name as read from
                // the stream, not the rewritten one, so the message shows what the file asked for.
                throw new Exception("error with " + typeName);

            }
            // Only reached with a resolved type that passed IsSavedType.
            return typeToDeserialize;
           
        }

        /// <summary>
        /// The types the program's files hold: its own, enums, the framework's simple values and
        /// collections of these, and the holder the framework writes in place of a type object.
        /// </summary>
        private static bool IsSavedType(Type type)
        {
            // Arrays are judged by their element type, recursively: int[][] reduces to int[], then
            // to int, which is primitive and passes.
            if (type.IsArray)
            {
                return IsSavedType(type.GetElementType());
            }
            // Every generic argument must pass on its own before the generic type itself is
            // checked below. A Dictionary of string and Type fails here, because System.Type falls
            // in none of the allowed groups.
            if (type.IsGenericType && !type.GetGenericArguments().All(IsSavedType))
            {
                return false;
            }
            // A type passes when any one group holds. The groups are: defined in this binder's
            // assembly, which is the same assembly BindToType resolves old names in; any enum from
            // any assembly; a primitive such as int, bool, char or double; string, decimal or
            // DateTime, named explicitly because they are not primitive; or any type in the two
            // collections namespaces. Nullable<int> is refused: its argument passes, but
            // Nullable`1 itself sits in System and matches none of these.
            return type.Assembly == typeof(CalmeviaVersionToBriveroVersionDeserializationBinder).Assembly
                || type.IsEnum || type.IsPrimitive
                || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type.Namespace == "System.Collections" || type.Namespace == "System.Collections.Generic"
                || type.FullName == "System.UnitySerializationHolder";
        }

        /// <summary>
        /// Looks up one old full type name and returns its new full name with no assembly part;
        /// BindToType adds the assembly. There are three outcomes: a mapped name gives its new
        /// name, a name in the "Types without a mapping" region gives an empty string, and any
        /// other name comes back unchanged.
        /// </summary>
        private string GetTypeName(string inputTypeName)
        {
            // Stays empty only for the cases that just break. That is how the unmapped names reach
            // BindToType as an empty string.
            string typeName = String.Empty;
            
            // A C# string switch compares whole strings with ordinal, case-sensitive equality.
            // Only an exact full name matches, so "calmevia.DCF.Model.Cost" with a lower-case
            // first letter falls through to default.
            switch (inputTypeName)
            {
                #region - Calmevia to Feasibility.Base  - 
                // The first two entries map into MireNix.Base. Here and throughout, a target must
                // exist in the executing assembly for BindToType to resolve it.
                case "Calmevia.DCF.clsCommonFunction":
                    typeName = "MireNix.Base.ClsCommonFunction";
                    break;
                case "Calmevia.ICalmeviaEvents":
                    typeName = "MireNix.Base.ClsCommonFunction";
                    break;
                #endregion
                // Root-namespace enums move to the Brivero namespace and keep their simple names.
                // An enum passes IsSavedType wherever it is defined, but the lookup itself
                // searches only the executing assembly.
                case "Calmevia.AccountClasificationEnum":
                    typeName = "Brivero.AccountClasificationEnum";
                    break;
                case "Calmevia.AccountSignEnum":
                    typeName = "Brivero.AccountSignEnum";
                    break;
                case "Calmevia.AccountTreatmentEnum":
                    typeName = "Brivero.AccountTreatmentEnum";
                    break;
                case "Calmevia.TypeOfTemplateEnum":
                    typeName = "Brivero.TypeOfTemplateEnum";
                    break;
                case "Calmevia.CreationStyleEnum":
                    typeName = "Brivero.CreationStyleEnum";
                    break;
                case "Calmevia.RecurrenceDisplayEnum":
                    typeName = "Brivero.RecurrenceDisplayEnum";
                    break;
                case "Calmevia.ReportingCalculationEnum":
                    typeName = "Brivero.ReportingCalculationEnum";
                    break;
                case "Calmevia.ReportTypeEnum":
                    typeName = "Brivero.ReportTypeEnum";
                    break;
                case "Calmevia.ReportGroupTotalsEnum":
                    typeName = "Brivero.ReportGroupTotalsEnum";
                    break;
                case "Calmevia.WizardStyleEnum":
                    typeName = "Brivero.WizardStyleEnum";
                    break;
                case "Calmevia.ReportGroupCalculationEnum":
                    typeName = "Brivero.ReportGroupCalculationEnum";
                    break;
                case "Calmevia.ReportGroupClassificationEnum":
                    typeName = "Brivero.ReportGroupClassificationEnum";
                    break;
                case "Calmevia.SensitivitySelectionEnum":
                    typeName = "Brivero.SensitivitySelectionEnum";
                    break;
                case "Calmevia.CalmeviaEnum":
                    typeName = "Brivero.CalmeviaEnum";
                    break;
                case "Calmevia.EnumShellCommand":
                    typeName = "Brivero.EnumShellCommand";
                    break;

				// Enums from the old DCF namespace keep their DCF segment under Brivero.DCF, so
				// only the first segment changes, e.g. Calmevia.DCF.LoanTypeEnum becomes
				// Brivero.DCF.LoanTypeEnum.
				case "Calmevia.DCF.ConsumptionTypeEnum":
                    typeName = "Brivero.DCF.ConsumptionTypeEnum";
                    break;
                case "Calmevia.DCF.CommonAssumptionEnum":
                    typeName = "Brivero.DCF.CommonAssumptionEnum";
                    break;
                case "Calmevia.DCF.CalculationMethodEnum":
                    typeName = "Brivero.DCF.CalculationMethodEnum";
                    break;
                case "Calmevia.DCF.RatePerEnum":
                    typeName = "Brivero.DCF.RatePerEnum";
                    break;
                case "Calmevia.DCF.DollarInputEnum":
                    typeName = "Brivero.DCF.DollarInputEnum";
                    break;
                case "Calmevia.DCF.MonthEnum":
                    typeName = "Brivero.DCF.MonthEnum";
                    break;
                case "Calmevia.DCF.MonthlyCycleEnum":
                    typeName = "Brivero.DCF.MonthlyCycleEnum";
                    break;
                case "Calmevia.DCF.MonthlyPeriodEnum":
                    typeName = "Brivero.DCF.MonthlyPeriodEnum";
                    break;
                case "Calmevia.DCF.FrequencyPeriodTypeEnum":
                    typeName = "Brivero.DCF.FrequencyPeriodTypeEnum";
                    break;
                case "Calmevia.DCF.FormatTypeEnum":
                    typeName = "Brivero.DCF.FormatTypeEnum";
                    break;
                case "Calmevia.DCF.FundFromEnum":
                    typeName = "Brivero.DCF.FundFromEnum";
                    break;
                case "Calmevia.DCF.FinanceInclusionEnum":
                    typeName = "Brivero.DCF.FinanceInclusionEnum";
                    break;
                case "Calmevia.DCF.GoalIndicatorEnum":
                    typeName = "Brivero.DCF.GoalIndicatorEnum";
                    break;
                case "Calmevia.DCF.LoanTypeEnum":
                    typeName = "Brivero.DCF.LoanTypeEnum";
                    break;
                case "Calmevia.DCF.LoanTimingEnum":
                    typeName = "Brivero.DCF.LoanTimingEnum";
                    break;
                case "Calmevia.DCF.LoanWillFinanceEnum":
                    typeName = "Brivero.DCF.LoanWillFinanceEnum";
                    break;
                case "Calmevia.DCF.LoanTotalEnum":
                    typeName = "Brivero.DCF.LoanTotalEnum";
                    break;
                case "Calmevia.DCF.InterestCalculationEnum":
                    typeName = "Brivero.DCF.InterestCalculationEnum";
                    break;
                case "Calmevia.DCF.InterestFinanceEnum":
                    typeName = "Brivero.DCF.InterestFinanceEnum";
                    break;
                case "Calmevia.DCF.RateAnualisationEnum":
                    typeName = "Brivero.DCF.RateAnualisationEnum";
                    break;
                case "Calmevia.DCF.NumberPlacesEnum":
                    typeName = "Brivero.DCF.NumberPlacesEnum";
                    break;
                case "Calmevia.DCF.RepaymentTypeEnum":
                    typeName = "Brivero.DCF.RepaymentTypeEnum";
                    break;
                case "Calmevia.DCF.ReportingPeriodsEnum":
                    typeName = "Brivero.DCF.ReportingPeriodsEnum";
                    break;
                case "Calmevia.DCF.RelationShipDisplayEnum":
                    typeName = "Brivero.DCF.RelationShipDisplayEnum";
                    break;
                // These three top-level model classes leave the Model segment behind and land in
                // MireNix.Base. Most other model classes go to MireNix.Model further down.
                case "Calmevia.DCF.Model.MainApplication":
                    typeName = "MireNix.Base.MainApplication";
                    break;
                case "Calmevia.DCF.Model.MasterProject":
                    typeName = "MireNix.Base.MasterProject";
                    break;
                case "Calmevia.DCF.Model.Project":
                    typeName = "MireNix.Base.Project";
                    break;         
               // Old base classes are renamed as well as moved: the Calmevia prefix in the simple
               // name becomes Brivero, so Calmevia.CalmeviaBaseClass becomes
               // MireNix.Base.BriveroBaseClass. The base collection alone goes to the Brivero
               // namespace.
               case "Calmevia.CalmeviaBase":
                    typeName = "MireNix.Base.BriveroBase";
                    break;
                case "Calmevia.CalmeviaBaseClass":
                    typeName = "MireNix.Base.BriveroBaseClass";
                    break;
                case "Calmevia.CalmeviaBaseItemClass":
                    typeName = "MireNix.Base.BriveroBaseItemClass";
                    break;
                case "Calmevia.CalmeviaBasePropertyDescriptor":
                    typeName = "MireNix.Base.BriveroBasePropertyDescriptor";
                    break;
                case "Calmevia.CalmeviaBaseCollection":
                    typeName = "Brivero.BriveroBaseCollection";
                    break;
                    
                // Collection types keep their namespace path and only swap the first segment to
                // Brivero, e.g. Calmevia.DCF.Model.LoanCollection becomes
                // Brivero.DCF.Model.LoanCollection. The single Loan class, by contrast, maps to
                // MireNix.Model.Loan below.
                case "Calmevia.Financial.Ledger.AccountCollection":
                    typeName = "Brivero.Financial.Ledger.AccountCollection";
                    break;
                case "Calmevia.Financial.Ledger.WBSCollection":
                    typeName = "Brivero.Financial.Ledger.WBSCollection";
                    break;
                case "Calmevia.DCF.Model.DutyCollection":
                    typeName = "Brivero.DCF.Model.DutyCollection";
                    break;
                case "Calmevia.DCF.Model.EquityLoanCollection":
                    typeName = "Brivero.DCF.Model.EquityLoanCollection";
                    break;
                case "Calmevia.DCF.Model.FeeCollection":
                    typeName = "Brivero.DCF.Model.FeeCollection";
                    break;
                case "Calmevia.DCF.Model.GoalCollection":
                    typeName = "Brivero.DCF.Model.GoalCollection";
                    break;
                case "Calmevia.DCF.Model.LoanCollection":
                    typeName = "Brivero.DCF.Model.LoanCollection";
                    break;
                case "Calmevia.DCF.Model.ProjectCollection":
                    typeName = "Brivero.DCF.Model.ProjectCollection";
                    break;
                case "Calmevia.DCF.Model.RateCollection":
                    typeName = "Brivero.DCF.Model.RateCollection";
                    break;
                case "Calmevia.DCF.Model.RateProfileCollection":
                    typeName = "Brivero.DCF.Model.RateProfileCollection";
                    break;
                case "Calmevia.DCF.Model.StateCollection":
                    typeName = "Brivero.DCF.Model.StateCollection";
                    break;
                case "Calmevia.DCF.Model.SyndicateCollection":
                    typeName = "Brivero.DCF.Model.SyndicateCollection";
                    break;
                case "Calmevia.DCF.Model.TaxDutyManagerCollection":
                    typeName = "Brivero.DCF.Model.TaxDutyManagerCollection";
                    break;
                case "Calmevia.DCF.Model.TaxPeriodCollection":
                    typeName = "Brivero.DCF.Model.TaxPeriodCollection";
                    break;
                case "Calmevia.DCF.Model.TransactionCollection":
                    typeName = "Brivero.DCF.Model.TransactionCollection";
                    break;
                case "Calmevia.DCF.Model.TransactionPeriodCollection":
                    typeName = "Brivero.DCF.Model.TransactionPeriodCollection";
                    break;
                case "Calmevia.DCF.Model.IrregularCollection":
                    typeName = "Brivero.DCF.Model.IrregularCollection";
                    break;
                case "Calmevia.DCF.Model.TaxDutyEffectivenessCollection":
                    typeName = "Brivero.DCF.Model.TaxDutyEffectivenessCollection";
                    break;
                case "Calmevia.DCF.Model.LoanRepaymentCollection":
                    typeName = "Brivero.DCF.Model.LoanRepaymentCollection";
                    break;
                case "Calmevia.DCF.Model.LoanPeriodCollection":
                    typeName = "Brivero.DCF.Model.LoanPeriodCollection";
                    break;
                case "Calmevia.DCF.Model.FinanceItemCollection":
                    typeName = "Brivero.DCF.Model.FinanceItemCollection";
                    break;
                case "Calmevia.DCF.Model.UnitNumberCollection":
                    typeName = "Brivero.DCF.Model.UnitNumberCollection";
                    break;
                 #region - Calmevia to Feasibility.Ledger  - 
                // Ledger classes drop the Financial segment: Calmevia.Financial.Ledger.X becomes
                // MireNix.Ledger.X, with X kept exactly as written.
                case "Calmevia.Financial.Ledger.AccountBase":
                    typeName = "MireNix.Ledger.AccountBase";
                    break;
                case "Calmevia.Financial.Ledger.AccountOutline":
                    typeName = "MireNix.Ledger.AccountOutline";
                    break;
                case "Calmevia.Financial.Ledger.Account":
                    typeName = "MireNix.Ledger.Account";
                    break;
                case "Calmevia.Financial.Ledger.AccountGroup":
                    typeName = "MireNix.Ledger.AccountGroup";
                    break;
                case "Calmevia.Financial.Ledger.AccountType":
                    typeName = "MireNix.Ledger.AccountType";
                    break;
                case "Calmevia.Financial.Ledger.AccountClass":
                    typeName = "MireNix.Ledger.AccountClass";
                    break;
                case "Calmevia.Financial.Ledger.WorkBreakDown":
                    typeName = "MireNix.Ledger.WorkBreakDown";
                    break;
                case "Calmevia.Financial.Ledger.AccountingRelationship":
                    typeName = "MireNix.Ledger.AccountingRelationship";
                    break;
                case "Calmevia.Financial.Ledger.NonRetailAccountingRelationship":
                    typeName = "MireNix.Ledger.NonRetailAccountingRelationship";
                    break;
                case "Calmevia.Financial.Ledger.RetailAccountingRelationship":
                    typeName = "MireNix.Ledger.RetailAccountingRelationship";
                    break;
                case "Calmevia.Financial.Ledger.AccuralAccountingRelationship":
                    typeName = "MireNix.Ledger.AccuralAccountingRelationship";
                    break;
                case "Calmevia.Financial.Ledger.CashAccountingRelationship":
                    typeName = "MireNix.Ledger.CashAccountingRelationship";
                    break;
                case "Calmevia.Financial.Ledger.LedgerBase":
                    typeName = "MireNix.Ledger.LedgerBase";
                    break;
                case "Calmevia.Financial.Ledger.LedgerCash":
                    typeName = "MireNix.Ledger.LedgerCash";
                    break;
                case "Calmevia.Financial.Ledger.LedgerAccural":
                    typeName = "MireNix.Ledger.LedgerAccural";
                    break;
                case "Calmevia.Financial.Ledger.AccountLinkDropDownConverter":
                    typeName = "MireNix.Ledger.AccountLinkDropDownConverter";
                    break;
                    #endregion
                // Address maps into MireNix.Model, like the classes in the region that follows.
                case "Calmevia.DCF.Model.Address":
                    typeName = "MireNix.Model.Address";
                    break;
                #region - Calmevia.DCF.Model.* to Feasibility.Model.* -
                // From here, most Calmevia.DCF.Model names map to MireNix.Model with the simple
                // name kept. Because the switch needs exact names, every derived class, such as
                // each Cost and CostEscalation variant, needs its own case. A derived class
                // missing from this list would reach BindToType unchanged and be looked up under
                // its old name.
                case "Calmevia.DCF.Model.CalculationBase":
                    typeName = "MireNix.Model.CalculationBase";
                    break;
                case "Calmevia.DCF.Model.SimpleCalculation":
                    typeName = "MireNix.Model.SimpleCalculation";
                    break;
                case "Calmevia.DCF.Model.Turner":
                    typeName = "MireNix.Model.Turner";
                    break;
                case "Calmevia.DCF.Model.Feasibility":
                    typeName = "MireNix.Model.Feasibility";
                    break;
                case "Calmevia.DCF.Model.DiscountedCashFlow":
                    typeName = "MireNix.Model.DiscountedCashFlow";
                    break;
                case "Calmevia.DCF.Model.ConsumptionTax":
                    typeName = "MireNix.Model.ConsumptionTax";
                    break;
                case "Calmevia.DCF.Model.Cost":
                    typeName = "MireNix.Model.Cost";
                    break;
                case "Calmevia.DCF.Model.CostDollar":
                    typeName = "MireNix.Model.CostDollar";
                    break;
                case "Calmevia.DCF.Model.CostUnit":
                    typeName = "MireNix.Model.CostUnit";
                    break;
                case "Calmevia.DCF.Model.CostArea":
                    typeName = "MireNix.Model.CostArea";
                    break;
                case "Calmevia.DCF.Model.CostRoom":
                    typeName = "MireNix.Model.CostRoom";
                    break;
                case "Calmevia.DCF.Model.CostOccupiedRoom":
                    typeName = "MireNix.Model.CostOccupiedRoom";
                    break;
                case "Calmevia.DCF.Model.CostPercentage":
                    typeName = "MireNix.Model.CostPercentage";
                    break;
                case "Calmevia.DCF.Model.CostPercentageFacility":
                    typeName = "MireNix.Model.CostPercentageFacility";
                    break;
                case "Calmevia.DCF.Model.CostPercentageCashFlow":
                    typeName = "MireNix.Model.CostPercentageCashFlow";
                    break;
                case "Calmevia.DCF.Model.CostPercentageOf":
                    typeName = "MireNix.Model.CostPercentageOf";
                    break;
                case "Calmevia.DCF.Model.CostDutyCalculation":
                    typeName = "MireNix.Model.CostDutyCalculation";
                    break;
                case "Calmevia.DCF.Model.CostLength":
                    typeName = "MireNix.Model.CostLength";
                    break;
                case "Calmevia.DCF.Model.CostLengthWidth":
                    typeName = "MireNix.Model.CostLengthWidth";
                    break;
                case "Calmevia.DCF.Model.CostLengthWidthHeight":
                    typeName = "MireNix.Model.CostLengthWidthHeight";
                    break;
                case "Calmevia.DCF.Model.CostEscalationBase":
                    typeName = "MireNix.Model.CostEscalationBase";
                    break;
                case "Calmevia.DCF.Model.CostEscalationCalculations":
                    typeName = "MireNix.Model.CostEscalationCalculations";
                    break;
                case "Calmevia.DCF.Model.CostEscalationNotRequired":
                    typeName = "MireNix.Model.CostEscalationNotRequired";
                    break;
                case "Calmevia.DCF.Model.CostEscalationRate":
                    typeName = "MireNix.Model.CostEscalationRate";
                    break;
                case "Calmevia.DCF.Model.CostEscalationToCPI":
                    typeName = "MireNix.Model.CostEscalationToCPI";
                    break;
                // Cost recurrence variants, including the drop-down converter, map one-to-one into
                // MireNix.Model.
                case "Calmevia.DCF.Model.CostRecurrenceBase":
                    typeName = "MireNix.Model.CostRecurrenceBase";
                    break;
                case "Calmevia.DCF.Model.CostRecurrenceRatePerUnit":
                    typeName = "MireNix.Model.CostRecurrenceRatePerUnit";
                    break;
                case "Calmevia.DCF.Model.CostRecurrenceRange":
                    typeName = "MireNix.Model.CostRecurrenceRange";
                    break;
                case "Calmevia.DCF.Model.CostRecurrenceSpreadEvenly":
                    typeName = "MireNix.Model.CostRecurrenceSpreadEvenly";
                    break;
                case "Calmevia.DCF.Model.CostRecurrenceApplyCostOnRecurrence":
                    typeName = "MireNix.Model.CostRecurrenceApplyCostOnRecurrence";
                    break;
                case "Calmevia.DCF.Model.CostRecurrenceSCurve":
                    typeName = "MireNix.Model.CostRecurrenceSCurve";
                    break;
                case "Calmevia.DCF.Model.CostRecurrenceDropDownConverter":
                    typeName = "MireNix.Model.CostRecurrenceDropDownConverter";
                    break;
                // Duty and dutiable classes, fees, finance items and goals also map one-to-one
                // into MireNix.Model, each under its own case.
                case "Calmevia.DCF.Model.DutyBase":
                    typeName = "MireNix.Model.DutyBase";
                    break;
                case "Calmevia.DCF.Model.DutiableValue":
                    typeName = "MireNix.Model.DutiableValue";
                    break;
                case "Calmevia.DCF.Model.DutiablePercentage":
                    typeName = "MireNix.Model.DutiablePercentage";
                    break;
                case "Calmevia.DCF.Model.DutiableRate":
                    typeName = "MireNix.Model.DutiableRate";
                    break;
                case "Calmevia.DCF.Model.DutyPercentage":
                    typeName = "MireNix.Model.DutyPercentage";
                    break;
                case "Calmevia.DCF.Model.DutyCalculation":
                    typeName = "MireNix.Model.DutyCalculation";
                    break;
                case "Calmevia.DCF.Model.StampDutyNT":
                    typeName = "MireNix.Model.StampDutyNT";
                    break;
                case "Calmevia.DCF.Model.Fee":
                    typeName = "MireNix.Model.Fee";
                    break;
                case "Calmevia.DCF.Model.FinanceItem":
                    typeName = "MireNix.Model.FinanceItem";
                    break;
                case "Calmevia.DCF.Model.FinancePeriod":
                    typeName = "MireNix.Model.FinancePeriod";
                    break;
                case "Calmevia.DCF.Model.Goal":
                    typeName = "MireNix.Model.Goal";
                    break;
                case "Calmevia.DCF.Model.GoalBase":
                    typeName = "MireNix.Model.GoalBase";
                    break;
                case "Calmevia.DCF.Model.GoalDollar":
                    typeName = "MireNix.Model.GoalDollar";
                    break;
                case "Calmevia.DCF.Model.GoalPercentage":
                    typeName = "MireNix.Model.GoalPercentage";
                    break;
                case "Calmevia.DCF.Model.GoalRatio":
                    typeName = "MireNix.Model.GoalRatio";
                    break;
                case "Calmevia.DCF.Model.GoalProfitAndLoss":
                    typeName = "MireNix.Model.GoalProfitAndLoss";
                    break;
                case "Calmevia.DCF.Model.GoalKeyIndicators":
                    typeName = "MireNix.Model.GoalKeyIndicators";
                    break;
                case "Calmevia.DCF.Model.GoalKeyRatios":
                    typeName = "MireNix.Model.GoalKeyRatios";
                    break;
                case "Calmevia.DCF.Model.HeaderAndFooters":
                    typeName = "MireNix.Model.HeaderAndFooters";
                    break;
                case "Calmevia.DCF.Model.IrregularBase":
                    typeName = "MireNix.Model.IrregularBase";
                    break;
                case "Calmevia.DCF.Model.IrregularPercentage":
                    typeName = "MireNix.Model.IrregularPercentage";
                    break;
                case "Calmevia.DCF.Model.IrregularDollar":
                    typeName = "MireNix.Model.IrregularDollar";
                    break;
                case "Calmevia.DCF.Model.IrregularRate":
                    typeName = "MireNix.Model.IrregularRate";
                    break;
                case "Calmevia.DCF.Model.LeaseBase":
                    typeName = "MireNix.Model.LeaseBase";
                    break;
                case "Calmevia.DCF.Model.LeaseSimple":
                    typeName = "MireNix.Model.LeaseSimple";
                    break;
                case "Calmevia.DCF.Model.LeaseComplex":
                    typeName = "MireNix.Model.LeaseComplex";
                    break;
                case "Calmevia.DCF.Model.CostInputStyleBase":
                    typeName = "MireNix.Model.CostInputStyleBase";
                    break;
                case "Calmevia.DCF.Model.CostInputAnnually":
                    typeName = "MireNix.Model.CostInputAnnually";
                    break;
                case "Calmevia.DCF.Model.CostInputMonthly":
                    typeName = "MireNix.Model.CostInputMonthly";
                    break;
                // LoanBase, Loan and EquityLoan each need a separate case even though they follow
                // the same pattern, because a base-class entry does not cover its derived names.
                case "Calmevia.DCF.Model.LoanBase":
                    typeName = "MireNix.Model.LoanBase";
                    break;
                case "Calmevia.DCF.Model.Loan":
                    typeName = "MireNix.Model.Loan";
                    break;
                case "Calmevia.DCF.Model.EquityLoan":
                    typeName = "MireNix.Model.EquityLoan";
                    break;
                case "Calmevia.DCF.Model.LoanParameters":
                    typeName = "MireNix.Model.LoanParameters";
                    break;
                case "Calmevia.DCF.Model.Equity":
                    typeName = "MireNix.Model.Equity";
                    break;
                case "Calmevia.DCF.Model.LoanPeriod":
                    typeName = "MireNix.Model.LoanPeriod";
                    break;
                case "Calmevia.DCF.Model.LoanRepayment":
                    typeName = "MireNix.Model.LoanRepayment";
                    break;
                case "Calmevia.DCF.Model.LoanPaymentSchedule":
                    typeName = "MireNix.Model.LoanPaymentSchedule";
                    break;
                case "Calmevia.DCF.Model.Period":
                    typeName = "MireNix.Model.Period";
                    break;
                case "Calmevia.DCF.Model.Person":
                    typeName = "MireNix.Model.Person";
                    break;
                case "Calmevia.DCF.Model.ProjectLedger":
                    typeName = "MireNix.Model.ProjectLedger";
                    break;
                case "Calmevia.DCF.Model.Rate":
                    typeName = "MireNix.Model.Rate";
                    break;
                case "Calmevia.DCF.Model.RateProfile":
                    typeName = "MireNix.Model.RateProfile";
                    break;
                case "Calmevia.DCF.Model.SCurveProfile":
                    typeName = "MireNix.Model.SCurveProfile";
                    break;
                // The recurrence hierarchy, covering its pattern, range and style families, maps
                // one-to-one into MireNix.Model.
                case "Calmevia.DCF.Model.RecurrenceBase":
                    typeName = "MireNix.Model.RecurrenceBase";
                    break;
                case "Calmevia.DCF.Model.RecurrenceEvery":
                    typeName = "MireNix.Model.RecurrenceEvery";
                    break;
                case "Calmevia.DCF.Model.RecurrenceEveryDay":
                    typeName = "MireNix.Model.RecurrenceEveryDay";
                    break;
                case "Calmevia.DCF.Model.RecurrenceWeekDay":
                    typeName = "MireNix.Model.RecurrenceWeekDay";
                    break;
                case "Calmevia.DCF.Model.RecurrenceWorkDay":
                    typeName = "MireNix.Model.RecurrenceWorkDay";
                    break;
                case "Calmevia.DCF.Model.RecurrenceEveryWeek":
                    typeName = "MireNix.Model.RecurrenceEveryWeek";
                    break;
                case "Calmevia.DCF.Model.RecurrenceEveryMonth":
                    typeName = "MireNix.Model.RecurrenceEveryMonth";
                    break;
                case "Calmevia.DCF.Model.RecurrenceEveryYear":
                    typeName = "MireNix.Model.RecurrenceEveryYear";
                    break;
                case "Calmevia.DCF.Model.RecurrenceCycle":
                    typeName = "MireNix.Model.RecurrenceCycle";
                    break;
                case "Calmevia.DCF.Model.RecurrenceCycleMonthly":
                    typeName = "MireNix.Model.RecurrenceCycleMonthly";
                    break;
                case "Calmevia.DCF.Model.RecurrenceCycleYearly":
                    typeName = "MireNix.Model.RecurrenceCycleYearly";
                    break;
                case "Calmevia.DCF.Model.RecurrencePatternBase":
                    typeName = "MireNix.Model.RecurrencePatternBase";
                    break;
                case "Calmevia.DCF.Model.RecurrencePatternDaily":
                    typeName = "MireNix.Model.RecurrencePatternDaily";
                    break;
                case "Calmevia.DCF.Model.RecurrencePatternWeekly":
                    typeName = "MireNix.Model.RecurrencePatternWeekly";
                    break;
                case "Calmevia.DCF.Model.RecurrencePatternMonthly":
                    typeName = "MireNix.Model.RecurrencePatternMonthly";
                    break;
                case "Calmevia.DCF.Model.RecurrencePatternYearly":
                    typeName = "MireNix.Model.RecurrencePatternYearly";
                    break;
                case "Calmevia.DCF.Model.RecurrenceRangeBase":
                    typeName = "MireNix.Model.RecurrenceRangeBase";
                    break;
                case "Calmevia.DCF.Model.RecurrenceRangeEndDateAtProjectStop":
                    typeName = "MireNix.Model.RecurrenceRangeEndDateAtProjectStop";
                    break;
                case "Calmevia.DCF.Model.RecurrenceRangeEndAfter":
                    typeName = "MireNix.Model.RecurrenceRangeEndAfter";
                    break;
                case "Calmevia.DCF.Model.RecurrenceRangeEndDateAtTransactionStop":
                    typeName = "MireNix.Model.RecurrenceRangeEndDateAtTransactionStop";
                    break;
                case "Calmevia.DCF.Model.RecurrenceStyleBase":
                    typeName = "MireNix.Model.RecurrenceStyleBase";
                    break;
                case "Calmevia.DCF.Model.RecurrenceStyleFixed":
                    typeName = "MireNix.Model.RecurrenceStyleFixed";
                    break;
                case "Calmevia.DCF.Model.RecurrenceStyleTakeUpRate":
                    typeName = "MireNix.Model.RecurrenceStyleTakeUpRate";
                    break;
                case "Calmevia.DCF.Model.RecurrenceStyleIrregular":
                    typeName = "MireNix.Model.RecurrenceStyleIrregular";
                    break;
                case "Calmevia.DCF.Model.RecurrenceStyleSCurve":
                    typeName = "MireNix.Model.RecurrenceStyleSCurve";
                    break;
                case "Calmevia.DCF.Model.RecurrenceStyleLease":
                    typeName = "MireNix.Model.RecurrenceStyleLease";
                    break;
                // S-curve and sensitivity types map the same way. SensitivityCollection and its
                // property descriptor go to MireNix.Model, not to the Brivero namespace used for
                // the collections above.
                case "Calmevia.DCF.Model.SCurveBase":
                    typeName = "MireNix.Model.SCurveBase";
                    break;
                case "Calmevia.DCF.Model.SCurveMathematical":
                    typeName = "MireNix.Model.SCurveMathematical";
                    break;
                case "Calmevia.DCF.Model.SCurvePyramid":
                    typeName = "MireNix.Model.SCurvePyramid";
                    break;
                case "Calmevia.DCF.Model.SCurveDistribution":
                    typeName = "MireNix.Model.SCurveDistribution";
                    break;
                case "Calmevia.DCF.Model.SensitivityBase":
                    typeName = "MireNix.Model.SensitivityBase";
                    break;
                case "Calmevia.DCF.Model.SensitivityDisplay":
                    typeName = "MireNix.Model.SensitivityDisplay";
                    break;
                case "Calmevia.DCF.Model.SensitivityItem":
                    typeName = "MireNix.Model.SensitivityItem";
                    break;
                case "Calmevia.DCF.Model.SensitivityTimeItem":
                    typeName = "MireNix.Model.SensitivityTimeItem";
                    break;
                case "Calmevia.DCF.Model.Sensitivity":
                    typeName = "MireNix.Model.Sensitivity";
                    break;
                case "Calmevia.DCF.Model.SensitivityTable":
                    typeName = "MireNix.Model.SensitivityTable";
                    break;
                case "Calmevia.DCF.Model.SensitivityGraph":
                    typeName = "MireNix.Model.SensitivityGraph";
                    break;
                case "Calmevia.DCF.Model.SensitivityCollection":
                    typeName = "MireNix.Model.SensitivityCollection";
                    break;
                case "Calmevia.DCF.Model.SensitivityCollectionPropertyDescriptor":
                    typeName = "MireNix.Model.SensitivityCollectionPropertyDescriptor";
                    break;
                case "Calmevia.DCF.Model.State":
                    typeName = "MireNix.Model.State";
                    break;
                case "Calmevia.DCF.Model.Syndicate":
                    typeName = "MireNix.Model.Syndicate";
                    break;
                // Take-up rate, tax, time and transaction types, including the Gantt task, map
                // one-to-one into MireNix.Model.
                case "Calmevia.DCF.Model.TakeUpRateBase":
                    typeName = "MireNix.Model.TakeUpRateBase";
                    break;
                case "Calmevia.DCF.Model.TakeUpRateIncremental":
                    typeName = "MireNix.Model.TakeUpRateIncremental";
                    break;
                case "Calmevia.DCF.Model.TakeupRateVariable":
                    typeName = "MireNix.Model.TakeupRateVariable";
                    break;
                case "Calmevia.DCF.Model.TaxDutyManager":
                    typeName = "MireNix.Model.TaxDutyManager";
                    break;
                case "Calmevia.DCF.Model.TaxDutyEffectiveness":
                    typeName = "MireNix.Model.TaxDutyEffectiveness";
                    break;
                case "Calmevia.DCF.Model.TaxGST":
                    typeName = "MireNix.Model.TaxGST";
                    break;
                case "Calmevia.DCF.Model.TaxPeriod":
                    typeName = "MireNix.Model.TaxPeriod";
                    break;
                case "Calmevia.DCF.Model.TimePeriod":
                    typeName = "MireNix.Model.TimePeriod";
                    break;
                case "Calmevia.DCF.Model.TimePeriods":
                    typeName = "MireNix.Model.TimePeriods";
                    break;
                case "Calmevia.DCF.Model.TimeResult":
                    typeName = "MireNix.Model.TimeResult";
                    break;
                case "Calmevia.DCF.Model.Transaction":
                    typeName = "MireNix.Model.Transaction";
                    break;
                case "Calmevia.DCF.Model.TransactionSystem":
                    typeName = "MireNix.Model.TransactionSystem";
                    break;
                case "Calmevia.DCF.Model.GanttTask":
                    typeName = "MireNix.Model.GanttTask";
                    break;
                case "Calmevia.DCF.Model.TransactionTimeLink":
                    typeName = "MireNix.Model.TransactionTimeLink";
                    break;
                case "Calmevia.DCF.Model.TransactionTimeLinks":
                    typeName = "MireNix.Model.TransactionTimeLinks";
                    break;
                case "Calmevia.DCF.Model.TransactionPeriod":
                    typeName = "MireNix.Model.TransactionPeriod";
                    break;
                case "Calmevia.DCF.Model.UnitNumber":
                    typeName = "MireNix.Model.UnitNumber";
                    break;
                case "Calmevia.DCF.Model.Week":
                    typeName = "MireNix.Model.Week";
                    break;
                case "Calmevia.DCF.Model.WorkingDay":
                    typeName = "MireNix.Model.WorkingDay";
                    break;
                // Report types change namespace as well: they lived in Calmevia.DCF.Model but map
                // to MireNix.Reporting, so Calmevia.DCF.Model.Report becomes
                // MireNix.Reporting.Report.
                case "Calmevia.DCF.Model.Report":
                    typeName = "MireNix.Reporting.Report";
                    break;
                case "Calmevia.DCF.Model.SummaryReport":
                    typeName = "MireNix.Reporting.SummaryReport";
                    break;
                case "Calmevia.DCF.Model.DCFReport":
                    typeName = "MireNix.Reporting.DCFReport";
                    break;
                case "Calmevia.DCF.Model.PerformanceIndicatersReport":
                    typeName = "MireNix.Reporting.PerformanceIndicatersReport";
                    break;
                case "Calmevia.DCF.Model.ReportCollection":
                    typeName = "MireNix.Reporting.ReportCollection";
                    break;
                case "Calmevia.DCF.Model.ReportGroupTotal":
                    typeName = "MireNix.Reporting.ReportGroupTotal";
                    break;
                case "Calmevia.DCF.Model.ReportGroup":
                    typeName = "MireNix.Reporting.ReportGroup";
                    break;
                case "Calmevia.DCF.Model.ReportLine":
                    typeName = "MireNix.Reporting.ReportLine";
                    break;
                case "Calmevia.DCF.Model.ReportItem":
                    typeName = "MireNix.Reporting.ReportItem";
                    break;
                case "Calmevia.DCF.Model.ReportItemCollection":
                    typeName = "MireNix.Reporting.ReportItemCollection";
                    break;
                case "Calmevia.DCF.Model.ReportMaster":
                    typeName = "MireNix.Reporting.ReportMaster";
                    break;
                case "Calmevia.DCF.Model.ReportUserDefinedUnit":
                    typeName = "MireNix.Reporting.ReportUserDefinedUnit";
                    break;
                case "Calmevia.DCF.Model.ReportStyle":
                    typeName = "MireNix.Reporting.ReportStyle";
                    break;
                case "Calmevia.DCF.Model.ReportStyleCollection":
                    typeName = "MireNix.Reporting.ReportStyleCollection";
                    break;

                #endregion
                #region - Types without a mapping -  
                // Names in this region match a case but assign nothing, so GetTypeName returns the
                // empty string it started with and BindToType cannot resolve them. Unlike an
                // unlisted name, they are never looked up under their old name.
                case "Calmevia.IRegister":
                    break;
                case "Calmevia.IRegisterCollection":
                    break;
                case "Calmevia.Financial.IGSTTotal":
                    break;
                case "Calmevia.ICalmeviaItem":
                    break;
                case "Calmevia.Encryption":
                    break;
                case "Calmevia.DCF.IProperties":
                    break;
                case "Calmevia.DCF.IRegisterControl":
                    break;
                case "Calmevia.DCF.Model.ICommonAssumptions":
                    break;
                case "Calmevia.Financial.Ledger.ICashTotals":
                    break;
                case "Calmevia.DCF.Model.MainApplicationDCF":
                    break;
                case "Calmevia.Financial.IAccount":
                    break;
                case "Calmevia.Financial.ITotal":
                    break;
                case "Calmevia.Financial.Calculations.ICalculate":
                    break;
                case "Calmevia.DCF.Model.DerivedCollectionEditor":
                    break;
                case "Calmevia.Financial.Calculations.IStaticResults":
                    break;
                case "Calmevia.Financial.Ledger.ICummulativeCashFlow":
                    break;
                case "Calmevia.Financial.Calculations.IAccountingRatios":
                    break;
                case "Calmevia.Financial.Ledger.IRetailTradingStatement":
                    break;
                case "Calmevia.Financial.Calculations.IAccountingRates":
                    break;
                case "Calmevia.DCF.Events.EventArgsProjectDateModified":
                    break;
                case "Calmevia.Financial.Calculations.IStandardTimeBasedResults":
                    break;
                case "Calmevia.Financial.Calculations.ICashTimeBasedResults":
                    break;
                case "Calmevia.Financial.Ledger.ICash":
                    break;
                case "Calmevia.Financial.Ledger.IAccural":
                    break;
                case "Calmevia.Financial.Ledger.IKnownAccounts":
                    break;
                case "Calmevia.Financial.Ledger.IProfitAndLoss":
                    break;
                case "Calmevia.DCF.Events.DescriptionEventArgs":
                    break;
                case "Calmevia.Financial.Ledger.INonRetailTradingStatement":
                    break;
                case "Calmevia.Financial.Ledger.IBalanceSheet":
                    break;
                case "Calmevia.Financial.Ledger.IKnowAccountTotals":
                    break;
                case "Calmevia.Financial.Ledger.IOtherCashAccounts":
                    break;
                case "Calmevia.DCF.Events.EventArgsProjectSelected":
                    break;
                case "Calmevia.Financial.Report.IReport":
                    break;
                case "Calmevia.DCF.Model.CommonSettings":
                    break;
                case "Calmevia.CalmeviaDCFConverter":
                    break;
                case "Calmevia.Messages":
                    break;
                #endregion
                // Any name not listed, such as a generic name that mentions the old namespace only
                // inside its type arguments, is returned exactly as it came. BindToType then
                // resolves it in the executing assembly.
                default:
                    typeName = inputTypeName;
                    break;
            }
            // The result never carries an assembly part; BindToType appends one before the lookup.
            return typeName;

        }
    }
}
