// Stand-in for Infragistics' UltraTextEditor (the real control can't be had here): a TextBox whose
// Value is its text, with the editor's edit-mode events. BeforeEnterEditMode is raised when it gets
// the focus; BeforeExitEditMode (cancellable: the focus stays) and AfterExitEditMode when it is left.
// Only an editor in edit mode leaves it and is validated, as under .NET, where a closing form
// validates its active control only (Mono validates every control of a closing form).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        private Appearance appearance;
        private bool inEditMode;

        public event CancelEventHandler BeforeEnterEditMode;
        public event BeforeExitEditModeEventHandler BeforeExitEditMode;
        public event EventHandler AfterExitEditMode;
        public event EventHandler ValueChanged;

        /// <summary>The text, as an object; null sets an empty text.</summary>
        public object Value
        {
            get { return Text; }
            set { Text = value == null || value is DBNull ? string.Empty : value.ToString(); }
        }

        /// <summary>Text shown by the real control while empty (ignored here).</summary>
        public string NullText { get; set; }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; if (value != null) value.ApplyTo(this); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            inEditMode = true;
            if (BeforeEnterEditMode != null) BeforeEnterEditMode(this, new CancelEventArgs());
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (!inEditMode) return;
            if (BeforeExitEditMode != null)
            {
                BeforeExitEditModeEventArgs args = new BeforeExitEditModeEventArgs(false, true);
                BeforeExitEditMode(this, args);
                if (args.Cancel) { e.Cancel = true; return; }
            }
            base.OnValidating(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            if (!inEditMode) return;
            inEditMode = false;
            base.OnValidated(e);
            if (AfterExitEditMode != null) AfterExitEditMode(this, EventArgs.Empty);
        }
    }
}
