/*
 * Puts a temporary excluded override on the markers of each relevant curve and later removes it,
 * instead of creating exclude markers. AssignOverride clears any earlier override, captures the
 * curve list and sets each curve's override to its base excluded value. RefreshOverride then
 * changes the override for chosen keys, and ClearOverride removes all overrides. The captured list
 * is the shared state: null means no override is active, so AssignOverride must run before
 * RefreshOverride.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    // Avoid to create exclude markers at every update tick.
    // Better use an override mechanism.
   internal sealed class ExcludedOverrideProvider : IExcludedOverrideProvider
    {
        private readonly ISeriesModelProvider _seriesModelProvider;
        private List<KinCurveModel> _curveModels;
        private readonly IMachineLearningLogger _logger;
        /// <summary>
        /// One stopwatch is reused for every timing, and it is restarted and read only when debug
        /// logging is on.
        /// </summary>
        private readonly Stopwatch _stopwatch;

        public ExcludedOverrideProvider(
            ISeriesModelProvider seriesModelProvider, IMachineLearningLogHandler logHandler)
        {
            _seriesModelProvider = seriesModelProvider;
            _logger = logHandler.GetLogger(GetType());
            _stopwatch = new Stopwatch();
        }

        public void AssignOverride()
        {
            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Restart();
            }
            if (_curveModels != null)
            {
                // Overrides from the previous capture are cleared first, so curves that have since
                // left the visible or hidden series don't keep a stale override.
                ClearOverride();
            }

            _curveModels = GetCurveModels();
            foreach (var curveModel in _curveModels)
            {
                curveModel.KinMarkers.SetExcludedOverride(curveModel.KinMarkers.BaseExcluded);
            }
            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Stop();
                _logger.Debug("AssignOverride: " + _stopwatch.ElapsedMilliseconds.ToString(CultureInfo.CurrentCulture));
            }
        }

        public void ClearOverride()
        {
            if (_curveModels == null)
            {
                return;
            }
            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Restart();
            }
            foreach (var curveModel in _curveModels)
            {
                curveModel.KinMarkers.ClearExcludedOverride();
            }
            // Null marks the override as removed, which makes a second ClearOverride a no-op.
            _curveModels = null;
            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Stop();
                _logger.Debug("ClearOverride: " + _stopwatch.ElapsedMilliseconds.ToString(CultureInfo.CurrentCulture));
            }
        }

        public void RefreshOverride(IEnumerable<IKey> curveKeys, bool excludedOverride)
        {
            // The map is built on each call from the captured list. Two curves with the same key
            // make ToDictionary throw, and a key not captured by the last AssignOverride throws at
            // the lookup below.
            var map = _curveModels.ToDictionary(c => c.CurveKey, c => c);
            foreach (var key in curveKeys)
            {
                var markers = map[key].KinMarkers;

                // The pop comes before the set, so each refresh pairs one pop with one set per
                // curve.
                markers.PopExcludedOverride();
                markers.SetExcludedOverride(excludedOverride);
            }
        }

        private List<KinCurveModel> GetCurveModels()
        {
            var seriesModels = _seriesModelProvider.VisibleAndHiddenSeriesModels.ToList();
            // Collects each series' globally included sample curves, plus the subtraction curves
            // (excluded ones included) of each blank curve set. The final ToList fixes this set,
            // so ClearOverride later visits the same curves.
            var subtractionCurveModels = seriesModels.SelectMany(s => s.AllGloballyIncludedSampleCurves);
            var sampleCurveModels = seriesModels.SelectMany(s => s.BlankCurveSets)
                .SelectMany(s => s.SubtractionCurvesWithExcluded);
            return subtractionCurveModels.Concat(sampleCurveModels).ToList();
        }
    }
}
