// Stand-in for Infragistics' UltraCalendarCombo (Infragistics.Win.UltraWinSchedule; the real
// control can't be had here): a DateTimePicker. Date buttons (Today, ...) and the non-auto-size
// height are accepted and kept; the picker's own calendar does the work.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    /// <summary>A button of the calendar drop-down (kept, not drawn).</summary>
    public class DateButton
    {
        public string Caption { get; set; }
    }
}

namespace Infragistics.Win.UltraWinSchedule
{
    public class DateButtonsCollection : IEnumerable
    {
        private readonly List<CalendarCombo.DateButton> buttons = new List<CalendarCombo.DateButton>();

        public CalendarCombo.DateButton Add(CalendarCombo.DateButton button) { buttons.Add(button); return button; }
        public int Count { get { return buttons.Count; } }
        public IEnumerator GetEnumerator() { return buttons.GetEnumerator(); }
    }

    public class UltraCalendarCombo : DateTimePicker, ISupportInitialize
    {
        private readonly DateButtonsCollection dateButtons = new DateButtonsCollection();

        public DateButtonsCollection DateButtons { get { return dateButtons; } }

        public int NonAutoSizeHeight { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
