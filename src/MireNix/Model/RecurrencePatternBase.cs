using System;
using System.ComponentModel;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// RecurrencePatternBase
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(RecurrencePatternDropDownConverter))]
	public class RecurrencePatternBase : BriveroBaseClass
	{
		/// <summary>
		/// Text describing the recurrence timing for the project report.
		/// </summary>
		/// <returns></returns>
		public virtual string ReportProjectDisplay()
		{
			// Relies on pattern being non-null. Every constructor path assigns one.
			return "Recurrence Timing: " + ToString() + " - " + pattern.ReportProjectDisplay();
		}

		// Attributes
		internal RecurrenceBase pattern;

		/// <summary>
		/// Default constructor
		/// </summary>
		public RecurrencePatternBase()
		{
			// New instances start with a daily pattern. No Register call is made here.
			pattern = new RecurrenceEveryDay();
		}


		/// <summary>
		/// Pattern used to spread dollar amount by.
		/// </summary>
		[Description("Pattern used to spread dollar amount by.")]
		[Category("Details")]
		[TypeConverter(typeof(BriveroDCFConverter))]
		public RecurrenceBase Pattern
		{
			get
			{
				return pattern;
			}
			set
			{
				// The old pattern is unregistered before it is replaced, so it no longer drives
				// recalculation of this object. The new pattern is then registered, and the spread
				// is recalculated with it.
				if (pattern != null)
				{
					Register(false, pattern);
				}
				pattern = value;
				Register(true, pattern);
				Calculate();
			}
		}

		
		/// <summary>
		/// Special constructor for deserialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected RecurrencePatternBase(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			String msgKey = this.GetType().Name.ToString();
			try
			{
				// The stored object keeps its concrete subclass. RecurrenceBase is only the
				// declared type for the lookup.
				this.pattern = (RecurrenceBase)info.GetValue("RecurrencePatternBasePattern", new RecurrenceBase().GetType());
			}
			catch (System.Runtime.Serialization.SerializationException ex)
			{
				// Files missing the pattern load with a daily pattern, the same as a new instance.
				this.pattern = new RecurrenceEveryDay();

				// Display message.
				Console.WriteLine("Missing parameter : '" + msgKey + " - Pattern' : " + ex.Message.ToString());
			}
		}


		/// <summary>
		/// Special constructor for serialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>		
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Call parent function
			base.GetObjectData(info, context);

			String msgKey = this.GetType().Name.ToString();
			try
			{
				info.AddValue("RecurrencePatternBasePattern", this.pattern);
			}
			catch (ArgumentNullException ex)
			{
				// Display message.
				Console.WriteLine("Argument null exception : '" + msgKey + " - Pattern' : " + ex.Message.ToString());
			}
			catch (Exception ex)
			{
				// Display message.
				Console.WriteLine("Exception : '" + msgKey + " - Pattern' : " + ex.Message.ToString());
			}
		}


		/// <summary>
		/// Called when deserialisation is complete
		/// </summary>
		public override void OnDeserialization(object sender)
		{
			// Call parent function
			base.OnDeserialization(sender);

			// Register us!
			Register(true, this.pattern);
		}
	}
}
