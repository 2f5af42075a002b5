/*
 * Escalates cost amounts over time using a rate whose profiles each carry an effective date and a
 * yearly growth fraction, and writes the results into transaction periods. In most Apply overrides
 * two flags choose the mode. With both flags set, each period is compounded from the earliest
 * profile up to its own payment date. With only the up-to-start flag, one multiplier is applied up
 * to a single start date, either the first period or the task start. Otherwise amounts are filled
 * without escalation. Each override first fills paymentAmount on every period (even split,
 * S-curve, whole units or related-month sums) and then escalates it in place. The rate and both
 * flags are serialised under fixed keys, and setting any of them through its property calls
 * Calculate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;
using DCF = Brivero.DCF;

namespace MireNix.Model
{
    /// <summary>
    /// CostEscalationRate extended class
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(Base.BriveroDCFConverter))]
    public class CostEscalationRate : CostEscalationCalculations
    {
        #region class variables

        /// <summary>
        /// Holds the rate profiles that every calculation reads. While it is null, the Calculation
        /// methods return their input unchanged and the profile lookups return nothing, so the
        /// Apply methods write amounts without escalation.
        /// </summary>
        internal Rate rateParameter;
        /// <summary>
        /// Up-to-start flag. On its own it makes the Apply methods use one multiplier up to a
        /// single start date. Together with the next flag it turns on per-period compounding.
        /// </summary>
        internal bool escalateUpToStart;
        /// <summary>
        /// Every-recurrence flag. In the Apply overrides it only changes results when the
        /// up-to-start flag is also set. In ApplyTakeupToTransactionPeriods it alone decides
        /// whether each day's units are escalated.
        /// </summary>
        internal bool escalatEveryRecurrence;

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public CostEscalationRate()
        {
        }

        /// <summary>
        /// ToString Overridden
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns a fixed label that does not reflect the rate or the flags.
            return "Use specified rate";
        }

        /// <summary>
        /// Escalates one amount through RateCalculationDaily, whose effect is defined in the base
        /// class. With index 0 it chains the call over every profile whose month is strictly before
        /// the month of date, oldest first, feeding each result into the next. With any other index
        /// it applies only the profile whose monthly window contains date.
        /// ApplyTakeupToTransactionPeriods uses the default index.
        /// </summary>
        public decimal CalculationEscalculation(DateTime date, decimal value, int index = 1)
        {
            // Without a rate the amount passes through untouched.
            if (rateParameter == null) { return value; }
            // retValue starts at zero, so an exception thrown before it is assigned, for example
            // inside GetRateProfile, makes the method return 0 rather than the input.
            decimal retValue = decimal.Zero;
            try
            {
                if (index == 0)
                {
                    List<RateProfile> lstRateProfile = GetListRateProfile(date);
                    // No earlier profiles means no escalation, so the input is returned.
                    if (lstRateProfile.Count == 0) { retValue = value; }
                    else
                    {
                        retValue = value;
                        foreach (RateProfile rateProfile in lstRateProfile)
                        {
                            // Each step takes the previous result, so with two profiles the amount
                            // is escalated twice in sequence, in ascending effective-date order.
                            retValue = RateCalculationDaily(retValue, rateProfile.percentage, 1);
                        }
                    }
                }
                else
                {
                    // A date before the earliest profile's month finds no profile, and the value
                    // is returned as given.
                    RateProfile rateProfile = GetRateProfile(date);
                    if (rateProfile != null)
                    {
                        retValue = RateCalculationDaily(value, rateProfile.percentage, 1);
                    }
                    else { retValue = value; }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and passed to the general error message display instead of
                // being rethrown, and the caller still receives retValue.
                Helper.Logger.Error("CostEscalationRate", e);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
            return retValue;
        }

        /// <summary>
        /// Chains RateCalculationDaily over a list the caller supplies, in the list's own order,
        /// with no sorting or date filtering. An empty list returns the value.
        /// </summary>
        public decimal CalculationEscalculationByListRateProfile(List<RateProfile> lstRateProfile, decimal value)
        {
            // This check sits outside the try, so a null list throws NullReferenceException to the
            // caller.
            if (lstRateProfile.Count == 0) { return value; }
            decimal retValue = value;
            try
            {
                for (int i = 0; i < lstRateProfile.Count; i++)
                {
                    // The running result feeds the next profile, so the order of the list decides
                    // the order of the steps.
                    retValue = RateCalculationDaily(retValue, lstRateProfile[i].percentage, 1);
                }
            }
            catch (Exception e)
            {
                Helper.Logger.Error("CostEscalationRate", e);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
            return retValue;
        }

        /// <summary>
        /// Performs the same steps as CalculationEscalculation, with the same index meaning and the
        /// same zero result when an exception occurs before retValue is assigned.
        /// </summary>
        public decimal CalculationEscalateUpToStart(DateTime date, decimal value, int index = 1)
        {
            if (rateParameter == null) { return value; }
            decimal retValue = decimal.Zero;
            try
            {
                if (index == 0)
                {
                    List<RateProfile> lstRateProfile = GetListRateProfile(date);
                    if (lstRateProfile.Count == 0) { retValue = value; }
                    else
                    {
                        retValue = value;
                        foreach (RateProfile rateProfile in lstRateProfile)
                        {
                            retValue = RateCalculationDaily(retValue, rateProfile.percentage, 1);
                        }
                    }
                }
                else
                {
                    RateProfile rateProfile = GetRateProfile(date);
                    if (rateProfile != null)
                    {
                        retValue = RateCalculationDaily(value, rateProfile.percentage, 1);
                    }
                    else { retValue = value; }
                }
            }
            catch (Exception e)
            {
                Helper.Logger.Error("CostEscalationRate", e);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
            return retValue;
        }

        /// <summary>
        /// Finds the profile in force in the month of date. Profiles are sorted by effective date,
        /// and every date is cut to the first of its month. Profile i covers from its month start
        /// to the day before the next profile's month start, and the last profile covers everything
        /// from its month on. Example: with profiles in Jan 2020 and Jul 2020 and a date of 15 Mar
        /// 2020, the first window is 1 Jan to 30 Jun, so the January profile is returned.
        /// </summary>
        public RateProfile GetRateProfile(DateTime date)
        {
            RateProfile mRateProfile = null;
            // No rate or no profiles yields null, which callers treat as no escalation.
            if (rateParameter == null || rateParameter.rateProfiles.Count == 0) { return mRateProfile; }
            date = new DateTime(date.Year, date.Month, 1);
            // Sorting produces a new list, so the order of rateProfiles itself is left as it was.
            List<RateProfile> lstRateProfile = rateParameter.rateProfiles.Cast<RateProfile>().OrderBy(c => c.effectiveDate).ToList();
            for (int i = 0; i < lstRateProfile.Count; i++)
            {
                // The last profile has no upper bound. A date before the first profile's month
                // matches nothing, and the loop ends with null.
                if (i == lstRateProfile.Count - 1)
                {
                    if (new DateTime(lstRateProfile[i].EffectiveDate.Year, lstRateProfile[i].EffectiveDate.Month, 1) <= date)
                    {
                        mRateProfile = lstRateProfile[i];
                        break;
                    }
                }
                else
                {
                    DateTime effectiveDate = new DateTime(lstRateProfile[i].EffectiveDate.Year, lstRateProfile[i].EffectiveDate.Month, 1);
                    // When two profiles fall in the same month, this end lies before the start,
                    // the earlier profile's window is empty, and the later profile wins.
                    DateTime effectiveDateNextRow = new DateTime(lstRateProfile[i + 1].EffectiveDate.Year, lstRateProfile[i + 1].EffectiveDate.Month, 1).AddDays(-1);
                    if (effectiveDate <= date && date <= effectiveDateNextRow)
                    {
                        mRateProfile = lstRateProfile[i];
                        break;
                    }
                }
            }
            return mRateProfile;
        }

        /// <summary>
        /// Returns the sorted profiles whose effective month is before the month of date (type 0),
        /// or before or equal to it (any other type). Example: for a date of 10 Jul 2020, a profile
        /// effective 3 Jul 2020 is excluded with type 0 and included with type 1. Every caller in
        /// this class uses type 0, so a profile never contributes in its own month.
        /// </summary>
        public List<RateProfile> GetListRateProfile(DateTime date, int type = 0)
        {
            // type = 0: less < date
            // type = 1: less <= date
            List<RateProfile> lstRateProfile = new List<RateProfile>();
            // Returns an empty list rather than null, so callers can check Count directly.
            if (rateParameter == null || rateParameter.rateProfiles.Count == 0) { return lstRateProfile; }
            date = new DateTime(date.Year, date.Month, 1);
            if (type == 0)
            {
                // Filtering after sorting keeps the result ascending. The compounding walks rely
                // on this when they pair each profile with the next one.
                lstRateProfile = rateParameter.rateProfiles.Cast<RateProfile>().OrderBy(c => c.effectiveDate).Where(c => new DateTime(c.effectiveDate.Year, c.effectiveDate.Month, 1) < date).ToList();
            }
            else
            {
                lstRateProfile = rateParameter.rateProfiles.Cast<RateProfile>().OrderBy(c => c.effectiveDate).Where(c => new DateTime(c.effectiveDate.Year, c.effectiveDate.Month, 1) <= date).ToList();
            }
            return lstRateProfile;
        }

        /// <summary>
        /// tính số tiền cho kiểu tăng giá ở nhiều năm
        /// </summary>
        /// <param name="value">số tiền</param>
        /// <param name="startDate">ngày bắt đầu</param>
        /// <returns></returns>
        public decimal CalculateAmoutEscalation(decimal value, DateTime startDate)
        {
            // Builds one compound multiplier up to startDate from the profiles in force before its
            // month. Each profile except the last grows by (1 + percentage) raised to the months
            // until the next profile divided by 12. The last profile grows over the months from
            // its own month to startDate. Example: 0.05 from Jan 2020, 0.10 from Jan 2021, and a
            // startDate of Jul 2021 give 1.05^(12/12) times 1.10^(6/12), about 1.1013, so 1000
            // becomes about 1101.3.
            List<RateProfile> lstRateProfile = GetListRateProfile(startDate);
            if (lstRateProfile.Count == 0) { return value; }
            decimal retVal = decimal.One;
            for (int i = 0; i < lstRateProfile.Count; i++)
            {
                // Profiles left at DateTime.MinValue are skipped. Because they sort first, no span
                // is measured from them.
                if (lstRateProfile[i].effectiveDate != DateTime.MinValue)
                {
                    if (i < lstRateProfile.Count - 1)
                    {
                        // Counts whole calendar months between this profile and the next and
                        // ignores days, so 15 Mar to 1 May counts as 2.
                        double monthCount = (lstRateProfile[i + 1].effectiveDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (lstRateProfile[i + 1].effectiveDate.Month - lstRateProfile[i].effectiveDate.Month);
                        // Math.Pow works in double, so the factor is converted back to decimal and
                        // carries double precision. Fractional exponents give month-level growth
                        // within a year.
                        retVal = retVal * Convert.ToDecimal(Math.Pow(lstRateProfile[i].percentage + 1, monthCount / 12));
                    }
                    else if (i == lstRateProfile.Count - 1)
                    {
                        // Counts calendar months from the last profile's month to startDate's
                        // month.
                        double monthCount = (startDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (startDate.Month - lstRateProfile[i].effectiveDate.Month);
                        if (monthCount > 0)
                        {
                            // Only a positive span adds growth from the last profile.
                            retVal = retVal * Convert.ToDecimal(Math.Pow(lstRateProfile[i].percentage + 1, monthCount / 12));
                        }
                    }
                }
            }
            // The multiplier is applied once to the whole value.
            return value * retVal;
        }

        #region method Override

        /// <summary>
        /// ApplyRatePerUnitTransactionPeriods đã được loại trừ EscalateEveryRecurrence và EscalateUpToStart = false
        /// </summary>
        /// <param name="tpc"></param>
        public override void ApplyRatePerUnitTransactionPeriods(DCF.Model.TransactionPeriodCollection tpc)
        {
            // Escalates amounts already in the periods. With both flags, each period is compounded
            // up to its own payment date. With only the up-to-start flag, every period gets the
            // same multiplier, taken up to the first period's payment date. Otherwise the payment
            // amounts are left as they are.
            try
            {
                if (tpc.Count == 0) { return; }
                if (escalatEveryRecurrence && escalateUpToStart)
                {
                    decimal payment = 0;
                    foreach (TransactionPeriod item in tpc)
                    {
                        payment = item.paymentAmount;
                        // Follows the same profile walk as CalculateAmoutEscalation but ends at
                        // the payment date, so later periods collect more growth. With 0.05 from
                        // Jan 2020, a payment in Jan 2022 is multiplied by 1.05^(24/12) = 1.1025.
                        List<RateProfile> lstRateProfile = GetListRateProfile(item.paymentDate).OrderBy(c => c.effectiveDate).ToList();
                        if (lstRateProfile.Count > 0 && escalatEveryRecurrence && escalateUpToStart)
                        {
                            decimal multiple = decimal.One;
                            for (int i = 0; i < lstRateProfile.Count; i++)
                            {
                                double monthCount = 0;
                                if (i == lstRateProfile.Count - 1)
                                {
                                    monthCount = (item.paymentDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (item.paymentDate.Month - lstRateProfile[i].effectiveDate.Month);
                                }
                                else
                                {
                                    monthCount = (lstRateProfile[i + 1].effectiveDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (lstRateProfile[i + 1].effectiveDate.Month - lstRateProfile[i].effectiveDate.Month);
                                }
                                // A zero-month span leaves the factor at 1, so when profiles share
                                // a month the earlier one adds nothing.
                                multiple = multiple * Convert.ToDecimal(Math.Pow(lstRateProfile[i].percentage + 1, monthCount / 12));
                            }
                            payment = payment * multiple;
                        }
                        // The amount is written back even when no profile applies, which leaves it
                        // unchanged.
                        item.paymentAmount = payment;
                    }
                }
                else if (escalateUpToStart)
                {
                    foreach (TransactionPeriod item in tpc)
                    {
                        // Uses tpc[0]'s date for every item, not the item's own date, so all
                        // periods grow by the same factor.
                        item.paymentAmount = CalculateAmoutEscalation(item.paymentAmount, tpc[0].paymentDate);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception stops processing, and periods already rewritten keep their new
                // amounts.
                Helper.Logger.Error("CostEscalationRate", e);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
        }

        /// <summary>
        /// Dollars applied as per escalculateEveryRercurrence property
        /// </summary>
        /// <param name="tpc"></param>
        public override void ApplyDollarsToTransactionPeriods(DCF.Model.TransactionPeriodCollection tpc, Decimal value)
        {
            // Fills each period from value and then escalates it. Parent must be a
            // RecurrenceStyleFixed whose Parent is a Transaction; the casts throw otherwise, and
            // the catch logs the error. Stock items are priced per unit, while other transactions
            // share value across the periods. The flag combination then decides escalation as in
            // ApplyRatePerUnitTransactionPeriods, with some branches using the task start as the
            // start date.
            try
            {
                if (tpc.Count == 0) { return; }
                decimal payment = 0;
                if (((Transaction)((RecurrenceStyleFixed)Parent).Parent).isStockItem)
                {
                    decimal decQuantity = 0;
                    // Spread-evenly costs with IsSpreadApplyUnit 0 treat the whole value as one
                    // unit. Otherwise value is divided by the cost's total unit count.
                    if (((RecurrenceStyleFixed)Parent).CostRecurrence is CostRecurrenceSpreadEvenly && ((CostRecurrenceSpreadEvenly)((RecurrenceStyleFixed)Parent).CostRecurrence).IsSpreadApplyUnit == 0)
                    {
                        decQuantity = 1;
                    }
                    else { decQuantity = ((Transaction)((RecurrenceStyleFixed)Parent).Parent).cost.TotalUnitNumber(); }
                    int transPeriodCount = tpc.Count;
                    // A unit count of zero throws DivideByZeroException here. It is caught below,
                    // and the periods keep their previous amounts.
                    value = value / decQuantity;
                    // Whole-unit allocation is used only for spread-evenly costs with
                    // IsSpreadApplyUnit 1 that have at least one unit per period.
                    bool isCheckDecimal = (((RecurrenceStyleFixed)Parent).CostRecurrence is CostRecurrenceSpreadEvenly && ((CostRecurrenceSpreadEvenly)((RecurrenceStyleFixed)Parent).CostRecurrence).IsSpreadApplyUnit == 1 && decQuantity >= transPeriodCount) ? true : false;
                    decimal mDecimal = decimal.Zero;
                    foreach (TransactionPeriod item in tpc)
                    {
                        if (isCheckDecimal)
                        {
                            if (item == tpc[tpc.Count - 1])
                            {
                                // The last period rounds the even share plus the carried
                                // remainder, so it takes up the units that earlier rounding left
                                // over. With 10 units over 4 periods the counts come out 3, 2, 3,
                                // 2, which sums to 10.
                                int intNumberUnit = (int)Math.Round(((double)decQuantity / transPeriodCount + (double)mDecimal), 0, MidpointRounding.AwayFromZero);
                                item.paymentAmount = value * intNumberUnit;
                                item.numberUnit = intNumberUnit;
                            }
                            else
                            {
                                // The carry records how far rounding moved away from the exact
                                // share. Rounding 2.5 away from zero to 3 adds -0.5, which pulls
                                // the next period down to 2. That period then adds +0.5, bringing
                                // the carry back to 0.
                                double doubleNumberUnit = (double)decQuantity / transPeriodCount;
                                int intNumberUnit = (int)Math.Round(((double)decQuantity / transPeriodCount + (double)mDecimal), 0, MidpointRounding.AwayFromZero);
                                if (doubleNumberUnit - intNumberUnit != 0)
                                {
                                    mDecimal += (decimal)(doubleNumberUnit - intNumberUnit);
                                }
                                else
                                {
                                    // An exact share clears the carry.
                                    mDecimal = decimal.Zero;
                                }
                                // The amount is the unit price times the units, and numberUnit
                                // records the units for the period.
                                item.paymentAmount = value * intNumberUnit;
                                item.numberUnit = intNumberUnit;
                            }
                        }
                        else
                        {
                            // Without whole-unit allocation, every period gets the full per-unit
                            // price.
                            item.paymentAmount = value;
                        }
                        if (escalatEveryRecurrence && escalateUpToStart)
                        {
                            payment = item.paymentAmount;
                            // With both flags, each period is compounded up to its own payment
                            // date.
                            List<RateProfile> lstRateProfile = GetListRateProfile(item.paymentDate).OrderBy(c => c.effectiveDate).ToList();
                            if (lstRateProfile.Count > 0 && escalatEveryRecurrence && escalateUpToStart)
                            {
                                decimal mutiple = decimal.One;
                                for (int i = 0; i < lstRateProfile.Count; i++)
                                {
                                    double monthCount = 0;
                                    if (i == lstRateProfile.Count - 1)
                                    {
                                        monthCount = (item.paymentDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (item.paymentDate.Month - lstRateProfile[i].effectiveDate.Month);
                                    }
                                    else
                                    {
                                        monthCount = (lstRateProfile[i + 1].effectiveDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (lstRateProfile[i + 1].effectiveDate.Month - lstRateProfile[i].effectiveDate.Month);
                                    }
                                    mutiple = mutiple * Convert.ToDecimal(Math.Pow(lstRateProfile[i].percentage + 1, monthCount / 12));
                                }
                                payment = payment * mutiple;
                            }
                            item.paymentAmount = payment;
                        }
                        else if (escalateUpToStart)
                        {
                            DateTime dateStart;
                            // Spread-evenly costs in unit mode 0 escalate up to the transaction's
                            // task start. All others escalate up to the first period's payment
                            // date.
                            if (((RecurrenceStyleFixed)Parent).CostRecurrence is CostRecurrenceSpreadEvenly && ((CostRecurrenceSpreadEvenly)((RecurrenceStyleFixed)Parent).CostRecurrence).IsSpreadApplyUnit == 0)
                            {
                                dateStart = ((Transaction)((RecurrenceStyleFixed)Parent).Parent).taskStart;
                            }
                            else { dateStart = tpc[0].paymentDate; }
                            item.paymentAmount = CalculateAmoutEscalation(item.paymentAmount, dateStart);
                        }
                    }
                }
                else
                {
                    if (escalatEveryRecurrence && escalateUpToStart)
                    {
                        // Both flags on a non-stock item: value is split evenly, then each period
                        // is compounded to its own payment date. For example, 100 over 3 gives
                        // 33.333… to each of the first two periods.
                        decimal valueFor1Period = value / tpc.Count;
                        decimal sumValueFor1Period = decimal.Zero;
                        for (int i = 0; i < tpc.Count; i++)
                        {
                            if (i == tpc.Count - 1)
                            {
                                // The last period takes value minus the earlier shares, absorbing
                                // the decimal division remainder so the total is exactly value.
                                tpc[i].paymentAmount = value - sumValueFor1Period;
                            }
                            else
                            {
                                tpc[i].paymentAmount = valueFor1Period;
                                sumValueFor1Period += valueFor1Period;
                            }
                        }

                        foreach (TransactionPeriod item in tpc)
                        {
                            payment = item.paymentAmount;
                            List<RateProfile> lstRateProfile = GetListRateProfile(item.paymentDate).OrderBy(c => c.effectiveDate).ToList();
                            if (lstRateProfile.Count > 0 && escalatEveryRecurrence && escalateUpToStart)
                            {
                                decimal multiple = decimal.One;
                                for (int i = 0; i < lstRateProfile.Count; i++)
                                {
                                    double monthCount = 0;
                                    if (i == lstRateProfile.Count - 1)
                                    {
                                        monthCount = (item.paymentDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (item.paymentDate.Month - lstRateProfile[i].effectiveDate.Month);
                                    }
                                    else
                                    {
                                        monthCount = (lstRateProfile[i + 1].effectiveDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (lstRateProfile[i + 1].effectiveDate.Month - lstRateProfile[i].effectiveDate.Month);
                                    }
                                    multiple = multiple * Convert.ToDecimal(Math.Pow(lstRateProfile[i].percentage + 1, monthCount / 12));
                                }
                                payment = payment * multiple;
                            }
                            item.paymentAmount = payment;
                        }
                    }
                    else if (escalateUpToStart)
                    {
                        DateTime dateStart;
                        // The start date is taskStart when the owning transaction reports
                        // IsStockItem, and otherwise the first period's payment date.
                        if (((Transaction)((Base.BriveroBaseClass)parent).parent).IsStockItem)
                        {
                            dateStart = ((Transaction)((Base.BriveroBaseClass)parent).parent).taskStart;
                        }
                        else { dateStart = tpc[0].paymentDate; }
                        // The whole value is escalated once before splitting, so every period
                        // shares the same multiplier.
                        value = CalculateAmoutEscalation(value, dateStart);
                        decimal valueFor1Period = value / tpc.Count;
                        decimal sumValueFor1Period = decimal.Zero;
                        foreach (TransactionPeriod item in tpc)
                        {
                            // IndexOf finds the last period by its position in InnerItems.
                            if (tpc.InnerItems.IndexOf(item) == tpc.Count - 1)
                            {
                                item.paymentAmount = value - sumValueFor1Period;
                            }
                            else
                            {
                                // Non-last shares are rounded to whole numbers by Convert.ToInt32,
                                // with ties going to even, and the last period takes the
                                // remainder, so 100 over 3 gives 33, 33, 34. A share outside the
                                // Int32 range throws OverflowException, which is caught below.
                                item.paymentAmount = Convert.ToInt32(valueFor1Period);
                            }
                            // The running sum adds the rounded shares, which matches what the
                            // non-last periods received.
                            sumValueFor1Period += Convert.ToInt32(valueFor1Period);
                        }
                    }
                    else if (escalatEveryRecurrence || (!escalatEveryRecurrence && !escalateUpToStart))
                    {
                        // Reached whenever EscalateUpToStart is false. It uses the same
                        // whole-number split with no escalation.
                        decimal valueFor1Period = value / tpc.Count;
                        decimal sumValueFor1Period = decimal.Zero;
                        foreach (TransactionPeriod item in tpc)
                        {
                            if (tpc.InnerItems.IndexOf(item) == tpc.Count - 1)
                            {
                                item.paymentAmount = value - sumValueFor1Period;
                            }
                            else
                            {
                                item.paymentAmount = Convert.ToInt32(valueFor1Period);
                            }
                            sumValueFor1Period += Convert.ToInt32(valueFor1Period);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Logger.Error("CostEscalationRate", e);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
        }

        /// <summary>
        /// Apply SCurve to transaction periods as per the escalculateEveryRecurrence property's settings.
        /// </summary>
        /// <param name="averagePercentage">current average percentage value</param>
        /// <param name="scm">sCurve for sCurve calculations</param>
        /// <param name="tpc">A transactionPeriod collection</param>
        /// <param name="value">The value to be split over the transactionPeriods</param>
        public override void ApplySCurveToTransactionPeriods(double averagePercentage, SCurveMathematical scm, DCF.Model.TransactionPeriodCollection tpc, decimal value)
        {
            // Fills the periods from the S-curve and escalates them according to the flags.
            // SCurveCalculation is called with the 1-based period number and averagePercentage
            // times that number. Its result is treated as a running total, and each period stores
            // the increase over the previous result.
            try
            {
                // An empty collection is left alone.
                if (tpc.Count == 0) { return; }
                int i = 1;
                double percentage = 1;
                decimal amount = decimal.Zero;
                decimal total = decimal.Zero;
                if (escalateUpToStart && escalatEveryRecurrence)
                {
                    #region

                    for (int periodIndex = 0; periodIndex < tpc.Count; periodIndex++)
                    {
                        percentage = averagePercentage * i;
                        amount = scm.SCurveCalculation(i, percentage, value);
                        decimal amount2 = amount;
                        // The first period keeps the full result, and later periods subtract the
                        // previous total, so cumulative values of 10, 30 and 60 become 10, 20 and
                        // 30. A previous total of zero would subtract nothing in any case.
                        if (total != decimal.Zero)
                        {
                            amount = amount - total;
                        }
                        total = amount2;
                        tpc[periodIndex].paymentAmount = amount;
                        i++;
                    }

                    decimal payment = 0;
                    foreach (TransactionPeriod item in tpc)
                    {
                        payment = item.paymentAmount;
                        // With both flags, after the curve each period is compounded to its own
                        // payment date.
                        List<RateProfile> lstRateProfile = GetListRateProfile(item.paymentDate).OrderBy(c => c.effectiveDate).ToList();
                        if (lstRateProfile.Count > 0 && escalatEveryRecurrence && escalateUpToStart)
                        {
                            decimal multiple = decimal.One;
                            for (int j = 0; j < lstRateProfile.Count; j++)
                            {
                                double monthCount = 0;
                                if (j == lstRateProfile.Count - 1)
                                {
                                    monthCount = (item.paymentDate.Year - lstRateProfile[j].effectiveDate.Year) * 12 + (item.paymentDate.Month - lstRateProfile[j].effectiveDate.Month);
                                }
                                else
                                {
                                    monthCount = (lstRateProfile[j + 1].effectiveDate.Year - lstRateProfile[j].effectiveDate.Year) * 12 + (lstRateProfile[j + 1].effectiveDate.Month - lstRateProfile[j].effectiveDate.Month);
                                }
                                multiple = multiple * Convert.ToDecimal(Math.Pow(lstRateProfile[j].percentage + 1, monthCount / 12));
                            }
                            payment = payment * multiple;
                        }
                        item.paymentAmount = payment;
                    }

                    #endregion
                }
                else if (escalateUpToStart)
                {
                    // Up-to-start only: value is escalated once to the first period's date before
                    // the curve spreads it.
                    value = CalculateAmoutEscalation(value, tpc[0].paymentDate);
                    foreach (TransactionPeriod item in tpc)
                    {
                        percentage = averagePercentage * i;
                        amount = scm.SCurveCalculation(i, percentage, value);
                        decimal amount2 = amount;
                        if (total != decimal.Zero)
                        {
                            amount = amount - total;
                        }
                        total = amount2;
                        item.paymentAmount = amount;
                        i++;
                    }
                }
                else if (escalatEveryRecurrence || (!escalatEveryRecurrence && !escalateUpToStart))
                {
                    // Reached when EscalateUpToStart is false. The curve spreads value with no
                    // escalation.
                    foreach (TransactionPeriod item in tpc)
                    {
                        percentage = averagePercentage * i;
                        amount = scm.SCurveCalculation(i, percentage, value);
                        decimal amount2 = amount;
                        if (total != decimal.Zero)
                        {
                            amount = amount - total;
                        }
                        total = amount2;
                        item.paymentAmount = amount;
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                Helper.Logger.Error("CostEscalationNotRequired", e);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
        }

        /// <summary>
        /// Apply takeup to transaction periods as per the escalculateEveryRecurrence property's settings.
        /// </summary>
        /// <param name="date">start date.</param>
        /// <param name="stop">stop date.</param>
        /// <param name="initalDollars">Initial dollars to use</param>
        /// <param name="turb">TakeUpRateBase for percentages and available units</param>
        /// <param name="tpc">A transactionPeriod collection</param>
        /// <param name="taxGST">Tax to be applied</param>
        /// <param name="conType">StepLoadType</param>
        /// <param name="startingDay">If incremental startingDay</param>
        public override void ApplyTakeupToTransactionPeriods(DateTime date, DateTime stop, decimal initalDollars, TakeUpRateBase turb, DCF.Model.TransactionPeriodCollection tpc, TaxGST taxGST, DCF.ConsumptionTypeEnum conType, DayOfWeek startingDay)
        {
            // Only TakeUpRateIncremental is handled; any other take-up type adds nothing. It walks
            // day by day from date through stop inclusive and adds a transaction for each day
            // whose available units are positive. EscalateUpToStart is not consulted here.
            try
            {
                DateTime processDate;
                double percentage = 0;
                decimal availableUnits = decimal.Zero;
                #region In Dev
                if ((object)turb is TakeUpRateIncremental)
                {
                    TakeUpRateIncremental tup = (TakeUpRateIncremental)turb;
                    TimeSpan diff;

                    // This field is static, so it is shared by every TakeUpRateIncremental, and it
                    // is cleared before the first weekday is searched.
                    TakeUpRateIncremental.startingDayFound = false;
                    processDate = tup.FindFirstWeekDay(date, startingDay);

                    // Weekly rates advance the percentage once before the loop starts.
                    if (tup.ratePer == DCF.RatePerEnum.Week)
                    {
                        percentage = tup.NextPercentage(percentage);
                    }

                    // A do-while runs its body at least once, so a stop before date still
                    // processes the start day.
                    do
                    {
                        // On each recurrence day the percentage steps forward, and the next
                        // recurrence day is computed.
                        if (date == processDate)
                        {
                            percentage = tup.NextPercentage(percentage);
                            processDate = tup.NextRecurrence(date, startingDay);
                        }
                        // Units come from the take-up base for the current percentage and the
                        // initial dollars. A result of zero or less adds no transaction that day.
                        availableUnits = turb.UnitsAvailable(percentage, initalDollars);
                        if (availableUnits > 0)
                        {
                            if (escalatEveryRecurrence)
                            {
                                // Uses the default index, so only the profile whose month window
                                // contains the day is applied.
                                availableUnits = CalculationEscalculation(date, availableUnits);
                            }
                            tpc.AddTransaction(taxGST, date, availableUnits, conType);
                        }
                        date = date.AddDays(1);
                        diff = stop.Subtract(date);
                    } while (diff.TotalDays >= 0);
                }
                #endregion
            }
            catch (Exception e)
            {
                Helper.Logger.Error("CostEscalationRate", e);
                Base.BriveroState.MessageDisplay.ErrorMessageGeneral(e);
            }
        }

        public override void ApplyDollarsToTransactionPeriodsRelationship(DCF.Model.TransactionPeriodCollection tpc, decimal value, System.Collections.ArrayList relationships, decimal percentage, Transaction trans)
        {
            // Rebuilds each period from related transactions. It sums every period of each
            // Transaction in relationships whose payment falls in the same calendar month,
            // optionally escalates the sum, and then divides it by percentage when trans.Cost is a
            // CostCapitalisationRate, or multiplies otherwise. Example: related payments of 200
            // and 50 in March give 250, which becomes 100 with a percentage of 0.4, or 625 for a
            // capitalisation rate. There is no try block, so a zero percentage with capitalisation
            // throws to the caller.
            List<TransactionPeriod> lstItem = new List<TransactionPeriod>();
            foreach (object obj in relationships)
            {
                // Entries in relationships that are not Transaction objects are ignored.
                if (obj is Transaction)
                {
                    lstItem.AddRange(((Transaction)obj).TransactionPeriods.Cast<TransactionPeriod>().ToList());
                }
            }
            if (escalatEveryRecurrence && escalateUpToStart)
            {
                foreach (TransactionPeriod item in tpc)
                {
                    // Months with no related payments sum to zero.
                    decimal payment = lstItem.Where(c => new DateTime(c.PaymentDate.Year, c.PaymentDate.Month, 1) == new DateTime(item.PaymentDate.Year, item.PaymentDate.Month, 1)).ToList().Sum(c => c.PaymentAmount);
                    item.paymentAmount = payment;
                }

                decimal valueX = decimal.Zero;
                foreach (TransactionPeriod item in tpc)
                {
                    valueX = item.paymentAmount;

                    List<RateProfile> lstRateProfile = GetListRateProfile(item.paymentDate).OrderBy(c => c.effectiveDate).ToList();
                    if (lstRateProfile.Count > 0 && escalatEveryRecurrence && escalateUpToStart)
                    {
                        decimal multiple = decimal.One;
                        for (int i = 0; i < lstRateProfile.Count; i++)
                        {
                            // Unlike the other per-period walks, this one skips profiles at
                            // DateTime.MinValue.
                            if (lstRateProfile[i].effectiveDate != DateTime.MinValue)
                            {
                                double monthCount = 0;
                                if (i == lstRateProfile.Count - 1)
                                {
                                    monthCount = (item.paymentDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (item.paymentDate.Month - lstRateProfile[i].effectiveDate.Month);
                                }
                                else
                                {
                                    monthCount = (lstRateProfile[i + 1].effectiveDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (lstRateProfile[i + 1].effectiveDate.Month - lstRateProfile[i].effectiveDate.Month);
                                }
                                multiple = multiple * Convert.ToDecimal(Math.Pow(lstRateProfile[i].percentage + 1, monthCount / 12));
                            }
                        }
                        valueX = valueX * multiple;
                    }
                    if (trans.Cost is CostCapitalisationRate)
                    {
                        item.paymentAmount = valueX / percentage;
                    }
                    else { item.paymentAmount = valueX * percentage; }
                }
            }
            else if (escalateUpToStart)
            {
                foreach (TransactionPeriod item in tpc)
                {
                    decimal payment = lstItem.Where(c => new DateTime(c.PaymentDate.Year, c.PaymentDate.Month, 1) == new DateTime(item.PaymentDate.Year, item.PaymentDate.Month, 1)).ToList().Sum(c => c.PaymentAmount);
                    if (trans.Cost is CostCapitalisationRate)
                    {
                        // Escalation uses trans.TaskStart as the single start date for every
                        // period.
                        item.paymentAmount = escalateUpToStart ? CalculateAmoutEscalation(payment, trans.TaskStart) / percentage : payment / percentage;
                    }
                    else
                    {
                        item.paymentAmount = escalateUpToStart ? CalculateAmoutEscalation(payment, trans.TaskStart) * percentage : payment * percentage;
                    }
                }
            }
            else if (escalatEveryRecurrence || (!escalatEveryRecurrence && !escalateUpToStart))
            {
                foreach (TransactionPeriod item in tpc)
                {
                    // This branch applies no escalation, only the month sum and the percentage.
                    decimal payment = lstItem.Where(c => new DateTime(c.PaymentDate.Year, c.PaymentDate.Month, 1) == new DateTime(item.PaymentDate.Year, item.PaymentDate.Month, 1)).ToList().Sum(c => c.PaymentAmount);
                    if (trans.Cost is CostCapitalisationRate)
                    {
                        item.paymentAmount = payment / percentage;
                    }
                    else { item.paymentAmount = payment * percentage; }
                }
            }
        }

        public override void ApplyIrregularTransactionPeriods(DCF.Model.TransactionPeriodCollection tpc)
        {
            // Escalates existing period amounts only when both flags are set, compounding each one
            // to its own payment date; otherwise each amount is written back unchanged. There is
            // no try block, so exceptions reach the caller.
            if (tpc.Count == 0) { return; }
            decimal payment = 0;
            foreach (TransactionPeriod item in tpc)
            {
                payment = item.paymentAmount;
                List<RateProfile> lstRateProfile = GetListRateProfile(item.paymentDate).OrderBy(c => c.effectiveDate).ToList();
                if (lstRateProfile.Count > 0 && escalatEveryRecurrence && escalateUpToStart)
                {
                    decimal multiple = decimal.One;
                    for (int i = 0; i < lstRateProfile.Count; i++)
                    {
                        double monthCount = 0;
                        if (i == lstRateProfile.Count - 1)
                        {
                            monthCount = (item.paymentDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (item.paymentDate.Month - lstRateProfile[i].effectiveDate.Month);
                        }
                        else
                        {
                            monthCount = (lstRateProfile[i + 1].effectiveDate.Year - lstRateProfile[i].effectiveDate.Year) * 12 + (lstRateProfile[i + 1].effectiveDate.Month - lstRateProfile[i].effectiveDate.Month);
                        }
                        multiple = multiple * Convert.ToDecimal(Math.Pow(lstRateProfile[i].percentage + 1, monthCount / 12));
                    }
                    payment = payment * multiple;
                }
                item.paymentAmount = payment;
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets and sets the Rate.
        /// </summary>
        [Description("Specify escalculated factor to be used to increase dollar amount by?")]
        [Category("Details")]
        public Rate RateParameter
        {
            get { return rateParameter; }
            // The field is set before Calculate runs, so Calculate sees the new rate.
            set { rateParameter = value; Calculate(); }
        }
        /// <summary>
        /// Gets and sets escalculate up to start flag.
        /// </summary>
        [Description("Escalculated from the project start to transaction start?")]
        [Category("Recurrence"), DefaultValue(typeof(bool), "false")]
        public bool EscalateUpToStart
        {
            get { return escalateUpToStart; }
            // The flag is stored first, so Calculate uses the new mode.
            set { escalateUpToStart = value; Calculate(); }
        }

        /// <summary>
        /// Gets and sets escalculate cost on each recurrence flag.
        /// </summary>
        [Description("Escalculated cost on each recurrence?")]
        [Category("Recurrence"), DefaultValue(typeof(bool), "false")]
        public bool EscalateEveryRecurrence
        {
            get { return escalatEveryRecurrence; }
            // The flag is stored first, so Calculate uses the new mode.
            set { escalatEveryRecurrence = value; Calculate(); }
        }

        #endregion

        #region object methods

        #region serialisation and deserialisation

        /// <summary>
        /// Deserialisation constructor. Reads the rate and the escalation flags;
        /// missing values are reported and the flags default to false.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected CostEscalationRate(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The type name is only used to label the messages for absent entries.
            string thisClass = this.GetType().Name.ToString();

            #region rateParameter

            try
            {
                // An absent entry leaves rateParameter null, which turns escalation off.
                rateParameter = (Rate)info.GetValue("CostEscalationRateRate", (new Rate()).GetType());
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Missing parameter : '" + thisClass + " - Rate' : " + e.Message.ToString());
            }

            #endregion

            #region escalateUpToStart

            try
            {
                // Key names must match those written in GetObjectData.
                escalateUpToStart = info.GetBoolean("CostEscalationRateEscalateUpToStart");
            }
            catch (SerializationException e)
            {
                // Streams without this entry give false, the same as the property default.
                escalateUpToStart = false;
                Console.WriteLine("Missing parameter : '" + thisClass + " - EscalateUpToStart' : " + e.Message.ToString());
            }

            #endregion

            #region escalateEveryRecurrence

            try
            {
                escalatEveryRecurrence = info.GetBoolean("CostEscalationRateEscalateEveryRecurrence");
            }
            catch (SerializationException e)
            {
                // An absent entry gives false, which with the other flag decides the Apply branch.
                escalatEveryRecurrence = false;
                Console.WriteLine("Missing parameter : '" + thisClass + " - EscalateEveryRecurrence' : " + e.Message.ToString());
            }

            #endregion
        }

        /// <summary>
        /// Implements ISerializable 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first under its own keys. The three entries below are read back
            // by the deserialisation constructor.
            base.GetObjectData(info, context);
            string thisClass = this.GetType().Name.ToString();

            #region rateParameter

            try
            {
                // A null rate is stored as a null entry and comes back as null.
                info.AddValue("CostEscalationRateRate", rateParameter);
            }
            catch (ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : '" + thisClass + " - Rate' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : '" + thisClass + " - Rate' : " + e.Message.ToString());
            }

            #endregion

            #region escalateUpToStart

            try
            {
                info.AddValue("CostEscalationRateEscalateUpToStart", escalateUpToStart);
            }
            catch (ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : '" + thisClass + " - EscalateUpToStart' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : '" + thisClass + " - EscalateUpToStart' : " + e.Message.ToString());
            }

            #endregion

            #region escalateEveryRecurrence

            try
            {
                info.AddValue("CostEscalationRateEscalateEveryRecurrence", escalatEveryRecurrence);
            }
            catch (ArgumentNullException e)
            {
                Console.WriteLine("Argument null exception : '" + thisClass + " - EscalateEveryRecurrence' : " + e.Message.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception : '" + thisClass + " - EscalateEveryRecurrence' : " + e.Message.ToString());
            }

            #endregion
        }

        /// <summary>
        /// Adds nothing to the base behaviour, since the constructor has already restored the
        /// fields.
        /// </summary>
        public override void OnDeserialization(Object sender)
        {
            // Called by deserialisation.
            base.OnDeserialization(sender);
        }

        #endregion serialisation and deserialisation

        #endregion object methods
    }
}
