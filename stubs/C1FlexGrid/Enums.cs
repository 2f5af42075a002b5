// Stand-in for ComponentOne's C1FlexGrid (the real control can't be had here): the enums, event
// argument types and delegates that the program's grids use.
using System;

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    /// <summary>
    /// CheckEnum here has only None, Checked and Unchecked; C1FlexGrid's CheckEnum also has the
    /// three-state members TSChecked, TSUnchecked and TSGrayed.
    /// </summary>
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D, XpThemes }
}

namespace C1.Win.C1FlexGrid
{
    /// <summary>Lets <c>BorderStyleEnum.Light3D</c> bind under <c>using C1.Win.C1FlexGrid</c> alone.</summary>
    public static class BorderStyleEnum
    {
        public const Util.BaseControls.BorderStyleEnum None = Util.BaseControls.BorderStyleEnum.None;
        public const Util.BaseControls.BorderStyleEnum FixedSingle = Util.BaseControls.BorderStyleEnum.FixedSingle;
        public const Util.BaseControls.BorderStyleEnum Fixed3D = Util.BaseControls.BorderStyleEnum.Fixed3D;
        public const Util.BaseControls.BorderStyleEnum Light3D = Util.BaseControls.BorderStyleEnum.Light3D;
    }

    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowMergingEnum { None, Free, RestrictRows, RestrictCols, RestrictAll, FixedOnly, Spill, Nodes }
    public enum AllowResizingEnum { None, Columns, Rows, Both, ColumnsUniform, RowsUniform, BothUniform }
    public enum AllowSortingEnum { None, SingleColumn, MultiColumn }
    public enum CellStyleEnum
    {
        Normal, Alternate, Fixed, Highlight, Focus, Editor, Search, Frozen, NewRow, EmptyArea,
        GrandTotal, Subtotal0, Subtotal1, Subtotal2, Subtotal3, Subtotal4, Subtotal5
    }
    public enum CheckEnum { None, Checked, Unchecked }
    [Flags]
    public enum FileFlags { None = 0, IncludeFixedCells = 1, VisibleOnly = 2 }
    public enum FocusRectEnum { None, Light, Heavy, Solid }
    public enum HighLightEnum { Never, Always, WithFocus }
    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox }
    [Flags]
    public enum SortFlags { None = 0, Ascending = 1, Descending = 2 }
    public enum TextAlignEnum
    {
        LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom,
        RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom
    }
    [Flags]
    public enum TreeStyleFlags
    {
        None = 0, Lines = 1, Symbols = 2, ButtonBar = 4, Leaf = 8, RightLines = 16,
        Simple = Lines | Symbols, Complete = Simple | ButtonBar,
        SimpleLeaf = Simple | Leaf, CompleteLeaf = Complete | Leaf
    }

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; private set; }
        public int Col { get; private set; }
        public bool Cancel { get; set; }
    }

    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange oldRange, CellRange newRange) { OldRange = oldRange; NewRange = newRange; }
        public CellRange OldRange { get; private set; }
        public CellRange NewRange { get; private set; }
        public bool Cancel { get; set; }
    }

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order) { Col = col; Order = order; }
        public int Col { get; private set; }
        public SortFlags Order { get; set; }
        public bool Cancel { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
}
