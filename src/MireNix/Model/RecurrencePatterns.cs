/*
 * Defines the four timing kinds (daily, weekly, monthly and yearly) and a converter that lets a
 * property grid switch a timing from one kind to another. Each kind differs only in the recurrence
 * it starts with and the name it returns from ToString. The weekly, monthly and yearly
 * constructors put a new RecurrenceEveryWeek, RecurrenceEveryMonth or RecurrenceEveryYear into the
 * inherited pattern field and register it. The daily constructor registers the pattern it inherits
 * without replacing it. The serialization members only pass through to the base class.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using MireNix.Base;

namespace MireNix.Model
{
	#region RecurrencePatternDaily
	/// <summary>
	/// Daily timing: every n days, every weekday or every working day. Starts as every day.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrencePatternDaily : RecurrencePatternBase
	{
		public RecurrencePatternDaily()
		{
			// The base constructor has already run, so this registers whatever pattern
			// RecurrencePatternBase left in place; the daily timing's starting recurrence comes
			// from there, not from this class.
			Register(true, pattern);
		}

		public override string ToString()
		{
			return "Daily";
		}

		#region Serialization
		/// <summary>
		/// The timing's kind is carried by the runtime type that the formatter records, so this
		/// constructor adds nothing and leaves restoring the fields to the base.
		/// </summary>
		protected RecurrencePatternDaily(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region RecurrencePatternWeekly
	/// <summary>
	/// Weekly timing on chosen weekdays. Starts as every week on Monday.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrencePatternWeekly : RecurrencePatternBase
	{
		public RecurrencePatternWeekly()
		{
			// Replaces the inherited pattern with a weekly one, then registers the new object the
			// way the property setters elsewhere register a newly attached child.
			pattern = new RecurrenceEveryWeek();
			Register(true, pattern);
		}

		public override string ToString()
		{
			return "Weekly";
		}

		#region Serialization
		protected RecurrencePatternWeekly(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region RecurrencePatternMonthly
	/// <summary>
	/// Monthly timing on a day of the month. Starts as the 1st of every month.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrencePatternMonthly : RecurrencePatternBase
	{
		public RecurrencePatternMonthly()
		{
			pattern = new RecurrenceEveryMonth();
			Register(true, pattern);
		}

		public override string ToString()
		{
			return "Monthly";
		}

		#region Serialization
		protected RecurrencePatternMonthly(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region RecurrencePatternYearly
	/// <summary>
	/// Yearly timing on a day of a month. Starts as every year on 1 July.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrencePatternYearly : RecurrencePatternBase
	{
		public RecurrencePatternYearly()
		{
			pattern = new RecurrenceEveryYear();
			Register(true, pattern);
		}

		public override string ToString()
		{
			return "Yearly";
		}

		#region Serialization
		protected RecurrencePatternYearly(SerializationInfo info, StreamingContext context) : base(info, context)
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

	#region RecurrencePatternDropDownConverter
	/// <summary>
	/// Offers the timing kinds in the property grid; picking one replaces the timing with a fresh
	/// pattern of that kind.
	/// </summary>
	internal class RecurrencePatternDropDownConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Returning true makes the property grid show the labels from GetStandardValues as a
		/// dropdown list.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// These labels are compared verbatim in ConvertFrom, and match the patterns' ToString.
			return new StandardValuesCollection(new string[] { "Daily", "Weekly", "Monthly", "Yearly" });
		}

		/// <summary>
		/// Accepting strings lets the grid pass the chosen label back into ConvertFrom.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if (t == typeof(string))
				return true;
			return base.CanConvertFrom(context, t);
		}

		/// <summary>
		/// Each pick builds a fresh pattern with its default recurrence. The settings of the
		/// previous timing are not carried over, even when the same kind is picked again.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			try
			{
				if (value is string)
				{
					string pattern = value.ToString();
					// The comparison is exact and case-sensitive, so "daily" does not match
					// "Daily" and falls through to the exception below.
					if (pattern == "Daily")
						return new RecurrencePatternDaily();
					else if (pattern == "Weekly")
						return new RecurrencePatternWeekly();
					else if (pattern == "Monthly")
						return new RecurrencePatternMonthly();
					else if (pattern == "Yearly")
						return new RecurrencePatternYearly();

					throw new ArgumentException("Can not convert '" + pattern + "' to type RecurrencePatternBase");
				}
				// Non-string values go to ExpandableObjectConverter, and any exception it throws
				// is handled by the same catch.
				return base.ConvertFrom(context, culture, value);
			}
			catch (Exception ex)
			{
				// Any conversion failure reaches the user as a message box instead of an
				// exception, and the caller receives null instead of a pattern.
				MessageBox.Show("Cannot convert: " + ex.Message);
				return null;
			}
		}
	}
	#endregion
}
