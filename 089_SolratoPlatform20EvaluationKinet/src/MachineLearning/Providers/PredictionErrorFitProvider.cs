/*
 * Runs affinity fits on a series model while curve-exclusion overrides are pushed onto the kin
 * marker provider. Each fit method pushes one override per globally included sample curve and pops
 * it in a finally block, so the overrides are removed even if the fit throws. One method forces
 * all such curves to be included; the other excludes curves with a penalty and the given current
 * curve.
 */
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal sealed class PredictionErrorFitProvider
    {
        private readonly ICurveExcludeSeriesModel _seriesModel;
        private readonly IKinMarkerProvider _kinMarkerProvider;
        /// <summary>
        /// Keys of curves that FitCurvesWithoutPenaltyAndWithoutCurrentCurve always excludes.
        /// </summary>
        private readonly HashSet<IKey> _curveKeysWithPenalty;

        public PredictionErrorFitProvider(
            ICurveExcludeSeriesModel seriesModel,
            IKinMarkerProvider kinMarkerProvider,
            HashSet<IKey> curveKeysWithPenalty)
        {
            _seriesModel = seriesModel;
            _kinMarkerProvider = kinMarkerProvider;
            _curveKeysWithPenalty = curveKeysWithPenalty;
        }

        public FitModelAffinity FitAllGloballyIncludedSampleCurves()
        {
            // Copied to a list so that the same curves are popped as were pushed.
            var allCurveModels = _seriesModel.AllGloballyIncludedSampleCurves.ToList();

            try
            {
                foreach (var curveModel in allCurveModels)
                {
                    // False forces each curve to be included, whatever its own exclusion state.
                    _kinMarkerProvider.PushExcludedOverride(
                        curveModel.CurveKey,
                        false);
                }

                return Fit();
            }
            finally
            {
                foreach (var curveModel in allCurveModels)
                {
                    _kinMarkerProvider.PopExcludedOverride(
                        curveModel.CurveKey);
                }
            }
        }

        public FitModelAffinity FitCurvesWithoutPenaltyAndWithoutCurrentCurve(IKey currentCurveKey)
        {
            var allCurveModels = _seriesModel.AllGloballyIncludedSampleCurves.ToList();

            try
            {
                foreach (var curveModel in allCurveModels)
                {
                    _kinMarkerProvider.PushExcludedOverride(
                        curveModel.CurveKey,
                        IsExcluded(currentCurveKey, curveModel.CurveModel));
                }

                return Fit();
            }
            finally
            {
                foreach (var curveModel in allCurveModels)
                {
                    _kinMarkerProvider.PopExcludedOverride(
                        curveModel.CurveKey);
                }
            }
        }

        private bool IsExcluded(IKey currentCurveKey, ICurveModel curveModel)
        {
            return
                _curveKeysWithPenalty.Contains(curveModel.CurveKey)
                    || Equals(curveModel.CurveKey, currentCurveKey);
        }

        private FitModelAffinity Fit()
        {
            // Each call builds a new fit model, so the series model's current fit is not changed.
            var kineticsAffinityFitModel = _seriesModel.CreateFitModel();
            MachineLearningFitProvider.Instance.PerformFit(kineticsAffinityFitModel);

            return kineticsAffinityFitModel;
        }
    }
}
