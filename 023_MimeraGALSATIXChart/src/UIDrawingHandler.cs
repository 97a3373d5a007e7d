/*
 * Runs chart redraws as a two-stage pipeline and hosts the zoom, pan, annotation and attach/detach
 * plumbing for the chart. UpdateLayout stops any running pass and clears drawings. MeasurePass
 * then recomputes axis ranges and back-canvas boundaries, measures in-region back-canvas curves on
 * the calling thread and measures front-canvas axis elements on a background Task, pushing each
 * measured element into measuredPassedObjectQueue. ArrangePass schedules FinishArrangePass on the
 * front canvas dispatcher, which arranges one queued element per dispatcher operation. The Task
 * and the dispatcher share the queue and the lock-guarded IsMeasurePassFinished flag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Mimera.GALSATIX.Chart.ExceptionAndResources;
using Mimera.GALSATIX.Chart.Pan;
using Mimera.GALSATIX.Chart.Properties;
using Mimera.GALSATIX.Chart.Zoom;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Handles drawing of the overall chart 
    /// </summary>
    public class UIDrawingHandler : DependencyObject, IUIDrawingHandlerInternal, IUIDrawingHandler, IChartElement, IDisposable
    {
        #region private Fields
        private readonly ActiveCurveHolder activeCurve;
        private readonly BackCanvasDrawingsController chartBackCanvasDrawingController;
        private readonly ChartElementContainer chartContainer;
        private readonly CutChartArea chartCutter;
        private AxesController chartAxesController;
        private Grid chartGrid;

        private IZoom chartZoom;
        private IPan chartPan;

        private ZoomHandler chartZoomHandler;
        private PanHandler chartPanHandler;

        /// <summary>
        /// FinishedRendering and OnRenderingCompleted check the three dispatcher operations below,
        /// and completion is reported only when all three have status Completed and the queue is
        /// empty. dOArrangeAndDraw is overwritten each time an element is scheduled, while
        /// dONextCurve holds only the first step of FinishArrangePass.
        /// </summary>
        private DispatcherOperation dOArrangeAndDraw;
        private DispatcherOperation dONextCurve;
        private DispatcherOperation dispatcherOperationMain;
        private bool disposed;
        private Canvas frontCanvas;
        private IZoom izoomInterface;
        private IPan iPanInterface;
        /// <summary>
        /// Producer/consumer queue between the measure pass (calling thread plus background Task)
        /// and the dispatcher arrange loop. Elements come out in the order they were measured, so
        /// back-canvas curves are arranged before front-canvas axis elements.
        /// </summary>
        private readonly ConcurrentQueue<IDrawingElement> measuredPassedObjectQueue;
        private readonly object isMeasurePassFinishedLock = new object();
        /// <summary>
        /// False while the background measure Task may still enqueue elements. It is read and
        /// written only through IsMeasurePassFinished under isMeasurePassFinishedLock.
        /// </summary>
        private bool isMeasurePassFinishedVariable;
        /// <summary>
        /// Task of the most recent MeasurePass, polled by WaitForMeasurePassThreadCompletion until
        /// it stops running.
        /// </summary>
        private Task measurePassThread;
        private CancellationTokenSource measurePassThreadCancelToken;
        #endregion
        #region Constructors
        public UIDrawingHandler()
        {
            chartContainer = new ChartElementContainer();
            this.measuredPassedObjectQueue = new ConcurrentQueue<IDrawingElement>();
            // Starts as true so that the wait loop in
            // StopDrawingAndWaitForMeasurePassThreadToComplete, which spins on this flag, returns
            // at once before any measure pass has run.
            this.IsMeasurePassFinished = true;
            ChartMessageStrings.Culture = CultureInfo.InvariantCulture;
            this.chartAxesController = new AxesController();
            this.chartBackCanvasDrawingController = new BackCanvasDrawingsController();
            this.chartCutter = new CutChartArea();
            this.activeCurve = new ActiveCurveHolder();
            // Chart is still null here, so the default ChartZoom is built over a null chart.
            // OnChartAttached calls SetZoomInterface again once the chart is known. The pan
            // handler is not created until SetPanInterface runs.
            this.SetZoomInterface();
        }
        #endregion
        #region public Events

        private event SuspendUpdateRequest SuspendUIUpdate;

        /// <summary>
        /// Public wrapper over the private SuspendUIUpdate event. UpdateLayout raises it with true
        /// just before a new measure pass starts.
        /// </summary>
        public event SuspendUpdateRequest SuspendUpdate
        {
            add { this.SuspendUIUpdate += value; }
            remove { this.SuspendUIUpdate -= value; }
        }

        #endregion
        #region public Properties
        /// <summary>
        /// If vertical marker is enabled should create or attach chart to syncedposition control. 
        /// </summary>
        private bool enableVerticalMarker;
        /// <summary>
        /// If vertical marker is enabled should create or attach chart to syncedposition control. 
        /// </summary>
        public bool EnableVerticalMarker
        {
            get { return this.enableVerticalMarker; }
            // True attaches the marker to the current ChartControl and false detaches it. With no
            // VerticalMarker only the flag is stored. Every set to true calls OnChartAttached
            // again, even when the marker was already enabled.
            set
            {
                this.enableVerticalMarker = value;
                if (this.enableVerticalMarker)
                {
                    if (this.VerticalMarker != null)
                        this.VerticalMarker.OnChartAttached(this.ChartControl);
                }
                else if (this.VerticalMarker != null)
                {
                    this.VerticalMarker.OnChartDetaching();
                }
            }
        }
        /// <summary>
        /// Gets or sets Vetical Marker element
        /// </summary>
        public SyncedPositionIndicator VerticalMarker { get; set; }

        /// <summary>
        /// Gets the axis controller instance. 
        /// </summary>
        public AxesController ChartAxesController
        {
            get { return this.chartAxesController; }
        }

        /// <summary>
        /// Gets or sets Zoom interface. 
        /// </summary>
        public IZoom ZoomInterface
        {
            // Assigning null falls back to a default ChartZoom over the current Chart. A new
            // ZoomHandler is created only if none exists yet.
            set
            {
                this.izoomInterface = value;
                this.SetZoomInterface();
            }
        }

        /// <summary>
        /// Gets or sets the Pan interface.
        /// </summary>
        public IPan PanInterface
        {
            // Same pattern for panning: null reverts to a default ChartPan, and the PanHandler is
            // created on first use.
            set
            {
                this.iPanInterface = value;
                this.SetPanInterface();
            }
        }

        #endregion

        #region internal Properties
        /// <summary>
        /// Gets the chart control
        /// </summary>
        internal IChartControl ChartControl { get; private set; }

        /// <summary>
        /// Gets chart control internal
        /// </summary>
        internal IChartControlInternal ChartControlInternal { get; private set; }

        /// <summary>
        /// Gets the current active curve holder. 
        /// </summary>
        ActiveCurveHolder IUIDrawingHandlerInternal.CurrentActiveCurve { get { return this.activeCurve; } }

        /// <summary>
        /// Container for all the Chart Drawing Elements.
        /// </summary>
        ChartElementContainer IUIDrawingHandlerInternal.ChartContainer { get { return this.chartContainer; } }

        /// <summary>
        /// Gets or sets whether chart IsChanged 
        /// </summary>
        bool IUIDrawingHandlerInternal.IsChartSizeChanged { get; set; }

        /// <summary>
        /// Gets or sets a chart size change callback function.
        /// </summary>
        ChartControlSizeChangeCallback IUIDrawingHandlerInternal.ChartSizeChangeCallback { get; set; }

        /// <summary>
        /// Returns the Back Canvas Drawing Controller that contains the boundary value objects of all the drawings in Back Canvas 
        /// </summary>
        BackCanvasDrawingsController IUIDrawingHandlerInternal.ChartBackCanvasDrawingController
        {
            get { return this.chartBackCanvasDrawingController; }
        }

        /// <summary>
        /// Grid of Chart. Called by CurveLayer settings
        /// </summary>
        Grid IUIDrawingHandlerInternal.ChartGrid
        {
            get { return this.chartGrid; }
        }

        /// <summary>
        /// Gets the zoom interface instance. 
        /// </summary>
        IZoom IUIDrawingHandlerInternal.ChartZoom
        {
            get { return this.chartZoom; }
        }

        /// <summary>
        /// Gets the pan interface instance. 
        /// </summary>
        IPan IUIDrawingHandlerInternal.ChartPan
        {
            get { return this.chartPan; }
        }

        /// <summary>
        /// Gets the ZoomHandler instance. 
        /// </summary>
        ZoomHandler IUIDrawingHandlerInternal.ChartZoomHandler
        {
            get { return this.chartZoomHandler; }
        }

        /// <summary>
        /// Gets the PanHandler instance. 
        /// </summary>
        PanHandler IUIDrawingHandlerInternal.ChartPanHandler
        {
            get { return this.chartPanHandler; }
        }

        /// <summary>
        /// Gets cut Chart Area
        /// </summary>
        CutChartArea IUIDrawingHandlerInternal.ChartCutter
        {
            get { return this.chartCutter; }
        }

        /// <summary>
        /// Written by the background measure Task and read by the dispatcher arrange loop and the
        /// wait loops, so every access goes through the lock.
        /// </summary>
        internal bool IsMeasurePassFinished
        {
            get
            {
                lock (this.isMeasurePassFinishedLock)
                {
                    return this.isMeasurePassFinishedVariable;
                }
            }

            set
            {
                lock (this.isMeasurePassFinishedLock)
                {
                    this.isMeasurePassFinishedVariable = value;
                }
            }
        }

        /// <summary>
        /// Height of the Front Canvas during an UpdateLayout call
        /// </summary>
        double IUIDrawingHandlerInternal.FrontCanvasReferenceHeight { get; set; }

        /// <summary>
        /// Width of the Front Canvas during an UpdateLayout call
        /// </summary>
        double IUIDrawingHandlerInternal.FrontCanvasReferenceWidth { get; set; }

        /// <summary>
        /// Height of the Back Canvas during an UpdateLayout call
        /// </summary>
        double IUIDrawingHandlerInternal.BackCanvasReferenceHeight { get; set; }

        /// <summary>
        /// Width of the Back Canvas during an UpdateLayout call
        /// </summary>
        double IUIDrawingHandlerInternal.BackCanvasReferenceWidth { get; set; }
        #endregion
        #region private Methods
        private void UpdateLayout()
        {
            LoggerProvider.Logger.Debug("UpdateLayout method call - Enter");
            (this as IUIDrawingHandlerInternal).StopDrawingAndWaitForMeasurePassThreadToComplete();
            // By this point the previous background measure has set its flag, so draining the
            // queue next removes every leftover element of the old pass and the old Task cannot
            // add more afterwards.
            this.ClearAllDrawing();

            // Dequeue all the object in the queue
            while (this.measuredPassedObjectQueue.Count != 0)
            {
                IDrawingElement outObj;
                this.measuredPassedObjectQueue.TryDequeue(out outObj);
            }

            if (this.SuspendUIUpdate != null)
            {
                this.SuspendUIUpdate(this, new SuspendUpdateEventArgs(true));
            }

            // Measure must run before arrange. MeasurePass fills the queue and starts the
            // background Task, and ArrangePass only schedules dispatcher work that consumes that
            // queue.
            this.MeasurePass();
            this.ArrangePass();
            LoggerProvider.Logger.Debug("UpdateLayout method call - Exit");
        }

        private void ClearAllDrawing()
        {
            // Clears front-canvas axis elements, back-canvas curves and the stored boundary
            // values. Each axis element is cast to IDrawingElement, so one that does not implement
            // it throws InvalidCastException here.
            IList<IDrawingAxisElement> tempAxisElements = this.chartContainer.GetDrawingAxisElementsForFrontCanvas();
            foreach (var drawAxis in tempAxisElements)
            {
                ((IDrawingElement)drawAxis).ClearDrawing();
            }

            IList<IDrawingElement> tempCurveElements = this.chartContainer.GetDrawingsForBackCanvas();
            foreach (var drawCurve in tempCurveElements)
            {
                drawCurve.ClearDrawing();
            }

            this.chartBackCanvasDrawingController.ClearAllBoundaryValues();
        }

        /// <summary>
        /// Parameterless delegate types that let the methods and anonymous methods below be passed
        /// to Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void FinishArrangePassDelegate();

        private delegate void ArrangePassForNextCurve();

        private delegate void GetNextCurveDelegate();

        private void FinishArrangePass()
        {
            // Runs the arrange loop as two anonymous methods that schedule each other on the front
            // canvas dispatcher. The one-element array holds nextCurve so that arrangeAndDraw can
            // capture it before it is assigned, which an unassigned local would not allow. Each
            // element gets its own dispatcher operation, so other dispatcher work can run between
            // elements.
            LoggerProvider.Logger.Debug("FinishArrangePass method call - Enter");

            // delegate to draw the curves recursively
            GetNextCurveDelegate[] nextCurve = new GetNextCurveDelegate[1];

            // delegate is function inside a function
            ArrangePassForNextCurve arrangeAndDraw = delegate
            {
                // A true result from the size-change callback abandons the pass: the queue is
                // emptied and nothing further is scheduled, so the remaining queued elements are
                // never arranged.
                if ((this as IUIDrawingHandlerInternal).ChartSizeChangeCallback != null && (this as IUIDrawingHandlerInternal).ChartSizeChangeCallback())
                {
                    // Dequeue all the object in the queue
                    while (this.measuredPassedObjectQueue.Count != 0)
                    {
                        IDrawingElement outObj;
                        this.measuredPassedObjectQueue.TryDequeue(out outObj);
                    }

                    return;
                }

                IDrawingElement drawingElement;
                this.measuredPassedObjectQueue.TryDequeue(out drawingElement);
                // An empty dequeue has two meanings. If the measure Task is done and nothing is
                // queued, the pass is over and the loop ends. Otherwise the Task may still be
                // producing, so the loop polls again by rescheduling nextCurve.
                if (drawingElement == null)
                {
                    if (this.IsMeasurePassFinished && this.measuredPassedObjectQueue.Count == 0)
                    {
                        return;
                    }

                    if (nextCurve[0] != null)
                    {
                        this.frontCanvas.Dispatcher.BeginInvoke(DispatcherPriority.Normal, nextCurve[0]);
                    }

                    this.FinishedRendering();
                    return;
                }

                // Only elements still attached to a chart are arranged. An
                // InvalidOperationException from one element is logged and shown, and the loop
                // continues with the next element.
                var chartElement = drawingElement as IChartElement;
                if (chartElement != null && chartElement.Chart != null)
                {
                    try
                    {
                        drawingElement.ArrangePass();
                    }
                    catch (InvalidOperationException ae)
                    {
                        LoggerProvider.Logger.Error(ae.Message, ae);
                        ExceptionMessageHandler.ShowMessage(ae.Message);
                    }
                }

                // Rescheduling after each element keeps the loop going. Example with three queued
                // curves and the Task finished: nextCurve, arrangeAndDraw (curve 1), nextCurve,
                // arrangeAndDraw (curve 2), nextCurve, arrangeAndDraw (curve 3), then a fourth
                // arrangeAndDraw finds the queue empty and returns.
                if (nextCurve[0] != null)
                {
                    this.frontCanvas.Dispatcher.BeginInvoke(DispatcherPriority.Normal, nextCurve[0]);
                }
            };
            nextCurve[0] = delegate
            {
                if ((this as IUIDrawingHandlerInternal).ChartSizeChangeCallback != null && (this as IUIDrawingHandlerInternal).ChartSizeChangeCallback())
                {
                    // Dequeue all the object in the queue
                    while (this.measuredPassedObjectQueue.Count != 0)
                    {
                        IDrawingElement outObj;
                        this.measuredPassedObjectQueue.TryDequeue(out outObj);
                    }

                    return;
                }

                // Only this operation and the first nextCurve are stored and hooked to
                // OnRenderingCompleted. The nextCurve operations queued from inside arrangeAndDraw
                // are not tracked.
                this.dOArrangeAndDraw = this.frontCanvas.Dispatcher.BeginInvoke(DispatcherPriority.Normal, arrangeAndDraw);
                this.dOArrangeAndDraw.Completed += this.OnRenderingCompleted;
            };

            // The first loop step runs as its own dispatcher operation after FinishArrangePass,
            // which itself runs as dispatcherOperationMain.
            this.dONextCurve = this.frontCanvas.Dispatcher.BeginInvoke(DispatcherPriority.Normal, nextCurve[0]);
            this.dONextCurve.Completed += this.OnRenderingCompleted;
            LoggerProvider.Logger.Debug("FinishArrangePass method call - Exit");
        }

        private void FinishedRendering()
        {
            // Reports Completed at 100 only when all three tracked operations have finished and
            // the queue is empty. Expects ArrangePass to have set dispatcherOperationMain before
            // this is reached.
            if (this.dOArrangeAndDraw != null && this.dOArrangeAndDraw.Status == DispatcherOperationStatus.Completed &&
                this.dONextCurve != null && this.dONextCurve.Status == DispatcherOperationStatus.Completed &&
                this.dispatcherOperationMain.Status == DispatcherOperationStatus.Completed &&
                this.measuredPassedObjectQueue.Count == 0)
            {
                this.UpdateProgressStatus(RenderingStatus.Completed, 100);
            }
        }

        private void ArrangePass()
        {
            // Announces Started at 0 and defers the whole arrange loop to the front canvas
            // dispatcher, so this call returns before any element is arranged. If that operation
            // is aborted, OnRenderingAborted still reports an end status.
            this.UpdateProgressStatus(RenderingStatus.Started, 0);

            this.dispatcherOperationMain = this.frontCanvas.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new FinishArrangePassDelegate(this.FinishArrangePass));
            this.dispatcherOperationMain.Aborted += this.OnRenderingAborted;
            this.dispatcherOperationMain.Completed += this.OnRenderingCompleted;
        }

        private void ArrangePasswithoutRendering()
        {
            // Synchronous counterpart used by RedrawWithoutRendering. It arranges in-region
            // back-canvas curves directly, with no queue, dispatcher, front-canvas elements or
            // status events.
            IEnumerable<IDrawingElement> drawingInRegionRange = this.chartContainer.GetDrawingsForBackCanvas()
                                                                                  .Where(curve => curve.IsCurveInDrawableRegion());

            foreach (var drawingElement in drawingInRegionRange)
                drawingElement.ArrangePass();
        }

        /// <summary>
        /// An aborted main operation is reported as Completed at 100, not Aborted, so listeners get
        /// the same end signal as after a normal finish.
        /// </summary>
        private void OnRenderingAborted(object sender, EventArgs e)
        {
            // updating the progress status on abort
            this.UpdateProgressStatus(RenderingStatus.Completed, 100);
        }

        /// <summary>
        /// Attached to the Completed event of each tracked operation. Whichever finishes last with
        /// an empty queue triggers FinishedRendering, which checks the same conditions again before
        /// raising the event.
        /// </summary>
        private void OnRenderingCompleted(object sender, EventArgs e)
        {
            if (this.dOArrangeAndDraw != null && this.dOArrangeAndDraw.Status == DispatcherOperationStatus.Completed &&
                this.dONextCurve != null && this.dONextCurve.Status == DispatcherOperationStatus.Completed &&
                this.dispatcherOperationMain.Status == DispatcherOperationStatus.Completed &&
                this.measuredPassedObjectQueue.Count == 0)
            {
                this.FinishedRendering();
            }
        }

        void IUIDrawingHandlerInternal.WaitForMeasurePassThreadCompletion()
        {
            // Polls every 10 ms on the calling thread until the latest Task is no longer running
            // and has set the flag, and returns at once when no Task exists yet. Status alone is
            // not enough: a Task that has been created but not yet started is not Running, while
            // the flag is already false.
            while (this.measurePassThread != null && (this.measurePassThread.Status == TaskStatus.Running || !this.IsMeasurePassFinished))
            {
                Thread.Sleep(10);
            }
        }

        private void MeasurePass()
        {
            LoggerProvider.Logger.Debug("UIDrawingHandler's MeasurePass call - Enter");
            this.ClearAllDrawing();

            // Axis ranges are recomputed twice, first passing false and then true to
            // UpdateAllAxisGlobalMinMax, each time followed by UpdateAllAxisMinMaxValues. Both
            // rounds finish before any curve is measured.
            this.chartAxesController.UpdateAllAxisGlobalMinMax(false);
            this.chartAxesController.UpdateAllAxisMinMaxValues();

            this.chartAxesController.UpdateAllAxisGlobalMinMax(true);
            this.chartAxesController.UpdateAllAxisMinMaxValues();

            (this as IUIDrawingHandlerInternal).IsChartSizeChanged = false;

            IList<IDrawingElement> tempCurveElements = this.chartContainer.GetDrawingsForBackCanvas();

            
            // Each back-canvas drawing refreshes its own boundary value before the controller
            // combines them for the canvas. Both steps happen before the drawable-region filter
            // below is applied.
            foreach (var tempCurveElement in tempCurveElements)
            {
                var tempCurveElementCurveBase = tempCurveElement as BackCanvasDrawing;
                if (tempCurveElementCurveBase != null)
                {
                    tempCurveElementCurveBase.UpdateBoundaryValue();
                }
            }

            this.chartBackCanvasDrawingController.UpdateBoundariesForCanvas();

            IEnumerable<IDrawingElement> drawingInRegionRange = tempCurveElements.Where(curve => curve.IsCurveInDrawableRegion());

            // Back-canvas curves are measured synchronously here and enqueued first, so the
            // arrange loop handles them before any front-canvas element.
            foreach (var drawingElement in drawingInRegionRange)
            {
                drawingElement.MeasurePass();
                this.measuredPassedObjectQueue.Enqueue(drawingElement);
            }

            this.measurePassThreadCancelToken = new CancellationTokenSource();
            // Set to false before the Task is created, so a waiter cannot see true between the
            // start of the Task and its first enqueue.
            this.IsMeasurePassFinished = false;
            // The front-canvas element list is fetched on the calling thread, and the Task
            // iterates over that list.
            IList<IDrawingAxisElement> frontCanvasDrawings = this.chartContainer.GetDrawingAxisElementsForFrontCanvas();
            this.measurePassThread = Task.Factory.StartNew(() =>
            {
                LoggerProvider.Logger.Debug("UIDrawingHandler's measure pass block in Task - Enter");
                try
                {
                
                foreach (IDrawingElement frontDrawingElement in frontCanvasDrawings)
                {
                    // The size-change check is repeated for each element. When it returns true,
                    // the queue is emptied and the remaining front elements are skipped, but the
                    // finally block still sets the flag to true.
                    if ((this as IUIDrawingHandlerInternal).ChartSizeChangeCallback != null && (this as IUIDrawingHandlerInternal).ChartSizeChangeCallback())
                    {
                        // Dequeue all the object in the queue
                        while (this.measuredPassedObjectQueue.Count != 0)
                        {
                            IDrawingElement outObj;
                            this.measuredPassedObjectQueue.TryDequeue(out outObj);
                        }
                        break;
                    }

                    var chartElement = frontDrawingElement as IChartElement;
                    if (chartElement != null && chartElement.Chart != null)
                    {
                        try
                        {
                            frontDrawingElement.MeasurePass();
                        }
                        catch (InvalidOperationException ae)
                        {
                            LoggerProvider.Logger.Error(ae.Message, ae);
                            ExceptionMessageHandler.ShowMessage(ae.Message);
                        }
                        // Enqueued even when its MeasurePass threw, so the element is still
                        // arranged. Elements without a chart are neither measured nor queued.
                        this.measuredPassedObjectQueue.Enqueue(frontDrawingElement);
                    }
                }
                }
                finally
                {
                // Set in finally so that an exception in the loop cannot leave the wait loops
                // spinning.
                this.IsMeasurePassFinished = true;
                }
                LoggerProvider.Logger.Debug("UIDrawingHandler's measure pass block in Task - Exit");
            }, this.measurePassThreadCancelToken.Token);

            LoggerProvider.Logger.Debug("UIDrawingHandler's MeasurePass call - Exit");

        }
        private void MeasurePassWithoutRendering()
        {
            // Same preparation as MeasurePass but fully synchronous. Back-canvas curves are
            // measured without being queued, front-canvas elements are not measured, and no
            // background Task is started or awaited.
            LoggerProvider.Logger.Debug("UIDrawingHandler's MeasurePass call - Enter");
            this.ClearAllDrawing();

            this.chartAxesController.UpdateAllAxisGlobalMinMax(false);
            this.chartAxesController.UpdateAllAxisMinMaxValues();

            this.chartAxesController.UpdateAllAxisGlobalMinMax(true);
            this.chartAxesController.UpdateAllAxisMinMaxValues();

            (this as IUIDrawingHandlerInternal).IsChartSizeChanged = false;

            IList<IDrawingElement> tempCurveElements = this.chartContainer.GetDrawingsForBackCanvas();

            foreach (var tempCurveElement in tempCurveElements)
            {
                var tempCurveElementCurveBase = tempCurveElement as BackCanvasDrawing;
                if (tempCurveElementCurveBase != null)
                {
                    tempCurveElementCurveBase.UpdateBoundaryValue();
                }
            }

            this.chartBackCanvasDrawingController.UpdateBoundariesForCanvas();

            IEnumerable<IDrawingElement> drawingInRegionRange = tempCurveElements.Where(curve => curve.IsCurveInDrawableRegion());

            foreach (var drawingElement in drawingInRegionRange)
            {
                drawingElement.MeasurePass();
            }
        }
        #endregion

        /// <summary>
        /// Returns current zoom state of Chart
        /// </summary>
        /// <returns> TRUE if current zoom level is greater than 0, else FALSE</returns>
        public bool IsChartZoomed()
        {
            // Any zoom level above 0 counts as zoomed; level 0 is the unzoomed state.
            return this.chartZoomHandler.GetCurrentZoomLevel() > 0;
        }

        /// <summary>
        /// Updates Right Panel Minimum Width in Chart Display Settings Panel
        /// </summary>
        /// <param name="minWidth">The Minimum width of the slider control</param>
        public void UpdateRightPanelMinWidth(double minWidth)
        {
            this.ChartControl.UpdateRightPanelMinWidth(minWidth);
        }

        /// <summary>
        /// Clears the zoom Stack without changing the zoom level
        /// </summary>
        public bool ResetZoom()
        {
            // When the chart is not zoomed, this does nothing and returns false. Otherwise it
            // clears the zoom stack, redraws and returns true. UndoZoom below follows the same
            // pattern.
            if (this.IsChartZoomed())
            {
                this.chartZoomHandler.ClearZoomStack();
                this.Redraw();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Undo zoom that are performed step by step. Zoom can be redone with Undozoom 
        /// </summary>
        public bool UndoZoom()
        {
            if (this.IsChartZoomed())
            {
                this.chartZoomHandler.UndoZoom();
                this.Redraw();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates both X and Y axes range with new maximum and minimum value. 
        /// </summary>
        /// <param name="rangeX">New X axis range</param>
        /// <param name="rangeY">New Y axis range</param>
        public void UpdateAxesWithNewMinMax(PointMinMax rangeX, PointMinMax rangeY)
        {
            // Passes the ranges straight to the zoom handler; no redraw is started here.
            this.chartZoomHandler.UpdateAxes(rangeX, rangeY);
        }

        void IUIDrawingHandlerInternal.AddAnnotation(Point point, AxisUnitName unitNameXAxis,
                                                     AxisUnitName unitNameYAxis)
        {
            // The new annotation is added to the attached chart's collection, so a chart must be
            // attached first.
            Annotation annotation = new Annotation(unitNameXAxis, unitNameYAxis);
            annotation.Position = point;
            this.Chart.Annotations.Add(annotation);
        }

        internal void RemoveAnnotation(CustomTextControlBorder annotation)
        {
            if (this.Chart != null)
            {
                if (this.Chart.Annotations != null)
                {
                    // Finds the first annotation whose textBox equals the given border. Each entry
                    // is cast with as Annotation before its textBox is read, and only that first
                    // match is removed.
                    IAnnotation annot = this.Chart.Annotations.FirstOrDefault(annot1 => (annot1 as Annotation).textBox.Equals(annotation));
                    if (annot != null)
                        annot.Remove();
                }
            }
        }

        #region IUIDrawingHandler Members

        /// <summary>
        /// Redraw the chart. Calling Redraw twice successively may throw an exception.
        /// </summary>
        public void Redraw()
        {
            LoggerProvider.Logger.Debug("UIDrawingHandler Redraw call - Enter");
            // Does nothing when controlled rendering is on and rendering is currently disabled.
            // The redraw is also skipped while StopDrawing is already set.
            if (this.Chart.IsControlledRenderingEnabled && !this.Chart.IsRenderingEnabled)
                return;
            if (!this.ChartControlInternal.StopDrawing)
            {
                (this as IUIDrawingHandlerInternal).StopDrawingAndWaitForMeasurePassThreadToComplete();
                // UpdateLayout stops and waits once more before clearing, then starts a new
                // measure and arrange pass.
                this.UpdateLayout();
            }
            LoggerProvider.Logger.Debug("UIDrawingHandler Redraw call - Exit");
        }

        /// <summary>
        /// Redraw the chart but data is not rendered.
        /// </summary>

        public void RedrawWithoutRendering()
        {
            // Measure and arrange run back to back on the calling thread. Any running measure Task
            // is not stopped, and no rendering status is reported.
            this.MeasurePassWithoutRendering();
            this.ArrangePasswithoutRendering();
        }

        #endregion

        void IUIDrawingHandlerInternal.StopDrawingAndWaitForMeasurePassThreadToComplete()
        {
            // StopDrawing stays true while waiting for the measure Task and is reset afterwards,
            // and Redraw skips its work while it is true. The calling thread is blocked in 10 ms
            // sleeps until the flag is set.
            this.ChartControlInternal.StopDrawing = true;
            (this as IUIDrawingHandlerInternal).WaitForMeasurePassThreadCompletion();
            while (!this.IsMeasurePassFinished)
            {
                Thread.Sleep(10);
            }
            this.ChartControlInternal.StopDrawing = false;
        }

        IEnumerable<IChartElement> IUIDrawingHandlerInternal.GetAllChartElements()
        {
            // Fixed order used for attach and detach: container, axes, back-canvas controller,
            // zoom handler, pan handler, cutter, active curve.
            yield return this.chartContainer;
            yield return this.chartAxesController;
            yield return this.chartBackCanvasDrawingController;
            yield return this.chartZoomHandler;
            yield return this.chartPanHandler;
            yield return this.chartCutter;
            yield return this.activeCurve;
        }

        private void SetZoomInterface()
        {
            if (this.chartZoomHandler == null)
            {
                this.chartZoomHandler = new ZoomHandler();
            }
            // An injected zoom interface takes precedence. Otherwise a ChartZoom is built over the
            // current Chart, which is null before attachment.
            this.chartZoom = this.izoomInterface ?? new ChartZoom(this.Chart);
        }

        private void SetPanInterface()
        {
            if (this.chartPanHandler == null)
            {
                this.chartPanHandler = new PanHandler();
            }
            this.chartPan = this.iPanInterface ?? new ChartPan(this.Chart);
        }
        #region IChartElement Members

        public IChartControl Chart
        {
            get { return this.ChartControl; }
        }

        public void OnChartAttached(IChartControl chartControl)
        {
            // ChartControl is set first so that SetZoomInterface and SetPanInterface build their
            // defaults for this chart and create the PanHandler before the element loop attaches
            // it.
            this.ChartControl = chartControl;

            this.SetZoomInterface();

            this.SetPanInterface();

            this.ChartControlInternal = chartControl as IChartControlInternal;
            // A control that is not IChartControlInternal is logged and shown as an error, and
            // frontCanvas and chartGrid then keep their previous values.
            if (this.ChartControlInternal == null)
            {
                string errorMessage = Properties.Resources.IChartControlText;
                LoggerProvider.Logger.Error(errorMessage);
                ExceptionMessageHandler.ShowMessage(errorMessage);
            }

            if (this.ChartControlInternal != null)
            {
                this.frontCanvas = this.ChartControlInternal.ChartFrontCanvas;
                if (this.ChartControlInternal != null)
                {
                    this.chartGrid = this.ChartControlInternal.ChartDrawingMainGrid;
                }
            }

            // An InvalidCastException from one element is logged and shown, and the remaining
            // elements are still attached.
            foreach (var chartElement in (this as IUIDrawingHandlerInternal).GetAllChartElements())
            {
                try
                {
                    chartElement.OnChartAttached(this.ChartControl);
                }
                catch (InvalidCastException ie)
                {
                    LoggerProvider.Logger.Error(ie.Message, ie);
                    ExceptionMessageHandler.ShowMessage(ie.Message);
                }
            }
        }

        public void OnChartDetaching()
        {
            // Elements are detached in the same order they were attached. ChartControl is cleared
            // afterwards, while ChartControlInternal keeps its value.
            foreach (var chartElement in (this as IUIDrawingHandlerInternal).GetAllChartElements())
            {
                chartElement.OnChartDetaching();
            }

            this.ChartControl = null;
        }

        #endregion

        #region ChartRenderingStatusChanged events

        /// <summary>
        /// Event called when the rendering status of Chart changes. 
        /// </summary>
        public event EventHandler<ChartRenderingStatusChanged> ChartRenderingStatusChanged;

        public void OnChartRenderingStatusChanged(ChartRenderingStatusChanged e)
        {
            // The handler is copied to a local so that removing a subscriber between the null
            // check and the call cannot cause a null invocation.
            EventHandler<ChartRenderingStatusChanged> handler = this.ChartRenderingStatusChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        // updating progress status for different rendering state
        private void UpdateProgressStatus(RenderingStatus renderingStat, double progressValue)
        {
            // Every listed status raises the event with the given status and value; any other
            // value raises nothing.
            switch (renderingStat)
            {
                case RenderingStatus.Started:
                    {
                        ChartRenderingStatusChanged chartRenderingStatusChanged = new ChartRenderingStatusChanged(renderingStat, progressValue);
                        this.OnChartRenderingStatusChanged(chartRenderingStatusChanged);
                        break;
                    }
                case RenderingStatus.InProgress:
                    {
                        ChartRenderingStatusChanged chartRenderingStatusChanged = new ChartRenderingStatusChanged(renderingStat, progressValue);
                        this.OnChartRenderingStatusChanged(chartRenderingStatusChanged);
                        break;
                    }
                case RenderingStatus.Completed:
                    {
                        ChartRenderingStatusChanged chartRenderingStatusChanged = new ChartRenderingStatusChanged(renderingStat, progressValue);
                        this.OnChartRenderingStatusChanged(chartRenderingStatusChanged);
                        break;
                    }
                case RenderingStatus.Aborted:
                    {
                        ChartRenderingStatusChanged chartRenderingStatusChanged = new ChartRenderingStatusChanged(renderingStat, progressValue);
                        this.OnChartRenderingStatusChanged(chartRenderingStatusChanged);
                        break;
                    }
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Standard dispose pattern: owned objects are released only when disposing is true,
            // and the disposed flag makes later calls no-ops.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The token source is disposed here, and below both it and the axes controller
                    // are set to null, so ChartAxesController returns null after disposal.
                    if (this.measurePassThreadCancelToken != null)
                    {
                        this.measurePassThreadCancelToken.Dispose();
                    }

                    // The back-canvas controller is cleared before it is disposed.
                    if (this.chartBackCanvasDrawingController != null)
                    {
                        this.chartBackCanvasDrawingController.Clear();
                        this.chartBackCanvasDrawingController.Dispose();
                    }

                    if (this.chartContainer != null)
                    {
                        this.chartContainer.Dispose();
                    }

                    if (this.chartCutter != null)
                    {
                        this.chartCutter.Dispose();
                    }

                    if (this.activeCurve != null)
                    {
                        this.activeCurve.Dispose();
                    }
                }
                this.measurePassThreadCancelToken = null;
                this.chartAxesController = null;
                this.disposed = true;
            }
        }
        #endregion
    }
}
