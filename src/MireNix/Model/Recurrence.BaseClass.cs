using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using MireNix.Base;

namespace MireNix.Model
{
	#region RecurrenceBase
	/// <summary>
	/// Base of the recurrence patterns a timing uses to place payments: the RecurrenceEvery
	/// family (every n days, weeks, months or years, every weekday, every working day) and the
	/// RecurrenceCycle family (the first, second ... or last given day of a month).
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceBase : BriveroBaseClass
	{
		public RecurrenceBase()
		{
		}

		public override string ToString()
		{
			return "Pattern";
		}

		/// <summary>
		/// Text describing the pattern for the project report.
		/// </summary>
		public virtual string ReportProjectDisplay()
		{
			return ToString();
		}

		#region Serialization
		protected RecurrenceBase(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region RecurrenceEveryDay
	/// <summary>
	/// Recurs every EveryPeriod calendar days.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceEveryDay : RecurrenceEvery
	{
		public RecurrenceEveryDay()
		{
		}

		public override string ToString()
		{
			return "Day";
		}

		public override string ReportProjectDisplay()
		{
			return "Recur every " + everyPeriod.ToString() + " day(s)";
		}

		#region Serialization
		protected RecurrenceEveryDay(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region RecurrenceWeekDay
	/// <summary>
	/// Recurs on every weekday, Monday to Friday (Week.IsWeekDay), whatever the working week.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceWeekDay : RecurrenceEvery
	{
		public RecurrenceWeekDay()
		{
		}

		public override string ToString()
		{
			return "Week Day";
		}

		public override string ReportProjectDisplay()
		{
			return "Recur every weekday";
		}

		#region Serialization
		protected RecurrenceWeekDay(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region RecurrenceWorkDay
	/// <summary>
	/// Recurs on every working day of the project's working week (Week.IsWorkingDay).
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceWorkDay : RecurrenceEvery
	{
		public RecurrenceWorkDay()
		{
		}

		public override string ToString()
		{
			return "Work Day";
		}

		public override string ReportProjectDisplay()
		{
			return "Recur every working day";
		}

		#region Serialization
		protected RecurrenceWorkDay(SerializationInfo info, StreamingContext context) : base(info, context)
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
