using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Binding = System.Windows.Data.Binding;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    ///     Legend implementation. 
    ///     It will display legend item information like icon, name, real time value and unit for each curve that added in it.
    /// </summary>
    public class Legend : DependencyObject, ILegendInternal, IDisposable
    {
        #region Members

        /// <summary>
        /// Holds only items that have a parent curve; AddLegendItem ignores others, so panels never
        /// show a curve-less entry.
        /// </summary>
        private readonly List<ILegendItem> items;
        private readonly Brush legendBorderBrush;

        private IChartControlInternal chart;
        private Panel currentChartPanel;
        /// <summary>
        /// Starts as Hidden, so the first GetCurrentLegendPanel call returns null and nothing is
        /// placed until a side is chosen.
        /// </summary>
        private LegendPlacementLocation placementLocation;
        private bool disposed;

        #endregion Members

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="Legend" /> class.
        /// </summary>
        public Legend()
        {
            items = new List<ILegendItem>();
            placementLocation = LegendPlacementLocation.Hidden;
            legendBorderBrush = Brushes.Black;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        ///     Gets the IChartControl(readonly property) associated with the legend.
        /// </summary>
        public virtual IChartControl Chart
        {
            get { return chart; }
        }

        /// <summary>
        ///     Gets or sets the placement location of the legend.
        /// </summary>
        public LegendPlacementLocation PlacementLocation
        {
            get { return placementLocation; }
            set
            {
                // Setting the same value raises no events and skips the panel rebuild.
                if (placementLocation == value)
                {
                    return;
                }

                // Goes through the changing event so a handler can veto by setting Handled; the
                // field is only written in OnLegendPlacementLocationChanging.
                var e = new LegendPlacementChangingEventArgs(this, value, placementLocation);
                OnLegendPlacementLocationChanging(e);
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        ///     Called when the legend gets attached to a chart
        /// </summary>
        /// <param name="chartControl">The chart to which the legend will be attached</param>
        public virtual void OnChartAttached(IChartControl chartControl)
        {
            chart = chartControl as IChartControlInternal;
        }

        /// <summary>
        ///     Called when the legend gets detached from its attached chart
        /// </summary>
        public virtual void OnChartDetaching()
        {
            chart = null;
        }

        /// <summary>
        ///     To clear legendPanel and border of all the chart
        /// </summary>
        public void ClearAll()
        {
            items.Clear();
            // Assumes a chart is attached; after OnChartDetaching this throws a
            // NullReferenceException.
            chart.ClearAllLegendPanel();
            chart.HideAllLegendBorder();
        }

        /// <summary> A Legend placement changed event. </summary>
        public event EventHandler<LegendPlacementChangedEventArgs> LegendPlacementLocationChanged;
        public event EventHandler<LegendPlacementChangingEventArgs> LegendPlacementLocationChanging;

        /// <summary>
        ///     Raises the event that occurs when the placement location is changing.
        /// </summary>
        /// <param name="e">Placement changing event args.</param>
        public void OnLegendPlacementLocationChanging(LegendPlacementChangingEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            var handler = LegendPlacementLocationChanging;
            if (handler != null)
            {
                handler(this, e);
            }

            // A handler that sets Handled cancels the change: the old placement stays, the legend
            // is not rebuilt and no changed event is raised.
            if (e.Handled)
            {
                return;
            }

            // The field must be set before UpdateLegend, because GetCurrentLegendPanel and
            // GetCurrentLegendBorder read the placement to pick the target side.
            placementLocation = e.NewValue;
            UpdateLegend();
            var args = new LegendPlacementChangedEventArgs(this, placementLocation, e.OldValue);
            OnLegendPlacementLocationChanged(args);
        }

        public void OnLegendPlacementLocationChanged(LegendPlacementChangedEventArgs e)
        {
            var handler = LegendPlacementLocationChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        ///     To add new LegendItem of a particular chart
        /// </summary>
        /// <param name="item">LegendItem to be added</param>
        public void AddLegendItem(ILegendItem item)
        {
            LoggerProvider.Logger.Debug("Legend AddLegendItem call -  Enter");

            if (item == null)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture, "item"));
            }

            // Items without a parent curve are dropped silently, without error.
            if (item.ParentCurve != null)
            {
                // A custom item replaces an existing item of the same name: the curve is pointed
                // at the new item, the old entry is removed from the list and the new one is
                // attached to the chart. The old entry's graphics are taken off the current panel
                // too.
                if(item.Type == LegendType.Custom)
                {
                    ILegendItem legendItem = items.Find(t => t.Name == item.Name);
                    if(legendItem != null)
                    {
                        // Copy reference from CustomLegendItem to Curve and destroy CustomLegendItem
                        var curveBase = item.ParentCurve as CurveBase;
                        if (curveBase != null)
                            curveBase.Legend = item;
                        RemoveLegendItem(legendItem);
                        var customLegendItem = item as CustomLegendItem;
                        if(customLegendItem != null)
                            customLegendItem.OnChartAttached(chart);
                    }
                }
                // Subscribed before adding so border updates follow later Visibility changes;
                // RemoveLegendItem unsubscribes.
                item.PropertyChanged += OnLegendItemPropertyChanged;
            
                items.Add(item);
                AddChildToPanel(item);

                // The border only changes when the list goes from empty to one item; later adds
                // leave it as already set.
                if (items.Count == 1)
                {
                    SetLegendBorderBrush();
                }
            }

            LoggerProvider.Logger.Debug("Legend AddLegendItem call -  Exit");
        }

        /// <summary>
        ///     To remove LegendItem from the chart
        /// </summary>
        /// <param name="item">LegendItem to be removed</param>
        /// <returns>Boolean status determine whether item is remove or not</returns>
        public bool RemoveLegendItem(ILegendItem item)
        {
            LoggerProvider.Logger.Debug("Legend RemoveLegendItem call -  Enter");

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Unsubscribes even if the item was not in the list; removing a handler that was never
            // added has no effect.
            item.PropertyChanged -= OnLegendItemPropertyChanged;
            bool isLegendItemRemoved = items.Remove(item);

            if (isLegendItemRemoved)
            {
                // Only the panel of the current side is searched; with Hidden placement the
                // graphics are not touched and the border is not updated.
                currentChartPanel = GetCurrentLegendPanel();
                if (currentChartPanel != null)
                {
                    if (item.Graphics != null)
                    {
                        if (currentChartPanel.Children.Contains(item.Graphics))
                        {
                            currentChartPanel.Children.Remove(item.Graphics);
                        }
                    }
                    if (items.Count == 0)
                    {
                        SetLegendBorderBrush();
                    }
                }
            }
            LoggerProvider.Logger.Debug("Legend RemoveLegendItem call -  Exit");
            return isLegendItemRemoved;
        }

        /// <summary>
        ///     To hide a particular LegendItem of a chart
        /// </summary>
        /// <param name="item">ILegendItem to be hide.</param>
        public void HideLegendItem(ILegendItem item)
        {
            LoggerProvider.Logger.Debug("Legend HideLegendItem call -  Enter");

            if (item == null || item.ParentCurve == null)
            {
                // A missing parent curve is reported as a null argument, as the curve is what gets
                // hidden.
                throw new ArgumentNullException(string.Format(CultureInfo.InvariantCulture, "item"));
            }

            // Hides the curve first and then the entry; the Visibility change triggers the border
            // update in OnLegendItemPropertyChanged.
            item.ParentCurve.IsHidden = true;
            item.Visibility = false;
            LoggerProvider.Logger.Debug("Legend HideLegendItem call -  Exit");
        }

        /// <summary>
        ///     To get the list of all LegendItems present in a particular chart
        /// </summary>
        /// <returns>List of LegendItems</returns>
        public List<ILegendItem> GetAllLegendItems()
        {
            // Returns a copy, so callers can change the result without altering the legend's own
            // list.
            var allItems = new List<ILegendItem>();

            if (items != null && items.Count > 0)
            {
                allItems.AddRange(items);
            }

            return allItems;
        }

        #endregion Events

        /// <summary>
        /// Clears every side's panel and border before refilling the current side, so moving the
        /// legend never leaves entries on the old side.
        /// </summary>
        private void UpdateLegend()
        {
            chart.ClearAllLegendPanel();
            chart.HideAllLegendBorder();

            Panel currentChartpanel = GetCurrentLegendPanel();

            AddChildrenToPanel(currentChartpanel);

            //Border Brush should be set.
            SetLegendBorderBrush();
        }

        /// <summary>
        ///  Sets the color of border brush of legend.
        /// </summary>
        internal void SetLegendBorderBrush()
        {
            Border currentChartLegendBorder = GetCurrentLegendBorder();

            if (currentChartLegendBorder != null)
            {
                Panel currentChartpanel = GetCurrentLegendPanel();

                // Border shows only when the panel has children; with Hidden placement the border
                // is null and no border is changed.
                if (currentChartpanel != null && currentChartpanel.Children.Count > 0)
                {
                    currentChartLegendBorder.BorderBrush = legendBorderBrush;
                }
                else if (currentChartpanel != null && currentChartpanel.Children.Count == 0)
                {
                    currentChartLegendBorder.BorderBrush = Brushes.Transparent;
                }
            }
        }

        /// <summary>
        ///     To get the legend panel of the current placement location
        /// </summary>
        /// <returns>legend panel of the current placement location</returns>
        internal Panel GetCurrentLegendPanel()
        {
            Panel panel = null;

            // Hidden has no panel; callers must handle null.
            if (PlacementLocation == LegendPlacementLocation.Hidden)
            {
                return null;
            }

            if (PlacementLocation == LegendPlacementLocation.Top)
            {
                panel = chart.TopLegendPanel;
            }
            else if (PlacementLocation == LegendPlacementLocation.Bottom)
            {
                panel = chart.BottomLegendPanel;
            }
            else if (PlacementLocation == LegendPlacementLocation.Left)
            {
                panel = chart.LeftLegendPanel;
            }
            else if (PlacementLocation == LegendPlacementLocation.Right)
            {
                panel = chart.RightLegendPanel;
            }
            return panel;
        }

        /// <summary>
        ///     Method to provide current legend border for different position
        /// </summary>
        /// <returns>legend border of the current placement location</returns>
        internal Border GetCurrentLegendBorder()
        {
            Border border = null;

            if (PlacementLocation == LegendPlacementLocation.Hidden)
            {
                return null;
            }

            if (PlacementLocation == LegendPlacementLocation.Top)
            {
                border = chart.TopLegendBorder;
            }
            else if (PlacementLocation == LegendPlacementLocation.Bottom)
            {
                border = chart.BottomLegendBorder;
            }
            else if (PlacementLocation == LegendPlacementLocation.Left)
            {
                border = chart.LeftLegendBorder;
            }
            else if (PlacementLocation == LegendPlacementLocation.Right)
            {
                border = chart.RightLegendBorder;
            }

            return border;
        }

        /// <summary>
        ///     To add child(items) to the panel
        /// </summary>
        /// <param name="panel">panel in which child items to be added</param>
        private void AddChildrenToPanel(Panel panel)
        {
            if (panel == null)
            {
                return;
            }

            // Contains check keeps a graphics element from being added twice, which WPF would
            // reject because an element can have only one parent.
            foreach (ILegendItem item in items)
            {
                if (item.Graphics != null)
                {
                    if (!panel.Children.Contains(item.Graphics))
                    {
                        panel.Children.Add(item.Graphics);
                    }
                }
            }
        }

        private void OnLegendItemPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            // Border tracks visible items, not panel children, so a legend whose entries are all
            // hidden shows no frame.
            if (e != null && e.PropertyName == "Visibility")
            {
                List<ILegendItem> visible = items.FindAll(t => t.Visibility == true);
                Border currentChartLegendBorder = GetCurrentLegendBorder();
                if (visible.Count == 0)
                {
                    if (currentChartLegendBorder != null)
                        currentChartLegendBorder.BorderBrush = Brushes.Transparent;
                }
                else
                {
                    if (currentChartLegendBorder != null)
                        currentChartLegendBorder.BorderBrush = legendBorderBrush;
                }
            }

        }
         
        /// <summary>
        ///     To add a child in panel
        /// </summary>
        /// <param name="item">child item to be added</param>
        private void AddChildToPanel(ILegendItem item)
        {
            if (item == null)
            {
                return;
            }

            // Refreshes the cached panel field because the placement may have changed since the
            // last call.
            currentChartPanel = GetCurrentLegendPanel();
            if (currentChartPanel != null)
            {
                if (item.Graphics != null)
                {
                    if (!currentChartPanel.Children.Contains(item.Graphics))
                    {
                        currentChartPanel.Children.Add(item.Graphics);
                    }
                }
            }
        }

        /// <summary>
        ///     Gets or sets a flag indicating whether the object is disposed.
        /// </summary>
        protected bool Disposed
        {
            get { return disposed; }
            set { disposed = value; }
        }

        /// <summary>
        ///     Releases all resources used by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Releases the unmanaged resources used by the Object and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     A boolean flag indicating that this object is disposed by consumer's code
        ///     instead of garbage collector.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only sets the flag once; no resources are released here.
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }

                Disposed = true;
            }
        }
    }
}
