/*
 * Type converter for a cost's unit number field in the property grid. The drop-down lists the
 * UnitNumbers of the cost's root Project, and typed strings are looked up in that same collection
 * through GetItem. Each failure shows a message box first; a failed list yields null, while a
 * failed conversion is rethrown. Non-string input goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;

using System.Drawing.Design;
using System.Windows.Forms;

namespace MireNix.Base
{
    class UnitNumberDropDownConverter : TypeConverter
    {
        // Indicates this converter provides a list of 
        // standard values.
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return (true);
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type t)
        {
            try
            {
                // Accepting strings lets the grid hand typed text to ConvertFrom for lookup.
                if (t == typeof(string))
                    return (true);
                else
                    return (base.CanConvertFrom(context, t));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return false;
            }
        }

        // Supplies the standard values collection: the unit numbers of the project.
        public override StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            try
            {
     
                // Cost's rootParent is cast to Project; a root that is not a Project throws
                // InvalidCastException, which the catch turns into a message and a null list.
                return new StandardValuesCollection(((Project)((Model.Cost)context.Instance).rootParent).UnitNumbers);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                return null;
            }

        }


        /// <summary>
        /// Looks the string up in the project's UnitNumbers; if the lookup throws, an
        /// ArgumentException is raised, shown as a message, and rethrown.
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
      object value)
        {
            try
            {
                if (value is string)
                {
                    try
                    {
                        Project p = (Project)((Model.Cost)context.Instance).rootParent;
                        // The typed text goes to GetItem as is, e.g. " U12" keeps its leading
                        // space; no trimming or case change is applied.
                        return p.UnitNumbers.GetItem(value.ToString());
                    }

                    catch
                    { }
                    // The inner catch drops the original exception, so the message shows only this
                    // text, e.g. "Can not convert 'U12' to type Unit Number".
                    throw new ArgumentException("Can not convert '" + (string)value + "' to type Unit Number");

                }
                else
                    return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // throw keeps the ArgumentException and its stack trace for the caller.
                throw;
            }
        }


    }
}
