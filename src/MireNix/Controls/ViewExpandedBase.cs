/*
 * Expanded view in which a group box fills the whole panel; TextGroupBox reads and writes the
 * box's caption, and DisplayPanel places content panels inside the box.
 */
using System;
using System.Linq.Expressions;
using Infragistics.Win.Misc;
using System.Windows.Forms;

namespace MireNix.Controls {
    #region ViewExpanded
    // *********************************** Expanded DisplayControl
    public class ViewExpandedBase : ViewDisplayBase {
        #region Built in Controls
        internal Infragistics.Win.Misc.UltraGroupBox groupingBox;
        #endregion
        // ************************ Building controls **********

        #region Generated Windows Control Interface
        public ViewExpandedBase()
        {
            this.SuspendLayout();
            this.groupingBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.groupingBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(groupingBox);
            this.ResumeLayout(false);
        }
        public String TextGroupBox {
            get {
                return this.groupingBox.Text;
            }
            set {
                this.groupingBox.Text = value;
                // Refresh repaints the new caption at once instead of waiting for the next paint.
                this.groupingBox.Refresh();
            }
        }
        /// <summary>
        /// Write-only; each assignment adds another panel to the group box and never removes
        /// earlier ones, with init and layout suspended so the box lays out once.
        /// </summary>
        public Panel DisplayPanel {
            set {
                groupingBox.BeginInit();
                this.groupingBox.SuspendLayout();
                this.groupingBox.Controls.Add(value);
                this.groupingBox.EndInit();
                this.groupingBox.ResumeLayout(false);
            }
        }
        #endregion
    }
    // *********************************** End Generic ViewExpanded class
    #endregion
}
