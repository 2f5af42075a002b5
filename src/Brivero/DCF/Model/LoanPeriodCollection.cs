/*
 * Typed list of LoanPeriod items over the base collection, which sets each added item's parent and
 * relays its events unless registration is turned off.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the drawdown periods of a loan.
	/// </summary>
	[Serializable()]
	[Description("Contains the drawdown periods of a loan.")]
	[CategoryAttribute("Details")]
	public class LoanPeriodCollection : BriveroBaseCollection
	{
		public LoanPeriod this[int index]
		{
			get { return (LoanPeriod)List[index]; }
			set { List[index] = value; }
		}

		public LoanPeriodCollection()
		{
		}

		public int Add(LoanPeriod value)
		{
			// Returns the index the item was placed at, which is the last one; CollectionBase
			// rejects a null value with ArgumentNullException.
			return List.Add(value);
		}

		public void Remove(LoanPeriod value)
		{
			List.Remove(value);
		}

		public bool Contains(LoanPeriod value)
		{
			return List.Contains(value);
		}

		public int IndexOf(LoanPeriod value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		protected LoanPeriodCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
