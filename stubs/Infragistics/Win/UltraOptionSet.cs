// Stand-in for Infragistics' UltraCheckEditor and UltraOptionSet (the real controls can't be had
// here). The check editor is a CheckBox. The option set is a panel with one RadioButton per
// ValueListItem, laid out from ItemOrigin downwards (ItemSpacingVertical apart); Value is the
// DataValue of the checked item, and ValueChanged is raised whenever the checked item changes, by
// the user or by the code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        private Appearance appearance;

        /// <summary>Value given for the checked state by the real control (kept, not used).</summary>
        public object CheckedValue { get; set; }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; if (value != null) value.ApplyTo(this); }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraOptionSet : Panel, ISupportInitialize
    {
        private readonly ValueListItemsCollection items = new ValueListItemsCollection();
        private readonly List<RadioButton> buttons = new List<RadioButton>();
        private int checkedIndex = -1;
        private Point itemOrigin = Point.Empty;
        private int itemSpacingVertical;
        private int minColumnWidth;
        private int updating;
        private UIElementBorderStyle borderStyle;
        private Appearance appearance;

        public event EventHandler ValueChanged;

        public UltraOptionSet()
        {
            items.Changed += (s, e) => RebuildButtons();
        }

        public ValueListItemsCollection Items { get { return items; } }

        /// <summary>Index of the checked item, -1 for none.</summary>
        public int CheckedIndex
        {
            get { return checkedIndex; }
            set
            {
                if (value < -1 || value >= items.Count) value = -1;
                SetChecked(value);
            }
        }

        public ValueListItem CheckedItem
        {
            get { return checkedIndex >= 0 && checkedIndex < items.Count ? items[checkedIndex] : null; }
            set { CheckedIndex = value == null ? -1 : items.IndexOf(value); }
        }

        /// <summary>DataValue of the checked item; setting it checks the item with an equal DataValue.</summary>
        public object Value
        {
            get { ValueListItem item = CheckedItem; return item == null ? null : item.DataValue; }
            set
            {
                int i = value == null ? -1 : items.IndexOfDataValue(value);
                if (i < 0 && value != null)
                    for (int k = 0; k < items.Count; k++)
                        if (items[k].DataValue != null && items[k].DataValue.ToString() == value.ToString()) { i = k; break; }
                SetChecked(i);
            }
        }

        public Point ItemOrigin
        {
            get { return itemOrigin; }
            set { itemOrigin = value; LayoutButtons(); }
        }

        public int ItemSpacingVertical
        {
            get { return itemSpacingVertical; }
            set { itemSpacingVertical = value; LayoutButtons(); }
        }

        public int MinColumnWidth
        {
            get { return minColumnWidth; }
            set { minColumnWidth = value; LayoutButtons(); }
        }

        /// <summary>Border of the set: Solid and the raised/inset styles draw a single line.</summary>
        public new UIElementBorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == UIElementBorderStyle.None || value == UIElementBorderStyle.Default
                    ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; if (value != null) value.ApplyTo(this); }
        }

        public void BeginInit() { }
        public void EndInit() { LayoutButtons(); }

        private void SetChecked(int index)
        {
            if (index == checkedIndex) return;
            checkedIndex = index;
            updating++;
            try
            {
                for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == index;
            }
            finally { updating--; }
            if (ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        private void RebuildButtons()
        {
            object value = Value;
            SuspendLayout();
            updating++;
            try
            {
                foreach (RadioButton b in buttons) { Controls.Remove(b); b.Dispose(); }
                buttons.Clear();
                for (int i = 0; i < items.Count; i++)
                {
                    RadioButton b = new RadioButton();
                    b.AutoSize = false;
                    b.Text = items[i].DisplayText;
                    b.Tag = i;
                    b.TabStop = true;
                    b.CheckedChanged += Button_CheckedChanged;
                    buttons.Add(b);
                    Controls.Add(b);
                    b.SendToBack();
                }
                int keep = value == null ? -1 : items.IndexOfDataValue(value);
                checkedIndex = keep;
                for (int i = 0; i < buttons.Count; i++) buttons[i].Checked = i == keep;
            }
            finally { updating--; }
            LayoutButtons();
            ResumeLayout();
        }

        private void LayoutButtons()
        {
            // One row per item: the font height plus ItemSpacingVertical; a new column starts
            // where the rows would run past the bottom.
            int row = FontHeight;
            int y = itemOrigin.Y;
            int x = itemOrigin.X;
            int columnWidth = minColumnWidth;
            foreach (RadioButton b in buttons)
            {
                if (y + row > ClientSize.Height && y > itemOrigin.Y && ClientSize.Height > 0)
                {
                    x += Math.Max(columnWidth, 1) + 4;
                    y = itemOrigin.Y;
                    columnWidth = minColumnWidth;
                }
                Size pref = b.PreferredSize;
                b.Bounds = new Rectangle(x, y, pref.Width, Math.Max(row + 2, Math.Min(pref.Height, row + itemSpacingVertical)));
                columnWidth = Math.Max(columnWidth, pref.Width);
                y += row + itemSpacingVertical;
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            LayoutButtons();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutButtons();
        }

        private void Button_CheckedChanged(object sender, EventArgs e)
        {
            if (updating > 0) return;
            RadioButton b = (RadioButton)sender;
            if (b.Checked) SetChecked((int)b.Tag);
        }
    }
}
