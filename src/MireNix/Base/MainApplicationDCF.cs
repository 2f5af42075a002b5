/*
 * Adds .NET custom serialization on top of CommonSettings. The deserialization constructor lets
 * the base restore its state first. It then tries to read rates, states and goals under its own
 * keys, and keeps whatever the base left when a key is missing. GetObjectData also lets the base
 * write first, then adds each setting under a CommonSettings-prefixed key, each in its own try
 * block. Any exception that is caught is written to the console and dropped, so the object is
 * still built or written without the failed entries.
 */
using System;

#region usings related to Serialization
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using MireNix.Base;
#endregion usings related to Serialization

namespace MireNix.Base
{
    /// <summary>
    /// GetObjectData is an override, so the ISerializable hook comes from CommonSettings; the
    /// formatter rebuilds an instance through the protected constructor below.
    /// </summary>
    [Serializable]
    public class MainApplicationDCF : CommonSettings
    {
        /// <summary>
        /// New defaults: the CommonSettings constructor gives empty rates, states and goals.
        /// </summary>
        public MainApplicationDCF()
        {
        }

        #region Protected constructor

        /// <summary>
        /// The formatter calls this, not application code. base(info, context) runs before the
        /// body, so the assignments below replace whatever the base restored for rates, states and
        /// goals.
        /// </summary>
        protected MainApplicationDCF(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This is the runtime type name, so a derived class reports its own name in the log
            // messages.
            string MainClassType = this.GetType().Name;


            // Each key is read in its own try so one missing entry does not stop the others.
            // GetValue throws SerializationException when the key is absent, and rates then keeps
            // its earlier value.
            try
            {
                // Only SerializationException is caught, so any other exception from reading or
                // casting this entry still leaves the constructor. The key read here must match
                // the name used when the data was written.
                rates = (Brivero.DCF.Model.RateCollection)info.GetValue("MainApplicationDCFRates", typeof(Brivero.DCF.Model.RateCollection));
            }
            catch (SerializationException ex)
            {
                // This only logs; construction carries on with rates as the base constructor left
                // it.
                Console.WriteLine("Missing parameter : '" + MainClassType + " - Rates' : " + ex.Message);
            }
            try
            {
                // States follow the same pattern, so a missing key leaves the base value in place.
                states = (Brivero.DCF.Model.StateCollection)info.GetValue("MainApplicationDCFStates", typeof(Brivero.DCF.Model.StateCollection));
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : '" + MainClassType + " - States' : " + ex.Message);
            }
            try
            {
                // Each read uses its own key, so the order of these three reads does not change
                // the result.
                goals = (Brivero.DCF.Model.GoalCollection)info.GetValue("MainApplicationDCFGoals", typeof(Brivero.DCF.Model.GoalCollection));
            }
            catch (SerializationException ex)
            {
                Console.WriteLine("Missing parameter : '" + MainClassType + " - Goals' : " + ex.Message);
            }
        }
    #endregion Protected constructor

        #region Serialization

        /// <summary>
        /// Implement the serializable interface
        /// Overriden Base class serialization process
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base adds its entries first, and the entries below join the same
            // SerializationInfo. AddValue throws SerializationException if a name is already
            // present.
            base.GetObjectData(info,context);           
            
            // This is computed again for the log messages below and is the runtime type name.
            string MainClassType = this.GetType().Name;

            // hurdleRate
            try
            {
                // Each setting has its own try, so a failure on one is logged and the rest are
                // still written. The failed key is then absent from the stream.
                info.AddValue("CommonSettingsHurdleRate", hurdleRate);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - HurdleRate' : " + ex.Message);
            }
            catch (Exception ex)
            {
                // This catches any failure other than ArgumentNullException, such as a
                // NullReferenceException or a duplicate-name SerializationException. The failure
                // is logged and serialization moves on to the next field.
                Console.WriteLine("Exception : '" + MainClassType + " - HurdleRate' : " + ex.Message);
            }
            // calenderWeekRule
            try
            {
                info.AddValue("CommonSettingsCalenderWeekRule", calenderWeekRule);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - CalenderWeekRule' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - CalenderWeekRule' : " + ex.Message);
            }
            // dayOfTheWeek
            try
            {
                info.AddValue("CommonSettingsDayOfTheWeek", dayOfTheWeek);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - DayOfTheWeek' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - DayOfTheWeek' : " + ex.Message);
            }
            // rates
            try
            {
                // rates.GetType() is evaluated before AddValue runs, so a null rates throws
                // NullReferenceException. Only the general catch handles that, and
                // CommonSettingsRates is then left out.
                info.AddValue("CommonSettingsRates", rates, rates.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - Rates' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - Rates' : " + ex.Message);
            }

            // states
            try
            {
                // A null states is handled the same way as rates: the key is skipped and a message
                // is logged.
                info.AddValue("CommonSettingsStates", states, states.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - States' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - States' : " + ex.Message);
            }

            // goals
            try
            {
                info.AddValue("CommonSettingsGoals", goals, goals.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - Goals' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - Goals' : " + ex.Message);
            }
            // taxGST
            try
            {
                // taxGST, workingWeek, cashRate and cpi also call GetType() on the value, so if
                // any of them is null it fails the same way as rates and its key is skipped.
                info.AddValue("CommonSettingsTaxGST", taxGST, taxGST.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - TaxGST' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - TaxGST' : " + ex.Message);
            }
            // workingWeek
            try
            {
                info.AddValue("CommonSettingsWorkingWeek", workingWeek, workingWeek.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - WorkingWeek' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - WorkingWeek : " + ex.Message);
            }
            // cashRate
            try
            {
                info.AddValue("CommonSettingsCashRate", cashRate, cashRate.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - CashRate' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - CashRate' : " + ex.Message);
            }
            // cpi
            try
            {
                info.AddValue("CommonSettingsCPI", cpi, cpi.GetType());
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - CPI' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - CPI' : " + ex.Message);
            }
            // financier
            try
            {
                // financier, benchMark, stateRegion and reportStyle are added without a Type
                // argument, so GetType() is never called on them. If one of them holds a null
                // reference, it is stored as null rather than raising an exception.
                info.AddValue("CommonSettingsFinancier", financier);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - Financier' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - Financier' : " + ex.Message);
            }
            // benchMark
            try
            {
                info.AddValue("CommonSettingsBenchMark", benchMark);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - BenchMark' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - BenchMark' : " + ex.Message);
            }
            // stateRegion
            try
            {
                info.AddValue("CommonSettingsStateRegion", stateRegion);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - StateRegion' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - StateRegion' : " + ex.Message);
            }
            // reportStyle
            try
            {
                // The value is stored under CommonSettingsReportingStyle, a name that differs from
                // the field name reportStyle, and any reader must use this exact key.
                info.AddValue("CommonSettingsReportingStyle", reportStyle);
            }
            catch (ArgumentNullException ex)
            {
                Console.WriteLine("Argument null exception : '" + MainClassType + " - ReportStyle' : " + ex.Message);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception : '" + MainClassType + " - ReportStyle' : " + ex.Message);
            }
        }
        #endregion Serialization
    }
}
