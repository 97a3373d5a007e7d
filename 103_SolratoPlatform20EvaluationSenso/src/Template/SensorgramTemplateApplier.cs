/*
 * Applies a saved sensorgram template to a live SensorgramModel in a fixed order, each step
 * logging through the shared template logger. The base item settings and GUI state come first,
 * then injections; a failed injection step ends the run with false, while earlier settings stay
 * applied. After the injections, groups and alignments are refreshed and the curve filter is
 * applied and re-run, so that grouping, thumbnails, subtraction, chart and table settings work on
 * the new filtered curves. Returns true when every step has run.
 */
using System;
using JetBrains.Annotations;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Table.Template;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template
{
    public static class SensorgramTemplateApplier
    {
        /// <summary>
        /// Throws ArgumentNullException for any null argument. There is no rollback, so a false
        /// result leaves the base and GUI state settings already applied.
        /// </summary>
        public static bool Apply([NotNull] SensorgramTemplateModel templateModel, [NotNull] SensorgramModel evaluationModel, [NotNull] IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            // evaluation item settings
            EvaluationManagement.Item.EvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel, logger);

            // Set after the base applier has run, so ItemName carries the item's name as it stands
            // after the base settings.
            logger.ItemName = evaluationModel.Name;

            //GuiState
            SensorgramGuiStateTemplateApplier.Apply(templateModel.GuiState, evaluationModel.GuiState, logger);

            // injections
            if (!VariableAndResponseInjectionsTemplateApplier.Apply(
                templateModel.VariableAndResponseInjections,
                evaluationModel.VariableAndResponseInjections,
                evaluationModel.AllInjections,
                evaluationModel.VariableInjections,
                logger))
            {
                return false;
            }

            // Groups are reset twice here, and the second call also rebuilds the alignments for
            // the new response injections.
            evaluationModel.UpdateAtVariableInjectionChanged();
            evaluationModel.UpdateAtResponseInjectionChanged();

            // Filter
            CurveFilterTemplateApplier.Apply(
                templateModel.CurveFilterModel, evaluationModel.CurveFilterModel, logger);

            // The filter is re-run after its template settings so FilteredCurves reflects them
            // before grouping reads it.
            evaluationModel.CurveFilterModel.FilterChanged();
            evaluationModel.CurveFilterModel.UpdateInjectionFilterSectionItemsRelevance();

            // grouping settings
            evaluationModel.GroupingModel.SetCurves(evaluationModel.CurveFilterModel.FilteredCurves);
            // Runs after the groups receive the new filtered curves, and is given the template's
            // injection settings.
            GroupingTemplateApplier.Apply(templateModel.GroupingModel, evaluationModel.GroupingModel, templateModel.VariableAndResponseInjections, logger);
            // Assigned after the grouping template, so for Channel, Cycle and None the setter
            // overrides the choices that template included.
            evaluationModel.GroupingMode = templateModel.GroupingMode;
            ThumbnailSettingsTemplateApplier.Apply(templateModel.ThumbnailSettings, evaluationModel.ThumbnailSettings, logger);

            // subtraction settings
            CurveSubtractionTemplateApplier.Apply(templateModel.CurveSubtractionModel, evaluationModel.CurveSubtractionModel, logger);

            // chart settings
            SensorgramChartTemplateApplier.Apply(templateModel.SensorgramChartModel, evaluationModel.SensorgramChartModel, logger);

            // table
            ColumnsTemplateApplier.Apply(templateModel.ColumnsModel, evaluationModel.SensorgramTableModel, new SensorgramCurveSourceTemplateMapper());

            return true;
        }
    }
}
