/*
 * Presents the state regions held in CommonSettings as a drop-down and resolves a chosen name back
 * to a State object. Both GetStandardValues and ConvertFrom cast context.Instance to
 * CommonSettings, so this converter only works on that settings object's properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;


namespace MireNix.Base
{
    class StateDropDownConverter : ExpandableObjectConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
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
         
        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            // Without a catch, a wrong instance type makes this throw straight out to the caller.
            return new StandardValuesCollection ((( CommonSettings )context.Instance).StateRegions );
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
                        // The lookup uses the entry's displayed text; a found item of another type
                        // makes the cast to State throw.
                        return (State)(((CommonSettings)context.Instance).StateRegions.GetItem(value.ToString()));
                    }
                    catch
                    {
                    }
                    // Lookup or cast failures end here and are then shown to the user and
                    // rethrown.
                    throw new ArgumentException(
                        "Can not convert '" + (string)value + "' to type Account");
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // The rethrow keeps a failed lookup visible to the caller instead of storing null.
                throw;
            }
        }
    }
}
