using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using MireNix.Base;

namespace MireNix.Model
{
    /// <summary>
    /// Type of S Curve which is calculated based on mathematcal formula.
    /// This includes linear and exponential.  
    /// 
    /// Only applies to TimePeriod / TimePeriods.
    /// 
    /// Allows for BriveroDCFConvert class to bypass properties.
    /// </summary>
    [TypeConverter(typeof(BriveroDCFConverter))]
    [Serializable()]
    public abstract class SCurveMathematical : SCurveBase
    {
        /// <summary>
        /// The power applied during the creation of the S-Curve.
        /// </summary>
        internal double power = 1;

        /// <summary>
        /// The parameterless constructor leaves power at 1, while the Power property advertises a
        /// default of 0.9, so a designer reset and a new instance do not agree.
        /// </summary>
        public SCurveMathematical()
        {
        }

        /// <summary>
        /// Returns a display version of the power - used to prevent displaying of property by XML-converter.
        /// </summary>
        /// <returns></returns>
        protected string PowerDisplay()
        {
            // Plain ToString of the double, so the text follows the current culture's number
            // format.
            return this.power.ToString();
        }

        [Description("Rate of change required over time.  A value less than 1 increases dollar amount in the middle of the curve.")]
        [Category("Pattern - SCurve")]
        [DefaultValue(typeof(double), "0.9")]
        public double Power
        {
            // Reads the field directly, so no recalculation happens on read.
            get { return this.power; }
            // Every assignment recalculates the curve, even when the value is unchanged; setting
            // power on the field instead skips that.
            set { this.power = value; Calculate(); }
        }

        /// <summary>
        /// Deseralization of method.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SCurveMathematical(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The runtime type name is used only to label the log line if the power entry is
            // absent.
            String name = this.GetType().Name.ToString();

            try
            {
                // The key must match the one written in GetObjectData exactly, or every load falls
                // back to a power of 1.
                power = info.GetDouble("SCurveMathematicalPower");
            }
            catch (System.Runtime.Serialization.SerializationException m)
            {
                // Streams saved without this entry load with a power of 1, the linear case, rather
                // than failing the whole deserialization.
                power = 1;
                System.Console.WriteLine("Missing parameter : '" + name + " - Power' : " + m.Message.ToString());
            }
        }

        [System.Security.Permissions.SecurityPermission(
        System.Security.Permissions.SecurityAction.Demand,
        SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first so the base class's entries exist alongside this one
            // under their own keys.
            base.GetObjectData(info, context);

            String name = this.GetType().Name.ToString();

            try
            {
                // Written under the same key the deserialization constructor reads.
                info.AddValue("SCurveMathematicalPower", power);
            }
            catch (System.ArgumentNullException m)
            {
                System.Console.WriteLine("Argument null exception : '" + name + " - Power' : " + m.Message.ToString());
            }
            catch (Exception m)
            {
                System.Console.WriteLine("Exception : '" + name + " - Power' : " + m.Message.ToString());
            }
        }

        /// <summary>
        /// Nothing is added here; the override only forwards to the base.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }

        /// <summary>
        /// Performs the mathematcal calculation on the period of time; given percentage and amount.
        /// 
        /// Bell Curve uses a logarithmic function taken from http://mathworld.wolfram.com/NormalDistributionFunction.html .
        /// + When Power is 1.0, then the percentage passed to this function remains unchanged; providing a linear catchment.
        /// + When Power is 0 then we are looking to spread the campital allocation to preceeding and following period.
        ///   So over a period of 2 months then a power of 0 would result in 1st month 20% and the second month 10%; 
        ///   as you can see 20 + 10 = 30; which exceeds 100% but represents the same amount as a power of 1 for a period of 
        ///   4 months.  So in the middle 50% magnitude is a result of power reduction and the amount shift.
        /// 
        /// </summary>
        /// <param name="period"></param>
        /// <param name="percentage"></param>
        /// <param name="totalDollars"></param>
        /// <returns></returns>
        public abstract decimal SCurveCalculation(int period, double percentage, decimal totalDollars);
    }
}
