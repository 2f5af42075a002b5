/*
 * Spreads a per-unit dollar rate over recurrences: each occurrence uses applyUnit units until
 * totalUnits are used up, and a shorter last occurrence covers any remainder. The helper methods
 * work out loop counts, remainders and dollar amounts from the two unit fields.
 * CalculateRatePerUnitRecurrence then walks dates produced by the inherited pattern and adds one
 * transaction per placed occurrence. Setting either unit count calls Calculate. Both counts are
 * serialized and fall back to 1 when they are missing.
 */
using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using Brivero.DCF;
using Brivero.DCF.Model;
using MireNix.Base;
using MireNix.Helper;


namespace MireNix.Model
{
	#region CostRecurrenceRatePerUnit
	/// <summary>
	/// Summary description for Cost Structure Recurrence Rate Per Unit class.
	/// </summary>
	[Serializable(),
	TypeConverter(typeof(BriveroDCFConverter))]
	public class CostRecurrenceRatePerUnit : CostRecurrenceBase
	{
		internal int applyUnit=1;
		internal int totalUnits=1;

		/// <summary>
		/// Default Recurrence Rate Pe runit constructor.
		/// </summary>
		public CostRecurrenceRatePerUnit()
		{
		}

		/// <summary>
		/// Enter unit(s) to be used on each and every recurrence?
		/// </summary>
		[Category("Recurrence"),
		Description("Enter unit(s) to be used on each and every recurrence?"),
		DefaultValue(typeof(Int32),"1")]
		public int ApplyUnit
		{
			get{return applyUnit;}
			set
			{
				applyUnit=value;
				Calculate();
			}
		}

		/// <summary>
		/// Enter total number of unit(s) to be used over life of recurrence.
		/// </summary>
		[Category("Recurrence"),
		Description("Enter total number of unit(s) to be used over life of recurrence."),
		DefaultValue(typeof(Int32),"1")]
		public int TotalUnits
		{
			get{return totalUnits;}
			set
			{
				totalUnits=value;
				Calculate();
			}
		}

		public override String ToString()
		{
			return "Use "+applyUnit.ToString()+" units until "+totalUnits.ToString()+" units have been used.";
		}
		/// <summary>
		/// Dollars for one full occurrence, e.g. applyUnit 3 at 10 per unit gives 30.
		/// </summary>
		public decimal DollarsPerRecurrence(decimal dollarPerUnit)
		{
			return (decimal)applyUnit*dollarPerUnit;
		}
		/// <summary>
		/// Zero when applyUnit is zero or divides totalUnits evenly. Otherwise it is the leftover
		/// units times the rate, e.g. totalUnits 10 and applyUnit 3 leave 1 unit, so 10 at 10 per
		/// unit.
		/// </summary>
		public decimal DollarBalanceAmount(decimal dollarPerUnit)
		{
			if (applyUnit==0) return decimal.Zero;
			if (totalUnits%applyUnit==0) return decimal.Zero;
			return (decimal)BalanceUnits()*dollarPerUnit;
		}

		/// <summary>
		/// Rounds up, e.g. 10 / 3 gives 3 full loops plus 1 for the remainder, so 4. An applyUnit
		/// of zero gives 0 loops, so the main loop adds nothing.
		/// </summary>
		public int LoopsRequired()
		{
			if (applyUnit==0) return 0;
			if (totalUnits%applyUnit==0) return totalUnits/applyUnit;
			return (totalUnits/applyUnit)+1;
		}

		/// <summary>
		/// The remainder of totalUnits / applyUnit. With applyUnit zero, LRx stays 0, so the whole
		/// totalUnits is returned.
		/// </summary>
		public int BalanceUnits()
		{
			int LRx=0;
			if (applyUnit!=0) { LRx=totalUnits/applyUnit; }
			int temp=LRx*applyUnit;
			return totalUnits-temp;
		}

		/// <summary>
		/// dollars is the per-unit rate: it is multiplied by applyUnit for each occurrence and used
		/// unscaled in the extra-payment loop. totalUnit only matters when it exceeds TotalUnits.
		/// </summary>
		public void CalculateRatePerUnitRecurrence(decimal dollars, DateTime start, Week week, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay, int totalUnit=0)
		{
			try
			{
				RecurrenceBase rb = recurrencePattern.pattern;
				int LoopRequired = 0; 
				int loopLenght=LoopsRequired();
				decimal dollarEachIteration=0;
				decimal dollarBalance= this.DollarBalanceAmount(dollars);
				dollarEachIteration= this.DollarsPerRecurrence(dollars);

				DateTime dtCheck = start;
				// firstDayOfWeekFound is static state shared through RecurrenceEvery, so it is
				// reset before every walk.
				RecurrenceEvery.firstDayOfWeekFound=false;

				// A weekly pattern with no weekday set returns before any transaction is added.
				if (rb is RecurrenceEveryWeek && !((RecurrenceEveryWeek)rb).IsWeekDaySet()) return;
				
				// Yearly and monthly patterns move the first date to their own starting date.
				// Other patterns begin exactly at start.
				if (rb is RecurrenceEveryYear)
					dtCheck = ((RecurrenceEveryYear)rb).StartingDate(start);
				if (rb is RecurrenceEveryMonth)
					dtCheck = ((RecurrenceEveryMonth)rb).StartingDate(start);
				
				while (LoopRequired < loopLenght)
				{
					// The last occurrence carries the remainder, e.g. 10 units in steps of 3 at 10
					// each gives 30, 30, 30, then 10.
					if (LoopRequired == loopLenght-1 && dollarBalance != decimal.Zero)
						dollarEachIteration = dollarBalance;
					
					// Weekday and workday patterns step one day at a time, and LoopRequired rises
					// only when the Week accepts the date. Rejected days therefore use up no
					// occurrence.
					if (rb is RecurrenceWeekDay)
					{
						if (week.IsWeekDay(dtCheck))
						{
							tpc.AddTransaction(taxGST, dtCheck, dollarEachIteration, conType);
							LoopRequired++;
						}
						dtCheck = dtCheck.AddDays(1);
					}
					else if (rb is RecurrenceWorkDay)
					{
						if (week.IsWorkingDay(dtCheck))
						{
							tpc.AddTransaction(taxGST, dtCheck, dollarEachIteration, conType);
							LoopRequired++;
						}
						dtCheck = dtCheck.AddDays(1);
					}
					else
					{
						// Other patterns jump to the next date through NextDate. A weekly pattern
						// still counts only dates where CanPlaceOnWeekDay agrees.
						if (rb is RecurrenceEveryWeek)
						{
							if (((RecurrenceEveryWeek)rb).CanPlaceOnWeekDay(dtCheck))
							{
								tpc.AddTransaction(taxGST, dtCheck, dollarEachIteration, conType);
								LoopRequired++;
							}
						}
						else
						{
							tpc.AddTransaction(taxGST, dtCheck, dollarEachIteration, conType);
							LoopRequired++;
						}
						dtCheck = ((RecurrenceEvery)rb).NextDate(rb, dtCheck, startingDay);
					}
				}

				// payments must exceed number of units -- continue until transactions are fulfilled
				if (totalUnit > this.TotalUnits)
				{
					// Carries on from the date after the last placed occurrence and adds totalUnit
					// − TotalUnits more transactions, each for the unscaled dollars amount, e.g.
					// totalUnit 12 with TotalUnits 10 adds 2.
					int sofar = 0;	
					do
					{
						if (rb is RecurrenceWeekDay)
						{
							if (week.IsWeekDay(dtCheck))
							{
								tpc.AddTransaction(taxGST, dtCheck, dollars, conType);
								sofar++;
							}
							dtCheck = dtCheck.AddDays(1);
						}
						else if (rb is RecurrenceWorkDay)
						{
							if (week.IsWorkingDay(dtCheck))
							{
								tpc.AddTransaction(taxGST, dtCheck, dollars, conType);
								sofar++;
							}
							dtCheck = dtCheck.AddDays(1);
						}
						else
						{
							if (rb is RecurrenceEveryWeek)
							{
								if (((RecurrenceEveryWeek)rb).CanPlaceOnWeekDay(dtCheck))
								{
									tpc.AddTransaction(taxGST, dtCheck, dollars, conType);
									sofar++;
								}
							}
							else
							{
								tpc.AddTransaction(taxGST, dtCheck, dollars, conType);
								sofar++;
							}
							dtCheck = ((RecurrenceEvery)rb).NextDate(rb, dtCheck, startingDay);
						}
					} while (sofar < totalUnit-this.TotalUnits);
				} // require full payment override loop
			}
			catch (Exception e)
			{
				// Transactions added before a failure are not removed here. The error is logged
				// and shown, not rethrown.
				Logger.Error("CostRecurrence",e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}

		}

		#region IO
		/// <summary>
		/// Internal Constructor.
		/// </summary>
		protected CostRecurrenceRatePerUnit(SerializationInfo info, StreamingContext context):base(info,context)
		{
			String ThisObject=this.GetType().Name.ToString();
			try{
				// A missing value falls back to 1, matching the field initializer. The same
				// applies to totalUnits below.
				applyUnit =info.GetInt32("CostRecurrenceRatePerUnitApplyUnit");
				}catch(SerializationException e)
			{
				applyUnit = 1;
				Console.WriteLine("Missing parameter : '"+ThisObject+" - ApplyUnit' : "+e.Message.ToString());}
			try{
				totalUnits =info.GetInt32("CostRecurrenceRatePerUnitTotalUnits");
				}catch(SerializationException e)
			{
				totalUnits = 1;
				Console.WriteLine("Missing parameter : '"+ThisObject+" - TotalUnits' : "+e.Message.ToString());}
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
			String ThisObject=this.GetType().Name.ToString();
		   
			// Each value is written under its own key, matching the keys read by the
			// deserialization constructor.
			try{info.AddValue("CostRecurrenceRatePerUnitApplyUnit",applyUnit);
			}catch(ArgumentNullException e){	
				Console.WriteLine("Argument null exception : '"+ThisObject+" - ApplyUnit' : "+e.Message.ToString());	
			}catch(Exception e){	
				Console.WriteLine("Exception : '"+ThisObject+" - ApplyUnit' : "+e.Message.ToString());
			}
			try{info.AddValue("CostRecurrenceRatePerUnitTotalUnits",totalUnits);
			}catch(ArgumentNullException e){	
				Console.WriteLine("Argument null exception : '"+ThisObject+" - TotalUnits' : "+e.Message.ToString());	
			}catch(Exception e){	
				Console.WriteLine("Exception : '"+ThisObject+" - TotalUnits' : "+e.Message.ToString());
			}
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
