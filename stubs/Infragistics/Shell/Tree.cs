// Stand-in for Infragistics' UltraWinTree (the real tree can't be had here): a standard TreeView
// whose nodes are UltraTreeNodes. The tree shows one value cell per node as the node's text;
// SetCellValue sets it, and when the column allows cell editing the user edits it in place
// (label editing), so the edited value reads back through GetCellValue.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public enum ViewStyle { Default, Standard, Grid, OutlookExpress, FreeForm }
    public enum AllowCellEdit { Default, Disabled, ReadOnly, Full }
    public enum CellClickAction { Default, ActivateCell, EditCell, SelectNodeOnly, ActivateOnly }
    public enum NodeLayoutLabelPosition { Default, None, Top, Bottom, Left, Right, LabelOnly }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }

    public class Override
    {
        private readonly Appearance nodeAppearance = new Appearance();
        public CellClickAction CellClickAction { get; set; }
        public SelectType SelectionType { get; set; }
        public Appearance NodeAppearance { get { return nodeAppearance; } }
    }

    public class UltraTreeNodeColumnLayoutInfo
    {
        public Size PreferredCellSize { get; set; }
    }

    public class UltraTreeNodeColumn
    {
        private readonly UltraTreeNodeColumnLayoutInfo layoutInfo = new UltraTreeNodeColumnLayoutInfo();
        internal UltraTreeNodeColumn(string key) { Key = key; }
        public string Key { get; private set; }
        public Type DataType { get; set; }
        public AllowCellEdit AllowCellEdit { get; set; }
        public UltraTreeNodeColumnLayoutInfo LayoutInfo { get { return layoutInfo; } }
    }

    public class UltraTreeNodeColumnsCollection : IEnumerable
    {
        private readonly List<UltraTreeNodeColumn> list = new List<UltraTreeNodeColumn>();
        public int Count { get { return list.Count; } }
        public UltraTreeNodeColumn this[int index] { get { return list[index]; } }

        public UltraTreeNodeColumn this[string key]
        {
            get
            {
                foreach (UltraTreeNodeColumn c in list)
                    if (c.Key == key) return c;
                throw new ArgumentException("No column with the key '" + key + "'.", "key");
            }
        }

        public UltraTreeNodeColumn Add(string key)
        {
            UltraTreeNodeColumn c = new UltraTreeNodeColumn(key);
            list.Add(c);
            return c;
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class UltraTreeColumnSet
    {
        private readonly UltraTreeNodeColumnsCollection columns = new UltraTreeNodeColumnsCollection();
        public UltraTreeNodeColumnsCollection Columns { get { return columns; } }
    }

    public class UltraTreeColumnSettings
    {
        private readonly UltraTreeColumnSet rootColumnSet = new UltraTreeColumnSet();
        private readonly Appearance cellAppearance = new Appearance();
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public Appearance CellAppearance { get { return cellAppearance; } }
        public NodeLayoutLabelPosition LabelPosition { get; set; }
        public UltraTreeColumnSet RootColumnSet { get { return rootColumnSet; } }
    }

    /// <summary>The child nodes of a tree or node.</summary>
    public class TreeNodesCollection : IEnumerable
    {
        private readonly TreeNodeCollection nodes;

        internal TreeNodesCollection(TreeNodeCollection nodes) { this.nodes = nodes; }

        public int Count { get { return nodes.Count; } }
        public UltraTreeNode this[int index] { get { return (UltraTreeNode)nodes[index]; } }

        public UltraTreeNode Add(UltraTreeNode node)
        {
            nodes.Add(node);
            return node;
        }

        public UltraTreeNode Add(string key, string text)
        {
            UltraTreeNode node = new UltraTreeNode(key, text);
            nodes.Add(node);
            return node;
        }

        public void Clear() { nodes.Clear(); }

        public IEnumerator GetEnumerator() { return nodes.GetEnumerator(); }
    }

    /// <summary>A node; its value cell is the node's text.</summary>
    public class UltraTreeNode : TreeNode
    {
        private readonly Override nodeOverride = new Override();
        private TreeNodesCollection nodes;

        public UltraTreeNode() { }

        public UltraTreeNode(string key, string text) : base(text ?? "")
        {
            Name = key ?? "";
        }

        public Override Override { get { return nodeOverride; } }

        public new TreeNodesCollection Nodes
        {
            get { return nodes ?? (nodes = new TreeNodesCollection(base.Nodes)); }
        }

        /// <summary>
        /// The column argument is ignored: every column shares the node's text, so setting one
        /// column's cell overwrites any other, unlike UltraWinTree, which keeps a separate value
        /// for each column.
        /// </summary>
        public void SetCellValue(UltraTreeNodeColumn column, object value)
        {
            Text = value == null ? "" : value.ToString();
        }

        /// <summary>
        /// Gives the node's text as a string for any column.
        /// </summary>
        public object GetCellValue(UltraTreeNodeColumn column)
        {
            return Text;
        }

        /// <summary>
        /// In this stub, node colours from Override.NodeAppearance reach the TreeNode only when the
        /// tree's ExpandAll runs. A colour set later does not show until ExpandAll is called again.
        /// </summary>
        internal void ApplyAppearance()
        {
            Appearance a = nodeOverride.NodeAppearance;
            if (!a.BackColor.IsEmpty) BackColor = a.BackColor;
            if (!a.ForeColor.IsEmpty) ForeColor = a.ForeColor;
            foreach (TreeNode n in base.Nodes)
                if (n is UltraTreeNode) ((UltraTreeNode)n).ApplyAppearance();
        }
    }

    /// <summary>A standard TreeView of UltraTreeNodes with an editable value cell.</summary>
    public class UltraTree : TreeView, ISupportInitialize
    {
        private readonly Override treeOverride = new Override();
        private readonly UltraTreeColumnSettings columnSettings = new UltraTreeColumnSettings();
        private TreeNodesCollection nodes;

        public UltraTree()
        {
            HideSelection = false;
        }

        public new TreeNodesCollection Nodes
        {
            get { return nodes ?? (nodes = new TreeNodesCollection(base.Nodes)); }
        }

        public Override Override { get { return treeOverride; } }
        public UltraTreeColumnSettings ColumnSettings { get { return columnSettings; } }
        public Appearance Appearance { get; set; }
        public ViewStyle ViewStyle { get; set; }

        private bool CellsEditable
        {
            get
            {
                foreach (UltraTreeNodeColumn c in columnSettings.RootColumnSet.Columns)
                    if (c.AllowCellEdit == AllowCellEdit.Full) return true;
                return false;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Expands every node (and shows the nodes' colours).</summary>
        public new void ExpandAll()
        {
            foreach (TreeNode n in base.Nodes)
                if (n is UltraTreeNode) ((UltraTreeNode)n).ApplyAppearance();
            base.ExpandAll();
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            // Label editing is allowed only while some root column is Full. The other
            // AllowCellEdit values, and a column's DataType, have no effect in this stub.
            if (!CellsEditable) e.CancelEdit = true;
            base.OnBeforeLabelEdit(e);
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button == MouseButtons.Left && CellsEditable && treeOverride.CellClickAction == CellClickAction.EditCell)
            {
                LabelEdit = true;
                if (!e.Node.IsEditing) e.Node.BeginEdit();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            LabelEdit = CellsEditable;
        }
    }
}
