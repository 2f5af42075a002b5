// Stand-in for Infragistics' UltraDateTimeEditor (the real control can't be had here): a
// DateTimePicker whose Value is a boxed DateTime (set from a DateTime, a date text or an object;
// null leaves the date as it is). FormatString is the custom display format. ReadOnly undoes
// changes made by the user. AfterCloseUp is raised when the calendar closes.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraDateTimeEditor : DateTimePicker, ISupportInitialize
    {
        private bool readOnly;
        private DateTime heldValue;
        private int settingValue;
        private string formatString;
        private Appearance appearance;

        public event EventHandler AfterCloseUp;
        public event CancelEventHandler BeforeEnterEditMode;
        public event EventHandler AfterExitEditMode;

        public UltraDateTimeEditor()
        {
            Format = DateTimePickerFormat.Short;
        }

        /// <summary>The date, as a boxed DateTime.</summary>
        public new object Value
        {
            get { return base.Value; }
            set
            {
                if (value == null || value is DBNull) return;
                DateTime d = value is DateTime ? (DateTime)value : Convert.ToDateTime(value);
                DateTime = d;
            }
        }

        /// <summary>The date.</summary>
        public DateTime DateTime
        {
            get { return base.Value; }
            set
            {
                if (value < MinDate) value = MinDate;
                if (value > MaxDate) value = MaxDate;
                settingValue++;
                try { base.Value = value; heldValue = value; }
                finally { settingValue--; }
            }
        }

        /// <summary>A .NET date format shown in the editor.</summary>
        public string FormatString
        {
            get { return formatString; }
            set
            {
                formatString = value;
                if (string.IsNullOrEmpty(value)) Format = DateTimePickerFormat.Short;
                else { CustomFormat = value; Format = DateTimePickerFormat.Custom; }
            }
        }

        /// <summary>When set, changes made by the user are undone.</summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; heldValue = base.Value; }
        }

        /// <summary>Text-selection members of the real editor; a date picker has no text selection.</summary>
        public void SelectAll() { }
        public int SelectionStart { get; set; }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            if (readOnly && settingValue == 0 && base.Value != heldValue)
            {
                settingValue++;
                try { base.Value = heldValue; }
                finally { settingValue--; }
                return;
            }
            if (settingValue == 0) heldValue = base.Value;
            base.OnValueChanged(eventargs);
        }

        protected override void OnCloseUp(EventArgs eventargs)
        {
            base.OnCloseUp(eventargs);
            if (AfterCloseUp != null) AfterCloseUp(this, EventArgs.Empty);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (BeforeEnterEditMode != null) BeforeEnterEditMode(this, new CancelEventArgs());
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (AfterExitEditMode != null) AfterExitEditMode(this, EventArgs.Empty);
        }
    }
}
