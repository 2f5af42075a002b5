/*
 * Prices a cost by area over time: the inherited dollar rate is multiplied by an area and by a
 * period count taken from the parent transaction's start and stop months. Changing Area or
 * TypePeriod stores the new value and calls the inherited Calculate, so dependent figures refresh.
 * TotalDisplay and ReportProjectDisplay format the result of Total. The serialization constructor
 * and GetObjectData pair the two fields under fixed keys, and a field keeps its initial value of 1
 * when its key is absent.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using MireNix.Base;

namespace MireNix.Model
{
    [Serializable]
    public class CostArea : CostDollar 
	{
        #region Member Variables
        /// <summary>
        /// Multiplier in Total. It starts at 1, so a new cost, or one read from a stream without
        /// this key, prices one unit of area.
        /// </summary>
        protected double area = 1;
        /// <summary>
        /// Chooses how TotalUnitNumber counts periods: 1 counts months, 2 counts years as months
        /// divided by 12, and any other value counts a single period.
        /// </summary>
        protected int typePeriod = 1;
        #endregion

	    #region Constructors
        public CostArea() : base() 
		{
		}
        #endregion

        #region Properties

        [Description("Enter area for this item")]
        [System.ComponentModel.Category("Cost Structure")]
        [System.ComponentModel.DefaultValue(typeof(double), "1.0")]
        public double Area
        {
            get {return area;}
            set 
            {
                // Each setter stores the value and then calls Calculate, so dependent totals
                // refresh on every change.
                area = value;
                Calculate();
           }
        }

        public int TypePeriod
        {
            get
            {
                return typePeriod;
            }
            set
            {
                typePeriod = value;
                Calculate();
            }
        }

        #endregion

        #region Functions

        public override decimal Total()
        {
            // Example: a rate of 10 from TotalDollar, an area of 50 and 15 months with TypePeriod
            // 1 give 10 * 50 * 15 = 7500. The cast from double to decimal throws for NaN or
            // infinite areas.
            return TotalDollar() * (decimal)area * TotalUnitNumber();
        }

        public override decimal TotalUnitNumber()
        {
            decimal returnValue;
            // The parent must be a Transaction. A parent of another type fails this cast, and a
            // null parent fails when its dates are read.
            Transaction transaction = (Transaction)parent;
            // Counts months inclusively from calendar months only, ignoring days. A start in month
            // 3 and a stop in month 5 of the next year give 1 + (12 + 2) = 15.
            decimal months = 1 + ((transaction.taskStop.Year - transaction.taskStart.Year) * 12 + (transaction.taskStop.Month - transaction.taskStart.Month));

            if (typePeriod == 1)
            {
                returnValue = months;
            }
            else if (typePeriod == 2)
            {
                // Decimal division keeps the fraction, so 15 months give 1.25 years.
                returnValue = months / 12;
            }
            else
            {
                returnValue = 1;
            }
            return returnValue;
        }

        public override string TotalDisplay()
        {
            return (Total()).ToString("C");
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return CommonSettings.strDOLLAR + "/Area";
        }
        public override string ReportProjectDisplay()
        {
            // Shows the total, not the rate, after the label. The change clause is added only when
            // the inherited percentage change is nonzero.
            string strDisplay = CommonSettings.strDOLLAR + " /Area, " + this.TotalDisplay();
            if (_percentageChange != 0)
            {
                strDisplay = strDisplay + " - % Change = " + _percentageChange.ToString("P") + " or " + this.AmountChanged().ToString("C");
            }
            return strDisplay;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Field initializers run before this body, so a missing key leaves its field at 1 and only
        /// a console line records the gap.
        /// </summary>
        protected CostArea(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            string strThis = this.GetType().Name.ToString();
            try
            {
                this.area = info.GetDouble("CostAreaArea");
            }
            catch (SerializationException e)
            {
                System.Console.WriteLine("Missing parameter : '" + strThis + " - Area' : " + e.Message.ToString());
            }

            try
            {
                this.typePeriod = info.GetInt32("TypePeriodArea");
            }
            catch (SerializationException e)
            {
                System.Console.WriteLine("Missing parameter : '" + strThis + " - Area' : " + e.Message.ToString());

            }

        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base fields are written first, matching the base constructor call on the reading
            // side.
            base.GetObjectData(info, context);
            string strThis = this.GetType().Name.ToString();
            try
            {
                info.AddValue("CostAreaArea", this.area);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - Area' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + strThis + " - Area' : " + e.Message.ToString());
            }

            try
            {
                info.AddValue("TypePeriodArea", this.typePeriod);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - Area' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                // A failure while adding the period also resets the field in memory to 1.
                this.typePeriod = 1;
                System.Console.WriteLine("Exception : '" + strThis + " - Area' : " + e.Message.ToString());
            }

        }

        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion
    }
}
