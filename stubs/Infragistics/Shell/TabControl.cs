// Stand-in for Infragistics' UltraWinTabControl (the real tab control can't be had here): a control
// around a standard TabControl. Each visible UltraTab is one TabPage that holds the tab's
// UltraTabPageControl; the controls of the SharedControlsPage that are named in SharedControls
// move to whichever page is selected, so they show on every tab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabControl
{
    public enum ViewStyle { Default, Standard, Office2003, VisualStudio, Office2007, VisualStudio2005, Office2007Ribbon }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab previousSelectedTab, UltraTab tab)
        {
            PreviousSelectedTab = previousSelectedTab;
            Tab = tab;
        }
        public UltraTab PreviousSelectedTab { get; private set; }
        public UltraTab Tab { get; private set; }
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    /// <summary>One tab; its page is <see cref="TabPage"/>.</summary>
    public class UltraTab
    {
        private string text = "";
        private bool visible = true;
        private UltraTabPageControl tabPage;
        internal UltraTabControl Owner;
        internal TabPage HeaderPage;

        public UltraTab() { }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                if (HeaderPage != null) HeaderPage.Text = text;
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                if (Owner != null) Owner.RebuildTabs();
            }
        }

        public UltraTabPageControl TabPage
        {
            get { return tabPage; }
            set
            {
                tabPage = value;
                if (value != null) value.Tab = this;
                if (Owner != null) Owner.RebuildTabs();
            }
        }

        /// <summary>The position of the tab in the Tabs collection.</summary>
        public int Index { get { return Owner == null ? -1 : Owner.Tabs.IndexOf(this); } }
    }

    public class UltraTabsCollection : IEnumerable
    {
        private readonly UltraTabControl owner;
        private readonly List<UltraTab> list = new List<UltraTab>();

        internal UltraTabsCollection(UltraTabControl owner) { this.owner = owner; }

        public int Count { get { return list.Count; } }
        public UltraTab this[int index] { get { return list[index]; } }

        public int IndexOf(UltraTab tab) { return list.IndexOf(tab); }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab t in tabs)
            {
                t.Owner = owner;
                list.Add(t);
            }
            owner.RebuildTabs();
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>The page of one tab.</summary>
    public class UltraTabPageControl : Panel
    {
        public UltraTab Tab { get; internal set; }

        /// <summary>
        /// Draws the page with the visible controls on it, each at its place (Mono's
        /// DrawToBitmap draws the page alone).
        /// </summary>
        public new void DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            base.DrawToBitmap(bitmap, targetBounds);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                DrawControls(this, g, targetBounds.Location);
            }
        }

        private static void DrawControls(Control parent, Graphics g, Point at)
        {
            for (int i = parent.Controls.Count - 1; i >= 0; i--)
            {
                Control c = parent.Controls[i];
                if (!c.Visible || c.Width <= 0 || c.Height <= 0) continue;
                Point place = new Point(at.X + c.Left, at.Y + c.Top);
                using (Bitmap image = new Bitmap(c.Width, c.Height))
                {
                    c.DrawToBitmap(image, new Rectangle(Point.Empty, c.Size));
                    g.DrawImage(image, place);
                }
                DrawControls(c, g, place);
            }
        }
    }

    /// <summary>The page whose shared controls show on every tab.</summary>
    public class UltraTabSharedControlsPage : Panel
    {
    }

    /// <summary>The controls of the shared page that show on every tab.</summary>
    public class SharedControlsCollection : IEnumerable
    {
        private readonly UltraTabControl owner;
        private readonly List<Control> list = new List<Control>();

        internal SharedControlsCollection(UltraTabControl owner) { this.owner = owner; }

        public int Count { get { return list.Count; } }

        public void Add(Control c)
        {
            if (!list.Contains(c)) list.Add(c);
            owner.PlaceSharedControls();
        }

        public void AddRange(Control[] controls) { foreach (Control c in controls) Add(c); }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>Tabs with their pages, on a standard TabControl.</summary>
    public class UltraTabControl : Control, ISupportInitialize
    {
        private readonly TabControl header = new TabControl();
        private readonly UltraTabsCollection tabs;
        private readonly SharedControlsCollection sharedControls;
        private UltraTabSharedControlsPage sharedControlsPage;
        private UltraTab lastSelected;
        private bool initializing, rebuilding;

        public UltraTabControl()
        {
            tabs = new UltraTabsCollection(this);
            sharedControls = new SharedControlsCollection(this);
            header.Dock = DockStyle.Fill;
            header.SelectedIndexChanged += Header_SelectedIndexChanged;
            header.Click += delegate { OnClick(EventArgs.Empty); };
            Controls.Add(header);
        }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public UltraTabsCollection Tabs { get { return tabs; } }
        public SharedControlsCollection SharedControls { get { return sharedControls; } }
        public Appearance Appearance { get; set; }
        public Appearance ActiveTabAppearance { get; set; }
        public Appearance SelectedTabAppearance { get; set; }
        public Color BackColorInternal { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public TabLayoutStyle TabLayoutStyle { get; set; }

        public UltraTabSharedControlsPage SharedControlsPage
        {
            get { return sharedControlsPage; }
            set
            {
                sharedControlsPage = value;
                if (value != null) value.Visible = false;
                PlaceSharedControls();
            }
        }

        /// <summary>The selected tab; setting it selects that tab.</summary>
        public UltraTab SelectedTab
        {
            get
            {
                TabPage p = header.SelectedTab;
                return p == null ? null : p.Tag as UltraTab;
            }
            set
            {
                if (value == null || value.HeaderPage == null) return;
                if (header.SelectedTab != value.HeaderPage) header.SelectedTab = value.HeaderPage;
            }
        }

        /// <summary>The active tab (the selected one).</summary>
        public UltraTab ActiveTab
        {
            get { return SelectedTab; }
            set { SelectedTab = value; }
        }

        public void BeginInit() { initializing = true; }

        /// <summary>Lays out the tabs when the control is shown, as the real control does.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            PerformLayout();
        }

        public void EndInit()
        {
            initializing = false;
            RebuildTabs();
        }

        /// <summary>Puts a TabPage on the header for every visible tab, holding the tab's page.</summary>
        internal void RebuildTabs()
        {
            if (initializing || rebuilding) return;
            rebuilding = true;
            try
            {
                UltraTab selected = SelectedTab ?? lastSelected;
                List<TabPage> pages = new List<TabPage>();
                foreach (UltraTab t in tabs)
                {
                    if (t.HeaderPage == null)
                    {
                        t.HeaderPage = new TabPage(t.Text);
                        t.HeaderPage.Tag = t;
                    }
                    t.HeaderPage.Text = t.Text;
                    if (t.TabPage != null && t.TabPage.Parent != t.HeaderPage)
                    {
                        t.TabPage.Dock = DockStyle.Fill;
                        t.TabPage.Visible = true;
                        t.HeaderPage.Controls.Add(t.TabPage);
                    }
                    if (t.Visible) pages.Add(t.HeaderPage);
                }
                bool same = pages.Count == header.TabPages.Count;
                for (int i = 0; same && i < pages.Count; i++) same = header.TabPages[i] == pages[i];
                if (!same)
                {
                    header.TabPages.Clear();
                    foreach (TabPage p in pages) header.TabPages.Add(p);
                }
                if (selected != null && selected.Visible && selected.HeaderPage != null && pages.Contains(selected.HeaderPage))
                    header.SelectedTab = selected.HeaderPage;
            }
            finally
            {
                rebuilding = false;
            }
            Header_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>Moves the shared controls onto the selected page.</summary>
        internal void PlaceSharedControls()
        {
            UltraTab t = SelectedTab;
            Control target = t != null && t.TabPage != null ? (Control)t.TabPage : null;
            if (target == null) return;
            foreach (Control c in sharedControls)
            {
                if (c.Parent != target)
                {
                    target.Controls.Add(c);
                    c.BringToFront();
                }
            }
        }

        private void Header_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rebuilding) return;
            UltraTab now = SelectedTab;
            PlaceSharedControls();
            if (now == lastSelected) return;
            UltraTab previous = lastSelected;
            lastSelected = now;
            // The first tab selected when the tabs are set up is no change of selection.
            if (previous != null && !initializing && SelectedTabChanged != null)
                SelectedTabChanged(this, new SelectedTabChangedEventArgs(previous, now));
        }
    }
}
