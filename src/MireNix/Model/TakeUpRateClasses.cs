/*
 * Models a fraction that is applied to a count of units and that can grow on a schedule.
 * TakeUpRateBase holds the unit count and turns a fraction into a dollar figure.
 * TakeUpRateIncremental steps a fraction from an initial value toward a ceiling on a day, week,
 * month or year schedule, while TakeupRateVariable carries a Rate object instead. Every property
 * setter stores its value and then calls the inherited Calculate, so any edit triggers a
 * recalculation. Each class writes its fields in GetObjectData and reads them back in a protected
 * constructor, falling back to the field defaults when a key is missing.
 */
using System;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.ComponentModel;
using Infragistics.Win.UltraWinGrid;
using C1.Win.C1FlexGrid;
using MireNix.Helper;
using MireNix.Base;
using Brivero.DCF;

namespace MireNix.Model
{
	#region TakeUpRateBase
	/// <summary>
	/// Subclasses must chain to the protected serialization constructor and to base.GetObjectData
	/// so that NoUnits is saved and loaded with their own fields.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(TakeUpRateDropDownConverter))]
	public class TakeUpRateBase :BriveroBaseClass
	{
        #region Constructors
		public TakeUpRateBase()
		{}

		/// <summary>
		/// Defaults to 1. This value must match the DefaultValue attribute on NoUnits and the
		/// fallback in the deserialization constructor, so that a missing key reproduces a fresh
		/// object.
		/// </summary>
		internal int  noUnits = 1;
		#endregion
		
        #region Properties

		[Description("Defines how many items are present and available for use.")]
		[Category("Details")]
		[DefaultValue(typeof(Int32), "1")]
		public int NoUnits
		{
			get
			{
				return noUnits;
			}set
			{
				noUnits = value;
				// Recalculates after every change. No range check is made, so a zero or negative
				// count is stored as given.
				this.Calculate();
			}
		}

        #endregion
		
        #region Local methods and functions
		
		/// <summary>
		/// The base returns an empty string. Because the method is virtual, a subclass may supply
		/// its own report text.
		/// </summary>
		public virtual string ReportProjectDisplay()
		{
			return "";
		}
		#endregion

        #region Serialization		
        /// <summary>
        /// Reads the key that GetObjectData writes. If the key is absent, the
        /// SerializationException is caught and the count falls back to 1 with a console note, so
        /// data saved without the key still loads.
        /// </summary>
        protected TakeUpRateBase(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            string className = GetType().Name.ToString();
            
            try
            {
                noUnits = info.GetInt32("TakeUpRateBaseNoUnits");
            }
            catch(SerializationException e) 
            {
                noUnits = 1;    //default value
                System.Console.WriteLine("Missing parameter : '" + className + " - NoUnits' : " + e.Message.ToString());
            }
        }
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// Base data is written first so the inherited fields travel with this class's key. An
			// exception while adding the value is printed to the console rather than thrown.
			base.GetObjectData(info,context);
            string className = GetType().Name.ToString();
            
            try
            {				
                info.AddValue("TakeUpRateBaseNoUnits", noUnits);

            }catch(ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + className + " - NoUnits' : " + e.Message.ToString());

            }
            catch(Exception e)
            {
                System.Console.WriteLine("Exception : '" + className + " - NoUnits' : " + e.Message.ToString());
            }
		}
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion
		
        #region Core methods and functions

		/// <summary>
		/// Turns a fraction into dollars for whole units: the fraction times noUnits is rounded
		/// down to a whole number and then multiplied by dollars. For example, 0.5 with noUnits 3
		/// gives 1.5, which floors to 1, so the result equals dollars. A fraction of 2.0 with
		/// noUnits 2 gives 4.0, which is even and casts straight to 4.
		/// </summary>
		public decimal UnitsAvailable(double percentage, decimal dollars)
		{
            try {
                int unitPercentage = 0;
                double percentageAvailable = percentage * noUnits;

                // An odd whole value such as 3.0 fails the even test and takes the Floor branch,
                // which returns it unchanged.
                if (percentageAvailable % 2 == 0)
                {   
                    unitPercentage = (int) percentageAvailable;
                }
                else 
                {
                    unitPercentage = (int)Math.Floor(percentageAvailable);
                }
                return dollars * unitPercentage;
            }
            catch (Exception DbEx)
            {
                // Any error is logged and shown to the user, and the method then returns 0 instead
                // of throwing.
                Logger.Error("TakeUpRateBase", DbEx);
                BriveroState.MessageDisplay.ErrorMessageGeneral(DbEx);
            }
            return 0;
		}


		#endregion
	}
	#endregion

	#region TakeUpRateIncremental
	/// <summary>
	/// A fraction that starts at InitialTakeUp, grows by RateOfTakeup at each step and stops at
	/// MaintainableRate. The dates of the steps come from NextRecurrence.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class TakeUpRateIncremental :TakeUpRateBase
	{
		#region Constructors
		public TakeUpRateIncremental()
		{}

		public override string ToString(){

			return "Incremental";
		}

		/// <summary>
		/// These defaults must stay equal to the DefaultValue attributes and to the fallbacks in
		/// the deserialization constructor.
		/// </summary>
		internal double initialTakeUp = 0.50;
		internal double rateOfTakeup = 0.02;
		internal RatePerEnum ratePer = RatePerEnum.Month;
		internal Int32  ratePerEvery = 1;
		internal double maintainableRate = .90;
		#endregion

		#region Methods
		/// <summary>
		/// Returns the date of the next step after date. Month and Year add ratePerEvery calendar
		/// units, and any other value adds ratePerEvery days. Week first aligns to startingDay
		/// through FindFirstWeekDay; once the static flag is set, it adds 7 * ratePerEvery days, so
		/// with ratePerEvery 2 each weekly step moves 14 days forward.
		/// </summary>
		public DateTime NextRecurrence(System.DateTime date,System.DayOfWeek startingDay)
		{
			switch (ratePer)
			{
				case RatePerEnum.Week :
					// The flag is static, so a weekday found by any instance switches every
					// instance to plain weekly stepping until some caller clears it.
					if (startingDayFound) 
						return date.AddDays(7 * ratePerEvery);
					else
						return FindFirstWeekDay(date, startingDay);
				case RatePerEnum.Month :
					return date.AddMonths(ratePerEvery);
				case RatePerEnum.Year :
					return date.AddYears(ratePerEvery);
				default :
					return date.AddDays(ratePerEvery);
			}
		}
		/// <summary>
		/// Walks forward one day at a time until the weekday equals startingDay, sets the static
		/// flag and returns that day, so the loop runs at most seven times. A Wednesday with Monday
		/// as startingDay returns the Monday five days later, and a Monday comes back unchanged. If
		/// ratePer is not Week, or the flag is already set on entry, date is returned as given.
		/// </summary>
		public DateTime FindFirstWeekDay(System.DateTime date,System.DayOfWeek startingDay)
		{
			System.DateTime dtt = date;
			
			if (ratePer == RatePerEnum.Week)
			{
				do
				{
					if(date.DayOfWeek == startingDay)
					{
						startingDayFound = true;
						dtt = date;
					}
					date = date.AddDays(1);
				}
				while (!startingDayFound);
			}
			return dtt;

		}
		/// <summary>
		/// Adds RateOfTakeup to the previous fraction and clamps the result between InitialTakeUp
		/// and MaintainableRate. With the defaults, 0.0 becomes 0.5 because 0.02 is below the
		/// initial value, 0.5 becomes 0.52, and 0.89 becomes 0.9 because 0.91 reaches the ceiling.
		/// </summary>
		public double NextPercentage(double lastPercentage)
		{
            try {
                double nextPercentage = lastPercentage + rateOfTakeup;

                if (nextPercentage < initialTakeUp)
                    return initialTakeUp;
                else if (nextPercentage >= maintainableRate)
                    return maintainableRate;
                else
                    return nextPercentage;
            }
            catch (Exception DbEx)
            {
                Logger.Error("TakeUpRateIncremental", DbEx);
                BriveroState.MessageDisplay.ErrorMessageGeneral(DbEx);
            }
            return 0;
		}
		/// <summary>
		/// This field is public and shared by all instances. It records whether weekly stepping has
		/// already aligned to the starting weekday.
		/// </summary>
		public static bool startingDayFound;
        #endregion

		#region Initial Takeup
		[Description("What is the intial starting take-up rate of as at the start date?")]
		[Category("Details")]
		[DefaultValue(typeof(double), "0.50")]
		public double InitialTakeUp
		{
			get { return initialTakeUp; }
			set {
				initialTakeUp = value; 
				this.Calculate();
			}
		}
		#endregion
		#region rateOfTakeup
		[Description("At what rate should takeup happen at?")]
		[Category("Details")]
		[DefaultValue(typeof(double), "0.02")]
		public double RateOfTakeup
		{
			get { return rateOfTakeup; }
			set {
				rateOfTakeup = value; 
				this.Calculate();
			}
		}
		#endregion
		#region Frequency In
		[Description("What rate of recurrence should be used to apply the rate to?")]
		[Category("Details")]
		[DefaultValue(RatePerEnum.Month)]
		public RatePerEnum RatePer
		{
			get { return ratePer; }
			set { 
				ratePer = value; 
				this.Calculate();
			}
		}
		#endregion
		#region Rates
		[Description("What frequency should be applied based on rate per unit selected?")]
		[Category("Details")]
		[DefaultValue(typeof(Int32), "1")]
		public Int32 RatePerEvery 
		{   
			get
			{
				return ratePerEvery;
			}
            set
            {
                // Values of zero or below are replaced with 1, so -3 becomes 1 and a step never
                // adds zero or negative units.
                if (value <= 0) value = 1;
                ratePerEvery = value;
                this.Calculate();
            }
		}

		#endregion
		#region Maintainable
		[Description("What should be the maintainable rate be set at?")]
		[Category("Details")]
		[DefaultValue(typeof(double), "0.9")]
		public double MaintainableRate
		{
			get { return maintainableRate; }
			set {
				maintainableRate = value; 
				this.Calculate();
			}
		}
		#endregion

		#region Serialization		
		/// <summary>
		/// Each field is read inside its own try, so one missing key only resets that field to its
		/// default and the other fields still load. RatePer is read as an integer and cast back to
		/// the enum.
		/// </summary>
		protected TakeUpRateIncremental(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			string className = GetType().Name.ToString();
		
			try
			{
				initialTakeUp = info.GetDouble("TakeUpRateIncrementalInitialTakeUp");
			}
			catch(SerializationException e) 
			{
				initialTakeUp = 0.50; //default value
				System.Console.WriteLine("Missing parameter : '" + className + " - InitialTakeUp' : " + e.Message.ToString());
			}
			try
			{
				rateOfTakeup = info.GetDouble("TakeUpRateIncrementalRateOfTakeup");
			}
			catch(SerializationException e) 
			{
				rateOfTakeup = 0.02; //default value
				System.Console.WriteLine("Missing parameter : '" + className + " - RateOfTakeup' : " + e.Message.ToString());
			}
			try
			{
				ratePer = (RatePerEnum) info.GetInt32("TakeUpRateIncrementalRatePer");
			}
			catch(SerializationException e) 
			{
				ratePer = RatePerEnum.Month; //default value
				System.Console.WriteLine("Missing parameter : '" + className + " - RatePer' : " + e.Message.ToString());
			}
			try
			{
				ratePerEvery = info.GetInt32("TakeUpRateIncrementalRatePerEvery");
			}
			catch(SerializationException e) 
			{
				ratePerEvery = 1; //default value
				System.Console.WriteLine("Missing parameter : '" + className + " - RatePerEvery' : " + e.Message.ToString());
			}
			try
			{
				maintainableRate = info.GetDouble("TakeUpRateIncrementalMaintainableRate");
			}
			catch(SerializationException e) 
			{
				maintainableRate = .90; //default value
				System.Console.WriteLine("Missing parameter : '" + className + " - MaintainableRate' : " + e.Message.ToString());
			}
		}
		[SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// The key names written here must exactly match the names read in the deserialization
			// constructor.
			base.GetObjectData(info,context);
			string className = GetType().Name.ToString();
		
			try
			{				
				info.AddValue("TakeUpRateIncrementalInitialTakeUp", initialTakeUp);
			}
			catch(ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - initialTakeUp' : " + e.Message.ToString());
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - initialTakeUp' : " + e.Message.ToString());
			}
			try
			{				
				info.AddValue("TakeUpRateIncrementalRateOfTakeup", rateOfTakeup);
			}
			catch(ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - RateOfTakeup' : " + e.Message.ToString());
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - RateOfTakeup' : " + e.Message.ToString());
			}
			try
			{				
				info.AddValue("TakeUpRateIncrementalRatePer", this.ratePer);
			}
			catch(ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - RatePer' : " + e.Message.ToString());
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - RatePer' : " + e.Message.ToString());
			}
			try
			{				
				info.AddValue("TakeUpRateIncrementalRatePerEvery", this.ratePerEvery);
			}
			catch(ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - RatePerEvery' : " + e.Message.ToString());
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - RatePerEvery' : " + e.Message.ToString());
			}
			try
			{				
				info.AddValue("TakeUpRateIncrementalMaintainableRate", this.maintainableRate);
			}
			catch(ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + this.MaintainableRate.ToString() + " - Rate' : " + e.Message.ToString());
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Exception : '" + this.MaintainableRate.ToString() + " - Rate' : " + e.Message.ToString());
			}						

		}
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
		#endregion
      
	}
	#endregion

	#region TakeupRateVariable
	/// <summary>
	/// Take-up driven by a Rate object rather than fixed steps. The rate field has no initializer,
	/// so it is null until VariableRate is set or a saved value is loaded.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class TakeupRateVariable :TakeUpRateBase
	{
		#region Constructors
		public TakeupRateVariable()
		{}

		internal Rate rate;

		public override string ToString(){

			return "Variable";
		}
		#endregion

		#region Variable Rate
		[Description("Method used to achieve the maintainable rate.")]
		[Category("Pattern - TakeUpRate")]
		public Rate VariableRate
		{
			get { return rate; }
			set {
				rate = value; 
				this.Calculate();
			}
		}
		#endregion

		#region Serialization		
		protected TakeupRateVariable(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			string className = GetType().Name.ToString();
		
			try
			{
				// When the key is missing, rate becomes null, so code that reads VariableRate
				// after loading must allow for null.
				rate = (Rate)info.GetValue("TakeupRateVariableRate", new Rate().GetType());
			}
			catch(SerializationException e) 
			{
				rate = null; //default value
				System.Console.WriteLine("Missing parameter : '" + className + " - Rate' : " + e.Message.ToString());
			}

		}
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			base.GetObjectData(info,context);
			string className = GetType().Name.ToString();
		
			try
			{				
				info.AddValue("TakeupRateVariableRate", this.rate);
			}
			catch(ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : '" + className + " - Rate' : " + e.Message.ToString());
			}
			catch(Exception e)
			{
				System.Console.WriteLine("Exception : '" + className + " - Rate' : " + e.Message.ToString());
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
