using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Brivero;
using MireNix.Base;
using MireNix.Helper;
using MireNix.Model;

namespace MireNix.Reporting
{
	/// <summary>
	/// A report layout of a project: the reports (summary, cash flow, key indicators) built for one
	/// report type.
	/// </summary>
	[Serializable]
	[Description("Defines a set of report layouts for one report style.")]
	[Category("Details")]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class ReportStyle : BriveroBaseItemClass
	{
		protected ReportTypeEnum reportBy;
		protected ReportCollection reports;

		#region Constructors
		public ReportStyle()
		{
			this.reports = new ReportCollection();
			RegisterCollection(true, reports);
		}
		#endregion

		#region Public Properties
		[Description("The report style these layouts are used for.")]
		[Category("Details")]
		public ReportTypeEnum ReportBy { get { return this.reportBy; } set { this.reportBy = value; } }

		[Editor(typeof(DerivedCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ReportCollection Reports { get { return this.reports; } }
		#endregion

		#region Methods
		public override string ClassName()
		{
			return "Report Style";
		}

		/// <summary>
		/// Gives every report of this style, and every item under it, the project as root parent.
		/// </summary>
		public void ReInitaliseRootParent(object rootParent)
		{
			this.rootParent = rootParent;
			this.reports.rootParent = rootParent;
			foreach (Report report in this.reports)
			{
				report.rootParent = rootParent;
				report.ReportItems.rootParent = rootParent;
				foreach (ReportItem item in report.ReportItems)
					item.ReInitaliseRootParent(rootParent);
			}
		}

		/// <summary>
		/// Points every report item of this style that works over time (report groups and group
		/// totals) at the project's time periods; saved files do not carry them.
		/// </summary>
		public void ReInitaliseTimePeriod(TimePeriod timePeriod, TimePeriods timePeriods)
		{
			foreach (Report report in this.reports)
				ReInitaliseTimePeriod(report.ReportItems, timePeriod, timePeriods);
		}

		private static void ReInitaliseTimePeriod(ReportItemCollection items, TimePeriod timePeriod, TimePeriods timePeriods)
		{
			foreach (ReportItem item in items)
			{
				IReportTime timed = item as IReportTime;
				if (timed != null)
					timed.SetTimePeriod(timePeriod, timePeriods);
				ReInitaliseTimePeriod(item.ReportItems, timePeriod, timePeriods);
			}
		}
		#endregion

		#region Meta-Data And Serialization
		protected ReportStyle(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			try
			{
				this.reportBy = (ReportTypeEnum)info.GetValue("ReportStyleReportBy", typeof(ReportTypeEnum));
			}
			catch (SerializationException err)
			{
				Console.WriteLine("Missing parameter : 'ReportStyle - ReportBy' : " + err.Message.ToString());
			}

			try
			{
				this.reports = (ReportCollection)info.GetValue("ReportStyleReports", typeof(ReportCollection));
			}
			catch (SerializationException err)
			{
				this.reports = new ReportCollection();
				Console.WriteLine("Missing parameter : 'ReportStyle - Reports' : " + err.Message.ToString());
			}
		}

		[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("ReportStyleReportBy", this.reportBy, typeof(ReportTypeEnum));
			info.AddValue("ReportStyleReports", this.reports, this.reports.GetType());
		}

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
			RegisterCollection(true, reports);
		}
		#endregion
	}

	/// <summary>
	/// The report styles of a project.
	/// </summary>
	[Serializable()]
	[Description("Contains the report styles of a project.")]
	[CategoryAttribute("Details")]
	public class ReportStyleCollection : BriveroBaseCollection
	{
		public ReportStyle this[int index]
		{
			get { return (ReportStyle)List[index]; }
		}

		public ReportStyleCollection()
		{
		}

		/// <summary>
		/// Gives every style, report and report item the project as root parent; saved files do not
		/// carry it.
		/// </summary>
		public void ReInitiateRootParent(Project project)
		{
			this.rootParent = project;
			foreach (ReportStyle style in List)
				style.ReInitaliseRootParent(project);
		}

		/// <summary>
		/// Points the report groups and group totals of every style at the project's time periods.
		/// </summary>
		public void ReInitiateTimePeiod(TimePeriod timePeriod, TimePeriods timePeriods)
		{
			foreach (ReportStyle style in List)
				style.ReInitaliseTimePeriod(timePeriod, timePeriods);
		}

		protected ReportStyleCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	/// <summary>
	/// The reports of a report style.
	/// </summary>
	[Serializable()]
	[Description("Contains the reports of a report style.")]
	[CategoryAttribute("Details")]
	public class ReportCollection : BriveroBaseCollection
	{
		public Report this[int index]
		{
			get { return (Report)List[index]; }
		}

		public ReportCollection()
		{
		}

		protected ReportCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
