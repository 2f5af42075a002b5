/*
 * Prices a cost per unit: the inherited dollar rate times a unit count plus an optional addition.
 * The unit count comes either from a locally stored value or, when enabled and chosen, from a
 * shared UnitNumber, so several costs can follow one figure. Every setter stores its value and
 * calls Calculate. Total and TotalUnitNumber both go through one private helper, so they agree.
 * The serialization constructor and GetObjectData pair four fields, and each field falls back to a
 * default when its key is missing.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using MireNix.Base;
using Brivero.DCF;

namespace MireNix.Model
{
    [Serializable]
    public class CostUnit : CostDollar 
    {
    #region Member Variables
        /// <summary>
        /// Shared unit source, read only when _useUnitNumber is true and this reference is
        /// non-null.
        /// </summary>
        protected UnitNumber _unitNumber;
        /// <summary>
        /// Switch between the shared unit source and the stored _unit.
        /// </summary>
        protected bool _useUnitNumber;
        /// <summary>
        /// Added to the unit count in TotalUnit; it may be negative.
        /// </summary>
        protected double _unitAddition;
        protected double _sensitivityUnitAddtion;
        /// <summary>
        /// Local unit count, starting at 1, used whenever the shared source is off or absent.
        /// </summary>
        protected double _unit = 1;
    #endregion

    #region Constructors
        public CostUnit() : base() 
        {
        }
    #endregion

    #region Properties

        [Description("Enter unit amount for this item")]
        [System.ComponentModel.Category("Cost Structure")]
        [System.ComponentModel.DefaultValue(typeof(double), "1.0")]
        public double Unit
        {
            // When UseUnitNumber is set and a UnitNumber is chosen, the shared UnitNumber is read
            // and the stored _unit is ignored; otherwise the stored _unit is used.
            get 
            {
                if (_useUnitNumber && _unitNumber != null)
                {
                    return _unitNumber.Units;
                }
                else
                {
                    return _unit;
                }
            }
            set 
            {
                // The stored unit changes even while the shared source is active, but the getter
                // keeps returning the shared value until that source is switched off.
                _unit = value;
                Calculate();
            }
        }

        [Description("Reference to common unit numbers established in the system.")]
        [System.ComponentModel.Category("Unit Number")]
        [TypeConverter(typeof(MireNix.Base.UnitNumberDropDownConverter))]
        public UnitNumber UnitNumber
        {
            get { return _unitNumber; }
            set 
            {
                // Choosing a UnitNumber does not switch to it by itself; UseUnitNumber must also
                // be true.
                _unitNumber = value;
                Calculate();
            }
        }

        [Description("Use global setting or specific unit?")]
        [System.ComponentModel.Category("Unit Number")]
        [System.ComponentModel.DefaultValue(typeof(double), "1.0")]
        public bool UseUnitNumber
        {
            get { return _useUnitNumber; }
            set 
            {
                _useUnitNumber = value; 
                Calculate();
            }
        }

        [Description("Enter amount to increase or decrease unit amount by")]
        [System.ComponentModel.Category("Cost Structure")]
        [System.ComponentModel.DefaultValue(typeof(double), "0")]
        public double UnitAddition
        {
            get { return _unitAddition; }
            set 
            {
                _unitAddition = value;
                Calculate();
           }
        }
    #endregion

    #region Functions
        /// <summary>
        /// Adds UnitAddition to the Unit property, so the shared UnitNumber enters Total when it is
        /// in use. Example: unit 10 and addition -2 give 8.
        /// </summary>
        private double TotalUnit()
        {
            double d = Unit;

            if (_unitAddition != 0)
            {
                d = d + _unitAddition;
            }

            return d;

        }

        public override decimal Total()
        {
            // Example: a rate of 25, a unit of 10 and an addition of -2 give 25 * 8 = 200. The
            // cast from double to decimal throws for NaN or infinite values.
            return TotalDollar() * (decimal)(TotalUnit());
        }

        public override decimal TotalUnitNumber()
        {
            // Same factor that Total uses. CostPercentageOf divides rate irregulars by this value,
            // so a result of zero makes that division throw.
            return (decimal)(TotalUnit());
        }

        public override string TotalDisplay()
        {
            return (Total()).ToString("C");
        }

    #endregion

    #region ToString, Display
        public override string ToString()
        {
            return CommonSettings.strDOLLAR + "/Unit";
        }

        public override string ReportProjectDisplay()
        {
            // Shows the total, not the rate, and adds the change clause only when the inherited
            // percentage change is nonzero.
            string strDisplay = CommonSettings.strDOLLAR + "/Unit, " + this.TotalDisplay();
            if (_percentageChange != 0)
            {
                strDisplay = strDisplay + " - % Change = " + _percentageChange.ToString("P") + " or " + this.AmountChanged().ToString("C");
            }
            return strDisplay;
        }
    #endregion

    #region Sensitivity
        private double SensitivityModification( double value )
        {
            return value * _sensitivityUnitAddtion;

        }
    #endregion

    #region Serialization
        protected CostUnit(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            string strThis = this.GetType().Name.ToString();
            // Each key is read in its own try, so one missing field does not stop the rest. Each
            // fallback equals the field's initial value.
            try
            {
                this._unit = info.GetDouble("CostUnitUnit");
            }
            catch (SerializationException e)
            {
                this._unit = 1.0;
                System.Console.WriteLine("Missing parameter : '" + strThis + " - Unit' : " + e.Message.ToString());
            }

            try
            {
                // A missing UnitNumber leaves null, and the Unit getter then falls back to the
                // stored unit even if UseUnitNumber is true.
                this._unitNumber = (UnitNumber)info.GetValue("CostUnitUnitNumber", new UnitNumber().GetType());
            }
            catch (SerializationException e)
            {
                this._unitNumber = null;
                System.Console.WriteLine("Missing parameter : '" + strThis + " - Unit Number' : " + e.Message.ToString());
            }

            try
            {
                this._useUnitNumber = info.GetBoolean("CostUnitUseUnitNumber");
            }
            catch (SerializationException e)
            {
                this._useUnitNumber = false;
                System.Console.WriteLine("Missing parameter : '" + strThis + " - Use Unit Number' : " + e.Message.ToString());
            }

            try
            {
                this._unitAddition = info.GetDouble("CostUnitUnitAddition");
            }
            catch (SerializationException e)
            {
                this._unitAddition = 0.0;
                System.Console.WriteLine("Missing parameter : '" + strThis + " - Unit Addition' : " + e.Message.ToString());
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            string strThis = this.GetType().Name.ToString();
            try
            {
                 // The stored _unit is written, not Unit, so a shared value in use is not copied
                 // into it.
                 info.AddValue("CostUnitUnit", this._unit);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - Unit' : " + e.Message.ToString());
            }
                catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + strThis + " - Unit' : " + e.Message.ToString());
            }

            try
            {
                // A null reference is written as null and read back as null, after which the Unit
                // getter uses the stored unit.
                info.AddValue("CostUnitUnitNumber", this._unitNumber);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - Unit Number' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + strThis + " - Unit Number' : " + e.Message.ToString());
            }

            try
            {
                info.AddValue("CostUnitUseUnitNumber", this._useUnitNumber);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - Use Unit Number' : " + e.Message.ToString());
            }
                catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + strThis + " - Use Unit Number' : " + e.Message.ToString());
            }

            try
            {
                info.AddValue("CostUnitUnitAddition", this._unitAddition);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("Argument null exception : '" + strThis + " - Unit Addition' : " + e.Message.ToString());
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception : '" + strThis + " - Unit Addition' : " + e.Message.ToString());
            }
        }

        public override void OnDeserialization(Object sender)
        {
            base.OnDeserialization(sender);
        }
    #endregion
    }
}
