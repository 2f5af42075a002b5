/*
 * One tax reporting period: the date range it covers, its lodgement and payment dates, and a
 * refund lag in days from which RefundPaymentDate is derived. Date setters call DateItemChanged
 * and the lag setter calls Calculate, both inherited. ChangeDates shifts the period to a given
 * year while keeping months and days, and each field is serialized under its own key.
 */
using System;
using System.Runtime.Serialization;
using MireNix.Base;
using MireNix.Helper;
using System.ComponentModel;
using System.Globalization;

namespace MireNix.Model
{
	/// <summary>
	/// Definition of Tax Period
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class TaxPeriod : BriveroBaseItemClass
	{
		/// <summary>
		/// The builders set start to the first day of a month and stop to the last day of a month.
		/// </summary>
		private DateTime start;
		private DateTime stop;
		private DateTime lodgementDate;
		private DateTime paymentDate;
		/// <summary>
		/// Count of days after lodgement when a refund is expected; the builders set it to 14.
		/// </summary>
		private Int32 refundPayment;

		/// <summary>
		/// Creation of Tax Period
		/// </summary>
		public TaxPeriod()
		{
		}

		[Description("Period when tax collection will start.")]
		[Category("Details")]
		public DateTime Start
		{
			get { return start; }
			// Each date setter assigns the field first, so DateItemChanged sees the new value.
			set { start = value; DateItemChanged(); }
		}
		[Description("Period when tax collection will stop.")]
		[Category("Details")]
		public DateTime Stop
		{
			get { return stop; }
			set { stop = value; DateItemChanged(); }
		}
		[Description("Date when this tax period must be forwarded to your current taxation body.")]
		[Category("Details")]
		public DateTime LodgementDate
		{
			get { return lodgementDate; }
			set { lodgementDate = value; DateItemChanged(); }
		}
		[Description("Date when this tax for this period must be paid.")]
		[Category("Details")]
		public DateTime PaymentDate
		{
			get { return paymentDate; }
			set { paymentDate = value; DateItemChanged(); }
		}
		[Description("Number of days after lodgement when expected refund is expected.")]
		[Category("Details")]
		public Int32 RefundPayment
		{
			get { return refundPayment; }
			// A new lag changes RefundPaymentDate, so this setter calls Calculate rather than
			// DateItemChanged.
			set { refundPayment = value; this.Calculate(); }
		}
		public DateTime RefundPaymentDate
		{
			// Derived on each read and never stored; a lodgement on 21 February with a lag of 14
			// gives 7 March.
			get { return lodgementDate.AddDays(refundPayment); }
		}

		#region System overrides

		/// <summary>
		/// String version
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return description.ToString();
		}

		#endregion

		#region Serialization / ISerializable

		public override string ClassName() { return "TaxPeriod"; }

		/// <summary>
		/// Moves the period so that lodgement and payment fall in year. For a period from 1 Oct to
		/// 31 Dec 2020, lodged 28 Feb 2021 with a 14-day lag and year 2025, the refund year is one
		/// past the start, so start becomes 1 Oct 2024, stop becomes 31 Dec 2024, and lodgement and
		/// payment move to 2025. Fields are written directly, so the setters' notifications are not
		/// raised.
		/// </summary>
		public void ChangeDates(int year, Calendar cal)
		{
			try
			{
				int daysLag = 0;
				int oldYear = year;
				int oldLength = 1;

				// Cater for for Tax periods that will be more than one year
				if (this.start.Year != this.RefundPaymentDate.Year)
				{
					daysLag = this.RefundPaymentDate.Year - this.start.Year;
					year -= daysLag;
				}
				// Keeps the period's span in years, so a range crossing a year end still does.
				int stopYear = year + (this.stop.Year - this.start.Year);
				this.start = new DateTime(year, this.start.Month, this.start.Day);
				// Stop is reset to the last day of its month in the target year, so February's
				// length follows that year.
				oldLength = cal.GetDaysInMonth(stopYear, this.stop.Month);
				this.stop = new DateTime(stopYear, this.stop.Month, oldLength);

				// A day that does not exist in the target year, such as 29 February, throws here;
				// the error is logged and shown, and the earlier assignments stay in place.
				this.paymentDate = new DateTime(oldYear, this.paymentDate.Month, this.paymentDate.Day);
				this.lodgementDate = new DateTime(oldYear, this.lodgementDate.Month, this.lodgementDate.Day);
			}
			catch (Exception e)
			{
				Logger.Error("TimePeriod", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
		/// <summary>
		/// Create from stream
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected TaxPeriod(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{

			// Use the name of the class from GetType to avoid errors when cut and pasted
			string className = GetType().Name.ToString();

			// Retrieve - Start 
			try
			{
				start = info.GetDateTime("TaxPeriodStart");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + className + " - Start' : " + e.Message.ToString());
			}
			// REtrieve - Stop 
			try
			{
				stop = info.GetDateTime("TaxPeriodStop");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + className + " - Stop' : " + e.Message.ToString());
			}
			// Retrieve - LodgementDate 
			try
			{
				lodgementDate = info.GetDateTime("TaxPeriodLodgementDate");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + className + " - LodgementDate' : " + e.Message.ToString());
			}
			//  Retrieve - PaymentDate
			try
			{
				paymentDate = info.GetDateTime("TaxPeriodPaymentDate");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + className + " - PaymentDate' : " + e.Message.ToString());
			}
			//  Retrieve - RefundPayment
			try
			{
				refundPayment = info.GetInt32("TaxPeriodRefundPayment");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + className + " - RefundPayment' : " + e.Message.ToString());
			}
		}

		/// <summary>
		/// Generate data for serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The base state is stored first; each key below must match the one read by the
			// serialization constructor.
			base.GetObjectData(info, context);

			// Use generic naming for the class in case functions are cut & pasted
			string className = GetType().Name.ToString();


			// Store - Start 
			try
			{
				info.AddValue("TaxPeriodStart", start);
			}
			catch (ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - Start' : " + e.Message.ToString());
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - Start' : " + e.Message.ToString());
			}
			// Store - Stop 
			try
			{
				info.AddValue("TaxPeriodStop", stop);
			}
			catch (ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - Stop' : " + e.Message.ToString());
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - Stop' : " + e.Message.ToString());
			}
			// Store - LodgementDate 
			try
			{
				info.AddValue("TaxPeriodLodgementDate", lodgementDate);
			}
			catch (ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - LodgementDate' : " + e.Message.ToString());
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - LodgementDate' : " + e.Message.ToString());
			}
			// Store - PaymentDate 
			try
			{
				info.AddValue("TaxPeriodPaymentDate", paymentDate);
			}
			catch (ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - PaymentDate' : " + e.Message.ToString());
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - PaymentDate' : " + e.Message.ToString());
			}
			// Store - RefundPayment 
			try
			{
				// RefundPaymentDate is not stored; it is rebuilt from lodgementDate and this lag
				// after loading.
				info.AddValue("TaxPeriodRefundPayment", refundPayment);
			}
			catch (ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - RefundPayment' : " + e.Message.ToString());
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - RefundPayment' : " + e.Message.ToString());
			}
		}

		/// <summary>
		/// Object has been deserialized
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(Object sender)
		{
			// No extra work after deserialization beyond the base class.
			base.OnDeserialization(sender);
		}

		#endregion
	}
}
