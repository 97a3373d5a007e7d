using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models
{
    /// <summary>
    /// The complete RemoveRanges configuration for a single curve
    /// </summary>
    public class RemoveRangesCurveModel
    {
        private RemoveRangesCurveEntity Entity { get; }
        /// <summary>
        /// A new StringKey is built on each read, so callers must compare keys by value, not by
        /// reference.
        /// </summary>
        public IKey CurveKey => new StringKey(Entity.CurveKey);

        public RangeListModel RemovedRanges { get; }

        /// <summary>
        /// Returns true, if no removal of values should be performed
        /// </summary>
        /// <remarks>
        /// This is the case, if there is no removal range listed
        /// and no range should be removed around the inject.
        /// </remarks>
        public bool IsEmpty => !RemoveRangeAroundInject && RemovedRanges.IsEmpty;
        public bool RemoveRangeAroundInject
        {
            get => Entity.RemoveRangeAroundInject;
            set => Entity.RemoveRangeAroundInject = value;
        }

        public RemoveRangesCurveModel(RemoveRangesCurveEntity entity)
        {
            Entity = entity;
            // The list model wraps the entity's own RemovedRanges list, so changes through it go
            // straight into the persisted data.
            RemovedRanges = new RangeListModel(Entity.RemovedRanges);
        }

        /// <summary>
        /// Adds the range to the removed ranges of this instance
        /// </summary>
        public void Add(RangeModel rangeModel)
        {
            rangeModel.AddTo(Entity.RemovedRanges);
        }

        public static RemoveRangesCurveEntity CreateDefaultEntity(IKey curveKey)
        {
            return new RemoveRangesCurveEntity
            {
                CurveKey = curveKey.ToString(),
                RemovedRanges = new List<RangeEntity>(),
                RemoveRangeAroundInject = false
            };
        }

    }
}
