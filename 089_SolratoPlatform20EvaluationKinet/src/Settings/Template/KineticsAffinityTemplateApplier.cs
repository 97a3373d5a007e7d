/*
 * Applies a stored kinetics and affinity template onto a live evaluation model and returns whether
 * the evaluation could be set up. Apply copies the base item and top-level flags, then the
 * injections, curve filter and grouping in a fixed order, since each later step uses state the
 * earlier ones refresh. Chart, caption, result table, control adjustment, rate and machine
 * learning settings follow, and then the series are built and the Rmax values calculated. A false
 * return keeps every change made before that point, because nothing is rolled back.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    public static class KineticsAffinityTemplateApplier
    {
        public static bool Apply(KineticsAffinityTemplateModel templateModel, KineticsAffinityModel evaluationModel, IMachineLearningForEvaluationItemDataManager dataManager, IEvaluationTemplateLogger logger)
        {
            #region Checking arguments

            // templateModel, evaluationModel and logger must be non-null; dataManager is passed on
            // without a check.
            if (templateModel == null)
                throw new ArgumentNullException("templateModel");

            if (evaluationModel == null)
                throw new ArgumentNullException("evaluationModel");

            if (logger == null)
                throw new ArgumentNullException("logger");

            #endregion

            EvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel, logger);
            // The logger's item name is read after the base applier has run, so it reflects
            // evaluationModel.Name as it stands at that point.
            logger.ItemName = evaluationModel.Name;

            evaluationModel.DefaultPurpose = templateModel.DefaultPurpose;
            evaluationModel.GroupingMode = templateModel.GroupingMode;
            evaluationModel.ShowRejected = templateModel.ShowRejected;
            evaluationModel.VisibleAcceptanceState = templateModel.VisibleAcceptanceState;
            evaluationModel.IsAffinityRangeVisible = templateModel.IsAffinityRangeVisible;
            evaluationModel.ShowSteadyStateAffinityChartLine = templateModel.IsSteadyStateAffinityLineShown;
            evaluationModel.ExtrapolateAffinityCurves = templateModel.ExtrapolateAffinityCurves;
            evaluationModel.ShowRmaxExpectedAndExtraCurves = templateModel.ShowRmaxExpectedAndExtraCurves;

            KineticsGuiStateTemplateApplier.Apply(templateModel.GuiState, evaluationModel.GuiState, logger);

            // A failed injection step ends the apply with false before the filter, grouping or any
            // later setting is touched.
            if (!VariableAndResponseInjectionsTemplateApplier.Apply(templateModel.VariableAndResponseInjections, evaluationModel.VariableAndResponseInjections,
                                                                evaluationModel.AllInjections, evaluationModel.VariableInjections, logger))
                return false;

            // These two updates run right after the injections are applied, so the model has been
            // updated for the new injections before the curve filter step begins.
            evaluationModel.UpdateAtVariableInjectionChanged();
            evaluationModel.UpdateAtResponseInjectionChanged();

            // The filter template is applied, the filter is told it changed, and its injection
            // section relevance is refreshed. The model then updates for the new filtered curves,
            // and the grouping model receives that filtered set.
            CurveFilterTemplateApplier.Apply(templateModel.CurveFilter, evaluationModel.CurveFilterModel, logger);
            evaluationModel.CurveFilterModel.FilterChanged();
            evaluationModel.CurveFilterModel.UpdateInjectionFilterSectionItemsRelevance();
            evaluationModel.UpdateAtFilteredCurvesChanged();
            evaluationModel.GroupingModel.SetCurves(evaluationModel.CurveFilterModel.FilteredCurves);

            // Grouping is applied only after SetCurves has run, and it also receives the
            // template's injection settings.
            GroupingTemplateApplier.Apply(templateModel.Grouping, evaluationModel.GroupingModel, templateModel.VariableAndResponseInjections, logger);

            KineticsThumbnailSettingsTemplateApplier.Apply(templateModel.ThumbnailSettings, evaluationModel.ThumbnailSettings, logger);

            ChartSettingsTemplateApplier.Apply(templateModel.AffinityChartSettings, evaluationModel.AffinityChartSettingsModel, logger);
            ChartSettingsTemplateApplier.Apply(templateModel.BlanksChartSettings, evaluationModel.BlanksChartSettingsModel, logger);
            ChartSettingsTemplateApplier.Apply(templateModel.ResidualsChartSettings, evaluationModel.ResidualsChartSettingsModel, logger);
            // The template's reference settings are written to the model's
            // ReferencesChartSettingsModel; the same pairing is used for the reference caption
            // below.
            ChartSettingsTemplateApplier.Apply(templateModel.ReferenceChartSettings, evaluationModel.ReferencesChartSettingsModel, logger);
            ChartSettingsTemplateApplier.Apply(templateModel.SamplesChartSettings, evaluationModel.SamplesChartSettingsModel, logger);

            ChartCaptionTemplateApplier.Apply(templateModel.AffinityChartCaption, evaluationModel.AffinityChartCaptionModel, logger);
            ChartCaptionTemplateApplier.Apply(templateModel.BlanksChartCaption, evaluationModel.BlanksChartCaptionModel, logger);
            ChartCaptionTemplateApplier.Apply(templateModel.ResidualsChartCaption, evaluationModel.ResidualsChartCaptionModel, logger);
            ChartCaptionTemplateApplier.Apply(templateModel.ReferenceChartCaption, evaluationModel.ReferencesChartCaptionModel, logger);
            ChartCaptionTemplateApplier.Apply(templateModel.SamplesChartCaption, evaluationModel.SamplesChartCaptionModel, logger);

            ResultTableTemplateApplier.Apply(templateModel.ResultTable, evaluationModel.ResultTableModel, logger);

            AdjustmentForControlTemplateApplier.Apply(templateModel.AdjustmentForControl, evaluationModel.RmaxModel.AdjustmentForControlModel, logger);

            OnOffRateTemplateApplier.Apply(templateModel.OnOffRate, evaluationModel.OnOffRateModel, logger);

            // This is the second step that can end the apply with false, and the only one that
            // uses dataManager.
            if (!MachineLearningSettingsTemplateApplier.Apply(templateModel.MachineLearningSettings, 
                                                              evaluationModel.ClassifierWithDataManagerModel.MachineLearningSettingsModel, dataManager, logger))
                return false;

            // If the rebuilt list holds no series, visible or hidden, the apply fails and none of
            // the Rmax or series steps run.
            evaluationModel.CreateSeriesList();
            if (!evaluationModel.VisibleAndHiddenSeriesModels.Any())
                return false;

            // When the expected Rmax cannot be calculated, its curves are switched off on both the
            // model and the thumbnail settings, replacing the template values. This must come
            // after the top-level flag copy and the thumbnail applier, or they would overwrite it.
            if (!evaluationModel.CalculateExpectedRmax())
            {
                evaluationModel.ShowRmaxExpectedAndExtraCurves = false;
                evaluationModel.ThumbnailSettings.ShowRmaxExpectedAndExtraCurves = false;
            }

            evaluationModel.CalculateBaselineDifference();
            evaluationModel.ApplyRmaxLigandDecay(evaluationModel.VisibleAndHiddenSeriesModels.ToList());
            ApplySeriesTemplate(templateModel, evaluationModel.VisibleAndHiddenSeriesModels, logger);

            // The Kd ratio is calculated last, after the series template has been applied to every
            // series.
            evaluationModel.CalculateKdFittedRmaxDividedByKdConstantRmax();
            return true;
        }

        /// <summary>
        /// Applies the template's one series entry to each evaluation series. For example, three
        /// series and one template entry apply that same entry three times.
        /// </summary>
        private static void ApplySeriesTemplate(KineticsAffinityTemplateModel templateModel,
            System.Collections.Generic.IReadOnlyCollection<SeriesModel> evaluationSeriesModels, IEvaluationTemplateLogger logger)
        {
            // An empty series collection or an empty template series list skips the step.
            if (evaluationSeriesModels.Count == 0 || !templateModel.SeriesList.Any())
                return;

            // Single throws InvalidOperationException when the template holds more than one series
            // entry.
            var seriesTemplateModel = templateModel.SeriesList.Single();

            foreach (var seriesModel in evaluationSeriesModels)
            {
                SeriesTemplateApplier.Apply(seriesTemplateModel, seriesModel, logger);
            }
        }
    }
}
