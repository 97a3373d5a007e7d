/*
 * Wraps a range entity as two endpoints in any order plus an offset, so a value can be tested for
 * membership and the entity added to a collection.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models
{
    /// <summary>
    /// Represents a marked range, which must be removed from a curve
    /// </summary>
    public class RangeModel
    {
        private RangeEntity Entity { get; }

        public float Endpoint1
        {
            get => Entity.Endpoint1;
            set => Entity.Endpoint1 = value;
        }

        public float Endpoint2
        {
            get => Entity.Endpoint2;
            set => Entity.Endpoint2 = value;
        }

        /// <summary>
        /// Endpoints may come in either order; Min and Max sort them on every read.
        /// </summary>
        public float Min => Math.Min(Endpoint1, Endpoint2);

        public float Max => Math.Max(Endpoint1, Endpoint2);

        public RangeModel(RangeEntity entity)
        {
            if (entity is null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            Entity = entity;
        }

        /// <summary>
        /// Only this constructor sets Offset; the other keeps the entity's own.
        /// </summary>
        public RangeModel(float endpoint1, float endpoint2, float offset)
        {
            Entity = new RangeEntity
            {
                Endpoint1 = endpoint1,
                Endpoint2 = endpoint2,
                Offset = offset
            };
        }

        public bool Contains(float value)
        {
            // The value is shifted by the offset before the inclusive test. For example, endpoints
            // 5 and 2 with offset 1 contain 4 (shifted to 3) but not 7 (shifted to 6).
            value -= Entity.Offset;
            return Min <= value && value <= Max;
        }

        /// <summary>
        /// Adds this instance to the collection
        /// </summary>
        internal void AddTo(ICollection<RangeEntity> collection)
        {
            collection.Add(Entity);
        }
    }
}
