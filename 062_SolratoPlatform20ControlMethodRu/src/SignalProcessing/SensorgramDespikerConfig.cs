/*
 * Reads despiker settings from an INI section and builds a per-run object, which then creates one
 * despiker per curve. Each curve despiker feeds curve updates and inject events into a
 * median-filter sensorgram and returns what that filter emits. The expected order is Load, then
 * CreateSensorgramDespikerForRun, then CreateSensorgramFilterForCurve for each curve, then Filter
 * and AddInjectEvent calls, and finally Flush. When debug logging is on, each curve despiker
 * builds the text of a replayable test in a buffer; Flush writes it as one debug message and
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common;
using Solrato.Platform20.Control.MethodRun.DataProcessing;
using Solrato.Platform20.Control.MethodRun.Exceptions;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    public class SensorgramDespikerConfig
    {
        private LoadedParameters _parameters = new LoadedParameters();

        public bool Enabled { get; private set; }
        public LoadedParameters Parameters { get { return _parameters; } }
        public string HighLevelInjectTypes { get; private set; }

        public SensorgramDespikerConfig(bool enabled)
        {
            Enabled = enabled;
            HighLevelInjectTypes = "Regeneration,SolventCorrectionClassic,SolventCorrectionStepwise";
        }

        internal void Load(IniSection section)
        {
            Enabled = section.GetBool("Enabled", true);
            string tempValue;
            // When the key is absent, the current list is kept, which is either the constructor's
            // list or the one from an earlier Load.
            if (!section.TryGetKeyValue("HighLevelInjectTypes", out tempValue)) tempValue = HighLevelInjectTypes;
            HighLevelInjectTypes = tempValue;
            // These floats reach each curve's median filter through SetConfigParameters when the
            // curve despiker is constructed.
            _parameters.LoadAllUnusedKeysAsFloats(section, "ForSensorgramSpikeReducer");
        }

        internal SensorgramDespikerForRun CreateSensorgramDespikerForRun()
        {
            // The run object stores this same LoadedParameters instance rather than a copy.
            return new SensorgramDespikerForRun(Enabled, Parameters, HighLevelInjectTypes);
        }

    }

    /// <summary>
    /// Class to despike the sensorgram of one curve. If the despiker is not enabled,
    /// the data is passed through unchanged.
    /// </summary>
    [Localizable(false)]
    class SensorgramDespikerForCurve
    {
        /// <summary>
        /// HighLevel inject types not to despike when received from the controller.
        /// Comma separated list of inject type names.
        /// Example: Regeneration,SolventCorrectionClassic,SolventCorrectionStepwise.
        /// </summary>
        private readonly string _highLevelInjectTypes;

        /// <summary>
        /// Private trace id, used in the log only, not for debugging. So not localized.
        /// </summary>
        private readonly string _traceId;
        /// <summary>
        /// This is used as a variable name in the generated test text.
        /// </summary>
        private readonly string _despikerNameInLog;
        /// <summary>
        /// This logger is static, so every instance shares it; the first constructor call creates
        /// it.
        /// </summary>
        private static ILogger _logger;

        public bool Enabled { get; private set; }
        public Solrato.Platform20.Common.Despiker.IMedianFilterSensorgram Despiker { get; private set; }
        /// <summary>
        /// Holds the generated test text until Flush writes it to the debug log.
        /// </summary>
        private System.Text.StringBuilder _loggerCache = new System.Text.StringBuilder();

        public SensorgramDespikerForCurve(bool enabled, LoadedParameters parameters, string highLevelInjectTypes,
            Solrato.Platform20.Common.Despiker.IMedianFilterSensorgram useDespiker,
            double deltaX,
            string traceId)
        {
            if (_logger == null)
                _logger = LogManager.GetLogger<SensorgramDespikerForCurve>(this);

            Enabled = enabled;
            _highLevelInjectTypes = highLevelInjectTypes;
            _traceId = traceId;
            // traceId must be non-null. Hyphens are replaced so the name stays a valid identifier;
            // for example, trace id "3-A" gives "despiker3_A".
            _despikerNameInLog = string.Format(CultureInfo.InvariantCulture, "despiker{0}", _traceId.Replace('-', '_'));
            Despiker = useDespiker;
            // The filter is configured even when Enabled is false, so useDespiker must be non-null
            // in every case.
            Despiker.SetConfigParameters(parameters.FloatParameters);
            if (_logger.IsDebugEnabled)
                this.SetupLog(deltaX, parameters);
        }

        private void Log(string message)
        {
            _loggerCache.AppendLine(message);
        }

        /// <summary>
        /// Writes the opening of the test method: the signature, the lists, the despiker built with
        /// deltaX, the parameter dictionary and the configuration call.
        /// </summary>
        private void SetupLog(double deltaX, LoadedParameters parameters)
        {
            Log("[Test]");
            Log(string.Format(CultureInfo.InvariantCulture, "public void {0}Test() {{", _despikerNameInLog));
            Log("var xValues = new List<float>(); var yValues = new List<double>();");
            Log(string.Format(CultureInfo.InvariantCulture, "var {0} = new MedianFiltSensorgram({1});", _despikerNameInLog, deltaX));
            Log("var = parameters = new Dictionary<string, float>(StringComparer.InvariantCultureIgnoreCase)");
            Log("{");
            foreach (var kvp in parameters.FloatParameters)
                Log(string.Format(CultureInfo.InvariantCulture, "    {{\"{0}\", {1}f}},", kvp.Key, kvp.Value));
            Log("};");
            Log(string.Format(CultureInfo.InvariantCulture, "{0}.SetConfigParameters( parameters);", _despikerNameInLog));
        }

        /// <summary>
        /// Emits assertions that compare replayed output with what the despiker actually returned.
        /// </summary>
        private void LogAssertReturnedData(CurveUpdate returnedUpdate)
        {
            Log(string.Format(CultureInfo.InvariantCulture, "CollectionAssert.AreEqual( new float[]{{{0}}}, xValues);", string.Join(", ", returnedUpdate.XValues)));
            Log(string.Format(CultureInfo.InvariantCulture, "CollectionAssert.AreEqual( new double[]{{{0}}}, yValues);", string.Join(", ", returnedUpdate.YValues)));
        }

        private void LogFilter(CurveUpdate update)
        {
            Log(string.Format(CultureInfo.InvariantCulture, "xValues = new List<float>(new float[]{{{0}}};", string.Join(", ", update.XValues)));
            Log(string.Format(CultureInfo.InvariantCulture, "yValues = {0}.AddData(ref xValues, new double[]{{{1}}};", _despikerNameInLog, string.Join(", ", update.YValues)));
        }


        /// <summary>
        /// When enabled, copies the x and y values into arrays, passes them to AddData, and wraps
        /// the returned times (Item1) and values (Item2) in a new update; when disabled, returns
        /// the input object itself.
        /// </summary>
        public CurveUpdate Filter(CurveUpdate update)
        {
            if (!Enabled)
                return update;

            var result = Despiker.AddData(update.XValues.ToArray(), update.YValues.ToArray());
            var newTimes = result.Item1;
            var newValues = result.Item2;

            var returnedUpdate = new CurveUpdate(newTimes, newValues);
            // The input is logged before the asserted output, matching the order of a replayed
            // call.
            if (_logger.IsDebugEnabled)
            {
                LogFilter(update);
                LogAssertReturnedData(returnedUpdate);
            }

            return returnedUpdate;
        }

        /// <summary>
        /// Retrieves the data the despiker still holds: FlushLastData fills newTimes through ref
        /// and returns the values. When disabled, returns an empty update.
        /// </summary>
        public CurveUpdate Flush()
        {
            if (!Enabled)
                return new CurveUpdate();

            var newTimes = new List<float>();
            var newValues = Despiker.FlushLastData(ref newTimes);

            var returnedUpdate = new CurveUpdate(newTimes, newValues);
            if (_logger.IsDebugEnabled)
            {
                Log("xValues = new List<float>();");
                Log(string.Format(CultureInfo.InvariantCulture, "yValues = {0}.FlushLastData( ref xValues);", _despikerNameInLog));
                LogAssertReturnedData(returnedUpdate);
                Log("}}");
                // The whole test goes out as one debug message; clearing the buffer stops it from
                // being repeated in a later message.
                _logger.Debug(_loggerCache.ToString());
                _loggerCache.Clear();
            }

            return returnedUpdate;
        }

        public void AddInjectEvent(float time, string injectType, double? flowRate, bool useHighFlowSettings)
        {
            if (!Enabled)
                return;

            // A blank type becomes "None", which with the default list is not a high-level type.
            if (string.IsNullOrWhiteSpace(injectType))
                injectType = "None";

            // This is a case-insensitive substring search over the whole comma-separated string,
            // not a per-item comparison. For example, "regeneration" matches, and so does
            // "SolventCorrection", because it occurs inside "SolventCorrectionClassic".
            var isHighLevelDistortEvent = _highLevelInjectTypes.IndexOf(injectType, StringComparison.OrdinalIgnoreCase) > -1;
            Despiker.CreateAndAddEvent(time, isHighLevelDistortEvent, flowRate, useHighFlowSettings);

            if (_logger.IsDebugEnabled)
                Log(string.Format(CultureInfo.InvariantCulture, "{0}.AddEvent( new InjectEvent( {1}, {2}));", _despikerNameInLog, time, isHighLevelDistortEvent ? "true" : "false"));
        }
    }

    /// <summary>
    /// Class to despike the sensorgram. In charge of creating the despiker of each curve,
    /// which passes the data through unchanged if despiking is not enabled.
    /// In common for all channels.
    /// </summary>
    internal class SensorgramDespikerForRun
    {
        /// <summary>
        /// This flag is ANDed with the per-curve flag only when a curve despiker is created, so
        /// changing it later does not affect curve despikers that already exist.
        /// </summary>
        public bool Enabled { get; set; }
        private readonly FilterFactory _filterFactory;
        private readonly LoadedParameters _parameters;

        /// <summary>
        /// HighLevel inject types not to despike when received from the controller.
        /// Comma separated list of inject type names.
        /// Example: Regeneration,SolventCorrectionClassic,SolventCorrectionStepwise
        /// </summary>
        private readonly string _highLevelInjectTypes;

        /// <summary>
        /// Used when no factory is supplied; it creates a new MedianFilterSensorgram with the
        /// curve's deltaX.
        /// </summary>
        private Solrato.Platform20.Common.Despiker.IMedianFilterSensorgram DefaultFactory(double deltaX)
        {
            return new Solrato.Platform20.Common.Despiker.MedianFilterSensorgram(deltaX);
        }

        public SensorgramDespikerForRun(bool enabled, LoadedParameters parameters,
            string highLevelInjectTypes, FilterFactory useFilterFactory = null)
        {
            _parameters = parameters;
            _highLevelInjectTypes = highLevelInjectTypes;
            // A supplied factory replaces the default one for every curve.
            _filterFactory = useFilterFactory ?? new FilterFactory(DefaultFactory);
            this.Enabled = enabled;
        }

        internal SensorgramDespikerForCurve CreateSensorgramFilterForCurve(bool enableDespiking, double deltaX, string traceId)
        {
            // The factory is called even when despiking ends up disabled, because the curve
            // despiker configures the filter in its constructor.
            return new SensorgramDespikerForCurve(Enabled & enableDespiking, _parameters, _highLevelInjectTypes,
                _filterFactory(deltaX),
                deltaX,
                traceId);
        }

        public delegate Solrato.Platform20.Common.Despiker.IMedianFilterSensorgram FilterFactory(double deltaX);
    }
}
