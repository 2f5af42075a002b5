/*
 * Holds finance records for display and groups them by date window. FinanceItem keeps its amount,
 * flag, dates and names in internal fields and exposes them only as formatted strings, along with
 * a check of whether its dates fit a given window. FinancePeriod is a start and stop date with an
 * ArrayList for the items that belong to it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using MireNix.Base;

namespace MireNix.Model
{
	#region FinanceItem
	#region FinanceItem
	[TypeConverter( typeof( BriveroDCFConverter ) )]
	public class FinanceItem : BriveroBaseClass
	{
		internal decimal		amount;
		internal bool			financed;
		internal DateTime		start;					
		internal DateTime		stop;
		internal string			transactionName		= "";
		internal string			accountName			= "";
		internal string			financeBy			= "";

		#region Constructors
		public FinanceItem() : base()
		{}
		#endregion

		#region Properties
		public bool CanItemBeFinanced(DateTime start, DateTime stop)
		{
			// Both comparisons are inclusive: an item running 1 Mar to 30 Jun fits a 1 Mar to 31
			// Dec window, but not one that starts on 2 Mar.
			if( (this.start >= start	& this.stop <= stop ) )
				return true;
			else
				return false;
		}
		public string Amount
		{
			// The "C" format uses the current culture's currency symbol and decimal places.
			get { return amount.ToString("C"); }
		}
		public string Financed
		{
			get { return financed.ToString(); }
		}
		public string Start
		{
			get { return start.ToShortDateString(); }
		}
		public string Stop
		{
			get { return stop.ToShortDateString(); }
		}
		public string TransactionName
		{
			get { return transactionName.ToString(); }
		}
		public string AccountName
		{
			get { return accountName.ToString(); }
		}
		public string FinanceBy
		{
			get { return financeBy.ToString(); }
		}
		#endregion

		#region Methods

		public override string ToString()
		{
			return "Finance Item";
		}

		public override string ClassName()
		{
			return "Finance Item";
		}
		#endregion
	}

	#region FinancePeriod
	public class FinancePeriod
	{
		internal DateTime start;
		internal DateTime stop;
		internal ArrayList financeItems;

		public FinancePeriod(DateTime start, DateTime stop)
		{
			this.start = start;
			this.stop = stop;
			// The item list starts empty and is filled by the code that builds the period.
			this.financeItems = new ArrayList();
		}
	}
	#endregion
	#endregion
	#endregion
}
