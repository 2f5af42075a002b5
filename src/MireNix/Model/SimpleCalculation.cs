/*
 * Holds time, interest and yield inputs and derives period lengths from them. The protected fields
 * back property-grid properties whose DefaultValue attributes match the field initializers, and
 * the setters store values without checks or side effects. SellingPeriod and ConstructionLife each
 * divide by a rate or a stage count, with a guard that returns zero. ProjectLife adds the lead-in,
 * one construction stage and the selling period. Interest on land and on development is left
 * abstract for subclasses, and all eight fields round-trip through SerializationInfo keys prefixed
 * with SimpleCalculation.
 */
using System;

namespace MireNix.Model
{
	#region SimpleCalc Class
    [Serializable]
    public abstract class SimpleCalculation : CalculationBase
	{
        #region Internal Variables
        /// <summary>
        /// Lead-in months, added directly to ProjectLife.
        /// </summary>
        protected double leadin		= 0.0;
    
        /// <summary>
        /// Whole construction period; ConstructionLife divides it evenly over the stages.
        /// </summary>
        protected double construction	= 10.0;
        /// <summary>
        /// Stage count; a value of zero or less makes ConstructionLife return zero instead of
        /// dividing by it.
        /// </summary>
        protected int	stages	= 1;
    
        /// <summary>
        /// Exposed through InterestOnDevelopment; only the abstract subclass methods can give it a
        /// meaning.
        /// </summary>
        protected double development= 10.0;
        protected double land		= 10.0;

        /// <summary>
        /// Not used by the period calculations here; it is exposed as SiteArea and serialized.
        /// </summary>
        protected double siteArea	   = 1.0;
        /// <summary>
        /// Number of items; SellingPeriod divides it by sellingRate.
        /// </summary>
        protected double likelyYield   = 10.0;
        /// <summary>
        /// Items per month held as an int. The division in SellingPeriod still yields fractions
        /// because likelyYield is a double.
        /// </summary>
        protected int	 sellingRate	= 1;
        #endregion

        #region Constructors
        public SimpleCalculation()
		{
		}    

        #endregion

        #region Config

        #region Time Periods

        /// <summary>
        /// A property grid uses DefaultValue to show changed values in bold and to reset them. Each
        /// attribute must agree with its field initializer, or reset and bold display will not
        /// match the real starting value.
        /// </summary>
        [System.ComponentModel.Description("Anticipated lead-in period in months.")]
        [System.ComponentModel.Category("Time Periods")]	
        [System.ComponentModel.DefaultValue(0.0)]		
        public double Leadin
        {
            get { return leadin; }
            // No validation: zero or negative values are stored, and they are guarded only where a
            // division uses them.
            set
            {
                leadin = value;
            }
        } 

        [System.ComponentModel.Description("Anticipated construction period in months.")]
        [System.ComponentModel.Category("Time Periods")]	
        [System.ComponentModel.DefaultValue(10.0)]
        public double ConstructionPeriod
        {
            get { return construction; }
            set
            {
                construction = value;
            }
        } 

        [System.ComponentModel.Description("Expeced number of development stages.")]
        [System.ComponentModel.Category("Development Costs")]
        [System.ComponentModel.DefaultValue(1)]
        public int DevelopmentStages
        {
            get { return stages; }
            set
            {
                stages = value;
            }
        }

        #endregion

        #region Funding Costs

        [System.ComponentModel.Description("Expected interest rate to pay on development costs.")]
        [System.ComponentModel.Category("Interest")]
        [System.ComponentModel.DefaultValue(10.0)]
        public double InterestOnDevelopment
        {
            get { return development; }
            set
            {
                development = value;
            }
        }

        [System.ComponentModel.Description("Expected interest rate to pay on land costs.")]
        [System.ComponentModel.Category("Interest")]
        [System.ComponentModel.DefaultValue(10.0)]
        public double InterestOnLand
        {
            get { return land; }
            set
            {
                land = value;
            }
        }

        #endregion

        #region Sales Information

        [System.ComponentModel.Description("Total development area.")]
        [System.ComponentModel.Category("Yield")]
        [System.ComponentModel.DefaultValue(1.0)]
        public double SiteArea
        {
            get { return siteArea; }
            set
            {
                siteArea = value;
            }
        }

        [System.ComponentModel.Description("Expected number of items to sell.")]
        [System.ComponentModel.Category("Yield")]
        [System.ComponentModel.DefaultValue(10.0)]
        public double LikelyYield
        {
            get { return likelyYield; }
            set
            {
                likelyYield = value;
            }
        }

        [System.ComponentModel.Description("Expected number of items to sell per month")]
        [System.ComponentModel.Category("Selling Assumptions")]
        [System.ComponentModel.DefaultValue(1)]
        public int SellingRate
        {
            get { return sellingRate; }
            set
            {
                sellingRate = value;
            }
        } 
        #endregion

        #endregion

        #region Methods

        #region Project Calculations

        public double SellingPeriod()
        {
            // A zero or negative input returns 0 instead of dividing. For example, a yield of 10
            // at a rate of 3 gives 3.33 months, while a rate of 0 gives 0 rather than infinity.
            if(this.SellingRate > 0 && LikelyYield > 0.0)
                return LikelyYield/SellingRate;
            return 0;
        }

        public double HalfSellingPeriod()
        {
            // With the defaults, 10 / 1 = 10 months, halved to 5.
            return this.SellingPeriod()/2;
        }

        public double ConstructionLife()
        {
            // Length of one stage: 10 months over 4 stages gives 2.5. A zero or negative stage
            // count or period gives 0.
            if(DevelopmentStages > 0 && ConstructionPeriod > 0.0)
                return ConstructionPeriod/DevelopmentStages;
            return 0;
        }
        
        public double HalfConstructionLife()
        {
            // Half of one stage, which is 5 months with the defaults.
            return ConstructionLife()/2;
        }

        public double ProjectLife()
        {
            // Counts only one stage of construction. With the defaults this is 0 + 10 + 10 = 20
            // months, but with two stages it is 0 + 5 + 10 = 15.
            return Leadin + ConstructionLife() + SellingPeriod();
        }

        #region Abstract Methods

        /// <summary>
        /// Each concrete subclass must supply the interest periods and costs; this class provides
        /// only the period helpers they can use.
        /// </summary>
        public abstract double InterestOnDevelopmentPeriod();
        public abstract double InterestOnDevelopmentCosts();
        public abstract double InterestOnLandPeriod();
        public abstract double InterestOnLandCosts();

        #endregion

        #endregion

        #endregion

        #region Serialization
 
        #region Deserialization
        /// <summary>
        /// Field initializers run before this body. So when a key is missing, the error is logged
        /// to the console and the field keeps its initial value, such as 10.0 for construction.
        /// </summary>
        protected SimpleCalculation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {									

            try{ leadin = info.GetDouble("SimpleCalculationLeadin");} 
            catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : 'SimpleCalculation - Leadin' : " + e.Message.ToString());}

            try{ construction = info.GetDouble("SimpleCalculationConstruction");}  
            catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : 'SimpleCalculation - Construction' : " + e.Message.ToString());}

            // Read with GetInt32 to match the int written by GetObjectData; changing the field's
            // type means changing both sides.
            try{ stages = info.GetInt32("SimpleCalculationStages");}  
            catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : 'SimpleCalculation - Stages' : " + e.Message.ToString());}

            try{ development = info.GetDouble("SimpleCalculationDevelopment");} 
            catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : 'SimpleCalculation - Development' : " + e.Message.ToString());}

            try{ land = info.GetDouble("SimpleCalculationLand");} 
            catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : 'SimpleCalculation - Land' : " + e.Message.ToString());}

            try{ siteArea = info.GetDouble("SimpleCalculationSiteArea");}  
            catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : 'SimpleCalculation - SiteArea' : " + e.Message.ToString());}

            try{ likelyYield = info.GetDouble("SimpleCalculationLikelyYield"); }  
            catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : 'SimpleCalculation - LikelyYield' : " + e.Message.ToString());}

            try{ sellingRate = info.GetInt32("SimpleCalculationSellingRate");}  
            catch(System.Runtime.Serialization.SerializationException e){System.Console.WriteLine("Missing parameter : 'SimpleCalculation - SellingRate' : " + e.Message.ToString());}
    
        }

        #endregion

        #region Serialization
        /// <summary>
        /// Demands SerializationFormatter permission from callers under code access security.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // since we have implemented this interface we need to add info to be Serialized.  The Serialize interface is invoked
            //  every time that we serialize our application's objects.
            base.GetObjectData(info, context);

            // Key names must stay identical to those read in the serialization constructor.
            // Failures are logged and not rethrown, so a field that fails to be added is later
            // loaded with its initializer value.
            try{ info.AddValue("SimpleCalculationLeadin", leadin);}
            catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : 'SimpleCalculation - Leadin' : " + e.Message.ToString());}
            catch(System.Exception e){System.Console.WriteLine("Exception : 'SimpleCalculation - Leadin' : " + e.Message.ToString());}
        
            try{ info.AddValue("SimpleCalculationConstruction", construction);}
            catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : 'SimpleCalculation - Construction' : " + e.Message.ToString());}
            catch(System.Exception e){System.Console.WriteLine("Exception : 'SimpleCalculation - Construction' : " + e.Message.ToString());}
        
            try{ info.AddValue("SimpleCalculationStages", stages);}
            catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : 'SimpleCalculation - Stages' : " + e.Message.ToString());}
            catch(System.Exception e){System.Console.WriteLine("Exception : 'SimpleCalculation - Stages' : " + e.Message.ToString());}
      
            try{ info.AddValue("SimpleCalculationDevelopment", development);}
            catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : 'SimpleCalculation - Development' : " + e.Message.ToString());}
            catch(System.Exception e){System.Console.WriteLine("Exception : 'SimpleCalculation - Development' : " + e.Message.ToString());}
     
            try{ info.AddValue("SimpleCalculationLand", land);}
            catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : 'SimpleCalculation - Land' : " + e.Message.ToString());}
            catch(System.Exception e){System.Console.WriteLine("Exception : 'SimpleCalculation - Land' : " + e.Message.ToString());}

            try{ info.AddValue("SimpleCalculationSiteArea", siteArea);}
            catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : 'SimpleCalculation - SiteArea' : " + e.Message.ToString());}
            catch(System.Exception e){System.Console.WriteLine("Exception : 'SimpleCalculation - SiteArea' : " + e.Message.ToString());}
        
            try{ info.AddValue("SimpleCalculationLikelyYield", likelyYield);}
            catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : 'SimpleCalculation - LikelyYield' : " + e.Message.ToString());}
            catch(System.Exception e){System.Console.WriteLine("Exception : 'SimpleCalculation - LikelyYield' : " + e.Message.ToString());}

            try{ info.AddValue("SimpleCalculationSellingRate", sellingRate);}
            catch(System.ArgumentNullException e){System.Console.WriteLine("Argument null exception : 'SimpleCalculation - SellingRate' : " + e.Message.ToString());}
            catch(System.Exception e){System.Console.WriteLine("Exception : 'SimpleCalculation - SellingRate' : " + e.Message.ToString());}

        }

        /// <summary>
        /// Runs after the whole object graph is deserialized; it forwards to the base class and
        /// rebuilds nothing of its own.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
        }
        #endregion
        #endregion
    }
	#endregion
}
