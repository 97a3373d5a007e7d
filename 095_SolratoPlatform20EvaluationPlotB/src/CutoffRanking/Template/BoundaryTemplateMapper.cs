/*
 * Maps a single boundary between entity and template model field by field, with the value type
 * converted through MapByName in each direction.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.Template
{
    internal static class BoundaryTemplateMapper
    {
        public static BoundaryTemplateModel ModelRepresentation(BoundaryEntity entity)
        {
            return new BoundaryTemplateModel
            {
                BoundaryValueType = entity.ValueType.MapByName<BoundaryValueType>(),
                Value = entity.Value,
                GroupId = entity.GroupId,
                PercentHits = entity.PercentHits,
            };
        }

        /// <summary>
        /// GetValueOrDefault flattens the nullable Value, so null is stored as 0. Reading it back
        /// yields 0, not null, unless the Ranking reset in BoundariesTemplateMapper clears it
        /// again.
        /// </summary>
        public static BoundaryEntity EntityRepresentation(BoundaryTemplateModel model)
        {
            return new BoundaryEntity
            {
                ValueType = model.BoundaryValueType.MapByName<BoundaryValueTypeDal>(),
                Value = model.Value.GetValueOrDefault(),
                GroupId = model.GroupId,
                PercentHits = model.PercentHits,
            };
        }
    }
}
