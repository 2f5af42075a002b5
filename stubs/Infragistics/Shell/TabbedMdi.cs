// Stand-in for Infragistics' UltraWinTabbedMdi (the real tabbed MDI manager can't be had here):
// shows the MDI children of the parent form as tabs of a standard TabControl strip beside the MDI
// area, keeps hidden children apart, activates a child when its tab is clicked and raises
// TabSelected when the selected tab changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabOrientation { Default, TopLeft, TopRight, BottomLeft, BottomRight, LeftTop, LeftBottom, RightTop, RightBottom }
    public enum TabLayoutStyle { SingleRowAutoSize, SingleRowFixed, SingleRowSizeToFit, SingleRowTabsPerRow, MultiRowAutoSize, MultiRowFixed, MultiRowSizeToFit, MultiRowTabsPerRow, SingleRowCompressed, SingleRowFixedSize }
}

namespace Infragistics.Win.UltraWinTabbedMdi
{
    public enum ViewStyle { Default, Standard, Office2003, VisualStudio2005, Office2007 }

    public delegate void MdiTabEventHandler(object sender, MdiTabEventArgs e);

    public class MdiTabEventArgs : EventArgs
    {
        public MdiTabEventArgs(MdiTab tab) { Tab = tab; }
        public MdiTab Tab { get; private set; }
    }

    /// <summary>The tab of one MDI child form.</summary>
    public class MdiTab
    {
        private readonly UltraTabbedMdiManager manager;

        internal MdiTab(UltraTabbedMdiManager manager, Form form)
        {
            this.manager = manager;
            Form = form;
        }

        public Form Form { get; private set; }

        /// <summary>Selects the tab and activates its form.</summary>
        public void Activate()
        {
            if (!Form.Visible) Form.Show();
            Form.Activate();
            manager.Sync();
        }
    }

    public class MdiTabsCollection : IEnumerable
    {
        private readonly List<MdiTab> list;
        internal MdiTabsCollection(List<MdiTab> list) { this.list = list; }
        public int Count { get { return list.Count; } }
        public MdiTab this[int index] { get { return list[index]; } }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public class HiddenMdiTabsCollection : MdiTabsCollection
    {
        internal HiddenMdiTabsCollection(List<MdiTab> list) : base(list) { }
        /// <summary>Every hidden tab.</summary>
        public MdiTab[] All
        {
            get
            {
                List<MdiTab> all = new List<MdiTab>();
                foreach (MdiTab t in this) all.Add(t);
                return all.ToArray();
            }
        }
    }

    /// <summary>The group of shown tabs (this stand-in keeps one group).</summary>
    public class MdiTabGroup
    {
        internal readonly List<MdiTab> List = new List<MdiTab>();
        private readonly MdiTabsCollection tabs;
        internal MdiTabGroup() { tabs = new MdiTabsCollection(List); }
        public MdiTabsCollection Tabs { get { return tabs; } }
    }

    public class MdiTabGroupsCollection : IEnumerable
    {
        private readonly List<MdiTabGroup> list = new List<MdiTabGroup>();
        internal MdiTabGroupsCollection(MdiTabGroup group) { list.Add(group); }
        public int Count { get { return list.Count; } }
        public MdiTabGroup this[int index] { get { return list[index]; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class MdiTabGroupSettings
    {
        public TabOrientation TabOrientation { get; set; }
    }

    public class MdiTabSettings
    {
        public Appearance TabAppearance { get; set; }
    }

    /// <summary>Shows the MDI children of <see cref="MdiParent"/> as tabs.</summary>
    public class UltraTabbedMdiManager : Component, ISupportInitialize
    {
        private readonly MdiTabGroup group = new MdiTabGroup();
        private readonly MdiTabGroupsCollection groups;
        private readonly List<MdiTab> hidden = new List<MdiTab>();
        private readonly HiddenMdiTabsCollection hiddenTabs;
        private readonly List<MdiTab> all = new List<MdiTab>();
        private readonly MdiTabGroupSettings tabGroupSettings = new MdiTabGroupSettings();
        private readonly MdiTabSettings tabSettings = new MdiTabSettings();
        private Form mdiParent;
        private TabControl strip;
        private MdiTab selected;
        private int updating;
        private bool syncing;

        public UltraTabbedMdiManager()
        {
            groups = new MdiTabGroupsCollection(group);
            hiddenTabs = new HiddenMdiTabsCollection(hidden);
        }

        public UltraTabbedMdiManager(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public event MdiTabEventHandler TabSelected;

        public Appearance Appearance { get; set; }
        public Color BorderColor { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public MdiTabGroupSettings TabGroupSettings { get { return tabGroupSettings; } }
        public MdiTabSettings TabSettings { get { return tabSettings; } }
        public MdiTabGroupsCollection TabGroups { get { Sync(); return groups; } }
        public HiddenMdiTabsCollection HiddenTabs { get { Sync(); return hiddenTabs; } }
        public bool HasHiddenTabs { get { Sync(); return hidden.Count > 0; } }

        /// <summary>The tab of the active MDI child.</summary>
        public MdiTab ActiveTab
        {
            get
            {
                Sync();
                Form active = mdiParent == null ? null : mdiParent.ActiveMdiChild;
                return active == null ? null : Find(active);
            }
        }

        public Form MdiParent
        {
            get { return mdiParent; }
            set
            {
                if (mdiParent == value) return;
                if (mdiParent != null)
                {
                    mdiParent.MdiChildActivate -= Parent_MdiChildActivate;
                    mdiParent.HandleCreated -= Parent_HandleCreated;
                    if (strip != null) { strip.Dispose(); strip = null; }
                }
                mdiParent = value;
                if (mdiParent != null)
                {
                    mdiParent.MdiChildActivate += Parent_MdiChildActivate;
                    mdiParent.HandleCreated += Parent_HandleCreated;
                }
            }
        }

        public void BeginUpdate() { updating++; }

        public void EndUpdate()
        {
            if (updating > 0) updating--;
            if (updating == 0) Sync();
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing) MdiParent = null;
            base.Dispose(disposing);
        }

        private MdiTab Find(Form form)
        {
            foreach (MdiTab t in all)
                if (t.Form == form) return t;
            return null;
        }

        private void Parent_HandleCreated(object sender, EventArgs e) { EnsureStrip(); }

        private void Parent_MdiChildActivate(object sender, EventArgs e)
        {
            Sync();
            MdiTab tab = ActiveTab;
            if (tab != null && tab != selected)
            {
                selected = tab;
                if (TabSelected != null) TabSelected(this, new MdiTabEventArgs(tab));
            }
            else if (tab == null) selected = null;
        }

        /// <summary>Makes the tabs follow the parent's MDI children.</summary>
        internal void Sync()
        {
            if (mdiParent == null || syncing) return;
            syncing = true;
            try
            {
                Form[] children = mdiParent.MdiChildren;
                all.RemoveAll(delegate (MdiTab t) { return Array.IndexOf(children, t.Form) < 0 || t.Form.IsDisposed; });
                foreach (Form f in children)
                {
                    if (f.IsDisposed || Find(f) != null) continue;
                    MdiTab tab = new MdiTab(this, f);
                    all.Add(tab);
                    f.VisibleChanged += Child_Changed;
                    f.TextChanged += Child_Changed;
                    f.FormClosed += Child_Closed;
                    // A tabbed child fills the MDI area, as the selected tab's document.
                    if (f.WindowState == FormWindowState.Normal) f.WindowState = FormWindowState.Maximized;
                }
                group.List.Clear();
                hidden.Clear();
                foreach (MdiTab t in all)
                    (t.Form.Visible ? group.List : hidden).Add(t);
                if (updating == 0) UpdateStrip();
            }
            finally
            {
                syncing = false;
            }
        }

        private void Child_Changed(object sender, EventArgs e)
        {
            if (mdiParent != null && mdiParent.IsHandleCreated)
                mdiParent.BeginInvoke(new MethodInvoker(Sync));
        }

        private void Child_Closed(object sender, FormClosedEventArgs e)
        {
            Form f = (Form)sender;
            f.VisibleChanged -= Child_Changed;
            f.TextChanged -= Child_Changed;
            f.FormClosed -= Child_Closed;
            all.RemoveAll(delegate (MdiTab t) { return t.Form == f; });
            if (selected != null && selected.Form == f) selected = null;
            if (mdiParent != null && mdiParent.IsHandleCreated)
                mdiParent.BeginInvoke(new MethodInvoker(Sync));
        }

        private void EnsureStrip()
        {
            if (strip != null || mdiParent == null) return;
            strip = new TabControl();
            bool bottom = tabGroupSettings.TabOrientation == TabOrientation.BottomLeft
                || tabGroupSettings.TabOrientation == TabOrientation.BottomRight;
            strip.Dock = bottom ? DockStyle.Bottom : DockStyle.Top;
            strip.Alignment = bottom ? TabAlignment.Bottom : TabAlignment.Top;
            strip.Height = 24;
            strip.Visible = false;
            strip.TabStop = false;
            strip.Selected += Strip_Selected;
            mdiParent.Controls.Add(strip);
            // Dock the strip next to the MDI area, inside the toolbars and dock panes.
            MdiClient client = null;
            foreach (Control c in mdiParent.Controls)
                if (c is MdiClient) client = (MdiClient)c;
            int index = 0;
            if (client != null)
            {
                int ci = mdiParent.Controls.GetChildIndex(client);
                index = ci;
                for (int i = 0; i < mdiParent.Controls.Count; i++)
                {
                    Control c = mdiParent.Controls[i];
                    if (c != strip && c != client && c.Dock != DockStyle.None && c.Dock != DockStyle.Fill) { index = i; break; }
                }
                if (ci < index) index = ci + 1;
            }
            mdiParent.Controls.SetChildIndex(strip, Math.Max(0, Math.Min(index, mdiParent.Controls.Count - 1)));
            UpdateStrip();
        }

        private void UpdateStrip()
        {
            if (strip == null)
            {
                if (mdiParent != null && mdiParent.IsHandleCreated) EnsureStrip();
                if (strip == null) return;
            }
            bool wasSyncing = syncing;
            syncing = true;
            try
            {
                while (strip.TabPages.Count > group.List.Count) strip.TabPages.RemoveAt(strip.TabPages.Count - 1);
                for (int i = 0; i < group.List.Count; i++)
                {
                    MdiTab t = group.List[i];
                    if (i >= strip.TabPages.Count) strip.TabPages.Add(new TabPage());
                    TabPage p = strip.TabPages[i];
                    p.Tag = t;
                    if (p.Text != t.Form.Text) p.Text = t.Form.Text;
                }
                Form active = mdiParent.ActiveMdiChild;
                for (int i = 0; i < strip.TabPages.Count; i++)
                    if (((MdiTab)strip.TabPages[i].Tag).Form == active && strip.SelectedIndex != i) strip.SelectedIndex = i;
                strip.Visible = group.List.Count > 0;
            }
            finally
            {
                syncing = wasSyncing;
            }
        }

        private void Strip_Selected(object sender, TabControlEventArgs e)
        {
            if (syncing || e.TabPage == null) return;
            MdiTab t = e.TabPage.Tag as MdiTab;
            if (t != null && t.Form != mdiParent.ActiveMdiChild) t.Activate();
        }
    }
}
