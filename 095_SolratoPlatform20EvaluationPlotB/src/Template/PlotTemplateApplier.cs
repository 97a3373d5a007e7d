/*
 * Copies a plot template onto a live plot model one section at a time, refreshing the model's
 * derived state between the steps. The order matters because later steps run against the state
 * earlier ones leave behind. Apply returns false at the first failing step among injections, axis
 * settings, report point adjustment, response types and machine learning. The sections applied
 * before that step stay applied; when every step passes, it returns true. A null template, model
 * or logger throws; dataManager is passed on to the machine learning applier without a check.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public static class PlotTemplateApplier
    {
        #region static methods

        /// <summary>
        /// The sequence is: base item and GUI state, then filter and curves, then injections and
        /// grouping. Thumbnails, chart and right axis come next, then axis settings, columns and
        /// selected data. After that come report points, response types, curve analysis, current
        /// column and boundaries, and finally the charts, labels and machine learning.
        /// </summary>
        public static bool Apply(PlotTemplateModel templateModel, PlotModel evaluationModel,
            IMachineLearningForEvaluationItemDataManager dataManager, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            // ItemName is set after the base applier runs, so every later applier logs under the
            // model's name as it stands at that point.
            EvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel, logger);
            logger.ItemName = evaluationModel.Name;
            PlotGuiStateTemplateApplier.Apply(templateModel.GuiState, evaluationModel.GuiState, logger);

            CurveFilterTemplateApplier.Apply(templateModel.CurveFilterModel, evaluationModel.CurveFilterModel, logger);
            // These three calls bring the curve set in line with the newly applied filter before
            // the injection step runs.
            evaluationModel.CurveFilterModel.FilterChanged();
            evaluationModel.CurveFilterModel.UpdateInjectionFilterSectionItemsRelevance();
            evaluationModel.UpdateCurvesFromCurveFilter();

            // allInjections is passed as null. A failure here returns before grouping or anything
            // after it is applied.
            if (!VariableAndResponseInjectionsTemplateApplier.Apply(templateModel.VariableAndResponseInjections,
                    evaluationModel.VariableAndResponseInjections, allInjections: null, variableInjections: evaluationModel.VariableInjections, logger: logger))
            {
                return false;
            }

            // Injection changes are pushed into the model before grouping, and the grouping
            // applier also receives the template's injections.
            evaluationModel.UpdateAtVariableAndResponseInjectionChanged();
            GroupingTemplateApplier.Apply(templateModel.GroupingModel, evaluationModel.GroupingModel,
                templateModel.VariableAndResponseInjections, logger);
            evaluationModel.GroupingMode = templateModel.GroupingMode;
            ThumbnailSettingsTemplateApplier.Apply(templateModel.ThumbnailSettings, evaluationModel.ThumbnailSettings,
                logger);

            ChartSettingsTemplateApplier.Apply(templateModel.ChartSettingsModel, evaluationModel.ChartSettingsModel,
                logger);

            RightAxisSettingsTemplateApplier.Apply(templateModel.RightAxisSettings, evaluationModel.RightAxisSettingsModel,
                logger);

            // The flag is true only for channel-by-channel grouping. The table's curve point
            // source mapper is passed in as well.
            if (!AxisSettingsTemplateApplier.Apply(templateModel.AxisSettings, evaluationModel,
                    templateModel.GroupingMode == PlotCurveGroupingMode.ChannelByChannel,
                 evaluationModel.TableModel.CurvePointSourceEntityMapper,
                    logger))
            {
                return false;
            }

            // One mapper instance serves both the columns and the data labels steps.
            var mapper = new PlotCurveSourceTemplateMapper();

            ColumnsTemplateApplier.Apply(templateModel.ColumnsModel, evaluationModel.TableModel, mapper);
            // Selected data is refreshed after the columns change and before the report point
            // adjustment is applied.
            evaluationModel.UpdateSelectedData();

            if (!ReportPointAdjustmentTemplateApplier.Apply(templateModel.ReportPointAdjustmentModel,
                    evaluationModel.ReportPointAdjustmentModel, logger))
            {
                return false;
            }

            // Response types are applied in a second axis pass, after report point adjustment, and
            // the available response types are refreshed only after that pass succeeds.
            if (!AxisSettingsTemplateApplier.ApplyResponseTypes(templateModel.AxisSettings, evaluationModel,
                    templateModel.GroupingMode == PlotCurveGroupingMode.ChannelByChannel,
                    logger))
            {
                return false;
            }

            evaluationModel.UpdateAvilableResponseTypes();

            CurvaAnalysisSettingTemplateApplier.Apply(templateModel.CurveAnalysisModel,
                evaluationModel.CurveAnalysisSettingsModel, logger);
            // Must run before the boundaries applier, so the boundaries settings already point at
            // the left axis's current source when the template boundaries are applied.
            ApplyCurrentColumn(evaluationModel);
            BoundariesTemplateApplier.Apply(templateModel.BoundariesSettings, evaluationModel.BoundariesSettings, logger);
            SensorgramChartTemplateApplier.Apply(templateModel.SensorgramChartModel, evaluationModel.SensorgramChartModel, logger);
            ChartCaptionTemplateApplier.Apply(templateModel.ChartCaptionModel, evaluationModel.ChartCaptionModel, logger);
            DataLabelsTemplateApplier.Apply(templateModel.DataLabelsModel, evaluationModel, mapper);
            // Machine learning is applied last. If it fails, false is returned with every other
            // section already applied.
            if (!BlsMachineLearningTemplateApplier.Apply(templateModel.BlsMachineLearningModel,
                    evaluationModel.MachineLearningModel, dataManager, logger))
            {
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Sets the boundaries settings' current column to the left axis's current source.
        /// </summary>
        static void ApplyCurrentColumn(PlotModel evaluationModel)
        {
            evaluationModel.BoundariesSettings.SetCurrentColumn(evaluationModel.LeftAxis.CurrentSource);
        }
    }
}
