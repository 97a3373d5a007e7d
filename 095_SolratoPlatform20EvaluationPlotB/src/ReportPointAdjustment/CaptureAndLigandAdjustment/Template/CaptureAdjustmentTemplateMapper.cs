/*
 * Copies the single UseAdjustments flag between the stored entity and the capture template model
 * in either direction. Each call builds a new object, and a null argument throws when its property
 * is read.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.CaptureAndLigandAdjustment.Template
{
    internal static class CaptureAdjustmentTemplateMapper
    {
        public static CaptureAdjustmentTemplateModel MapToModel(AdjustedModelBaseEntity entity)
        {
            return new CaptureAdjustmentTemplateModel
            {
                UseAdjustments = entity.UseAdjustments,
            };
        }

        public static AdjustedModelBaseEntity MapToEntity(CaptureAdjustmentTemplateModel model)
        {
            return new AdjustedModelBaseEntity
            {
                UseAdjustments = model.UseAdjustments,
            };
        }
    }
}
