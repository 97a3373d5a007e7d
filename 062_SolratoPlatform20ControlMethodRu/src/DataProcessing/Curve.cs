///<summary>
/// Curve represents a set of x- and y-values together with a set of methods for adding and 
/// evaluating values within the set.
/// 
/// Points can be added continuously to a curve as it grows, see AddValues(...).
/// Points aren't sorted so the curve must be fed properly. Interpolation and searches methods
/// requires that the points are sorted by increasing x-values.
/// </summary>

using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.FlowSystem;
using System.Linq;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    /// <summary>
    /// Holds the measured points of one curve plus its time-correction sources; point lists, search
    /// and interpolation are guarded by lock(this).
    /// </summary>
    internal class Curve : ITimeCorrector
    {
        public string Name { get; set; }  //NOSONAR Read from outside

        /// <summary>
        /// Zero based number identifying the channel.
        /// </summary>
        public int FlowChannel { get; set; }  //NOSONAR Read from outside

        /// <summary>
        /// Zero based number identifying the flow cell on primary, i.e. Fc2 == 1.
        /// </summary>
        public int Flowcell { get; set; } //NOSONAR Read from outside

        public bool IsIfcDependent()
        {
            // A value of -1 means the channel or flow cell is not set; only one of them needs to
            // be set here.
            return FlowChannel != -1 || Flowcell != -1;
        }

        public bool IsSensorgram { get; set; } //NOSONAR Read from outside

        /// <summary>
        /// Return last X value.
        /// </summary>
        public float LastX { get; private set; }  //NOSONAR Read from outside

        protected DipWarningsProcessor DipWarningProcessor;
        internal FlowChangeManager FlowManager { get; private set; }

        internal float MaxEventAlignmentDelayTime { get; private set; }

        /// <summary>
        /// Distance between subsequent x-values. A zero or negative value marks the data as not equidistant.
        /// </summary>
        public float DeltaX
        {
            get
            {
                return _deltaX;
            }
            set
            {
                lock (this)
                {
                    // Only a positive step counts as equidistant; zero or any negative value switches
                    // TryInterpolateY to the binary search.
                    if (value > 0f)
                    {
                        _deltaX = value;
                        _isDataEquidistant = true;
                        return;
                    }
                    _deltaX = 0f;
                    _isDataEquidistant = false;
                }
            }
        }

        protected float _deltaX;
        protected bool _isDataEquidistant = false;
        private IfcDependentTimeCorrections _ifcTimeCorrectionProcessor;
        private TimeCorrections _injectionStartTimeCorrections;
        private TimeCorrections _currentTimeCorrections;
        private bool _isInjectAlignedTimeCorrectionUsed;

        internal event EventHandler<InternalCurveStartedEventArgs> CurveStarted;
        internal event EventHandler<InternalCurveValuesAddedEventArgs> CurveValuesAdded;
        internal event EventHandler<InternalInjectEventCorrectedEventArgs> InjectEventCorrected;
        internal event EventHandler<InternalNewCurveFlowRateEventArgs> NewCurveFlowRate;

        /// <summary>
        /// ClientCurveTag is stored in the data file curve info for each curve.
        /// </summary>
        internal ClientDataSlot ClientCurveTag { get; set; }

        public int DiodeRow { get; set; } = -1;

        public bool IsInjectAlignedTimeCorrectionUsed
        {
            get
            {
                return _isInjectAlignedTimeCorrectionUsed;
            }
            set
            {
                _isInjectAlignedTimeCorrectionUsed = value;
                // Switches the correction source used by GetTimeCorrection and
                // GetCorrectedTimeMillis; it is null until InitializeTimeCorrection has run.
                _currentTimeCorrections = value ? _injectionStartTimeCorrections : _ifcTimeCorrectionProcessor;
            }
        }

        /// <summary>
        /// The IFC correction curves for this curves FC and channel are added. Not valid for x/y-curves etc.
        /// </summary>
        public bool IsTimeCorrected { get; protected set; }  //NOSONAR Read from outside

        /// <summary>
        /// Returns the IsTimeCorrected value. Adds the possibility make override in descendants to apply other rules.
        /// </summary>
        public virtual bool IsTimeCorrectedAtRootLevel
        {
            get
            {
                return IsTimeCorrected;
            }
        }

        /// <summary>
        /// Returns true after calls to Start(), false otherwise.
        /// </summary>
        public bool IsStarted { get; private set; }  //NOSONAR Read from outside

        protected List<double> _yValues = new List<double>();
        protected List<float> _xValues = new List<float>();

        public Curve()
        {
            Name = "";
            LastX = 0;
            IsStarted = false;
            FlowChannel = -1;
            Flowcell = -1;
            DiodeRow = -1;
            FlowManager = new FlowChangeManager();
            MaxEventAlignmentDelayTime = 20f;
        }

        public Curve(int channel, int flowcell) : this()
        {
            FlowChannel = channel;
            Flowcell = flowcell;
            Name = string.Format(CultureInfo.InvariantCulture, "Ch={0} Fc={1}", FlowChannel, Flowcell);
        }


        #region info about curve

        /// <summary>
        /// Start the curve. 
        /// </summary>
        public void Start(bool isTimeCorrected)
        {
            IsTimeCorrected = isTimeCorrected;
            OnStarted();
        }

        /// <summary>
        /// Add values to the curve.
        /// </summary>
        public void AddValues(IReadOnlyList<float> xValues, IReadOnlyList<double> yValues, IReadOnlyList<int> qValues = null)
        {
            lock (this)
            {
                // Index of the first new point, so flag values map to absolute point positions
                // across calls.
                var dataPointIndex = _xValues.Count;
                _xValues.AddRange(xValues);
                _yValues.AddRange(yValues);
                if (xValues.Count > 0)
                {
                    LastX = xValues[xValues.Count - 1];  //NOSONAR Math correct
                }

                if (qValues != null && DipWarningProcessor != null)
                {
                    foreach (var qValue in qValues)
                    {
                        // One flag per q-value, numbered from the first new point; q-values beyond
                        // the added points are still numbered on.
                        DipWarningProcessor.AddNewFlagValueIfNeeded(dataPointIndex++, (byte)qValue);
                    }
                }
            }
            // Raised outside the lock so handlers can call back into the curve without holding it.
            CurveValuesAdded?.Invoke(this, new InternalCurveValuesAddedEventArgs(xValues, yValues)); //NOSONAR Only problematic for the Developer, no lock needed
        }

        /// <summary>
        /// Returns the X and Y values in the curve as a XyValues object. No sorting is done, the data is as they come.
        /// </summary>
        public virtual XyValues GetXyValues()
        {
            lock (this)
            {
                var xValues = _xValues.ToArray();
                var yValues = _yValues.ToArray();
                return DipWarningProcessor == null ? new XyValues(xValues, yValues) : new XyValues(xValues, yValues, DipWarningProcessor);
            }
        }

        /// <summary>
        /// Finds the X-index of a specific x-value in the curve. The result is correct
        /// for the greatest x below or equal to specified value.
        /// 
        /// Searches from index fromIndex to toIndex. Results outside the range is unpredictable.
        /// LOCKED
        /// </summary>
        internal int FindXIndex(float x, int fromIndex, int toIndex)
        {
            lock (this)
            {
                return DoFindXIndex(x, fromIndex, toIndex);
            }
        }

        /// <summary>
        /// Binary search over ascending x; returns the greatest index whose x is at or below the
        /// value, or the middle index when it lies within 1E-04 of the value.
        /// </summary>
        private int DoFindXIndex(float x, int fromIndex, int toIndex)
        {
            var deltaIndex = toIndex - fromIndex;
            if (deltaIndex == 0)
            {
                return fromIndex;
            }

            if (deltaIndex == 1)
            {
                return x < _xValues[toIndex] ? fromIndex : toIndex;
            }

            // Example: from 0 to 9 gives middle 4; the range keeps both ends, so the recursion
            // stops at a width of 0 or 1.
            var middleIndex = fromIndex + (deltaIndex / 2);

            if (System.Math.Abs(x - _xValues[middleIndex]) < (float)1E-04)
            {
                return middleIndex;
            }

            return x <= _xValues[middleIndex] ? DoFindXIndex(x, fromIndex, middleIndex) : DoFindXIndex(x, middleIndex, toIndex);
        }

        /// <summary>
        /// Returns false if x can't be interpolated, i.e. x is outside the domain.
        /// LOCKED
        /// </summary> 
        public bool TryInterpolateY(float x, out double y)
        {
            lock (this)
            {
                if (_xValues.Count == 0)
                {
                    y = 0;
                    return false;
                }

                int dataIndex;

                if (_isDataEquidistant)
                {
                    float xFirst = this._xValues[0];
                    // Example: first x 2.0, delta 0.5, x 3.2 gives floor(2.4) = 2; the index is
                    // then clamped to the stored range.
                    dataIndex = (int)System.Math.Floor((x - xFirst) / _deltaX);

                    if (dataIndex >= _xValues.Count)
                    {
                        dataIndex = _xValues.Count - 1;
                    }
                    else if (dataIndex < 0)
                    {
                        dataIndex = 0;
                    }
                }
                else
                {
                    dataIndex = FindXIndex(x, 0, _xValues.Count - 1);
                }

                // Covers an exact hit and x before the first point, where the first y is returned
                // instead of failing.
                if (_xValues[dataIndex] >= x)
                {
                    y = _yValues[dataIndex];
                    return true;
                }

                //since _xValues[index] < x && 0 <= index < numberOfPoints, it follows that index+1 is valid         
                //handle edge cases
                if (dataIndex >= (_xValues.Count - 1))
                {
                    y = _yValues[dataIndex];
                    return System.Math.Abs(_xValues[dataIndex] - x) < (float)1E-04;
                }

                //handle singularity
                if (System.Math.Abs(_xValues[dataIndex + 1] - _xValues[dataIndex]) < 1E-8)
                {
                    y = _yValues[dataIndex];
                }
                else
                {
                    // Linear interpolation; example: points (1, 10) and (3, 20) give 15 at x = 2.
                    y = ((x - _xValues[dataIndex]) * (_yValues[dataIndex + 1] - _yValues[dataIndex])) / (_xValues[dataIndex + 1] - _xValues[dataIndex]) + _yValues[dataIndex];
                }
                return true;
            }
        }


        /// <summary>
        /// Returns false if index is outside the domain, i.e. index()>length.
        /// LOCKED
        /// </summary>
        public bool TryGetPoint(int index, out float x, out double y)
        {
            lock (this)
            {
                if (_xValues.Count <= index || index < 0)
                {
                    x = 0;
                    y = 0;
                    return false;
                }

                x = _xValues[index];
                y = _yValues[index];
                return true;
            }
        }

        public virtual void ClearContent()
        {
            lock (this)
            {
                DipWarningProcessor = null;
                // Clearing keeps the list capacity; the warning processor is dropped and has to be
                // set again through IsDipWarningsIncluded.
                _xValues.Clear(); //NOSONAR Creating new lists causes memory churn that is greatly reacuded by clearing the content
                _yValues.Clear();  //NOSONAR Creating new lists causes memory churn that is greatly reacuded by clearing the content
                IsStarted = false;
            }
        }

        /// <summary>
        /// Warnings are included if IsWarningIncluded is true.
        /// </summary>
        public bool IsDipWarningsIncluded
        {
            get { return DipWarningProcessor != null; }
            // Setting true always makes a new, empty processor, losing flags already collected.
            set { DipWarningProcessor = value ? new DipWarningsProcessor() : null; }
        }

        /// <summary>
        /// Returns true if IsWarningIncluded is true.
        /// </summary>
        public bool TryGetDipWarnings(out byte[] warnings, out int[] indexes)
        {
            lock (this)
            {
                if (DipWarningProcessor != null)
                {
                    warnings = DipWarningProcessor.Warnings.ToArray();
                    indexes = DipWarningProcessor.Indexes.ToArray();
                    return true;
                }
                warnings = null;
                indexes = null;
                return false;
            }
        }

        protected virtual void OnStarted()
        {
            IsStarted = true;
            CurveStarted?.Invoke(this, new InternalCurveStartedEventArgs());
        }

        internal virtual void OnInjectEventCorrected(float uncorrectedTime, float correctedTime)
        {
            InjectEventCorrected?.Invoke(this, new InternalInjectEventCorrectedEventArgs(uncorrectedTime, correctedTime));
        }

        protected virtual void OnNewFlowRate(float timeForChange, float flowRate, float maxAlignmentDelayTime)
        {
            NewCurveFlowRate?.Invoke(this, new InternalNewCurveFlowRateEventArgs(timeForChange, flowRate, maxAlignmentDelayTime));
        }

        #endregion

        #region Time Correction

        internal void InitializeTimeCorrection(Ifc ifc)
        {
            // Needs both channel and flow cell, unlike IsIfcDependent, which needs only one.
            if (FlowChannel != -1 && Flowcell != -1)// This method is called before curve is started. IsINstanceCurve in curve dataping has not been set yet
            {
                _ifcTimeCorrectionProcessor = new IfcDependentTimeCorrections(ifc, FlowChannel, Flowcell);
                _injectionStartTimeCorrections = new TimeCorrections();
                // Reapplies the stored choice now that both correction sources exist.
                IsInjectAlignedTimeCorrectionUsed = _isInjectAlignedTimeCorrectionUsed;
            }
        }

        internal void SetFlowPath(int timeForChangeMillis, string flowPath)
        {
            if (_ifcTimeCorrectionProcessor != null)
            {
                _ifcTimeCorrectionProcessor.SetFlowPath(timeForChangeMillis, flowPath);
                // A change at time 0 also seeds the inject-aligned corrections, as if the curve
                // began with zero delay.
                if (timeForChangeMillis == 0)
                {
                    //Set The time delay due to change as if the curve has been introduced with a delay of 0.
                    _injectionStartTimeCorrections.AddNewTimeCorrection(timeForChangeMillis, _ifcTimeCorrectionProcessor.GetTimeCorrection(timeForChangeMillis));
                }
            }
        }

        internal void SetFlow(int timeForChangeMillis, float flowRate, float maxAlignmentDelayTime)
        {
            if (_ifcTimeCorrectionProcessor != null)
            {
                _ifcTimeCorrectionProcessor.SetFlow(timeForChangeMillis, flowRate);
                if (timeForChangeMillis == 0)
                {
                    //Set The time delay due to change as if the curve has been introduced with a delay of 0.
                    _injectionStartTimeCorrections.AddNewTimeCorrection(timeForChangeMillis, _ifcTimeCorrectionProcessor.GetTimeCorrection(timeForChangeMillis));
                }
            }
            FlowManager.AddFlowRate(timeForChangeMillis, flowRate);
            MaxEventAlignmentDelayTime = maxAlignmentDelayTime;
            OnNewFlowRate(timeForChangeMillis, flowRate, maxAlignmentDelayTime); //NOSONAR Only problematic for the Developer, no lock needed.
        }

        internal void AddNewInjectionStartTimeCorrection(float timeForChange, float timeCorrectionInSeconds)
        {
            // Converts seconds to milliseconds; ignored before InitializeTimeCorrection.
            _injectionStartTimeCorrections?.AddNewTimeCorrection(Common.SecondsToMillis(timeForChange), timeCorrectionInSeconds);
        }

        public float GetReferenceSubtractionTimeCorrection(float time)
        {
            var timeInMillis = Common.SecondsToMillis(time);
            return GetTimeCorrection(timeInMillis);
        }
        
        internal bool TryGetTimeCorrectionArrayForReferenceSubtraction(out TimeCorrection[] returnedTimeCorrections)
        {
            lock (this)
            {
                returnedTimeCorrections = null;

                if (!IsInjectAlignedTimeCorrectionUsed)
                {
                    if (_ifcTimeCorrectionProcessor == null)
                    {
                        return false;
                    }
                    returnedTimeCorrections = _ifcTimeCorrectionProcessor.GetTimeCorrectionArray();
                    return returnedTimeCorrections.Length != 0;
                }
                if (_injectionStartTimeCorrections == null)
                {
                    return false;
                }

                // With no inject-aligned entries, the flow-dependent corrections are returned
                // instead.
                if (_injectionStartTimeCorrections.IsEmpty())
                {
                    returnedTimeCorrections = _ifcTimeCorrectionProcessor.GetTimeCorrectionArray();
                    return true;
                }
                returnedTimeCorrections = _injectionStartTimeCorrections.GetTimeCorrectionArray();
                return true;
            }
        }

        //Applicable for all curve types
        public float GetTimeCorrection(int timeMillis)
        {
            // Unlike the other readers, this one takes no lock.
            return _currentTimeCorrections == null ? 0 : _currentTimeCorrections.GetTimeCorrection(timeMillis);
        }

        //Applicable for all curve types
        public int GetCorrectedTimeMillis(int rawTimeMillis)
        {
            lock (this)
            {
                return _currentTimeCorrections == null ? rawTimeMillis : _currentTimeCorrections.GetCorrectedTimeMillis(rawTimeMillis);
            }
        }

        //Relevant for SPR_IFC_AL and INJ_IFC_AL only
        public int GetIfcDependentCorrectedTimeMillis(int rawTimeMillis)
        {
            lock (this)
            {
                return _ifcTimeCorrectionProcessor == null ? rawTimeMillis : _ifcTimeCorrectionProcessor.GetCorrectedTimeMillis(rawTimeMillis);
            }
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }
    }
}
