/*
 * Square WPF grid that turns bin groups and connections into chart data items and shows a tooltip
 * taken from its layers under the mouse. Setting Groups runs GroupItemFactory and stores the
 * result in GroupItems. Setting Connections matches connections against the current GroupItems
 * through ConnectionItemFactory and stores the result in ConnectionItems. Measuring asks for a
 * square as large as the smaller constraint side. Entering and moving the mouse ask each
 * ChartLayer child for tooltip text, topmost first, and drive one shared ToolTip; leaving the grid
 * closes it.
 */
using Solrato.Platform20.Evaluation.BinChart.Api;
using Solrato.Platform20.Evaluation.BinChart.Component.DataItems;
using Solrato.Platform20.Evaluation.BinChart.Component.Factories;
using Solrato.Platform20.Evaluation.BinChart.Component.Layers;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GroupItem = Solrato.Platform20.Evaluation.BinChart.Component.DataItems.GroupItem;

namespace Solrato.Platform20.Evaluation.BinChart
{
    internal class ChartArea : Grid
    {
        public static readonly DependencyProperty GroupsProperty = DependencyProperty.Register("Groups", typeof(IEnumerable<IBinGroup>), typeof(ChartArea), new PropertyMetadata(Enumerable.Empty<IBinGroup>(), OnGroupsChanged));

        public IEnumerable<IBinGroup> Groups
        {
            get => (IEnumerable<IBinGroup>)GetValue(GroupsProperty);
            set => SetValue(GroupsProperty, value);

        }

        internal static readonly DependencyProperty GroupItemsProperty = DependencyProperty.Register("GroupItems", typeof(IEnumerable<GroupItem>), typeof(ChartArea), new PropertyMetadata(Enumerable.Empty<GroupItem>()));

        internal IEnumerable<GroupItem> GroupItems
        {
            get => (IEnumerable<GroupItem>)GetValue(GroupItemsProperty);
            set => SetValue(GroupItemsProperty, value);

        }

        /// <summary>
        /// Materialises Groups once, with null treated as empty, so the factory's Count, Sum and
        /// loop all run over one stable list. GroupItems is then replaced with a fully built list
        /// in which gap groups have no entry.
        /// </summary>
        private static void OnGroupsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ChartArea chartArea = (ChartArea) obj;
            List<IBinGroup> groups = (chartArea.Groups ?? Enumerable.Empty<IBinGroup>()).ToList();
            chartArea.GroupItems = GroupItemFactory.Create(groups).ToList();
        }

        public static readonly DependencyProperty ConnectionsProperty = DependencyProperty.Register("Connections", typeof(IEnumerable<IBinConnection>), typeof(ChartArea), new PropertyMetadata(Enumerable.Empty<IBinConnection>(), OnConnectionsChanged));

        public IEnumerable<IBinConnection> Connections
        {
            get => (IEnumerable<IBinConnection>)GetValue(ConnectionsProperty);
            set => SetValue(ConnectionsProperty, value);

        }

        internal static readonly DependencyProperty ConnectionItemsProperty = DependencyProperty.Register("ConnectionItems", typeof(IEnumerable<ConnectionItem>), typeof(ChartArea), new PropertyMetadata(Enumerable.Empty<ConnectionItem>()));

        internal IEnumerable<ConnectionItem> ConnectionItems
        {
            get =>(IEnumerable<ConnectionItem>) GetValue(ConnectionItemsProperty);
            set =>SetValue(ConnectionItemsProperty, value);

        }

        /// <summary>
        /// Connections resolve against GroupItems as they are at this moment, so Groups must be set
        /// first. A later change to Groups alone leaves ConnectionItems unchanged. Connections
        /// whose ends match no group item are dropped.
        /// </summary>
        private static void OnConnectionsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ChartArea chartArea = (ChartArea) obj;
            List<GroupItem> groups = (chartArea.GroupItems ?? Enumerable.Empty<GroupItem>()).ToList();
            List<IBinConnection> connections = (chartArea.Connections ?? Enumerable.Empty<IBinConnection>()).ToList();
            chartArea.ConnectionItems = ConnectionItemFactory.Create(groups, connections).ToList();
        }

        /// <summary>
        /// Example: a 400 by 300 constraint yields 300 by 300. Min stays infinite only when both
        /// sides are infinite, and then the grid's default measuring is used.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            double size = System.Math.Min(constraint.Width, constraint.Height);
            return double.IsInfinity(size) ? base.MeasureOverride(constraint) : new Size(size, size);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            CheckToolTip(e.GetPosition(this));
            base.OnMouseMove(e);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            CheckToolTip(e.GetPosition(this));
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Content is kept, and the next hit reopens the tooltip through the not-open branch.
            _toolTip.IsOpen = false;
            base.OnMouseLeave(e);
        }

        private void CheckToolTip(Point position) => CheckToolTip(FindTooltip(position), position);

        /// <summary>
        /// Non-empty text has three cases. A closed tooltip opens with the text. An open one with
        /// different text closes, swaps content and reopens. An open one with the same text follows
        /// the pointer through offsets relative to this grid, so placement is set only on the moves
        /// after opening. Empty or null text closes it.
        /// </summary>
        private void CheckToolTip(string toolTip, Point position)
        {
            if (!string.IsNullOrEmpty(toolTip))
            {
                if (!_toolTip.IsOpen)
                {
                    _toolTip.Content = toolTip;
                    _toolTip.IsOpen = true;
                }
                else if (!Equals(_toolTip.Content, toolTip))
                {
                    _toolTip.IsOpen = false;
                    _toolTip.Content = toolTip;
                    _toolTip.IsOpen = true;
                }
                else
                {
                    _toolTip.PlacementTarget = this;
                    _toolTip.Placement = PlacementMode.Relative;
                    _toolTip.HorizontalOffset = position.X;
                    _toolTip.VerticalOffset = position.Y;
                }
            }
            else if (_toolTip.IsOpen)
                _toolTip.IsOpen = false;
        }

        private string FindTooltip(Point position)
        {
            // Walks the children from last to first so the topmost-drawn layer wins, and children
            // that are not a ChartLayer give null. A hidden layer's text is ignored even when it
            // matched.
            for (int itemNr = VisualChildrenCount - 1; itemNr >= 0; itemNr--)
            {
                ChartLayer layer = GetVisualChild(itemNr) as ChartLayer;
                string tooltip = layer?.FindToolTip(position);
                if (!string.IsNullOrEmpty(tooltip) && layer.Visibility == Visibility.Visible)
                    return tooltip;
            }
            return null;
        }
        /// <summary>
        /// One tooltip instance shared by all handlers; its open state decides the branch taken in
        /// CheckToolTip.
        /// </summary>
        private readonly ToolTip _toolTip = new ToolTip();
    }
}
