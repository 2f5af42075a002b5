using System.ComponentModel;
using System.Windows.Forms;

namespace MireNix.Controls
{
    /// <summary>
    /// Base of the snap-in controls: the kind of window and the title it is shown with.
    /// </summary>
    public class ControlBase : UserControl
    {
        private ControlType controlType = ControlType.Snapin;
        private string formTitle = string.Empty;

        [Browsable(false)]
        public ControlType ControlType
        {
            get { return controlType; }
            set { controlType = value; }
        }

        [Browsable(false)]
        public string FormTitle
        {
            get { return formTitle; }
            set { formTitle = value; }
        }
    }
}
