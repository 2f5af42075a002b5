/*
 * Delegates: one turns data and a shell command into a control; one passes back an item.
 */
using System.Windows.Forms;
using MireNix.Base;
using Brivero;

namespace MireNix.Base
{
    public delegate Controls.ControlBase EventShellCommand(object data, EnumShellCommand shellCommand);
    public delegate void EventViewCallBack(object item);
}
