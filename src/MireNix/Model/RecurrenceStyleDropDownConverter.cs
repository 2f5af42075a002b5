using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MireNix.Model
{
	/// <summary>
	/// Offers the recurrence styles of a transaction in the property grid; picking one replaces
	/// the recurrence with a fresh style of that kind. The labels are the styles' ToString.
	/// </summary>
	internal class RecurrenceStyleDropDownConverter : ExpandableObjectConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// These labels are compared verbatim in ConvertFrom.
			return new StandardValuesCollection(new string[] { "Fixed Pattern", "Irregular Pattern", "S-Curve", "Take-up Rate", "Lease" });
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if (t == typeof(string))
				return true;
			return base.CanConvertFrom(context, t);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			try
			{
				if (value is string)
				{
					string style = value.ToString();
					if (style == "Fixed Pattern")
						return new RecurrenceStyleFixed();
					else if (style == "Irregular Pattern")
						return new RecurrenceStyleIrregular();
					else if (style == "S-Curve")
						return new RecurrenceStyleSCurve();
					else if (style == "Take-up Rate")
						return new RecurrenceStyleTakeUpRate();
					else if (style == "Lease")
						return new RecurrenceStyleLease();

					throw new ArgumentException("Can not convert '" + style + "' to type RecurrenceStyleBase");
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
