/*
 * Applies a whole concentration template to a live ConcentrationModel in a fixed order. First come
 * the base item fields, then injections, then the curve filter, followed by refreshes of filter,
 * grouping and table. After that come a report point check, grouping, GUI state, thumbnails, the
 * sensorgram, three charts and columns, and finally the scalar parameters. A false result means
 * injections could not be applied or the template's report point is not offered. Steps already run
 * stay applied, so the model can be left partly updated.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Template
{
    public static class ConcentrationTemplateApplier
    {
        public static bool Apply(ConcentrationTemplateModel templateModel, ConcentrationModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));
            if (logger == null) throw new ArgumentNullException(nameof(logger));


            EvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel, logger);

            // Set after the base item is applied, so messages logged by the following steps carry
            // the evaluation's current name.
            logger.ItemName = evaluationModel.Name;

            if (!VariableAndResponseInjectionsTemplateApplier.Apply(
                templateModel.VariableAndResponseInjections,
                evaluationModel.VariableAndResponseInjections,
                null,
                evaluationModel.AvailableVariableInjections,
                logger))
            {
                return false;
            }

            // Once the filter template is applied, the filter, its injection relevance, the
            // grouping and the table are refreshed in this order. The table is updated last, from
            // the filter's FilteredCurves.
            CurveFilterTemplateApplier.Apply(templateModel.CurveFilter, evaluationModel.CurveFilterModel, logger);

            evaluationModel.CurveFilterModel.FilterChanged();
            evaluationModel.CurveFilterModel.UpdateInjectionFilterSectionItemsRelevance();
            evaluationModel.UpdateGroupingAfterFilterChanged();
            evaluationModel.TableModel.UpdateAfterFilterChange(evaluationModel.CurveFilterModel.FilteredCurves);

            // Checked only after the filter and table refreshes, so the report point lookup runs
            // against the updated model; a failure stops before grouping and everything after it.
            if (!CheckIfSelectedReportPointExists(templateModel.SelectedReportPoint, evaluationModel, logger))
            {
                return false;
            }

            // Grouping also receives the template's injections, not the model's.
            GroupingTemplateApplier.Apply(templateModel.Grouping, evaluationModel.GroupingModel, templateModel.VariableAndResponseInjections, logger);

            ConcentrationGuiStateTemplateApplier.Apply(templateModel.GuiState, evaluationModel.GuiState, logger);

            ThumbnailSettingsTemplateApplier.Apply(templateModel.ThumbnailSettings, evaluationModel.ThumbnailSettingsModel, logger);
            SensorgramChartTemplateApplier.Apply(templateModel.SensorgramChart, evaluationModel.SensorgramChartModel, logger);

            // One mapper is shared by the three chart appliers and the columns applier.
            var mapper = new ConcentrationCurveSourceTemplateMapper();
            // The charts resolve their data label columns against the table before the template's
            // columns are applied to it.
            ConcentrationChartTemplateApplier.Apply(templateModel.CalibrationChartSettings, evaluationModel.CalibrationChart, evaluationModel.TableModel, logger, mapper);
            ConcentrationChartTemplateApplier.Apply(templateModel.ControlSampleChartSettings, evaluationModel.ControlSampleChart, evaluationModel.TableModel, logger, mapper);
            ConcentrationChartTemplateApplier.Apply(templateModel.SampleChartSettings, evaluationModel.SampleChart, evaluationModel.TableModel, logger, mapper);

            ColumnsTemplateApplier.Apply(templateModel.Columns, evaluationModel.TableModel, mapper);

            // Grouping mode, report point, measured value type and both calibration types are
            // applied last, in a single call.
            evaluationModel.UpdateParametersAndGroups(templateModel.GroupingMode, templateModel.SelectedReportPoint, templateModel.MeasuredValueType, templateModel.CalibrationExpressionType, templateModel.CalibrationCurveType);

            return true;
        }

        /// <summary>
        /// A null key means the template selects no report point and passes. Otherwise the key must
        /// equal, by Equals, one of the model's calibration curve report points; if none matches,
        /// ReportPointOptionNotAvailable is logged and false is returned.
        /// </summary>
        private static bool CheckIfSelectedReportPointExists(EvaluationManagement.DataModels.ReportPointDataModelKey selectedReportPoint, ConcentrationModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (selectedReportPoint == null)
            {
                return true;
            }

            if (evaluationModel.CalibrationCurveReportPoints().Any(rp => Equals(rp, selectedReportPoint)))
            {
                return true;
            }
            else
            {
                logger.Add(EvaluationTemplateMessageType.ReportPointOptionNotAvailable);
                return false;
            }
        }
    }
}
