using System;
using System.ComponentModel;
using Brivero.DCF.Model;
using Brivero.DCF;
using MireNix.Helper;
using MireNix.Base;

namespace MireNix.Model
{
	/// <summary>
	/// RecurrenceRangeEndAfter
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class RecurrenceRangeEndAfter : RecurrenceRangeBase
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public RecurrenceRangeEndAfter()
		{
		}

		

		// Attributes
		internal int occurences = 10;

		/// <summary>
		/// Specify how many occurences should happen?
		/// </summary>
		[Description("Specify how many occurences should happen?")]
		[Category("Details")]
		[DefaultValue(typeof(int), "10")]
		public int Occurences
		{
			get
			{
				return occurences;
			}
			set
			{
				// Recalculates so the transaction count follows the new value at once.
				occurences = value;
				Calculate();
			}
		}

		/// <summary>
		/// Display text of the range.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "End after " + occurences.ToString() + " occurences";
		}


		/// <summary>
		/// This function is the executing engine to place the dollar amount into the correct periods based on the settings of the
		/// Recurrences.
		/// </summary>
		/// <param name="week"></param>
		/// <param name="rb"></param>
		/// <param name="start"></param>
		/// <param name="tpc"></param>
		/// <param name="taxGST"></param>
		/// <param name="conType"></param>
		/// <param name="startingDay"></param>
		public void RangePattern(Week week, RecurrenceBase rb, DateTime start, TransactionPeriodCollection tpc, TaxGST taxGST, ConsumptionTypeEnum conType, DayOfWeek startingDay)
		{
			// Places one zero-amount transaction per occurrence into tpc. Any exception is logged
			// and shown rather than rethrown. Transactions already added before the failure stay
			// in tpc.
			try
			{
				// Counts transactions placed, not dates visited. Dates rejected by the weekday,
				// workday or weekly checks do not count toward occurences.
				int counter = 0;
				DateTime tranHelper = start;

				// The week-start state in RecurrenceEvery is shared, so it is reset before each
				// run. Otherwise a previous run would leave it set.
				RecurrenceEvery.firstDayOfWeekFound = false;

				// Every week with no WeekDays set to place the timing upon, we cannot spread Dollar amounts.
				if (rb is RecurrenceEveryWeek && ((RecurrenceEveryWeek)rb).IsWeekDaySet() == false)
				{
					return;
				}

				// Move forward if this is a RecurrenceEvery.
				if (rb is RecurrenceEveryYear)
				{
					// Year and month patterns first move to their own starting date. Other
					// patterns begin at start.
					tranHelper = ((RecurrenceEveryYear)rb).StartingDate(start);
				}
				if (rb is RecurrenceEveryMonth)
				{
					tranHelper = ((RecurrenceEveryMonth)rb).StartingDate(start);
				}
				
				// As a do-while loop, the body runs at least once. For unfiltered patterns, an
				// occurences value of zero or less still places one transaction.
				do
				{
					// Is this the Weekday/Workday RecurrenceType? If so, replace the timeStart variable, until we have spread out the entire
					// do loop.
					if (rb is RecurrenceWeekDay)
					{
						// The weekday and workday branches move one calendar day at a time. The
						// loop ends only if week accepts enough dates.
						if (week.IsWeekDay(tranHelper))
						{
							tpc.AddTransaction(taxGST, tranHelper, Decimal.Zero, conType);
							counter++;
						}
						tranHelper = tranHelper.AddDays(1);
					}
					else if (rb is RecurrenceWorkDay)
					{
						if (week.IsWorkingDay(tranHelper))
						{
							tpc.AddTransaction(taxGST, tranHelper, Decimal.Zero, conType);
							counter++;
						}
						tranHelper = tranHelper.AddDays(1);
					}
					else
					{
						if (rb is RecurrenceEveryWeek)
						{
							if (((RecurrenceEveryWeek)rb).CanPlaceOnWeekDay(tranHelper))
							{
								tpc.AddTransaction(taxGST, tranHelper, Decimal.Zero, conType);
								counter++;
							}
						}
						else
						{
							tpc.AddTransaction(taxGST, tranHelper, Decimal.Zero, conType);
							counter++;
						}
						// Every pattern reaching this line is cast to RecurrenceEvery. Passing rb
						// lets NextDate choose the step by pattern type.
						tranHelper = ((RecurrenceEvery)rb).NextDate(rb, tranHelper, startingDay);
					}
				}
				while (counter < occurences);
			}
			catch (System.Exception ex)
			{
				Logger.Error("RecurrenceRangeEndAfter", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}


		
		/// <summary>
		/// Special constructor for deserialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>		
		protected RecurrenceRangeEndAfter(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			String msgKey = this.GetType().Name.ToString();
			try
			{
				// Saves without this key default to 10 occurrences, matching a new instance.
				this.occurences = info.GetInt32("RecurrenceRangeEndAfterOccurences");
			}
			catch (System.Runtime.Serialization.SerializationException ex)
			{
				this.occurences = 10;

				// Display message.
				Console.WriteLine("Missing parameter : '" + msgKey + " - Occurences' : " + ex.Message.ToString());
			}
		}

		
		/// <summary>
		/// Special constructor for serialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>		
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// Call parent function
			base.GetObjectData(info, context);

			String msgKey = this.GetType().Name.ToString();
			try
			{
				info.AddValue("RecurrenceRangeEndAfterOccurences", this.occurences);
			}
			catch (ArgumentNullException ex)
			{
				// Display message.
				Console.WriteLine("Argument null exception : '" + msgKey + " - Occurences' : " + ex.Message.ToString());
			}
			catch (Exception ex)
			{
				// Display message.
				Console.WriteLine("Exception : '" + msgKey + " - Occurences' : " + ex.Message.ToString());
			}
		}


		/// <summary>
		/// Called when deserialisation is complete
		/// </summary>
		public override void OnDeserialization(object sender)
		{
			// Call parent function
			base.OnDeserialization(sender);
		}
	}
}
