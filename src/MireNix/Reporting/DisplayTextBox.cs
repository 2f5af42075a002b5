/*
 * Draws a box at Location with Size in three steps: the border outline, then the background fill,
 * then the Description text inside the same rectangle, placed by TextAlignment and colored with
 * FontColor.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace MireNix.Reporting
{
    /// <summary>
    /// Reference to report text box item.
    /// </summary>
    [Category("Settings"), Description("Reference to report text box item.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DisplayTextBox : DisplayFormat
    {
        public override void Draw(Graphics g)
        {
            // Draw background
            g.DrawRectangle(this.PenLine, this.location.X, this.location.Y, this.size.Width, this.size.Height);

            g.FillRectangle(this.BrushBackColor, this.RectF);

            // The text wraps within RectF, and its StringFormat comes from the alignment mapper in
            // DisplayBase.
            g.DrawString(this.description.ToString(), this.font, this.BrushFontColor, RectF, GetRightTextAlignment(this.TextAlignment));

            // Send back to scroller
            base.Draw(g); 
        }
    }
}
