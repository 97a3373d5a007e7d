/*
 * Keeps a curve set's remove-ranges entities in a dictionary keyed by curve, so a per-curve model
 * can be fetched. A curve that is not yet known gets a default entry, created and stored on first
 * request.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models
{
    /// <summary>
    /// The complete RemoveRanges configuration for a set of curves
    /// </summary>
    public class RemoveRangesCurveSetModel
    {
        private readonly Dictionary<IKey, RemoveRangesCurveEntity> _cache;
        private RemoveRangesCurveSetEntity Entity { get; }
        private readonly bool _removeRangeAroundInjectAsDefault;

        public RemoveRangesCurveSetModel(RemoveRangesCurveSetEntity entity)
            : this(entity, false)
        {
        }

        public RemoveRangesCurveSetModel(RemoveRangesCurveSetEntity entity, bool removeRangeAroundInjectAsDefault)
        {
            Entity = entity;
            // Built once from Items; if two items yield equal keys, ToDictionary throws
            // ArgumentException.
            _cache = Entity.Items.ToDictionary(KeyForEntity, e => e);
            _removeRangeAroundInjectAsDefault = removeRangeAroundInjectAsDefault;
        }

        private static IKey KeyForEntity(RemoveRangesCurveEntity e)
        {
            return new StringKey(e.CurveKey);
        }

        /// <summary>
        /// Each call returns a fresh wrapper over the same entity, so changes made through one are
        /// seen by the others. A miss is not read-only: the new default entity, with
        /// RemoveRangeAroundInject taken from the constructor flag, is appended to Items and cached
        /// so later calls find it.
        /// </summary>
        public RemoveRangesCurveModel GetCurveModel(IKey curveKey)
        {
            if (_cache.TryGetValue(curveKey, out var entity))
            {
                return new RemoveRangesCurveModel(entity);
            }

            entity = RemoveRangesCurveModel.CreateDefaultEntity(curveKey);
            entity.RemoveRangeAroundInject = _removeRangeAroundInjectAsDefault;
            Entity.Items.Add(entity);
            _cache.Add(KeyForEntity(entity), entity);
            return new RemoveRangesCurveModel(entity);
        }

        public static RemoveRangesCurveSetEntity CreateDefaultEntity()
        {
            return new RemoveRangesCurveSetEntity
            {
                Items = new List<RemoveRangesCurveEntity>()
            };
        }

    }
}
