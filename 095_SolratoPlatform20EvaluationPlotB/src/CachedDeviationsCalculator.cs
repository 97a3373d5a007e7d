/*
 * Wraps another deviations calculator and remembers, per curve group, the list of available
 * controls and each control's average and standard deviation. The per-group holder is created on
 * the first query for that group and fills its own entries lazily. Setting the current column or
 * the current report point key empties the whole cache before the call is forwarded, because every
 * cached value was computed for the previous setting. Average responses are not cached and always
 * go to the wrapped calculator.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class CachedDeviationsCalculator : IDeviationsCalculator
    {
        /// <summary>
        /// Keyed by the group object using its Equals and GetHashCode; there is one entry for each
        /// group queried since the last reset.
        /// </summary>
        private readonly Dictionary<CurveGroupModel, CahcedGroupValues> _cachedValues =
            new Dictionary<CurveGroupModel, CahcedGroupValues>();

        private readonly IDeviationsCalculator _actual;

        public CachedDeviationsCalculator(IDeviationsCalculator actual)
        {
            _actual = actual;
        }

        public void SetCurrentColumn(ICurvePointSource column)
        {
            // Clearing first means no value computed for the old column can be returned once the
            // new column is set.
            ResetCache();
            _actual.SetCurrentColumn(column);
        }

        public void SetCurrentReportPointKey(ReportPointDataModelKey reportPointKey)
        {
            ResetCache();
            _actual.SetCurrentReportPointKey(reportPointKey);
        }

        public string[] ControlsAvailableFor(CurveGroupModel group)
        {
            return ValuesFor(group).ControlsAvailableFor();
        }

        public double? ControlAverageFor(CurveGroupModel group, string control)
        {
            return ValuesFor(group).ControlAverageFor(control);
        }

        public double ControlStandardDeviationFor(CurveGroupModel group, string control)
        {
            return ValuesFor(group).ControlStandardDeviationFor(control);
        }

        /// <summary>
        /// Passes through on every call with no caching.
        /// </summary>
        public double? AverageResponseFor(CurveGroupModel group)
        {

            return _actual.AverageResponseFor(group);
        }

        /// <summary>
        /// Only creates the holder; no calculation runs until one of its values is requested.
        /// </summary>
        private CahcedGroupValues ValuesFor(CurveGroupModel group)
        {
            if (_cachedValues.ContainsKey(group) == false)
            {
                _cachedValues[group] = new CahcedGroupValues(_actual, group);
            }

            return _cachedValues[group];
        }

        internal void ResetCache()
        {
            _cachedValues.Clear();
        }

        /// <summary>
        /// Caches results for one group. Averages and deviations are stored per control name, so a
        /// later call with the same name reuses the first result.
        /// </summary>
        private class CahcedGroupValues
        {
            private readonly IDeviationsCalculator _calculator;
            private readonly CurveGroupModel _group;
            private string[] _controls;

            private readonly Dictionary<string, double?> _averages =
                new Dictionary<string, double?>();

            private readonly Dictionary<string, double> _standardDeviations =
                new Dictionary<string, double>();

            public CahcedGroupValues(IDeviationsCalculator calculator, CurveGroupModel group)
            {
                _calculator = calculator;
                _group = group;
            }

            public string[] ControlsAvailableFor()
            {
                // If the wrapped calculator returns null, nothing is stored and the next call asks
                // again.
                return _controls ?? (_controls = _calculator.ControlsAvailableFor(_group));
            }

            public double? ControlAverageFor(string control)
            {
                // ContainsKey is used rather than a null test, so a null average is cached like
                // any other value.
                if (_averages.ContainsKey(control) == false)
                {
                    _averages[control] = _calculator.ControlAverageFor(_group, control);
                }

                return _averages[control];
            }

            public double ControlStandardDeviationFor(string control)
            {
                if (_standardDeviations.ContainsKey(control) == false)
                {
                    _standardDeviations[control] = _calculator.ControlStandardDeviationFor(_group, control);
                }

                return _standardDeviations[control];
            }
        }
    }
}
