// Stand-in for Infragistics' UltraWinToolbars (the real toolbars manager can't be had here): the
// manager keeps the tools by key, shows the main menu bar as a MenuStrip and the other toolbars as
// ToolStrips inside the UltraToolbarsDockArea controls, and raises ToolClick for the clicked tool.
// One tool may stand in several menus and toolbars; SharedProps changes every copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Tools registered with the manager are roots, and every toolbar, popup menu and option set
    /// holds memberwise copies that read the root's SharedProps, click handlers and checked state.
    /// A change to a shared property goes through UpdateTool to each item already built. A change
    /// to a collection calls Invalidate, which posts one Rebuild to the form's message loop once
    /// the form has a handle and BeginInit/EndInit is not in progress. Key presses reach
    /// ProcessShortcut through a process-wide message filter that walks up from the control
    /// receiving the key to the manager's form.
    /// </summary>
    public enum DockedPosition { Top, Bottom, Left, Right, Floating }
    public enum ToolbarStyle { Default, Office2000, OfficeXP, Office2003, VisualStudio2005, Office2007 }
    public enum ToolDisplayStyle { DefaultForToolType, ImageOnlyOnToolbars, TextOnlyAlways, TextOnlyInMenus, ImageAndText }
    public enum StateButtonMenuDisplayStyle { DisplayCheckmark, DisplayToolImage }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; private set; }
    }

    public class AppearancesSmall
    {
        private Appearance appearance = new Appearance();
        public Appearance Appearance { get { return appearance; } set { appearance = value ?? new Appearance(); } }
    }

    /// <summary>Properties shared by every place a tool is shown.</summary>
    public class SharedProps
    {
        private readonly ToolBase tool;
        private bool enabled = true, visible = true;
        private string caption = "";
        private Shortcut shortcut = Shortcut.None;
        private readonly AppearancesSmall appearancesSmall = new AppearancesSmall();

        internal SharedProps(ToolBase tool) { this.tool = tool; }

        public AppearancesSmall AppearancesSmall { get { return appearancesSmall; } }
        /// <summary>
        /// DisplayStyle is only stored in this stub. ApplyProps shows text alone or image and text
        /// depending only on whether an image is set, whereas Infragistics uses this value to
        /// choose how a tool shows its image and text.
        /// </summary>
        public ToolDisplayStyle DisplayStyle { get; set; }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public string Caption { get { return caption; } set { caption = value ?? ""; Changed(); } }
        public Shortcut Shortcut { get { return shortcut; } set { shortcut = value; Changed(); } }

        private void Changed()
        {
            if (tool.Manager != null) tool.Manager.UpdateTool(tool);
        }
    }

    /// <summary>Properties of one place a tool is shown.</summary>
    public class InstanceProps
    {
        public bool IsFirstInGroup { get; set; }
    }

    /// <summary>A tool. The one registered with the manager is the root; menus and toolbars hold copies of it.</summary>
    public abstract class ToolBase
    {
        private readonly string key;
        private ToolBase root;
        private InstanceProps instanceProps = new InstanceProps();
        private readonly SharedProps sharedProps;
        private ToolClickEventHandler toolClick;
        internal UltraToolbarsManager manager;

        protected ToolBase(string key)
        {
            this.key = key;
            root = this;
            sharedProps = new SharedProps(this);
        }

        public string Key { get { return key; } }
        public SharedProps SharedProps { get { return root.sharedProps; } }
        public InstanceProps InstanceProps { get { return instanceProps; } }

        /// <summary>Raised when the user clicks any copy of the tool.</summary>
        public event ToolClickEventHandler ToolClick
        {
            add { root.toolClick += value; }
            remove { root.toolClick -= value; }
        }

        internal ToolBase Root { get { return root; } }
        internal UltraToolbarsManager Manager { get { return root.manager; } }

        internal ToolBase CreateInstance()
        {
            ToolBase copy = (ToolBase)MemberwiseClone();
            copy.root = root;
            copy.instanceProps = new InstanceProps();
            return copy;
        }

        internal void RaiseToolClick(ToolBase instance)
        {
            ToolClickEventHandler handler = root.toolClick;
            if (handler != null) handler(root, new ToolClickEventArgs(instance));
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }
    }

    public class StateButtonTool : ToolBase
    {
        private bool isChecked;

        public StateButtonTool(string key) : base(key) { }

        public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }

        /// <summary>Checked state shared by every copy; checking a tool of an option set unchecks the others.</summary>
        public bool Checked
        {
            get { return ((StateButtonTool)Root).isChecked; }
            set
            {
                StateButtonTool r = (StateButtonTool)Root;
                if (r.isChecked == value) return;
                r.isChecked = value;
                UltraToolbarsManager m = Manager;
                if (m == null) return;
                if (value)
                {
                    foreach (OptionSet set in m.OptionSets)
                    {
                        if (!set.Contains(Key)) continue;
                        foreach (ToolBase t in set.Tools)
                        {
                            StateButtonTool other = t.Root as StateButtonTool;
                            if (other != null && other != r && other.isChecked)
                            {
                                other.isChecked = false;
                                m.UpdateTool(other);
                            }
                        }
                    }
                }
                m.UpdateTool(r);
            }
        }
    }

    public class PopupMenuSettings
    {
        private readonly Appearance sideStripAppearance = new Appearance();
        /// <summary>
        /// The side strip settings are only stored here and no side strip is drawn on the menus,
        /// whereas Infragistics draws a side strip down a popup menu when IsSideStripVisible is
        /// turned on.
        /// </summary>
        public DefaultableBoolean IsSideStripVisible { get; set; }
        public string SideStripText { get; set; }
        public Appearance SideStripAppearance { get { return sideStripAppearance; } }
    }

    public class PopupMenuTool : ToolBase
    {
        private readonly ToolsCollection tools;
        private readonly PopupMenuSettings settings = new PopupMenuSettings();

        public PopupMenuTool(string key) : base(key) { tools = new ToolsCollection(this); }

        /// <summary>The tools of the menu, shared by every copy of it.</summary>
        public ToolsCollection Tools { get { return ((PopupMenuTool)Root).tools; } }
        public PopupMenuSettings Settings { get { return ((PopupMenuTool)Root).settings; } }
    }

    /// <summary>Lists the MDI child windows of the manager's form in the menu it is placed in.</summary>
    public class MdiWindowListTool : ToolBase
    {
        public MdiWindowListTool(string key) : base(key) { }
    }

    /// <summary>The tools of a toolbar, a menu or an option set (copies of the root tools).</summary>
    public class ToolsCollection : IEnumerable
    {
        private readonly List<ToolBase> list = new List<ToolBase>();
        internal readonly object Owner;

        internal ToolsCollection(object owner) { Owner = owner; }

        public int Count { get { return list.Count; } }
        public ToolBase this[int index] { get { return list[index]; } }

        public ToolBase this[string key]
        {
            get
            {
                foreach (ToolBase t in list)
                    if (t.Key == key) return t;
                throw new ArgumentException("No tool with the key '" + key + "' in this collection.", "key");
            }
        }

        public bool Exists(string key)
        {
            foreach (ToolBase t in list)
                if (t.Key == key) return true;
            return false;
        }

        public ToolBase Add(ToolBase tool)
        {
            if (tool == null) throw new ArgumentNullException("tool");
            ToolBase copy = tool.CreateInstance();
            list.Add(copy);
            Changed();
            return copy;
        }

        public void AddRange(ToolBase[] tools)
        {
            foreach (ToolBase t in tools)
            {
                if (t == null) throw new ArgumentNullException("tools");
                list.Add(t.CreateInstance());
            }
            Changed();
        }

        /// <summary>Adds copies of the manager's tools with these keys.</summary>
        public void AddToolRange(string[] keys)
        {
            UltraToolbarsManager m = OwnerManager;
            if (m == null) throw new InvalidOperationException("The collection belongs to no toolbars manager.");
            foreach (string k in keys) list.Add(m.Tools[k].CreateInstance());
            Changed();
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

        internal UltraToolbarsManager OwnerManager
        {
            get
            {
                if (Owner is ToolBase) return ((ToolBase)Owner).Manager;
                if (Owner is UltraToolbar) return ((UltraToolbar)Owner).Manager;
                if (Owner is OptionSet) return ((OptionSet)Owner).Manager;
                return null;
            }
        }

        private void Changed()
        {
            UltraToolbarsManager m = OwnerManager;
            if (m != null) m.Invalidate();
        }
    }

    /// <summary>The manager's own tools, found by key.</summary>
    public class RootToolsCollection : IEnumerable
    {
        private readonly UltraToolbarsManager manager;
        private readonly List<ToolBase> list = new List<ToolBase>();
        private readonly Dictionary<string, ToolBase> byKey = new Dictionary<string, ToolBase>();

        internal RootToolsCollection(UltraToolbarsManager manager) { this.manager = manager; }

        public int Count { get { return list.Count; } }
        public ToolBase this[int index] { get { return list[index]; } }

        public ToolBase this[string key]
        {
            get
            {
                ToolBase t;
                if (key != null && byKey.TryGetValue(key, out t)) return t;
                throw new ArgumentException("No tool with the key '" + key + "' in the toolbars manager.", "key");
            }
        }

        public ToolBase Add(ToolBase tool)
        {
            if (tool == null) throw new ArgumentNullException("tool");
            if (byKey.ContainsKey(tool.Key)) throw new ArgumentException("Key already exists: " + tool.Key, "tool");
            ToolBase root = tool.Root;
            root.manager = manager;
            list.Add(root);
            byKey.Add(root.Key, root);
            manager.Invalidate();
            return root;
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class UltraToolbar
    {
        private readonly ToolsCollection tools;
        internal UltraToolbarsManager Manager;
        internal ToolStrip Strip;

        public UltraToolbar(string key)
        {
            Key = key;
            Text = key;
            Visible = true;
            tools = new ToolsCollection(this);
        }

        public string Key { get; private set; }
        public string Text { get; set; }
        public bool Visible { get; set; }
        public int DockedRow { get; set; }
        public int DockedColumn { get; set; }
        public DockedPosition DockedPosition { get; set; }
        public bool IsMainMenuBar { get; set; }
        public ToolsCollection Tools { get { return tools; } }
    }

    public class UltraToolbarsCollection : IEnumerable
    {
        private readonly UltraToolbarsManager manager;
        private readonly List<UltraToolbar> list = new List<UltraToolbar>();

        internal UltraToolbarsCollection(UltraToolbarsManager manager) { this.manager = manager; }

        public int Count { get { return list.Count; } }
        public UltraToolbar this[int index] { get { return list[index]; } }

        public UltraToolbar this[string key]
        {
            get
            {
                foreach (UltraToolbar t in list)
                    if (t.Key == key) return t;
                throw new ArgumentException("No toolbar with the key '" + key + "'.", "key");
            }
        }

        public UltraToolbar Add(UltraToolbar toolbar)
        {
            toolbar.Manager = manager;
            list.Add(toolbar);
            manager.Invalidate();
            return toolbar;
        }

        public void AddRange(UltraToolbar[] toolbars) { foreach (UltraToolbar t in toolbars) Add(t); }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>A group of state buttons of which only one is checked at a time.</summary>
    public class OptionSet
    {
        private readonly ToolsCollection tools;
        internal UltraToolbarsManager Manager;

        internal OptionSet(UltraToolbarsManager manager, bool allowAllUp, string key)
        {
            Manager = manager;
            AllowAllUp = allowAllUp;
            Key = key;
            tools = new ToolsCollection(this);
        }

        public string Key { get; private set; }
        public bool AllowAllUp { get; set; }
        public ToolsCollection Tools { get { return tools; } }

        internal bool Contains(string key) { return tools.Exists(key); }
    }

    public class OptionSetsCollection : IEnumerable
    {
        private readonly UltraToolbarsManager manager;
        private readonly List<OptionSet> list = new List<OptionSet>();

        internal OptionSetsCollection(UltraToolbarsManager manager) { this.manager = manager; }

        public int Count { get { return list.Count; } }

        public OptionSet Add(bool allowAllUp, string key)
        {
            OptionSet set = new OptionSet(manager, allowAllUp, key);
            list.Add(set);
            return set;
        }

        public OptionSet this[string key]
        {
            get
            {
                foreach (OptionSet s in list)
                    if (s.Key == key) return s;
                throw new ArgumentException("No option set with the key '" + key + "'.", "key");
            }
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class ToolbarSettings
    {
        public Appearance Appearance { get; set; }
    }

    /// <summary>One side of the form where the manager's toolbars dock; lays its toolbars out in rows.</summary>
    public class UltraToolbarsDockArea : Control
    {
        private DockedPosition position;
        private UltraToolbarsManager manager;

        public UltraToolbarsDockArea()
        {
            position = DockedPosition.Top;
            Dock = DockStyle.Top;
            Size = new Size(0, 0);
        }

        public DockedPosition DockedPosition
        {
            get { return position; }
            set
            {
                position = value;
                // Floating falls through to DockStyle.Top, so in this stub a floating toolbar is
                // docked in an area at the top of the form, whereas Infragistics shows a floating
                // toolbar in a window of its own.
                Dock = value == DockedPosition.Bottom ? DockStyle.Bottom
                    : value == DockedPosition.Left ? DockStyle.Left
                    : value == DockedPosition.Right ? DockStyle.Right : DockStyle.Top;
            }
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get { return manager; }
            set
            {
                manager = value;
                if (value != null) value.RegisterDockArea(this);
            }
        }

        internal bool Vertical { get { return position == DockedPosition.Left || position == DockedPosition.Right; } }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            ArrangeStrips();
        }

        /// <summary>Places the toolbars by DockedRow and DockedColumn and sizes the area to hold them.</summary>
        internal void ArrangeStrips()
        {
            List<ToolStrip> strips = new List<ToolStrip>();
            foreach (Control c in Controls)
                if (c is ToolStrip && c.Visible) strips.Add((ToolStrip)c);
            strips.Sort(delegate (ToolStrip a, ToolStrip b)
            {
                UltraToolbar ta = (UltraToolbar)a.Tag, tb = (UltraToolbar)b.Tag;
                int r = ta.DockedRow.CompareTo(tb.DockedRow);
                return r != 0 ? r : ta.DockedColumn.CompareTo(tb.DockedColumn);
            });
            int offset = 0, along = 0, thickness = 0, row = int.MinValue;
            foreach (ToolStrip s in strips)
            {
                int r = ((UltraToolbar)s.Tag).DockedRow;
                if (r != row)
                {
                    offset += thickness;
                    along = 0;
                    thickness = 0;
                    row = r;
                }
                bool alone = strips.FindAll(delegate (ToolStrip o) { return ((UltraToolbar)o.Tag).DockedRow == r; }).Count == 1;
                Size pref = s.GetPreferredSize(Size.Empty);
                if (s is MenuStrip)
                {
                    // A menu bar is one row of items high.
                    int itemHeight = 0;
                    foreach (ToolStripItem i in s.Items) itemHeight = Math.Max(itemHeight, i.GetPreferredSize(Size.Empty).Height);
                    int bar = Math.Max(itemHeight, s.Font.Height) + s.Padding.Vertical + 6;
                    if (Vertical) pref.Width = Math.Min(pref.Width, bar * 8); else pref.Height = Math.Min(pref.Height, bar);
                }
                if (Vertical)
                {
                    s.Bounds = new Rectangle(offset, along, pref.Width, alone && s is MenuStrip ? Math.Max(Height, pref.Height) : pref.Height);
                    along += pref.Height;
                    thickness = Math.Max(thickness, pref.Width);
                }
                else
                {
                    int w = alone && s is MenuStrip ? Math.Max(Width, pref.Width) : pref.Width;
                    s.Bounds = new Rectangle(along, offset, w, pref.Height);
                    along += pref.Width;
                    thickness = Math.Max(thickness, pref.Height);
                }
            }
            offset += thickness;
            if (Vertical) { if (Width != offset) Width = offset; }
            else if (Height != offset) Height = offset;
        }
    }

    /// <summary>
    /// Keeps the tools and toolbars, builds their strips on the form given in DockWithinContainer,
    /// and processes the tools' shortcut keys.
    /// </summary>
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private readonly RootToolsCollection tools;
        private readonly UltraToolbarsCollection toolbars;
        private readonly OptionSetsCollection optionSets;
        private readonly ToolbarSettings toolbarSettings = new ToolbarSettings();
        private readonly List<UltraToolbarsDockArea> dockAreas = new List<UltraToolbarsDockArea>();
        private readonly List<ContextMenuStrip> contextMenus = new List<ContextMenuStrip>();
        private ContainerControl container;
        private bool initializing, dirty, rebuildPosted;

        public UltraToolbarsManager()
        {
            tools = new RootToolsCollection(this);
            toolbars = new UltraToolbarsCollection(this);
            optionSets = new OptionSetsCollection(this);
            ShortcutFilter.Register(this);
        }

        public UltraToolbarsManager(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public RootToolsCollection Tools { get { return tools; } }
        public UltraToolbarsCollection Toolbars { get { return toolbars; } }
        public OptionSetsCollection OptionSets { get { return optionSets; } }
        public ToolbarSettings ToolbarSettings { get { return toolbarSettings; } }
        public int DesignerFlags { get; set; }
        public Type DockWithinContainerBaseType { get; set; }
        public ImageList ImageListSmall { get; set; }
        /// <summary>
        /// ShowFullMenusDelay is only stored here, and every menu always shows all of its tools.
        /// Infragistics uses it as the delay before a personalized menu expands to show all of its
        /// tools.
        /// </summary>
        public int ShowFullMenusDelay { get; set; }
        /// <summary>
        /// Style is only stored in this stub, and the strips are drawn by the default Windows Forms
        /// renderer, whereas Infragistics draws its toolbars and menus in the chosen style.
        /// </summary>
        public ToolbarStyle Style { get; set; }

        public ContainerControl DockWithinContainer
        {
            get { return container; }
            set
            {
                if (container != null) container.HandleCreated -= Container_HandleCreated;
                container = value;
                if (container != null) container.HandleCreated += Container_HandleCreated;
                Invalidate();
            }
        }

        /// <summary>Gives <paramref name="control"/> the popup menu tool <paramref name="key"/> as its context menu.</summary>
        public void SetContextMenuUltra(Control control, string key)
        {
            if (control == null) throw new ArgumentNullException("control");
            if (control.ContextMenuStrip != null && contextMenus.Contains(control.ContextMenuStrip))
            {
                contextMenus.Remove(control.ContextMenuStrip);
                control.ContextMenuStrip.Dispose();
                control.ContextMenuStrip = null;
            }
            if (string.IsNullOrEmpty(key)) return;
            PopupMenuTool menu = (PopupMenuTool)tools[key];
            ContextMenuStrip strip = new ContextMenuStrip();
            strip.Tag = menu;
            strip.Opening += delegate
            {
                BuildItems(strip.Items, menu.Tools, true, 0);
            };
            BuildItems(strip.Items, menu.Tools, true, 0);
            contextMenus.Add(strip);
            control.ContextMenuStrip = strip;
        }

        public void BeginInit() { initializing = true; }

        public void EndInit()
        {
            initializing = false;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ShortcutFilter.Unregister(this);
                foreach (ContextMenuStrip c in contextMenus) c.Dispose();
                contextMenus.Clear();
            }
            base.Dispose(disposing);
        }

        internal void RegisterDockArea(UltraToolbarsDockArea area)
        {
            if (!dockAreas.Contains(area)) dockAreas.Add(area);
            Invalidate();
        }

        /// <summary>Marks the strips out of date; they are rebuilt once the form has a handle.</summary>
        internal void Invalidate()
        {
            dirty = true;
            if (initializing || container == null || rebuildPosted) return;
            if (!container.IsHandleCreated) return;
            rebuildPosted = true;
            container.BeginInvoke(new MethodInvoker(delegate
            {
                rebuildPosted = false;
                if (dirty) Rebuild();
            }));
        }

        private void Container_HandleCreated(object sender, EventArgs e)
        {
            if (dirty && !initializing) Rebuild();
        }

        private void Rebuild()
        {
            dirty = false;
            if (container == null) return;
            container.SuspendLayout();
            try
            {
                foreach (UltraToolbar tb in toolbars)
                {
                    UltraToolbarsDockArea area = FindArea(tb.DockedPosition);
                    if (tb.Strip == null)
                    {
                        ToolStrip strip = tb.IsMainMenuBar ? new MenuStrip() : new ToolStrip();
                        strip.Dock = DockStyle.None;
                        strip.AutoSize = true;
                        // The grip is hidden and only ArrangeStrips positions the strips, so in
                        // this stub the user cannot drag a toolbar to another row or side, as
                        // Infragistics allows by default.
                        strip.GripStyle = ToolStripGripStyle.Hidden;
                        strip.Tag = tb;
                        strip.Text = tb.Text;
                        if (ImageListSmall != null) strip.ImageList = ImageListSmall;
                        if (toolbarSettings.Appearance != null) strip.Font = toolbarSettings.Appearance.FontData.ToFont(strip.Font);
                        if (tb.IsMainMenuBar && container is Form && ((Form)container).MainMenuStrip == null)
                            ((Form)container).MainMenuStrip = (MenuStrip)strip;
                        tb.Strip = strip;
                    }
                    if (area != null && tb.Strip.Parent != area)
                    {
                        tb.Strip.LayoutStyle = area.Vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
                        area.Controls.Add(tb.Strip);
                    }
                    tb.Strip.Visible = tb.Visible;
                    BuildItems(tb.Strip.Items, tb.Tools, tb.IsMainMenuBar, 0);
                }
                foreach (ContextMenuStrip c in contextMenus)
                    BuildItems(c.Items, ((PopupMenuTool)c.Tag).Tools, true, 0);
                foreach (UltraToolbarsDockArea a in dockAreas) a.ArrangeStrips();
            }
            finally
            {
                container.ResumeLayout(true);
            }
        }

        private UltraToolbarsDockArea FindArea(DockedPosition position)
        {
            foreach (UltraToolbarsDockArea a in dockAreas)
                if (a.DockedPosition == position && !a.IsDisposed) return a;
            if (container == null) return null;
            UltraToolbarsDockArea area = new UltraToolbarsDockArea();
            area.DockedPosition = position;
            container.Controls.Add(area);
            area.ToolbarsManager = this;
            return area;
        }

        private void BuildItems(ToolStripItemCollection items, ToolsCollection source, bool menu, int depth)
        {
            // Items that are not the tools' own (such as the MDI child's window buttons that a
            // menu bar takes in) stay where they are.
            List<ToolStripItem> old = new List<ToolStripItem>();
            int at = -1;
            for (int n = 0; n < items.Count; n++)
            {
                if (items[n].Tag is ToolBase)
                {
                    if (at < 0) at = n;
                    old.Add(items[n]);
                }
            }
            foreach (ToolStripItem i in old)
            {
                items.Remove(i);
                i.Dispose();
            }
            if (at < 0) at = items.Count;
            if (depth > 16) return;
            List<ToolStripItem> made = new List<ToolStripItem>();
            foreach (ToolBase t in source)
            {
                if (t.InstanceProps.IsFirstInGroup)
                {
                    ToolStripSeparator sep = new ToolStripSeparator();
                    sep.Tag = t;
                    made.Add(sep);
                }
                if (t is MdiWindowListTool)
                {
                    AddMdiWindowList(made, t);
                    continue;
                }
                made.Add(CreateItem(t, menu, depth));
            }
            foreach (ToolStripItem i in made) items.Insert(at++, i);
            FixSeparators(items);
        }

        private ToolStripItem CreateItem(ToolBase t, bool menu, int depth)
        {
            ToolStripItem item;
            PopupMenuTool popup = t as PopupMenuTool;
            if (popup != null)
            {
                ToolStripDropDownItem dd = menu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                BuildItems(dd.DropDownItems, popup.Tools, true, depth + 1);
                dd.DropDownOpening += delegate { BuildItems(dd.DropDownItems, popup.Tools, true, depth + 1); };
                item = dd;
            }
            else
            {
                item = menu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                item.Click += delegate { OnItemClick(t); };
            }
            item.Tag = t;
            ApplyProps(item, t);
            return item;
        }

        private void AddMdiWindowList(List<ToolStripItem> items, ToolBase t)
        {
            Form form = container as Form;
            if (form == null || !t.SharedProps.Visible) return;
            int n = 0;
            foreach (Form child in form.MdiChildren)
            {
                if (!child.Visible) continue;
                Form target = child;
                ToolStripMenuItem mi = new ToolStripMenuItem((++n < 10 ? "&" + n + " " : "") + child.Text);
                mi.Tag = t;
                mi.Checked = child == form.ActiveMdiChild;
                mi.Enabled = t.SharedProps.Enabled;
                mi.Click += delegate
                {
                    if (target.WindowState == FormWindowState.Minimized) target.WindowState = FormWindowState.Normal;
                    target.Activate();
                    t.RaiseToolClick(t);
                };
                items.Add(mi);
            }
        }

        private void OnItemClick(ToolBase instance)
        {
            ToolBase root = instance.Root;
            if (!root.SharedProps.Enabled) return;
            StateButtonTool state = root as StateButtonTool;
            if (state != null)
            {
                bool allowUp = true;
                foreach (OptionSet s in optionSets)
                    if (s.Contains(root.Key) && !s.AllowAllUp) allowUp = false;
                if (!state.Checked) state.Checked = true;
                else if (allowUp) state.Checked = false;
            }
            instance.RaiseToolClick(instance);
        }

        private void ApplyProps(ToolStripItem item, ToolBase t)
        {
            SharedProps p = t.SharedProps;
            bool menu = item is ToolStripMenuItem;
            item.Text = p.Caption;
            item.Enabled = p.Enabled;
            item.Available = p.Visible;
            Image image = null;
            object img = p.AppearancesSmall.Appearance.Image;
            if (img is Image) image = (Image)img;
            else if (img is int && ImageListSmall != null && (int)img >= 0 && (int)img < ImageListSmall.Images.Count)
                image = ImageListSmall.Images[(int)img];
            StateButtonTool state = t as StateButtonTool;
            if (menu)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)item;
                if (state != null)
                {
                    mi.Checked = state.Checked;
                    if (state.MenuDisplayStyle == StateButtonMenuDisplayStyle.DisplayCheckmark) image = null;
                }
                mi.ShortcutKeyDisplayString = p.Shortcut == Shortcut.None ? null
                    : TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)p.Shortcut);
                mi.ShowShortcutKeys = p.Shortcut != Shortcut.None;
                mi.Image = image;
            }
            else
            {
                if (state != null && item is ToolStripButton) ((ToolStripButton)item).Checked = state.Checked;
                item.Image = image;
                item.DisplayStyle = image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
                item.ToolTipText = p.Caption.Replace("&", "");
            }
        }

        /// <summary>Shows the changed shared properties of <paramref name="root"/> on every copy.</summary>
        internal void UpdateTool(ToolBase root)
        {
            foreach (UltraToolbar tb in toolbars)
                if (tb.Strip != null) UpdateItems(tb.Strip.Items, root);
            foreach (ContextMenuStrip c in contextMenus) UpdateItems(c.Items, root);
        }

        private void UpdateItems(ToolStripItemCollection items, ToolBase root)
        {
            bool found = false;
            foreach (ToolStripItem item in items)
            {
                ToolBase t = item.Tag as ToolBase;
                if (t != null && t.Root == root && !(item is ToolStripSeparator) && !(t is MdiWindowListTool))
                {
                    ApplyProps(item, t);
                    found = true;
                }
                ToolStripDropDownItem dd = item as ToolStripDropDownItem;
                if (dd != null && dd.HasDropDownItems) UpdateItems(dd.DropDownItems, root);
            }
            if (found) FixSeparators(items);
        }

        /// <summary>A group separator shows only between shown items.</summary>
        private static void FixSeparators(ToolStripItemCollection items)
        {
            bool seenItem = false;
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripSeparator)
                {
                    ToolBase t = item.Tag as ToolBase;
                    item.Available = seenItem && (t == null || t.SharedProps.Visible);
                }
                else if (item.Available) seenItem = true;
            }
        }

        /// <summary>Runs the enabled, visible tool whose shortcut is <paramref name="keys"/>; true when one ran.</summary>
        internal bool ProcessShortcut(Keys keys)
        {
            if (keys == Keys.None) return false;
            foreach (ToolBase t in tools)
            {
                if (t is PopupMenuTool || t is MdiWindowListTool) continue;
                SharedProps p = t.SharedProps;
                if ((Keys)p.Shortcut == keys && p.Enabled && p.Visible)
                {
                    OnItemClick(t);
                    return true;
                }
            }
            return false;
        }

        /// <summary>Passes key presses within a manager's form to its tool shortcuts, innermost form first.</summary>
        private sealed class ShortcutFilter : IMessageFilter
        {
            private static readonly List<WeakReference> managers = new List<WeakReference>();
            private static readonly Keys[] EditingKeys =
            {
                Keys.Delete, Keys.Insert, Keys.Shift | Keys.Delete, Keys.Shift | Keys.Insert, Keys.Control | Keys.Insert,
                Keys.Control | Keys.X, Keys.Control | Keys.C, Keys.Control | Keys.V, Keys.Control | Keys.Z, Keys.Control | Keys.A
            };
            private static ShortcutFilter instance;

            internal static void Register(UltraToolbarsManager m)
            {
                lock (managers)
                {
                    managers.Add(new WeakReference(m));
                    if (instance == null)
                    {
                        instance = new ShortcutFilter();
                        try { Application.AddMessageFilter(instance); }
                        catch (Exception) { instance = null; }
                    }
                }
            }

            internal static void Unregister(UltraToolbarsManager m)
            {
                lock (managers) managers.RemoveAll(delegate (WeakReference w) { return !w.IsAlive || w.Target == m; });
            }

            public bool PreFilterMessage(ref Message m)
            {
                const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
                if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) return false;
                Keys code = (Keys)((int)(long)m.WParam) & Keys.KeyCode;
                if (code == Keys.ControlKey || code == Keys.ShiftKey || code == Keys.Menu) return false;
                Keys keys = code | Control.ModifierKeys;
                Control target = Control.FromChildHandle(m.HWnd);
                if (target == null) return false;
                // The editing keys stay with a text box that has the focus.
                if (target is TextBoxBase && Array.IndexOf(EditingKeys, keys) >= 0) return false;
                List<UltraToolbarsManager> live = new List<UltraToolbarsManager>();
                lock (managers)
                {
                    foreach (WeakReference w in managers)
                    {
                        UltraToolbarsManager mgr = w.Target as UltraToolbarsManager;
                        if (mgr != null && mgr.container != null) live.Add(mgr);
                    }
                }
                for (Control c = target; c != null; c = c.Parent)
                {
                    foreach (UltraToolbarsManager mgr in live)
                        if (mgr.container == c && mgr.ProcessShortcut(keys)) return true;
                    if (c is Form && !((Form)c).IsMdiChild) break;
                }
                return false;
            }
        }
    }
}
