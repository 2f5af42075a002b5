/*
 * Lets a fee's cost be switched between a dollar amount and a percentage of a loan facility.
 * ConvertFrom reads the fee being edited from the grid context. For the facility option it sets
 * the new cost's loanRef to the loan that owns the fee, so the percentage refers to that loan.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;

namespace MireNix.Base
{
    class FeeDropDownConverter : ExpandableObjectConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(
                new string[]{
                        CommonSettings.strDOLLAR, // 0
                        "%OfFacility" // 1
                });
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

                        // The context instance must be a Fee; any other object makes this cast
                        // throw, so even the dollar option fails and ends in the ArgumentException
                        // below.
                        Fee fee = (Fee)context.Instance;

                        string costtype = value.ToString();
                        // Text matching neither label becomes a CostDollar without an error.
                        if (costtype == CommonSettings.strDOLLAR)
                        {
                            CostDollar CostDollar = new CostDollar();
                            return CostDollar;
                        }
                        else if (costtype == "%OfFacility")
                        {
                            CostPercentageFacility CostPercentageFacility = new CostPercentageFacility();
                            // The fee's parent must be a Loan; otherwise the cast throws and the
                            // edit ends in a message box and a null result.
                            CostPercentageFacility.loanRef = (Loan)fee.parent;
                            return CostPercentageFacility;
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
                return null;
            }
        }

    }
}
