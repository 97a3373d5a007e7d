/*
 * Converts one adjustment table row between its persisted entity and its template model in both
 * directions. Channel, report point and the negative-fit flag are copied directly. The flow cell
 * and the fit types are converted by enum member name between the DAL enums and the model enums
 * through EnumConverter.MapByName, so both sides rely on matching member names.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template
{
    static class AdjustmentForControlTableRowTemplateMapper
    {
        /// <summary>
        /// The entity must be non-null, because it is dereferenced with no check.
        /// </summary>
        public static AdjustmentForControlTableRowTemplateModel MapToModel(AdjustmentForControlTableRowEntity entity)
        {
            return
                new AdjustmentForControlTableRowTemplateModel
                {
                    Channel = entity.Channel,
                    FlowCell = EnumConverter.MapByName<FlowCellType>(entity.FlowCell),
                    SelectedPositiveFit = EnumConverter.MapByName<FitType>(entity.SelectedPositiveFit),
                    SelectedReportPoint = entity.SelectedReportPoint,
                    UseFitForNegativeControl = entity.UseFitForNegativeControl,
                    SelectedNegativeFit = EnumConverter.MapByName<FitType>(entity.SelectedNegativeFit)
                };
        }

        /// <summary>
        /// The reverse mapping, with the same by-name enum conversion into the DAL enum types. The
        /// model must be non-null.
        /// </summary>
        public static AdjustmentForControlTableRowEntity MapToEntity(AdjustmentForControlTableRowTemplateModel model)
        {
            return
                new AdjustmentForControlTableRowEntity
                {
                    Channel = model.Channel,
                    FlowCell = EnumConverter.MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>(model.FlowCell),
                    SelectedPositiveFit = EnumConverter.MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.FitTypeDal>(model.SelectedPositiveFit),
                    SelectedReportPoint = model.SelectedReportPoint,
                    UseFitForNegativeControl = model.UseFitForNegativeControl,
                    SelectedNegativeFit = EnumConverter.MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.FitTypeDal>(model.SelectedNegativeFit)
                };
        }
    }
}
