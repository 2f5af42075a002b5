/*
 * Type converter for a transaction's task field in the property grid. Its drop-down lists the grid
 * nodes entered in the parent project's Gantt grid, and it reports that strings can be converted.
 * ConvertFrom never produces a value from a string; other source types go to the base
 * TypeConverter. Failures while building the list show a message and give a null list.
 */
using System;
using System.ComponentModel;

using System.Drawing.Design;
using System.Windows.Forms;

namespace MireNix.Base
{
    class TaskDropDownConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return (true);
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type t)
        {
            try
            {
                // Accepting strings lets typed text reach ConvertFrom, where it is rejected.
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

        public override StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            try
            {

     
                // Path is Transaction, then parent cast to Project, then gantt.Grid.GridStructure;
                // a parent that is not a Project fails the cast and lands in the catch.
                return new StandardValuesCollection(MireNix.Views.Extension.GridNodesEntered(((Project)((Model.Transaction)context.Instance).parent).gantt.Grid.GridStructure));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // Null is also what the base TypeConverter returns when it has no standard values.
                return null;
            }

        }


        /// <summary>
        /// A string value never converts here: the inner exception is swallowed and an
        /// ArgumentException follows, which the outer catch shows as a message and rethrows.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
      object value)
        {
            try
            {
                if (value is string)
                {
                    try
                    {
                        Project p = (Project)((Model.Transaction)context.Instance).parent;
                        throw new Exception("cannot find equivalent method");
                    }
                    catch
                    { }
                    // The message quotes the typed text, e.g. "Can not convert 'Stage 1' to type
                    // Account".
                    throw new ArgumentException("Can not convert '" + (string)value + "' to type Account");

                }
                else
                    return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // A bare throw passes the same exception on to the caller after the message box
                // closes.
                throw;
            }
        }


    }
}
