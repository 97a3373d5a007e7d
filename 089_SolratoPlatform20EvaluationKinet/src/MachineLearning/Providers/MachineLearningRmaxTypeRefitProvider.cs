/*
 * Tracks series models across an edit of an initial Rmax value and later refits them.
 * AddAtInitialValueChanged may be called several times; it records every passed series model for a
 * later KdFittedRmaxDividedByKdConstantRmax update. When the edit changes the fit type of a
 * steady-state Rmax parameter, it also sets IsConstantRmaxAssigned and, if machine learning is on,
 * queues the models that already have an affinity fit. FitAtInitialValueChanged then refits the
 * queued models, updates the recorded ones, clears both lists and resets the flag.
 * UpdateInitialValueAndFitAtConstantRmaxClassificationChanged works on its own input and keeps no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    public sealed class MachineLearningRmaxTypeRefitProvider : IMachineLearningRmaxTypeRefitProvider
    {
        /// <summary>
        /// Series models waiting for the KdFittedRmaxDividedByKdConstantRmax update; a Contains
        /// check skips duplicates, so a model passed in repeated edits is updated once.
        /// </summary>
        private readonly List<IFeatureSeriesModel> _kdFittedRmaxDividedByKdConstantRmaxSeriesModels = new List<IFeatureSeriesModel>();
        /// <summary>
        /// Series models queued for refitting; filled only when an Rmax type change happens while
        /// machine learning is in use.
        /// </summary>
        private readonly List<IFeatureSeriesModel> _refitSeriesModels = new List<IFeatureSeriesModel>();
        private readonly IMachineLearningFitProvider _fitProvider;
        private readonly Evaluation.EvaluationManagement.MachineLearning.Interfaces.IUseMachineLearningProvider _useMachineLearningProvider;

        /// <summary>
        /// Null until an Rmax type change is recorded, and null again after
        /// FitAtInitialValueChanged; true means the edited Rmax fit is Keep.
        /// </summary>
        public bool? IsConstantRmaxAssigned { get; private set; }

        /// <summary>
        /// Uses the shared MachineLearningFitProvider instance for fitting.
        /// </summary>
        public MachineLearningRmaxTypeRefitProvider(
            Evaluation.EvaluationManagement.MachineLearning.Interfaces.IUseMachineLearningProvider useMachineLearningProvider)
            : this(
                useMachineLearningProvider,
                MachineLearningFitProvider.Instance)
        { }

        public MachineLearningRmaxTypeRefitProvider(
            Evaluation.EvaluationManagement.MachineLearning.Interfaces.IUseMachineLearningProvider useMachineLearningProvider,
            IMachineLearningFitProvider fitProvider)
        {
            _useMachineLearningProvider = useMachineLearningProvider;
            _fitProvider = fitProvider;
        }

        public void AddAtInitialValueChanged(IReadOnlyCollection<IFeatureSeriesModel> seriesModels, string fitModelIdentifier,
            TemplateParameterItem originalParameter, TemplateParameterItem editedParameter)
        {
            #region Remember series models with KdFittedRmaxDividedByKdConstantRmax

            // We need to remember KdFittedRmaxDividedByKdConstantRmax for every series model with an Rmax change, as it is
            // updated afterwards.
            // Note: The Rmax change can occur successively for more than one series model.
            _kdFittedRmaxDividedByKdConstantRmaxSeriesModels.AddRange(
                seriesModels.Where(s => !_kdFittedRmaxDividedByKdConstantRmaxSeriesModels.Contains(s)));

            #endregion

            // Exit, if we are not dealing with an Rmax classification change
            if (!IsRmaxTypeChanged(fitModelIdentifier, originalParameter, editedParameter))
            {
                return;
            }

            // Set before the machine learning check, so the flag reflects the change even when no
            // refit is queued.
            IsConstantRmaxAssigned = editedParameter.Fit == BelbeZo.ParameterFit.Keep;

            // Exit, if machine learning is not in use
            if (!_useMachineLearningProvider.UseMachineLearning)
            {
                return;
            }

            // Remember all other series models with an existing affinity fit
            _refitSeriesModels.AddRange(
                seriesModels
                    .Where(s => s.FitExistsAffinity && !_refitSeriesModels.Contains(s)));
        }

        public void FitAtInitialValueChanged()
        {
            // Trigger the fit of all other series models, where we only update the status but don't update the parameter value
            foreach (var refitSeriesModel in _refitSeriesModels)
            {
                var rmaxParameter = GetRmaxParameter(refitSeriesModel);
                // The start value is set before the fit, so the fit starts from the expected Rmax
                // when the fit is Keep, otherwise from "YMax".
                rmaxParameter.StartValueExpression = GetStartValueExpression(refitSeriesModel, rmaxParameter);

                PerformFitAndUpdateAcceptanceState(refitSeriesModel);
            }

            // Remove all refit series models
            _refitSeriesModels.Clear();

            // Update KdFittedRmaxDividedByKdConstantRmax
            foreach (var kdFittedRmaxDividedByKdConstantRmaxSeriesModel in _kdFittedRmaxDividedByKdConstantRmaxSeriesModels)
            {
                kdFittedRmaxDividedByKdConstantRmaxSeriesModel
                    .MachineLearning
                    .UpdateKdFittedRmaxDividedByKdConstantRmaxIfRequired(kdFittedRmaxDividedByKdConstantRmaxSeriesModel);
            }

            // Clear series models with KdFittedRmaxDividedByKdConstantRmax
            _kdFittedRmaxDividedByKdConstantRmaxSeriesModels.Clear();

            // Reset
            IsConstantRmaxAssigned = null;
        }

        public void UpdateInitialValueAndFitAtConstantRmaxClassificationChanged(IReadOnlyCollection<IFeatureSeriesModel> seriesModels, bool isAssigned)
        {
            // With machine learning off, the empty array skips all refitting, and only the ratio
            // update below runs; with it on, only steady-state models are refitted.
            var seriesModelsToUpdateAndFit = _useMachineLearningProvider.UseMachineLearning
                ? seriesModels
                    .Where(s => MachineLearningFitHelper.IsSteadyState(s.SelectedAffinityFittingModelIdentifier))
                : Array.Empty<Settings.SeriesModel>();

            // Update Rmax start value and Rmax fit type, fit if required and update acceptance state
            foreach (var seriesModelToUpdateAndFit in seriesModelsToUpdateAndFit)
            {
                var rmaxParameter = GetRmaxParameter(seriesModelToUpdateAndFit);
                // An assigned constant Rmax gives KeepConstantTo0; otherwise Rmax is fitted with
                // FitMinMax.
                rmaxParameter.FitPublic = isAssigned ? FitModels.ParameterFitPublic.KeepConstantTo0 : FitModels.ParameterFitPublic.FitMinMax;
                rmaxParameter.StartValueExpression = GetStartValueExpression(seriesModelToUpdateAndFit, rmaxParameter);

                // Models without an existing affinity fit get the new parameter settings but are
                // not fitted.
                if (seriesModelToUpdateAndFit.FitExistsAffinity)
                {
                    PerformFitAndUpdateAcceptanceState(seriesModelToUpdateAndFit);
                }
            }

            // Update KdFittedRmaxDividedByKdConstantRmax
            foreach (var seriesModel in seriesModels)
            {
                seriesModel
                    .MachineLearning
                    .UpdateKdFittedRmaxDividedByKdConstantRmaxIfRequired(seriesModel);
            }
        }

        private void PerformFitAndUpdateAcceptanceState(IFeatureSeriesModel seriesModel)
        {
            // Fits the model's current affinity fit model in place.
            _fitProvider.PerformFit(seriesModel.CurrentFitModelAffinity);

            // If the refit leaves no affinity fit, an Accepted model becomes Rejected; other
            // acceptance states stay as they are.
            if (seriesModel.AcceptanceState == Settings.AcceptanceState.Accepted && !seriesModel.FitExistsAffinity)
            {
                seriesModel.AcceptanceState = Settings.AcceptanceState.Rejected;
            }
        }

        private static TemplateParameterItem GetRmaxParameter(IFeatureSeriesModel seriesModel)
        {
            return MachineLearningFitHelper.GetParameter(seriesModel.CurrentFitModelAffinity, MachineLearningFitParameter.Rmax);
        }

        private static bool IsRmaxTypeChanged(string fitModelIdentifier, TemplateParameterItem originalParameter, TemplateParameterItem editedParameter)
        {
            // True only when the fit model is steady state, the edited parameter is Rmax and its
            // Fit value differs from the original.
            return
                MachineLearningFitHelper.IsSteadyState(fitModelIdentifier)
                    && MachineLearningFitHelper.IsParameter(editedParameter, MachineLearningFitParameter.Rmax)
                    && !(editedParameter.Fit == originalParameter.Fit);
        }

        /// <summary>
        /// Returns "YMax" unless the Fit is Keep and an expected Rmax exists; then it returns that
        /// value with one decimal in invariant culture, for example 123.456 gives "123.5".
        /// </summary>
        private static string GetStartValueExpression(IFeatureSeriesModel seriesModel, TemplateParameterItem templateParameter)
        {
            // Exit, if the template parameter fit is not "Keep"
            if (templateParameter.Fit != BelbeZo.ParameterFit.Keep)
            {
                return "YMax";
            }

            // Get expected Rmax value
            var expectedRmax = seriesModel.MachineLearning.ExpectedRmax;

            // Fallback: return "YMax" if no expected Rmax value is available
            if (!expectedRmax.HasValue)
            {
                return "YMax";
            }

            return expectedRmax.Value
                .ToString("0.0", CultureInfo.InvariantCulture);
        }
    }
}
