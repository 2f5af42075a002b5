using System.Windows.Forms;

using MireNix.Controls;

namespace MireNix.Base
{
    /// <summary>
    /// The window that hosts a snap-in control; BriveroState.CreateForm shows it.
    /// </summary>
    public class CalmeviaFormBase : Form
    {
        public CalmeviaFormBase(ControlBase controlBase)
        {
            this.ClientSize = controlBase.Size;
            controlBase.Dock = DockStyle.Fill;
            this.Controls.Add(controlBase);
        }
    }
}
