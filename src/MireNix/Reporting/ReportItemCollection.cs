using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms;
using MireNix.Base;
using MireNix.Helper;
using Brivero.Financial;
using Brivero;


namespace MireNix.Reporting
{
	[Serializable()]
	[Description("Contains a list of current reporting item to display.")]
	[CategoryAttribute("Details")]
	public class ReportItemCollection : BriveroBaseCollection, ITotal
	{
		/// <summary>An indexer to help encapsulate the underlying collection.
		/// </summary>
		/// <param name="index">An array like index that is used to indentify specific item in the collection.</param>
		/// <returns>This method returns the specific index item within the collection.</returns>
		/// <seealso cref="ReportItem"/>
		public ReportItem this[int index]
		{
			// The cast throws InvalidCastException if the list holds anything other than a
			// ReportItem.
			get { return (ReportItem) List[index]; }
		}
	
		public ReportItemCollection()
		{
		}
		
		/// <summary>This method returns the total of all report item lines stored in the collection.
		/// </summary>
		/// <returns>This method returns the sum value of the collection, as a decimal.</returns>
		public decimal Total()
		{
			decimal total = 0;
			// On any failure the error is logged and shown, and the sum of the items added so far
			// is returned instead of throwing. An empty list returns 0.
			try
			{
				foreach (ReportItem item in List)
				{
					// Group total lines are skipped, so they add nothing to this sum; every other
					// item contributes its own Total().
					if (item is ReportGroupTotal)
						continue;
					
					total += item.Total();
				}
			}
			catch (Exception err)
			{
				Logger.Error("ReportItemCollection", err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
			return total;
		}
		
		/// <summary>This method returns the total of all report item lines stored in the collection, between two dates.
		/// </summary>
		/// <param name="start">Lower limit of finanical period.</param>
		/// <param name="end">Upper limit of financial period.</param>
		/// <returns>This method returns the sum value of the collection, as a decimal between the two dates.</returns>
		public decimal Total(DateTime start, DateTime end)
		{
			decimal total = 0;
			try
			{
				// No item type is skipped here, so group totals also count toward the dated sum.
				foreach (ReportItem order in List)
				{
					total += order.Total(start, end);
				}
			}
			catch (Exception err)
			{
				Logger.Error("ReportItemCollection", err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
			}
			return total;
		}

		#region Serialize/Deserialize
		/// <summary>
		/// Deserialization constructor called by the runtime; the base collection restores all
		/// state.
		/// </summary>
		protected ReportItemCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		
		/// <summary>Serializes the ReportItem collection for persisting to an external source (i.e. local disk, DB).
		/// </summary>
		/// <param name="info">Encapsulates all the information required to serialize the collection.</param>
		/// <param name="context">Defines the source and destination context for the serialized stream.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// This class adds no fields of its own; the base collection writes everything.
			base.GetObjectData(info, context);
		}
		
		/// <summary>Called when the serialized ReportItem is retreived.  The collection uses this method to deserialize itself.
		/// </summary>
		/// <param name="sender">The actual serialized form of the ReportItem.</param>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
		}
		#endregion
	}
	
}
