/*
 * Supplies a property-grid collection editor that limits which item classes can be added to each
 * known collection, and cleans up project links when a work breakdown item is removed.
 * CreateNewItemTypes hands off to a switch on the collection's type name, which builds the list of
 * addable types. DestroyInstance takes each transaction of a removed WorkBreakDown whose parent is
 * a Project out of that project. It then refreshes the project windows and lets the base editor
 * finish the removal.
 */
using System;

using System.ComponentModel.Design;
using System.Windows.Forms;

using MireNix.Model;
using MireNix.Ledger;
using MireNix.Reporting;

namespace MireNix.Base
{
    public class DerivedCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// t is the collection type that the base class keeps; CreateableDutyObjects later switches
        /// on its Name.
        /// </summary>
        public DerivedCollectionEditor(Type t)
            : base(t)
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            // The base editor creates the first listed type when Add is clicked and offers any
            // further types through the Add button's drop-down.
            Type [] returnedTypes = CreateableDutyObjects();
            return returnedTypes;
        }

        /// <summary>
        /// Matches on the collection type's Name only, so renaming a collection class silently
        /// drops it to the empty case. Any other collection gets an empty array, leaving no item
        /// kinds to add. The base constructor calls this before a constructor of this class could
        /// set a field, so the switch reads the collection type that the base class holds.
        /// </summary>
        private Type[] CreateableDutyObjects()
        {
            Type[] returnedTypes = new Type[0];

            // Example: a collection class named WBSCollection yields one type, WorkBreakDown,
            // while AccountCollection yields three with WorkBreakDown listed first.
            switch (CollectionType.Name)
            {
                case "LoanCollection":
                    returnedTypes = new Type[2];
                    // Each Type comes from building a throwaway instance, so these constructors
                    // run every time the list is built and must succeed with no arguments.
                    returnedTypes[0] = new Loan().GetType();
                    returnedTypes[1] = new Equity().GetType();
                    break;
                case "EquityLoanCollection":
                    returnedTypes = new Type[1];
                    returnedTypes[0] = new EquityLoan().GetType();
                    break;
                case "DutyCollection":
                    returnedTypes = new Type[1];
                    returnedTypes[0] = new Model.DutiablePercentage().GetType();
                    break;
                case "AccountCollection":
                    returnedTypes = new Type[3];
                    returnedTypes[0] = new Ledger.WorkBreakDown().GetType();
                    returnedTypes[1] = new Ledger.Account().GetType();
                    returnedTypes[2] = new Ledger.AccountClass().GetType();
                    break;
                case "WBSCollection":
                    returnedTypes = new Type[1];
                    returnedTypes[0] = new Ledger.WorkBreakDown().GetType();
                    break;
                case "ReportItemCollection":
                    returnedTypes = new Type[2];
                    returnedTypes[0] = new Reporting.ReportLine().GetType();
                    returnedTypes[1] = new Reporting.ReportGroup().GetType();
                    break;
                case "IrregularCollection":
                    returnedTypes = new Type[3];
                    returnedTypes[0] = new Model.IrregularPercentage().GetType();
                    returnedTypes[1] = new Model.IrregularRate().GetType();
                    returnedTypes[2] = new Model.IrregularDollar().GetType();
                    break;
                case "SensitivityCollection":
                    returnedTypes = new Type[3];
                    returnedTypes[0] = new Model.SensitivityDisplay().GetType();
                    returnedTypes[1] = new Model.SensitivityTimeItem().GetType();
                    returnedTypes[2] = new Model.SensitivityItem().GetType();
                    break;
            }

            return returnedTypes;
        }

        /// <summary>
        /// Removal is allowed exactly when the base editor allows it.
        /// </summary>
        protected override bool CanRemoveInstance(object value)
        {
            return base.CanRemoveInstance(value);
        }

        protected override void DestroyInstance(object instance)
        {
            if (instance is MireNix.Ledger.WorkBreakDown)
            {
                // Walks from the last index down, so that if RemoveTransaction also drops the
                // transaction from this list, the indexes still to be visited do not shift.
                for (int i = ((MireNix.Ledger.WorkBreakDown)instance).Transactions.Count - 1; 0 <= i; i--)
                {
                    Project proj = null;
                    MireNix.Model.Transaction trans = ((MireNix.Ledger.WorkBreakDown)instance).Transactions[i];
                    // Transactions whose parent is not a Project are left in place.
                    if (trans.parent is MireNix.Base.Project)
                    {
                        proj = (MireNix.Base.Project)(trans.parent);
                    }
                    if (proj != null)
                    {
                        proj.RemoveTransaction(trans);
                    }
                }
                // The refresh runs once, after all transactions are detached; a failure here is
                // only reported, so base.DestroyInstance below still runs.
                try
                {
                    BriveroState.Shell.RefreshProjectWindows();
                }
                catch (Exception exc)
                {
                    MireNix.Base.BriveroState.MessageDisplay.ErrorMessageGeneral(exc);
                }
            }
            // Runs for every removed instance, work breakdown or not.
            base.DestroyInstance(instance);
        }
    }
}
