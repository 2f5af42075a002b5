/*
 * Extension methods that work a Gantt chart: they add grid rows at root or child level, write a
 * row's Duration, Start and Stop cells and plot a matching time item, zoom the date scaler, and
 * delete or look up time items. They also attach tag objects to rows through a list kept on each
 * project. A row's plotted item is labelled with a reference made of the Category cell text
 * followed by the Duration cell text. AddStartStop and AddStartStopTransaction set this reference
 * and MatchTag rebuilds it to find the item, so all three must build it the same way. Most methods
 * catch exceptions, show the message in a box and return null or nothing.
 */
using System.Linq;
using PlexityHide.GTP;
using System.Windows.Forms;
using MireNix.Model;
using MireNix.Base;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MireNix.Views
{
    /// <summary>
    /// Extension methods for Gantt 
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// Add New Gant Task at Parent Level
        /// </summary>
        public static GanttRow NewTask(this Gantt gantt1, DateTime projectStart, int duration)
        {
            try
            {
                // The new node is added at root level and expanded together with its sub-levels,
                // then returned as its GanttRow. On error the message is shown and null is
                // returned, so callers must handle null.
                GridNode node = gantt1.Grid.GridStructure.RootNodes.AddNode();
                node.Expand(true, true);

                return GanttRow.FromGridNode(node);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Add New Gant Task beneath Parent selected
        /// </summary>
        public static GanttRow NewTask(this Gantt gantt1, GanttRow parentGanttRow, DateTime projectStart, int duration)
        {
            try
            {
                // Works like the root-level overload, but adds the node under the given parent. A
                // null parentGanttRow ends in the catch and returns null.
                GridNode node = parentGanttRow.GridNode.SubNodes.AddNode();
                node.Expand(true, true);

                return GanttRow.FromGridNode(node);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Add Duration and Time Plot to Gantt Chart
        /// </summary>
        public static void AddStartStop(this GridNode gridNode, DateTime start, DateTime stop)
        {
            // Duration is stored in inclusive whole days: the whole days of the absolute span,
            // plus one. A stop two days after the start gives Days 2, stored as 3; a stop 36 hours
            // later gives Days 1, stored as 2. Duration() makes a reversed start/stop pair count
            // the same.
            ContentEntity contentEntity = gridNode.GetCell((int)ScheduleCol.Duration).Content;
            TimeSpan span = stop - start;
            span = span.Duration();
            contentEntity.Value = span.Days + 1;

            gridNode.UserRowHeight = 5;
            gridNode.GetCell((int)ScheduleCol.Start).Content.Value = start;
            gridNode.GetCell((int)ScheduleCol.Stop).Content.Value = stop;

            // The item goes on the row's first layer, so the row needs at least one layer. No
            // exception is caught here, so any failure reaches the caller.
            TimeItem item = GanttRow.FromGridNode(gridNode).Layers[0].AddNewTimeItem();

            item.TimeItemLayout = new TimeItemLayout();

            item.TimeItemLayout.TimeItemStyle = TimeItemStyle.Double;
            item.TimeItemLayout.Color = Color.Black;
            // The plotted bar is locked: it cannot change row, start a link, move, or be resized
            // at either end.
            item.TimeItemLayout.AllowChangeRow = false;
            item.TimeItemLayout.AllowLinkSelectionStart = false;
            item.TimeItemLayout.AllowMove = false;
            item.TimeItemLayout.AllowResizeEast = false;
            item.TimeItemLayout.AllowResizeWest = false;

            item.Start = start;
            item.Stop = stop;

            // The reference is the Category text followed by the Duration just written; Category
            // "Shoot" with Duration 3 gives "Shoot3". A null Category cell value throws at
            // ToString.
            item.UserReference = gridNode.GetCell((int)ScheduleCol.Category).Content.Value.ToString() + gridNode.GetCell((int)ScheduleCol.Duration).Content.Value.ToString();
        }

        /// <summary>
        /// Add Duration and Time Plot to Gantt Chart Transaction
        /// </summary>
        public static void AddStartStopTransaction(this GridNode gridNode, DateTime start, DateTime stop, int Duration)
        {
            // Unlike AddStartStop, the caller's Duration is stored as given, not worked out from
            // the dates, and the row height is not changed.
            gridNode.GetCell((int)ScheduleCol.Duration).Content.Value = Duration;
            gridNode.GetCell((int)ScheduleCol.Start).Content.Value = start;
            gridNode.GetCell((int)ScheduleCol.Stop).Content.Value = stop;

            TimeItem item = GanttRow.FromGridNode(gridNode).Layers[0].AddNewTimeItem();

            item.TimeItemLayout = new TimeItemLayout();

            // A positive duration draws a blue, white-graded hatched bar with filled red conflict
            // areas. Zero or a negative value draws a fixed-size black milestone, locked against
            // moving, resizing, changing row and starting links.
            if (Duration > 0)
            {
                item.TimeItemLayout.TimeItemStyle = TimeItemStyle.ColoredTimeItem;
                item.TimeItemLayout.BrushKind = BrushKind.GradientHatch;
                item.TimeItemLayout.GradientColor = Color.White;
                item.TimeItemLayout.HatchStyle = HatchStyle.Percent50;
                item.TimeItemLayout.Color = Color.Blue;
                item.TimeItemLayout.DrawDetailsEvenForVerySmallTimeItems = true;
                item.TimeItemLayout.FrameColor = Color.Blue;
                item.TimeItemLayout.ConflictAreaColor = Color.Red;
                item.TimeItemLayout.ConflictAreaDrawStyle = ConflictAreaDrawStyle.Filled;
                item.TimeItemLayout.ConflictAreaHatchStyle = HatchStyle.LightDownwardDiagonal;
                item.TimeItemLayout.Shadow = false;
                item.TimeItemLayout.ShadowColor = Color.Gray;
                item.TimeItemLayout.ShadowFrameColor = Color.Black;
            }
            else
            {
                item.TimeItemLayout.TimeItemStyle = TimeItemStyle.Milestone;
                item.TimeItemLayout.FixedSizeUse = true;
                item.TimeItemLayout.Color = Color.Black;
                item.TimeItemLayout.AllowChangeRow = false;
                item.TimeItemLayout.AllowLinkSelectionStart = false;
                item.TimeItemLayout.AllowMove = false;
                item.TimeItemLayout.AllowResizeEast = false;
                item.TimeItemLayout.AllowResizeWest = false;
            }

            // Set after the branch so it applies to bars and milestones alike.
            item.TimeItemLayout.ExtraAddOnDraw = true;

            item.Start = start;
            item.Stop = stop;

            // This builds the same reference as AddStartStop, from the Duration passed in, so a
            // milestone with Category "X" and Duration 0 gets "X0".
            item.UserReference = gridNode.GetCell((int)ScheduleCol.Category).Content.Value.ToString() + gridNode.GetCell((int)ScheduleCol.Duration).Content.Value.ToString();
        }

        /// <summary>
        /// Add Irregular Loan Payments
        /// </summary>
        public static void AddTimeItemIrregular(this Gantt gantt1, GanttRow ganttRow, DateTime paymentDate, int duration)
        {
            try
            {
                // The item starts at paymentDate and stops duration days later, so a duration of 0
                // gives an item that starts and stops at the same moment. Errors, such as a row
                // without layers, are shown and then swallowed.
                TimeItem item = ganttRow.Layers[0].AddNewTimeItem();

                item.Start = paymentDate;
                item.Stop = item.Start.AddDays(duration);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Zoom In And Zoom Out
        /// </summary>
        public static void ZoomInAndOut(this DateScaler dateScaler, bool isZoomOut)
        {
            try
            {
                // true passes 1 and false passes -1 to the scaler's Zoom.
                if (isZoomOut)
                {
                    dateScaler.Zoom(1);
                }
                else
                {
                    dateScaler.Zoom(-1);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Get Currently Selected Object
        /// </summary>
        public static object SelectedItem(this Gantt gantt1)
        {
            try
            {
                // Returns the chart's selected time items typed as object, so callers must cast
                // the result.
                return gantt1.GetSelectedTimeItems();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Delete Current Gantt Object
        /// </summary>
        public static void DeleteSelectedObject(this Gantt gantt1)
        {
            try
            {
                // Only the focused item is removed, from the first layer of its own row. The
                // selection is cleared whether or not an item was focused.
                TimeItem item = gantt1.FocusedTimeItem;
                if (item != null)
                    item.GanttRow.Layers[0].Remove(item);
                gantt1.ClearSelected();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Remove All Nodes and Plots
        /// </summary>
        public static void RemoveAll(this Gantt gantt1)
        {
            try
            {
                // Every link of the chain is checked, so a chart whose grid or structure is not
                // set up does nothing.
                if (gantt1.Grid != null && gantt1.Grid.GridStructure != null && gantt1.Grid.GridStructure.RootNodes != null)
                {
                    gantt1.Grid.GridStructure.RootNodes.Clear();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Fix Gantt Links On Load
        /// </summary>
        public static void FixGanttLinks(this Gantt gantt1)
        {
            try
            {
                // Only calls the chart's Update; an error is shown in a message box.
                gantt1.Update();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Extract Time Item From Gantt Node
        /// </summary>
        public static TimeItem ExtractTimeItem(this GridNode gridNode, int x, int y)
        {
            try
            {
                // Returns the item at point (x, y) on this node's row; an exception is shown and
                // null is returned.
                return GanttRow.FromGridNode(gridNode).TimeItemFromXY(x, y);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Match Grid Node To Film Title And Thereby To Transaction Object
        /// </summary>
        public static object MatchTag(this GridNodes gridNodes, object item)
        {
            object foundItem = null;

            try
            {
                // Walks the nodes of this collection in order and stops at the first match. If
                // nothing matches, null is returned.
                foreach (GridNode node in gridNodes)
                {
                    // The tag is looked up in the current project, and its runtime type must be
                    // exactly Transaction, so subclasses do not match.
                    if (GanttRow.FromGridNode(node) != null && GanttRow.FromGridNode(node).Tag(BriveroState.Instance.CurrentProject) != null &&
                            GanttRow.FromGridNode(node).Tag(BriveroState.Instance.CurrentProject).GetType() == typeof(Transaction))
                    {
                        Transaction tran = (Transaction)GanttRow.FromGridNode(node).Tag(BriveroState.Instance.CurrentProject);

                        // A row matches when its transaction's Notes equals item.ToString().
                        if (tran != null && tran.Notes == item.ToString())
                        {
                            // Rebuilds the Category-plus-Duration reference from the row's cells
                            // to find the item that AddStartStop or AddStartStopTransaction
                            // labelled.
                            foundItem = GanttRow.FromGridNode(node).FindTimeItemUserReference(node.GetCell((int)ScheduleCol.Category).Content.Value.ToString() + node.GetCell((int)ScheduleCol.Duration).Content.Value.ToString());
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }

            return foundItem;
        }

        /// <summary>
        /// Update Cell Display
        /// </summary>
        public static void UpdateCellDisplay(this Gantt gantt1, Transaction tran, string desc, DateTime taskStart, int taskDuration)
        {
        }

        public static GridNodes GridNodesEntered(this GridStructure gridStructure)
        {
            // Returns only the root-level node collection.
            return gridStructure.RootNodes;
        }

        public static void Tag(this GanttRow ganttRow, Project project, object tag)
        {
            // Tags live in the project's list rather than on the row. Each call appends a new
            // pair, so tagging a row twice keeps both entries.
            project.ListGanttRowAndTag.Add(new GanttRowAndTag { GanttRowKey = ganttRow, Tag = tag });
        }

        public static object Tag(this GanttRow ganttRow, Project project)
        {
            // Rows are compared with ==. If a row has more than one entry, the earliest tag wins;
            // an untagged row gives null.
            return project.ListGanttRowAndTag.Where(item => item.GanttRowKey == ganttRow).Select(item => item.Tag).FirstOrDefault();
        }
    }
}
