/*
 * Holds a percentage rate, stored as a fraction, for costs that are a share of something else.
 * This type adds nothing to totals on its own; subclasses supply the amount. The Percentage setter
 * turns percent input into the stored fraction and calls Calculate. TotalDisplay and
 * ProjectReportDisplay format that fraction as a percent, and the serialization constructor and
 * GetObjectData round-trip it under one key.
 */
using System;
using System.Runtime.Serialization;

namespace MireNix.Model
{
    [Serializable]
    public class CostPercentage : Cost
	{
        #region Member Variables

        /// <summary>
        /// Stored as a fraction, where 1 means 100%. This initial value is kept when a stream lacks
        /// the key.
        /// </summary>
        protected decimal percentage = 1;

        #endregion


        #region Constructors
        public CostPercentage() : base() 
		{
		}
	    #endregion

        #region Properties

        /// <summary>
        /// The setter takes percent, but the getter returns the fraction. Writing back a value read
        /// from the getter therefore divides it by 100 again.
        /// </summary>
        public decimal Percentage
        {
            get
            {
                return percentage;
            }
            set
            {
                // Input from 0 to 1000 is divided by 100, so 15 is stored as 0.15. Input above
                // 1000 keeps the old fraction. Negative input is stored without division.
                // Calculate runs in every case.
                if ((value >= 0) && (value <= 1000))
                {
                    value = value / 100;
                }
                else if (value > 1000)
                {
                    value = percentage;
                }

                percentage = value;
                Calculate();
            }
        }
        #endregion

        #region Functions

        public override decimal Total()
        {
            // Returns zero, so a plain percentage adds nothing. CostPercentageOf overrides this
            // with the share of its related items.
            return 0;
        }

        public override string TotalDisplay()
        {
            return percentage.ToString("P");
        }

        #endregion

        #region ToString, Display

        public override string ToString()
        {
            return "%";
        }

        /// <summary>
        /// CostPercentageOf.ReportProjectDisplay uses this as its trailing "x% of " phrase.
        /// </summary>
        protected string ProjectReportDisplay
        {
            get
            {
                return percentage.ToString("P") + " of ";
            }
        }
        #endregion

        #region Serialization
        protected CostPercentage(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            string strThis = this.GetType().Name.ToString();
            try
            {
                this.percentage = info.GetDecimal("CostPercentagePercentage");
            }
            catch (SerializationException e)
            {
                System.Console.WriteLine("Missing parameter : '" + strThis + " - Percentage' : " + e.Message.ToString());
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            string strThis = this.GetType().Name.ToString();
            try
            {
                info.AddValue("CostPercentagePercentage", this.percentage);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - Percentage' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + strThis + " - Percentage' : " + e.Message.ToString());
            }
        }

        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
        }
    #endregion
    }
}
