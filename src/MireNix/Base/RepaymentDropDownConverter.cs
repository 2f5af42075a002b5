/*
 * Lets a loan repayment's amount switch between four kinds of cost: a dollar amount, a percentage
 * of another item, a percentage of the loan facility and a percentage of cash flow. ConvertFrom
 * casts context.Instance to LoanRepayment before matching the label, then builds a new cost
 * object. Only the facility option is linked to anything, getting the repayment's parent loan as
 * its reference.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;

namespace MireNix.Base
{
    class RepaymentDropDownConverter : ExpandableObjectConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            // These labels are compared literally in ConvertFrom, so editing one requires editing
            // the matching branch.
            return new StandardValuesCollection(
                new string[]{
                        CommonSettings.strDOLLAR, 
                        "%Of", 
                        "%OfFacility", 
                        "%OfCashFlow"
                }                
                );
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            try
            {
                if (t == typeof(string))
                    return true;
                return base.CanConvertFrom(context, t);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return false;
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
                                           System.Globalization.CultureInfo culture, object value)
        {
            try
            {
                if (value is string)
                {
                    try
                    {

                        // This cast runs before any label test, so a non-LoanRepayment instance
                        // fails every option, even the dollar one, and ends in a message box with
                        // a null result.
                        LoanRepayment loanRepayment = (LoanRepayment)context.Instance;

                        string costtype = value.ToString();
                        if (costtype == CommonSettings.strDOLLAR)
                        {                            
                            CostDollar CostDollar = new CostDollar();
                            return CostDollar;
                        }
                        else if (costtype == "%Of")
                        {
                            // The label here is "%Of", not the "% of" of the cost list, so that
                            // text typed here falls through and becomes a CostDollar.
                            CostPercentageOf CostPercentageOf = new CostPercentageOf();
                            return CostPercentageOf;
                        }                        
                        else if (costtype == "%OfFacility")
                        {
                            CostPercentageFacility CostPercentageFacility = new CostPercentageFacility();
                            // The repayment's parent must be a Loan or the cast throws; a null
                            // parent leaves loanRef null.
                            CostPercentageFacility.loanRef = (Loan)loanRepayment.parent;
                            return CostPercentageFacility;   
                               }
                        else if (costtype == "%OfCashFlow")
                            {
                                CostPercentageCashFlow CostPercentageCashFlow = new CostPercentageCashFlow();
                                return CostPercentageCashFlow;                               
                            }
                        else
                            return new CostDollar();
                    }
                    catch
                    {
                    }

                    throw new ArgumentException(
                        "Can not convert '" + (string)value + "' to type Account");
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // Errors end in a null result rather than a rethrow, unlike the lookup converters
                // such as the rate and state ones.
                return null;
            }
        }

    }
}
