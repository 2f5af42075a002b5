using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// One day of the working week: which weekday it is, whether work is done on it and how many
	/// hours are worked. Week holds seven of these and counts working days and hours from them.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class WorkingDay : BriveroBaseClass
	{
		#region variables
		internal DayOfWeek day;
		internal bool isWorkDay;

		/// <summary>
		/// Hours worked on the day; a standard eight-hour day unless changed.
		/// </summary>
		internal TimeSpan workingHours = new TimeSpan(8, 0, 0);
		#endregion

		#region Constructors
		public WorkingDay()
		{
		}

		public WorkingDay(DayOfWeek day, bool workDay)
		{
			this.day = day;
			this.isWorkDay = workDay;
		}
		#endregion

		#region Properties
		[Description("Day of the week.")]
		[Category("Details")]
		public DayOfWeek Day
		{
			get { return day; }
		}

		[Description("Is work carried out on this day?")]
		[Category("Details")]
		public bool WorkDay
		{
			get { return isWorkDay; }
			set
			{
				isWorkDay = value;
				Calculate();
			}
		}

		[Description("Hours worked on this day.")]
		[Category("Details")]
		public TimeSpan WorkingHours
		{
			get { return workingHours; }
			set
			{
				workingHours = value;
				Calculate();
			}
		}
		#endregion

		public override string ToString()
		{
			if (isWorkDay)
			{
				return day.ToString() + " " + workingHours.TotalHours.ToString() + " hours";
			}
			return day.ToString() + " not worked";
		}

		public override string ClassName()
		{
			return "Working Day";
		}

		#region Serialization
		protected WorkingDay(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			string name = this.GetType().Name.ToString();

			try
			{
				day = (DayOfWeek)info.GetInt32("WorkingDayDay");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + name + " - Day' : " + e.Message.ToString());
			}

			try
			{
				isWorkDay = info.GetBoolean("WorkingDayWorkDay");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : '" + name + " - WorkDay' : " + e.Message.ToString());
			}

			try
			{
				workingHours = (TimeSpan)info.GetValue("WorkingDayWorkingHours", typeof(TimeSpan));
			}
			catch (SerializationException e)
			{
				workingHours = new TimeSpan(8, 0, 0);
				Console.WriteLine("Missing parameter : '" + name + " - WorkingHours' : " + e.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			string name = this.GetType().Name.ToString();

			try
			{
				info.AddValue("WorkingDayDay", day);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - Day' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - Day' : " + e.Message.ToString());
			}

			try
			{
				info.AddValue("WorkingDayWorkDay", isWorkDay);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - WorkDay' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - WorkDay' : " + e.Message.ToString());
			}

			try
			{
				info.AddValue("WorkingDayWorkingHours", workingHours);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + name + " - WorkingHours' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + name + " - WorkingHours' : " + e.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
}
