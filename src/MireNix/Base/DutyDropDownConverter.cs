using System;
using System.ComponentModel;
using Project=MireNix.Base.Project;
using System.Windows.Forms;
using MireNix.Model;

namespace MireNix.Base {
	/// <summary>
	/// Offers the taxes and duties of the project's state region as standard values.
	/// </summary>
	internal class DutyDropDownConverter : ExpandableObjectConverter {
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
			return true;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t) {
			if (t == typeof(string)) {
				return true;
			}

			return base.CanConvertFrom (context, t);
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
			try {
				// Requires the edited instance to be a Cost whose rootParent is a Project; any
				// failure is shown to the user and yields null.
				return new TypeConverter.StandardValuesCollection(((Project)((MireNix.Model.Cost)context.Instance).rootParent).StateRegion.taxesAndDuties);
			}
			catch (Exception ex) {
				MessageBox.Show("Cannot convert: " + ex.Message);
				return null;
			}
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			try {
				if (value is string) {
					// look up the tax or duty with the given name
					try {
						// Any exception from the lookup is dropped, so a failed name match always
						// ends in the ArgumentException below.
						return ((Project)((MireNix.Model.Cost)context.Instance).rootParent).StateRegion.taxesAndDuties.GetItem(value.ToString());
					}
					catch {}
					throw new ArgumentException("Can not convert '" + (string)value + "' to type TaxDutyManager");
				}

				return base.ConvertFrom (context, culture, value);
			}
			catch (Exception ex) {
				// Errors are shown here and then rethrown so the previous value is kept.
				MessageBox.Show("Cannot convert: " + ex.Message);
				throw;
			}
		}
	}
}
