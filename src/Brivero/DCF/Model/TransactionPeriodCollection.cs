using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using MireNix.Model;

namespace Brivero.DCF.Model
{
	/// <summary>
	/// Contains the dated amounts of a transaction.
	/// </summary>
	[Serializable()]
	[Description("Contains the dated amounts of a transaction.")]
	[CategoryAttribute("Details")]
	public class TransactionPeriodCollection : BriveroBaseCollection
	{
		public TransactionPeriod this[int index]
		{
			get { return (TransactionPeriod)List[index]; }
			set { List[index] = value; }
		}

		public TransactionPeriodCollection()
		{
		}

		public int Add(TransactionPeriod value)
		{
			return List.Add(value);
		}

		public void Remove(TransactionPeriod value)
		{
			List.Remove(value);
		}

		public bool Contains(TransactionPeriod value)
		{
			return List.Contains(value);
		}

		public int IndexOf(TransactionPeriod value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Adds a payment of amount on date, with the consumption tax in force on that date.
		/// </summary>
		public void AddTransaction(TaxGST taxGST, DateTime date, decimal amount, ConsumptionTypeEnum conType)
		{
			List.Add(new TransactionPeriod(taxGST, date, amount, conType));
		}

		/// <summary>
		/// The sum of the payment amounts.
		/// </summary>
		public decimal Total()
		{
			decimal total = 0;
			foreach (TransactionPeriod period in List)
			{
				total += period.paymentAmount;
			}
			return total;
		}

		/// <summary>
		/// The sum of the payment amounts paid from start to end, both included.
		/// </summary>
		public decimal Total(DateTime start, DateTime end)
		{
			decimal total = 0;
			foreach (TransactionPeriod period in List)
			{
				total += period.Total(start, end);
			}
			return total;
		}

		/// <summary>
		/// The sum of the consumption tax on the payments.
		/// </summary>
		public decimal TotalConsumptionTax()
		{
			decimal total = 0;
			foreach (TransactionPeriod period in List)
			{
				total += period.TotalConsumptionTax();
			}
			return total;
		}

		/// <summary>
		/// The sum of the consumption tax on the payments paid from start to end, both included.
		/// </summary>
		public decimal TotalConsumptionTax(DateTime start, DateTime end)
		{
			decimal total = 0;
			foreach (TransactionPeriod period in List)
			{
				if (period.paymentDate >= start && period.paymentDate <= end)
				{
					total += period.TotalConsumptionTax();
				}
			}
			return total;
		}
		#region Serialize/Deserialize
		protected TransactionPeriodCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
