/*
 * Manages removal of x-ranges from sensorgram curves and keeps three flags of a ChartRangesEntity
 * in sync. Remove records a range on the selected curves, optionally widened to curves that share
 * a run and cycle or a flow channel. UpdateRemoveRangeAroundInject pushes the inject flag to every
 * curve from the curve provider, and Restore clears the stored ranges of the selectable curves.
 * Per-curve ranges live in the RemoveRangesCurveSetModel, looked up by curve key. Each change is
 * written to the audit trail through RemoveRangesLogger, and each of these methods returns the
 * curves it touched or considered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models
{
    public class SensorgramChartRangesModel
    {
        private readonly ChartRangesEntity _entity;
        private readonly ICurvesProvider _allCurves;
        private readonly SelectableCurves _selectableCurves;
        private readonly RemoveRangesCurveSetModel _removeRangesCollectionModel;
        private readonly IXAlignmentProvider _xAlignmentProvider;
        private readonly Solrato.Platform20.Common.Logging.ILogger _logger;
        /// <summary>
        /// Audit-trail logger passed in by the caller. The _logger above is instead obtained from
        /// LogManager for this type, and both are handed to RemoveRangesLogger together.
        /// </summary>
        private IEvaluationItemAuditTrailLogger _evaluationItemAuditTrailLogger;


        public SensorgramChartRangesModel(ChartRangesEntity entity, ICurvesProvider allCurves, SelectableCurves selectableCurves,
            RemoveRangesCurveSetModel removeRangesCollectionModel, IXAlignmentProvider xAlignmentProvider,
            IEvaluationItemAuditTrailLogger logger)
        {
            _entity = entity;
            _allCurves = allCurves;
            _selectableCurves = selectableCurves;
            _removeRangesCollectionModel = removeRangesCollectionModel;
            _xAlignmentProvider = xAlignmentProvider;
            _logger = Solrato.Platform20.Common.Logging.LogManager.Instance.GetLogger(GetType());
            _evaluationItemAuditTrailLogger = logger;
        }

        /// <summary>
        /// Forwards subscriptions straight to the selectable curves collection. This model keeps no
        /// handler list of its own, and handlers fire on changes made in that collection.
        /// </summary>
        public event EventHandler<CurveSetChangedEventArgs> SelectionChanged
        {
            add => _selectableCurves.SelectionChanged += value;
            remove => _selectableCurves.SelectionChanged -= value;
        }

        public event EventHandler ValuesChanged
        {
            add => _selectableCurves.ValuesChanged += value;
            remove => _selectableCurves.ValuesChanged -= value;
        }

        /// <summary>
        /// Plain in-memory flag; unlike the properties below, it is not written to the entity.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Writes through to the entity, so the value is kept with it. GetMatchingCurves reads it
        /// again on each call.
        /// </summary>
        public bool MatchCycle
        {
            get { return _entity.MatchCycle; }
            set { _entity.MatchCycle = value; }
        }

        public bool MatchChannel
        {
            get { return _entity.MatchChannel; }
            set { _entity.MatchChannel = value; }
        }

        public bool RemoveRangeAroundInject
        {
            get { return _entity.RemoveRangeAroundInject; }
            set { _entity.RemoveRangeAroundInject = value; }
        }

        public bool IsAnyCurveAvailable => _selectableCurves.Values.Any();

        public bool IsAnyCurveSelected => _selectableCurves.Selected.Any();

        /// <summary>
        /// All three flags start false, so by default Remove affects only the selected curves even
        /// when matching is requested.
        /// </summary>
        public static ChartRangesEntity CreateDefaultEntity() => new ChartRangesEntity
        {
            MatchChannel = false,
            MatchCycle = false,
            RemoveRangeAroundInject = false
        };

        /// <summary>
        /// Endpoints are cast from double to float and passed in the order given. Each range is
        /// stored together with the curve's current x-alignment from the provider, and one audit
        /// entry is logged per affected curve.
        /// </summary>
        public IReadOnlyCollection<ICurveModel> Remove(double endpoint1, double endpoint2, bool includeMatchingCyclesAndChannels)
        {
            IReadOnlyCollection<ICurveModel> curvesToUpdate = GetMatchingCurves(includeMatchingCyclesAndChannels);

            foreach (var curve in curvesToUpdate)
            {
                _removeRangesCollectionModel.GetCurveModel(curve.CurveKey).Add(new RangeModel((float)endpoint1, (float)endpoint2, _xAlignmentProvider.GetXAlignment(curve)));
                LogRangeRemoved(curve);
            }

            return curvesToUpdate;
        }

        /// <summary>
        /// Uses the full curve provider rather than just the selectable curves, so every curve
        /// receives the current RemoveRangeAroundInject value. Set that property before calling
        /// this method.
        /// </summary>
        public IReadOnlyCollection<ICurveModel> UpdateRemoveRangeAroundInject()
        {
            IReadOnlyCollection<ICurveModel> curvesToUpdate = _allCurves.Values;

            foreach (var curve in curvesToUpdate)
            {
                _removeRangesCollectionModel.GetCurveModel(curve.CurveKey).RemoveRangeAroundInject = RemoveRangeAroundInject;
            }

            // One audit entry covers the whole change, and none is written when there are no
            // curves.
            if (curvesToUpdate.Any())
            {
                LogRemoveRangeAroundInjectChanged(RemoveRangeAroundInject);
            }

            return curvesToUpdate;
        }

        /// <summary>
        /// Only curves that actually held ranges are cleared and logged, yet the return value is
        /// every selectable curve.
        /// </summary>
        public IReadOnlyCollection<ICurveModel> Restore()
        {
            foreach (var curve in _selectableCurves.Values)
            {
                RemoveRangesCurveModel removeRangesModel = _removeRangesCollectionModel.GetCurveModel(curve.CurveKey);

                if (!removeRangesModel.RemovedRanges.IsEmpty)
                {
                    removeRangesModel.RemovedRanges.Clear();
                    LogRemovedRangeCleared(curve);
                }
            }

            return _selectableCurves.Values;
        }

        /// <summary>
        /// Example: one selected curve in run 1, cycle 2, channel 3, with MatchCycle on and
        /// MatchChannel off. This adds every selectable curve from run 1, cycle 2, on any channel.
        /// With both flags off, only the selected curves come back, even when matching is
        /// requested.
        /// </summary>
        private IReadOnlyCollection<ICurveModel> GetMatchingCurves(bool includeMatchingCyclesAndChannels)
        {
            List<ICurveModel> selectedCurves = _selectableCurves.Selected;

            if (!includeMatchingCyclesAndChannels)
            {
                return selectedCurves;
            }

            // Cycle matching compares run number and cycle number together, so the same cycle
            // number in another run does not match.
            HashSet<RunNumberAndCycleNumber> selectedRunsAndCycles = new HashSet<RunNumberAndCycleNumber>(
                selectedCurves.Select(c => new RunNumberAndCycleNumber(c)).Distinct());

            HashSet<short> selectedChannels = new HashSet<short>(
                selectedCurves.Select(c => c.CurveOrigin.FlowChannel).Distinct());

            IEnumerable<ICurveModel> matchingCycleAndChannelCurves = _selectableCurves.Values
                .Select(curve => new
                {
                    curve,
                    isCycleMatching = MatchCycle && selectedRunsAndCycles.Contains(new RunNumberAndCycleNumber(curve)),
                })
                .Select(x => new
                {
                    x.curve,
                    x.isCycleMatching,
                    isChannelMatching = MatchChannel && selectedChannels.Contains(x.curve.CurveOrigin.FlowChannel),
                })
                .Where(x => x.isCycleMatching || x.isChannelMatching)
                .Select(x => x.curve);

            // Selected curves come first, and Distinct drops any that matching found again, so
            // each curve appears once.
            return selectedCurves.Concat(matchingCycleAndChannelCurves).Distinct().ToList();
        }

        /// <summary>
        /// Returns true when there are no selectable curves, since All over an empty sequence is
        /// true.
        /// </summary>
        public bool IsRangesEmpty()
        {
            return _selectableCurves.Values.All(c => _removeRangesCollectionModel.GetCurveModel(c.CurveKey).RemovedRanges.IsEmpty);
        }

        #region AuditTrail

        private void LogRangeRemoved(ICurveModel curve)
        {
            RemoveRangesLogger.LogRangeRemoved(curve, _evaluationItemAuditTrailLogger, _logger);
        }

        private void LogRemovedRangeCleared(ICurveModel curve)
        {
            RemoveRangesLogger.LogRemovedRangeCleared(curve, _evaluationItemAuditTrailLogger, _logger);
        }

        private void LogRemoveRangeAroundInjectChanged(bool removeRangeAroundInject)
        {
            RemoveRangesLogger.LogRemoveRangeAroundInjectChanged(removeRangeAroundInject, _evaluationItemAuditTrailLogger, _logger);
        }

        #endregion // AuditTrail

        private ChartRangesEntity Entity => _entity;
    }
}
