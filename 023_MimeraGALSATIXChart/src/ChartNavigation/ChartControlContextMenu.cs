using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Mimera.GALSATIX.Chart.ChartNavigation
{
    /// <inheritdoc />
    public class ChartControlContextMenu : IChartElement, IDisposable
    {
        /// <summary>
        /// private variable for the menu items
        /// associated with the chart control
        /// </summary>
        readonly ObservableCollection<object> chartContextMenuItems;
        /// <summary>
        /// private variable to store
        /// the chart control className associated
        /// with the Context Menu
        /// </summary>
        ChartControl chart;

        /// <summary>
        /// constructor of the chart context menu class
        /// </summary>
        public ChartControlContextMenu()
        {
            // The collection is created once and kept for the object's life; every context menu
            // built later binds to this same instance, so clearing and refilling it updates an
            // open menu in place.
            this.chartContextMenuItems = new ObservableCollection<object>();

        }

        /// <inheritdoc />
        public virtual IChartControl Chart
        {
            get { return this.chart; }
        }

        /// <inheritdoc />
        public virtual void OnChartAttached(IChartControl chartControl)
        {
            this.chart = chartControl as ChartControl;

            // Only the concrete ChartControl exposes ContextMenu, so any other IChartControl
            // implementation is rejected here rather than failing later inside UpdateContextMenu.
            if (this.chart == null)
            {
                throw new InvalidCastException("IChartControl does not contain ChartControl");
                                    }
            // Attaching always starts with the full default menu; callers replace it afterwards
            // through UpdateContextMenu.
            var menuItems = new List<ContextMenuItem> { ContextMenuItem.Default };
            this.UpdateContextMenu(menuItems);
        }

        /// <inheritdoc />
        public virtual void OnChartDetaching()
        {
            // Removing the menu before the reference is dropped keeps the chart from holding menu
            // items whose commands target this element.
            this.chart.ContextMenu = null;
            this.chart = null;
        }

        /// <summary>
        /// Returns the context menu
        /// Initializes the context menu, associates with the 
        /// item source and the binding
        /// </summary>
        /// <returns>Context menu</returns>
        private ContextMenu GetContextMenu()
        {
            return new ContextMenu
            {
                ItemsSource = this.chartContextMenuItems
            };
        }

        /// <summary>
        /// Get the Menu items which are to the hooked to the Chart.
        /// Context menu.
        /// </summary>
        /// <param name="menuItem">
        /// Item for which the menu item is initialized
        /// </param>
        /// <returns>
        /// returns the control that is allocated to the 
        /// menu item. NULL is returned if the menu item
        /// is not supported.
        /// </returns>
        private Control GetMenuItem(ContextMenuItem menuItem)
        {
            // Every command item targets the attached chart, so the command bindings registered on
            // that chart handle it even when focus is elsewhere. None, Default and unknown values
            // yield null, which the caller would add to the items as an empty entry.
            switch(menuItem)
            {
                    case ContextMenuItem.None:
                        return null;
                    case ContextMenuItem.Scale:
                        return new MenuItem { Header = "Scale...", ToolTip = "Scale...", Command = ChartControlCommands.ChartScaleChange, CommandTarget = this.chart };
                    case ContextMenuItem.Copy:
                        return new MenuItem { Header = "Copy Graph", ToolTip = "Copy Graph", Command = ChartControlCommands.CopyChartSnapshot, CommandTarget = this.chart };
                    case ContextMenuItem.SaveAs:
                        return new MenuItem { Header = "SaveAs...", ToolTip = "SaveAs...", Command = ChartControlCommands.SaveChartSnapshot, CommandTarget = this.chart };
                    case ContextMenuItem.Export:
                        return new MenuItem { Header = "Export Curves...", ToolTip = "Export Curves", Command = ChartControlCommands.ExportChartGraph, CommandTarget=this.chart};
                    case ContextMenuItem.GridLines:
                        return new MenuItem { Header = "Gridlines...", ToolTip = "Gridlines...",  Command=ChartControlCommands.ChartGridLineControl, CommandTarget=this.chart};
                    case ContextMenuItem.Labels:
                        return new MenuItem { Header = "Labels...", ToolTip = "Labels...",Command=ChartControlCommands.ChartLabelsControl,CommandTarget=this.chart};
                    case ContextMenuItem.Legend:
                        return new MenuItem { Header = "Legend...", ToolTip = "Legend...", Command=ChartControlCommands.ChartLegendControl,CommandTarget=this.chart};
                    case ContextMenuItem.Seperator:
                        return new Separator();
                    // Default is expanded by UpdateContextMenu itself, so it has no single item of
                    // its own.
                    case ContextMenuItem.Default:
                            return null;
            }
            return null;
        }

        /// <summary>
        /// Updates the Chart context menu to 
        /// contain items specified in the list
        /// Multiple calles will override previous content.
        /// </summary>
        /// <param name="contextMenuItems">
        /// Context Menu items.
        /// </param>
        public void UpdateContextMenu(List<ContextMenuItem> contextMenuItems)
        {
            LoggerProvider.Logger.Debug("ChartControlContextMenu UpdateContextMenu call -  Enter");
            // The items are cleared first, so every call replaces the previous content, including
            // the early return that removes the menu.
            this.chartContextMenuItems.Clear();
            // A null or empty list, or any list that contains None, removes the menu entirely;
            // None wins over every other entry in the same list.
            if (contextMenuItems == null || contextMenuItems.Count == 0 || contextMenuItems.Contains(ContextMenuItem.None))
            {
                chart.ContextMenu = null;
                return;
            }

            // Default wins over any other entries: the fixed layout below is used and the
            // remaining entries are ignored.
            if (contextMenuItems.Contains(ContextMenuItem.Default))
            { 
                this.chartContextMenuItems.Add(this.GetMenuItem(ContextMenuItem.Scale));
                this.chartContextMenuItems.Add(this.GetMenuItem(ContextMenuItem.Seperator));
                this.chartContextMenuItems.Add(this.GetMenuItem(ContextMenuItem.Copy));
                this.chartContextMenuItems.Add(this.GetMenuItem(ContextMenuItem.SaveAs));
                this.chartContextMenuItems.Add(this.GetMenuItem(ContextMenuItem.Export));
                this.chartContextMenuItems.Add(this.GetMenuItem(ContextMenuItem.Seperator));
                this.chartContextMenuItems.Add(this.GetMenuItem(ContextMenuItem.GridLines));
                this.chartContextMenuItems.Add(this.GetMenuItem(ContextMenuItem.Labels));
                this.chartContextMenuItems.Add(this.GetMenuItem(ContextMenuItem.Legend));
                this.chart.ContextMenu = this.GetContextMenu();
                return;
            }

            // Entries are added in list order and duplicates are kept, so the caller controls
            // ordering and separator placement.
            foreach(ContextMenuItem mItem in contextMenuItems) 
            {
                this.chartContextMenuItems.Add(this.GetMenuItem(mItem));
            }

            this.chart.ContextMenu = this.GetContextMenu();
        }

        #region Locked Dispose Pattern

        /// <summary>
        /// variable to indicate the class
        /// has been disposed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Gets or sets idsposed variable to indicate that
        /// the class has been disposed of
        /// </summary>
        protected bool Disposed
        {
            get { return this.disposed; }
            set { this.disposed = value; }
        }

        /// <summary>
        /// Implementation of dispose interface
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Function to perform dispose operation
        /// </summary>
        /// <param name="disposing">
        /// Indicates if the object has to be disposed
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The lock and the flag make a second Dispose call return at once; only the item list
            // is cleared, and the chart's menu is not detached here.
            lock(this)
            {
                if (this.Disposed)
                {
                    return;
                }
                if (disposing)
                {
                    // release managed resources
                    if (this.chartContextMenuItems != null)
                    {
                        this.chartContextMenuItems.Clear();
                    }
                }

                this.Disposed = true;
            }
        }

        #endregion
    }
}
