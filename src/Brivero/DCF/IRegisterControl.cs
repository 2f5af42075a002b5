/*
 * Contract for adding and removing Windows Forms controls, each placed relative to a reference
 * control or added as an external control.
 */
using System.Windows.Forms;

namespace Brivero.DCF
{
    public interface IRegisterControl
    {
        void AddControl(Control value, Control referenceControl);
        void AddExternalControl(Control value);
        void RemoveControl(Control value, Control referenceControl);
        void RemoveExternalControl(Control value);
    }
   
}
