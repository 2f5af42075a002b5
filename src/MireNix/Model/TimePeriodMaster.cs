/*
 * Declares an empty class whose only member is a parameterless constructor; it holds no state and
 * does no work.
 */
using MireNix.Base;
using Brivero.Financial;
using Brivero.Financial.Calculations;

namespace MireNix.Model
{
    /// <summary>
    /// Time periods collection
    /// </summary>
    public class TimePeriodMaster
    {
        public TimePeriodMaster()
        {
        }
    }
}
