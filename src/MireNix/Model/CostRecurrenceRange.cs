/*
 * Turns the inherited recurrence pattern and a recurrence range, which decides where spreading
 * stops, into transactions in a TransactionPeriodCollection. The range defaults to ending at the
 * transaction stop date. Replacing it through Range unregisters the old object, registers the new
 * one and recalculates. CalculateSpreadEvenRecurrence picks the end date from the range's type and
 * hands the spreading to the range object. The range is serialized under its own key and
 * registered again after deserialization, right after the base class registers the pattern again.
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
	/// <summary>
	/// Summary description for Cost Structure Range class.
	/// </summary>
	[Serializable(),
	TypeConverter(typeof(BriveroDCFConverter))]
	public class CostRecurrenceRange : CostRecurrenceBase
	{
		internal RecurrenceRangeBase recurrenceRange;

		/// <summary>
		/// Default Cost Structure constructor.
		/// </summary>
		public CostRecurrenceRange()
		{
			// The default range stops at the transaction stop date, and it is registered straight
			// away, as the base constructor does for the monthly pattern.
			recurrenceRange = new RecurrenceRangeEndDateAtTransactionStop();
			Register(true,recurrenceRange);
		}

		public RecurrenceRangeBase Range
		{
			get{return recurrenceRange;}
			set
			{
				// The old range is passed to Register(false, ...) before it is replaced, so only
				// the current range is registered (true) when Calculate runs.
				if (recurrenceRange!=null)
					Register(false,recurrenceRange);
				
				recurrenceRange=value;
				Register(true,recurrenceRange);
				Calculate();
			}
		}

		/// <summary>
		/// Return formatted project for view as a string.
		/// </summary>
		/// <returns>Formatted project string.</returns>
		public override String ReportProjectDisplay()
		{
			return "Cost Structure: "+this.ToString()+", "+recurrenceRange.ReportProjectDisplay()+", "+recurrencePattern.ReportProjectDisplay();
		}

		/// <summary>
		/// An end-after range gets only the start date, so it ignores both stop dates and
		/// paymentRequired. Any exception is logged and shown to the user, not rethrown.
		/// </summary>
		public void CalculateSpreadEvenRecurrence(Week week, DateTime transactionStart, DateTime transactionStop, DateTime projectStop, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType,DayOfWeek startingDay, int paymentRequired=0)
		{
			try
			{
				DateTime endDate;
				RecurrenceBase rb = recurrencePattern.pattern;

				if (recurrenceRange is RecurrenceRangeEndAfter)
					((RecurrenceRangeEndAfter)recurrenceRange).RangePattern(week, rb, transactionStart, tpc, taxGST, conType, startingDay);
				else
				{
					// A range that ends at the project stop date spreads up to projectStop. Every
					// other range type, including the default one, stops at transactionStop.
					if (recurrenceRange is RecurrenceRangeEndDateAtProjectStop)
						endDate=projectStop;
					else
						endDate=transactionStop;
							
					recurrenceRange.SpreadPattern(week, rb, transactionStart, endDate, tpc, taxGST, conType, startingDay, paymentRequired);
				}
			}
			catch (Exception e)
			{
				Logger.Error("CostRecurrence",e);
				BriveroState.MessageDisplay.ErrorMessageGeneral(e);
			}
		}
	
		#region IO
		/// <summary>
		/// Internal Constructor.
		/// </summary>
		protected CostRecurrenceRange(SerializationInfo info, StreamingContext context):base(info,context)
		{
			String ThisObject=this.GetType().Name.ToString();
			try{
				// If the key is missing, the range falls back to the same default the
				// parameterless constructor uses.
				recurrenceRange =(RecurrenceRangeBase)info.GetValue("RecurrenceStructureRecurrenceRangeBase", typeof(RecurrenceRangeBase));
				}catch(SerializationException e)
			{
				recurrenceRange = new RecurrenceRangeEndDateAtTransactionStop();
				Console.WriteLine("Missing parameter : '"+ThisObject+" - RecurrenceRangeBase' : "+e.Message.ToString());}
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
		   
			try{info.AddValue("RecurrenceStructureRecurrenceRangeBase",recurrenceRange);
			}catch(ArgumentNullException e){	
				Console.WriteLine("Argument null exception : '"+ThisObject+" - RecurrenceRangeBase' : "+e.Message.ToString());	
			}catch(Exception e){	
				Console.WriteLine("Exception : '"+ThisObject+" - RecurrenceRangeBase' : "+e.Message.ToString());
			}
	    }

		/// <summary>
		/// Called on deserialization (opening) of object.
		/// </summary>
		/// <param name="sender">The object that originated the event</param>
		public override void OnDeserialization(Object sender) 
		{			
			base.OnDeserialization(sender);
			// The base call registers the pattern again first, then this line registers the range.
			Register(true,recurrenceRange);
		}
		#endregion
	}
}
