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
	#region RecurrenceRangeBase
	/// <summary>
	/// Base of the ranges that decide where a spread of payments ends: after a number of
	/// occurrences (RecurrenceRangeEndAfter), at the transaction stop or at the project stop.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceRangeBase : BriveroBaseClass
	{
		public RecurrenceRangeBase()
		{
		}

		public override string ToString()
		{
			return "Range";
		}

		/// <summary>
		/// Text describing the range for the project report.
		/// </summary>
		public virtual string ReportProjectDisplay()
		{
			return "Range: " + ToString();
		}

		/// <summary>
		/// Places one zero-amount transaction on every date of the pattern rb from start up to and
		/// including end; the amounts are filled in afterwards by the cost escalation. The dates
		/// follow the same rules as RecurrenceRangeEndAfter.RangePattern: year and month patterns
		/// begin at their own starting date, weekday and working-day patterns step one day at a
		/// time and keep the days the week accepts, weekly patterns keep the chosen weekdays.
		/// paymentRequired delays the first date by that many days (the caller has already moved
		/// end by the same delay), so a duty paid some days after its trigger keeps its count.
		/// </summary>
		public void SpreadPattern(Week week, RecurrenceBase rb, DateTime start, DateTime end, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay, int paymentRequired = 0)
		{
			try
			{
				DateTime tranHelper = start.AddDays(paymentRequired);

				if (rb is RecurrenceCycle)
				{
					SpreadCycle((RecurrenceCycle)rb, tranHelper, end, tpc, taxGST, conType);
					return;
				}

				// The week-start state in RecurrenceEvery is shared, so it is reset before each run.
				RecurrenceEvery.firstDayOfWeekFound = false;

				// A weekly pattern with no weekday chosen places nothing.
				if (rb is RecurrenceEveryWeek && ((RecurrenceEveryWeek)rb).IsWeekDaySet() == false)
				{
					return;
				}

				if (rb is RecurrenceEveryYear)
				{
					tranHelper = ((RecurrenceEveryYear)rb).StartingDate(tranHelper);
				}
				if (rb is RecurrenceEveryMonth)
				{
					tranHelper = ((RecurrenceEveryMonth)rb).StartingDate(tranHelper);
				}

				while (tranHelper <= end)
				{
					if (rb is RecurrenceWeekDay)
					{
						if (week.IsWeekDay(tranHelper))
						{
							tpc.AddTransaction(taxGST, tranHelper, Decimal.Zero, conType);
						}
						tranHelper = tranHelper.AddDays(1);
					}
					else if (rb is RecurrenceWorkDay)
					{
						if (week.IsWorkingDay(tranHelper))
						{
							tpc.AddTransaction(taxGST, tranHelper, Decimal.Zero, conType);
						}
						tranHelper = tranHelper.AddDays(1);
					}
					else
					{
						bool place = true;
						if (rb is RecurrenceEveryWeek)
						{
							place = place && ((RecurrenceEveryWeek)rb).CanPlaceOnWeekDay(tranHelper);
						}
						if (place)
						{
							tpc.AddTransaction(taxGST, tranHelper, Decimal.Zero, conType);
						}
						tranHelper = ((RecurrenceEvery)rb).NextDate(rb, tranHelper, startingDay);
					}
				}
			}
			catch (System.Exception ex)
			{
				Logger.Error("RecurrenceRangeBase", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// A cycle recurs on one day in a month, such as the second Tuesday or the last weekday.
		/// A monthly cycle recurs every EveryPeriod months, a yearly cycle once a year in its
		/// month. Dates before start are left out.
		/// </summary>
		private void SpreadCycle(RecurrenceCycle cycle, DateTime start, DateTime end, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType)
		{
			int monthStep = 1;
			DateTime month = new DateTime(start.Year, start.Month, 1);

			if (cycle is RecurrenceCycleMonthly)
			{
				monthStep = Math.Max(1, ((RecurrenceCycleMonthly)cycle).everyPeriod);
			}
			else if (cycle is RecurrenceCycleYearly)
			{
				monthStep = 12;
				month = new DateTime(start.Year, (int)((RecurrenceCycleYearly)cycle).month, 1);
				if (CycleDate(cycle, month) < start)
				{
					month = month.AddYears(1);
				}
			}

			while (month <= end)
			{
				DateTime date = CycleDate(cycle, month);
				if (date >= start && date <= end)
				{
					tpc.AddTransaction(taxGST, date, Decimal.Zero, conType);
				}
				month = month.AddMonths(monthStep);
			}
		}

		/// <summary>
		/// The cycle's day in the month that begins on month: the first to fourth or last day,
		/// weekday (Monday to Friday) or given day of the week.
		/// </summary>
		private static DateTime CycleDate(RecurrenceCycle cycle, DateTime month)
		{
			int daysInMonth = DateTime.DaysInMonth(month.Year, month.Month);
			bool last = cycle.monthlyCycle == MonthlyCycleEnum.Last;
			int wanted = (int)cycle.monthlyCycle + 1;
			int found = 0;

			for (int i = 0; i < daysInMonth; i++)
			{
				DateTime day = last ? month.AddDays(daysInMonth - 1 - i) : month.AddDays(i);
				bool matches;
				if (cycle.monthlyPeriod == MonthlyPeriodEnum.Day)
				{
					matches = true;
				}
				else if (cycle.monthlyPeriod == MonthlyPeriodEnum.WeekDay)
				{
					matches = day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday;
				}
				else
				{
					// Monday (2) to Sunday (8) map onto DayOfWeek Monday (1) to Sunday (0).
					matches = day.DayOfWeek == (DayOfWeek)(((int)cycle.monthlyPeriod - 1) % 7);
				}

				if (matches)
				{
					found++;
					if (last || found == wanted)
					{
						return day;
					}
				}
			}
			return month;
		}

		#region Serialization
		protected RecurrenceRangeBase(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region RecurrenceRangeEndDateAtProjectStop
	/// <summary>
	/// The spread runs on to the project stop date.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceRangeEndDateAtProjectStop : RecurrenceRangeBase
	{
		public RecurrenceRangeEndDateAtProjectStop()
		{
		}

		public override string ToString()
		{
			return "End at project stop date";
		}

		#region Serialization
		protected RecurrenceRangeEndDateAtProjectStop(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region RecurrenceRangeEndDateAtTransactionStop
	/// <summary>
	/// The spread ends at the transaction's own stop date.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceRangeEndDateAtTransactionStop : RecurrenceRangeBase
	{
		public RecurrenceRangeEndDateAtTransactionStop()
		{
		}

		public override string ToString()
		{
			return "End at transaction stop date";
		}

		#region Serialization
		protected RecurrenceRangeEndDateAtTransactionStop(SerializationInfo info, StreamingContext context) : base(info, context)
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
