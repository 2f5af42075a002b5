using MireNix.Helper;
using System;
using System.ComponentModel;
using Brivero.DCF;
using Brivero.DCF.Model;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// RecurrenceCycleMonthly generator.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceCycleMonthly : RecurrenceCycle
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public RecurrenceCycleMonthly()
		{
		}

		/// <summary>
		/// Display name of the cycle.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "Monthly Cycle";
		}

		// Every attribute
		internal int everyPeriod = 1;
	
		/// <summary>
		/// Every number of weeks/days/months/etc... will be occurring.
		/// </summary>
		[Description("Rate of occurrence to be used")]
		[Category("Details")]
		[DefaultValue(typeof(int), "1")]
		public int EveryPeriod
		{
			get
			{
				return everyPeriod;
			}
			set
			{
				everyPeriod = value;
				// Changing the period recalculates at once, so placed transactions follow the new
				// value.
				Calculate();
			}
		}

		/// <summary>
		/// Returns the date after the given one for the pattern type. Year, month and day patterns
		/// step by EveryPeriod units. Weekly patterns step one day at a time so each weekday can be
		/// tested. The shared RecurrenceEvery counter and flag carry state between calls, so a
		/// caller must reset firstDayOfWeekFound before starting a new run.
		/// </summary>
		internal DateTime NextDate(RecurrenceBase value, DateTime date, DayOfWeek startingDay)
		{
			if (value is RecurrenceEveryYear)
			{
				return date.AddYears(everyPeriod);
			}
			else if (value is RecurrenceEveryMonth)
			{
				return date.AddMonths(everyPeriod);
			}
			else if (value is RecurrenceEveryWeek)
			{
				// Until a date falls on startingDay, each call sets the counter to 1 and moves one
				// day. The first hit sets the counter to 7 and marks the week start as found.
				if (!RecurrenceEvery.firstDayOfWeekFound)
				{
					if (date.DayOfWeek == startingDay)
					{
						RecurrenceEvery.counter = 7;
						RecurrenceEvery.firstDayOfWeekFound = true;
					}
					else
					{
						RecurrenceEvery.counter = 1;
					}
				}
				// At counter 7 the date moves one day to the next week start. With EveryPeriod above 1
				// it also jumps over the skipped weeks. For example, EveryPeriod 3 adds
				// 1 + (3 - 1) * 7 = 15 days, and the counter then restarts at 1.
				if (RecurrenceEvery.counter == 7)
				{
					RecurrenceEvery.counter = 0;
					date = date.AddDays((everyPeriod - 1) * 7 + 1);
				}
				else
				{
					date = date.AddDays(1);
				}
				RecurrenceEvery.counter++;
				return date;
			}
			else
			{
				// Any other pattern is treated as a day pattern, so EveryPeriod 5 gives every
				// fifth day.
				return date.AddDays(everyPeriod);
			}
		}
		


		/// <summary>
		/// Special constructor for deserialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>		
		protected RecurrenceCycleMonthly(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			String msgKey = this.GetType().Name.ToString();
			try
			{
				// Files without this key fall back to one period so they still load.
				this.everyPeriod = info.GetInt32("RecurrenceEveryEveryPeriod");
			}
			catch (System.Runtime.Serialization.SerializationException ex)
			{
				this.everyPeriod = 1;

				// Display message.
				Console.WriteLine("Missing parameter : '" + msgKey + " - RecurrenceEvery' : " + ex.Message.ToString());
			}
		}

		
		/// <summary>
		/// Special constructor for serialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>		
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Call parent function
			base.GetObjectData(info, context);

			String msgKey = this.GetType().Name.ToString();
			try
			{
				info.AddValue("RecurrenceEveryEveryPeriod", this.everyPeriod);
			}
			catch (ArgumentNullException ex)
			{
				// Display message.
				Console.WriteLine("Argument null exception : '" + msgKey + " - RecurrenceEvery' : " + ex.Message.ToString());
			}
			catch (Exception ex)
			{
				// Display message.
				Console.WriteLine("Exception : '" + msgKey + " - RecurrenceEvery' : " + ex.Message.ToString());
			}
		}


		/// <summary>
		/// Called when deserialisation is complete
		/// </summary>
		public override void OnDeserialization(object sender)
		{
			// Call parent function
			base.OnDeserialization(sender);
		}
	}

}
