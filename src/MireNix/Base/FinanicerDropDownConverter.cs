/*
 * Presents a project's financing entries as a drop-down and resolves a picked name back to a
 * Syndicate. The list and the lookup both read Financing from context.Instance cast to Project, so
 * the converter works only on properties of a Project.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;

namespace MireNix.Base
{
    class FinanicerDropDownConverter : ExpandableObjectConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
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

        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            try
            {
                
                // A non-Project instance makes the cast throw; the user then sees a message and
                // the grid gets no list.
                return new StandardValuesCollection (((Project)context.Instance).Financing);

            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return null;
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
                        // GetItem finds the entry by its displayed text; if the lookup or the cast
                        // to Syndicate throws, the empty catch hides it and the ArgumentException
                        // below is thrown instead.
                        return (Syndicate)(((Project)context.Instance).Financing.GetItem(value.ToString()));
                    }
                    catch
                    {
                    }
                    throw new ArgumentException(
                        "Can not convert '" + (string)value + "' to type Syndicate");
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // After the message the exception is rethrown, so the caller sees the failure
                // rather than a null value.
                throw;
            }
        }
    }
}
