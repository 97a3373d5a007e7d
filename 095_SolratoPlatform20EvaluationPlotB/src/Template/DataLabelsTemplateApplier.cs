/*
 * Applies a template's data-label choice to a plot model. The template column is mapped to an
 * entity and resolved against the plot's table model, or the label is cleared when the template
 * has none.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public static class DataLabelsTemplateApplier
    {
        public static void Apply(DataLabelsTemplateModel templateModel, PlotModel evaluationModel, CurveSourceTemplateMapper mapper)
        {
            if(templateModel.SelectedDataLabel != null)
            {
                var columnEntity = mapper.MapToEntity(templateModel.SelectedDataLabel);
                // Whatever ColumnFrom returns is assigned directly. Nothing is checked or logged
                // here, unlike in the axis applier.
                evaluationModel.DataLabels.SelectedDataLabel = evaluationModel.TableModel.ColumnFrom(columnEntity);
            }
            else
            {
                evaluationModel.DataLabels.SelectedDataLabel = null;
            }
        }
    }
}
