/*
 * Holds the four parts of a master project's postal address, with each setter storing the text and
 * then calling TextItemChanged. ToString joins only the filled-in parts for display. Each part is
 * saved under its own key and read back separately. A missing key on load leaves that part empty
 * and writes a console note instead of failing the whole object.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// Postal address of a master project, edited in the property grid through AddressConverter
	/// as "Street, City, State".
	/// </summary>
	[Serializable]
	[Description("Where is this project located?")]
	[Category("Details")]
	[TypeConverter(typeof(AddressConverter))]
	public class Address : BriveroBaseClass
	{
		#region variables
		/// <summary>
		/// Field initialisers run before any constructor body, so every part starts empty and stays
		/// so if its key is missing when loading.
		/// </summary>
		protected string street = "";
		protected string city = "";
		protected string state = "";
		protected string country = "";
		#endregion

		public Address()
		{
		}

		#region Properties
		[Description("Street address.")]
		[Category("Details")]
		public string Street
		{
			get { return street; }
			// The field is set before TextItemChanged runs, so anything that call reaches already
			// sees the new text.
			set { street = value; TextItemChanged(); }
		}

		[Description("City or suburb.")]
		[Category("Details")]
		public string City
		{
			get { return city; }
			set { city = value; TextItemChanged(); }
		}

		[Description("State or region.")]
		[Category("Details")]
		public string State
		{
			get { return state; }
			set { state = value; TextItemChanged(); }
		}

		[Description("Country.")]
		[Category("Details")]
		public string Country
		{
			get { return country; }
			set { country = value; TextItemChanged(); }
		}
		#endregion

		/// <summary>
		/// The filled-in parts joined by ", " in postal order; empty parts are left out.
		/// </summary>
		public override string ToString()
		{
			string text = "";
			// The parts run in postal order; for example "A", "", "B" and null give "A, B", since
			// IsNullOrEmpty skips both empty and null parts.
			foreach (string part in new string[] { street, city, state, country })
			{
				if (!string.IsNullOrEmpty(part))
				{
					// A separator goes in only when text already holds a part, so there is no
					// leading or trailing comma.
					text += (text.Length > 0 ? ", " : "") + part;
				}
			}
			return text;
		}

		public override string ClassName()
		{
			return "Address";
		}

		#region Serialization
		/// <summary>
		/// Each key is read in its own try, so a SerializationException for one key is only logged
		/// and the remaining parts still load; other exception types are not caught here.
		/// </summary>
		protected Address(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			try { street = info.GetString("AddressStreet"); }
			catch (SerializationException e) { Console.WriteLine("Missing parameter : 'Address - Street' : " + e.Message.ToString()); }

			try { city = info.GetString("AddressCity"); }
			catch (SerializationException e) { Console.WriteLine("Missing parameter : 'Address - City' : " + e.Message.ToString()); }

			try { state = info.GetString("AddressState"); }
			catch (SerializationException e) { Console.WriteLine("Missing parameter : 'Address - State' : " + e.Message.ToString()); }

			try { country = info.GetString("AddressCountry"); }
			catch (SerializationException e) { Console.WriteLine("Missing parameter : 'Address - Country' : " + e.Message.ToString()); }
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base state is written first, then the four parts under keys that must match those
			// read in the constructor, or that part loads as empty.
			base.GetObjectData(info, context);

			try { info.AddValue("AddressStreet", street); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : 'Address - Street' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : 'Address - Street' : " + e.Message.ToString()); }

			try { info.AddValue("AddressCity", city); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : 'Address - City' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : 'Address - City' : " + e.Message.ToString()); }

			try { info.AddValue("AddressState", state); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : 'Address - State' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : 'Address - State' : " + e.Message.ToString()); }

			try { info.AddValue("AddressCountry", country); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : 'Address - Country' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : 'Address - Country' : " + e.Message.ToString()); }
		}

		/// <summary>
		/// Adds nothing to the base's post-deserialisation step.
		/// </summary>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
