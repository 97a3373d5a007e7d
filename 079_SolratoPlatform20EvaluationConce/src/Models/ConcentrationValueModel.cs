namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    using System;

    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

    /// <summary>
    /// De-/serializable model implementing functions for the <see cref="ConcentrationValueType"/> enumeration.
    /// </summary>
    public class ConcentrationValueModel
    {
        /// <summary>
        /// The model holds no state of its own; every read and write goes through this entity, so
        /// it stays the stored form.
        /// </summary>
        private readonly ConcentrationValueEntity _entity;

        /// <summary>
        /// Gets the specified value if the <see cref="ValueType"/> is <see cref="ConcentrationValueType.EqualTo"/>, otherwise null.
        /// </summary>
        public float? EqualToValue => _entity.ValueType == ConcentrationValueTypeDal.EqualTo ? _entity.Value : default(float?);

        /// <summary>
        /// Gets the specified value if the <see cref="ValueType"/> is <see cref="ConcentrationValueType.GreaterThan"/>, otherwise null.
        /// </summary>
        public float? GreaterThanValue => _entity.ValueType == ConcentrationValueTypeDal.GreaterThan ? _entity.Value : default(float?);

        /// <summary>
        /// Gets the specified value if the <see cref="ValueType"/> is <see cref="ConcentrationValueType.LessThan"/>, otherwise null.
        /// </summary>
        public float? LessThanValue => _entity.ValueType == ConcentrationValueTypeDal.LessThan ? _entity.Value : default(float?);

        /// <summary>
        /// Gets the value type of the model.
        /// </summary>
        public ConcentrationValueType ValueType => _entity.ValueType.MapByName<ConcentrationValueType>();

        /// <summary>
        /// Initializes a <see cref="ConcentrationValueModel"/> from an entity.
        /// </summary>
        public ConcentrationValueModel(ConcentrationValueEntity entity)
        {
            // The entity is kept by reference, so later changes through either side are seen by
            // both.
            _entity = entity;
        }

        /// <summary>
        /// Copies the properties values of another <see cref="ConcentrationValueModel"/> into this.
        /// </summary>
        /// <param name="concentrationValue">Another ConcentrationValueModel.</param>
        public void CopyFrom(ConcentrationValueModel concentrationValue)
        {
            // Type and value are copied together so the typed getters stay consistent; only the
            // source's backing entity is read.
            _entity.ValueType = concentrationValue._entity.ValueType;
            _entity.Value = concentrationValue._entity.Value;
        }

        /// <summary>
        /// Creates a not available model.
        /// </summary>
        public static ConcentrationValueModel CreateNotAvailable()
        {
            // A fresh entity carries its default type, which this code treats as not available;
            // none of the typed getters above checks for that type, so each depends on it
            // differing from the three.
            return new ConcentrationValueModel(new ConcentrationValueEntity());
        }

        /// <summary>
        /// Creates a equal to the specified value model.
        /// </summary>
        public static ConcentrationValueModel CreateEqualTo(float value)
        {
            return new ConcentrationValueModel(new ConcentrationValueEntity() { ValueType = ConcentrationValueTypeDal.EqualTo, Value = value });
        }

        /// <summary>
        /// Creates a greater than the specified value model.
        /// </summary>
        public static ConcentrationValueModel CreateGreaterThan(float value)
        {
            return new ConcentrationValueModel(new ConcentrationValueEntity() { ValueType = ConcentrationValueTypeDal.GreaterThan, Value = value });
        }

        /// <summary>
        /// Creates a less than the specified value model.
        /// </summary>
        public static ConcentrationValueModel CreateLessThan(float value)
        {
            return new ConcentrationValueModel(new ConcentrationValueEntity() { ValueType = ConcentrationValueTypeDal.LessThan, Value = value });
        }

        /// <summary>
        /// Creates a new Concentration value entity with default values for the <see cref="ConcentrationModel"/>.
        /// </summary>
        /// <returns>Default concentration value entity.</returns>
        public static ConcentrationValueEntity CreateDefaultEntity()
        {
            // Same default entity as used by CreateNotAvailable, so a default concentration starts
            // as not available.
            return new ConcentrationValueEntity();
        }
    }
}
