/*
 * Offers a two-entry drop-down for a cost property, a dollar amount or a percentage-of cost, and
 * maps the chosen label to a new cost object of that kind. It follows the pattern of the cost
 * converter with a shorter list, and its GetStandardValues has no try because it only builds a
 * fixed array.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;

namespace MireNix.Base
{
    class FacilityDropDownConverter : ExpandableObjectConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            // These two labels must stay in step with the string comparisons in ConvertFrom.
            return new StandardValuesCollection(
                new string[]{
                        CommonSettings.strDOLLAR, "% of"}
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

                        string costtype = value.ToString();
                        // Any other text, including labels that the larger cost list offers, falls
                        // to the final else and becomes a CostDollar.
                        if (costtype == CommonSettings.strDOLLAR)
                        {
                            CostDollar CostDollar = new CostDollar();
                            return CostDollar;
                        }
                        else if (costtype == "% of")
                        {
                            CostPercentageOf CostPercentageOf = new CostPercentageOf();
                            return CostPercentageOf;
                        }
                        
                        else
                            return new CostDollar();
                    }
                    catch
                    {
                    }
                    // Reached only if a constructor throws; the outer catch turns it into a
                    // message box and a null result.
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
