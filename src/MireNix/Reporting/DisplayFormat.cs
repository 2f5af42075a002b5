/*
 * Adds the visual style of an item (border width and color, back color, font, font color and text
 * alignment) on top of the size and position from DisplayLayout. Every setter stores its value and
 * then raises ItemChanged so listeners can redraw. The hidden Brush and Pen properties turn the
 * stored colors into GDI+ objects at drawing time. DisplayLine and DisplayTextBox read these
 * objects in their Draw overrides.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace MireNix.Reporting
{
    /// <summary>
    /// Reference to standard layout settings.
    /// </summary>
    [Category("Settings"), Description("Reference to standard layout settings.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DisplayFormat : DisplayLayout
    {
        /// <summary>
        /// Style state with its starting values. The font stays null here and is built in the
        /// constructor from fontStdName at 9 points.
        /// </summary>
        protected Font font = null;
        protected float lineWidth = 1f;
        protected string fontStdName = "Garamond";
        protected ContentAlignment textAlignment = ContentAlignment.MiddleCenter;
        protected Color backColor = Color.Transparent;
        protected Color lineColor = Color.Transparent;
        protected Color fontColor = Color.Black;

        public DisplayFormat()
            : base()
        {
            font = new Font(fontStdName, 9);
        }

        /// <summary>
        /// Border width
        /// </summary>
        [Category("Settings"), Description("Enter a details for this item, and what is will refer too.")]
        [DefaultValue(typeof(float), "1.0")]
        public float LineWidth
        {
            get { return lineWidth; }
            set 
            {
                // Widths below 1 are raised to 1, so 0.5 or a negative value stores 1 while 3
                // stays 3; ItemChanged fires in either case.
                if (value < 1) 
                    value = 1;

                lineWidth = value; 
                RaiseItemChanged(); 
            }
        }

        /// <summary>
        /// How field text is aligned.
        /// </summary>
        [Category("Settings"), Description("Select how text is aligned?")]
        [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
        public ContentAlignment TextAlignment
        {
            get { return textAlignment; }
            // DisplayTextBox reads this value when it asks GetRightTextAlignment for the string
            // layout.
            set { textAlignment = value; RaiseItemChanged(); }
        }


        /// <summary>
        /// Translate current text for render
        /// </summary>
        [Category("Settings"), Description("Select how text is formated?")]
        [DefaultValue(typeof(Font), "Arial, 9pt")]
        public Font Font
        {
            get { return font; }
            set { font = value; RaiseItemChanged(); }
        }

        /// <summary>
        /// Color for current selection.
        /// </summary>
        [Category("Settings"), Description("Select a color to hilight backgroud items?")]
        [DefaultValue(typeof(Color), "White")]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; RaiseItemChanged(); }
        }
        
        [Category("Settings"), Description("Select a line color?")]
        [DefaultValue(typeof(Color), "Black")]
        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; RaiseItemChanged(); }
        }

        /// <summary>
        /// Font color - specifies text and header string color
        /// </summary>
        [Category("Settings"), Description("Font color")]
        [DefaultValue(typeof(Color), "Black")]
        public Color FontColor
        {
            get { return fontColor; }
            set { fontColor = value; RaiseItemChanged(); }
        }

        /// <summary>
        /// Hidden from the property grid. Each get builds a new brush from the current color, so
        /// the caller owns the returned object, and later color changes do not affect it.
        /// </summary>
        [Browsable(false)]
        public Brush BrushBackColor
        {
            get { return new SolidBrush(backColor); }
        }

        [Browsable(false)]
        public Brush BrushLineColor
        {
            get { return new SolidBrush(lineColor); }
        }

        [Browsable(false)]
        public Brush BrushFontColor
        {
            get { return new SolidBrush(fontColor); }
        }
       
        /// <summary>
        /// Builds a new pen on each get, using the border color and the width that LineWidth keeps
        /// at 1 or more.
        /// </summary>
        [Browsable(false)]
        public Pen PenLine
        {
            get { return new Pen(lineColor, lineWidth); }
        }

        /// <summary>
        /// Built through BrushBackColor, so this pen takes the back color and the default Pen width
        /// of 1.
        /// </summary>
        [Browsable(false)]
        public Pen PenBack
        {
            get { return new Pen(BrushBackColor); }
        }

        [Browsable(false)]
        public Pen PenFont
        {
            get { return new Pen(BrushFontColor); }
        }

        public override string ToString()
        {
            return "";
        }

        public void ScaleText()
        {
        }
    }
}
