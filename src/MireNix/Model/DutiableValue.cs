using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Brivero.DCF;
using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Helper;

namespace MireNix.Model
{
	#region DutiableValue
	/// <summary>
	/// Summary description for Duty Payable Dutiable Value class.
	/// </summary>
	[Serializable(),
	Description("Defines threshold to apply between the mimimum and maximum amounts."),
	Category("Settings"),
	TypeConverter(typeof(BriveroDCFConverter))]
	public class DutiableValue : DutyBase
	{
		internal decimal lowerLimit;
		internal decimal upperLimit;

		/// <summary>
		/// Default Duty Payable constructor.
		/// </summary>
		public DutiableValue()
		{
		}

		public bool IsWithinRange(decimal value)
		{
			// Both limits are inclusive, so a value equal to a shared boundary falls within both
			// neighbouring bands.
			if (value>=LimitLower && value<=LimitUpper) return true;
			return false;
		}

		/// <summary>
		/// Enter minimum amount for this threshold?
		/// </summary>
		[Category("General"),
		Description("Enter minimum amount for this threshold?"),
		DefaultValue(typeof(Decimal),"0")]
		public decimal LimitLower
		{
			get{return lowerLimit;}
			set{lowerLimit=value; Calculate();}
		}

		/// <summary>
		/// Enter maximum amount for this threshold?
		/// </summary>
		[Category("General"),
		Description("Enter maximum amount for this threshold?"),
		DefaultValue(typeof(Decimal),"0")]
		public decimal LimitUpper
		{
			get{
				// A saved upper limit of -1 means there is no ceiling, and the getter returns
				// decimal.MaxValue; the field keeps the -1, so -1 is what is saved.
				if (upperLimit==-1)return decimal.MaxValue;
				return upperLimit;
			}
			set{upperLimit=value; Calculate();}
		}

		#region IO
		/// <summary>
		/// Internal Constructor.
		/// </summary>
		protected DutiableValue(SerializationInfo info, StreamingContext context):base(info,context)
		{
			try{
				// When a limit is missing from the file, the field keeps its default of 0.
				lowerLimit =info.GetDecimal("DutiableValueLowerLimit");
				}catch(SerializationException e){	Console.WriteLine("Missing parameter : 'DutiableValue - LowerLimit' : "+e.Message.ToString());}
			try{
				upperLimit =info.GetDecimal("DutiableValueUpperLimit");
				}catch(SerializationException e){	Console.WriteLine("Missing parameter : 'DutiableValue - UpperLimit' : "+e.Message.ToString());}
		}

		/// <summary>
		/// Get object info.
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Steaming Context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info,StreamingContext context) 
		{
			base.GetObjectData(info,context);
			try{info.AddValue("DutiableValueLowerLimit",lowerLimit);
			}catch(ArgumentNullException e){	Console.WriteLine("Argument null exception : 'DutiableValue - LowerLimit' : "+e.Message.ToString());	
			}catch(Exception e){	Console.WriteLine("Exception : 'DutiableValue - LowerLimit' : "+e.Message.ToString());}						
			try{info.AddValue("DutiableValueUpperLimit",upperLimit);
			}catch(ArgumentNullException e){	Console.WriteLine("Argument null exception : 'DutiableValue - UpperLimit' : "+e.Message.ToString());	
			}catch(Exception e){	Console.WriteLine("Exception : 'DutiableValue - UpperLimit' : "+e.Message.ToString());}						
	    }

		/// <summary>
		/// Called on deserialization (opening) of object.
		/// </summary>
		/// <param name="sender">The object that originated the event</param>
		public override void OnDeserialization(Object sender) 
		{			
			base.OnDeserialization(sender);
		}
		#endregion

		public override decimal Calculation(decimal amount)
		{
			// A plain value band charges nothing; only DutiablePercentage returns a nonzero
			// amount.
			return decimal.Zero;
		}
	}
	#endregion

	#region DutiablePercentage
	/// <summary>
	/// Summary description for Duty Payable Dutiable Percentage class.
	/// </summary>
	[Serializable(),
	Description("Defines threshold to apply between the mimimum and maximum amounts based on a percentage."),
	Category("Settings"),
		TypeConverter(typeof(BriveroDCFConverter))]
	public class DutiablePercentage : DutiableValue
	{
		protected double percentage;

		/// <summary>
		/// Default Duty Payable constructor.
		/// </summary>
		public DutiablePercentage()
		{
		}

		/// <summary>
		/// Enter percentage amount to apply for the given threshold?
		/// </summary>
		[Category("General"),
		Description("Enter percentage amount to apply for the given threshold?"),
		DefaultValue(typeof(Double),"0.0")]
		public double Percentage
		{
			get{return percentage;}
			set{
				// Values above 1 are treated as whole percents and stored as fractions, so 5.5
				// becomes 0.055. Values of 1 or less are stored as given, so an entry of 1 means
				// 100%, not 1%.
				if (value>1.0)
				{
					Decimal temp = (Decimal)value;
					temp/=new Decimal(100);
					percentage=(Double)temp;
					}
				else
					percentage=value;
				Calculate(); 
			}
		}

		public override String ToString()
		{
			return this.description.ToString();
		}
		public override String ClassName()
		{
			return "Threshold %";
		}
		/// <summary>
		/// Multiplies by the stored fraction: an amount of 200,000 at 0.055 gives 11,000.
		/// </summary>
		public override decimal Calculation(decimal amount)
		{
			return (decimal)amount*(decimal)percentage;
		}

		#region IO
		/// <summary>
		/// Internal Constructor.
		/// </summary>
		protected DutiablePercentage(SerializationInfo info, StreamingContext context):base(info,context)
		{
			try{
				percentage =info.GetDouble("DutiablePercentagePercentage");
				}catch(SerializationException e){	Console.WriteLine("Missing parameter : 'DutiablePercentage - Percentage' : "+e.Message.ToString());}
		}

		/// <summary>
		/// Get object info.
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Steaming Context</param>
		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info,StreamingContext context) 
		{
			base.GetObjectData(info,context);
			try{info.AddValue("DutiablePercentagePercentage",percentage);
			}catch(ArgumentNullException e){	Console.WriteLine("Argument null exception : 'DutiablePercentage - Percentage' : "+e.Message.ToString());	
			}catch(Exception e){	Console.WriteLine("Exception : 'DutiablePercentage - Percentage' : "+e.Message.ToString());}						
	    }

		/// <summary>
		/// Called on deserialization (opening) of object.
		/// </summary>
		/// <param name="sender">The object that originated the event</param>
		public override void OnDeserialization(Object sender) 
		{			
			base.OnDeserialization(sender);
		}
		#endregion
	}
	#endregion
}
