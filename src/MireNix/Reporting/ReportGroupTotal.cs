/*
 * Gives a report item whose value comes from a cash totals source. The name of the
 * reportGroupTotals enum value is used as the name of a parameterless method, which is called by
 * reflection on cashTotals. Total calls that method as the source stands. Total(start, end) first
 * points a TimePeriod source at the given range and restores the source's own range afterwards.
 * Only the enum value is serialized, so a deserialized item has no source until SetTimePeriod
 * supplies one; until then both totals catch the error and return 0.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using MireNix.Helper;
using MireNix.Base;
using Brivero.Financial.Ledger;
using MireNix.Model;
using System.ComponentModel;
using System.Reflection;
using System.Security.Permissions;
using Brivero;

namespace MireNix.Reporting
{
	#region Report Group Total
	[Serializable]
	[Description("Defines preset system calculation item.")]
	[Category("Details")]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class ReportGroupTotal : ReportItem,IReportTime
	{
		internal ICashTotals cashTotals;
		internal ReportGroupTotalsEnum reportGroupTotals;

		#region Constructors
		public ReportGroupTotal(ICashTotals cashTotals, ReportGroupTotalsEnum rptTotals)
		{
			this.cashTotals = cashTotals;
			this.reportGroupTotals = rptTotals;
		}
		#endregion

		#region Public Methods
		public override decimal Total()
		{
			try
			{
				Type type = this.cashTotals.GetType();
				// The method named after the enum value must exist on the runtime type of
				// cashTotals and return a decimal; otherwise the exception is caught and 0 is
				// returned.
				return (decimal)type.InvokeMember(this.reportGroupTotals.ToString(), BindingFlags.InvokeMethod, null,this.cashTotals, null);

			}
			catch(Exception err)
			{
				Logger.Error("ReportItemCollection",err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
				return 0;
			}
		}

		/// <summary>
		/// Returns 0 without calling anything when cashTotals is not a TimePeriod.
		/// </summary>
		public override decimal Total(DateTime start, DateTime end)
		{
			decimal total = 0;
			try
			{
				TimePeriod tp = this.cashTotals as TimePeriod;
				
				if(tp!=null)
				{
					// Keeps the source's own range so it can be put back after the call.
					DateTime start1 = tp.startPeriod;
					DateTime end1 = tp.endPeriod;
					int period1 = tp.period;

					tp.period		=1;
					tp.startPeriod	=start;
					tp.endPeriod	=end;

					try
					{
						Type type = this.cashTotals.GetType();
						// The restore below runs even if this call throws, so the TimePeriod
						// does not keep the temporary range.
						total = (decimal)type.InvokeMember(this.reportGroupTotals.ToString(), BindingFlags.InvokeMethod, null, this.cashTotals, null);
					}
					finally
					{
						tp.period = period1;
						tp.startPeriod = start1;
						tp.endPeriod = end1;
					}
				}
			}
			catch(Exception err)
			{
				Logger.Error("ReportItemCollection",err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
			return total;
		}

		#endregion

		#region Meta-Data And Serialization
		protected ReportGroupTotal(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			try
			{
				// The enum value is stored as its integer; a missing key leaves the field at its
				// default.
				this.reportGroupTotals = (ReportGroupTotalsEnum)info.GetInt32("ReportGroupTotalReportGroupTotals");
			}
			catch(SerializationException err)
			{
				Console.WriteLine("Missing parameter : 'ReportGroupTotal - ReportGroupTotals' : "+err.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			try
			{
				// This key must match the one read in the deserialization constructor.
				info.AddValue("ReportGroupTotalReportGroupTotals",this.reportGroupTotals);
			}
			catch(ArgumentNullException err)
			{
				Console.WriteLine("Argument null exception : 'ReportItem - ReportGroupTotals' : "+err.Message.ToString());
			}
			catch(Exception err)
			{
				Console.WriteLine("Exception : 'ReportItem - ReportGroupTotals' : "+err.Message.ToString());
			}
		}
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion

		public void SetTimePeriod(TimePeriod tp, TimePeriods tps)
		{
			// Replaces the totals source used by both Total methods; the cast throws if tp does
			// not implement ICashTotals.
			this.cashTotals = (ICashTotals)tp;
		}
	}
	#endregion
}
