/*
 * Converts cutoff/ranking boundary settings between the stored entity and the template model, in
 * both directions. Enum fields go through MapByName, the three setting indices are copied
 * unchanged, and each boundary is handed to BoundaryTemplateMapper. Only the entity-to-model
 * direction looks at the mode: in Ranking mode, boundary values are dropped on the way in.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.Template
{
    internal static class BoundariesTemplateMapper
    {
        public static BoundariesTemplateModel MapToModel(BoundariesEntity entity)
        {
            var model = new BoundariesTemplateModel
            {
                BoundariesMode = entity.BoundariesMode.MapByName<BoundariesMode>(), 
                SlopeSettingIndex = entity.SlopeSettingIndex,
                SlowDissociationSettingIndex = entity.SlowDissociationSettingIndex,
                RLargerThanRmaxSettingIndex = entity.RLargerThanRmaxSettingIndex,
            };
            // The entity's DAL mode, not the already mapped model mode, is passed on, so the
            // Ranking check compares DAL enum values. The boundaries are added with AddRange
            // because the model's list has a private setter and is created empty by the
            // constructor.
            model.Boundaries.AddRange(entity.Boundaries.Select(b => MapToModel(entity.BoundariesMode, b)));
            return model;
        }

        /// <summary>
        /// No mode check here, and EntityRepresentation stores a null model Value as 0. So a
        /// Ranking boundary read in with a null value is written back with 0.
        /// </summary>
        public static BoundariesEntity MapToEntity(BoundariesTemplateModel model)
        {
            var entity = new BoundariesEntity
            {
                BoundariesMode = model.BoundariesMode.MapByName<BoundariesModeDal>(),
                Boundaries = model.Boundaries.Select(BoundaryTemplateMapper.EntityRepresentation).ToList(),
                SlopeSettingIndex = model.SlopeSettingIndex,
                SlowDissociationSettingIndex = model.SlowDissociationSettingIndex,
                RLargerThanRmaxSettingIndex = model.RLargerThanRmaxSettingIndex,
            };
            return entity;
        }

        /// <summary>
        /// In Ranking mode, a boundary's value type is reset to Undefined and its
        /// value to null. A stored value has no meaning there and must not reappear in the model.
        /// </summary>
        private static BoundaryTemplateModel MapToModel(BoundariesModeDal boundariesMode, BoundaryEntity boundaryEntity)
        {
            // The plain mapping is built first and then overridden. ModelRepresentation itself
            // always copies the stored value.
            var boundaryTemplateModel = BoundaryTemplateMapper.ModelRepresentation(boundaryEntity);

            if (boundariesMode == BoundariesModeDal.Ranking)
            {
                boundaryTemplateModel.BoundaryValueType = BoundaryValueType.Undefined;
                boundaryTemplateModel.Value = null;
            }

            return boundaryTemplateModel;
        }
    }
}
