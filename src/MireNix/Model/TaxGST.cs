/*
 * Holds a project's consumption-tax settings: a collection of dated rate profiles, seeded with one
 * 10% profile, and a collection of tax periods that is rebuilt whenever the reporting period
 * changes. Setting ReportingPeriod calls one of the Create...ReportingPeriods builders, each of
 * which asks before discarding existing periods and then clears them; the monthly, quarterly and
 * yearly builders then refill the collection from the current project's start and stop dates using
 * the parent's calendar. The setter then raises RecalculateTaxPeriod, recomputes the project's
 * cash flow and refreshes the shell. ReCreateMonthlyReportingPeriods only runs while that flag is
 * raised and lowers it after a successful rebuild. Both collections are registered with the base
 * class on construction and unregistered in the finalizer, and are serialized with the reporting
 * period under fixed keys.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Linq;
using System.Xml.Serialization;
using MireNix.Base;
using MireNix.Helper;
using Brivero.DCF.Model;
using Brivero.DCF;
using MireNix.Views;

namespace MireNix.Model
{
	/// <summary>
	/// Definition of Tax
	/// </summary>
	[Serializable()]
	[Description("Details about your current broad based consumption tax system on supply of goods and services.")]
	[Category("Settings")]
	[TypeConverter(typeof(BriveroDCFConverter))]
	public class TaxGST : BriveroBaseItemClass
	{
		/// <summary>
		/// Dated rate profiles; CurrentConsumptionRate asks this collection for the latest profile
		/// that applies to a given date.
		/// </summary>
		internal Brivero.DCF.Model.RateProfileCollection taxRates;
		internal Brivero.DCF.Model.TaxPeriodCollection taxPeriods;
		/// <summary>
		/// Starts as Quarterly to match the DefaultValue attribute on ReportingPeriod; the
		/// deserialization constructor overwrites it when the stored key is present.
		/// </summary>
		internal Brivero.DCF.ReportingPeriodsEnum reportingPeriod = Brivero.DCF.ReportingPeriodsEnum.Quarterly;
		/// <summary>
		/// Raised by the ReportingPeriod setter and lowered by ReCreateMonthlyReportingPeriods,
		/// which returns at once while it is false.
		/// </summary>
		internal bool RecalculateTaxPeriod;

		/// <summary>
		/// Creation of Tax
		/// </summary>
		public TaxGST()
		{
			// Failures are logged and shown to the user rather than thrown, so construction always
			// completes, though possibly with a collection left unset.
			try
			{
				description = CommonSettings.strTAXUNIT;

				// Create instance
				taxRates = new RateProfileCollection();

				// 10% GST base rate
				RateProfile profile = new RateProfile(new DateTime(2000, 7, 1), 0.1);
				profile.Description = CommonSettings.strTAXUNIT + " introduction";

				taxRates.Add(profile);
				taxPeriods = new TaxPeriodCollection();
				taxPeriods.Parent = this;

				// Passing true registers the collection with the base class; the finalizer passes
				// false for the same two collections.
				RegisterCollection(true, taxRates);
				RegisterCollection(true, taxPeriods);
			}
			catch (Exception ex)
			{
				Logger.Error("TaxGST", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// Builds the same initial state as the parameterless constructor.
		/// </summary>
		public TaxGST(int x)
		{
			try
			{
				description = CommonSettings.strTAXUNIT;

				// Create instance
				taxRates = new RateProfileCollection();

				// 10% GST base rate
				RateProfile profile = new RateProfile(new DateTime(2000, 7, 1), 0.1);
				profile.Description = CommonSettings.strTAXUNIT + " introduction";

				taxRates.Add(profile);
				taxPeriods = new TaxPeriodCollection();
				taxPeriods.Parent = this;

				RegisterCollection(true, taxRates);
				RegisterCollection(true, taxPeriods);
			}
			catch (Exception ex)
			{
				Logger.Error("TaxGST", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// Mirrors the constructors by unregistering both collections.
		/// </summary>
		~TaxGST()
		{
			RegisterCollection(false, taxRates);
			RegisterCollection(false, taxPeriods);
		}

		public RateProfileCollection TaxRates
		{
			get { return taxRates; }
		}
		[Category("Settings")]
		[Description("Defines taxation periods that will be used.")]
		[DefaultValue(ReportingPeriodsEnum.Quarterly)]
		public ReportingPeriodsEnum ReportingPeriod
		{
			get { return reportingPeriod; }
			set 
			{ 
				// The value is stored before the builder runs, so it changes even if the user
				// declines the builder's prompt; in that case the old periods are kept and the
				// rest of the setter still runs.
				reportingPeriod = value;
				switch (value)
				{
					case ReportingPeriodsEnum.Monthly:
						this.CreateMonthlyReportingPeriods();
						break;
					case ReportingPeriodsEnum.Quarterly:
						this.CreateQuarterlyReportingPeriods();
						break;
					case ReportingPeriodsEnum.Yearly:
						this.CreateYearlyReportingPeriods();
						break;
					default:
						// Any value other than the three fixed periods only clears the collection,
						// and the property grid of the active MDI child, which must be a
						// ViewProject for the cast to succeed, is refreshed.
						this.CreateUserDefinedReportingPeriods();
						((ViewProject)BriveroState.Shell.ActiveMdiChild).viewProjectEntry1.propertyGrid1.Refresh();
						break;
				}
				// Raised before Calculate so that a later call to ReCreateMonthlyReportingPeriods
				// rebuilds the periods.
				RecalculateTaxPeriod = true;
				BriveroState.Instance.CurrentProject.SetDiscountedCashFlow();
				this.Calculate();
				BriveroState.Shell.RefreshCurrentCashFlow();
				BriveroState.Shell.RefreshProjectWindows();
			}
		}
		public TaxPeriodCollection TaxPeriods
		{
			get { return taxPeriods; }
		}
		[Browsable(false)]
		public Calendar CalendarItem
		{
			// The parent must be a MasterProject, or the cast throws.
			get { return ((MasterProject)parent).calender; }
		}

		#region Tax

		/// <summary>
		/// Builds whole calendar years of months from the project start's year, then tops up month
		/// by month to the project stop. For a start of 15 Mar 2020 and a stop of 10 May 2022, the
		/// first pass makes Jan 2020 to Dec 2021 and the second makes Jan to May 2022.
		/// </summary>
		internal void CreateMonthlyReportingPeriods()
		{
			// Calculate values
			try
			{
				if (this.taxPeriods.Count > 0 && MessageBox.Show("Delete current tax periods entered?", "MireNix", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}
				this.taxPeriods.Clear();

				DateTime dt = BriveroState.Instance.CurrentProject.projectStart;
				// Only the years are compared, so a project inside one year gives 0; the loop
				// treats 0 as 1 so at least twelve months are made.
				int projectlength = BriveroState.Instance.CurrentProject.projectStop.Year - BriveroState.Instance.CurrentProject.projectStart.Year;
				DateTime paymentDate = DateTime.MinValue;

				// Project duration
				for (int i = 1; i <= (projectlength == 0 ? 1 : projectlength); i++) // check for zero difference
				{
					for (int j = 1; j <= 12; j++) // months
					{

						// Define month
						TaxPeriod taxPeriod = new TaxPeriod();
						taxPeriod.Description = "Month " + j.ToString();
						taxPeriod.Start = new DateTime(dt.Year, j, 1);
						taxPeriod.Stop = new DateTime(dt.Year, j, ((MasterProject)this.parent).calender.GetDaysInMonth(dt.Year, j));

						// Each month is lodged and paid on the 21st of the following month, with
						// December rolling into January of the next year.
						if (j == 12)
						{
							paymentDate = new DateTime(dt.Year + 1, 1, 21);
						}
						else
						{
							paymentDate = new DateTime(dt.Year, j + 1, 21);
						}
						taxPeriod.LodgementDate = paymentDate;
						taxPeriod.PaymentDate = paymentDate;
						// The refund is expected 14 days after lodgement, as read back through
						// TaxPeriod.RefundPaymentDate.
						taxPeriod.RefundPayment = 14;
						this.taxPeriods.Add(taxPeriod);
					}
					// Only dt's year is used by the inner loop, so its month and day don't affect
					// the periods.
					dt = dt.AddYears(1);
				}

				// The collection holds at least twelve periods here, so Max has a value.
				DateTime maxDate = this.taxPeriods.Cast<TaxPeriod>().Select(c => c.Stop).Max();

				if (BriveroState.Instance.CurrentProject.projectStop > maxDate)
				{
					// dt has already moved one year past the last full year, so the top-up starts
					// in its January.
					dt = new DateTime(dt.Year, 1, 1);
					DateTime projectStop = new DateTime(BriveroState.Instance.CurrentProject.projectStop.Year, BriveroState.Instance.CurrentProject.projectStop.Month, 1);

					for (int i = 0; i <= 10000; i++)
					{
						// The first pass uses dt unchanged, so January itself is included; each
						// later pass moves one month, stopping once the next month's first day is
						// past the stop month.
						int toIncrement = i == 0 ? 0 : 1;
						if (new DateTime(dt.AddMonths(toIncrement).Year, dt.AddMonths(toIncrement).Month, 1) > projectStop)
						{
							break;
						}
						dt = dt.AddMonths(toIncrement);
						// Define month
						TaxPeriod taxPeriod = new TaxPeriod();
						taxPeriod.Description = "Month " + dt.Month.ToString();
						taxPeriod.Start = new DateTime(dt.Year, dt.Month, 1);
						taxPeriod.Stop = new DateTime(dt.Year, dt.Month, ((MasterProject)this.parent).calender.GetDaysInMonth(dt.Year, dt.Month));

						// Same 21st-of-next-month rule as the first pass, written as one
						// expression.
						paymentDate = new DateTime(dt.Month == 12 ? dt.Year + 1 : dt.Year, dt.Month == 12 ? 1 : dt.Month + 1, 21);
						taxPeriod.LodgementDate = paymentDate;
						taxPeriod.PaymentDate = paymentDate;
						taxPeriod.RefundPayment = 14;
						this.taxPeriods.Add(taxPeriod);

					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error("TaxGST", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		/// <summary>
		/// Makes quarters starting in January, April, July and October of each year from the
		/// project start's year, and stops after adding the first quarter that ends after the
		/// project stop. For a stop of 10 May 2021, quarter 2 of 2021 ending 30 June is the last
		/// added.
		/// </summary>
		internal void CreateQuarterlyReportingPeriods()
		{
			// Calculate values
			try
			{
				if (this.taxPeriods.Count > 0 && MessageBox.Show("Delete current tax periods entered?", "MireNix", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}
				this.taxPeriods.Clear();
				// With no current project, the collection is left empty.
				if (BriveroState.Instance.CurrentProject != null)
				{

					DateTime dt = BriveroState.Instance.CurrentProject.projectStart;
					// Project duration
					for (int i = 1; i <= BriveroState.Instance.CurrentProject.projectStop.Year - BriveroState.Instance.CurrentProject.projectStart.Year + 1; i++)
					{

						int month = 0;

						for (int j = 1; j <= 4; j++) // quarter
						{
							// Maps quarter 2, 3 and 4 to start months 4, 7 and 10; quarter 1 falls
							// to the else branch as month 1.
							if (j == 2)
							{
								month = 4;
							}
							else if (j == 3)
							{
								month = 7;
							}
							else if (j == 4)
							{
								month = 10;
							}
							else
							{
								month = j;
							}

							DateTime start = new DateTime(dt.Year, month, 1);
							DateTime stop = new DateTime(dt.Year, month + 2, ((MasterProject)this.parent).calender.GetDaysInMonth(dt.Year, month + 2));
							// Define quarter
							TaxPeriod taxPeriod = new TaxPeriod();
							taxPeriod.Description = "Quarter " + j.ToString();
							taxPeriod.Start = start;
							taxPeriod.Stop = stop;

							DateTime payDate;
							// Payment falls on the 28th of the month after the quarter ends; for
							// quarter 4 that month would be 13, so it moves to February of the
							// next year.
							if (j == 4)
							{
								// February
								payDate = new DateTime(dt.Year + 1, 2, 28);
							}
							else
							{
								payDate = new DateTime(dt.Year, month + 3, 28);
							}

							taxPeriod.LodgementDate = payDate;
							taxPeriod.PaymentDate = payDate;
							taxPeriod.RefundPayment = 14;
							this.taxPeriods.Add(taxPeriod);
							if (stop > BriveroState.Instance.CurrentProject.projectStop)
							{
								// Setting i past the bound ends the outer year loop as well as
								// this inner one.
								i = 10000;
								break;
							}
						}
						dt = dt.AddYears(1);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error("TaxGST", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		/// <summary>
		/// Makes July-to-June years and stops after the first year that ends after the project
		/// stop. For a start of 1 Mar 2020 and a stop of 1 Jan 2022, it makes 2019/2020, 2020/2021
		/// and 2021/2022, each paid on 28 August after the year ends.
		/// </summary>
		internal void CreateYearlyReportingPeriods()
		{
			// Calculate values
			try
			{
				if (this.taxPeriods.Count > 0 && MessageBox.Show("Delete current tax periods entered?", "MireNix", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}
				this.taxPeriods.Clear();

				DateTime dt = BriveroState.Instance.CurrentProject.projectStart;
				// Project duration
				int x = BriveroState.Instance.CurrentProject.projectStop.Year - BriveroState.Instance.CurrentProject.projectStart.Year + 1;
				// Both brackets begin at the start year; the upper one is raised and the lower one
				// lowered before each use.
				int yearUpperBracket = dt.Year;
				int yearLowerBracket = dt.Year;

				for (int i = 0; i <= x; i++)
				{
					TaxPeriod taxPeriod = new TaxPeriod();
					// Set date for lodgement and payment
					DateTime payDate;
					// A start from July onward opens the first year on 1 July of the same year.
					if (dt.Month > 6)
					{
						// July to Jun
						yearUpperBracket = yearUpperBracket + 1;
						taxPeriod.Description = "Year " + (yearUpperBracket - 1).ToString() + "/" + yearUpperBracket.ToString();
						taxPeriod.Start = new DateTime(yearUpperBracket - 1, 7, 1);
						taxPeriod.Stop = new DateTime(yearUpperBracket, 6, 30);
						payDate = new DateTime(yearUpperBracket, 8, 28);
					}
					else
					{
						// Jan to June
						yearLowerBracket = yearLowerBracket - 1;
						taxPeriod.Description = "Year " + (yearLowerBracket).ToString() + "/" + (yearLowerBracket + 1).ToString();
						taxPeriod.Start = new DateTime(yearLowerBracket, 7, 1);
						taxPeriod.Stop = new DateTime(yearLowerBracket + 1, 6, 30);
						payDate = new DateTime(yearLowerBracket + 1, 8, 28);
						// A start in January to June opens the first year on the previous 1 July;
						// moving dt to July sends every later pass to the upper branch.
						dt = new DateTime(dt.Year, 7, 1);
					}

					taxPeriod.LodgementDate = payDate;
					taxPeriod.PaymentDate = payDate;
					taxPeriod.RefundPayment = 14;

					this.taxPeriods.Add(taxPeriod);

					if (taxPeriod.Stop > BriveroState.Instance.CurrentProject.projectStop)
					{
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error("TaxGST", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}
		/// <summary>
		/// Only clears the collection after confirmation; these periods are entered by hand.
		/// </summary>
		internal void CreateUserDefinedReportingPeriods()
		{
			// Define them manually
			try
			{
				if (this.taxPeriods.Count > 0 && MessageBox.Show("Delete current tax periods entered?", "MireNix", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					return;
				}

				this.taxPeriods.Clear();
			}
			catch (Exception ex)
			{
				Logger.Error("TaxGST", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}

		}
		/// <summary>
		/// Rebuilds months from January of start's year through the month containing stop. For a
		/// start of 10 Aug 2021 and a stop of 15 Feb 2022, it makes Jan 2021 to Feb 2022, fourteen
		/// periods, whose descriptions carry the year.
		/// </summary>
		internal void ReCreateMonthlyReportingPeriods(DateTime start, DateTime stop)
		{
			if (this.RecalculateTaxPeriod == false)
			{
				return;
			}
			// Calculate values
			try
			{
				this.taxPeriods.Clear();
				DateTime currentDate = new DateTime(start.Year, 1, 1);
				DateTime dt = currentDate;
				DateTime paymentDate = currentDate;

				// The do-while always adds at least one month, even when stop comes before start's
				// year.
				do
				{
					// Define month
					TaxPeriod taxPeriod = new TaxPeriod();
					taxPeriod.Description = dt.Year.ToString() + ": Month " + dt.Month.ToString();
					taxPeriod.Start = new DateTime(dt.Year, dt.Month, 1);
					taxPeriod.Stop = new DateTime(dt.Year, dt.Month, ((MasterProject)this.parent).calender.GetDaysInMonth(dt.Year, dt.Month));

					if (dt.Month == 12)
					{
						paymentDate = new DateTime(dt.Year + 1, 1, 21);
					}
					else
					{
						paymentDate = new DateTime(dt.Year, dt.Month + 1, 21);
					}
					taxPeriod.LodgementDate = paymentDate;
					taxPeriod.PaymentDate = paymentDate;
					taxPeriod.RefundPayment = 14;
					this.taxPeriods.Add(taxPeriod);

					dt = dt.AddMonths(1);
				} while (dt <= stop);

				// Lowered only after the rebuild succeeds; an exception skips this and leaves the
				// flag raised.
				RecalculateTaxPeriod = false;
			}
			catch (Exception ex)
			{
				Logger.Error("TaxGST", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		#endregion

		/// <summary>
		/// Returns the applicable consumption for a given date
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		public RateProfile CurrentConsumptionRate(DateTime date)
		{
			// Find latest
			return taxRates.LastestRateProfile(date);
		}

		#region System overrides

		/// <summary>
		/// String version
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The constructors set description to the tax unit text.
			return description.ToString();
		}

		#endregion

		#region Serialization / ISerializable

		public override string ClassName() { return "Tax"; }
		
		/// <summary>
		/// Create from stream
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected TaxGST(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{

			#region Tax Rates

			// REtrieve - Tax Rates 
			try
			{
				// A missing key is caught and written to the console, leaving the field without a
				// value.
				taxRates = (Brivero.DCF.Model.RateProfileCollection)info.GetValue("TaxGSTTaxRates", typeof(Brivero.DCF.Model.RateProfileCollection));
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'TaxGST - TaxRates' : " + e.Message.ToString());
			}
			try
			{
				taxPeriods = (Brivero.DCF.Model.TaxPeriodCollection)info.GetValue("TaxGSTTaxPeriods", typeof(Brivero.DCF.Model.TaxPeriodCollection));
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'TaxGST - TaxPeriods' : " + e.Message.ToString());
			}
			// REtrieve - ReportingPeriodsEnum 
			try
			{
				// Read back as an integer and cast, pairing with the enum value stored in
				// GetObjectData.
				reportingPeriod = (ReportingPeriodsEnum)info.GetInt32("TaxGSTReportingPeriodsEnum");
			}
			catch (SerializationException e)
			{
				Console.WriteLine("Missing parameter : 'TaxGST - ReportingPeriodsEnum' : " + e.Message.ToString());
			}
			#endregion
		}

		/// <summary>
		/// Generate data for serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The base state is stored first; the keys below must match those read by the
			// serialization constructor.
			base.GetObjectData(info, context);

			#region Tax RAtes

			// Store - Tax Rates 
			try
			{
				// A null collection makes GetType throw, which the general handler catches, so the
				// key is left out and is reported missing on load.
				info.AddValue("TaxGSTTaxRates", taxRates, taxRates.GetType());
			}
			catch (ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : 'TaxGST - TaxRates' : " + e.Message.ToString());
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception : 'TaxGST - TaxRates' : " + e.Message.ToString());
			}
			try
			{
				info.AddValue("TaxGSTTaxPeriods", taxPeriods, taxPeriods.GetType());
			}
			catch (ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : 'TaxGST - TaxPeriods' : " + e.Message.ToString());
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception : 'TaxGST - TaxPeriods' : " + e.Message.ToString());
			}

			// Store - ReportingPeriodsEnum
			try
			{
				// Reading the property getter has no side effects; only its setter rebuilds
				// periods.
				info.AddValue("TaxGSTReportingPeriodsEnum", ReportingPeriod);
			}
			catch (ArgumentNullException e)
			{
				System.Console.WriteLine("Argument null exception : 'TaxGST - ReportingPeriodsEnum' : " + e.Message.ToString());
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine("Exception : 'TaxGST - ReportingPeriodsEnum' : " + e.Message.ToString());
			}

			#endregion
		}

		/// <summary>
		/// Object has been deserialized
		/// </summary>
		/// <param name="sender"></param>
		public override void OnDeserialization(Object sender)
		{
			// No extra work after deserialization beyond the base class.
			base.OnDeserialization(sender);
		}

		#endregion
	}
}
