using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brivero.DCF;
using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Model
{
	#region CostInputStyleBase
	/// <summary>
	/// How the rent of a lease is entered: as an annual or as a monthly figure.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public abstract class CostInputStyleBase : BriveroBaseClass
	{
		protected CostInputStyleBase()
		{
		}

		/// <summary>
		/// Rent for one month out of the figure entered.
		/// </summary>
		public abstract decimal MonthlyAmount(decimal value);

		/// <summary>
		/// Rent for one year out of the figure entered.
		/// </summary>
		public abstract decimal AnnualAmount(decimal value);

		#region Serialization
		protected CostInputStyleBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion

	#region CostInputAnnually
	/// <summary>
	/// The figure entered is the rent for a year: 12,000 a year is 1,000 a month.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class CostInputAnnually : CostInputStyleBase
	{
		public CostInputAnnually()
		{
		}

		public override decimal MonthlyAmount(decimal value)
		{
			return value / 12;
		}

		public override decimal AnnualAmount(decimal value)
		{
			return value;
		}

		public override string ToString()
		{
			return "Annual figure entered.";
		}

		#region Serialization
		protected CostInputAnnually(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		#endregion
	}
	#endregion

	#region CostInputMonthly
	/// <summary>
	/// The figure entered is the rent for a month: 1,000 a month is 12,000 a year.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class CostInputMonthly : CostInputStyleBase
	{
		public CostInputMonthly()
		{
		}

		public override decimal MonthlyAmount(decimal value)
		{
			return value;
		}

		public override decimal AnnualAmount(decimal value)
		{
			return value * 12;
		}

		public override string ToString()
		{
			return "Monthly figure entered.";
		}

		#region Serialization
		protected CostInputMonthly(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		#endregion
	}
	#endregion

	#region LeaseBase
	/// <summary>
	/// A lease of a space: rent is paid monthly from the transaction start until the range ends,
	/// or until the space is sold. On a sale the space is valued by capitalising its annual rent:
	/// the annual rent divided by the capitalisation rate (60,000 a year at 0.06 sells for
	/// 1,000,000), paid on the sale date.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class LeaseBase : BriveroBaseClass
	{
		#region variables
		internal CostInputStyleBase costStyle;
		internal RecurrenceRangeBase recurrenceRange;
		internal string spaceNumber = "";
		internal bool sell;
		internal DateTime saleDate = DateTime.Today;
		internal double capitalisationRate;
		#endregion

		public LeaseBase()
		{
			costStyle = new CostInputAnnually();
			Register(true, costStyle);

			recurrenceRange = new RecurrenceRangeEndDateAtTransactionStop();
			Register(true, recurrenceRange);
		}

		#region Properties
		[Description("Is the rent entered as an annual or a monthly figure?")]
		[Category("Details")]
		public CostInputStyleBase CostStyle
		{
			get { return costStyle; }
			set
			{
				if (costStyle != null)
					Register(false, costStyle);
				costStyle = value;
				Register(true, costStyle);
				Calculate();
			}
		}

		[Description("When should the rent stop?")]
		[Category("Details")]
		public RecurrenceRangeBase Range
		{
			get { return recurrenceRange; }
			set
			{
				if (recurrenceRange != null)
					Register(false, recurrenceRange);
				recurrenceRange = value;
				Register(true, recurrenceRange);
				Calculate();
			}
		}

		[Description("Number or name of the space leased.")]
		[Category("Details")]
		public string SpaceNumber
		{
			get { return spaceNumber; }
			set
			{
				spaceNumber = value;
				TextItemChanged();
			}
		}

		[Description("Is the space sold on the sale date?")]
		[Category("Sale")]
		public bool Sell
		{
			get { return sell; }
			set
			{
				sell = value;
				Calculate();
			}
		}

		[Description("Date the space is sold.")]
		[Category("Sale")]
		public DateTime SaleDate
		{
			get { return saleDate; }
			set
			{
				saleDate = value;
				Calculate();
			}
		}

		[Description("Capitalisation rate the sale price is worked out with, as a fraction (0.065 is 6.5%).")]
		[Category("Sale")]
		public double CapitalisationRate
		{
			get { return capitalisationRate; }
			set
			{
				capitalisationRate = value;
				Calculate();
			}
		}
		#endregion

		#region Methods
		public override string ToString()
		{
			return "Lease";
		}

		public virtual string ReportProjectDisplay()
		{
			string temp = costStyle.ToString() + ", " + recurrenceRange.ReportProjectDisplay();
			if (sell)
			{
				temp += ", sold on " + saleDate.ToShortDateString() + " at a capitalisation rate of " + capitalisationRate.ToString("P");
			}
			return temp;
		}

		/// <summary>
		/// Places the monthly rent out of totalDollars (the figure entered, annual or monthly) on
		/// the transaction start and each month after it. The rent ends after the range's number
		/// of occurrences, or on its end date (project or transaction stop), whichever the range
		/// says, and in any case before the sale date when the space is sold. The sale then pays
		/// the capitalised annual rent on the sale date.
		/// </summary>
		public virtual void CalculateLeaseRecurrence(decimal totalDollars, Week week, DateTime transactionStart, DateTime transactionStop, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay)
		{
			try
			{
				decimal monthly = costStyle.MonthlyAmount(totalDollars);
				bool endAfter = recurrenceRange is RecurrenceRangeEndAfter;
				int occurences = endAfter ? ((RecurrenceRangeEndAfter)recurrenceRange).occurences : int.MaxValue;
				DateTime end = (recurrenceRange is RecurrenceRangeEndDateAtProjectStop) ? projectStop : transactionStop;

				int count = 0;
				DateTime date = transactionStart;
				while (count < occurences && (endAfter || date <= end))
				{
					if (sell && date >= saleDate)
						break;

					tpc.AddTransaction(taxGST, date, monthly, conType);
					count++;
					// Each month is counted from the start, so a lease starting on the 31st pays
					// on the last day of shorter months and goes back to the 31st after them.
					date = transactionStart.AddMonths(count);
				}

				if (sell && capitalisationRate > 0)
				{
					decimal salePrice = costStyle.AnnualAmount(totalDollars) / (decimal)capitalisationRate;
					tpc.AddTransaction(taxGST, saleDate, salePrice, conType);
				}
			}
			catch (Exception e)
			{
				Logger.Error("LeaseBase", e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
		#endregion

		#region Serialization
		protected LeaseBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			string name = this.GetType().Name.ToString();

			try { costStyle = (CostInputStyleBase)info.GetValue("LeaseBaseCostStyle", typeof(CostInputStyleBase)); }
			catch (SerializationException e) { costStyle = new CostInputAnnually(); Console.WriteLine("Missing parameter : '" + name + " - CostStyle' : " + e.Message.ToString()); }

			try { recurrenceRange = (RecurrenceRangeBase)info.GetValue("LeaseBaseRecurrenceRange", typeof(RecurrenceRangeBase)); }
			catch (SerializationException e) { recurrenceRange = new RecurrenceRangeEndDateAtTransactionStop(); Console.WriteLine("Missing parameter : '" + name + " - RecurrenceRange' : " + e.Message.ToString()); }

			try { spaceNumber = info.GetString("LeaseBaseSpaceNumber"); }
			catch (SerializationException e) { spaceNumber = ""; Console.WriteLine("Missing parameter : '" + name + " - SpaceNumber' : " + e.Message.ToString()); }

			try { sell = info.GetBoolean("LeaseBaseSell"); }
			catch (SerializationException e) { sell = false; Console.WriteLine("Missing parameter : '" + name + " - Sell' : " + e.Message.ToString()); }

			try { saleDate = info.GetDateTime("LeaseBaseSaleDate"); }
			catch (SerializationException e) { saleDate = DateTime.Today; Console.WriteLine("Missing parameter : '" + name + " - SaleDate' : " + e.Message.ToString()); }

			try { capitalisationRate = info.GetDouble("LeaseBaseCapitalisationRate"); }
			catch (SerializationException e) { capitalisationRate = 0; Console.WriteLine("Missing parameter : '" + name + " - CapitalisationRate' : " + e.Message.ToString()); }
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			string name = this.GetType().Name.ToString();

			try { info.AddValue("LeaseBaseCostStyle", costStyle); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : '" + name + " - CostStyle' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : '" + name + " - CostStyle' : " + e.Message.ToString()); }

			try { info.AddValue("LeaseBaseRecurrenceRange", recurrenceRange); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : '" + name + " - RecurrenceRange' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : '" + name + " - RecurrenceRange' : " + e.Message.ToString()); }

			try { info.AddValue("LeaseBaseSpaceNumber", spaceNumber); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : '" + name + " - SpaceNumber' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : '" + name + " - SpaceNumber' : " + e.Message.ToString()); }

			try { info.AddValue("LeaseBaseSell", sell); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : '" + name + " - Sell' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : '" + name + " - Sell' : " + e.Message.ToString()); }

			try { info.AddValue("LeaseBaseSaleDate", saleDate); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : '" + name + " - SaleDate' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : '" + name + " - SaleDate' : " + e.Message.ToString()); }

			try { info.AddValue("LeaseBaseCapitalisationRate", capitalisationRate); }
			catch (ArgumentNullException e) { Console.WriteLine("Argument null exception : '" + name + " - CapitalisationRate' : " + e.Message.ToString()); }
			catch (Exception e) { Console.WriteLine("Exception : '" + name + " - CapitalisationRate' : " + e.Message.ToString()); }
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			Register(true, costStyle);
			Register(true, recurrenceRange);
		}
		#endregion
	}
	#endregion

	#region LeaseSimple
	/// <summary>
	/// A simple lease: one space at one rent, following the lease rules of LeaseBase.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class LeaseSimple : LeaseBase
	{
		public LeaseSimple()
		{
		}

		public override string ToString()
		{
			return "Simple";
		}

		#region Serialization
		protected LeaseSimple(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion
}
