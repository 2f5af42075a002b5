using System;
using System.ComponentModel;
using System.Reflection;

using Infragistics.Win.UltraWinEditors;

namespace Brivero
{
    /// <summary>
    /// Helpers for showing enums in the user interface.
    /// </summary>
    public static class CalmeviaEnum
    {
        /// <summary>
        /// Fills the combo with the values of enumType in value order, so that a SelectedIndex is
        /// the position of the value. Each item's data value is the enum value; its text is the
        /// value's Description attribute, or its name when it has none.
        /// </summary>
        public static void LoadEnumIntoComboItem(Type enumType, UltraComboEditor combo)
        {
            combo.Items.Clear();
            foreach (object value in Enum.GetValues(enumType))
            {
                string name = Enum.GetName(enumType, value);
                DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(
                    enumType.GetField(name), typeof(DescriptionAttribute));
                combo.Items.Add(value, description == null ? name : description.Description);
            }
        }
    }
}
