using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MireNix.Model
{
	/// <summary>
	/// Offers the take-up rate kinds in the property grid; picking one replaces the take-up rate
	/// with a fresh one of that kind. The labels are the kinds' ToString.
	/// </summary>
	internal class TakeUpRateDropDownConverter : ExpandableObjectConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(new string[] { "Incremental", "Variable" });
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
					string takeUp = value.ToString();
					if (takeUp == "Incremental")
						return new TakeUpRateIncremental();
					else if (takeUp == "Variable")
						return new TakeupRateVariable();

					throw new ArgumentException("Can not convert '" + takeUp + "' to type TakeUpRateBase");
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
