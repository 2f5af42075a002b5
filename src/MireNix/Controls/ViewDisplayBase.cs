/*
 * Base panel for the compact and expanded views; its only addition is the internal loading flag,
 * which subclasses raise while they write values into their controls.
 */
using System.Linq.Expressions;
using System.Windows.Forms;
using MireNix.Base;

namespace MireNix.Controls {
    #region ViewDisplayBase
    // *********************************** Main ViewDisplayBase
    public class ViewDisplayBase : Panel {
        #region Generated Windows Control Interface
        internal bool loading = false;
        public ViewDisplayBase()
        {
        }
        #endregion
        // *********************************** End Main ViewDisplayBase
    }
    // *********************************** End ViewDisplayBase
    #endregion
}
