// Stand-in for Infragistics' UltraComboEditor (the real control can't be had here): a ComboBox
// that lists ValueListItems. Value is the DataValue of the selected item, and setting Value selects
// the item with an equal DataValue (or, for a string, an equal DisplayText). SelectionChangeCommitted
// is raised for user commits only (mouse, or keyboard where the ComboBox does not report it);
// SelectionChanged and ValueChanged on every change of the selection, by the user or the code.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        private readonly ValueListItemsCollection items = new ValueListItemsCollection();
        private readonly EditorButtonsCollection buttonsRight = new EditorButtonsCollection();
        private DropDownStyle dropDownStyle = Infragistics.Win.DropDownStyle.Default;
        private ValueListSortStyle sortStyle = ValueListSortStyle.None;
        private Appearance appearance;
        private int rebuilding;
        private object rememberedValue;
        private object lastRaisedValue;
        private bool keyChanging;
        private bool committed;

        public event CancelEventHandler BeforeDropDown;
        public event CancelEventHandler BeforeEnterEditMode;
        public event EventHandler AfterExitEditMode;
        public event EventHandler SelectionChanged;
        public event EventHandler ValueChanged;

        public UltraComboEditor()
        {
            items.Changed += (s, e) => RebuildList();
        }

        /// <summary>The listed items.</summary>
        public new ValueListItemsCollection Items { get { return items; } }

        /// <summary>Buttons on the right side of the editor (kept, not drawn).</summary>
        public EditorButtonsCollection ButtonsRight { get { return buttonsRight; } }

        /// <summary>
        /// An index past the listed items is ignored: the callers set their default index before
        /// some lists are filled (the sensitivity controls' timing list fills on drop-down).
        /// </summary>
        public override int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set { if (value < base.Items.Count) base.SelectedIndex = value; }
        }

        /// <summary>The selected item, or null.</summary>
        public new ValueListItem SelectedItem
        {
            get
            {
                int i = SelectedIndex;
                return i >= 0 && i < items.Count ? items[i] : null;
            }
            set { SelectedIndex = value == null ? -1 : items.IndexOf(value); }
        }

        /// <summary>The DataValue of the selected item; with a typed text matching no item, that text.</summary>
        public object Value
        {
            get
            {
                ValueListItem item = SelectedItem;
                if (item != null) return item.DataValue;
                string text = Text;
                if (string.IsNullOrEmpty(text)) return null;
                int i = IndexOfText(text);
                if (i >= 0) return items[i].DataValue;
                return base.DropDownStyle == ComboBoxStyle.DropDownList ? null : text;
            }
            set
            {
                int i = value == null || value is DBNull ? -1 : items.IndexOfDataValue(value);
                if (i < 0 && value is string) i = IndexOfText((string)value);
                if (i >= 0 || value == null || value is DBNull || base.DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    SelectedIndex = i;
                    if (i < 0 && base.DropDownStyle != ComboBoxStyle.DropDownList) Text = string.Empty;
                }
                else
                {
                    SelectedIndex = -1;
                    Text = value.ToString();
                }
                RaiseValueChangedIfChanged();
            }
        }

        public new DropDownStyle DropDownStyle
        {
            get { return dropDownStyle; }
            set
            {
                dropDownStyle = value;
                base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            }
        }

        /// <summary>Sorts the list by text when Ascending/Descending.</summary>
        public ValueListSortStyle SortStyle
        {
            get { return sortStyle; }
            set { sortStyle = value; RebuildList(); }
        }

        public int DropDownListWidth
        {
            get { return DropDownWidth; }
            set { if (value > 0) DropDownWidth = value; }
        }

        /// <summary>Text shown by the real control while nothing is chosen (ignored here).</summary>
        public string NullText { get; set; }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; if (value != null) value.ApplyTo(this); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        private int IndexOfText(string text)
        {
            for (int i = 0; i < items.Count; i++)
                if (string.Equals(items[i].DisplayText, text, StringComparison.Ordinal)) return i;
            return -1;
        }

        /// <summary>Fills the ComboBox from <see cref="Items"/>, keeping the chosen value where it is still listed.</summary>
        private void RebuildList()
        {
            rebuilding++;
            try
            {
                ValueListItem old = base.SelectedItem as ValueListItem;
                if (old != null) rememberedValue = old.DataValue;
                if (sortStyle != ValueListSortStyle.None) items.Sort(sortStyle);
                BeginUpdate();
                base.Items.Clear();
                for (int i = 0; i < items.Count; i++) base.Items.Add(items[i]);
                EndUpdate();
                int sel = rememberedValue == null ? -1 : items.IndexOfDataValue(rememberedValue);
                if (sel >= 0) base.SelectedIndex = sel;
                lastRaisedValue = Value;
            }
            finally
            {
                rebuilding--;
            }
        }

        private void RaiseValueChangedIfChanged()
        {
            object v = Value;
            if (Equals(v, lastRaisedValue)) return;
            lastRaisedValue = v;
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (rebuilding > 0) return;
            ValueListItem item = SelectedItem;
            rememberedValue = item == null ? null : item.DataValue;
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
            RaiseValueChangedIfChanged();
            // A change made with the keyboard is a user commit too; raise it where the
            // ComboBox itself did not.
            if (keyChanging && !committed) OnSelectionChangeCommitted(EventArgs.Empty);
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            committed = true;
            base.OnSelectionChangeCommitted(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            keyChanging = true;
            committed = false;
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            keyChanging = false;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (rebuilding == 0 && SelectedIndex < 0) RaiseValueChangedIfChanged();
        }

        protected override void OnDropDown(EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();
            if (BeforeDropDown != null) BeforeDropDown(this, args);
            base.OnDropDown(e);
            if (args.Cancel) BeginInvoke((MethodInvoker)delegate { DroppedDown = false; });
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (BeforeEnterEditMode != null) BeforeEnterEditMode(this, new CancelEventArgs());
        }

        protected override void OnLeave(EventArgs e)
        {
            keyChanging = false;
            base.OnLeave(e);
            if (AfterExitEditMode != null) AfterExitEditMode(this, EventArgs.Empty);
        }
    }
}
