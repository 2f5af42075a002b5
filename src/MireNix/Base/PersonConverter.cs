/*
 * Converts between a Person and the text "Last, First" in the property grid. ConvertFrom splits
 * the text at the first comma and trims both halves into a new Person. ConvertTo writes the same
 * format back, so a value shown in the grid can be edited and read back in.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using MireNix.Model;

namespace MireNix.Base
{
    class PersonConverter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
        {
            try
            {
                if (t == typeof(string)) return true;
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
                        string s = (string)value;
                        int i = s.IndexOf(',');
                        // Text without a comma skips this block and ends in the ArgumentException
                        // below.
                        if (i != -1)
                        {
                            string LastName = s.Substring(0, i);
                            // Example: "Smith, Jo" has length 9 and i = 5, so LastName is "Smith"
                            // and FirstName is Substring(6, 9 - 5 - 1 = 3) = " Jo", trimmed to
                            // "Jo"; any text after a second comma stays in the first name.
                            string FirstName = s.Substring(i + 1, s.Length - LastName.Length - 1);
                            Person p = new Person();
                            p.LastName = LastName.Trim();
                            p.FirstName = FirstName.Trim();
                            return p;

                        }
                    }
                    catch
                    {
                    }
                    // Any failure inside the inner try also lands here, so every bad string
                    // reaches the outer catch, is shown to the user, and is rethrown.
                    throw new ArgumentException(
                        "Can not convert '" + (string)value + "' to type Person");
                }
                return base.ConvertFrom(context, culture, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                throw;
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value, Type destinationType)
        {
            try
            {
                if (destinationType == typeof(string) && value is Person)
                {
                    Person p = (Person)value;
                    // Null or empty names still produce the comma and space between them.
                    return p.LastName + ", " + p.FirstName;
                }
                return base.ConvertTo(context, culture, value, destinationType);

            }
            catch (Exception ex)
            {
                MessageBox.Show("Cannot convert: " + ex.Message);
                // On failure the grid gets null instead of text.
                return null;
            }
        }
    }
}
