/*
 * Holds one project cost item: a Cost, a recurrence style, an account, task dates and a collection
 * of dated TransactionPeriod entries that is rebuilt from those. Most setters (Account,
 * Recurrence, task dates, Use, IsStockItem) end in Calculate(), whose OnCalculate override runs
 * CalculateCost. CalculateCost clears the periods and then books the whole cost on the project
 * start date or lets the recurrence style spread it over the task dates. Many members cast parent
 * to Project, so they expect the transaction to be attached to a Project. The cost, the recurrence
 * style and the period collection are registered with the base class on construction,
 * deserialization and after cloning, and unregistered before cloning or when replaced.
 */
namespace MireNix.Model 
{
using Base;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;

using Brivero.DCF;
using Brivero.DCF.Model;
using MireNix.Helper;
using MireNix.Ledger;
using MireNix.Views;

using Infragistics.Win.SchedulingControls;

using PlexityHide.GTP;
using System.Linq;

	/// <summary>
	/// Serializable through the SerializationInfo constructor and GetObjectData below. The period
	/// collection is not persisted and is rebuilt by calculation after loading.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(Base.BriveroDCFConverter))]
	public class Transaction:Base.BriveroBaseItemClass, Base.IInnerData
	{
		protected bool inserted = false;
		/// <summary>
		/// Backs Use. While false, CalculateCost empties the period collection and adds nothing
		/// back.
		/// </summary>
		protected bool display = true;
		/// <summary>
		/// Set on every Account assignment. Nothing in this class clears it.
		/// </summary>
		internal bool accountChanged = false;
		protected int arrayIndex = 0;
		protected int level;
		/// <summary>
		/// Inclusive calendar-day count from taskStart to taskStop: 1 Mar to 3 Mar is 3. A value of
		/// 0 makes CalculateCost book the whole amount as one period instead of spreading it.
		/// </summary>
		internal int taskDuration;
		protected string notes = null;

		/// <summary>
		/// Backs CostCentre. It is not written by GetObjectData, so a deserialized transaction has
		/// null here.
		/// </summary>
		internal string CostCentreCode = null;
		/// <summary>
		/// Selects which branch of CalculateCostWithRecurrence spreads the cost over time.
		/// </summary>
		internal RecurrenceStyleBase recurrenceStyle = null;

		internal DateTime taskStart;
		internal DateTime taskStop;

		internal Account account = null;
		internal Cost cost = null;

		protected GridNode ganttTask = null;

		/// <summary>
		/// Cleared and refilled on every CalculateCost run, so entries added from outside do not
		/// survive a recalculation.
		/// </summary>
		internal TransactionPeriodCollection transactionPeriods = null;

		/// <summary>
		/// Changes which dates the unit and S-curve branches use, so its setter recalculates.
		/// </summary>
		internal bool isStockItem = false;
		internal int lotArea = 0;

		public Transaction()
		{
			// The collection must exist before RegisterCollection below and before any
			// calculation, because CalculateCost reads Count without a null check.
			transactionPeriods = new TransactionPeriodCollection();

			cost = new CostDollar(); //Default
			cost.parent = this;
			// rootParent gets whatever parent holds at this point. The Cost setter,
			// OnDeserialization and AfterClone assign it again.
			cost.rootParent = parent;

			recurrenceStyle = new RecurrenceStyleFixed();
			recurrenceStyle.parent = this;

			//Tell the outside howto interprete the following external datasets in the base class
			RegisterCollection(true, transactionPeriods);
			Register(true, cost);
			Register(true, recurrenceStyle);
			
			// Default cost centre code for new transactions.
			CostCentre = "1021";
		}

		/// <summary>
		/// Unregisters the cost and the period collection when the object is finalized.
		/// </summary>
		~Transaction()
		{
			if (cost != null)
			{
				Register(false, cost);	// Tell the outside to no longer interpreted this dataset 
			}
			if (transactionPeriods !=null)
			{
				RegisterCollection(false, transactionPeriods); 
			}
		}

		[Browsable(false)]
		public bool TransactionAssigned
		{
			get { return inserted; }
			set { inserted = value; } 
		}

		[Browsable(false)]
		public int InsertIndex
		{
			get { return arrayIndex; }
			set { arrayIndex = value; }
		}

		/// <summary>
		/// Recalculates on every assignment, even when the value does not change.
		/// </summary>
		public bool IsStockItem
		{
			get { return isStockItem;}
			set
			{
				isStockItem = value;
				Calculate();
			}
		}

		public int LotArea
		{
			get { return lotArea; }
			set { lotArea = value; }
		}

		/// <summary>
		/// Moves this transaction between account transaction lists.
		/// </summary>
		[TypeConverter(typeof(Base.AccountDropDownConverter))]
		public Account Account
		{
			get { return account; }
			set
			{
				// Removal from the old list happens before the comparison, so assigning the same
				// account removes the transaction and adds it again.
				if (account != null) account.Transactions.Remove(this);
				bool b = account != value;
				account = value;
				if (account != null && account.Transactions != null) account.Transactions.Add(this);
				accountChanged = true;
				// A recalculation runs only when the account reference actually changed.
				// accountChanged is still set for the same account.
				if (b) Calculate();
			}
		}

		public string CostCentre
		{
			get { return CostCentreCode; }
			set { CostCentreCode = value; }
		}

		[Browsable(false)]
		public int Level
		{
			get { return level; }
			set { level = value; }
		}

		/// <summary>
		/// Replacing the cost unregisters the old one, registers the new one and rebuilds periods
		/// through CalculateCost rather than through the full Calculate. The value must not be
		/// null, because its parent fields are set right away.
		/// </summary>
		public Cost Cost
		{
			get { return cost; }
			set
			{
				double amount = 0;

				if (cost != null)
				{
					Register(false, cost);

					// carry the dollar amount over from one dollar cost to the next:
					if (value is CostDollar && cost is CostDollar)
					{
						// Only a dollar-to-dollar swap keeps the amount. Any other pairing starts
						// the new cost from its own value.
						amount = ((CostDollar)cost).Dollar;
						((CostDollar)value)._dollar = amount;
					}
				}
				cost = value;  
				Register(true, cost);  
				cost.parent = this;
				cost.rootParent = parent;

				CalculateCost();

				// Because the cost is now a Capitalisation Rate, the Recurrence setter keeps the
				// current style even though null is passed. It re-parents and re-registers that
				// style and runs Calculate, so nothing is cleared.
				if (cost.ToString() == "Capitalisation Rate") Recurrence = null;
			}
		}

		/// <summary>
		/// While the cost's text is "Capitalisation Rate", the passed value is ignored and the
		/// existing style stays. For any other cost, the old style is detached and the value must
		/// be non-null, because its parent is set next.
		/// </summary>
		[Category("Details"),
		Description("Determines how the system calculates spreading dollar amounts over time.")]
		public RecurrenceStyleBase Recurrence
		{
			get { return recurrenceStyle; }
			set
			{
				if (!cost.ToString().Equals("Capitalisation Rate"))
				{
					if (recurrenceStyle != null)
					{
						recurrenceStyle.parent = null;
						Register(false, recurrenceStyle);
					}
					recurrenceStyle = value;
				}
				recurrenceStyle.parent = this;
				Register(true, recurrenceStyle);

				Calculate();
			}
		}

		[Category("Details"),
		Description("Enter the amount of this transaction base in details supplied."),
		TypeConverter(typeof(Base.BriveroDCFConverter))]
		public TransactionPeriodCollection TransactionPeriods
		{
			get { return transactionPeriods; }
		}

		[Category("Details"),
		Description("Enter notes for this items")]
		public string Notes
		{
			// An empty note is replaced with a new GUID string and stored. After the first read,
			// Notes is never empty, and a later read returns the same GUID.
			get
			{
				if (string.IsNullOrEmpty(notes)) notes = Guid.NewGuid().ToString();
				return notes;
			}
			set
			{
				// Signals a text change only. No recalculation runs for notes.
				notes = value;
				TextItemChanged();
			}
		}

		[Category("Details"),
		Description("Should this item be displayed within this report"), DefaultValue(true)]
		public bool Use
		{
			get { return display; }
			// Turning this off recalculates to an empty period collection.
			set
			{
				display = value;
				Calculate();
			}
		}

		[Browsable(false)]
		public bool IsTaskStartLinked
		{
			get
			{
				bool result = false;
				// Returns false for a parent that is not a Project. Otherwise it asks the project
				// with false; IsTaskStopLinked asks with true.
				if (parent is MireNix.Base.Project)
				{
					result = ((MireNix.Base.Project)parent).LinkPresent(this, false);
				}
				return result;
			}
		}

		[Category("Timing"),
		Description("Start date for this task.")]
		public DateTime TaskStart
		{
			get { return taskStart; }
			set
			{
				// The setter ignores an unchanged date, a start linked through the project, and
				// DateTime.MinValue.
				if (value == taskStart) return;

				if (!IsTaskStartLinked && value != DateTime.MinValue)
				{
					int newDuration = 0;

					// Range is checked against BriveroState's current project, not against parent.
					if (!(BriveroState.Instance.CurrentProject.projectStart <= value && value <= BriveroState.Instance.CurrentProject.projectStop))
					{
						BriveroState.MessageDisplay.ErrorMessage("The transaction date is outside the Project Start and Stop dates");
						// An out-of-range date falls back to the current start. The rest still
						// runs, so the shift is zero, the stop is recomputed from the duration,
						// and a recalculation happens.
						value = taskStart;
					}

					if (Recurrence is RecurrenceStyleIrregular)
					{
						// Irregular payments move with the start. Moving the start from 1 Mar to
						// 11 Mar moves every period and every irregular item 10 days later.
						double diffInDays =   (value - taskStart).TotalDays;
						foreach (TransactionPeriod tp in this.transactionPeriods) {
							tp.PaymentDate = tp.PaymentDate.AddDays(diffInDays);
						}
						var ri = ((RecurrenceStyleIrregular)this.Recurrence).IrregularItems;
						foreach (IrregularBase ib in ri) {
							ib.paymentDate = ib.paymentDate.AddDays(diffInDays);
						}
				    }

					taskStart = value;
					if (taskDuration > 0) newDuration = taskDuration - 1;
					// The stop keeps the inclusive duration. With a duration of 5 and a start of
					// 11 Mar, the stop becomes 15 Mar. A duration of 0 puts the stop on the start.
					taskStop = taskStart.AddDays(newDuration);

					DateItemChanged();
					Calculate();
				}
			}
		}

		[Browsable(false)]
		public bool IsTaskStopLinked
		{
			get
			{
				bool result = false;
				if (parent is MireNix.Base.Project)
				{
					result = ((MireNix.Base.Project)parent).LinkPresent(this, true);
				}
				return result;
			}
		}

		[Category("Timing"),
		Description("End date for this task.")]
		public DateTime TaskStop
		{
			get { return taskStop; }
			set
			{
				TimeSpan ts = value - taskStart;
				// Rejects a stop more than 36500 days after the start. The message shows the
				// latest allowed date, and nothing is changed.
				if (ts.TotalDays > 36500)
				{
					DateTime dt = taskStart.AddDays(36500);
					MessageBox.Show("Please enter a duration value less than " + dt.ToString("dd/MM/yyyy") + " days", "MireNix", MessageBoxButtons.OK, MessageBoxIcon.Error);

					return;
				}

				if (value == taskStop) return;
				
				if (value != DateTime.MinValue)
				{

					if (!(BriveroState.Instance.CurrentProject.projectStart <= value && value <= BriveroState.Instance.CurrentProject.projectStop))
					{
						BriveroState.MessageDisplay.ErrorMessage("The transaction date is outside the Project Start and Stop dates");
						// An out-of-range stop reverts to the current stop. The duration is still
						// recomputed from it, and a recalculation still runs.
						value = taskStop;
					}

					taskStop = value;

					TimeSpan duration = value.Subtract(taskStart);
					// Inclusive day count: a start of 1 Mar and a stop of 3 Mar give 3. A stop
					// before the start gives a small or negative count: 3 Mar to 1 Mar gives -1.
					taskDuration = (int)duration.TotalDays + 1;

					DateItemChanged();
					Calculate();
				}
			}
		}

		[Category("Timing"),
		Description("Duration expected for this task in days.")]
		public int TaskDuration
		{
			get { return taskDuration; }
			set
			{
				try
				{
					if (value > 36500)
					{
						MessageBox.Show("Please enter a duration value less than 36,500 days", "MireNix", MessageBoxButtons.OK, MessageBoxIcon.Error);

						return;
					}

					// Unlike the date setters, an out-of-range result returns without changing
					// anything.
					if (value == taskDuration) return;
					
					Int32 add = 0;
					
					// The project-range check uses the stop the new duration would give from the
					// start.
					DateTime dt = taskStart.AddDays(Math.Max(value - 1, 0));
					
					if (!(BriveroState.Instance.CurrentProject.projectStart <= dt && dt <= BriveroState.Instance.CurrentProject.projectStop))
					{
						BriveroState.MessageDisplay.ErrorMessage("The transaction date is outside the Project Start and Stop dates");
						return;
					}
					else
					{
						// Negatives are clamped only after the range check. For -3, dt equals the
						// start, the stored duration becomes 0, and the stop equals the start.
						if (value < 0) { value = 0; }
						if (value > 0) { add = value - 1; }
					}
					
					taskDuration = value;
					// A duration of 10 puts the stop 9 days after the start.
					taskStop = taskStart.AddDays(add);
					
					DateItemChanged();
					Calculate();
				}
				catch (Exception e)
				{
					// Any failure in the checks or in the recalculation is shown to the user
					// rather than rethrown.
					MessageBox.Show("Error while calculating total: \r\r" + e.Message);
				}
			}
		}

		[Browsable(false)]
		public Double ActualTaskDuration
		{
			// Plain difference, one less than taskDuration for whole-day dates: 1 Mar to 3 Mar
			// gives 2.0.
			get { return taskStop.Subtract(taskStart).TotalDays; }
		}

		[Category("Timing"),
		Description("Duration expected for this task in days from transaction start to project stop.")]
		private Int64 DurationToProjectStop
		{
			get
			{
				// Counts working days from this transaction's start to the project's stop using
				// the parent project's WorkingWeek.
				return ((Base.Project)parent).WorkingWeek.GetWorkingDays(taskStart, ((Base.Project)parent).projectStop);
			}
		}

		[Category("Timing"),
		Description("Gantt time line link."),
		TypeConverter(typeof(Base.TaskDropDownConverter))]
		public GridNode GanttTask
		{
			get { return ganttTask; }
			set
			{
				// The node is stored before its time item is read, so a failed extraction leaves
				// the new node set with the old dates.
				ganttTask = value;
				try
				{
					TimeItem ti = Views.Extension.ExtractTimeItem(value, 0, 0);
					TimeSpan resetTime = new TimeSpan(1, 0, 0, 0, 0);
					// Writes the fields directly and skips the range and link checks of the
					// TaskStart and TaskStop setters.
					taskStart = ti.Start;
					// The stop is the time item's stop less one day. The duration is the item's
					// Duration() in whole days plus one.
					taskStop = ti.Stop.Subtract(resetTime);
					taskDuration = (int)ti.Duration().TotalDays + 1;
					Calculate();
				}
				catch (InvalidCastException g)
				{
					Logger.Error("PlexityHide.GTP.GridNode Node", g);
					Base.BriveroState.MessageDisplay.ErrorMessage(g.Message);
				}
				catch (Exception ex)
				{
					Logger.Error("PlexityHide.GTP.GridNode Node", ex);
					Base.BriveroState.MessageDisplay.ErrorMessage(ex.Message);
				}
			}
		}

		[Category("Timing"),
		Description("Actual working time between start to end date specified.")]
		public Int64 WorkingDuration
		{
			get
			{
				// Returns zero when the duration is zero or negative. Otherwise it counts working
				// days between start and stop by the parent's week.
				if (taskDuration > 0)
				{
					return ((Base.Project)parent).WorkingWeek.GetWorkingDays(taskStart, taskStop);
				}
				return 0;
			}
		}

		[Browsable(false)]
		public Int64 WeeklyDuration
		{
			get
			{
				if (taskDuration > 0)
				{
					// Counts week days rather than working days, using the same zero rule as
					// WorkingDuration.
					return ((Base.Project)parent).WorkingWeek.GetWeekDays(taskStart, taskStop);
				}
				return 0;
			}
		}

		[Browsable(false)]
		public Int64 ActualWorkingWeekDuration
		{
			get
			{
				// Reads the project's working-week total, independent of this transaction's dates.
				return ((Base.Project)parent).workingWeek.TotalWorkingDays;
			}
		}

		public override void AfterParentSet()
		{
			try
			{
				// Attaching to a Project resets the dates to a single day at the project start,
				// with a duration of 0. Dates set before attachment are overwritten.
				if (parent is MireNix.Base.Project)
				{
					Project p = (Project)parent;

					taskStart = p.ProjectStarts;
					taskDuration = 0;
					// AddMonths(0) leaves the stop equal to the start.
					taskStop = taskStart.AddMonths(taskDuration);
				}
			}
			catch (Exception ex)
			{
				Logger.Error("Transaction", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		public override void OnCalculate()
		{
			try
			{
				// TransactionSystem instances skip both the period rebuild and the base
				// calculation.
				if (this is TransactionSystem)
				{
					return;
				}

				// The log label drops everything from the first "~" on: "Rent~2" logs as
				// "Transaction Rent".
				string msg = "Transaction " + (description.Contains("~") ? description.Substring(0, description.IndexOf('~')) : description);
                
				Console.WriteLine(msg + " - Start: Method - OnCalculate()");
				// Periods are rebuilt before the base calculation runs.
				CalculateCost();
				base.OnCalculate();
				Console.WriteLine(msg + " - Stop ------------------------");
			}
			catch (Exception ex)
			{
				Logger.Error("Transaction", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		internal void CalculateCost()
		{
			try
			{
				if (transactionPeriods.Count > 0)
				{
					// Clearing first means a hidden transaction ends with no periods rather than
					// stale ones.
					transactionPeriods.Clear();
				}

				if (!display) 
				{
					return;
				}

				// A positive duration spreads the cost by recurrence. A zero or negative duration
				// books Total() once at the project start.
				if (this.taskDuration >= 1)
				{
					this.CalculateCostWithRecurrence();
				}
				else
				{
					this.CreateSingelTransactionPeriod(this.cost);
				}
			}
			catch (Exception ex)
			{
				Logger.Error("Transaction", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// Spreads c.Total() evenly over working days. A total of 1000 across 4 working days adds
		/// 250 on each of them. The consumption type comes from this.cost, which must be a
		/// CostDollar.
		/// </summary>
		public void CreateNodeTransactionPeriods(Cost c)
		{
			Int64 durationInDays = this.WorkingDuration;

			decimal amountPerDay = new decimal();

			// amountPerDay stays 0 when there are no working days in the duration.
			if (durationInDays != 0)
			{
				amountPerDay = (c.Total() / durationInDays);
			}

			DateTime workingDate = taskStart;
			TimeSpan difference = taskStop.Subtract(taskStart);

			ConsumptionTypeEnum x = ((CostDollar)this.cost).ConsumptionTax;

			TaxGST gst = ((Project)this.parent).ConsumptionTax;

			try
			{
				// Walks every calendar day from start to stop inclusive and adds entries only on
				// working days. The do-while runs once even when the stop is before the start.
				do
				{
					if (((Project)parent).WorkingWeek.IsWorkingDay(workingDate))
					{
						transactionPeriods.AddTransaction(gst, workingDate, amountPerDay, x);
					}
					workingDate = workingDate.AddDays(1);
					difference = taskStop.Subtract(workingDate);
				}
				while (difference.TotalDays >= 0);
			}
			catch (Exception ex)
			{
				Logger.Error("Transaction", ex);
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Books the whole total as one period dated at the project start, not at the task start.
		/// </summary>
		public void CreateSingelTransactionPeriod(Cost c)
		{
			try
			{
				decimal tmpValue = c.Total();

				DateTime workingDate = ((Project)parent).ProjectStarts;

				ConsumptionTypeEnum x = ConsumptionTypeEnum.None;
				// Only a dollar cost carries a consumption tax type here. Other costs use None.
				if (cost is CostDollar)
				{
					x = ((CostDollar)cost).ConsumptionTax;
				}

				TaxGST gst = ((Project)parent).ConsumptionTax;

				transactionPeriods.AddTransaction(gst, workingDate, tmpValue, x);
			}
			catch (Exception ex)
			{
				Logger.Error("Transaction", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		public void CalculateCostWithRecurrence()
		{
			try
			{
				Project p = (Project)parent;
				DateTime projectStop = p.projectStop;

				TaxGST gst = p.ConsumptionTax;

				ConsumptionTypeEnum cte = ConsumptionTypeEnum.None;
				if (this.cost is CostDollar)
				{
					cte = ((CostDollar)cost).ConsumptionTax;
				}
				if (this.cost is CostCapitalisationRate)
				{
					cte = ((CostCapitalisationRate)cost).ConsumptionTax;
				}

				Week week = p.WorkingWeek;

				if (this.recurrenceStyle is RecurrenceStyleFixed)
				{
					// Capitalisation-rate and duty costs with relationships take their window from
					// related plain Transaction objects. The cast to CostPercentageOf assumes both
					// cost types derive from it.
					if ((this.cost is CostCapitalisationRate || this.cost is CostDutyCalculation) && ((CostPercentageOf)this.cost).Relationships.Count > 0)
					{
						DateTime ccrStart = this.taskStart;
						DateTime ccrEnd = this.taskStop;

						// An exact type-name match is used, so subclasses of Transaction are not
						// counted.
						List<Transaction> ccrSubTransactions = ((CostPercentageOf)this.cost).Relationships.ToArray().Where(c => { return c.GetType().Name == "Transaction"; }).Cast<Transaction>().ToList();
						if (ccrSubTransactions.Count > 0)
						{
							// The window runs from the earliest related start to the latest
							// related stop. With no related transactions, it falls back to this
							// transaction's own dates.
							ccrStart = ccrSubTransactions.Min(c => { return c.taskStart; });
							ccrEnd = ccrSubTransactions.Max(c => { return c.taskStop; });
						}

						if (((RecurrenceStyleFixed)this.recurrenceStyle).CostRecurrence is CostRecurrenceRange)
						{
							if (this.Cost is CostDutyCalculation)
							{
								// The transaction's own style is replaced for each related
								// transaction and restored after the loop.
								RecurrenceStyleBase old = this.recurrenceStyle;

								foreach (Object o in ((CostDutyCalculation)this.Cost).Relationships)
								{
									if (o is Transaction)
									{
										if (((CostDutyCalculation)this.Cost).DutyCalculation == null)
										{
											new TaxDutyManager();
										}

										decimal inAmount = ((Transaction)o).Cost.Total() * ((CostDutyCalculation)this.Cost).Percentage;

										// Uses the related transaction's fixed style itself when
										// it has one. Otherwise it uses a new fixed style, whose
										// pattern is cast to RecurrenceEveryMonth below.
										this.recurrenceStyle = ((Transaction)o).recurrenceStyle is RecurrenceStyleFixed ? ((Transaction)o).recurrenceStyle : new RecurrenceStyleFixed();

										// A new style's monthly day follows the related item. For
										// an irregular item, it is the day of that transaction's
										// start. For an S-curve, it is its monthly EveryDay, or 1
										// when that pattern is not monthly.
										if (((Transaction)o).recurrenceStyle is RecurrenceStyleIrregular)
										{
											((RecurrenceEveryMonth)((RecurrenceStyleFixed)this.recurrenceStyle).CostRecurrence.Timing.Pattern).EveryDay = ((Transaction)o).taskStart.Day;
										}
										else if (((Transaction)o).recurrenceStyle is RecurrenceStyleSCurve)
										{
											int myday = 1;

											if (((RecurrenceStyleSCurve)((Transaction)o).recurrenceStyle).CostRecurrence.Timing.Pattern as RecurrenceEveryMonth != null)
											{
												myday = ((RecurrenceEveryMonth)((RecurrenceStyleSCurve)((Transaction)o).recurrenceStyle).CostRecurrence.Timing.Pattern).EveryDay;
											}
											((RecurrenceEveryMonth)((RecurrenceStyleFixed)this.recurrenceStyle).CostRecurrence.Timing.Pattern).EveryDay = myday;
										}

										((RecurrenceStyleFixed)this.recurrenceStyle).CalculateRecurrenceFixed(
											week,
											((Transaction)o).taskStart,
											((Transaction)o).taskStop,
											projectStop,
											transactionPeriods,
											gst,
											cte,
											p.dayOfTheWeek,
											new ArrayList(ccrSubTransactions),
											Convert.ToDecimal(((CostPercentageOf)this.cost).Percentage),
											this
										);// Capitalisation Rate/Cost Recurrence = Range


									}
								}

								this.recurrenceStyle = old; //Reset Transaction recurrence
							}
							else
							{
								// The plain capitalisation rate spreads over the combined window
								// with the cost's percentage and the related transactions.
								decimal totalAmount = this.cost.Total();

								((RecurrenceStyleFixed)this.recurrenceStyle).CalculateRecurrenceFixed(
									week,
									ccrStart,
									ccrEnd,
									projectStop,
									transactionPeriods,
									gst,
									cte,
									p.dayOfTheWeek,
									new ArrayList(ccrSubTransactions),
									Convert.ToDecimal(((CostPercentageOf)this.cost).Percentage),
									this
								); // Capitalisation Rate/Cost Recurrence = Range
							}
						}
						else if (((RecurrenceStyleFixed)this.recurrenceStyle).CostRecurrence is CostRecurrenceRatePerUnit)
						{
							decimal subtotal = this.cost.Total();
							((RecurrenceStyleFixed)this.recurrenceStyle).CalculateRecurrenceFixed(
								week,
								subtotal,
								ccrStart,
								ccrEnd,
								projectStop,
								transactionPeriods,
								gst,
								cte,
								p.dayOfTheWeek
							);
						}
					} //--- if Capitalisation Rate
					else
					{
						if (this.cost is CostUnit && this.cost.TotalUnitNumber() > 0)
						{
							bool includeStockItem = true;
							CostRecurrenceBase stdRecur = ((RecurrenceStyleFixed)this.Recurrence).CostRecurrence;

							// A rate-per-unit recurrence always takes the first branch, even for a
							// stock item.
							includeStockItem = stdRecur is CostRecurrenceRatePerUnit;

							// Non-stock items, rate-per-unit recurrences, and stock items with
							// even spread and IsSpreadApplyUnit 1 are spread over the task dates.
							if (!this.IsStockItem || includeStockItem ||(this.IsStockItem && stdRecur is CostRecurrenceSpreadEvenly && ((CostRecurrenceSpreadEvenly)stdRecur).IsSpreadApplyUnit == 1))
							{
								decimal subtotal = this.cost.Total();

								((RecurrenceStyleFixed)this.recurrenceStyle).CalculateRecurrenceFixed(
									week,
									subtotal,
									taskStart,
									taskStop,
									projectStop,
									transactionPeriods,
									gst,
									cte,
									p.dayOfTheWeek,
									this.cost.TotalUnitNumber()
								);
							}
							else if (this.IsStockItem && stdRecur is CostRecurrenceSpreadEvenly && ((CostRecurrenceSpreadEvenly)stdRecur).IsSpreadApplyUnit == 0)
							{
								// A stock item with even spread and IsSpreadApplyUnit 0 books the
								// whole amount in the window from TaskStop to TaskStop. A stock
								// item with any other recurrence gets no periods.
								decimal subtotal = this.cost.Total();
								((RecurrenceStyleFixed)this.recurrenceStyle).CalculateRecurrenceFixed(
									week,
									subtotal,
									this.TaskStop,
									this.TaskStop,
									projectStop,
									transactionPeriods,
									gst,
									cte,
									p.dayOfTheWeek,
									this.cost.TotalUnitNumber()
								);
							}
						}
						else
						{
							// Both branches below take cost.Total(), so area and other costs are
							// spread the same way.
							decimal subtotal = new decimal();

							if (this.cost is CostArea)
							{
								subtotal = this.cost.Total();
							}
							else
							{
								decimal totalAmount = this.cost.Total();
								subtotal = totalAmount;
							}

							((RecurrenceStyleFixed)this.recurrenceStyle).CalculateRecurrenceFixed(
								week,
								subtotal,
								taskStart,
								taskStop,
								projectStop,
								transactionPeriods,
								gst,
								cte,
								p.dayOfTheWeek,
								this.cost.TotalUnitNumber()
							);
						}
					}
				}
				else if (this.recurrenceStyle is RecurrenceStyleSCurve)
				{
					// Passed as paymentRequired. It stays 0 for non-duty costs and for duty costs
					// without a duty calculation.
					int elapsedStartDays = 0;	
					
					if (this.Cost is CostDutyCalculation)
					{
						if (((CostDutyCalculation)this.Cost).DutyCalculation == null)
						{
							elapsedStartDays = 0;
						}
						else
						{
							// Only the first DutyEffectiveness entry is read.
							elapsedStartDays = ((CostDutyCalculation)this.Cost).DutyCalculation.DutyEffectiveness.Count > 0 ? ((CostDutyCalculation)this.Cost).DutyCalculation.DutyEffectiveness[0].PaymentRequired : 0;
						}


						RecurrenceStyleBase old = this.recurrenceStyle;

						foreach (Object o in ((CostDutyCalculation)this.Cost).Relationships)
						{
							if (o is Transaction)
							{
								TaxDutyManager tdm = ((CostDutyCalculation)this.Cost).DutyCalculation ?? new TaxDutyManager();

								// The related total is multiplied by Percentage as stored. With
								// 200000 and 0.05, 10000 is handed to DutyCalculation along with
								// this transaction's start.
								decimal inAmount = ((Transaction)o).Cost.Total() * ((CostDutyCalculation)this.Cost).Percentage;

								this.recurrenceStyle = ((Transaction)o).recurrenceStyle is RecurrenceStyleSCurve ? ((Transaction)o).recurrenceStyle : new RecurrenceStyleSCurve();

								if (((Transaction)o).recurrenceStyle is RecurrenceStyleIrregular)
								{
									((RecurrenceEveryMonth)((RecurrenceStyleSCurve)this.recurrenceStyle).CostRecurrence.Timing.Pattern).EveryDay = ((Transaction)o).taskStart.Day;
								}
								else if (((Transaction)o).recurrenceStyle is RecurrenceStyleFixed)
								{
									int myday = 1;

									if (((RecurrenceStyleFixed)((Transaction)o).recurrenceStyle).CostRecurrence.Timing.Pattern as RecurrenceEveryMonth != null)
									{
										myday = ((RecurrenceEveryMonth)((RecurrenceStyleFixed)((Transaction)o).recurrenceStyle).CostRecurrence.Timing.Pattern).EveryDay;
									}
									((RecurrenceEveryMonth)((RecurrenceStyleSCurve)this.recurrenceStyle).CostRecurrence.Timing.Pattern).EveryDay = myday;
								}

								((RecurrenceStyleSCurve)this.recurrenceStyle).CalculateRecurrenceSCurve(
									week, tdm.DutyCalculation(inAmount, taskStart), ((Transaction)o).taskStart, ((Transaction)o).taskStop, projectStop, transactionPeriods, gst, cte, p.dayOfTheWeek, paymentRequired: elapsedStartDays
								);
							}
						}

						this.recurrenceStyle = old; //Reset Transaction recurrence
					}
					else
					{
						((RecurrenceStyleSCurve)this.recurrenceStyle).CalculateRecurrenceSCurve(
							week, cost.Total(), this.IsStockItem ? this.taskStop : this.taskStart, this.taskStop, projectStop, transactionPeriods, gst, cte, p.dayOfTheWeek, paymentRequired: elapsedStartDays
						);
					}
				}
				else if (this.recurrenceStyle is RecurrenceStyleTakeUpRate)
				{
					((RecurrenceStyleTakeUpRate)this.recurrenceStyle).CalculateTakeupRate(
						cost.Total(), this.taskStart, projectStop, transactionPeriods, gst, cte, p.dayOfTheWeek
					);
				}
				else if (this.recurrenceStyle is RecurrenceStyleIrregular)
				{
					var irregular = ((RecurrenceStyleIrregular)this.recurrenceStyle).IrregularItems;

					decimal inAmount = this.cost.Total();

					Decimal quantity = new decimal();
					// Only unit costs pass a quantity. Others pass 0.
					if (this.cost is CostUnit)
					{
						quantity = this.cost.TotalUnitNumber();
					}

					((RecurrenceStyleIrregular)this.recurrenceStyle).CalculateRecurrenceIrregular(
						week, inAmount, this.taskStart, this.taskStop, projectStop, transactionPeriods, gst, cte, p.dayOfTheWeek, quantity
					);

					// Irregular payments may fall outside the old dates, so start, stop and
					// duration are re-derived from the new periods.
					SyncStartEndFromTransactionPeriods();
				}
				else if (this.recurrenceStyle is RecurrenceStyleLease)
				{
					((RecurrenceStyleLease)this.recurrenceStyle).CalculateRecurrenceLease(week, cost.Total(), this.taskStart, this.taskStop, projectStop, transactionPeriods, gst, cte, p.dayOfTheWeek);
				}

				// Rounding to whole units is applied only when no escalation is set.
				if (this.Recurrence.costEscalation as CostEscalationNotRequired != null)
				{
					// A style outside these five, such as the plain RecurrenceStyleBase that
					// OnDeserialization may create, skips rounding. It also adds no periods above.
					bool isIncludeRoundingBalance = this.recurrenceStyle is RecurrenceStyleFixed ||
						this.recurrenceStyle is RecurrenceStyleSCurve ||
						this.recurrenceStyle is RecurrenceStyleTakeUpRate ||
						this.recurrenceStyle is RecurrenceStyleIrregular ||
						this.recurrenceStyle is RecurrenceStyleLease;
					if (isIncludeRoundingBalance)
					{
						// Remove fraction and pop the left into the last transaction item.
						if (this.transactionPeriods != null && this.transactionPeriods.Count > 1)
						{
							decimal totalWithoutFractionPart = 0;
							// The target total is rounded to cents before any period is altered.
							decimal periodsTotal = Math.Round(this.transactionPeriods.Total(), 2);

							for (int i = 0; i < this.transactionPeriods.Count - 1; i++)
							{
								// Midpoints round away from zero: 2.5 becomes 3 and -2.5 becomes
								// -3.
								this.transactionPeriods[i].paymentAmount = Math.Round(this.transactionPeriods[i].paymentAmount, 0, MidpointRounding.AwayFromZero);
								totalWithoutFractionPart = totalWithoutFractionPart + Math.Round(this.transactionPeriods[i].paymentAmount, 0, MidpointRounding.AwayFromZero);
							}

							// The last period absorbs the difference between the periods' own total
							// (to the cent) and the rounded earlier periods, so the periods still sum
							// to what they came to: three periods of 333.3333 become 333, 333 and
							// 334. A lease's rents or irregular payments that do not come to
							// cost.Total() keep their own total.
							this.transactionPeriods[this.transactionPeriods.Count - 1].paymentAmount = periodsTotal - totalWithoutFractionPart;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error("Transaction", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		/// <summary>
		/// Adds one period at the loan period's start with no consumption tax type. It appends
		/// without clearing, so the next CalculateCost discards these entries.
		/// </summary>
		public void CreateFinanceTransactionPeriods(LoanPeriod lp, FinanceInclusionEnum financeInclusion)
		{
			Decimal value = new Decimal();
			switch (financeInclusion)
			{
				case FinanceInclusionEnum.Interest:
					value = lp.interestAmount;
					break;
				case FinanceInclusionEnum.Fees:
					value = lp.feesOtherAmount;
					break;
				case FinanceInclusionEnum.Repayments:
					value = lp.repaymentAmount;
					break;
				case FinanceInclusionEnum.InterestPlusFees:
					value = (lp.interestAmount + lp.feesOtherAmount);
					break;
				case FinanceInclusionEnum.InterestPlusRepayments:
					value = (lp.interestAmount + lp.repaymentAmount);
					break;
				case FinanceInclusionEnum.RepaymentsPlusFees:
					value = (lp.feesOtherAmount + lp.repaymentAmount);
					break;
				case FinanceInclusionEnum.All:
					value = (lp.interestAmount + lp.feesOtherAmount + lp.repaymentAmount);
					break;
			}

			// A zero amount, or an inclusion value not listed in the switch, adds nothing.
			if (value != (Decimal)0)
			{
				try {
					ConsumptionTypeEnum cte = ConsumptionTypeEnum.None;

					TaxGST gst = ((Project)parent).ConsumptionTax;

					transactionPeriods.AddTransaction(gst, lp.start, value, cte);
				}
				catch (Exception ex)
				{
					Logger.Error("Transaction", ex);
					BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				}
			}
		}

		public void ReCalculate()
		{
			// Public entry point for the base calculation.
			Calculate();
		}

		public override string ToString()
		{
			return description.ToString();
		}

		public override string ClassName()
		{
			return "Transaction";
		}

		public void SyncStartEndFromTransactionPeriods()
		{
			try
			{
				// With no periods, the current dates are kept.
				if (this.transactionPeriods.Count == 0)
				{
					return;
				}
				this.taskStart = MinimumStartDate;
				this.taskStop = MaximumEndDate;
				TimeSpan duration = this.taskStop.Subtract(this.taskStart);
				// Inclusive count: periods from 5 Mar to 20 Mar give 16.
				this.taskDuration = duration.Days + 1;
			}
			catch (Exception ex)
			{
				Logger.Error("Transaction", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		private DateTime MinimumStartDate
		{
			get
			{
				// Returned only when the collection is empty. The first period seeds the minimum,
				// and later ones replace it only when earlier.
				DateTime minimumDate = new DateTime(5000, 01, 01);
				try {
					DateTime current;
					bool isFirst = true;
					foreach (Object tpo in this.transactionPeriods)
					{
						current = ((TransactionPeriod)tpo).paymentDate;

						if (isFirst) {
							minimumDate = current;
							isFirst = false;
						}
						else if (current < minimumDate) {
							minimumDate = current;
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Error("Transaction", ex);
					BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				}

				return minimumDate;
		   }
		}

		public DateTime MaximumEndDate
		{
			get
			{
				// Returned only when the collection is empty, mirroring MinimumStartDate with the
				// latest date.
				DateTime maximumDate = new DateTime(1, 1, 1);
				try {
					DateTime current;
					bool isFirst = true;
					foreach(Object tpo in this.transactionPeriods)
					{
						current = ((TransactionPeriod)tpo).paymentDate;

						if (isFirst) {
							maximumDate = current;
							isFirst = false;
						}
						else if (current > maximumDate) {
							maximumDate = current;
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Error("Transaction", ex);
					BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
				}

				return maximumDate;
			}
		}

		/// <summary>
		/// Moves only the stop by value units. taskDuration is not updated and no recalculation
		/// runs. A negative value shortens the task, and unlisted units are ignored.
		/// </summary>
		public void ModifyDuration(RatePerEnum durationMeaning, Int32 value)
		{
			try {
				switch (durationMeaning)
				{
					case RatePerEnum.Day:
						this.taskStop = this.taskStop.AddDays(value);
						break;
					case RatePerEnum.Week:
						this.taskStop = this.taskStop.AddDays(value * 7);
						break;
					case RatePerEnum.Month:
						// AddMonths clamps to the month's end: 31 Jan plus one month gives the
						// last day of February.
						this.taskStop = this.taskStop.AddMonths(value);
						break;
					case RatePerEnum.Year:
						this.taskStop = this.taskStop.AddYears(value);
						break;
				}
			}
			catch (Exception ex)
			{
				Logger.Error("Transaction", ex);
				BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
			}
		}

		#region ISerializable Members

		/// <summary>
		/// Each field is read on its own, so a missing key logs and leaves that field at its
		/// initializer value. Keys must match those written in GetObjectData. The period collection
		/// stays null until OnDeserialization creates it.
		/// </summary>
		protected Transaction(SerializationInfo info, StreamingContext context): base(info, context)
		{
			String className = GetType().Name.ToString();
			try {display = info.GetBoolean("TransactionDisplay");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - Display' : " + e.Message.ToString());}
			try {inserted = info.GetBoolean("TransactionInserted");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - Inserted' : " + e.Message.ToString());}
			try {isStockItem = info.GetBoolean("TransactionIsStockItem");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - Inserted' : " + e.Message.ToString());}
			try {lotArea = info.GetInt32("TransactionLotArea");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - Inserted' : " + e.Message.ToString());}
			try {arrayIndex = info.GetInt32("TransactionArrayIndex");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - ArrayIndex' : " + e.Message.ToString());}
			try {level = info.GetInt32("TransactionLevel");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - Level' : " + e.Message.ToString());}
			try {taskDuration = info.GetInt32("TransactionTaskDuration");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - TaskDuration' : " + e.Message.ToString());}
			// A missing note stays null, and the Notes getter later replaces it with a GUID.
			try {notes = info.GetString("TransactionNotes");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - Notes' : " + e.Message.ToString());}
			try {taskStart = info.GetDateTime("TransactionTaskStart");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - TaskStart' : " + e.Message.ToString());}
			try {taskStop = info.GetDateTime("TransactionTaskStop");}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - TaskStop' : " + e.Message.ToString());}
			try {account = (Account)info.GetValue("TransactionAccount", new Account().GetType());}
			catch(SerializationException e) {Console.WriteLine("Missing parameter : '" + className + " - Account' : " + e.Message.ToString());}
			// A missing cost falls back to a new dollar cost, and a missing recurrence to a fixed
			// style.
			try {cost = (Cost)info.GetValue("TransactionCost", new Cost().GetType());}
			catch(SerializationException e) {cost = new CostDollar(); Console.WriteLine("Missing parameter : '" + className + " - Cost' : " + e.Message.ToString());}
			try {recurrenceStyle = (RecurrenceStyleBase)info.GetValue("TransactionRecurrenceStyle", new RecurrenceStyleBase().GetType());}
			catch(SerializationException e) {recurrenceStyle = new RecurrenceStyleFixed(); Console.WriteLine("Missing parameter : '" + className + " - Recurrence Style' : " + e.Message.ToString());}

		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
			public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data is written first, then each field under its fixed key. A failure on one
			// key is logged and the remaining keys are still written.
			base.GetObjectData(info, context);
			String className = GetType().Name.ToString();

			try {info.AddValue("TransactionDisplay", display);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - Display' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - Display' : " + e.Message.ToString());}
			try {info.AddValue("TransactionInserted", inserted);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - Inserted' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - Inserted' : " + e.Message.ToString());}
			try {info.AddValue("TransactionIsStockItem", isStockItem);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - Inserted' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - IsStockItem' : " + e.Message.ToString());}
			try {info.AddValue("TransactionLotArea", lotArea);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - Inserted' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - LotArea' : " + e.Message.ToString());}
			try {info.AddValue("TransactionArrayIndex", arrayIndex);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - ArrayIndex' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - ArrayIndex' : " + e.Message.ToString());}
			try {info.AddValue("TransactionLevel", level);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - Level' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - Level' : " + e.Message.ToString());}
			try {info.AddValue("TransactionTaskDuration", taskDuration);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - TaskDuration' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - TaskDuration' : " + e.Message.ToString());}
			try {info.AddValue("TransactionNotes", notes);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - Notes' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - Notes' : " + e.Message.ToString());}
			try {info.AddValue("TransactionTaskStart", taskStart);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - TaskStart' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - TaskStart' : " + e.Message.ToString());}
			try {info.AddValue("TransactionTaskStop", taskStop);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - TaskStop' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - TaskStop' : " + e.Message.ToString());}
			// With no account, account.GetType() throws and the general catch skips the key. On
			// reading, the account then stays null.
			try {info.AddValue("TransactionAccount", account, account.GetType());}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - Account' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - Account' : " + e.Message.ToString());}
			try {info.AddValue("TransactionCost", cost, cost.GetType());}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - Cost' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - Cost' : " + e.Message.ToString());}
			try {info.AddValue("TransactionRecurrenceStyle", recurrenceStyle);}
			catch(ArgumentNullException e) {Console.WriteLine("Argument null exception : '" + className + " - RecurrenceStyle' : " + e.Message.ToString());}
			catch(Exception e) {Console.WriteLine("Exception : '" + className + " - RecurrenceStyle' : " + e.Message.ToString());}

		}

		#endregion

		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization (sender);

			// Periods are never persisted, so they start empty and are filled by the next
			// calculation.
			transactionPeriods = new TransactionPeriodCollection();

			// The fallback is a plain RecurrenceStyleBase, which CalculateCostWithRecurrence does
			// not spread until another style is assigned.
			if (recurrenceStyle == null) { recurrenceStyle = new RecurrenceStyleBase(); }
			recurrenceStyle.parent = this;

			if (cost == null) { cost = new CostDollar(); }
			cost.parent = this;
			cost.rootParent = parent;

			// Registration repeats what the default constructor does, which did not run for a
			// deserialized object.
			Register(true, cost);
			RegisterCollection(true, transactionPeriods);
			Register(true, recurrenceStyle);
		}


		/// <summary>
		/// Detaches the cost and recurrence style from this transaction and unregisters all three.
		/// AfterClone must follow to restore them.
		/// </summary>
		public override void BeforeClone()
		{
			base.BeforeClone();

			cost.parent = null;
			cost.rootParent = null;
			recurrenceStyle.parent = null;

			RegisterCollection(false, transactionPeriods);
			Register(false, cost);
			Register(false, recurrenceStyle);
		}

		public override void AfterClone()
		{
			base.AfterClone();

			// Restores parent links to this instance and re-registers the collection, the cost and
			// the style in the constructor's order.
			cost.parent = this;
			cost.rootParent = parent;
			recurrenceStyle.parent = this;

			RegisterCollection(true, transactionPeriods);
			Register(true, cost);
			Register(true, recurrenceStyle);
		}
	}
}
