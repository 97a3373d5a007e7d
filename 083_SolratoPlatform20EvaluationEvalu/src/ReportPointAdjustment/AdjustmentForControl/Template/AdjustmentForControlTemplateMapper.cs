/*
 * Converts the whole adjustment template between its persisted entity and its template model, and
 * delegates each table row to the row mapper.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.Template
{
    public static class AdjustmentForControlTemplateMapper
    {
        public static AdjustmentForControlTemplateModel MapToModel(AdjustmentForControlEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            // This query is deferred and runs when ToList builds TableRows. The entity's table
            // entity must be non-null.
            var rows =
                from i in entity.AdjustmentForControlTableEntity.Rows
                select AdjustmentForControlTableRowTemplateMapper.MapToModel(i);

            return new AdjustmentForControlTemplateModel
                   {
                       ReportPointForView = entity.ReportPointForView,
                       UseAdjustments = entity.UseAdjustments,
                       TableRows = rows.ToList()
                   };
        }

        public static AdjustmentForControlEntity MapToEntity(AdjustmentForControlTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            var entity = new AdjustmentForControlEntity
                         {
                             ReportPointForView = model.ReportPointForView,
                             UseAdjustments = model.UseAdjustments,
                             AdjustmentForControlTableEntity = new AdjustmentForControlTableEntity()
                         };

            // TableRows must be non-null.
            entity.AdjustmentForControlTableEntity.Rows =
                model.TableRows
                     .ToList()
                     .Select(AdjustmentForControlTableRowTemplateMapper.MapToEntity)
                     .ToList();

            // GroupByConcentration is always written as true. MapToModel never reads it back,
            // because the template model has no such field.
            entity.GroupByConcentration = true;

            return entity;
        }
    }
}
