/*
 * Converts blank subtraction table rows between the stored entity and the template model, in both
 * directions. Channel is copied unchanged. Flow cell and subtraction type are converted between
 * the business enums and the storage enums by matching member names through
 * EnumConverter.MapByName, so a round trip depends on both enum types naming their members the
 * same.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template
{
    internal static class BlankSubtractionTableRowTemplateMapper
    {
        /// <summary>
        /// A null entity throws NullReferenceException at the first property read.
        /// </summary>
        public static BlankSubtractionTableRowTemplateModel MapToModel(BlankSubtractionTableRowEntity entity)
        {
            return new BlankSubtractionTableRowTemplateModel
            {
                Channel = entity.Channel,
                FlowCell = EnumConverter.MapByName<EvaluationManagement.DataModels.FlowCellType>(entity.FlowCell),
                SelectedSubtractionType = EnumConverter.MapByName<BlankSubtractionType>(entity.SelectedSubtractionType)
            };
        }

        /// <summary>
        /// Each call builds a new entity from the model's current values.
        /// </summary>
        public static BlankSubtractionTableRowEntity MapToEntity(BlankSubtractionTableRowTemplateModel model)
        {
            return new BlankSubtractionTableRowEntity
            {
                Channel = model.Channel,
                FlowCell = EnumConverter.MapByName<Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>(model.FlowCell),
                SelectedSubtractionType = EnumConverter.MapByName<Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.BlankSubtractionTypeDal>(model.SelectedSubtractionType)
            };
        }
    }
}
