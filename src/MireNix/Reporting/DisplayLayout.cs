using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace MireNix.Reporting
{
    /// <summary>
    /// Determines the size and position for a specified item
    /// </summary>
    [Category("Settings"), Description("Determines the size and position for a specified item")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DisplayLayout : DisplayEvents
    {
        protected SizeF size;
        protected PointF location;

        public DisplayLayout()
            : base()
        {
            // Default box is 100 by 50, matching the DefaultValue attribute on Size.
            size = new Size(100, 50);
            location = new PointF(0, 0);
        }

        /// <summary>
        ///  Size for current item - height and width
        /// </summary>
        [Category("Settings"), Description("Size for current item - height and width")]
        [DefaultValue(typeof(Size), "100,50")]
        public SizeF Size
        {
            get { return size; }
            set { size = value; RaiseItemChanged(); }
        }

        /// <summary>
        /// Current starting point - x and y
        /// </summary>
        [Category("Settings"), Description("Current starting point - x and y")]
        [DefaultValue(typeof(Point), "0,0")]
        public PointF Location
        {
            get { return location; }
            set { location = value; RaiseItemChanged(); }
        }

        /// <summary>
        /// Built fresh from location and size on each read.
        /// </summary>
        public RectangleF RectF
        {
            get { return new RectangleF(this.location, this.size); }
        }

        public override string ToString()
        {
            return "";
        }

        // Used by event arguments to determine if point is within region of item on canvas
        public bool IsItemSelected(float eX, float eY)
        {
            // A zero size never matches.
            if (size.IsEmpty) 
                return false;
        
            // Ensure location is valid
            if (float.IsNaN(location.X) || float.IsNaN(location.Y)) 
                return false;

            #region Determine if point exists within 
            float originX = location.X + 2;
            float originY = location.Y + 2;

            float boundX = location.X + size.Width - 4;
            float boundY = location.Y + size.Height - 4;

            // Determine of point is selected within bounds (X and Y)
            if (eX >= originX && eX <= boundX && eY >= originY && eY <= boundY)
                return true;
            #endregion Determine if point exists within


            return false;
        }
    }
}
