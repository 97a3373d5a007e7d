/*
 * Applies a chart template to a concentration chart in three steps: settings, then caption, then
 * the data label selection. The data label source is mapped back to a curve source entity and
 * resolved as a column of the table model. The file also declares the template-side concentration
 * column source.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Template
{
    public static class ConcentrationChartTemplateApplier
    {
        public static void Apply(
            ConcentrationChartTemplateModel templateModel,
            ConcentrationChartModel evaluationModel,
            TableModelBase tableModel,
            IEvaluationTemplateLogger logger,
            CurveSourceTemplateMapper mapper)
        {
            ChartSettingsTemplateApplier.Apply(templateModel.Settings, evaluationModel.Settings, logger);
            ChartCaptionTemplateApplier.Apply(templateModel.Caption, evaluationModel.Caption, logger);

            // A template without a data label source clears the current selection rather than
            // keeping it, so applying always overwrites the previous choice.
            if (templateModel.SelectedDataLabelSource != null)
            {
                CurveSourceEntity entity = mapper.MapToEntity(templateModel.SelectedDataLabelSource);
                evaluationModel.DataLabels.Selected = tableModel.ColumnFrom(entity);
            }
            else
            {
                evaluationModel.DataLabels.Selected = null;
            }
        }
    }

    /// <summary>
    /// Template form of a concentration column source; ConcentrationCurveSourceTemplateMapper maps
    /// it to and from ConcentrationColumnSourceEntity.
    /// </summary>
    public class ConcentrationColumnSourceTemplateModel : CurveSourceTemplateModel
    {
        public ConcentrationColumnTemplateType ColumnType { get; set; }
    }
}
