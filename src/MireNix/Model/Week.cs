/*
 * Models a working week as seven WorkingDay objects, one per weekday, and derives weekly totals, a
 * short display string and day, week and month counts between two dates. The constructor marks
 * five consecutive days as working, starting from the configured week start, and registers the
 * Week with each day. The finalizer unregisters it. Serialization saves each day under its own
 * key. The deserializing constructor leaves missing days null, and OnDeserialization then creates
 * those days with default flags and registers every day, so OnDeserialization must run before the
 * days are used.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Data;

using MireNix.Base;

namespace MireNix.Model
{
    /// <summary>
    /// Summary description for Week.
    /// </summary>
    [TypeConverter(typeof(PropertyOrderConvert))]
    [Serializable()]
    [Description("Outlines current working week and hours.")]
    [Category("Settings")]
    [Editor(typeof(NoneUITypeEditor), typeof(UITypeEditor))]
    public class Week : BriveroBaseClass
    {
        #region " Properties "

        /// <summary>
        /// Each day field is set in the constructor or in OnDeserialization. The property setters
        /// replace a day without registering the new one or unregistering the old one.
        /// </summary>
        WorkingDay monday;
        [PropertyOrder(1)]
        public WorkingDay Monday
        {
            get { return monday; }
            set { monday = value; }
        }
        WorkingDay tuesday;
        [PropertyOrder(2)]
        public WorkingDay Tuesday
        {
            get { return tuesday; }
            set { tuesday = value; }
        }
       /// <summary>
       /// The underscore name differs from the other day fields, but it is used the same way
       /// throughout.
       /// </summary>
       WorkingDay _wednesday;
        [PropertyOrder(3)]
        public WorkingDay Wednesday
        {
            get { return _wednesday; }
            set { _wednesday = value; }
        }
        WorkingDay thursday;
        [PropertyOrder(4)]
        public WorkingDay Thursday
        {
            get { return thursday; }
            set { thursday = value; }
        }
        WorkingDay friday;
        [PropertyOrder(5)]
        public WorkingDay Friday
        {
            get { return friday; }
            set { friday = value; }
        }
        WorkingDay saturday;
        [PropertyOrder(6)]
        public WorkingDay Saturday
        {
            get { return saturday; }
            set { saturday = value; }
        }
        WorkingDay sunday;
        [PropertyOrder(7)]
        public WorkingDay Sunday
        {
            get { return sunday; }
            set { sunday = value; }
        }
        
        /// <summary>
        /// Sums WorkingHours.Hours for each day whose WorkDay flag is set. For example, five
        /// working days each reporting 8 hours give 40.
        /// </summary>
        [PropertyOrder(8)]
        public Double TotalHoursPerWeek
        {
            get
            {
                double total = 0.0;
                total += GetWorkingHours(this.monday);
                total += GetWorkingHours(this.tuesday);
                total += GetWorkingHours(this._wednesday);
                total += GetWorkingHours(this.thursday);
                total += GetWorkingHours(this.friday);
                total += GetWorkingHours(this.saturday);
                total += GetWorkingHours(this.sunday);
                return total;
            }
        }
        private Double GetWorkingHours(WorkingDay wrkdy)
        {
            double hrs = 0.0;
            // A non-working day adds nothing, whatever hours it holds. A null day would throw
            // here.
            if (wrkdy.WorkDay)
            {
                hrs = wrkdy.WorkingHours.Hours;
            }
            return hrs;
        }
        /// <summary>
        /// The number of working days in the week
        /// </summary>
        [PropertyOrder(9)]
        public Int32 TotalWorkingDays
        {
            get
            {
                // Counts the days whose WorkDay flag is set, from 0 to 7. The constructor's
                // defaults give 5.
                int total = 0;
                total += GetWorkingDay(this.monday);
                total += GetWorkingDay(this.tuesday);
                total += GetWorkingDay(this._wednesday);
                total += GetWorkingDay(this.thursday);
                total += GetWorkingDay(this.friday);
                total += GetWorkingDay(this.saturday);
                total += GetWorkingDay(this.sunday);
                return total;
            }
        }
        private Int32 GetWorkingDay(WorkingDay wrkdy)
        {
            if (wrkdy.WorkDay)
            {
                return 1;
            }
            return 0;
        }
        #endregion

        public Week()
        {
            // Day names in Monday-first order; their positions, 0 to 6, are matched against the
            // configured week start.
            ArrayList wd = new ArrayList((new string[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" }));
            monday = new WorkingDay();
            tuesday = new WorkingDay();
            _wednesday = new WorkingDay();
            thursday = new WorkingDay();
            friday = new WorkingDay();
            saturday = new WorkingDay();
            sunday = new WorkingDay();
           
            // Each day object is told which weekday it stands for.
            monday.day = DayOfWeek.Monday;
            tuesday.day = DayOfWeek.Tuesday;
            _wednesday.day = DayOfWeek.Wednesday;
            thursday.day = DayOfWeek.Thursday;
            friday.day = DayOfWeek.Friday;
            saturday.day = DayOfWeek.Saturday;
            sunday.day = DayOfWeek.Sunday;

            // IndexOf is a case-sensitive exact match. If the setting is not in the list, the
            // result is -1.
            int weekstart = wd.IndexOf(CommonSettings.strWEEKSTART);

            // Walks seven days in a circle from the week start, and the first five visited are
            // marked as working. For example, a start of Monday (0) sets Monday to Friday as
            // working and Saturday and Sunday as not. A start of Sunday (6) sets Sunday to
            // Thursday as working and Friday and Saturday as not.
            for (int i = 0; i < 7; i++)
            {
                bool work = (i < 5) ? true : false;

                if (weekstart == 0)
                {
                    monday.WorkDay = work;
                }
                else if (weekstart == 1)
                {
                    tuesday.WorkDay = work;
                }
                else if (weekstart == 2)
                {
                    this._wednesday.WorkDay = work;
                }
                else if (weekstart == 3)
                {
                    thursday.WorkDay = work;
                }
                else if (weekstart == 4)
                {
                    friday.WorkDay = work;
                }
                else if (weekstart == 5)
                {
                    saturday.WorkDay = work;
                }
                else
                {
                    // The else branch also catches -1. Then Sunday is visited first and set as
                    // working, and the index wraps to 0, so Sunday to Thursday end up as working.
                    sunday.WorkDay = work;
                }
                // Wraps from 6 back to 0, so the walk covers all seven days exactly once.
                weekstart = (weekstart < 6) ? weekstart + 1 : 0;
            }
            
            // Register this object as a user of Working Day 
            Register(true, monday);
            // Registration happens after the working flags are set, so each day is fully
            // configured when the Week registers with it.
            Register(true, tuesday);
            Register(true, _wednesday);
            Register(true, thursday);
            Register(true, friday);
            Register(true, saturday);
            Register(true, sunday);
        }

        /// <summary>
        /// Runs when the garbage collector finalizes the Week and unregisters it from each of the
        /// seven days.
        /// </summary>
        ~Week()
        {
            // Un-register 
            Register(false, monday);
            Register(false, tuesday);
            Register(false, _wednesday);
            Register(false, thursday);
            Register(false, friday);
            Register(false, saturday);
            Register(false, sunday);
        }

        /// <summary>
        /// Builds a comma-separated list of abbreviations in Monday-first order, using each day's
        /// isWorkDay member. For example, Monday to Friday working gives "Mon, Tue, Wed, Thur,
        /// Fri". Thursday is abbreviated to four letters.
        /// </summary>
        public String WeekDisplay()
        {
            string txt = "";
            if (monday.isWorkDay)
            {
                txt += "Mon";
            }
            if (tuesday.isWorkDay)
            {
                this.AddSeperator(ref txt);
                txt += "Tue";
            }
            if (_wednesday.isWorkDay)
            {
                this.AddSeperator(ref txt);
                txt += "Wed";
            }
            if (thursday.isWorkDay)
            {
                this.AddSeperator(ref txt);
                txt += "Thur";
            }
            if (friday.isWorkDay)
            {
                this.AddSeperator(ref txt);
                txt += "Fri";
            }
            if (saturday.isWorkDay)
            {
                this.AddSeperator(ref txt);
                txt += "Sat";
            }
            if (sunday.isWorkDay)
            {
                this.AddSeperator(ref txt);
                txt += "Sun";
            }

            return txt;
        }
        private void AddSeperator(ref string value)
        {
            // The separator is added only once the text is non-empty, so there is no leading comma
            // when Monday is not a working day.
            if(value.Length > 0) 
            {
                value = value + ", ";
            }
        }

        #region " Date Manipulation functions "

        /// <summary>
        /// Uses only the calendar day: Monday to Friday is true whatever the week's settings.
        /// </summary>
        public bool IsWeekDay(System.DateTime dt)
        {
            if (dt.DayOfWeek == System.DayOfWeek.Monday) return true;

            if (dt.DayOfWeek == System.DayOfWeek.Tuesday) return true;

            if (dt.DayOfWeek == System.DayOfWeek.Wednesday) return true;

            if (dt.DayOfWeek == System.DayOfWeek.Thursday) return true;

            if (dt.DayOfWeek == System.DayOfWeek.Friday) return true;

            return false;
        }
        /// <summary>
        /// Unlike IsWeekDay, the answer follows this week's own WorkDay flag for that weekday.
        /// </summary>
        public bool IsWorkingDay(System.DateTime dt)
        {
            if (dt.DayOfWeek == System.DayOfWeek.Monday) return monday.WorkDay;

            if (dt.DayOfWeek == System.DayOfWeek.Tuesday) return tuesday.WorkDay;

            if (dt.DayOfWeek == System.DayOfWeek.Wednesday) return _wednesday.WorkDay;

            if (dt.DayOfWeek == System.DayOfWeek.Thursday) return thursday.WorkDay;

            if (dt.DayOfWeek == System.DayOfWeek.Friday) return friday.WorkDay;

            if (dt.DayOfWeek == System.DayOfWeek.Saturday) return saturday.WorkDay;

            if (dt.DayOfWeek == System.DayOfWeek.Sunday) return sunday.WorkDay;

            return false;
        }

        public long GetWorkingDays(System.DateTime beginDate, System.DateTime endDate)
        {
            // Whole weeks are counted first. Floor keeps the whole days of the difference, the
            // cast to long happens before the division, and /7 is then integer division. For
            // example, 16 days gives 2 weeks.
            TimeSpan difference = endDate.Subtract(beginDate);

            long weeks = (long) Math.Round(Math.Floor(difference.TotalDays)) / 7;

            // add the extra days working days
            DateTime rem = beginDate.AddDays(weeks * 7);
            int exdays = 0;
            // Both the start and end dates count. For example, from a Monday to the Wednesday 16
            // days later with Monday to Friday working: 2 weeks times 5 days, plus the remainder
            // Monday, Tuesday and Wednesday, gives 13.
            long wrkdys = this.TotalWorkingDays;
            // The remainder loop compares dates only, so the time of day on either argument does
            // not stop the end date being counted.
            while (rem.Date <= endDate.Date)
            {
                // found a working day add it
                if (IsWorkingDay(rem))
                {
                    exdays++;
                }
                rem = rem.AddDays(1);
            }
            return (weeks * wrkdys) + exdays;
        }

        public long GetWeekDays(System.DateTime beginDate, System.DateTime endDate)
        {
            TimeSpan difference = endDate.Subtract(beginDate);

            // Splits the range the same way as GetWorkingDays. Here the leftover days are counted
            // with IsWeekDay, while the whole weeks are still multiplied by TotalWorkingDays.
            long weeks = (long)Math.Round(Math.Floor(difference.TotalDays)) / 7;

            // add the extra days working days
            DateTime rem = beginDate.AddDays(weeks * 7);
            int exdays = 0;
            long wrkdys = this.TotalWorkingDays;
            while (rem.Date <= endDate.Date)
            {
                // found a week day add it
                if (IsWeekDay(rem))
                {
                    exdays++;
                }
                rem = rem.AddDays(1);
            }
            return (weeks * wrkdys) + exdays;
        }       

        /// <summary>
        /// Returns the number of whole weeks
        /// </summary>
        public Int64 GetWorkingWeeks(System.DateTime beginDate, System.DateTime endDate)
        {
            // Whole weeks only. For example, a 10-day difference gives 1.
            TimeSpan difference = endDate.Subtract(beginDate);
            Int64 weeks = (Int64)Math.Round(Math.Floor(difference.TotalDays)) / 7;
            return weeks;
        }
        public Double GetWorkingWeeksUnits(System.DateTime beginDate, System.DateTime endDate)
        {
            TimeSpan difference = endDate.Subtract(beginDate);
            // Here the division is done in double, so a 10-day difference gives about 1.43 rather
            // than 1.
            double weeks = Math.Round(Math.Floor(difference.TotalDays)) / 7;
            return weeks;
        }
        /// <summary>
        /// Scales whole weeks to months: weeks divided by the week number of 31 December in the end
        /// year, times the number of months in the begin year, rounded up. For example, 26 weeks,
        /// week 53 and 12 months give 26 / 53 * 12 ≈ 5.89, which rounds up to 6.
        /// </summary>
        public Int64 GetWorkingMonths(System.DateTime beginDate, System.DateTime endDate, System.Globalization.Calendar calendar, System.Globalization.CalendarWeekRule calendarWeekRule, System.DayOfWeek dayOfWeek)
        {
            try {
                TimeSpan difference = endDate.Subtract(beginDate);
                Int64 weeks = (Int64)Math.Round(Math.Floor(difference.TotalDays)) / 7;
                // Get the number of months in a year
                int monthsInYear = calendar.GetMonthsInYear(beginDate.Year);
                // Get the last week number in the end year
                DateTime endDay = new DateTime(endDate.Year, 12, 31);
                Int32 totalWeekInYear = calendar.GetWeekOfYear(endDay, calendarWeekRule, dayOfWeek);
                // The division is done in double, and Ceiling turns any fraction of a month into a
                // whole month.
                return (Int64)Math.Ceiling(((double)weeks / (double)totalWeekInYear * monthsInYear));
            } 
            catch (System.Exception Ex) 
            {
                // Any exception, such as a null calendar, is logged and gives 0 instead of
                // reaching the caller.
                System.Console.WriteLine("GetWorkingMonths : " + Ex.Message);
                return 0;
            }
        }
        #endregion

        #region " Serialization & Deserialization "
        public override String ClassName()
        {
            // Display name used for this class.
            return "Week";
        }
        /// <summary>
        /// Needed to serialize this object
        /// </summary>
        protected Week(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The WorkingDay type is obtained from a throwaway instance and used as the target
            // type for each day's GetValue call.
            Type wDType = (new WorkingDay()).GetType();
            String thisType = (this.GetType()).Name.ToString();
            
            try
            {
                // If an entry is missing, the field stays null here, and OnDeserialization creates
                // a replacement day later.
                this.monday = (WorkingDay)info.GetValue("WeekMonday", wDType);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                /* A New Working Day will be constructed see below */
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Monday' : " + e.Message.ToString());
            }
            
            try
            {
                this.tuesday = (WorkingDay)info.GetValue("WeekTuesday", wDType);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                /* A New Working Day will be constructed see below */
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Tuesday' : " + e.Message.ToString());
            }
           
            try
            {
                this._wednesday = (WorkingDay)info.GetValue("WeekWednesday", wDType);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                /* A New Working Day will be constructed see below */
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Wednesday' : " + e.Message.ToString());
            }
           
            try
            {
                this.thursday = (WorkingDay)info.GetValue("WeekThursday", wDType);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                /* A New Working Day will be constructed see below */
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Thursday' : " + e.Message.ToString());
            }
            
            try
            {
                this.friday = (WorkingDay)info.GetValue("WeekFriday", wDType);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                /* A New Working Day will be constructed see below */
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Friday' : " + e.Message.ToString());
            }
            
            try
            {
                this.saturday = (WorkingDay)info.GetValue("WeekSaturday", wDType);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                /* A New Working Day will be constructed see below */
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Saturday' : " + e.Message.ToString());
            }
            
            try
            {
                this.sunday = (WorkingDay)info.GetValue("WeekSunday", wDType);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                /* A New Working Day will be constructed see below */
                System.Console.WriteLine("Missing parameter : '" + thisType + " - Sunday' : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Needed to serialize this object
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base values go in first. Each day key must match the one read by the protected
            // constructor.
            base.GetObjectData(info, context);
            String thisType = (this.GetType()).Name.ToString();
            try
            {
                // Each day is stored with its runtime type. If a day is null, GetType throws, the
                // general catch logs it, and that key is left out, so the day is created again
                // with defaults on load.
                info.AddValue("WeekMonday", this.monday, this.monday.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Monday' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Monday' : " + e.Message.ToString());
            }
            
            try
            {
                info.AddValue("WeekTuesday", this.tuesday, this.tuesday.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Tuesday' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Tuesday' : " + e.Message.ToString());
            }
            
            try
            {
                info.AddValue("WeekWednesday", this._wednesday, this._wednesday.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Wednesday' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Wednesday' : " + e.Message.ToString());
            }
            
            try
            {
                info.AddValue("WeekThursday", this.thursday, this.thursday.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Thursday' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Thursday' : " + e.Message.ToString());
            }
           
            try
            {
                info.AddValue("WeekFriday", this.friday, this.friday.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Friday' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Friday' : " + e.Message.ToString());
            }
            
            try
            {
                info.AddValue("WeekSaturday", this.saturday, this.saturday.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Saturday' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Saturday' : " + e.Message.ToString());
            }
            
            try
            {
                info.AddValue("WeekSunday", this.sunday, this.sunday.GetType());
            }
            catch (System.ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + thisType + " - Sunday' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + thisType + " - Sunday' : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Needed to serialize this object
        /// </summary>
        override public void OnDeserialization(object sender)
        {
            // Restores what the deserializing constructor skips: every day present is registered,
            // and each missing day is created and then registered.
            base.OnDeserialization(sender);
            // Re-register Working Day
            if (this.monday != null) 
            {
                Register(true, monday);
            }
            else 
            {
                // A recreated day is built with true for Monday to Friday and false for Saturday
                // and Sunday, whatever the configured week start.
                this.monday = new WorkingDay(DayOfWeek.Monday, true);
                Register(true, monday);
            }
            
            if (this.tuesday != null)
            {
                Register(true, tuesday);
            }
            else 
            {
                this.tuesday = new WorkingDay(DayOfWeek.Tuesday, true);
                Register(true, tuesday);
            }
            
            if (this._wednesday != null)
            {
                Register(true, _wednesday);
            } 
            else 
            {
                this._wednesday = new WorkingDay(DayOfWeek.Wednesday, true);
                Register(true, _wednesday);
            }
            
            if (this.thursday != null)
            {
                Register(true, thursday);
            }
            else 
            {
                this.thursday = new WorkingDay(DayOfWeek.Thursday, true);
                Register(true, thursday);
            }
            
            if (this.friday != null)
            {
                Register(true, friday);
            }
            else 
            {
                this.friday = new WorkingDay(DayOfWeek.Friday, true);
                Register(true, friday);
            }
            
            if (this.saturday != null)
            {
                Register(true, saturday);
            }
            else 
            {
                this.saturday = new WorkingDay(DayOfWeek.Saturday, false);
                Register(true, saturday);
            }
            if (this.sunday != null)
            {
                Register(true, sunday);
            }
            else {
                this.sunday = new WorkingDay(DayOfWeek.Sunday, false);
                Register(true, sunday);
            }
        }
        #endregion
    }
}
