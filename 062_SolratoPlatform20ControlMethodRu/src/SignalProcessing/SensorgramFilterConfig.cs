using System;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common;
using Solrato.Platform20.Control.MethodRun.DataProcessing;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.SignalProcessing.Filtering;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    /// <summary>
    /// Configuration of the smoothing and resampling filter stage, shared by all runs and guarded
    /// by a lock on this instance.
    /// </summary>
    public class SensorgramFilterConfig
    {
        /// <summary>
        /// Accepted range and fallback value of the filter delay, milliseconds.
        /// The upper limit allows for cases where the delay has to be much longer
        /// (order of seconds) than normally expected.
        /// </summary>
        private const int DefaultDelayMin = 300;
        private const int DefaultDelayMax = 20000;
        private const int DefaultDelayDefault = 6000;

        public bool Enabled { get; set; }

        private Solrato.SignalProcessing.Filtering.SensorgramFilter _sensorgramFilter;
        private LoadedParameters _parameters = new LoadedParameters();

        private short _defaultDelay;//set in CreateSensorgramFilterForRun

        public SensorgramFilterConfig(bool enabled)
        {
            Enabled = enabled;
        }

        public enum AlgorithmIntegerParameter
        {
            DefaultDeltaX,
            DefaultResampleDeltaX,
            DefaultDelay
        };

        internal void Load(IniSection section)
        {
            lock (this)
            {
                Enabled = section.GetBool("Enabled", true);
                // The enum names are the integer keys read from the section; the remaining keys
                // are loaded as floats below.
                _parameters.LoadIntegers(section, Enum.GetNames(typeof(AlgorithmIntegerParameter)), true);
                _parameters.LoadAllUnusedKeysAsFloats(section, "");

                //check values
                int delay;
                if (_parameters.TryGetInteger(AlgorithmIntegerParameter.DefaultDelay.ToString(), out delay))
                {
                    // Only a configured delay is checked; when absent, the 6000 ms default is used
                    // at creation time.
                    if (delay < DefaultDelayMin || delay > DefaultDelayMax)
                        throw new IniFileException(section.SectionName, AlgorithmIntegerParameter.DefaultDelay.ToString(),
                                                   String.Format("DefaultDelay out of range, expecting: {0} - {1}",
                                                                 DefaultDelayMin,
                                                                 DefaultDelayMax));
                }
            }
        }

        /// <summary>
        /// Create a sensorgram filter
        /// </summary>
        /// <returns>
        /// Disabled filter if the filter is not enabled.
        /// </returns>
        internal ISensorgramFilterForRun CreateSensorgramFilterForRun()
        {
            // A disabled configuration yields a run filter with no filter behind it, which passes
            // data through unchanged.
            if (!Enabled)
                return new SensorgramFilterForRun();

            // The shared filter instance is taken and configured only once; later runs reuse the
            // delay worked out the first time.
            if (_sensorgramFilter == null)
            {
                if (Solrato.SignalProcessing.Filtering.SensorgramFilter.Instance == null)
                    throw new RuntimeException("Sensorgram filter is not initialized, it is null");

                _sensorgramFilter = Solrato.SignalProcessing.Filtering.SensorgramFilter.Instance;
                lock (this)
                {
                    _sensorgramFilter.SetConfigParameters(_parameters.FloatParameters);
                    int delayResult;
                    if (_parameters.TryGetInteger(AlgorithmIntegerParameter.DefaultDelay.ToString(), out delayResult))
                        _defaultDelay = (short)delayResult;
                    else
                        _defaultDelay = DefaultDelayDefault;

                    //Whatever there was set earlier, make sure that it is sensible
                    if (_defaultDelay < DefaultDelayMin)//check against low limit, high limit is checked in Load
                        _defaultDelay = DefaultDelayDefault;
                }
            }
            return new SensorgramFilterForRun(new MathLabSensorgramFilterRoot(_sensorgramFilter, _defaultDelay), _parameters);
        }
    }

    /// <summary>
    /// Per curve object maintained by curve processor object graph.
    /// Filters the data of one curve through its own filter curve, if any.
    /// </summary>
    internal class SensorgramFilterForCurve
    {
        private Solrato.Platform20.Common.Logging.ILogger _logger;
        private string _traceId;
        private IDataSampling _sensorgramFilterSampling;

        /// <summary>
        /// No filter if null
        /// </summary>
        private IMathLabSensorgramFilterCurve _filterCurve;

        /// <summary>
        /// offset from sensorgram timezero, time between that and when first smoothed data point is available
        /// </summary>
        public int FiltrationXOffset { get; private set; }

        private int _lastCalculatedIndex;

        /// <summary>
        /// Desired output deltaX if filtering is enabled, deltaX from DataCollection otherwise, milliseconds
        /// </summary>
        public int ResampledToDeltaX { get; private set; }

        public bool Enabled { get { return _filterCurve != null; } }

        /// <summary>
        /// A null filterCurve makes this object a pass-through; Enabled reports that.
        /// </summary>
        public SensorgramFilterForCurve(IDataSampling sensorgramFilterSampling,
                                        IMathLabSensorgramFilterCurve filterCurve, string traceId)
        {
            this._logger = Solrato.Platform20.Common.Logging.LogManager.GetLogger<SensorgramFilterForCurve>(this);
            this._traceId = traceId;
            this._sensorgramFilterSampling = sensorgramFilterSampling;
            _filterCurve = filterCurve;
            ResampledToDeltaX = 1000;//milliseconds
            FiltrationXOffset = 0;
        }

        public void SetDataCollection(int dataCollectionDeltaXmilliseconds)
        {
            // Without a filter the output spacing is the data collection spacing itself.
            ResampledToDeltaX = dataCollectionDeltaXmilliseconds;
            FiltrationXOffset = 0; //filter wants to start from sensorgram timezero
            if (_filterCurve == null)
                return;
            _filterCurve.SetDeltaX(dataCollectionDeltaXmilliseconds);
            // The output spacing is never finer than the input; for example a 100 ms input with 0
            // configured resampling gives 100 ms.
            ResampledToDeltaX = (int)_sensorgramFilterSampling.ResampleToDeltaXMilliseconds;
            if (ResampledToDeltaX < dataCollectionDeltaXmilliseconds)
                ResampledToDeltaX = dataCollectionDeltaXmilliseconds;
            FiltrationXOffset = 0; //filter wants to start from sensorgram timezero
        }

        /// <summary>
        /// Filters the y values and updates the q values. Returns the y values unchanged when there is no filter.
        /// </summary>
        public System.Collections.Generic.IList<double> Filter(double[] yValues, ref int[] qValues)
        {
            if (_filterCurve == null)
                return yValues;

            if (_logger.IsInfoEnabled)
            {
                var log = new System.Text.StringBuilder("->Filter(");
                log.Append(_traceId);
                log.Append(" yValues=)[ ");
                log.Append(String.Join(" ;", yValues));
                log.Append(" ], qValues=[ ");
                log.Append(String.Join(" ;", qValues));
                log.Append(" ], resampleTo=");
                log.Append(ResampledToDeltaX);
                log.Append(")");
                _logger.Info(log.ToString());
            }

            var filteredYvalues = _filterCurve.FilterSensorgramData(yValues, ref qValues, ResampledToDeltaX);
            if (_logger.IsInfoEnabled)
            {
                var log = new System.Text.StringBuilder("<-Filter: returns=[ ");
                if (filteredYvalues == null)
                    log.Append("null");
                else
                    log.Append(String.Join(" ;", filteredYvalues));
                log.Append(" ], qValues=[");
                if (filteredYvalues == null)
                    log.Append("not applicable");
                else
                    log.Append(String.Join(" ;", qValues));
                log.Append(" ]");
                _logger.Info(log.ToString());
            }
            return filteredYvalues;
        }

        public SensorgramUpdate Filter(SensorgramUpdate update)
        {
            // Empty updates are returned as they are, so the x index below only advances for real
            // output points.
            if (_filterCurve == null || update.IsEmpty)
                return update;

            var newQvalues = update.QValues.ToArray();
            var newYvalues = _filterCurve.FilterSensorgramData(update.YValues.ToArray(), ref newQvalues, ResampledToDeltaX);

            return CreateSensorgramUpdate(newYvalues, newQvalues);
        }

        private SensorgramUpdate CreateSensorgramUpdate(System.Collections.Generic.IList<double> yValues, int[] qValues)
        {
            if (yValues == null || yValues.Count == 0)
                return new SensorgramUpdate();

            var xValues = new System.Collections.Generic.List<float>();
            for (int idx = 0; idx < yValues.Count; idx++)
            {
                // Output times are rebuilt from a running point count, e.g. the 5th point at 1000
                // ms spacing and zero offset gets x = 4.0 s.
                var x = (_lastCalculatedIndex * ResampledToDeltaX + FiltrationXOffset) / 1000f;
                xValues.Add(x);
                _lastCalculatedIndex++;
            }
            return new SensorgramUpdate(xValues, yValues.ToList(), qValues.ToList());
        }

        /// <summary>
        /// Return Remaining points in buffer that is not big enough for filter so it has
        /// not been filtered before.
        /// </summary>
        public System.Collections.Generic.IList<double> Flush(out int[] qValues)
        {
            // Set first so the out parameter is defined on the pass-through path.
            qValues = new int[0];

            if (_filterCurve == null)
                return new double[0];
            if (_logger.IsInfoEnabled)
                _logger.Info(String.Format(CultureInfo.InvariantCulture,
                                           "->Flush( resampleTo={0})", ResampledToDeltaX));
            // Returns the points still held in the filter that were too few to filter before.
            var filteredYvalues = _filterCurve.FlushLastData(ref qValues, ResampledToDeltaX);
            if (_logger.IsInfoEnabled)
            {
                var log = new System.Text.StringBuilder("<-Flush: returns=[ ");
                if (filteredYvalues == null)
                    log.Append("null");
                else
                    log.Append(String.Join(" ;", filteredYvalues));
                log.Append(" ], qValues=[");
                if (qValues == null)
                    log.Append("not applicable");
                else
                    log.Append(String.Join(" ;", qValues));
                log.Append(" ]");
                _logger.Info(log.ToString());
            }

            return filteredYvalues;
        }

        public SensorgramUpdate Flush()
        {
            if (_filterCurve == null)
                return new SensorgramUpdate();

            int[] qValues = new int[0];
            var filteredYValue = _filterCurve.FlushLastData(ref qValues, ResampledToDeltaX);
            return CreateSensorgramUpdate(filteredYValue, qValues);
        }

    }

    /// <summary>
    /// Created by SensorgramFilterConfig.CreateSensorgramFilterForRun.
    /// Hands out SensorgramFilterForCurve instances through CreateSensorgramFilterForCurve.
    /// </summary>
    internal class SensorgramFilterForRun : IDisposable, ISensorgramFilterForRun, IDataSampling
    {
        private readonly IMathLabSensorgramFilterRoot _sensorgramFilter;

        private bool _currentlyEnabled;

        /// <summary>
        /// False when there is no filter or resampling is disabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (_sensorgramFilter == null)
                    return false;
                // Zero resampling spacing means the filter counts as disabled whatever the enabled
                // flag says.
                if (_resampleToDeltaX == 0u)
                    return false;
                return _currentlyEnabled;
            }
            set
            {
                _currentlyEnabled = value;
            }
        }

        /// <summary>
        /// Positive value required.
        /// 
        /// Set in CommonInitializationFromConstuctor, overridden (potentially) in Initialize.
        /// </summary>
        public uint DefaultDeltaX { get; private set; }
        /// <summary>
        /// Zero if not to be resampled.
        /// Presumed to be greater or equal to DefaultDeltaX if valid/enabled.
        ///
        /// Set in CommonInitializationFromConstuctor, overridden (potentially) in Initialize.
        /// </summary>
        public uint DefaultResampleDeltaX { get; private set; }
        public short DefaultDelay { get; private set; }

        /// <summary>
        /// In case where we handle sensorgram data and send events to other objects only on
        /// certain sampling time (resample to)
        ///
        /// Value of 0 disables resampling.
        /// </summary>
        public uint ResampleToDeltaXMilliseconds
        {
            get
            {
                // Reads 0 while disabled, which callers take as no resampling.
                if (Enabled)
                    return this._resampleToDeltaX;
                else
                    return 0;
            }
            set
            {
                this._resampleToDeltaX = value;
            }
        }
        private uint _resampleToDeltaX;

        /// <summary>
        /// Read/Write Access.
        ///
        /// NOTE:** Beware that the returned values depends on if the Filter/Enable is currently enabled.
        /// </summary>
        public short DelayTimeInMilliseconds
        {
            get
            {
                if (Enabled && _sensorgramFilter != null)
                    return _sensorgramFilter.Delay;

                return 0;
            }
            // Writing the delay is ignored while disabled, so a value set then is lost.
            set
            {
                if (!Enabled || _sensorgramFilter == null)
                    return;
                _sensorgramFilter.Delay = value;
            }
        }
        /// <summary>
        /// See @DelayTimeInMilliseconds
        /// </summary>
        public short DefaultDelayTimeInMilliseconds
        {
            get
            {
                var filter = _sensorgramFilter;
                if (filter == null)
                    return 0;
                return filter.DefaultDelay;
            }
        }

        /// <summary>
        /// Calculate and set values of DefaultDeltaX and DefaultResampleDeltaX from enabled flag of "me".
        /// To be used only by constructors as there is no validation of the values. (bug in SW defaults would be the result.)
        /// </summary>
        void CommonInitializationFromConstuctor(bool enabled)
        {
            // Enabled defaults are 100 ms input and 1000 ms output spacing; disabled defaults are
            // 1000 ms input with resampling off.
            if (enabled)
            {
                DefaultDeltaX = 100u;//milliseconds      
                DefaultResampleDeltaX = 1000u;//milliseconds
            }
            else
            {
                DefaultDeltaX = 1000u;//milliseconds      
                DefaultResampleDeltaX = 0u;
            }
            _resampleToDeltaX = DefaultResampleDeltaX;
        }

        /// <summary>
        /// In case when the filter is not enabled - not Enabled and _filter not set.
        /// Sets DefaultDeltaX and DefaultResampleDeltaX.
        /// </summary>
        internal SensorgramFilterForRun()
        {
            _sensorgramFilter = null;
            _currentlyEnabled = false;
            CommonInitializationFromConstuctor(false);
        }

        /// <summary>
        /// Normal, with singleton instance.
        /// called by SensorgramFilterConfig.CreateSensorgramFilterForRun.
        /// Sets DefaultDeltaX and DefaultResampleDeltaX.
        /// </summary>
        internal SensorgramFilterForRun(IMathLabSensorgramFilterRoot useFilter, LoadedParameters parameters)
        {
            _sensorgramFilter = useFilter
                ?? throw new System.ArgumentNullException("useFilter");

            _currentlyEnabled = true;
            CommonInitializationFromConstuctor(true);
            Initialize(parameters);
        }

        void Initialize(LoadedParameters parameters)
        {
            if (_sensorgramFilter == null)
                return;

            int tempValue;
            if (parameters.TryGetInteger(SensorgramFilterConfig.AlgorithmIntegerParameter.DefaultDeltaX.ToString(), out tempValue))
            {
                if (tempValue < 1 || tempValue > 10000)
                    throw new ArgumentOutOfRangeException(FormattableString.Invariant($"DefaultDeltaX is {tempValue} ,accepted range: 1-10000"));
                
                DefaultDeltaX = (uint)tempValue;
            }
            if (parameters.TryGetInteger(SensorgramFilterConfig.AlgorithmIntegerParameter.DefaultResampleDeltaX.ToString(), out tempValue))
            {
                // Zero is rejected here although the message lists 0 as accepted.
                if (tempValue == 0 || tempValue > 10000)
                    throw new ArgumentOutOfRangeException(FormattableString.Invariant($"DefaultResampleDeltaX is {tempValue} ,accepted range: 0-10000"));

                DefaultResampleDeltaX = (uint)tempValue;
            }
            // Resampling must not be finer than the input spacing, checked after both values may
            // have been overridden.
            if (DefaultResampleDeltaX < DefaultDeltaX)
                throw new ArgumentOutOfRangeException(FormattableString.Invariant($"DefaultResampleDeltaX ({DefaultResampleDeltaX}) is less DefaultDeltaX ({DefaultDeltaX})"));

            _sensorgramFilter.SetConfigParameters(parameters.FloatParameters);
            // Each run starts from the filter's default delay, undoing any delay set during an
            // earlier run.
            _sensorgramFilter.Delay = _sensorgramFilter.DefaultDelay;
        }

        /// <summary>
        /// If not enabled - associate with dummy filter that does no filtering.
        /// </summary>
        public SensorgramFilterForCurve CreateSensorgramFilterForCurve(bool enabled, string traceId)
        {
            // Each enabled curve gets its own filter curve from the shared root; otherwise a
            // pass-through curve filter.
            if (enabled && Enabled)
                return new SensorgramFilterForCurve(this, this._sensorgramFilter.CreateMathLabSensorgramFilterCurve(), traceId);
            else
                return new SensorgramFilterForCurve(this, null, traceId);
        }

        ~SensorgramFilterForRun()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // Don't need to release unmanaged resources here.
            // We didn't allocate anything here.
            if (_disposed)
                return;
            _disposed = true;
        }

        private bool _disposed = false;
    }
}
