using Brivero;
using MireNix.Model;

namespace MireNix.Helper
{
    /// <summary>
    /// The one-line texts the entry views show on their drop-down buttons.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// The descriptions of the items separated by ", ".
        /// </summary>
        public static string ItemsDisplay(BriveroBaseCollection collection)
        {
            return collection.ItemsDisplay();
        }

        /// <summary>
        /// The working days of the week, such as "Mon, Tue, Wed, Thur, Fri".
        /// </summary>
        public static string WeekDisplay(Week week)
        {
            return week.WeekDisplay();
        }
    }
}
