/*
 * Draws a straight line with the border pen from the item's Location to End. End is an absolute
 * point, not an offset from Location, and Size plays no part in the drawing.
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
    public class DisplayLine : DisplayFormat
    {
        public override void Draw(Graphics g)
        {
            // Draw background
            g.DrawLine(this.PenLine, location, end);

            // Send back to scroller
            base.Draw(g);
        }

        public Point End
        {
            get { return this.end; }
            set { this.end = value; RaiseItemChanged(); }
        }

        protected Point end = new Point(0, 0);
    }
}
