/*
 * Models consumption tax and a base cost item. Both are serializable through custom
 * SerializationInfo keys. ConsumptionTax pairs a RateProfile with a ConsumptionTypeEnum: NetAmount
 * passes the value through, and TaxableAmount gives rate times the absolute value for the
 * Exclusive type and zero for any other. Cost supplies virtual defaults for totals and display
 * text that subclasses such as CostDollar override, and it holds a Notes text. Each class writes
 * its fields in GetObjectData after the base call and reads the same keys back in its protected
 * serialization constructor, so the key strings on both sides must stay identical.
 */
using System;

using MireNix.Base;
using MireNix.Helper;
using Brivero.DCF;
using Infragistics.Win.UltraWinEditors;

namespace MireNix.Model
{
	/// <summary>
	/// Summary description for CostClasses.
	/// </summary>
    [Serializable]
    [System.ComponentModel.TypeConverter(typeof(BriveroDCFConverter))]
	public class ConsumptionTax : BriveroBaseClass
	{
		#region Instance Variable and Properties

        /// <summary>
        /// Supplies the percentage used by the tax formulas. It stays null after the parameterless
        /// constructor, so it must be assigned before TaxableAmount runs on an Exclusive instance,
        /// or the call throws NullReferenceException.
        /// </summary>
        internal RateProfile rateProfile;

        /// <summary>
        /// Chooses the branch in NetAmount and TaxableAmount; only Exclusive changes their results.
        /// </summary>
        protected ConsumptionTypeEnum consumptionType;
		#endregion

        #region Constructors
		public ConsumptionTax()
		{
		}

        public ConsumptionTax(RateProfile rateProfile, ConsumptionTypeEnum consumptionType)
        {
            this.rateProfile = rateProfile;
            this.consumptionType = consumptionType;
        }
        #endregion

        public ConsumptionTypeEnum ConsumptionTypeEnum
        {
            get { return this.consumptionType; }
        }

		#region Methods

        /// <summary>
        /// Both branches return the value unchanged, because ExclusiveAmount returns its argument;
        /// for example, 200 gives 200 whatever the type is.
        /// </summary>
        public decimal NetAmount(decimal value)
        {
            if (consumptionType == ConsumptionTypeEnum.Exclusive)
            {
                return ExclusiveAmount(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// For the Exclusive type this is rate times the absolute amount, so with a percentage of
        /// 0.1 both 200 and -200 give 20. Any other type gives zero.
        /// </summary>
        public decimal TaxableAmount(decimal value)
        {
            if (consumptionType == ConsumptionTypeEnum.Exclusive)
            {
                return ExclusiveTax(value);
            }
            else
            {
                return decimal.Zero;
            }
        }

        private decimal ExclusiveTax(decimal value)
        {
           // The sign factor turns negatives positive: -200 * 0.1 * -1 = 20. The cast of the
           // double percentage to decimal throws OverflowException for NaN or for values outside
           // the decimal range.
           return (decimal)this.rateProfile.percentage * value * (decimal) (value < decimal.Zero? -1: 1);
        }

        private decimal ExclusiveAmount(decimal value)
        {
            return value;
        }

        /// <summary>
        /// Tax contained in a tax-inclusive amount: 110 at 0.1 gives 110 - 100 = 10.
        /// </summary>
        private decimal InclusiveTax(decimal value)
        {
            return value - this.InclusiveAmount(value);
        }

        private decimal InclusiveAmount(decimal value)
        {
            // Removes the tax from a gross amount: 110 / (1 + 0.1) = 100.
            return value / (decimal)(1.0 + this.rateProfile.percentage);
        }
        #endregion

        #region Serialization

        #region Deserialization
        protected ConsumptionTax(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {									
			// Used only to label the console messages for missing keys.
			string className = this.GetType().Name.ToString();
			
			// A missing key is logged and the field keeps its default, instead of the whole load
			// failing. That default is null for the profile and the enum's zero value for the
			// type.
			try{this.rateProfile = (RateProfile)info.GetValue("ConsumptionTaxRateProfile", (new RateProfile()).GetType());}
			catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : '" + className + " - RateProfile' : " + e.Message.ToString());}

			try{this.consumptionType = (ConsumptionTypeEnum)info.GetInt32("ConsumptionTaxConsumptionType");}  
			catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : '" + className + " - ConsumptionType' : " + e.Message.ToString());}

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

			// Errors while adding a value are logged to the console and not rethrown, so a field
			// that fails is simply absent from the stream.
			try{ info.AddValue("ConsumptionTaxRateProfile", this.rateProfile);}
			catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : '" + className + " - RateProfile' : " + e.Message.ToString());}
			catch(System.Exception e){System.Console.WriteLine("Exception : '" + className + " - RateProfile' : " + e.Message.ToString());}
        
			// The enum is stored as its boxed value and read back with GetInt32, which converts it
			// to its underlying integer.
			try{ info.AddValue("ConsumptionTaxConsumptionType", this.consumptionType);}
			catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : '" + className + " - ConsumptionType' : " + e.Message.ToString());}
			catch(System.Exception e){System.Console.WriteLine("Exception : '" + className + " - ConsumptionType' : " + e.Message.ToString());}
        
		}

        /// <summary>
        /// Runs after the whole object graph is deserialized; here it only forwards to the base
        /// class.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Base cost item whose virtual members return neutral values until a subclass overrides them:
    /// zero total, empty text and one unit. Callers can therefore total any Cost without knowing
    /// its concrete type.
    /// </summary>
    [Serializable]
    [System.ComponentModel.Description("Enter facility amount for this loan.")]
    [System.ComponentModel.Category("Details")]
    [System.ComponentModel.TypeConverter(typeof(CostDropDownConverter))]
    public class Cost : BriveroBaseClass
    {
        #region Instance Variables
        protected string _notes;
        #endregion

        #region Constructors
        public Cost()
        {
        }
        #endregion

        #region Config

        [System.ComponentModel.Description("Enter notes for this items")]
        [System.ComponentModel.Category("General")]
        public string Notes
        {
            get { return _notes; }
            // Stores the text, then calls the inherited TextItemChanged on every assignment, even
            // when the text is unchanged.
            set { _notes = value; TextItemChanged(); }
        }

        #endregion

        #region Methods

        public virtual decimal Total()
        {
            return decimal.Zero;
        }

        public virtual string TotalDisplay()
        {
            return "";
        }

        /// <summary>
        /// Returns a neutral unit count of one; subclasses override it to report a different count.
        /// </summary>
        public virtual decimal TotalUnitNumber()
        {
            return decimal.One;
        }

        public virtual string ReportProjectDisplay()
        {
            return "";
        }

        #endregion

        #region Serialization

        #region Deserialization
        protected Cost(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            string className = this.GetType().Name.ToString();

            // If the key is missing, the error is logged to the console and _notes stays null.
            try { this._notes = info.GetString("CostNotes"); }
            catch (System.Runtime.Serialization.SerializationException e) { System.Console.WriteLine("Missing parameter : '" + className + " - Notes' : " + e.Message.ToString()); }
        }

        #endregion

        #region Serialization
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            string className = this.GetType().Name.ToString();

            try { info.AddValue("CostNotes", this._notes); }
            catch (System.ArgumentNullException e) { System.Console.WriteLine("Argument null exception : '" + className + " - Notes' : " + e.Message.ToString()); }
            catch (System.Exception e) { System.Console.WriteLine("Exception : '" + className + " - Notes' : " + e.Message.ToString()); }
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion

        #endregion
    }
}
