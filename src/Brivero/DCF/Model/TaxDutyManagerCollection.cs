/*
 * Keeps the TaxDutyManager items of a state or region in the inherited List, passing every add,
 * remove, lookup and index call through unchanged and casting items back on read.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the taxes and duties of a state or region.
	/// </summary>
	[Serializable()]
	[Description("Contains the taxes and duties of a state or region.")]
	[CategoryAttribute("Details")]
	public class TaxDutyManagerCollection : BriveroBaseCollection
	{
		public TaxDutyManager this[int index]
		{
			// An item of another type in this slot makes the cast throw InvalidCastException.
			get { return (TaxDutyManager)List[index]; }
			set { List[index] = value; }
		}

		public TaxDutyManagerCollection()
		{
		}

		public int Add(TaxDutyManager value)
		{
			return List.Add(value);
		}

		public void Remove(TaxDutyManager value)
		{
			List.Remove(value);
		}

		public bool Contains(TaxDutyManager value)
		{
			return List.Contains(value);
		}

		public int IndexOf(TaxDutyManager value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		/// <summary>
		/// Loading hands everything to the base, since this type stores nothing extra.
		/// </summary>
		protected TaxDutyManagerCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
