using System;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Mimera.GALSATIX.Chart.Data;
using System.Windows.Media;
using System.Collections.Specialized;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Delegate for Collection Change Events.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// Event args includes element and added or removed flag.
    /// </param>
    public delegate void DrawingCollectionChanged(object sender, DrawingCollectionChangedArgsEventArgs e);

    /// <summary>
    /// The chart element container.
    /// </summary>
    internal class ChartElementContainer : IChartElement, IDisposable
    {
        #region Collection-Changed Events

        /// <summary>
        /// Collection Changed Event.
        /// </summary>
        private event DrawingCollectionChanged CollectionChangedEvent;

        /// <summary>
        /// Publish Collection Changed Event
        /// </summary>
        public event DrawingCollectionChanged CollectionChanged
        {
            add
            {
                this.CollectionChangedEvent += value;
            }

            remove
            {
                this.CollectionChangedEvent -= value;
            }
        }

        /// <summary>
        /// Publish Collection Changed Event
        /// </summary>
        /// <param name="drawingElement">
        /// Drawing element may axis or curve data.
        /// </param>
        /// <param name="isAdded">
        /// A value to indicate whether it is item added to collection or removed in the case of collection changed.
        /// </param>
        private void OnCollectionChanged(object drawingElement, bool isAdded)
        {
            if (this.CollectionChangedEvent != null)
            {
                // The null check and the call read the field twice, so a handler removed on
                // another thread in between can still be called or cause an error.
                this.CollectionChangedEvent.Invoke(this, new DrawingCollectionChangedArgsEventArgs(drawingElement, isAdded));
            }
        }
        #endregion Collection-Changed Events

        #region Required Members
        /// <summary>
        /// The cartesian axes. 2D X/Y axes contained in this collection.
        /// </summary>
        private readonly ChartDataCollection<IRectangularCartesianAxes> cartesianAxes;

        /// <summary>
        /// The position indicators.
        /// </summary>
        private readonly ChartDataCollection<IPositionIndicator> positionIndicators;

        /// <summary>
        /// The selection markers.
        /// </summary>
        private readonly ChartDataCollection<ISelectionMarker> selectionMarkers;

        /// <summary>
        /// The series.
        /// </summary>
        private readonly ChartDataCollection<ICurveBase> series;

        /// <summary>
        /// The special marker.
        /// </summary>
        private readonly ChartDataCollection<ISpecialDrawingMarker> specialMarker;

        /// <summary>
        /// The annotations.
        /// </summary>
        private readonly ChartDataCollection<IAnnotation> annotations;

        /// <summary>
        /// chart information
        /// </summary>
        private IChartControl chart;

        /// <summary>
        /// The internal drawing handler of the chart
        /// </summary>
        private IUIDrawingHandlerInternal internalDwgHandler;

        /// <summary>
        /// The Disposed.
        /// </summary>
        protected bool Disposed;

        #endregion Required Members

        #region .ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartElementContainer"/> class.
        /// </summary>
        public ChartElementContainer()
        {
            this.series = new ChartDataCollection<ICurveBase>();
            this.positionIndicators = new ChartDataCollection<IPositionIndicator>();
            this.selectionMarkers = new ChartDataCollection<ISelectionMarker>();
            this.cartesianAxes = new ChartDataCollection<IRectangularCartesianAxes>();
            this.specialMarker = new ChartDataCollection<ISpecialDrawingMarker>();
            this.annotations = new ChartDataCollection<IAnnotation>();
        }
        #endregion .ctors

        #region Public Members

        /// <summary>
        /// Gets Series
        /// </summary>
        public ChartDataCollection<ICurveBase> Series
        {
            get
            {
                return this.series;
            }
        }

        /// <summary>
        /// Gets PositionIndicators
        /// </summary>
        public ChartDataCollection<IPositionIndicator> PositionIndicators
        {
            get
            {
                return this.positionIndicators;
            }
        }

        /// <summary>
        /// Gets SelectionMarkers
        /// </summary>
        public ChartDataCollection<ISelectionMarker> SelectionMarkers
        {
            get
            {
                return this.selectionMarkers;
            }
        }

        /// <summary>
        /// Gets CartesianAxes
        /// </summary>
        public ChartDataCollection<IRectangularCartesianAxes> CartesianAxes
        {
            get
            {
                return this.cartesianAxes;
            }
        }

        /// <summary>
        /// Gets SpecialMarker
        /// </summary>
        public ChartDataCollection<ISpecialDrawingMarker> SpecialMarker
        {
            get
            {
                return this.specialMarker;
            }
        }
               
        /// <summary>
        ///  Collection changed event for any elements of chartdata collections (like Series,Cartesianaxes, position indicators etc.)
        /// </summary>
        /// <param name="sender">Event source</param> 
        /// <param name="e">Event args</param>
        private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Replace event fills both NewItems and OldItems, so new items are attached before
            // old ones are detached.
            if (e.NewItems != null)
            {
                // The foreach casts each item, so a collection item that is not an IDrawingElement
                // throws an InvalidCastException here.
                foreach (IDrawingElement item in e.NewItems)
                {
                    this.OnChildAdded(item);
                }
            }

            if (e.OldItems != null)
            {
                foreach (IDrawingElement item in e.OldItems)
                {
                    this.OnChildRemoved(item);
                }
            }
        }

        /// <summary>
        /// OnChilde Added will calls When new drawing elment add to the chart  element
        /// </summary>
        /// <param name="item">The item Added</param>
        private void OnChildAdded(IDrawingElement item)
        {
            if (item == null)
            {
                return;
            }

            IChartElement chartEle = item as IChartElement;
            if (chartEle != null)
            {
                // The item is attached before it is measured or drawn, so it can reach the chart
                // during its own passes.
                chartEle.OnChartAttached(this.chart);
            }

            // && binds tighter than ||: a full redraw happens when an update is needed and the
            // chart is not zoomed, or when an update is needed and panning is on.
            if (item.IsUpdateRequired() && !this.Chart.IsChartZoomed || item.IsUpdateRequired() && this.Chart.IsPanEnabled)
            {
                // Drawing is stopped and the measure thread joined before listeners hear of the
                // item, so a redraw does not run alongside a measure pass.
                internalDwgHandler.StopDrawingAndWaitForMeasurePassThreadToComplete();
                this.OnCollectionChanged(item, true);
                this.chart.DrawingHandler.Redraw();
            }
            else
            {
                BackCanvasDrawing bcDrawing = item as BackCanvasDrawing;
                if (bcDrawing != null)
                {
                    // Back canvas items refresh their boundaries before the measure pass uses
                    // them.
                    bcDrawing.UpdateBoundaryValue();
                }

                item.MeasurePass();
                item.ArrangePass();
                // Listeners are told only after the background measure pass has finished.
                internalDwgHandler.WaitForMeasurePassThreadCompletion();
                this.OnCollectionChanged(item, true);
            }
        }

        /// <summary>
        /// On Child removed will calls when drawing element removes from the chart element
        /// </summary>
        /// <param name="item">The item removed</param>
        private void OnChildRemoved(IDrawingElement item)
        {
            if (item == null)
            {
                return;
            }

            IChartElement chartEle = item as IChartElement;
            if (chartEle != null)
            {
                // The measure pass must finish before the item is detached, since detaching can
                // clear state that the pass still reads.
                internalDwgHandler.WaitForMeasurePassThreadCompletion();
                chartEle.OnChartDetaching();
            }

            // Items that are not chart elements still raise a removed notice.
            this.OnCollectionChanged(item, false);
        }

        /// <summary>
        /// Gets Annotations
        /// </summary>
        public ChartDataCollection<IAnnotation> Annotations
        {
            get
            {
                return this.annotations;
            }
        }
        #endregion Public Members

        #region IChartElement interface implementation...

        /// <summary>
        /// Gets the chart.
        /// </summary>
        /// <value> The chart. </value>
        public virtual IChartControl Chart
        {
            get
            {
                return this.chart;
            }
        }

        /// <summary>
        /// This method called by framework when chart control is attached to framework.
        /// </summary>
        /// <param name="chartControl"> chart control. </param>
        public virtual void OnChartAttached(IChartControl chartControl)
        {
            if (chartControl == null)
            {
                throw new ArgumentNullException("chartControl");
            }

            this.chart = chartControl;
            // This stays null if the chart's handler does not implement the internal interface;
            // OnChildAdded and OnChildRemoved then throw on their first use of it.
            internalDwgHandler = this.chart.DrawingHandler as IUIDrawingHandlerInternal;
            // Subscribing on each attach with no matching detach adds the handler twice, so every
            // change would be handled twice.
            series.CollectionChanged += this.OnChildrenCollectionChanged;
            positionIndicators.CollectionChanged += this.OnChildrenCollectionChanged;
            this.selectionMarkers.CollectionChanged += this.OnChildrenCollectionChanged;
            this.cartesianAxes.CollectionChanged += this.OnChildrenCollectionChanged;
            this.specialMarker.CollectionChanged += this.OnChildrenCollectionChanged;
            this.annotations.CollectionChanged += this.OnChildrenCollectionChanged;
        }

        /// <summary>
        /// This method called by the framework when chart control is detaching from framework.
        /// </summary>
        public virtual void OnChartDetaching()
        {
            // Clearing before unsubscribing sends removed notices that detach each child;
            // specialMarker is not cleared here, so its items stay attached.
            series.Clear();
            positionIndicators.Clear();
            this.selectionMarkers.Clear();
            this.cartesianAxes.Clear();
            this.annotations.Clear();
            series.CollectionChanged -= this.OnChildrenCollectionChanged;
            positionIndicators.CollectionChanged -= this.OnChildrenCollectionChanged;
            this.selectionMarkers.CollectionChanged -= this.OnChildrenCollectionChanged;
            this.cartesianAxes.CollectionChanged -= this.OnChildrenCollectionChanged;
            this.specialMarker.CollectionChanged -= this.OnChildrenCollectionChanged;
            this.annotations.CollectionChanged -= this.OnChildrenCollectionChanged;
        }
        #endregion IChartElement interface implementation...

        #region Internal methods..

        /// <summary>
        /// Gets all drawing axis elements of the front canvas.
        /// </summary>
        /// <returns> The <see cref="IList"/>. </returns>
        internal IList<IDrawingAxisElement> GetDrawingAxisElementsForFrontCanvas()
        {
            // The cast throws if a curve does not implement IDrawingAxisElement; the other
            // collections use "as" and add a null entry instead.
            List<IDrawingAxisElement> tmpEle = this.series.Cast<IDrawingAxisElement>().ToList();
            foreach (var pos in positionIndicators)
            {
                tmpEle.Add(pos as IDrawingAxisElement);
            }

            foreach (var tmpAxis in this.annotations)
            {
                tmpEle.Add(tmpAxis as IDrawingAxisElement);
            }

            foreach (var tmpAxis in this.selectionMarkers)
            {
                tmpEle.Add(tmpAxis as IDrawingAxisElement);
            }

            foreach (var tmpAxis in this.specialMarker)
            {
                tmpEle.Add(tmpAxis as IDrawingAxisElement);
            }

            return tmpEle;
        }

        /// <summary>
        /// Gets Drawings For Back Canvas.
        /// </summary>
        /// <returns> The <see cref="IList"/>. </returns>
        internal IList<IDrawingElement> GetDrawingsForBackCanvas()
        {
            return this.cartesianAxes.Cast<IDrawingElement>().ToList();
        }

        /// <summary>
        /// Get curves which is in drawable rectangle.
        /// </summary>
        /// <returns> The <see cref="List"/>. </returns>
        internal List<ICurveBase> GetAllCurvesInDrawableRegion()
        {
            // Every curve is cast to IDrawingElement, so a curve without that interface throws
            // here.
            return this.series.Select(curveBase => new { tmpEle = (IDrawingElement)curveBase, curveBase }).Where(d => d.tmpEle.IsCurveInDrawableRegion())
                .Select(d => d.curveBase).ToList();
        }
        #endregion Internal methods..

        #region Dispose
        /// <summary>
        /// Perform application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (Disposed)
                {
                    return;
                }

                if (disposing)
                {
                    if (this.series != null)
                    {
                        // Clearing raises the change handlers while still attached, so children
                        // are detached and listeners are told under this lock.
                        this.series.Clear();
                    }

                    if (this.positionIndicators != null)
                    {
                        this.positionIndicators.Clear();
                    }

                    if (this.selectionMarkers != null)
                    {
                        this.selectionMarkers.Clear();
                    }

                    if (this.cartesianAxes != null)
                    {
                        this.cartesianAxes.Clear();
                    }

                    if (this.specialMarker != null)
                    {
                        this.specialMarker.Clear();
                    }

                    if (this.annotations != null)
                    {
                        this.annotations.Clear();
                    }
                }

                Disposed = true;
            }
        }
        #endregion
    } // End of ChartElementContainer class
} // End of the namespace Mimera.GALSATIX.Chart
