/*
 * Converts a whole report-point adjustment setting between its stored entity form and its template
 * model form. Each of the four sub-adjustments is delegated to its own mapper. The UseAdjustments
 * flag is copied directly, and the response type is converted with MapByName between the DAL enum
 * and the evaluation enum. Each call builds new top-level objects, and a null argument throws when
 * its first property is read.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.Template
{
    internal static class ReportPointAdjustmentTemplateMapper
    {
        /// <summary>
        /// Entity and model property names differ for two parts: MolecularWeightAdjustment feeds
        /// MolecularWeightAdjustmentModel, and CaptureAdjustment feeds CaptureAdjustmentModel.
        /// </summary>
        public static ReportPointAdjustmentTemplateModel MapToModel(ReportPointAdjustmentEntity entity)
        {
            // The response type is converted into the evaluation-side AdjustmentResponseType here,
            // while MapToEntity converts in reverse into AdjustmentResponseTypeDal.
            return new ReportPointAdjustmentTemplateModel
            {
                AdjustmentForControlModel = AdjustmentForControlTemplateMapper.MapToModel(entity.AdjustmentForControlEntity),
                BlankSubtractionModel = BlankSubtractionTemplateMapper.MapToModel(entity.BlankSubtractionEntity),
                MolecularWeightAdjustmentModel = MolecularWeightAdjustmentTemplateMapper.MapToModel(entity.MolecularWeightAdjustment),
                CaptureAdjustmentModel = CaptureAdjustmentTemplateMapper.MapToModel(entity.CaptureAdjustment),
                UseAdjustments = entity.UseAdjustments,
                AdjustmentResponseType = entity.AdjustmentResponseType.MapByName<EvaluationManagement.ReportPointAdjustment.AdjustmentResponseType>(),
            };
        }

        public static ReportPointAdjustmentEntity MapToEntity(ReportPointAdjustmentTemplateModel model)
        {
            // Mirrors MapToModel field for field, so a setting added to one method needs the
            // matching change in the other to survive a round trip.
            return new ReportPointAdjustmentEntity
            {
                AdjustmentForControlEntity = AdjustmentForControlTemplateMapper.MapToEntity(model.AdjustmentForControlModel),
                BlankSubtractionEntity = BlankSubtractionTemplateMapper.MapToEntity(model.BlankSubtractionModel),
                MolecularWeightAdjustment = MolecularWeightAdjustmentTemplateMapper.MapToEntity(model.MolecularWeightAdjustmentModel),
                CaptureAdjustment = CaptureAdjustmentTemplateMapper.MapToEntity(model.CaptureAdjustmentModel),
                UseAdjustments = model.UseAdjustments,
                AdjustmentResponseType = model.AdjustmentResponseType.MapByName<AdjustmentResponseTypeDal>(),
            };
        }
    }
}
