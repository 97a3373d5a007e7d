/*
 * Converts the data-label template between entity and model by passing its single selected label
 * source to a PlotCurveSourceTemplateMapper in each direction.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public static class DataLabelsTemplateMapper
    {
        public static DataLabelsEntity MapToEntity(DataLabelsTemplateModel model)
        {
            // A new mapper instance is created on every call, so no mapper state carries over
            // between calls.
            return new DataLabelsEntity
            {
                SelectedDataLabelSource = new PlotCurveSourceTemplateMapper().MapToEntity(model.SelectedDataLabel),
            };
        }

        public static DataLabelsTemplateModel MapToModel(DataLabelsEntity entity)
        {
            return new DataLabelsTemplateModel
            {
                SelectedDataLabel = (new PlotCurveSourceTemplateMapper()).MapToModel(entity.SelectedDataLabelSource),
            };
        }
    }
}
