/*
 * Splits one curve group's curves by report point key into analyte curves and included analyte
 * curves, and caches each list per key. A curve counts as an analyte curve when its injections
 * have control type None for the key's injection and sub-injection and the report point source
 * gives it a non-null value. The included list narrows the cached analyte list to curves whose
 * Included marker is set. A null key skips both caches and returns fresh lists. Recalculate
 * empties only the included cache, so analyte lists stay cached for the life of the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class BindingLevelGroupModel
    {
        private readonly CurveGroupModel _group;
        private readonly Func<ICurvePointSource> _reportPointSource;

        /// <summary>
        /// One cached list per key; nothing in this class removes entries, so a key is evaluated
        /// against the source only on its first request.
        /// </summary>
        private readonly Dictionary<ReportPointDataModelKey, IEnumerable<ICurveModel>> _analyteCurves =
            new Dictionary<ReportPointDataModelKey, IEnumerable<ICurveModel>>();

        private readonly Dictionary<ReportPointDataModelKey, IEnumerable<ICurveModel>> _includedAnalyteCurves =
            new Dictionary<ReportPointDataModelKey, IEnumerable<ICurveModel>>();

        public BindingLevelGroupModel(CurveGroupModel @group, Func<ICurvePointSource> reportPointSource)
        {
            _group = @group;
            _reportPointSource = reportPointSource;
        }

        private IEnumerable<ICurveModel> AnalyteCurves(ReportPointDataModelKey reportPointKey)
        {
            if (reportPointKey == null)
            {
                // A null key gives every curve of the group, copied on each call and not cached.
                return _group.Curves.ToList().AsReadOnly();
            }

            if (_analyteCurves.ContainsKey(reportPointKey) == false)
            {
                // The delegate is invoked once per curve, so the source current at fill time
                // decides the list. A null delegate makes the whole chain null, so no curve
                // qualifies.
                _analyteCurves[reportPointKey] = _group.Curves
                        .Where(c => c.Injections
                            .InjectionControlType(reportPointKey.InjectionTypeAndIndexModel,
                                reportPointKey.NamedSubInjection)
                            .Equals(ControlDataModelType.None) &&
                                    _reportPointSource?.Invoke().ValueFor(c) != null)
                        .ToList()
                        .AsReadOnly()
                    ;
            }

            return _analyteCurves[reportPointKey];
        }

        internal IEnumerable<ICurveModel> IncludedAnalyteCurves(ReportPointDataModelKey reportPointKey)
        {
            if (reportPointKey == null)
            {
                // A null key gives the group's included curves without the control-type or value
                // filter, and this result is not cached.
                return _group.Curves.Where(c => c.Markers.Included).ToList().AsReadOnly();
            }

            if (_includedAnalyteCurves.ContainsKey(reportPointKey) == false)
            {
                // Builds on the analyte cache, so only the Included marker is checked again here.
                _includedAnalyteCurves[reportPointKey] = AnalyteCurves(reportPointKey)
                    .Where(c => c.Markers.Included)
                    .ToList().AsReadOnly();
            }

            return _includedAnalyteCurves[reportPointKey];
        }

        /// <summary>
        /// After Included markers change, the next request rebuilds the included lists from the
        /// analyte lists, which are not recomputed.
        /// </summary>
        public void Recalculate()
        {
            _includedAnalyteCurves.Clear();
        }
    }
}
