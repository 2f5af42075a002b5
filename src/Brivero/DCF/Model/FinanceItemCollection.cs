/*
 * Typed list of FinanceItem entries; all behaviour comes from the base collection, so an added
 * item gets the parent link and passes its events on unless CanEventsBeRegistered is false.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the amounts a financier funds.
	/// </summary>
	[Serializable()]
	[Description("Contains the amounts a financier funds.")]
	[CategoryAttribute("Details")]
	public class FinanceItemCollection : BriveroBaseCollection
	{
		public FinanceItem this[int index]
		{
			get { return (FinanceItem)List[index]; }
			// Setting replaces the entry: the base unsubscribes the old item, then links and
			// registers the new one.
			set { List[index] = value; }
		}

		public FinanceItemCollection()
		{
		}

		public int Add(FinanceItem value)
		{
			return List.Add(value);
		}

		public void Remove(FinanceItem value)
		{
			List.Remove(value);
		}

		public bool Contains(FinanceItem value)
		{
			return List.Contains(value);
		}

		public int IndexOf(FinanceItem value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		protected FinanceItemCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
