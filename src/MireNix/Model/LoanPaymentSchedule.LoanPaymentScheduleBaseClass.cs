using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace MireNix.Model
{
    /// <summary>
    /// Holds one dated repayment. The key strings below are the stored format, so renaming them
    /// stops saved data from reading back.
    /// </summary>
    [Serializable()]
    public class LoanPaymentSchedule : ISerializable, IDeserializationCallback
    {
        #region "Internal Variables"

        /// <summary>
        /// Amount of the repayment.
        /// </summary>
        internal decimal amount;

        /// <summary>
        /// Date the repayment is due.
        /// </summary>
        internal DateTime paymentDate;

        #endregion

        /// <summary>
        /// Leaves amount at zero and paymentDate at DateTime.MinValue until the fields are set.
        /// </summary>
        public LoanPaymentSchedule()
        { }

        /// <summary>
        /// Initialisejs a new instance of the LoanPaymentSchedule class
        /// </summary>
        /// <param name="amount">Repayment amount</param>
        /// <param name="paymentDate">Repayment date</param>
        public LoanPaymentSchedule(decimal amount, DateTime paymentDate)
        {
            this.amount = amount;
            this.paymentDate = paymentDate;
        }

        /// <summary>
        /// Determines if this fee is payable in the given time range.
        /// </summary>
        /// <param name="start">Start date of range</param>
        /// <param name="stop">Finish date of range</param>
        /// <returns>True if fee is payable in the given timerange, false otherwise.</returns>
        public bool IsFeePayable(DateTime start, DateTime stop)
        {
            // Both ends are inclusive and the time of day is compared too. With start = stop =
            // paymentDate the result is true, but a payment at 10:00 is outside a range that stops
            // at 09:00 of the same day.
            if (paymentDate >= start && paymentDate <= stop)
            {
                return true;
            }
            return false;
        }

        #region "ISerializable Members"

        /// <summary>
        /// Initialises a new instance of the LoanPayment class using the SerialiseationInfo and
        /// SteamingContext.
        /// </summary>
        /// <param name="info">SerialisationInfo</param>
        /// <param name="context">StreamingContext</param>
        protected LoanPaymentSchedule(SerializationInfo info, StreamingContext context)
        {
            string classStr = this.GetType().Name.ToString();
            try
            {
                // Must match the key written in GetObjectData. A missing key gives an amount of
                // zero instead of failing the load.
                this.amount = info.GetDecimal("LoanPaymentScheduleAmount");
            }
            catch (SerializationException ex)
            {
                this.amount = new decimal();
                System.Console.WriteLine("Missing parameter : '" + classStr + " - Amount' : " + ex.Message.ToString());
            }

            try
            {
                this.paymentDate = info.GetDateTime("LoanPaymentScheduleRepaymentDate");
            }
            catch (SerializationException ex)
            {
                // A missing date falls back to the current clock time, so loading the same data
                // twice can give different dates.
                this.paymentDate = System.DateTime.Now;
                System.Console.WriteLine("Missing parameter : '" + classStr + " - Date' : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Serialises this instance of the LoanPaynment class
        /// </summary>
        /// <param name="info">SerialisationInfo</param>
        /// <param name="context">StreamingContext</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            string classStr = this.GetType().Name.ToString();
            try
            {
                // The decimal type is passed explicitly, so the stored entry is read back with
                // GetDecimal.
                info.AddValue("LoanPaymentScheduleAmount", this.amount, this.amount.GetType());
            }
            catch (ArgumentNullException ex)
            {
                System.Console.WriteLine("Argument null exception : '" + classStr + " - Amount' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception : '" + classStr + " - Amount' : " + ex.Message.ToString());
            }

            try
            {
                // Must stay the same key that the deserialising constructor reads.
                info.AddValue("LoanPaymentScheduleRepaymentDate", this.paymentDate);
            }
            catch (ArgumentNullException ex)
            {
                System.Console.WriteLine("Argument null exception : '" + classStr + " - Date' : " + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception : '" + classStr + " - Date' : " + ex.Message.ToString());
            }

        }

        #endregion

        #region "IDeserializationCallback Members"

        /// <summary>
        /// Fires on deserialisation
        /// </summary>
        /// <param name="sender"></param>
        public void OnDeserialization(Object sender)
        {
        }

        #endregion
    }
}
