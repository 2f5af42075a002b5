/*
 * Models the payments of an irregular pattern, each made on its own date. IrregularBase holds the
 * date and turns a payment into a TransactionPeriod through Total, which calls the virtual
 * PaymentValue. The three subclasses override PaymentValue to choose a fixed amount, a fraction of
 * the value passed in, or a unit count times it. Every property setter stores its value and then
 * calls Calculate. For serialization, each class level first lets its base handle its keys, then
 * reads or writes its own field under a key prefixed with its class name; a missing key is logged
 * to the console and the field keeps a fallback.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brivero.DCF;
using MireNix.Base;

namespace MireNix.Model
{
	#region IrregularBase
	/// <summary>
	/// One payment of an irregular pattern, made on its own date. The kinds differ only in how the
	/// amount is found: a fixed dollar amount, a percentage of the cost, or a number of units at
	/// the cost's unit rate.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class IrregularBase : BriveroBaseItemClass
	{
		#region variables
		/// <summary>
		/// A new payment is due today. Writing this field directly skips the Calculate call that
		/// the PaymentDate setter makes.
		/// </summary>
		internal DateTime paymentDate = DateTime.Today;
		#endregion

		public IrregularBase()
		{
		}

		#region Properties
		[Description("On what date should this payment be made?")]
		[Category("Details")]
		public DateTime PaymentDate
		{
			get { return paymentDate; }
			set
			{
				paymentDate = value;
				// Calculate runs after the store, so it works from the new date.
				Calculate();
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Amount of this payment out of value, the amount the caller bases it on (the cost total,
		/// or the cost per unit for a rate). The base takes value as it is.
		/// </summary>
		public virtual decimal PaymentValue(decimal value)
		{
			// A plain IrregularBase pays the whole value it is given.
			return value;
		}

		/// <summary>
		/// The payment as a dated transaction period, carrying the consumption tax in force on the
		/// payment date.
		/// </summary>
		public TransactionPeriod Total(decimal value, TaxGST taxGST, ConsumptionTypeEnum conType)
		{
			// Virtual dispatch picks the subclass rule for the amount. For example, an
			// IrregularPercentage of 0.25 given a value of 40,000 yields a period of 10,000 on
			// paymentDate.
			return new TransactionPeriod(taxGST, paymentDate, PaymentValue(value), conType);
		}

		public virtual string ReportProjectDisplay()
		{
			// description is the inherited field, so the report line reads as the name followed by
			// the short date.
			return description + " on " + paymentDate.ToShortDateString();
		}

		public override string ToString()
		{
			return description;
		}

		public override string ClassName()
		{
			return "Irregular Payment";
		}
		#endregion

		#region Serialization
		protected IrregularBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The runtime type name is used, so a subclass being loaded shows its own name in the
			// log message.
			string name = this.GetType().Name.ToString();
			try
			{
				paymentDate = info.GetDateTime("IrregularBasePaymentDate");
			}
			catch (SerializationException e)
			{
				// An older stream without the date does not stop loading; the payment falls back
				// to today's date.
				paymentDate = DateTime.Today;
				Console.WriteLine("Missing parameter : '" + name + " - PaymentDate' : " + e.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base writes its keys first. The keys of each level carry their class name, so
			// fields of different levels never share a key.
			base.GetObjectData(info, context);

			string name = this.GetType().Name.ToString();
			try
			{
				info.AddValue("IrregularBasePaymentDate", paymentDate);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - PaymentDate' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - PaymentDate' : " + e.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion

	#region IrregularDollar
	/// <summary>
	/// A payment of a fixed dollar amount; the amount passed in by the caller is not used.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class IrregularDollar : IrregularBase
	{
		/// <summary>
		/// Stays zero until set, or when the saved amount is missing on load.
		/// </summary>
		internal decimal amount;

		public IrregularDollar()
		{
		}

		[Description("Dollar amount to be paid on the payment date.")]
		[Category("Details")]
		public decimal Amount
		{
			get { return amount; }
			set
			{
				amount = value;
				Calculate();
			}
		}

		public override decimal PaymentValue(decimal value)
		{
			// The value passed in is ignored. Given 100,000 with an amount of 5,000, the payment
			// is 5,000.
			return amount;
		}

		public override string ReportProjectDisplay()
		{
			return description + " " + amount.ToString("C") + " on " + paymentDate.ToShortDateString();
		}

		#region Serialization
		protected IrregularDollar(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			string name = this.GetType().Name.ToString();
			try
			{
				amount = info.GetDecimal("IrregularDollarAmount");
			}
			catch (SerializationException e)
			{
				// Loading goes on with the amount left at zero.
				Console.WriteLine("Missing parameter : '" + name + " - Amount' : " + e.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			string name = this.GetType().Name.ToString();
			try
			{
				info.AddValue("IrregularDollarAmount", amount);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - Amount' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - Amount' : " + e.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion

	#region IrregularPercentage
	/// <summary>
	/// A payment of a share of the amount passed in, held as a fraction: 0.25 pays a quarter.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class IrregularPercentage : IrregularBase
	{
		/// <summary>
		/// Held as a fraction, so 0.25 pays a quarter of the value passed in.
		/// </summary>
		internal double percentage;

		public IrregularPercentage()
		{
		}

		[Description("Share of the cost to be paid on the payment date, as a fraction (0.25 is 25%).")]
		[Category("Details")]
		public double Percentage
		{
			get { return percentage; }
			set
			{
				percentage = value;
				Calculate();
			}
		}

		public override decimal PaymentValue(decimal value)
		{
			// Casting a NaN or out-of-range double to decimal throws OverflowException. Otherwise
			// 0.1 of 250,000 pays 25,000.
			return value * (decimal)percentage;
		}

		public override string ReportProjectDisplay()
		{
			// The "P" format multiplies by 100, so 0.25 shows as about 25%, with the exact text
			// depending on the culture.
			return description + " " + percentage.ToString("P") + " on " + paymentDate.ToShortDateString();
		}

		#region Serialization
		protected IrregularPercentage(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			string name = this.GetType().Name.ToString();
			try
			{
				percentage = info.GetDouble("IrregularPercentagePercentage");
			}
			catch (SerializationException e)
			{
				// The percentage stays zero, so the payment pays nothing until it is set.
				Console.WriteLine("Missing parameter : '" + name + " - Percentage' : " + e.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			string name = this.GetType().Name.ToString();
			try
			{
				info.AddValue("IrregularPercentagePercentage", percentage);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - Percentage' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - Percentage' : " + e.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion

	#region IrregularRate
	/// <summary>
	/// A payment for a number of units; the caller passes the cost per unit, so 3 units at 250
	/// pay 750.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class IrregularRate : IrregularBase
	{
		/// <summary>
		/// Starts at one unit, matching the DefaultValue attribute, which the property grid
		/// compares against when it marks a changed value.
		/// </summary>
		internal double rate = 1;

		public IrregularRate()
		{
		}

		[Description("Number of units to be paid for on the payment date.")]
		[Category("Details")]
		[DefaultValue(typeof(double), "1")]
		public double Rate
		{
			get { return rate; }
			set
			{
				rate = value;
				Calculate();
			}
		}

		public override decimal PaymentValue(decimal value)
		{
			// Fractional counts are allowed: 0.5 units at a cost per unit of 250 pays 125.
			return value * (decimal)rate;
		}

		public override string ReportProjectDisplay()
		{
			return description + " " + rate.ToString() + " unit(s) on " + paymentDate.ToShortDateString();
		}

		#region Serialization
		protected IrregularRate(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			string name = this.GetType().Name.ToString();
			try
			{
				rate = info.GetDouble("IrregularRateRate");
			}
			catch (SerializationException e)
			{
				// A missing count falls back to one unit, the same as a new payment.
				rate = 1;
				Console.WriteLine("Missing parameter : '" + name + " - Rate' : " + e.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			string name = this.GetType().Name.ToString();
			try
			{
				info.AddValue("IrregularRateRate", rate);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - Rate' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - Rate' : " + e.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion
}
