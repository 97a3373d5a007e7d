/*
 * Builds a curve whose points are source values minus subtract values, computed as data from the
 * two input curves arrives. The start and value-added events of both inputs drive it: it starts
 * once both inputs have started, and while automatic calculation is on, each new batch of input
 * values triggers a calculation pass under a lock on the instance. If the source is already time
 * corrected, the two inputs are paired point by point and the result passes through the optional
 * despiker. Otherwise each source point is matched to an interpolated subtract value at a time
 * shifted by both curves' corrections, held back by the delay time and a freeze point. Finish
 * drains what is left and flushes the despiker.
 */
namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Control.MethodRun.EventArgs;
    using Solrato.Platform20.Control.MethodRun.SignalProcessing;

    internal class ReferenceSubtractedCurve : Curve
    {
        #region Fields

        private ILogger _logger;
        /// <summary>
        /// Index of the next source point for the interpolating path. It only advances when a
        /// subtract value was found, so an unmatched point is retried on the next pass.
        /// </summary>
        private int _sourceIndex;
        private float _delayTime;
        /// <summary>
        /// Index of the next point pair for the index-paired path; both input curves are read at
        /// this same index.
        /// </summary>
        private int _lastCalculatedPointIndex;
        /// <summary>
        /// Source x value that must be reached before the interpolating path emits again. Any
        /// negative value, such as the initial -1, means no freeze.
        /// </summary>
        private float _freezeUpdatesUntilSourceLastX = -1.0f;

        #endregion

        #region Properties

        public float DelayTime
        {
            get { return this._delayTime; }
            set
            {
                // Zero and negative values are stored as 0, which turns off the wait for source
                // data ahead of the last emitted point.
                if (value <= 0.0f)
                {
                    this._delayTime = 0.0f;
                }
                else
                {
                    this._delayTime = value;
                }

                if (this._logger.IsInfoEnabled)
                {
                    this._logger.Info(string.Format(CultureInfo.InvariantCulture, "DelayTime={0}", this._delayTime));
                }

                // This pass keeps to the freeze set by FreezeUpdatesUntilSourceLastX.
                this.CalculateNewPoints(this._delayTime, this._freezeUpdatesUntilSourceLastX);
            }
        }

        public float FreezeUpdatesUntilSourceLastX
        {
            get { return this._freezeUpdatesUntilSourceLastX; }
            set { this._freezeUpdatesUntilSourceLastX = value; }
        }

        public Curve SourceCurve { get; private set; }
        public Curve SubtractCurve { get; private set; }

        public override bool IsTimeCorrectedAtRootLevel
        {
            get { return this.SourceCurve.IsTimeCorrected; }
        }

        public int CurveId { get; set; }

        /// <summary>
        /// Only the value-added handlers check this flag; the DelayTime setter and direct
        /// CalculateNewPoints calls calculate regardless of it.
        /// </summary>
        public bool EnableAutomaticCalculation { get; set; }

        #endregion

        #region Ctors

        internal SensorgramDespikerForCurve Despiker { get; set; }

        public ReferenceSubtractedCurve(Curve sourceCurve, Curve subtractCurve)
            : base(sourceCurve.FlowChannel, sourceCurve.Flowcell)
        {
            this._logger = LogManager.Instance.GetLogger(this.GetType());

            this.SourceCurve = sourceCurve;
            this.SubtractCurve = subtractCurve;
            // The diode row comes from the source curve. This curve itself is marked time
            // corrected, while IsTimeCorrectedAtRootLevel reports the source's state.
            this.DiodeRow = sourceCurve.DiodeRow;
            this.EnableAutomaticCalculation = false;

            this._lastCalculatedPointIndex = 0;
            this.IsTimeCorrected = true;

            // Subscriptions are made under the same instance lock that the handlers and
            // calculation passes take.
            lock (this)
            {                
                this.SourceCurve.CurveStarted += new EventHandler<InternalCurveStartedEventArgs>(this.SourceCurve_CurveStarted);
                this.SourceCurve.CurveValuesAdded += new EventHandler<InternalCurveValuesAddedEventArgs>(this.SourceCurve_CurveValuesAdded);

                this.SubtractCurve.CurveStarted += new EventHandler<InternalCurveStartedEventArgs>(this.SubtractCurve_CurveStarted);
                this.SubtractCurve.CurveValuesAdded += new EventHandler<InternalCurveValuesAddedEventArgs>(this.SubtractCurve_CurveValuesAdded);
            }
        }
        #endregion

        #region Public and overriden functions

        /// <summary>
        /// Deals when source curve has started
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">The event data</param>
        private void SourceCurve_CurveStarted(object sender, InternalCurveStartedEventArgs e)
        {
            this.StartReferenceCurve();
        }

        /// <summary>
        /// Deals when source curve has added values
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event data</param>
        private void SourceCurve_CurveValuesAdded(object sender, InternalCurveValuesAddedEventArgs e)
        {
            lock (this)
            {
                if (this.EnableAutomaticCalculation)
                {
                    this.CalculateNewPoints();
                }
            }
        }

        /// <summary>
        /// Deals when subtraction curve has started
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">the event data</param>
        private void SubtractCurve_CurveStarted(object sender, InternalCurveStartedEventArgs e)
        {
            this.StartReferenceCurve();
        }

        /// <summary>
        /// Deals when subtraction curve has added values
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event data</param>
        private void SubtractCurve_CurveValuesAdded(object sender, InternalCurveValuesAddedEventArgs e)
        {
            lock (this)
            {
                if (this.EnableAutomaticCalculation)
                {
                    this.CalculateNewPoints();
                }
            }
        }

        /// <summary>
        /// Starts the reference curve.
        /// </summary>
        private void StartReferenceCurve()
        {
            lock (this)
            {
                // Either input's start event can arrive first, so this runs from both handlers and
                // starts the curve only when both inputs have started and it has not started yet.
                if (this.IsStarted)
                {
                    return;
                }
                
                if (!this.SourceCurve.IsStarted)
                {
                    return;
                }
                if (!this.SubtractCurve.IsStarted)
                {
                    return;
                }

                // base.OnStarted is called directly because this class's override does nothing, so
                // this is the one place that starts the curve.
                base.OnStarted();
            }
        }

        /// <summary>
        /// Informs the curve that the method run has finished 
        /// </summary>
        public void Finish()
        {
            this._logger.Info("Finish");

            // A negative delay skips the wait for source data, and the default freeze of -1 skips
            // the freeze. Every source point that can be matched is therefore emitted before the
            // despiker is flushed.
            this.CalculateNewPoints(-10.0f);

            if (this.Despiker != null)
            {
                // Points the despiker still holds are added directly, without further filtering.
                CurveUpdate flushedPoints = this.Despiker.Flush();
                if (!flushedPoints.IsEmpty)
                {
                    this.AddValues(flushedPoints.XValues, flushedPoints.YValues, null);
                }
            }
        }

        #endregion

        #region Private functions

        internal void CalculateNewPoints()
        {
            this.CalculateNewPoints(_delayTime, _freezeUpdatesUntilSourceLastX);
        }

        /// <summary>
        /// Calculates the new points based on data from both source and subtraction curves
        /// </summary>
        internal void CalculateNewPoints(float useDelayTime, float freezeUpdatesUntilSourceLastX = -1)
        {
            // A source that is already time corrected is paired with the subtract curve by index;
            // otherwise the subtract value is interpolated at a corrected time.
            if (this.SourceCurve.IsTimeCorrected)
            {
                this.CalculateNewPointsStraightOff();
            }
            else
            {
                this.CalculateNewPointsWithTimeCorrection(useDelayTime, freezeUpdatesUntilSourceLastX);
            }
        }

        private void CalculateNewPointsStraightOff()
        {
            var x = new List<float>();
            var y = new List<double>();

            lock (this)
            {
                // Pairing stops at the first index that either curve lacks; the subtract point's x
                // is ignored and the source x is used. Example: starting at 0 with 5 source points
                // and 3 subtract points gives 3 values and leaves the index at 3 for the next
                // pass.
                for (int i = _lastCalculatedPointIndex; ; ++i)
                {
                    float sourcex;
                    double sourcey;
                    if (!this.SourceCurve.TryGetPoint(i, out sourcex, out sourcey))
                    {
                        break;
                    }

                    float subtracttime;
                    double subtractvalue;
                    if (!this.SubtractCurve.TryGetPoint(i, out subtracttime, out subtractvalue))
                    {
                        break;
                    }

                    x.Add(sourcex);
                    y.Add(sourcey - subtractvalue);

                    this._lastCalculatedPointIndex++;
                }
            }

            // Filtering and adding happen outside the lock, after the index has already moved past
            // these points.
            if (y.Count > 0)
            {
                HandleNewValues(new CurveUpdate(x, y));
            }
        }

        private void HandleNewValues(CurveUpdate update)
        {
            if (this.Despiker != null)
            {
                // The despiker can hold points back, so the filtered update may be empty.
                update = this.Despiker.Filter(update);
            }
            
            if (!update.IsEmpty)
            {
                this.AddValues(update.XValues, update.YValues, null);
            }
        }

        internal void CalculateNewPointsWithTimeCorrection(float useDelayTime, float freezeUpdatesUntilSourceLastX)
        {
            lock (this)
            {
                if (this._logger.IsInfoEnabled)
                {
                    this._logger.Info(string.Format(CultureInfo.InvariantCulture, "CalculateNewPoints, Source.LastX = {0},  LastX = {1}, Delay = {2}", this.SourceCurve.LastX, this.LastX, useDelayTime));
                }

                float x;
                var xValues = new List<float>();
                var yValues = new List<double>();
                // lastX starts at this curve's last x and moves with each point emitted in this
                // pass, so the delay check follows the pass's own progress.
                float lastX = this.LastX;

                // Example: with a freeze of 12.2 and a source last x of 12.0, the pass returns
                // without emitting anything.
                if (freezeUpdatesUntilSourceLastX >= 0.0f && this.SourceCurve.LastX < freezeUpdatesUntilSourceLastX)
                {
                    // Do not update the curve yet, we are waiting to proceed until the source curve has processed
                    // data up to the given point in time.
                    return;
                }

                while (true)
                {
                    // The pass keeps at least the delay time of source data beyond the point it
                    // emits; with lastX 10.0, delay 2.0 and a source last x of 11.5, it stops. A
                    // delay of 0 or less turns this check off.
                    if (this.SourceCurve.LastX < (lastX + useDelayTime) && useDelayTime > 0)
                    {
                        if (this._logger.IsInfoEnabled)
                        {
                            this._logger.Info("Wait for delay");
                        }

                        break;
                    }

                    double sourceY;
                    if (!this.SourceCurve.TryGetPoint(this._sourceIndex, out x, out sourceY))
                    {
                        this._logger.Info("Out of data");
                        break;
                    }

                    // Each curve's correction is taken at the source x, and the subtract curve is
                    // read at x shifted by the difference. For example, x 20.0 with corrections
                    // 0.5 and 0.2 reads the subtract curve at 19.7.
                    float sourceTimeCorr = SourceCurve.GetReferenceSubtractionTimeCorrection(x);
                    float subtractCorr = SubtractCurve.GetReferenceSubtractionTimeCorrection(x);

                    double subtractY;
                    // Breaking here leaves _sourceIndex unchanged, so the same source point is
                    // tried again on a later pass.
                    if (!SubtractCurve.TryInterpolateY(x - sourceTimeCorr + subtractCorr, out subtractY))
                    {
                        if (this._logger.IsInfoEnabled)
                        {
                            this._logger.Info("Interpolation out of data");
                        }

                        break;
                    }

                    this._sourceIndex++;
                    double value = sourceY - subtractY;
                    xValues.Add(x);
                    yValues.Add(value);
                    lastX = x;

                    if (this._logger.IsInfoEnabled)
                    {
                        this._logger.Info(string.Format(CultureInfo.InvariantCulture, "Use source point: {0}, LastX = {1}", this._sourceIndex, lastX));
                    }
                }

                if (xValues.Count > 0)
                {
                    // Unlike the index-paired path, these values are added without passing through
                    // the despiker.
                    this.AddValues(xValues, yValues, null);
                }
            }
        }

        protected override void OnStarted()
        {
            // Do not call base.OnStarted(); This class takes care of the IsStarted flag itself.
        }
        #endregion
    }
}
