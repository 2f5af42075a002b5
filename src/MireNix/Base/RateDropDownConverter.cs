/*
 * Offers the rates held in CommonSettings as a drop-down and resolves a picked name back to a
 * Rate. Both paths cast context.Instance to CommonSettings, so the converter serves only
 * properties on that settings object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;


namespace MireNix.Base
{
    class RateDropDownConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            // No catch here: a different instance type throws straight out to the caller.
            return new StandardValuesCollection ((( CommonSettings )context.Instance).Rates );
        }


        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            try
            {
                // Accepting string lets typed or picked names reach ConvertFrom.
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
                        // The lookup uses the text shown in the list.
                        return (Rate)(((CommonSettings)context.Instance).Rates.GetItem(value.ToString()));                        
                    }
                    catch
                    {
                    }
                    // Reached when the lookup or cast fails; the outer catch reports it and
                    // rethrows it.
                    throw new ArgumentException(
                        "Can not convert '" + (string)value + "' to type Rate");
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // Rethrowing after the message lets the caller see the failed conversion instead
                // of a null value.
                throw;
            }
        }
    }
}
