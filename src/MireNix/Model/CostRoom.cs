/*
 * Prices a room cost as the inherited dollar rate times the unit count times the numeric value of
 * a dollar input setting. It reuses CostUnit's Unit property, and with it the shared UnitNumber,
 * but not the unit addition. The dollar input setting triggers Calculate when changed, round-trips
 * through the serialization constructor and GetObjectData, and defaults to Daily.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using MireNix.Base;
using Brivero.DCF;


namespace MireNix.Model
{
    [Serializable]
    public class CostRoom : CostUnit 
	{
        #region Member Variables

        /// <summary>
        /// Its integer value is used directly as a multiplier in Total. It starts at Daily, which
        /// is also kept when a stream lacks the key.
        /// </summary>
        protected Brivero.DCF.DollarInputEnum dollarInput = Brivero.DCF.DollarInputEnum.Daily;

        #endregion

        #region Constructors

        public CostRoom()
            : base() 
		{
		}

        #endregion

        #region Properties

        [Description("Select dollar input type for this item")]
        [System.ComponentModel.Category("Cost Structure")]
        [System.ComponentModel.DefaultValue(Brivero.DCF.DollarInputEnum.Daily)]
        public Brivero.DCF.DollarInputEnum DollarInput
        {
            get 
            {
                return dollarInput; 
            }
            set
            {
                dollarInput = value;
                Calculate();
            }
       }

        #endregion

        #region Functions

        /// <summary>
        /// Uses Unit, so the shared UnitNumber counts when it is in use. UnitAddition is ignored
        /// here, unlike the base CostUnit.Total.
        /// </summary>
        public override decimal Total()
        {
            // Example: a rate of 100 and 3 units give 300 times the enum's numeric value.
            // TotalUnitNumber is inherited from CostUnit and still adds UnitAddition, so the unit
            // count seen by other code can differ from the one used here.
            return TotalDollar() * (decimal)Unit * ((int)dollarInput);
        }

        public override string TotalDisplay()
        {
            return (Total()).ToString("C");
        }
        #endregion
 
        #region ToString

        public override string ToString()
        {
            return CommonSettings.strDOLLAR + "/Room";
        }

        public override string ReportProjectDisplay()
        {
            // Shows the rate from TotalDollar rather than the total, unlike the unit and area
            // variants.
            string strDisplay = CommonSettings.strDOLLAR + "/Room, " + this.TotalDollar().ToString("C") ;

            if (_percentageChange != 0)
            {
                strDisplay = strDisplay + " - % Change = " + _percentageChange.ToString("P") + " or " + this.AmountChanged().ToString("C");
            }
            return strDisplay;
        }
        #endregion
 
        #region Serialization

        protected CostRoom(SerializationInfo info, StreamingContext context)
            : base(info, context) 
        {
            string strThis = this.GetType().Name.ToString();
            try
            {
                // Read as Int32 and cast back to the enum. A missing key leaves the Daily
                // initializer in place.
                this.dollarInput = (Brivero.DCF.DollarInputEnum)info.GetInt32("CostRoomDollarInput");
            }
            catch (SerializationException e)
            {
                System.Console.WriteLine("Missing parameter : '" + strThis + " - DollarInput' : " + e.Message.ToString());
            }

        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base fields are written first, matching the base constructor on the reading side.
            base.GetObjectData(info, context);
            string strThis = this.GetType().Name.ToString();
            try
            {
                info.AddValue("CostRoomDollarInput", this.dollarInput);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - DollarInput' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + strThis + " - DollarInput' : " + e.Message.ToString());
            }

        }

        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
        }

        #endregion
    }
}
