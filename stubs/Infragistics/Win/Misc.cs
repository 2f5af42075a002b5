// Stand-in for Infragistics' UltraLabel, UltraButton and UltraGroupBox (Infragistics.Win.Misc; the
// real controls can't be had here): a Label, a Button and a GroupBox. The label and button show the
// colours, font and text alignment of their Appearance; the other dressing is accepted and ignored.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraLabel : Label, ISupportInitialize
    {
        private Appearance appearance;

        public UltraLabel() { TextAlign = ContentAlignment.TopLeft; }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set
            {
                appearance = value;
                if (value == null) return;
                value.ApplyTo(this);
                TextAlign = value.ToContentAlignment(TextAlign);
            }
        }

        /// <summary>Whether long text wraps (a Label wraps anyway).</summary>
        public bool WrapText { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraButton : Button, ISupportInitialize
    {
        private Appearance appearance;

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set
            {
                appearance = value;
                if (value == null) return;
                value.ApplyTo(this);
                TextAlign = value.ToContentAlignment(TextAlign);
            }
        }

        /// <summary>Back colour set by the designer of the real control.</summary>
        public Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public bool WrapText { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        private Appearance appearance;

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; if (value != null) value.ApplyTo(this); }
        }

        /// <summary>Whether the real control draws with the system theme (ignored).</summary>
        public bool SupportThemes { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
