namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding <see cref="CurveFilterSectionItemFloatKeyEntity"/>.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemFloatKeyEntity"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            // A null value is allowed and stored as it is. The factory below also sets the missing
            // injection flag.
            this.Value = value;
        }

        /// <summary>
        /// Creates CurveFilterSectionItemFloatKeyEntity.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isMissingInjection">if set to <c>true</c> [is missing injection].</param>
        /// <returns>CurveFilterSectionItemFloatKeyEntity.</returns>
        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
        {
            // Set through the object initializer after the constructor has run, because
            // IsMissingInjection has an internal setter.
            return new CurveFilterSectionItemFloatKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public float? Value { get; set; }
    }
}
