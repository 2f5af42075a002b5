// Stand-in for Infragistics' UltraDropDownButton and UltraPopupControlContainer
// (Infragistics.Win.Misc; the real controls can't be had here). The button is a Button with a
// drop-down arrow. Dropping down first raises DroppingDown (cancellable; the handler may set
// PopupItem), then shows the PopupControl of the PopupItem (or PopupItemProvider) container under
// the button in a ToolStripDropDown, inside a ContainerControl so that its controls get Enter and
// Leave as on a form. When that popup closes, the control focused in it is left, the control goes
// back to where it was (hidden) and ClosedUp is raised. With the default Style the arrow part drops
// down and the rest of the button raises Click; with the other styles the whole button drops down.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public enum SplitButtonDisplayStyle { Normal, DropDownButtonOnly, PopupOnly }

    /// <summary>Holds the control that a drop-down button shows as its popup.</summary>
    public class UltraPopupControlContainer : Component
    {
        public UltraPopupControlContainer() { }
        public UltraPopupControlContainer(IContainer container) { if (container != null) container.Add(this); }

        public Control PopupControl { get; set; }
    }

    public class UltraDropDownButton : Button
    {
        private const int ArrowWidth = 16;
        private Appearance appearance;
        private ToolStripDropDown dropDown;
        private bool mouseOnArrow;
        private bool wrapText = true;

        public event CancelEventHandler DroppingDown;
        public event EventHandler ClosedUp;

        public UltraDropDownButton()
        {
            TextAlign = ContentAlignment.MiddleCenter;
            Padding = new Padding(0, 0, ArrowWidth, 0);
        }

        /// <summary>The container (an UltraPopupControlContainer) whose control drops down.</summary>
        public object PopupItem { get; set; }

        /// <summary>Container used when PopupItem is not set.</summary>
        public object PopupItemProvider { get; set; }

        /// <summary>Key of the popup item in the real control's provider (kept, not used).</summary>
        public string PopupItemKey { get; set; }

        public SplitButtonDisplayStyle Style { get; set; }

        public bool WrapText
        {
            get { return wrapText; }
            set { wrapText = value; Invalidate(); }
        }

        public bool IsDroppedDown { get { return dropDown != null; } }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set
            {
                appearance = value;
                if (value == null) return;
                value.ApplyTo(this);
                TextAlign = value.ToContentAlignment(TextAlign);
            }
        }

        /// <summary>Raises DroppingDown and shows the popup control under the button.</summary>
        public void DropDown()
        {
            if (IsDroppedDown) return;
            CancelEventArgs args = new CancelEventArgs();
            if (DroppingDown != null) DroppingDown(this, args);
            if (args.Cancel) return;
            UltraPopupControlContainer container = (PopupItem ?? PopupItemProvider) as UltraPopupControlContainer;
            Control popup = container == null ? null : container.PopupControl;
            if (popup == null || popup.IsDisposed) return;

            Control oldParent = popup.Parent;
            Point oldLocation = popup.Location;
            bool oldVisible = popup.Visible;
            DockStyle oldDock = popup.Dock;
            AnchorStyles oldAnchor = popup.Anchor;
            Size size = popup.Size;
            Font font = popup.Font;
            if (oldParent != null) oldParent.Controls.Remove(popup);
            popup.Dock = DockStyle.Fill;
            popup.Visible = true;
            ContainerControl frame = new ContainerControl();
            frame.Size = size;
            frame.Controls.Add(popup);

            ToolStripControlHost host = new ToolStripControlHost(frame);
            host.AutoSize = false;
            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            host.Size = size;
            ToolStripDropDown dd = new ToolStripDropDown();
            dd.Font = font;
            dd.Padding = Padding.Empty;
            dd.AutoSize = false;
            dd.Size = new Size(size.Width + 2, size.Height + 2);
            dd.Items.Add(host);
            dd.Closed += (s, e) =>
            {
                dropDown = null;
                frame.ActiveControl = popup;
                popup.Parent = null;
                host.Control.Parent = null;
                dd.Items.Remove(host);
                popup.Visible = false;
                popup.Dock = oldDock;
                popup.Anchor = oldAnchor;
                if (oldParent != null && !oldParent.IsDisposed)
                {
                    oldParent.Controls.Add(popup);
                    popup.Location = oldLocation;
                }
                popup.Visible = oldVisible;
                if (IsHandleCreated && !IsDisposed) BeginInvoke((MethodInvoker)delegate { dd.Dispose(); frame.Dispose(); });
                else { dd.Dispose(); frame.Dispose(); }
                Invalidate();
                if (ClosedUp != null) ClosedUp(this, EventArgs.Empty);
            };
            dropDown = dd;
            Invalidate();
            dd.Show(this, new Point(0, Height));
            popup.Focus();
        }

        /// <summary>Closes the popup when it is shown.</summary>
        public void CloseUp()
        {
            if (dropDown != null) dropDown.Close();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            CloseUp();
            base.OnHandleDestroyed(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            mouseOnArrow = mevent.X >= Width - ArrowWidth;
            base.OnMouseDown(mevent);
        }

        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            base.OnKeyDown(kevent);
            if (kevent.KeyCode == Keys.Down && kevent.Alt || kevent.KeyCode == Keys.F4) { kevent.Handled = true; DropDown(); }
        }

        protected override void OnClick(EventArgs e)
        {
            bool arrow = mouseOnArrow;
            mouseOnArrow = false;
            if (Style != SplitButtonDisplayStyle.Normal || arrow) DropDown();
            else base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            Graphics g = pevent.Graphics;
            int cx = Width - ArrowWidth / 2 - 2, cy = Height / 2;
            Color c = Enabled ? ForeColor : SystemColors.GrayText;
            using (Brush b = new SolidBrush(c))
                g.FillPolygon(b, new[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) });
            if (Style == SplitButtonDisplayStyle.Normal)
                using (Pen p = new Pen(SystemColors.ControlDark))
                    g.DrawLine(p, Width - ArrowWidth - 2, 4, Width - ArrowWidth - 2, Height - 5);
        }
    }
}
