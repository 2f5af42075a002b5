/*
 * Typed list of EquityLoan items over the base collection, whose insert, set and remove hooks keep
 * each item's parent link and event relays in step with membership.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the funders of an equity.
	/// </summary>
	[Serializable()]
	[Description("Contains the funders of an equity.")]
	[CategoryAttribute("Details")]
	public class EquityLoanCollection : BriveroBaseCollection
	{
		public EquityLoan this[int index]
		{
			get { return (EquityLoan)List[index]; }
			set { List[index] = value; }
		}

		public EquityLoanCollection()
		{
		}

		public int Add(EquityLoan value)
		{
			return List.Add(value);
		}

		public void Remove(EquityLoan value)
		{
			// Goes through CollectionBase, which throws ArgumentException when the item is absent;
			// otherwise the base hook drops the item's event subscriptions.
			List.Remove(value);
		}

		public bool Contains(EquityLoan value)
		{
			return List.Contains(value);
		}

		public int IndexOf(EquityLoan value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		protected EquityLoanCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
