/*
 * A strongly typed wrapper for the TaxPeriod entries of a consumption tax, where each member
 * simply forwards to the inherited List and reads are cast back to TaxPeriod.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the tax periods of a consumption tax.
	/// </summary>
	[Serializable()]
	[Description("Contains the tax periods of a consumption tax.")]
	[CategoryAttribute("Details")]
	public class TaxPeriodCollection : BriveroBaseCollection
	{
		public TaxPeriod this[int index]
		{
			// Reading a slot that holds some other type throws InvalidCastException from this
			// cast.
			get { return (TaxPeriod)List[index]; }
			set { List[index] = value; }
		}

		public TaxPeriodCollection()
		{
		}

		public int Add(TaxPeriod value)
		{
			return List.Add(value);
		}

		public void Remove(TaxPeriod value)
		{
			List.Remove(value);
		}

		public bool Contains(TaxPeriod value)
		{
			return List.Contains(value);
		}

		public int IndexOf(TaxPeriod value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		/// <summary>
		/// Used on deserialisation; no fields of its own, so all state comes through the base.
		/// </summary>
		protected TaxPeriodCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
