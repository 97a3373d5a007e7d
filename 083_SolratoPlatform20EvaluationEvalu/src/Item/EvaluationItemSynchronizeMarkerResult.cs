/*
 * Holds two sets of curves captured before a marker synchronization: curves with pending exclude
 * updates and curves with pending marker updates. From these it tells which follow-up updates are
 * needed. The stored sequences are enumerated again on every property read rather than copied at
 * construction. Each read builds a new list.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    public class EvaluationItemSynchronizeMarkerResult
    {
        private readonly IEnumerable<ICurveModel> _pendingExcludeUpdateCurvesBeforeSync;
        private readonly IEnumerable<ICurveModel> _pendingCurveMarkerUpdateCurvesBeforeSync;


        public EvaluationItemSynchronizeMarkerResult(IEnumerable<ICurveModel> pendingExcludeUpdateCurvesBeforeSync, IEnumerable<ICurveModel> pendingCurveMarkerUpdateCurvesBeforeSync)
        {
            // Null inputs become empty sequences, so every property below can enumerate without
            // null checks and then reports no pending work.
            _pendingExcludeUpdateCurvesBeforeSync = pendingExcludeUpdateCurvesBeforeSync ?? Enumerable.Empty<ICurveModel>();
            _pendingCurveMarkerUpdateCurvesBeforeSync = pendingCurveMarkerUpdateCurvesBeforeSync ?? Enumerable.Empty<ICurveModel>();
        }

        public IReadOnlyList<ICurveModel> PendingExcludeUpdateCurves
        {
            get
            {
                var result = new List<ICurveModel>();
                result.AddRange(_pendingExcludeUpdateCurvesBeforeSync);
                return result;
            }
        }

        private IEnumerable<ICurveModel> PendingCurveMarkerUpdateCurves
        {
            get
            {
                var result = new List<ICurveModel>();
                result.AddRange(_pendingCurveMarkerUpdateCurvesBeforeSync);
                return result;
            }
        }

        public IReadOnlyList<ICurveModel> PendingExcludeAndCurveMarkerUpdateCurves
        {
            get
            {
                var result = new List<ICurveModel>();
                result.AddRange(PendingExcludeUpdateCurves);
                result.AddRange(PendingCurveMarkerUpdateCurves);
                // Distinct uses the curves' default equality and keeps first-seen order. For
                // example, exclude {A,B} and marker {B,C} give {A,B,C}.
                return result.Distinct().ToList();
            }
        }

        public bool IsUpdateResultForCurveExcludeChangesRequired => PendingExcludeUpdateCurves.Any();

        /// <summary>
        /// This is true when either set is non-empty, so exclude changes alone also require a
        /// marker update.
        /// </summary>
        public bool IsMarkerUpdateRequired => PendingExcludeAndCurveMarkerUpdateCurves.Any();
    }
}
