/*
 * Defines cost calculators that each produce a decimal amount through an overridden Total, which
 * the display methods format as currency. A duty calculation and a capitalisation rate derive
 * their amounts from related transactions or relationship totals and a percentage. The length
 * classes form a chain, CostLength to CostLengthWidth to CostLengthWidthHeight, where each level
 * adds one dimension field and one factor to Total. Setters store the new value and then call
 * Calculate. Each class persists its own fields under its own keys, always after base data, and on
 * a missing key at load it logs to the console and keeps a fallback value.
 */
using MireNix.Base;
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Reflection;

using DCF = Brivero.DCF;
using Infragistics.Win.UltraWinTree;

namespace MireNix.Model
{
    #region Duty Calculation
    /// <summary>
    /// Computes duty by passing a share of each related transaction's cost, with that transaction's
    /// start date, to the selected TaxDutyManager. The share is the inherited percentage.
    /// </summary>
    [Serializable()]
    public class CostDutyCalculation : CostPercentageOf
    {
        #region Variables
        /// <summary>
        /// Null means no duty is chosen: Total returns zero and the report shows an empty
        /// description.
        /// </summary>
        protected TaxDutyManager taxDuty;
        #endregion

        #region GCs
        public CostDutyCalculation()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Description and Category place this property in a property grid, and the converter
        /// supplies its list of duty choices.
        /// </summary>
        [Description("Select which duty calculation should be used as the basis for a calculation.")]
        [Category("Details"),
        TypeConverter(typeof(MireNix.Base.DutyDropDownConverter))]
        public TaxDutyManager DutyCalculation
        {
            get { return taxDuty; }
            set
            {
                // The field is assigned before Calculate so that any recalculation sees the new
                // duty.
                taxDuty = value;
                Calculate();
            }
        }

        /// <summary>
        /// Read-only currency text of Total, recomputed on every read.
        /// </summary>
        public string DutyResult
        {
            get { return Total().ToString("C"); }
        }
        #endregion

        #region functions
        /// <summary>
        /// Sums DutyCalculation over the relationships of the parent transaction's cost. For
        /// example, a related CostDollar with Total 200 and a percentage of 0.5 passes 100 and its
        /// task start date, and each result is added to the running total.
        /// </summary>
        public override decimal Total()
        {
            if (taxDuty != null)
            {
                decimal total;
                total = 0;
                // The parent must be a Transaction and its Cost a CostPercentageOf, or these casts
                // throw InvalidCastException.
                Transaction transaction= (Transaction)parent;

                foreach (object item in ((CostPercentageOf)transaction.Cost).Relationships)
                {
                    // Relationship entries that are not Transactions are skipped.
                    Transaction costTransaction= item as Transaction;

                    if (costTransaction != null)
                    {
                        DateTime taskDate= costTransaction.taskStart;

                        // CostDollar is tested first and the loop continues after a match, so an
                        // item is counted at most once.
                        CostDollar cd= costTransaction.Cost as CostDollar;
                        if (cd != null)
                        {
                            total = total + taxDuty.DutyCalculation(cd.Total() * percentage, taskDate);
                            continue;
                        }

                        CostPercentageOf cp = costTransaction.Cost as CostPercentageOf;
                        if (cp != null)
                        {
                            total = total + taxDuty.DutyCalculation(cp.Total() * percentage, taskDate);
                            continue;
                        }

                    }
                }

                return total;
            }

            return decimal.Zero;            
        }

        public override string TotalDisplay()
        {
            return Total().ToString("C");
        }

        public override string ToString()
        {
            return "Duty Calculation";
        }

        /// <summary>
        /// Builds "duty description, total - ProjectReportDisplay", then, when there are
        /// relationships, their descriptions in brackets followed by "totaling" and
        /// RelationshipTotal as currency.
        /// </summary>
        public override string ReportProjectDisplay()
        {
            // The empty string is returned only when both relationships and taxDuty are null.
            if ((relationships == null) & (taxDuty == null))
            {
                return "";
            }
            else
            {
                int count = relationships.Count;

                string strProjectReportDisplay;
                strProjectReportDisplay = (taxDuty == null ? "" : taxDuty.Description)
                    + ", " + this.TotalDisplay()
                    + " - " + this.ProjectReportDisplay;

                // With no relationships the bracketed list and the relationship total are left
                // out.
                if (count == 0)
                {
                    return strProjectReportDisplay;
                }
                else
                {
                    strProjectReportDisplay += "(";

                    // The closing bracket and the total are added in the finally block, so they
                    // are appended even if an item is not a BriveroBaseItemClass. The cast
                    // exception still propagates.
                    try
                    {
                        foreach (BriveroBaseItemClass item in relationships)
                        {
                            strProjectReportDisplay += item.Description;
                            if (count > 1) strProjectReportDisplay += ", ";
                        }
                    }
                    finally
                    {
                        strProjectReportDisplay += ") totaling " + RelationshipTotal().ToString("C");
                    }
                }

                return strProjectReportDisplay;
            }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Restores the duty after the base fields have been read.
        /// </summary>
        protected CostDutyCalculation(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            string callerName = this.GetType().Name.ToString();

            // Tax duty
            try
            {
                // The key must match the one written in GetObjectData, or every load falls into
                // the catch.
                taxDuty = (TaxDutyManager)info.GetValue("CostDutyCalculationTaxDuty", new TaxDutyManager().GetType());
            }
            catch (SerializationException e)
            {
                // A missing duty leaves the object in the null-duty state, so Total is zero.
                taxDuty = null;

                Console.WriteLine("Missing parameter : '" + callerName + " - TaxDuty' : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Writes base data first, then the duty, in the same order the constructor reads them.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            string callerName = this.GetType().Name.ToString();

            // CostDutyCalculationTaxDuty
            try
            {
                info.AddValue("CostDutyCalculationTaxDuty", taxDuty);
            }
            catch (ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : '" + callerName + " - TaxDuty' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : '" + callerName + " - TaxDuty' : " + e.Message.ToString());
            }
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion
    }
    #endregion

    #region Cost Capitalisation
    /// <summary>
    /// Capitalises the summed relationship amount by dividing it by the inherited percentage rather
    /// than multiplying by it.
    /// </summary>
    [Serializable()]
    public class CostCapitalisationRate : CostPercentageOf
    {
		#region GCs
		public CostCapitalisationRate()
			: base()
		{
		}
		#endregion

		#region Overrides
		public override decimal Total()
		{
		    // Guards the division so a zero rate yields zero instead of a DivideByZeroException.
		    if (this.percentage == decimal.Zero)
		    {
		        return decimal.Zero;
		    }

			// For example, a relationship total of 1,000 at a percentage of 0.08 gives 12,500.
			return RelationshipTotal() / (this.percentage);
		}
        #endregion

        #region Properties
        ///<summary>
        /// Gets the calculated capitalisation amount.
        ///</summary>
		public string CalculatedAmount
		{
			get { return Total().ToString("C"); }
		}
        #endregion

        #region Functions

        public override string ToString()
		{
            return "Capitalisation Rate";
		}
		#endregion

		#region Serialization
		/// <summary>
		/// Reads relationships and consumption type under this class's own keys after the base
		/// constructor has run, so these values replace whatever the base set.
		/// </summary>
		protected CostCapitalisationRate(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			string callerName = this.GetType().Name.ToString();

			// Capitalisation Rate Relationships
			try
			{
				relationships = (ArrayList) info.GetValue("CostCapitalisationRateRelationships", new ArrayList().GetType());
			}
			catch (SerializationException e)
			{
				// Falls back to an empty list so later enumeration and Count have a list to work
				// on.
				relationships = new ArrayList();

				Console.WriteLine("Missing parameter : '" + callerName + " - Relationships' : " + e.Message.ToString());
			}


			//Consumption Type
			try
			{
				// The enum is written as a boxed enum but read with GetInt32, which converts it to
				// its integer value before the cast back.
				_consumptionType= (DCF.ConsumptionTypeEnum) info.GetInt32("CostCapitalisationRateConsumptionType");
			}
			catch (SerializationException e)
			{
			    // None is the fallback when no consumption type was saved.
			    _consumptionType = DCF.ConsumptionTypeEnum.None;				
				Console.WriteLine("Missing parameter : '" + callerName + " - ConsumptionType' : " + e.Message.ToString());
			}
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			string callerName = this.GetType().Name.ToString();

			// CostCapitalisationRateRelationships
			try
			{
				info.AddValue("CostCapitalisationRateRelationships", relationships);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + callerName + " - Relationships' : " + e.Message.ToString());
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception : '" + callerName + " - Relationships' : " + e.Message.ToString());
			}

			// CostCapitalisationRateConsumptionType
			try
			{
				info.AddValue("CostCapitalisationRateConsumptionType", _consumptionType);
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("Argument null exception : '" + callerName + " - ConsumptionType' : " + e.Message.ToString());
			}
		}

		#endregion
	}
	#endregion

    #region Cost Length
    /// <summary>
    /// Prices an item as a dollar rate times a length times Unit. Width and height subclasses
    /// extend this formula.
    /// </summary>
    [Serializable()]
    public class CostLength : CostUnit
    {
        #region Variables
        /// <summary>
        /// Defaults to 0, which makes Total zero until a length is entered or loaded.
        /// </summary>
        protected double length;
        #endregion

        #region GCs
        public CostLength()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// DefaultValue of 0.0 lets a property grid show a zero length as the default and reset to
        /// it.
        /// </summary>
        [Description("Enter known length for this item"),
        Category("Cost Structure"),
        DefaultValue(typeof(double), "0.0")]
        public double Length
        {
            get { return length; }
            set
            {
                length = value;
                Calculate();
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// For example, a dollar rate of 10, length 2.5 and Unit 4 give 100.
        /// </summary>
        public override decimal Total()
        {
            // Total is the dollar rate times length times Unit. Length is a double converted to
            // decimal, and that conversion throws OverflowException for NaN, infinity or values
            // outside the decimal range.
            return TotalDollar() * (decimal)length * (decimal)Unit;
        }

        public override string TotalDisplay()
        {
            return this.Total().ToString("C");
        }

        public override string ToString()
        {
            return CommonSettings.strDOLLAR + "'s x L";
        }

        /// <summary>
        /// Reports the dollar rate times length rounded to a whole number. Unit is left out of it,
        /// so it matches Total only when Unit is 1.
        /// </summary>
        public override string ReportProjectDisplay()
        {
            CostLength calculator = this;

            // Convert.ToInt64 rounds a decimal to the nearest integer with ties to even, so 12.5
            // becomes 12 and 13.5 becomes 14.
            long lngLength = Convert.ToInt64(TotalDollar() * Convert.ToDecimal(calculator.Length));

            // The long is formatted as currency, so the text always ends in zero cents.
            string strProjectReportDisplay = CommonSettings.strDOLLAR + "'s x L, " + lngLength.ToString("C");

            // The change suffix is added only for a nonzero percentage change, shown both as a
            // percent and as the amount from AmountChanged.
            if (_percentageChange != 0)
                strProjectReportDisplay += " - % Change = " + _percentageChange.ToString("P") + " or " + AmountChanged().ToString("C");

            return strProjectReportDisplay;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// A missing length key leaves length at 0 and only logs.
        /// </summary>
        protected CostLength(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            string callerName = this.GetType().Name.ToString();

            try
            {
                length = info.GetDouble("CostLengthLength");
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Missing parameter : '" + callerName + " - Length' : " + e.Message.ToString());
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data goes first, so the read order in the constructor matches the write order
            // here.
            base.GetObjectData(info, context);

            string callerName = this.GetType().Name.ToString();

            // Length: double
            try
            {
                info.AddValue("CostLengthLength", length);
            }
            catch (ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : '" + callerName + " - Length' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : '" + callerName + " - Length' : " + e.Message.ToString());
            }

        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion
    }
    #endregion

    #region Cost Length x Width
    /// <summary>
    /// Adds a width factor to the length calculation while keeping the inherited length field,
    /// serialization and Unit factor.
    /// </summary>
    [Serializable()]
    public class CostLengthWidth : CostLength
    {
        #region Variables
        /// <summary>
        /// Defaults to 0, so Total stays zero until a width is set.
        /// </summary>
        protected double width;
        #endregion

        #region GCs
        public CostLengthWidth()
            : base()
        {
        }
        #endregion

        #region Properties
        [Description("Enter known width for this item"),
        Category("Cost Structure"),
        DefaultValue(typeof(double), "0.0")]
        public double Width
        {
            get { return width; }
            set
            {
                width = value;
                Calculate();
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// For example, a dollar rate of 10, length 2, width 3 and Unit 1 give 60.
        /// </summary>
        public override decimal Total()
        {
            // The dollar rate times length, width and Unit. A zero in any dimension makes the
            // total zero.
            return TotalDollar() * (decimal)length * (decimal)width * (decimal)Unit;
        }

        public override string TotalDisplay()
        {
            return this.Total().ToString("C");
        }

        public override string ToString()
        {
            return CommonSettings.strDOLLAR + "'s x L x W";
        }

        public override string ReportProjectDisplay()
        {
            // The double product of length and width is converted to decimal before the rate is
            // applied, and the result is rounded to a long the same way as in CostLength. Unit is
            // not included.
            long lngTotal = Convert.ToInt64(TotalDollar() * Convert.ToDecimal(this.Length * this.Width));

            // The currency format of a long again shows whole dollars with zero cents.
            string strProjectReportDisplay = string.Format("{0}{1}, {2:C}", CommonSettings.strDOLLAR, "'s x L x W", lngTotal);

            if (_percentageChange != 0)
                strProjectReportDisplay += " - % Change = " + _percentageChange.ToString("P") + " or " + AmountChanged().ToString("C");

            return strProjectReportDisplay;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Reads only the width. Length has already been restored by the base constructor.
        /// </summary>
        protected CostLengthWidth(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            string callerName = this.GetType().Name.ToString();

            try
            {
                // This key must stay identical to the one used in GetObjectData for saved data to
                // load.
                width = info.GetDouble("CostLengthWidthWidthWidth");
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Missing parameter : '" + callerName + " - Width' : " + e.Message.ToString());
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            string callerName = this.GetType().Name.ToString();

            // Width: double
            try
            {
                // Written after the base length, under the key the constructor reads.
                info.AddValue("CostLengthWidthWidthWidth", width);
            }
            catch (ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : '" + callerName + " - Width' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : '" + callerName + " - Width' : " + e.Message.ToString());
            }
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion
    }
    #endregion

    #region Cost Length x Width x Height
    /// <summary>
    /// Adds a height factor, giving a volume-based price of rate times length, width, height and
    /// Unit.
    /// </summary>
    [Serializable()]
    public class CostLengthWidthHeight : CostLengthWidth
    {
        #region Variables
        /// <summary>
        /// Defaults to 0, so Total stays zero until a height is set or loaded.
        /// </summary>
        protected double height;
        #endregion

        #region GCs
        public CostLengthWidthHeight()
            : base()
        {
        }
        #endregion

        #region Properties
        [Description("Enter known height for this item"),
        Category("Cost Structure"),
        DefaultValue(typeof(double), "0.0")]
        public double Height
        {
            get { return height; }
            set
            {
                height = value;
                Calculate();
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// Cost x L x W x H
        /// </summary>
        public override decimal Total()
        {
            // For example, a dollar rate of 5, dimensions 2, 3 and 4, and Unit 1 give 120.
            return TotalDollar() * (decimal)length * (decimal)width * (decimal)height * (decimal)Unit;
        }

        public override string TotalDisplay()
        {
            return this.Total().ToString("C");
        }

        public override string ToString()
        {
            return CommonSettings.strDOLLAR + "'s x L x W x H";
        }

        public override string ReportProjectDisplay()
        {
            CostLengthWidthHeight calculator = this;

            // The amount is rounded to a whole number as a long and then cast back to decimal, so
            // the currency text still shows zero cents. Unit is not included.
            decimal lngTotal = (decimal)Convert.ToInt64(TotalDollar() * Convert.ToDecimal(calculator.Length * calculator.Width * calculator.Height));

            string strProjectReportDisplay = CommonSettings.strDOLLAR + "'s x L x W x H, " + lngTotal.ToString("C");

            if (_percentageChange != 0)
                strProjectReportDisplay += " - % Change = " + _percentageChange.ToString("P") + " or " + AmountChanged().ToString("C");

            return strProjectReportDisplay;
        }
        #endregion

        #region Serialization
        protected CostLengthWidthHeight(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            string callerName = this.GetType().Name.ToString();

            // Height: double
            try
            {
                // A missing key leaves height at 0 and only logs the name of the missing field.
                height = info.GetDouble("CostLengthWidthHeightHeight");
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Missing parameter : '" + callerName + " - Height' : " + e.Message.ToString());
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base chain writes length and width before the height is added.
            base.GetObjectData(info, context);

            string callerName = this.GetType().Name.ToString();

            // Height: double
            try
            {
                info.AddValue("CostLengthWidthHeightHeight", height);
            }
            catch (ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : '" + callerName + " - Height' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : '" + callerName + " - Height' : " + e.Message.ToString());
            }
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion
    }
    #endregion
}
