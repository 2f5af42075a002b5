/*
 * Holds a cost entered as a dollar amount with adjustments and turns it into a total. TotalDollar
 * starts from _dollar and adds DollarAddition and the percentage change of the base dollar. It
 * then adds the sensitivity fraction of that running sum. Total, TotalDisplay and
 * ReportProjectDisplay all go through TotalDollar. Each editable property stores its value and
 * then calls Calculate. The sensitivity fields are internal and are not written by GetObjectData,
 * so a deserialized instance has a zero sensitivity change until other code sets it.
 */
using System;
using MireNix.Base;
using MireNix.Helper;
using Brivero.DCF;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for CostDollar.
	/// </summary>
    [Serializable]
    public class CostDollar : Cost
    {													
        #region Instance Variables
        /// <summary>
        /// Base amount stored as a double. TotalDollar casts it to decimal, so NaN or a value
        /// beyond the decimal range throws there, and that exception is caught.
        /// </summary>
        internal double _dollar;
        /// <summary>
        /// Fraction applied to the base dollar only; for example, 0.05 on 1000 adds 50.
        /// </summary>
        internal double _percentageChange;

        /// <summary>
        /// Flat amount added before the percentage step. It is not included in AmountChanged.
        /// </summary>
        internal decimal _dollarAddition;
        /// <summary>
        /// Stored and serialized with the cost; TotalDollar does not read it.
        /// </summary>
        internal ConsumptionTypeEnum _consumptionType;

        /// <summary>
        /// Fraction of the running total added in the last step of TotalDollar; a value of zero
        /// skips that step.
        /// </summary>
        internal double _sensitivityChange;
        internal decimal _sensitivityDollar;
        #endregion

        #region Constructors
        public CostDollar()
        {										   
        }
        #endregion

        #region Config

        [System.ComponentModel.Description("Enter cost for this items")]
        [System.ComponentModel.Category("Cost Structure")]										
        [System.ComponentModel.DefaultValue(typeof(double),"0.0")]			
        public double Dollar
        {					
            get { return _dollar;}
            set
            {
                // Length counts every character of the double's string form, including the sign
                // and the decimal point. So 12345678901 (11 characters) exceeds the limit, and so
                // does 1234567.891.
                if(value.ToString().Length > 10)
                {
                    // The limit applies only when the cost has no parent or belongs to a Loan. In
                    // that case a message is shown and the value is discarded without calling
                    // Calculate. Under any other parent the long value is accepted.
                    if(parent == null || parent is Loan)
                    {
                        Messages messages = new Messages();
                        messages.ErrorMessage("Please enter correct integer number (10 digits maximum)!");
                        return;
                    }
                }
                _dollar = value; Calculate();
            }
        }

        [System.ComponentModel.Description("Percentage to change dollar amount by")]
        [System.ComponentModel.Category("Cost Structure")]
        [System.ComponentModel.DefaultValue(typeof(double), "0.0")]
        public double PercentageChange
        {
            get { return _percentageChange; }
            set { _percentageChange = value; Calculate(); }
        }

        [System.ComponentModel.Description("Enter amount to increase or decrease dollar amount by")]
        [System.ComponentModel.Category("Cost Structure")]
        [System.ComponentModel.DefaultValue(typeof(decimal), "0")]
        public decimal DollarAddition
        {
            get { return _dollarAddition; }
            set { _dollarAddition = value; Calculate(); }
        }

        [System.ComponentModel.Description("Defines the type of consumption tax applicable to this cost.")]
        [System.ComponentModel.Category("Taxation")]
        [System.ComponentModel.DefaultValue(ConsumptionTypeEnum.None)]
        public ConsumptionTypeEnum ConsumptionTax
        {
            get { return _consumptionType; }
            set { _consumptionType = value; Calculate(); }
        }

        #endregion

        #region Methods

        public decimal TotalDollar()
        {
            decimal dollarValue = 0;

            // A Transaction parent whose Use flag is false forces the total to zero before any
            // other step.
            try
            {

                //
                // Value set to 0 and return if Transaction is disabled
                //
                if (this.parent is Transaction && ((Transaction)this.parent).Use == false)
                    return dollarValue;

                // Worked trace with dollar 1000, addition 200, percentage 0.05 and sensitivity
                // 0.1. The total starts at 1000, and the addition makes it 1200. The percentage
                // adds 1000 * 0.05 = 50, giving 1250, and sensitivity adds 1250 * 0.1 = 125,
                // giving 1375.
                dollarValue = (decimal)this._dollar;

                if (this._dollarAddition != decimal.Zero)
                {
                    // Written from _dollar rather than the running value; the result is the same
                    // because this is the first adjustment.
                    dollarValue = (decimal)this._dollar + this._dollarAddition;
                }

                if (this._percentageChange != 0.0)
                {
                    dollarValue = this.AmountChanged() + dollarValue;
                }

                if (this._sensitivityChange != 0.0)
                {
                    // Sensitivity scales everything before it, including the addition and the
                    // percentage change.
                    dollarValue = dollarValue + this.SensitivityModification(dollarValue);
                }
            }
            catch (Exception ex) 
            {
                // On any exception the error is logged and shown, and the method returns whatever
                // dollarValue held at that point. That is zero if the cast of _dollar failed.
                Logger.Error("CostDollar", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex); 
            }

            return dollarValue;
        }

        public decimal AmountChanged()
        {
            // Uses the unadjusted base dollar, so the flat addition is never multiplied by the
            // percentage.
            return ((decimal)this._dollar * (decimal)this._percentageChange);
        }

        private decimal SensitivityModification(decimal value)
        {
            return (value * (decimal)this._sensitivityChange);
        }

        public override decimal Total()
        {
            return this.TotalDollar();
        }

        public override string TotalDisplay()
        {
            // Formats the total with the current culture's currency format.
            return this.Total().ToString("C");
        }

        public override string ToString()
        {
            // Returns the configured dollar label, not the amount; TotalDisplay gives the
            // formatted value.
            return CommonSettings.strDOLLAR;
        }

        public override string ReportProjectDisplay()
        {
            string outString = CommonSettings.strDOLLAR + "'s, " + this.TotalDisplay();
            // The change text is appended only for a non-zero percentage. For example, 0.05 on
            // 1000 shows 0.05 in percent format and 50 in currency format, both following the
            // current culture.
            if (this._percentageChange != 0.0)
            {
                outString = outString + " - % Change = " + 
                                        this._percentageChange.ToString("P") + 
                                        " or " + 
                                        this.AmountChanged().ToString("C");
            }

            return outString;
        }

        #endregion

        #region Serialization

        #region Deserialization
        protected CostDollar(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {									
			string className = this.GetType().Name.ToString();
			
			// Each missing key resets its field to zero or None and logs to the console, so
			// streams that lack a key still load.
			try{this._dollar = info.GetDouble("CostDollarDollar");}  
			catch(System.Runtime.Serialization.SerializationException e){this._dollar = 0.0; System.Console.WriteLine("Missing parameter : '" + className + " - Dollar' : " + e.Message.ToString());}

			try{this._percentageChange = info.GetDouble("CostDollarPercentageChange");}  
			catch(System.Runtime.Serialization.SerializationException e){this._percentageChange = 0.0; System.Console.WriteLine("Missing parameter : '" + className + " - PercentageChange' : " + e.Message.ToString());}

            // Stored as the boxed enum and read back as its underlying Int32.
            try { this._consumptionType = (ConsumptionTypeEnum)info.GetInt32("CostDollarConsumptionType"); }
            catch (System.Runtime.Serialization.SerializationException e) { this._consumptionType = ConsumptionTypeEnum.None; System.Console.WriteLine("Missing parameter : '" + className + " - ConsumptionType' : " + e.Message.ToString()); }

            try { this._dollarAddition = info.GetDecimal("CostDollarDollarAddition"); }
            catch (System.Runtime.Serialization.SerializationException e) { this._dollarAddition = decimal.Zero; System.Console.WriteLine("Missing parameter : '" + className + " - Dollar addition' : " + e.Message.ToString()); }
           
        }

        #endregion

        #region Serialization
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // since we have implemented this interface we need to add info to be Serialized.  The Serialize interface is invoked
            //  every time that we serialize our application's objects.
            base.GetObjectData(info, context);

			string className = this.GetType().Name.ToString();

			// These keys must match those read in the serialization constructor. Add failures are
			// logged and not rethrown, so a failed field is absent and later loads with its
			// fallback value.
			try{ info.AddValue("CostDollarDollar", this._dollar);}
			catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : '" + className + " - Notes' : " + e.Message.ToString());}
			catch(System.Exception e){System.Console.WriteLine("Exception : '" + className + " - Notes' : " + e.Message.ToString());}
        
			try{ info.AddValue("CostDollarPercentageChange", this._percentageChange);}
			catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : '" + className + " - PercentageChange' : " + e.Message.ToString());}
			catch(System.Exception e){System.Console.WriteLine("Exception : '" + className + " - PercentageChange' : " + e.Message.ToString());}
        
            try { info.AddValue("CostDollarConsumptionType", this._consumptionType); }
			catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : '" + className + " - ConsumptionType' : " + e.Message.ToString());}
			catch(System.Exception e){System.Console.WriteLine("Exception : '" + className + " - ConsumptionType' : " + e.Message.ToString());}
        
            try { info.AddValue("CostDollarDollarAddition", this._dollarAddition); }
            catch (System.ArgumentNullException e) { System.Console.WriteLine("Argument null exception : '" + className + " - Dollar Addition' : " + e.Message.ToString()); }
            catch (System.Exception e) { System.Console.WriteLine("Exception : '" + className + " - Dollar Addition' : " + e.Message.ToString()); }

        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion

        #endregion
    }
}
