/*
 * Shared assumption settings as read-write properties: cash rate, consumption tax, CPI, benchmark
 * goal, state region, report style and hurdle annualisation.
 */
using System.Drawing.Design;
using MireNix.Model;


namespace Brivero.DCF.Model
{
    public interface ICommonAssumptions
    {
        Rate CashRate { get; set; }
        TaxGST ConsumptionTax { get; set; }
        Rate CPI { get; set; }
        Goal BenchMark { get; set; }
        State StateRegion { get; set; }
        ReportTypeEnum ReportStyle { get; set; }
        RateAnualisationEnum HurdleAnnualisation { get; set; }

    }

 

}
