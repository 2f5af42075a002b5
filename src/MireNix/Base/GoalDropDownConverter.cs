/*
 * Offers the goals held in CommonSettings as a drop-down and maps a chosen name back to its Goal
 * object. Both the list and the lookup cast context.Instance to CommonSettings, so the converter
 * only serves properties of that settings object.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;

namespace MireNix.Base
{
    class GoalDropDownConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection
                   GetStandardValues(ITypeDescriptorContext context)
        {
            // This method has no catch, so a wrong instance type throws straight out to the
            // caller.
            return new StandardValuesCollection ((( CommonSettings )context.Instance).Goals);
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
                        // If GetItem or the cast to Goal throws, the empty catch hides it and the
                        // ArgumentException below is thrown instead.
                        return (Goal)(((CommonSettings)context.Instance).Goals.GetItem(value.ToString()));
                    }
                    catch
                    {
                    }
                    // The outer catch shows this to the user and rethrows it.
                    throw new ArgumentException(
                        "Can not convert '" + (string)value + "' to type Goal");
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // Rethrowing keeps the error visible to the caller after the message box.
                throw;
            }
        }
    }
}
