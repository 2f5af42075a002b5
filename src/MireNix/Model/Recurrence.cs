/*
 * Defines recurrence patterns that move a date forward. The pattern can be a period count shared
 * by the yearly, monthly and weekly kinds, a set of weekday flags, a day of the month, a month and
 * day for yearly patterns, or a cycle and period for monthly cycles. Every property setter stores
 * its value and then calls Calculate. NextDate chooses its step from the runtime type of the
 * pattern it is given, and its weekly branch keeps progress in static fields shared between calls.
 * Each class serializes its own keys after its base's keys, and a key missing on load falls back
 * to a default and is logged to the console.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using Brivero;
using Brivero.DCF;
using MireNix.Base;

namespace MireNix.Model
{
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceEvery : RecurrenceBase
	{
		#region variables
		/// <summary>
		/// Counts day steps in the weekly branch of NextDate; when it reaches 7, the next call
		/// makes the period jump and resets it. Because it is static, every instance and caller
		/// shares it, so interleaving two weekly sequences mixes their counts.
		/// </summary>
		internal	static	int	counter;
		/// <summary>
		/// Set the first time the weekly branch of NextDate meets startingDay; until then each call
		/// resets counter to 1 and steps a single day. It is static like counter, and nothing in
		/// this class clears it.
		/// </summary>
		internal	static	bool	firstDayOfWeekFound;
		/// <summary>
		/// The number of years, months, weeks or days between occurrences, depending on the pattern
		/// type passed to NextDate.
		/// </summary>
		internal	int	everyPeriod = 1;	// Default to 1
		#endregion

		public RecurrenceEvery()
		{
		}


		#region Properties

		[Description("Rate of occurrence to be used")]        
        [Category("Details")] 
		[DefaultValue(typeof(int), "1")]
		public int EveryPeriod
		{
			get { return everyPeriod; }
			set 
			{ 
				// A zero or negative period is replaced by 1 rather than rejected, so setting -3
				// leaves the period at 1.
				if (value <= 0)
				{
					value = 1;
				}

				everyPeriod = value; 
				Calculate();
			}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Returns the date that follows date for the pattern value: years, months or days are
		/// added in steps of everyPeriod, while weekly patterns move one day at a time with a jump
		/// at each week boundary. value is only tested for its type, so any other RecurrenceBase,
		/// including RecurrenceCycle, falls through to the day branch. AddMonths and AddYears clamp
		/// to the last day of the month, so 31 January plus one month gives the end of February.
		/// </summary>
		internal DateTime NextDate(RecurrenceBase value, DateTime date, System.DayOfWeek startingDay)
		{
			if (value is RecurrenceEveryYear)
				return date.AddYears(everyPeriod);
			else if (value is RecurrenceEveryMonth)
				return date.AddMonths(everyPeriod);
			else if (value is RecurrenceEveryWeek)
			{
				// Until the starting weekday has been met, counter is reset to 1 on each call, so
				// no jump can happen; meeting it sets counter to 7, so this same call makes the
				// jump.
				if (!firstDayOfWeekFound)
				{
					if (date.DayOfWeek == startingDay)
					{
						counter = 7;
						firstDayOfWeekFound = true;
					}
					else
						counter = 1;
				}

				// At the boundary the date moves on one day, and a period of 2 skips 7 more days, a
				// period of 3 skips 14. The day stepping then resumes from that later date.
				if (counter == 7)
				{
					counter = 0;
					date = date.AddDays((double)(((int)everyPeriod - 1 ) * 7 + 1));
				}
				else
					date = date.AddDays(1);

				// Trace with period 2 and startingDay Monday, starting from a Monday: the first
				// call jumps 8 days to the Tuesday after next and leaves counter at 1. The next
				// six calls step one day each to the following Monday, raising counter to 7, and
				// the eighth call jumps again.
				counter += 1;
				return date;
			}
			else
				return date.AddDays((double)everyPeriod);
		}
		#endregion
		
		#region Serialization methods
        /// <summary>
        /// Reads the period under the key that GetObjectData writes; if the key is absent the
        /// period becomes 1, and the console message names the concrete subclass being loaded,
        /// since GetType returns it.
        /// </summary>
        protected RecurrenceEvery(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{					
			string name = this.GetType().Name.ToString();
		
			// Get variables				
			try
			{
				everyPeriod = info.GetInt32("RecurrenceEveryEveryPeriod");
			}
			catch (SerializationException exp)
			{
				everyPeriod = 1;
				System.Console.WriteLine("Missing parameter : '" + name + " - RecurrenceEvery' : " + exp.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data is written first and the period after it; each subclass calls this
			// before adding its own keys, so one stream holds the fields of every level.
			base.GetObjectData(info, context);
			
			string name = this.GetType().Name.ToString();
		
			try
			{
				info.AddValue("RecurrenceEveryEveryPeriod", everyPeriod);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - RecurrenceEvery' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - RecurrenceEvery' : " + exp.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}

	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceEveryWeek : RecurrenceEvery
	{
		#region variables
		internal	bool	monday;
		internal	bool	tuesday;
		internal	bool	wednesday;
		internal	bool	thursday;
		internal	bool	friday;
		internal	bool	saturday;
		internal	bool	sunday;
		#endregion

		/// <summary>
		/// A new weekly pattern starts with Monday selected and the other six days false.
		/// </summary>
		public RecurrenceEveryWeek()
		{
			monday = true;
		}

		public override string ToString()
		{
			return "Week";
		}

		/// <summary>
		/// Returns the flag for the weekday of dt, so with only Monday set, a Monday date gives
		/// true and a Tuesday gives false; the time of day plays no part. The final else is reached
		/// only for a DayOfWeek outside the seven named values.
		/// </summary>
		public bool CanPlaceOnWeekDay(DateTime dt)
		{
			if (dt.DayOfWeek == System.DayOfWeek.Monday)
			{
				if (monday)
					return true;
				else
					return false;
			}
			else if (dt.DayOfWeek == System.DayOfWeek.Tuesday)
			{
				if (tuesday)
					return true;
				else
					return false;
			}
			else if (dt.DayOfWeek == System.DayOfWeek.Wednesday)
			{
				if (wednesday)
					return true;
				else
					return false;
			}
			else if (dt.DayOfWeek == System.DayOfWeek.Thursday)
			{
				if (thursday)
					return true;
				else
					return false;
			}
			else if (dt.DayOfWeek == System.DayOfWeek.Friday)
			{
				if (friday)
					return true;
				else
					return false;
			}
			else if (dt.DayOfWeek == System.DayOfWeek.Saturday)
			{
				if (saturday)
					return true;
				else
					return false;
			}
			else if (dt.DayOfWeek == System.DayOfWeek.Sunday)
			{
				if (sunday)
					return true;
				else
					return false;
			}
			else
				return false;
		}

		/// <summary>
		/// True when at least one of the seven day flags is set; all seven are checked even after a
		/// match, and the result is false only when no day is selected.
		/// </summary>
		public bool IsWeekDaySet()
		{
			bool value = false;

			if (monday)
				value = true;
			if (tuesday)
				value = true;
			if (wednesday)
				value = true;
			if (thursday)
				value = true;
			if (friday)
				value = true;
			if (saturday)
				value = true;
			if (sunday)
				value = true;

			return value;
		}

		public override string ReportProjectDisplay()
		{
			// Builds only the period text, ending with "on: "; this method does not append the
			// names of the selected days.
			return "Recur every " + everyPeriod.ToString() + " week(s) on: ";
		}

		#region Properties

		/// <summary>
		/// Each day setter stores the flag and calls Calculate; clearing every day is allowed, and
		/// IsWeekDaySet is what reports that state.
		/// </summary>
		[Description("Should recurrence occur on this day?")]        
		[Category("Patter - Weekly")]		
		[DefaultValue(typeof(bool), "False")]
		public bool Monday
		{
			get { return monday; }
			set 
			{ 
				monday = value;
				Calculate();
			}
		}

		[Description("Should recurrence occur on this day?")]        
		[Category("Patter - Weekly")]		
		[DefaultValue(typeof(bool), "False")]
		public bool Tuesday
		{
			get { return tuesday; }
			set 
			{ 
				tuesday = value;
				Calculate();
			}
		}

		[Description("Should recurrence occur on this day?")]        
		[Category("Patter - Weekly")]		
		[DefaultValue(typeof(bool), "False")]
		public bool Wednesday
		{
			get { return wednesday; }
			set 
			{ 
				wednesday = value;
				Calculate();
			}
		}

		[Description("Should recurrence occur on this day?")]        
		[Category("Patter - Weekly")]		
		[DefaultValue(typeof(bool), "False")]
		public bool Thursday
		{
			get { return thursday; }
			set 
			{ 
				thursday = value;
				Calculate();
			}
		}

		[Description("Should recurrence occur on this day?")]        
		[Category("Patter - Weekly")]		
		[DefaultValue(typeof(bool), "False")]
		public bool Friday
		{
			get { return friday; }
			set 
			{ 
				friday = value;
				Calculate();
			}
		}

		[Description("Should recurrence occur on this day?")]        
		[Category("Patter - Weekly")]		
		[DefaultValue(typeof(bool), "False")]
		public bool Saturday
		{
			get { return saturday; }
			set 
			{ 
				saturday = value;
				Calculate();
			}
		}

		[Description("Should recurrence occur on this day?")]        
		[Category("Patter - Weekly")]		
		[DefaultValue(typeof(bool), "False")]
		public bool Sunday
		{
			get { return sunday; }
			set 
			{ 
				sunday = value;
				Calculate();
			}
		}
		#endregion

		#region Serialization methods
        /// <summary>
        /// Each day flag is read under its own key, and a missing key sets that day to false. A
        /// stream without these keys therefore loads with no day selected, unlike a new instance,
        /// which has Monday set.
        /// </summary>
        protected RecurrenceEveryWeek(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{					
			string name = this.GetType().Name.ToString();
		
			// Get variables				
			try
			{
				monday = info.GetBoolean("RecurrenceWeeklyMonday");
			}
			catch (SerializationException exp)
			{
				monday = false;
				System.Console.WriteLine("Missing parameter : '" + name + " - Monday' : " + exp.Message.ToString());
			}

			try
			{
				tuesday = info.GetBoolean("RecurrenceWeeklyTuesday");
			}
			catch (SerializationException exp)
			{
				tuesday = false;
				System.Console.WriteLine("Missing parameter : '" + name + " - Tuesday' : " + exp.Message.ToString());
			}

			try
			{
				wednesday = info.GetBoolean("RecurrenceWeeklyWednesday");
			}
			catch (SerializationException exp)
			{
				wednesday = false;
				System.Console.WriteLine("Missing parameter : '" + name + " - Wednesday' : " + exp.Message.ToString());
			}

			try
			{
				thursday = info.GetBoolean("RecurrenceWeeklyThursday");
			}
			catch (SerializationException exp)
			{
				thursday = false;
				System.Console.WriteLine("Missing parameter : '" + name + " - Thursday' : " + exp.Message.ToString());
			}

			try
			{
				friday = info.GetBoolean("RecurrenceWeeklyFriday");
			}
			catch (SerializationException exp)
			{
				friday = false;
				System.Console.WriteLine("Missing parameter : '" + name + " - Friday' : " + exp.Message.ToString());
			}

			try
			{
				saturday = info.GetBoolean("RecurrenceWeeklySaturday");
			}
			catch (SerializationException exp)
			{
				saturday = false;
				System.Console.WriteLine("Missing parameter : '" + name + " - Saturday' : " + exp.Message.ToString());
			}

			try
			{
				sunday = info.GetBoolean("RecurrenceWeeklySunday");
			}
			catch (SerializationException exp)
			{
				sunday = false;
				System.Console.WriteLine("Missing parameter : '" + name + " - Sunday' : " + exp.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Each flag is added in its own try, so a failure on one day is written to the console
			// and the remaining days are still added.
			base.GetObjectData(info, context);
			
			string name = this.GetType().Name.ToString();
		
			try
			{
				info.AddValue("RecurrenceWeeklyMonday", monday);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - Monday' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - Monday' : " + exp.Message.ToString());
			}

			try
			{
				info.AddValue("RecurrenceWeeklyTuesday", tuesday);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - Tuesday' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - Tuesday' : " + exp.Message.ToString());
			}

			try
			{
				info.AddValue("RecurrenceWeeklyWednesday", wednesday);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - Wednesday' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - Wednesday' : " + exp.Message.ToString());
			}

			try
			{
				info.AddValue("RecurrenceWeeklyThursday", thursday);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - Thursday' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - Thursday' : " + exp.Message.ToString());
			}

			try
			{
				info.AddValue("RecurrenceWeeklyFriday", friday);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - Friday' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - Friday' : " + exp.Message.ToString());
			}

			try
			{
				info.AddValue("RecurrenceWeeklySaturday", saturday);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - Saturday' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - Saturday' : " + exp.Message.ToString());
			}

			try
			{
				info.AddValue("RecurrenceWeeklySunday", sunday);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - Sunday' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - Sunday' : " + exp.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}

		#endregion
	}

	
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceEveryMonth : RecurrenceEvery
	{
		#region variables
		/// <summary>
		/// The day of the month is not checked here. StartingDate throws
		/// ArgumentOutOfRangeException when the value is below 1. A value larger than the month,
		/// for example 31 in April, uses the last day of that month.
		/// </summary>
		internal	int	everyDay = 1;	// Default to 1
		#endregion

		public RecurrenceEveryMonth()
		{
		}

		public override string ToString()
		{
			return "Month";
		}

		public override string ReportProjectDisplay()
		{
			return "Every " + everyDay.ToString() + " of every " + everyPeriod.ToString() + " month(s)";
		}

		#region Properties

		[Description("On what day should the recurrence occur?")]        
		[Category("Patter - Monthly")]		
		[DefaultValue(typeof(int), "1")]
		public int EveryDay
		{
			get { return everyDay; }
			set 
			{ 
				everyDay = value;
				Calculate();
			}
		}
		#endregion

		/// <summary>
		/// Keeps the year and month of start and discards its day, so a start of 10 April 2023 with
		/// everyDay 15 gives 15 April 2023. The result can fall before start when everyDay is
		/// smaller than the day of start.
		/// </summary>
		public DateTime StartingDate(DateTime start)
		{
			return new DateTime(start.Year, start.Month, Math.Min(everyDay, DateTime.DaysInMonth(start.Year, start.Month)));
		}

		#region Serialization methods
        protected RecurrenceEveryMonth(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{					
			string name = this.GetType().Name.ToString();
		
			// Get variables				
			try
			{
				// A missing key gives day 1, the same value a new instance starts with.
				everyDay = info.GetInt32("RecurrenceMonthlyEveryDay");
			}
			catch (SerializationException exp)
			{
				everyDay = 1;
				System.Console.WriteLine("Missing parameter : '" + name + " - EveryDay' : " + exp.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			string name = this.GetType().Name.ToString();
		
			try
			{
				info.AddValue("RecurrenceMonthlyEveryDay", everyDay);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - EveryDay' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - EveryDay' : " + exp.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}

	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceEveryYear : RecurrenceEvery
	{
		#region variables
		/// <summary>
		/// These defaults match the fallback used on load: a new pattern and one loaded without
		/// these keys both start on 1 July.
		/// </summary>
		internal	MonthEnum	month = global::Brivero.DCF.MonthEnum.July;
		internal	int		day = 1;
		#endregion

		public RecurrenceEveryYear()
		{
		}

		public override string ToString()
		{
			return "Year";
		}

		public override string ReportProjectDisplay()
		{
			return "Every " + month.ToString() + " on the " + day.ToString() + " day, every " + everyPeriod.ToString() + " month(s)";
		}

		#region Properties
		public MonthEnum Month
		{
			get { return month; }
			set 
			{ 
				month = value;
				Calculate();
			}
		}

		public int Day
		{
			get { return day; }
			set 
			{ 
				day = value;
				Calculate();
			}
		}

		#endregion

		/// <summary>
		/// The integer value of MonthEnum is used as the month number. A value of Day larger than
		/// that month, such as Feb 30, uses the last day of that month.
		/// </summary>
		public DateTime StartingDate(DateTime start)
		{
			// Only the year of start is used, so a start of 1 September 2023 with month July and
			// day 1 gives 1 July 2023, which is earlier than start. A month value outside 1 to 12
			// makes DaysInMonth throw ArgumentOutOfRangeException, and a day below 1 makes the
			// DateTime constructor throw.
			return new System.DateTime(start.Year, (int)month, Math.Min(day, DateTime.DaysInMonth(start.Year, (int)month)));
		}

		#region Serialization methods
        protected RecurrenceEveryYear(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{					
			string name = this.GetType().Name.ToString();
		
			// Get variables				
			try
			{
				// The month is read back as an Int32 and cast, so the numeric value of the enum is
				// what carries the month through the stream.
				month = (MonthEnum) info.GetInt32("RecurrenceYearlyMonth");
			}
			catch (SerializationException exp)
			{
				month = global::Brivero.DCF.MonthEnum.July;
				System.Console.WriteLine("Missing parameter : '" + name + " - Month' : " + exp.Message.ToString());
			}
			try
			{
				day = info.GetInt32("RecurrenceYearlyDay");
			}
			catch (SerializationException exp)
			{
				day = 1;
				System.Console.WriteLine("Missing parameter : '" + name + " - Day' : " + exp.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			string name = this.GetType().Name.ToString();
		
			try
			{
				// Month and day share one try, so if adding the month fails the day is not added
				// either, and the console message names only Month.
				info.AddValue("RecurrenceYearlyMonth", month);
				info.AddValue("RecurrenceYearlyDay", day);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - Month' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - Month' : " + exp.Message.ToString());
			}
		}
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceCycle : RecurrenceBase
	{
		#region variables
		/// <summary>
		/// There is no initializer, so a new instance holds the enum's zero value, while a load
		/// without this key sets First.
		/// </summary>
		internal		MonthlyCycleEnum	monthlyCycle;
		internal		MonthlyPeriodEnum	monthlyPeriod = MonthlyPeriodEnum.Monday;
		#endregion

		public RecurrenceCycle()
		{
		}


		#region Properties

		[Description("What cycle should the recurrence use?")]        
		[Category("Patter - Cycle")]		
		[DefaultValue(MonthlyCycleEnum.First)]
		public MonthlyCycleEnum MonthlyCycle
		{
			get { return monthlyCycle; }
			set 
			{ 
				monthlyCycle = value;
				Calculate();
			}
		}
		
		[Description("On what period should the recurrence occur?")]        
		[Category("Patter - Cycle")]
		public MonthlyPeriodEnum MonthlyPeriod
		{
			get { return monthlyPeriod; }
			set 
			{ 
				monthlyPeriod = value;
				Calculate();
			}
		}
		#endregion


		#region Serialization methods
        protected RecurrenceCycle(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{					
			string name = this.GetType().Name.ToString();
		
			// Get variables				
			try
			{
				// Each missing key falls back on its own: First for the cycle and Monday for the
				// period.
				monthlyCycle = (MonthlyCycleEnum) info.GetInt32("RecurrenceCycleMonthlyCycle");
			}
			catch (SerializationException exp)
			{
				monthlyCycle = MonthlyCycleEnum.First;
				System.Console.WriteLine("Missing parameter : '" + name + " - MonthlyCycle' : " + exp.Message.ToString());
			}
			
			try
			{
				monthlyPeriod = (MonthlyPeriodEnum) info.GetInt32("RecurrenceCycleMonthlyPeriod");
			}
			catch (SerializationException exp)
			{
				monthlyPeriod = MonthlyPeriodEnum.Monday;
				System.Console.WriteLine("Missing parameter : '" + name + " - MonthlyPeriod' : " + exp.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			
			string name = this.GetType().Name.ToString();
		
			// Both enum values are added as enums and read back by the serialization constructor
			// as Int32 values before being cast.
			try
			{
				info.AddValue("RecurrenceCycleMonthlyCycle", monthlyCycle);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - MonthlyCycle' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - MonthlyCycle' : " + exp.Message.ToString());
			}

			try
			{
				info.AddValue("RecurrenceCycleMonthlyPeriod", monthlyPeriod);
			}
			catch (ArgumentNullException nullexp)
			{
				System.Console.WriteLine("Argument null exception : '" + name + " - MonthlyPeriod' : " + nullexp.Message.ToString());
			}
			catch (Exception exp)
			{
				System.Console.WriteLine("Exception : '" + name + " - MonthlyPeriod' : " + exp.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
