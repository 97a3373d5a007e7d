/*
 * Finds, for an active-channel curve, the curve with the next higher cycle number in the same run,
 * flow channel and flow cell. SynchronizeCurveCache rebuilds a grouped, cycle-sorted cache from
 * the filter model's curves. It does this whenever the filter change id or the current response
 * injection differs from the values stored at the last rebuild. GetNextActiveCurve only reads that
 * cache, so a synchronize call must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal sealed class NextActiveCurveProvider : INextActiveCurveProvider
    {
        private readonly CurveFilterModel _curveFilterModel;
        private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

        /// <summary>
        /// These two fields hold the inputs the cache was last built from, and each synchronize
        /// compares against them.
        /// </summary>
        private Guid _filterChangedId;
        private InjectionTypeAndIndexModel _responseInjection;
        private Dictionary<BaselineDifferenceKey, List<ICurveModel>> _curveCache;

        public NextActiveCurveProvider(
            CurveFilterModel curveFilterModel,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            _curveFilterModel = curveFilterModel;
            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
        }

        public void SynchronizeCurveCache()
        {
            if (!CacheMustBeRefreshed())
            {
                return;
            }
            // The inputs are stored before the rebuild, so the next CacheMustBeRefreshed compares
            // against the values used here.
            _responseInjection = CurrentResponseInjection;
            _filterChangedId = _curveFilterModel.FilterChangedId;

            // Only active-channel curves that contain the response injection are kept, grouped by run,
            // flow channel and flow cell, each group sorted by cycle number.
            _curveCache = _curveFilterModel.AllCurves.Where(c =>
                                    c.CurveOrigin.SensorgramType == SensorgramType.Act &&
                                    c.Injections.HasInjectionModel(_responseInjection))
                                .GroupBy(CreateGroupingKey)
                                .ToDictionary(g => g.Key, g => g.OrderBy(c => c.CurveOrigin.CycleNumber).ToList());
        }

        public ICurveModel GetNextActiveCurve(ICurveModel activeCurve)
        {
            // If there is no cached group for this run, channel and cell, the result is null.
            if (!_curveCache.TryGetValue(CreateGroupingKey(activeCurve), out var groupedCurves))
            {
                return null;
            }

            // Groups are sorted by cycle, so the first strictly greater cycle is the next one. For
            // cycles 3, 5 and 8, an active cycle of 5 returns the curve at 8, and an active cycle
            // of 8 returns null. The active curve need not be in the cache itself.
            return groupedCurves.FirstOrDefault(n => n.CurveOrigin.CycleNumber > activeCurve.CurveOrigin.CycleNumber);
        }

        private bool CacheMustBeRefreshed()
        {
            return !Equals(_curveFilterModel.FilterChangedId, _filterChangedId) ||
                   !Equals(CurrentResponseInjection, _responseInjection);
        }

        private static BaselineDifferenceKey CreateGroupingKey(ICurveModel curveModel)
        {
            return new BaselineDifferenceKey(curveModel.CurveOrigin.RunId,
                curveModel.CurveOrigin.FlowChannel, curveModel.CurveOrigin.FlowCell);
        }

        private InjectionTypeAndIndexModel CurrentResponseInjection =>
            _variableAndResponseInjectionProvider.VariableAndResponseInjections.ResponseInjection
                .ToTypeAndIndexIgnoreNamedSubInjection();
    }
}
