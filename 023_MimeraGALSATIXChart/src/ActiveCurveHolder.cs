using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Tracks the curve last selected in the chart and raises ActiveCurveChanged when it changes.
    /// Only curves added to the chart container after attaching are tracked.
    /// </summary>
    sealed internal class ActiveCurveHolder : IChartElement, IDisposable
    {
        #region Private Members
        /// <summary>
        /// Chart
        /// </summary>
        private IChartControl chart;

        /// <summary>
        /// Current Active Curve
        /// </summary>
        private XYCurve currentActiveCurve;

        #endregion

        #region Events
        /// <summary>
        /// Active Curve change event
        /// </summary>
        public EventHandler<SelectedCurveEventArgs> ActiveCurveChanged;

        #endregion Events

        #region Internal Properties

        /// <summary>
        /// Active Curve
        /// </summary>
        internal XYCurve ActiveCurve { get { return currentActiveCurve; } }

        #endregion Internal Properties

        #region Private Methods

        /// <summary>
        /// To raise event
        /// </summary>
        /// <param name="e"></param>
        private void OnChanged(SelectedCurveEventArgs e)
        {
            // With no subscribers the change is dropped, so listeners must subscribe before curves
            // are added to see the initial active curve.
            if (null != ActiveCurveChanged)
            {
                ActiveCurveChanged(this, e);
            }
        }

        #endregion Private Methods

        #region Internal Methods

        /// <summary>
        /// Chart container collection on change
        /// </summary>
        /// <param name="chartContainer"></param>
        /// <param name="e"></param>
        internal void ChartContainerCollectionChanged(object chartContainer, DrawingCollectionChangedArgsEventArgs e)
        {
            if (e.DrawingElement is XYCurve)
            {
                XYCurve curve = e.DrawingElement as XYCurve;

                //Work around to set the Default ActiveCurve if Multiple Axes and Multiple Curves available on First Added
                if (e.IsAdded == true)
                {
                    // Each added curve is subscribed so a later selection on it makes it the
                    // active curve.
                    curve.CurveSelected += new EventHandler<SelectedCurveEventArgs>(SetActiveCurve);
                    // Only the first curve added while none is active becomes active
                    // automatically; later additions leave the current choice unchanged.
                    if (null == currentActiveCurve)
                    {
                        currentActiveCurve = curve;
                        // The args carry a default Point and false, since this change comes from
                        // adding a curve, not from a user click.
                        SelectedCurveEventArgs OnChangedevent = new SelectedCurveEventArgs(curve, new System.Windows.Point(), false);
                        OnChanged(OnChangedevent);
                    }
                }

                //Ensure to re-set the ActiveCurve if current Active Curve is being deleted.
                if (e.IsAdded != true)
                {
                    // Removing a new delegate instance still unsubscribes, because delegates
                    // compare equal by target and method.
                    curve.CurveSelected -= new EventHandler<SelectedCurveEventArgs>(SetActiveCurve);
                    // When the active curve is removed, no replacement is picked and no change
                    // event is raised; the next added or selected curve fills the slot.
                    if (null != currentActiveCurve && currentActiveCurve.Equals(curve))
                    {
                        currentActiveCurve = null;
                    }
                }
            }

        }

        #endregion Internal Methods

        #region Public Properties

        /// <summary>
        /// Chart
        /// </summary>
        public IChartControl Chart
        {
            get { return chart; }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// On Chart attached event
        /// </summary>
        /// <param name="chartParam"></param>
        public void OnChartAttached(IChartControl chartParam)
        {
            // A null chart is ignored, leaving any earlier chart and subscription in place.
            if (null != chartParam)
            {
                chart = chartParam;
                ((IUIDrawingHandlerInternal)chart.DrawingHandler).ChartContainer.CollectionChanged += new DrawingCollectionChanged(ChartContainerCollectionChanged);
            }
        }

        /// <summary>
        /// On Chart detach event
        /// </summary>
        public void OnChartDetaching()
        {
            ((IUIDrawingHandlerInternal)chart.DrawingHandler).ChartContainer.CollectionChanged -= new DrawingCollectionChanged(ChartContainerCollectionChanged);
            // This method reads chart before clearing it, so calling it without a prior attach, or
            // twice, throws a NullReferenceException.
            chart = null;
        }

        /// <summary>
        /// Set Active curve
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="e"></param>
        private void SetActiveCurve(object curve, SelectedCurveEventArgs e)
        {
            // Selections without a curve are ignored and raise no event.
            if (e == null || e.Curve == null)
            {
                return;
            }

            // A curve that is not an XYCurve sets the active curve to null, yet the event is still
            // raised with the original args.
            currentActiveCurve = e.Curve as XYCurve;
            OnChanged(e);
        }
        #endregion Public Methods

        #region - IDisposable implementation -

        /// <summary>
        /// Disposed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// To dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">IsDisposing</param>
        public void Dispose(bool disposing)
        {
            // Only the flag is set; event subscriptions are released by OnChartDetaching, not
            // here.
            lock (this)
            {
                if (disposed)
                {
                    return;
                }

                disposed = true;
            }
        }

        #endregion
    }
}
