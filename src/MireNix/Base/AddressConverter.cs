using System;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Drawing.Design;

using MireNix.Model;
using C1.Win.C1FlexGrid;

namespace MireNix.Base
{
	internal class AddressConverter : ExpandableObjectConverter
	{

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			try
			{
				if (t == typeof(string))
				{
					return true;
				}
				return base.CanConvertFrom(context, t);
			}
			catch (Exception x)
			{
				System.Windows.Forms.MessageBox.Show("Cannot connvert data: " + x.Message);
				return false;
			}
		}

		public override object ConvertFrom
			(
			ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value
			)
		{
			try
			{
				if (value is string)
				{
					try
					{
						string s = (string)value;
						// Expects "Street,City,State". With fewer than three parts an index
						// throws, the inner catch swallows it, and the ArgumentException follows.
						string[] v = s.Split(",".ToCharArray());
						if (v.GetLength(0) > 0)
							return new Address()
							{
								Street = v[0].Trim(),
								City = v[1].Trim(),
								State = v[2].Trim()
							};
					}
					catch
					{
					}
					throw new ArgumentException("Can not convert '" +
						(string)value + "' to type Address");
				}
				return base.ConvertFrom(context, culture, value);
			}
			catch (Exception x)
			{
				// Errors are shown to the user and then rethrown so the previous value is kept.
				System.Windows.Forms.MessageBox.Show("Cannot convert: " + x.Message);
				throw;
			}
		}
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			try
			{
				// Convert Address object to a string by concating the 3 element and
				// comma delimiting it.
				if ((destinationType == typeof(string)) && (value is Address))
				{
					Address address = (Address)value;
					// Output uses ", " as the separator; parsing it back trims the spaces
					// from City and State.
					return address.Street + ", " + address.City + ", " + address.State;
				}
				return base.ConvertTo(context, culture, value, destinationType);
			}
			catch (Exception x)
			{
				System.Windows.Forms.MessageBox.Show("Cannot convert: " + x.Message);
				return null;
			}
		}
	}
}
