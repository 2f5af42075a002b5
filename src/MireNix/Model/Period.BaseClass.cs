/*
 * Computes a recurring schedule step: a count and a unit turn a given date into the next one
 * through NextDate. Both values are set through properties whose setters store the new value and
 * then call the inherited Calculate(). The two values are written and read under fixed keys in
 * custom serialization, each time after the base class handles its own data.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Data.SqlClient;
using MireNix.Base;
using PlexityHide.GTP.Utilities.Data;
using Brivero.DCF;


namespace MireNix.Model
{
    [Serializable()]
    [TypeConverter(typeof(BriveroDCFConverter))]
    public class Period : BriveroBaseClass
    {
        #region Variables

        /// <summary>
        /// Count of units per step; zero makes NextDate return the input date unchanged, and a
        /// negative count moves the date backwards.
        /// </summary>
        internal int frequency;
        
        /// <summary>
        /// Unit in which NextDate applies the count; any value other than Day, Week or Year is
        /// treated like Month.
        /// </summary>
        internal FrequencyPeriodTypeEnum frequencyPeriodType;
        #endregion

        #region "Constructors"

        /// <summary>
        /// Initialisejs a new instance of the Period class
        /// </summary>
        public Period()
        { }

        #endregion

        #region "Public Methods"
        
        /// <summary>
        /// Calculates next date from currentDate and Period
        /// </summary>
        /// <param name="currentDate">DateTime</param>
        /// <returns>DateTime</returns>
        public DateTime NextDate(DateTime currentDate)
        {
            DateTime nextDate = new DateTime();

            // AddDays takes a double while AddMonths and AddYears take an int, so the count is
            // kept in both forms.
            double frequency = Convert.ToDouble(this.frequency);
            int iFrequency = this.frequency;

            switch (this.frequencyPeriodType)
            {

                case FrequencyPeriodTypeEnum.Day:
                    nextDate = currentDate.AddDays(frequency);
                    break;
                case FrequencyPeriodTypeEnum.Week:
                    // Weeks are turned into days: a frequency of 2 from 10 January gives 10 + 14 =
                    // 24 January.
                    nextDate = currentDate.AddDays((frequency*7));
                    break;
                case FrequencyPeriodTypeEnum.Month:
                    // AddMonths clamps the day to the target month, so 31 January plus 1 month
                    // gives 28 or 29 February, and the next step from there stays on that day.
                    nextDate = currentDate.AddMonths(iFrequency);
                    break;
                case FrequencyPeriodTypeEnum.Year:
                    nextDate = currentDate.AddYears(iFrequency);
                    break;
                default:
                    // Unmatched enum values fall back to months, giving the same result as the
                    // Month case.
                    nextDate = currentDate.AddMonths(iFrequency);
                    break;
            }

            return nextDate;
        }

        #endregion

        #region "Public Properties"

        /// <summary>
        /// Frequency.
        /// </summary>
        public int Frequence
        {
            get { return this.frequency; }
            set
            {
                this.frequency = value;
                // The value is stored before Calculate() runs, so that call sees the new
                // frequency.
                Calculate();
            }
        }

        /// <summary>
        /// FrequencyPeriod.
        /// </summary>
        public FrequencyPeriodTypeEnum FrequencyPeriod
        {
            get { return this.frequencyPeriodType; }
            set
            {
                this.frequencyPeriodType = value;
                // As with Frequence, the unit is updated first and then Calculate() is called.
                Calculate();
            }
        }

        #endregion

        #region "ISerializable Members"

        /// <summary>
        /// Initialises a new instance of the Period class using the SerialiseationInfo and
        /// SteamingContext.
        /// </summary>
        /// <param name="info">SerialisationInfo</param>
        /// <param name="context">StreamingContext</param>
        protected Period(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Runtime type name, so messages from a derived class show that class.
            string classStr = this.GetType().Name.ToString();
            try
            {
                // A missing key leaves the field at 0 and only logs to the console; the instance
                // is still built.
                this.frequency = info.GetInt32("PeriodFrequence");
            }
            catch (SerializationException ex)
            {
                System.Console.WriteLine("Missing parameter : '" + classStr + " - Frequence' : " + ex.Message.ToString());
            }

            try
            {
                // Stored as the enum but read back as an Int32 and cast; a missing key leaves
                // numeric value 0.
                this.frequencyPeriodType = (FrequencyPeriodTypeEnum)info.GetInt32("PeriodFrequencyPeriodType");
            }
            catch (SerializationException ex)
            {
                System.Console.WriteLine("Missing parameter : '" + classStr + " - FrequencyPeriodType' : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Serialises this instance of the Period class
        /// </summary>
        /// <param name="info">SerialisationInfo</param>
        /// <param name="context">StreamingContext</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data goes in first, matching the constructor's order; the key names here must
            // match the ones read there.
            base.GetObjectData(info, context);

            string classStr = this.GetType().Name.ToString();
            try
            {
                // Each AddValue has its own try, so a failure on one value is logged and the next
                // is still written.
                info.AddValue("PeriodFrequence", this.frequency);
            }
            catch (ArgumentNullException ex)
            {
                System.Console.WriteLine("Argument null exception : '" + classStr + " - Frequence' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception : '" + classStr + " - Frequence' : " + ex.Message.ToString());
            }

            try
            {
                info.AddValue("PeriodFrequencyPeriodType", this.frequencyPeriodType);
            }
            catch (ArgumentNullException ex)
            {
                System.Console.WriteLine("Argument null exception : '" + classStr + " - FrequencyPeriodType' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception : '" + classStr + " - FrequencyPeriodType' : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Fires on deserialisation
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(Object sender)
        {
            // Does no work of its own beyond the base callback.
            base.OnDeserialization(sender);
        }

        #endregion
    }
}
