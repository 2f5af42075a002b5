/*
 * Property grid editor for a loan that opens a modal loan financing dialog. EditValue takes the
 * loan from the grid context, finds its root project, and stops with a message when the loan's
 * Syndicate or Equity parent does not fund from selected expenses. An OK result recalculates the
 * loan; in both the OK and cancel cases the incoming value is returned unchanged, so the grid
 * property itself never receives a new value from this editor.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Drawing.Design;
using DCF = Brivero.DCF;



namespace MireNix.Base
{
    class LoanExpensesEditor : UITypeEditor
    {
        /// <summary>
        /// A new dialog is created and disposed within each EditValue call.
        /// </summary>
        Views.ViewLoanFinancing viewLoanFinancing;
        /// <summary>
        /// Constructor of the LoanExpensesEditor class
        /// </summary>
        public LoanExpensesEditor()
        {
        }

        /// <summary>
        /// The editor is shown as a modal dialog.
        /// </summary>
        /// <param name="context">A format specifying context</param>
        /// <returns>An enumeration value</returns>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]

        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
              
                // The root parent may not be a Project; p then stays null and is passed to the
                // dialog as null.
                object o = ((Model.Loan)context.Instance).rootParent;

                Project p = null;
                if (o is Project)
                    p=(Project )((Model.Loan)context.Instance).rootParent;

                Model.Loan loan = ((Model.Loan)context.Instance);
                // Only Syndicate and Equity parents are checked; a loan with any other parent goes
                // straight to the dialog.
                if (loan.parent is Model.Syndicate && ((Model.Syndicate)loan.parent).FinanceFrom != DCF.FundFromEnum.SelectedExpenses)
                {
                    MessageBox.Show("This option is only available when syndicate property 'FinanceFrom' is set to 'Selected Expenses'", "Finance selected option.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return value;
                }
                else if (loan.parent is Model.Equity && ((Model.Equity)loan.parent).FundFrom != DCF.FundFromEnum.SelectedExpenses)
                {
                    MessageBox.Show("This option is only available when syndicate property 'FinanceFrom' is set to 'Selected Expenses'", "Finance selected option.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return value;
                }

                viewLoanFinancing = new Views.ViewLoanFinancing(p, loan);
                if (viewLoanFinancing.ShowDialog() == DialogResult.OK)
                {
                    // Recalculation runs only on OK; other dialog results leave the loan
                    // uncalculated here.
                    loan.Calculate();
                }
                viewLoanFinancing.Dispose();
                return value;
            }
           catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // Any failure, such as context.Instance not being a Loan (InvalidCastException) or
                // a null context, shows a message and returns null.
                return null;
            }
        }
    }
}
