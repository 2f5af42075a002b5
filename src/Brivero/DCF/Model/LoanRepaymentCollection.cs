/*
 * Typed list of LoanRepayment items; adding, replacing and removing pass through the base hooks
 * that keep each item's parent link and event subscriptions.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the repayments of a loan.
	/// </summary>
	[Serializable()]
	[Description("Contains the repayments of a loan.")]
	[CategoryAttribute("Details")]
	public class LoanRepaymentCollection : BriveroBaseCollection
	{
		public LoanRepayment this[int index]
		{
			get { return (LoanRepayment)List[index]; }
			set { List[index] = value; }
		}

		public LoanRepaymentCollection()
		{
		}

		public int Add(LoanRepayment value)
		{
			return List.Add(value);
		}

		public void Remove(LoanRepayment value)
		{
			List.Remove(value);
		}

		public bool Contains(LoanRepayment value)
		{
			return List.Contains(value);
		}

		public int IndexOf(LoanRepayment value)
		{
			return List.IndexOf(value);
		}
		#region Serialize/Deserialize
		/// <summary>
		/// Chains to the base constructor, which rebuilds the items from the stored count and
		/// per-item entries; no events flow until OnDeserialization calls Refresh.
		/// </summary>
		protected LoanRepaymentCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
