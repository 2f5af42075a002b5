using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brivero.DCF;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// One dated cash amount of a transaction: the date it is paid, the amount paid and, for
	/// stock items, the whole units the amount stands for. The consumption tax in force on the
	/// payment date is kept with it, so the tax on the amount follows the amount when it is
	/// escalated or spread afterwards.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class TransactionPeriod : BriveroBaseClass
	{
		#region variables
		internal DateTime paymentDate;
		internal decimal paymentAmount;

		/// <summary>
		/// Units of a stock item carried by this payment; 0 when the payment is not counted in
		/// units.
		/// </summary>
		internal int numberUnit;

		/// <summary>
		/// Consumption tax rate and type in force on the payment date; null when no tax applies.
		/// </summary>
		internal ConsumptionTax consumptionTax;
		#endregion

		#region Constructors
		public TransactionPeriod()
		{
		}

		/// <summary>
		/// A payment of amount on date. The consumption rate is the one the tax holds for that
		/// date; with no tax, or no rate for the date, the payment carries no tax.
		/// </summary>
		public TransactionPeriod(TaxGST taxGST, DateTime date, decimal amount, ConsumptionTypeEnum conType)
		{
			paymentDate = date;
			paymentAmount = amount;

			if (taxGST != null && taxGST.taxRates != null)
			{
				RateProfile rateProfile = taxGST.CurrentConsumptionRate(date);
				if (rateProfile != null)
				{
					consumptionTax = new ConsumptionTax(rateProfile, conType);
				}
			}
		}
		#endregion

		#region Properties
		[Description("Date the amount is paid.")]
		[Category("Details")]
		public DateTime PaymentDate
		{
			get { return paymentDate; }
			// Plain setters: the owning transaction moves or rewrites its periods in loops and
			// recalculates once afterwards.
			set { paymentDate = value; }
		}

		[Description("Amount paid on the payment date.")]
		[Category("Details")]
		public decimal PaymentAmount
		{
			get { return paymentAmount; }
			set { paymentAmount = value; }
		}

		[Description("Units carried by this payment.")]
		[Category("Details")]
		public int NumberUnit
		{
			get { return numberUnit; }
			set { numberUnit = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Consumption tax on the payment amount; zero when the payment carries no tax.
		/// </summary>
		public decimal TotalConsumptionTax()
		{
			if (consumptionTax == null || consumptionTax.rateProfile == null)
			{
				return decimal.Zero;
			}
			return consumptionTax.TaxableAmount(paymentAmount);
		}

		/// <summary>
		/// Payment amount when the payment date lies between start and stop, both included;
		/// zero otherwise.
		/// </summary>
		public decimal Total(DateTime start, DateTime stop)
		{
			if (paymentDate >= start && paymentDate <= stop)
			{
				return paymentAmount;
			}
			return decimal.Zero;
		}

		public override string ToString()
		{
			return paymentDate.ToShortDateString() + " " + paymentAmount.ToString("C");
		}

		public override string ClassName()
		{
			return "Transaction Period";
		}
		#endregion

		#region Serialization
		protected TransactionPeriod(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			string name = this.GetType().Name.ToString();

			try
			{
				paymentDate = info.GetDateTime("TransactionPeriodPaymentDate");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + name + " - PaymentDate' : " + e.Message.ToString());
			}

			try
			{
				paymentAmount = info.GetDecimal("TransactionPeriodPaymentAmount");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + name + " - PaymentAmount' : " + e.Message.ToString());
			}

			try
			{
				numberUnit = info.GetInt32("TransactionPeriodNumberUnit");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + name + " - NumberUnit' : " + e.Message.ToString());
			}

			try
			{
				consumptionTax = (ConsumptionTax)info.GetValue("TransactionPeriodConsumptionTax", typeof(ConsumptionTax));
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + name + " - ConsumptionTax' : " + e.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			string name = this.GetType().Name.ToString();

			try
			{
				info.AddValue("TransactionPeriodPaymentDate", paymentDate);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - PaymentDate' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - PaymentDate' : " + e.Message.ToString());
			}

			try
			{
				info.AddValue("TransactionPeriodPaymentAmount", paymentAmount);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - PaymentAmount' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - PaymentAmount' : " + e.Message.ToString());
			}

			try
			{
				info.AddValue("TransactionPeriodNumberUnit", numberUnit);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - NumberUnit' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - NumberUnit' : " + e.Message.ToString());
			}

			try
			{
				info.AddValue("TransactionPeriodConsumptionTax", consumptionTax);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - ConsumptionTax' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - ConsumptionTax' : " + e.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
