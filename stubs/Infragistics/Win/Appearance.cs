// Stand-in for Infragistics' core appearance and enum types (Infragistics.Win; the real library
// can't be had here). Appearance and FontData only carry the values the designer code sets; the
// stand-in controls apply the colours, alignment and font where a standard control can show them.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
    public enum DefaultableBoolean { Default, True, False }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum GradientStyle { Default, None, Vertical, Horizontal }
    public enum UIElementBorderStyle { Default, None, Solid, Inset, Raised, Rounded1, Rounded4 }
    public enum ButtonDisplayStyle { Always, OnMouseEnter, OnRight, Never }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum ValueListSortStyle { None, Ascending, Descending }

    /// <summary>Font settings of an <see cref="Appearance"/>.</summary>
    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public string Name { get; set; }
        public float SizeInPoints { get; set; }

        /// <summary>The font these settings make from <paramref name="baseFont"/>.</summary>
        public Font ToFont(Font baseFont)
        {
            if (baseFont == null) baseFont = Control.DefaultFont;
            if (Bold == DefaultableBoolean.Default && Italic == DefaultableBoolean.Default
                && string.IsNullOrEmpty(Name) && SizeInPoints <= 0)
                return baseFont;
            FontStyle style = baseFont.Style;
            if (Bold == DefaultableBoolean.True) style |= FontStyle.Bold;
            if (Bold == DefaultableBoolean.False) style &= ~FontStyle.Bold;
            if (Italic == DefaultableBoolean.True) style |= FontStyle.Italic;
            if (Italic == DefaultableBoolean.False) style &= ~FontStyle.Italic;
            return new Font(string.IsNullOrEmpty(Name) ? baseFont.FontFamily.Name : Name,
                SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints, style);
        }
    }

    /// <summary>Colours, alignment, font and image of an element.</summary>
    public class Appearance
    {
        private readonly FontData fontData = new FontData();

        public Appearance() { BackColor = Color.Empty; ForeColor = Color.Empty; }
        public Appearance(string key) : this() { Key = key; }

        public string Key { get; set; } = string.Empty;
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BackColorDisabled { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Alpha BorderAlpha { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public FontData FontData { get { return fontData; } }
        /// <summary>An Image, or an index into the owner's image list.</summary>
        public object Image { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }

        public string TextHAlignAsString
        {
            get { return TextHAlign.ToString(); }
            set { TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true); }
        }

        public string TextVAlignAsString
        {
            get { return TextVAlign.ToString(); }
            set { TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value, true); }
        }

        /// <summary>Gives the content alignment of these settings, or <paramref name="fallback"/>.</summary>
        public ContentAlignment ToContentAlignment(ContentAlignment fallback)
        {
            int col = TextHAlign == HAlign.Left ? 0 : TextHAlign == HAlign.Center ? 1 : TextHAlign == HAlign.Right ? 2 : -1;
            int row = TextVAlign == VAlign.Top ? 0 : TextVAlign == VAlign.Middle ? 1 : TextVAlign == VAlign.Bottom ? 2 : -1;
            if (col < 0 && row < 0) return fallback;
            int fcol = 0, frow = 0, f = (int)fallback;
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 3; c++)
                    if (f == 1 << (r * 4 + c)) { frow = r; fcol = c; }
            if (col < 0) col = fcol;
            if (row < 0) row = frow;
            return (ContentAlignment)(1 << (row * 4 + col));
        }

        /// <summary>Applies the colours and font to <paramref name="control"/>.</summary>
        public void ApplyTo(Control control)
        {
            if (!BackColor.IsEmpty) control.BackColor = BackColor;
            if (!ForeColor.IsEmpty) control.ForeColor = ForeColor;
            Font f = FontData.ToFont(control.Font);
            if (!ReferenceEquals(f, control.Font)) control.Font = f;
        }
    }

    /// <summary>Arguments of the BeforeExitEditMode event; Cancel keeps the editor in edit mode.</summary>
    public class BeforeExitEditModeEventArgs : System.ComponentModel.CancelEventArgs
    {
        public BeforeExitEditModeEventArgs(bool forceExit, bool applyChanges)
        {
            ForceExit = forceExit;
            ApplyChanges = applyChanges;
        }
        public bool ForceExit { get; private set; }
        public bool ApplyChanges { get; set; }
    }

    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);

    /// <summary>Base of the buttons shown inside an editor.</summary>
    public class EditorButtonBase
    {
        private bool enabled = true;
        public string Key { get; set; } = string.Empty;
        public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }
        public bool Visible { get; set; } = true;
        internal event EventHandler Changed;
        protected void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
    }
}
