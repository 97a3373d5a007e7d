/*
 * Copies the UseAdjustments flag between the stored entity and the molecular-weight template
 * model, creating a new object on each call. It is the only field mapped, and a null argument
 * throws when its property is read.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.MwAdjustment.Template
{
    internal static class MolecularWeightAdjustmentTemplateMapper
    {
        public static MolecularWeightAdjustmentTemplateModel MapToModel(AdjustedModelBaseEntity entity)
        {
            return new MolecularWeightAdjustmentTemplateModel
            {
                UseAdjustments = entity.UseAdjustments,
            };
        }

        public static AdjustedModelBaseEntity MapToEntity(MolecularWeightAdjustmentTemplateModel model)
        {
            return new AdjustedModelBaseEntity
            {
                UseAdjustments = model.UseAdjustments,
            };
        }
    }
}
