/*
 * Wraps a persisted marker assignment entity that pairs a curve key with a marker Guid, and keeps
 * a typed curve key alongside the entity's string form. The CurveKey setter writes both, and
 * MarkerKey reads and writes the entity directly, so the entity always reflects the model's
 * current values.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment
{
    public class MarkerAssignmentModel : ICloneable
    {
        private IKey _key;

        #region Constructors
        
        public MarkerAssignmentModel(MarkerAssignmentEntity entity)
        {
            Entity = entity;
            // The stored string is wrapped in a StringKey, so a model's CurveKey is a StringKey
            // whatever IKey type created it.
            _key = new StringKey(Entity.CurveKey);
        }

        public MarkerAssignmentModel(IKey curveKey, Guid markerKey) : this(new MarkerAssignmentEntity { CurveKey = curveKey.AsString(), MarkerKey = markerKey }) { }

        #endregion

        #region Properties

        internal MarkerAssignmentEntity Entity { get; set; }

        public IKey CurveKey
        {
            get => _key;
            set
            {
                _key = value;
                Entity.CurveKey = value.AsString();
            }
        }

        public Guid MarkerKey
        {
            get => Entity.MarkerKey;
            set => Entity.MarkerKey = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Two models match when their curve keys are equal by IKey.Equals and their marker Guids
        /// are equal; a null argument throws.
        /// </summary>
        public bool IsEqual(MarkerAssignmentModel markerAssignment)
        {
            if (markerAssignment == null) { throw new ArgumentNullException(nameof(markerAssignment)); }

            if (CurveKey.Equals(markerAssignment.CurveKey))
            {
                if (MarkerKey.Equals(markerAssignment.MarkerKey))
                {
                    return true;
                }
            }

            return false;
        }

        public object Clone()
        {
            // Copies the key string and Guid into a new entity, so editing the clone never changes
            // the original's entity.
            var markerAssignmentEntity = new MarkerAssignmentEntity { CurveKey = Entity.CurveKey, MarkerKey = MarkerKey };
            return new MarkerAssignmentModel(markerAssignmentEntity);
        }
        
        #endregion
    }
}
