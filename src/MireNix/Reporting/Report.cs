/*
 * Defines a serializable report as a title plus a collection of report items, with attributes that
 * drive how a property grid shows and edits it. GetObjectData writes both values under fixed keys,
 * and the protected constructor reads them back. Each missing key is caught separately, so the
 * other value still loads. OnDeserialization then replaces a null item collection with an empty
 * one.
 */
using System;
using System.Web.UI.Design;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;
using MireNix.Helper;
using System.Runtime.Serialization;
using MireNix.Base;
using Brivero.Financial.Ledger;
using MireNix.Model;
namespace MireNix.Reporting
{
	[Serializable]
	[Description("Defines layout structue, which is based on assigend report groups (sub total entities) and report lines which are based accounts created in the system.")]
	[Category("Details")]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class Report : BriveroBaseItemClass
	{
		protected string reportTitle;
		protected ReportItemCollection reportItems;

		#region Constructors
		public Report()
		{
			// Matches the DefaultValue attribute on ReportTitle, so the property grid treats this
			// title as unchanged.
			this.reportTitle = "Report Title";
			this.reportItems = new ReportItemCollection();
		}
		#endregion

		#region Public Properties
		[Description("Enter a name that represent the style of report.")]
		[Category("Details")]
		[DefaultValue("Report Title")]
		public string ReportTitle { get { return this.reportTitle; } set { this.reportTitle = value; } }
		#endregion

		#region Public - Object Properties
		/// <summary>
		/// Makes the property grid open DerivedCollectionEditor for the item collection.
		/// </summary>
		[Editor(typeof(DerivedCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ReportItemCollection ReportItems {get{ return this.reportItems; } set{ this.reportItems = value; } }
		#endregion

		#region Meta-Data And Serialization
		public override string ClassName()
		{
			return "Report";
		}

		protected Report(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			try
			{
				// This constructor does not run the parameterless one, so a missing key leaves the
				// title null.
				this.reportTitle= info.GetString("ReportReportTitle");
			}
			catch(SerializationException err)
			{
				Console.WriteLine("Missing parameter : 'Report - ReportTitle' : "+err.Message.ToString());
			}

			try
			{
				// If this key is missing, the error is logged and shown, and reportItems stays
				// null until OnDeserialization.
				this.reportItems = (ReportItemCollection)info.GetValue("ReportReportItems", new ReportItemCollection().GetType());
			}
			catch(SerializationException err)
			{
				Logger.Error("Report",err);
				BriveroState.MessageDisplay.ErrorMessageGeneral(err);
				Console.WriteLine("Missing parameter : 'Report - ReportItems' : "+err.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			try
			{
				// These key names must match those read in the deserialization constructor, or the
				// values are lost on reload.
				info.AddValue("ReportReportTitle",this.reportTitle);
			}
			catch(ArgumentNullException err)
			{
				Console.WriteLine("Argument null exception : 'Report - ReportTitle' : "+err.Message.ToString());
			}
			catch(Exception err)
			{
				Console.WriteLine("Exception : 'Report - ReportTitle' : "+err.Message.ToString());
			}

			try
			{
				// If reportItems is null, GetType throws, and the general catch leaves the key
				// unwritten.
				info.AddValue("ReportReportItems", this.reportItems, this.reportItems.GetType());
			}
			catch(ArgumentNullException err)
			{
				Console.WriteLine("Argument null exception : 'Report - ReportItems' : "+err.Message.ToString());
			}
			catch(Exception err)
			{
				Console.WriteLine("Exception : 'Report - ReportItems' : "+err.Message.ToString());
			}
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			// Guarantees callers a non-null collection after any load.
			if (this.reportItems == null)
				this.reportItems = new ReportItemCollection();
		}
		#endregion
	}

}
