/*
 * For a given curve, finds the related curve of a requested sensorgram type, reference or active,
 * by walking parent links within the same run and cycle. Every curve known to the filter model is
 * cached, grouped by run id and cycle number and then keyed by curve key. The cache is rebuilt
 * whenever the filter model reports a change id that differs from the one saved at the last build.
 * Parent keys come from the relationships service and are resolved only against curves of the same
 * cycle, so parents outside that cycle are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships
{
    public sealed class ParentCurveProvider : IParentCurveProvider, IActiveCurveProvider, IReferenceCurveProvider
    {
        private readonly ICurveRelationships _curveRelationships;
        private readonly ICurveFilterModel _curveFilterModel;
        private Guid _filterChangedId;
        /// <summary>
        /// The outer dictionary groups curves through RunIdCycleNumberPair equality; the inner
        /// ToDictionary throws if two curves in one cycle share a curve key.
        /// </summary>
        private Dictionary<RunIdCycleNumberPair, Dictionary<IKey, ICurveModel>> _curveCache;

        public ParentCurveProvider(ICurveRelationships curveRelationships, ICurveFilterModel curveFilterModel)
        {
            _curveRelationships = curveRelationships;
            _curveFilterModel = curveFilterModel;
        }

        public ICurveModel GetReferenceCurve(ICurveModel curveModel)
        {
            return GetParentCurve(curveModel, SensorgramType.Ref);
        }

        public ICurveModel GetActiveCurve(ICurveModel curveModel)
        {
            return GetParentCurve(curveModel, SensorgramType.Act);
        }

        public ICurveModel GetParentCurve(ICurveModel curveModel, SensorgramType sensorgramType)
        {
            if (CacheMustBeRefreshed())
            {
                _curveCache = _curveFilterModel.AllCurves
                    .GroupBy(CreateGroupingKey)
                    .ToDictionary(g => g.Key, g => g.ToDictionary(c => c.CurveKey, c => c));

                _filterChangedId = _curveFilterModel.FilterChangedId;
            }

            var cycleCurveKey = CreateGroupingKey(curveModel);
            // The curve's run and cycle must appear among the filter model's curves, because the
            // dictionary indexer throws KeyNotFoundException otherwise.
            var curvesInCycle = _curveCache[cycleCurveKey];

            // A curve that already has the requested type answers for itself: the cached instance
            // is returned, or null when its key is not in the cache.
            if (Equals(curveModel.CurveOrigin.SensorgramType, sensorgramType))
            {
                if (!curvesInCycle.TryGetValue(curveModel.CurveKey, out var curve))
                {
                    return null;
                }

                return curve;
            }

            curveModel = GetParentCurve(
                curvesInCycle,
                curveModel,
                sensorgramType);

            return curveModel;
        }

        private bool CacheMustBeRefreshed()
        {
            return !Equals(_curveFilterModel.FilterChangedId, _filterChangedId);
        }

        private static RunIdCycleNumberPair CreateGroupingKey(ICurveModel curveModel)
        {
            return new RunIdCycleNumberPair(curveModel.CurveOrigin.RunId, curveModel.CurveOrigin.CycleNumber);
        }

        /// <summary>
        /// Walks upward through the parents. No parent in the cycle gives null, and exactly one
        /// parent is stepped into without checking its type. Several parents end the walk with the
        /// one whose type matches, and Single throws if none or more than one of them matches.
        /// Example: an Act curve with one parent P, where P has a Ref parent and an Act parent,
        /// returns P's Ref parent when Ref is requested.
        /// </summary>
        private ICurveModel GetParentCurve(
            IReadOnlyDictionary<IKey, ICurveModel> curvesInCycle, 
            ICurveModel curveModel, 
            SensorgramType sensorgramType)
        {
            while (true)
            {
                var parentCurves = GetParentCurvesInCycle(curvesInCycle, curveModel);

                if (!parentCurves.Any())
                {
                    return null;
                }

                if (parentCurves.Count != 1)
                {
                    return parentCurves.Single(c =>
                        Equals(c.CurveOrigin.SensorgramType, sensorgramType));
                }

                curveModel = parentCurves[0];
            }
        }

        private IReadOnlyList<ICurveModel> GetParentCurvesInCycle(
            IReadOnlyDictionary<IKey, ICurveModel> curvesInCycle, 
            ICurveModel curveModel)
        {
            // Parent keys with no curve in this cycle map to null and are dropped, so the count
            // seen by the walk covers only parents present in the cycle.
            var parentCurves = _curveRelationships.GetCurveParentKeys(new List<IKey> { curveModel.CurveKey })
                .Select(k =>
                {
                    if (!curvesInCycle.TryGetValue(k, out var parentCurveModel))
                    {
                        return null;
                    }

                    return parentCurveModel;
                });

            return parentCurves.Where(c => c != null).ToList();
        }
    }

    /// <summary>
    /// Immutable value key for grouping curves by run and cycle; the hash and the text are computed
    /// once in the constructor.
    /// </summary>
    internal readonly struct RunIdCycleNumberPair
    {
        private readonly int _hashCode;
        private readonly string _text;

        public Guid RunId { get; }

        public short CycleNumber { get; }

        public RunIdCycleNumberPair(Guid runId, short cycleNumber)
        {
            RunId = runId;
            CycleNumber = cycleNumber;
            // Example: the same run with cycles 3 and 4 gives hashes that differ by 1; equal pairs
            // always hash alike, since Equals compares both fields.
            _hashCode = 101 * runId.GetHashCode() + cycleNumber;
            _text = string.Format("RunId={0} CycleNumber={1}", runId, cycleNumber).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            if (obj is RunIdCycleNumberPair)
            {
                var that = (RunIdCycleNumberPair)obj;
                return Equals(RunId, that.RunId) && Equals(CycleNumber, that.CycleNumber);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
