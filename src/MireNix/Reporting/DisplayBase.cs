/*
 * Root of the display item hierarchy. It holds the description text and zoom factor that every
 * item carries, plus three preset brushes for subclasses. It also has a helper that turns a
 * ContentAlignment into the StringFormat used when drawing text. Draw does nothing here; drawable
 * subclasses override it and call it again at the end of their own drawing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace MireNix.Reporting
{
    public class DisplayBase
    {
        /// <summary>
        /// Preset brushes built in the constructor (black for text, orange for selection, light
        /// yellow for hover), kept for subclasses to paint with.
        /// </summary>
        protected SolidBrush brushTextColor = null;
        protected SolidBrush brushSelectedColor = null;
        protected SolidBrush hoverBackColor = null;


        public DisplayBase()
        {
            brushTextColor = new SolidBrush(Color.Black);
            brushSelectedColor = new SolidBrush(Color.Orange);
            hoverBackColor = new SolidBrush(Color.LightYellow);
        }

        /// <summary>
        /// Internal, so drawing code in the same assembly can read the raw text directly;
        /// DisplayTextBox passes it straight to DrawString.
        /// </summary>
        internal string description = "";
        public string Description
        {
            get { return description; }
            set { description = value; }
        }


        // Zoom ratio for current selection
        private float scaleFactor = 1f;
        public float ScaleFactor
        {
            get { return scaleFactor; }
            set { scaleFactor = value; }
        }

        // Provides a simple way to change text over selected box description.
        protected StringFormat GetRightTextAlignment(ContentAlignment value)
        {
            // Each call returns a new StringFormat that the caller owns. The horizontal part of
            // the value (Left, Center, Right) sets Alignment, and the vertical part (Top, Middle,
            // Bottom) sets LineAlignment, each to Near, Center or Far. BottomRight, for example,
            // gives Far and Far. A value that matches none of the nine cases, such as combined
            // flags, keeps the StringFormat defaults of Near and Near.
            StringFormat stringFormat = new StringFormat();

            // Provided a simple way to map directions
            switch (value)
            {
                case ContentAlignment.TopLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                                stringFormat.LineAlignment = StringAlignment.Near; break;
                case ContentAlignment.MiddleLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                                stringFormat.LineAlignment = StringAlignment.Center; break;
                case ContentAlignment.BottomLeft:
                    stringFormat.Alignment = StringAlignment.Near;
                                stringFormat.LineAlignment = StringAlignment.Far; break;
                case ContentAlignment.TopCenter:
                    stringFormat.Alignment = StringAlignment.Center;
                                stringFormat.LineAlignment = StringAlignment.Near; break;
                case ContentAlignment.MiddleCenter:
                    stringFormat.Alignment = StringAlignment.Center;
                                stringFormat.LineAlignment = StringAlignment.Center; break;
                case ContentAlignment.BottomCenter:
                    stringFormat.Alignment = StringAlignment.Center;
                                stringFormat.LineAlignment = StringAlignment.Far; break;
                case ContentAlignment.TopRight:
                    stringFormat.Alignment = StringAlignment.Far;
                                stringFormat.LineAlignment = StringAlignment.Near; break;
                case ContentAlignment.MiddleRight:
                    stringFormat.Alignment = StringAlignment.Far;
                                stringFormat.LineAlignment = StringAlignment.Center; break;
                case ContentAlignment.BottomRight:
                    stringFormat.Alignment = StringAlignment.Far;
                                stringFormat.LineAlignment = StringAlignment.Far; break;
            }

            return stringFormat;
        }

        /// <summary>
        /// Does nothing here; overrides do their own painting first and then call this.
        /// </summary>
        public virtual void Draw(Graphics g)
        {
            // Virtual method for inheritance
        }
    }
}
