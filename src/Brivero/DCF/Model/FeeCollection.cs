using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the fees of a loan.
	/// </summary>
	[Serializable()]
	[Description("Contains the fees of a loan.")]
	[CategoryAttribute("Details")]
	public class FeeCollection : BriveroBaseCollection
	{
		public Fee this[int index]
		{
			get { return (Fee)List[index]; }
			set { List[index] = value; }
		}

		public FeeCollection()
		{
		}

		public int Add(Fee value)
		{
			return List.Add(value);
		}

		public void Remove(Fee value)
		{
			List.Remove(value);
		}

		public bool Contains(Fee value)
		{
			return List.Contains(value);
		}

		public int IndexOf(Fee value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// The fee payments worked out by CalculateFeeStructures (LoanPaymentSchedule items).
		/// </summary>
		internal ArrayList paymentSchedule = new ArrayList();

		/// <summary>
		/// Rebuilds the payment schedule of every fee from start, or from the fee's effective date
		/// when that is later, to stop.
		/// </summary>
		public void CalculateFeeStructures(DateTime start, DateTime stop)
		{
			paymentSchedule.Clear();
			foreach (Fee fee in List)
			{
				fee.CalcaluateFeeStructure(paymentSchedule, fee.effective > start ? fee.effective : start, stop);
			}
		}
		#region Serialize/Deserialize
		protected FeeCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
